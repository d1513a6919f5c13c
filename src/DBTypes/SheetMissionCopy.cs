using System;

namespace DBTypes {
///<summary>
/// <para>
/// This is the class for storing a single row of data as a a member of an array of rows.
/// The id is the name of a mission type; "{0}" in the texts stands for the mission's requirement.
/// </para>
/// </summary>
[System.Serializable]
public class MissionCopy{

   public string id;
   public string title;
   public string copy;

/// <summary>Values constructor - for creating temporary row instances.</summary>
  public MissionCopy( string id, string title, string copy){
    this.id = id;
    this.title = title;
    this.copy = copy;
}

}

/// <summary>
/// <para>The parent class for the sheet which sits above the row type.</para>
/// The sheet is basicaly the corrlation of commands for navigating rows/members as well as error handling.
/// </summary>
[System.Serializable]
public class SheetMissionCopy : System.Collections.IEnumerable {

///<summary>Default values constructor - creating a table for storing incoming data.</summary>
  private MissionCopy[] _rows = new MissionCopy[3]{
    new MissionCopy("Score", "HIGH SCORER", "SCORE {0} POINTS IN ONE RUN")
    , new MissionCopy("Pickups", "COLLECTOR", "PICK UP {0} COINS IN ONE RUN")
    , new MissionCopy("Deaths", "NEVER GIVE UP", "DIE {0} TIMES")
  };

  public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }

///<summary>Look up row based on field value. This field must be declared as an identifier in the row.</summary>
 public MissionCopy this[string id] {
    get {
      for (int i = 0; i < _rows.Length; i++) {
        if(_rows[i].id == id) {
          return _rows [i];
        }
      }
      return null;
    }
  }
}
}
