using System;
using UnityEngine;

namespace DBTypes {
///<summary>
/// <para>
/// This is the class for storing a single row of data as a a member of an array of rows.
/// Each row is an event the screens track.
/// </para>
/// </summary>
[System.Serializable]
public class Tracking{

   public string id;

/// <summary>Values constructor - for creating temporary row instances.</summary>
  public Tracking( string id){
    this.id = id;
}

  /// <summary>
  /// Writes the event, with the values given, to the log.
  /// </summary>
  public void Track(params string[] values){
    Debug.Log("Track: " + id + (values.Length > 0 ? " (" + string.Join(", ", values) + ")" : string.Empty));
  }

}

/// <summary>
/// <para>The parent class for the sheet which sits above the row type.</para>
/// The sheet is basicaly the corrlation of commands for navigating rows/members as well as error handling.
/// </summary>
[System.Serializable]
public class SheetTracking : System.Collections.IEnumerable {

///<summary>Default values constructor - creating a table for storing incoming data.</summary>
  private Tracking[] _rows = new Tracking[9]{
    new Tracking("visit_screen_home")
    , new Tracking("visit_screen_settings")
    , new Tracking("visit_screen_gameover")
    , new Tracking("visit_moregames")
    , new Tracking("action_togglesound")
    , new Tracking("action_debug")
    , new Tracking("action_share")
    , new Tracking("action_earn")
    , new Tracking("restore_noAds")
  };

  public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }

  public Tracking visit_screen_home {
    get {
      return _rows [0];
    }
  }

  public Tracking visit_screen_settings {
    get {
      return _rows [1];
    }
  }

  public Tracking visit_screen_gameover {
    get {
      return _rows [2];
    }
  }

  public Tracking visit_moregames {
    get {
      return _rows [3];
    }
  }

  public Tracking action_togglesound {
    get {
      return _rows [4];
    }
  }

  public Tracking action_debug {
    get {
      return _rows [5];
    }
  }

  public Tracking action_share {
    get {
      return _rows [6];
    }
  }

  public Tracking action_earn {
    get {
      return _rows [7];
    }
  }

  public Tracking restore_noAds {
    get {
      return _rows [8];
    }
  }
}
}
