using System;

namespace DBTypes {
/// <summary>
/// <para>The parent class for the sheet which sits above the row type.</para>
/// The sheet is basicaly the corrlation of commands for navigating rows/members as well as error handling.
/// </summary>
[System.Serializable]
public class SheetMissions : System.Collections.IEnumerable {

///<summary>Default values constructor - creating a table for storing incoming data.</summary>
  private Missions[] _rows = new Missions[5]{
    new Missions(MissionBase.eType.Score, 10, 5)
    , new Missions(MissionBase.eType.Pickups, 5, 10)
    , new Missions(MissionBase.eType.Deaths, 10, 10)
    , new Missions(MissionBase.eType.Score, 25, 20)
    , new Missions(MissionBase.eType.Pickups, 20, 30)
  };

  public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }

///<summary>Public fields</summary>
  public int Length {
    get {
     return _rows.Length;
    }
  }

///<summary>Index accessor</summary>
  public Missions this[int idx] {
    get {
      return _rows [idx];
    }
  }
}
}
