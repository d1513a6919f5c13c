using System;

namespace DBTypes {
///<summary>
/// <para>
/// This is the class for storing a single row of data as a a member of an array of rows.
/// The id is the achievement's id on the game services.
/// </para>
/// </summary>
[System.Serializable]
public class Achievements{

   public string id;

/// <summary>Values constructor - for creating temporary row instances.</summary>
  public Achievements( string id){
    this.id = id;
}

  public void Unlock(){
    CALVAVEX_ScoresAndAchievements.UnlockAchievement(id);
  }

}

/// <summary>
/// <para>The parent class for the sheet which sits above the row type.</para>
/// The sheet is basicaly the corrlation of commands for navigating rows/members as well as error handling.
/// </summary>
[System.Serializable]
public class SheetAchievements : System.Collections.IEnumerable {

///<summary>Default values constructor - creating a table for storing incoming data.</summary>
  private Achievements[] _rows = new Achievements[1]{
    new Achievements("score1threeTimes")
  };

  public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }

  public Achievements score1threeTimes {
    get {
      return _rows [0];
    }
  }
}
}
