using DBTypes;
using System;

/// <summary>
/// Holds one shared instance of each sheet. The fields are static but not readonly, so assigning a
/// new sheet to one replaces it for every reader at once.
/// </summary>
public class DB
{
    /// <summary>
    /// Two level rows exist, "Base" at 0 and "Backup" at 1. They differ only in name and in the y
    /// of wallSpeed, which is 240 against 210.
    /// </summary>
    public static SheetLevels levels = new SheetLevels();
    public static SheetColors colors = new SheetColors();
    public static SheetCharacters characters = new SheetCharacters();
    public static SheetPrices prices = new SheetPrices();
    public static SheetMissions missions = new SheetMissions();
    public static SheetMissionCopy missionCopy = new SheetMissionCopy();
    public static SheetTracking tracking = new SheetTracking();
    public static SheetAchievements achievements = new SheetAchievements();
}

namespace DBTypes {
///<summary>
/// <para>
/// This is the class for storing a single row of data as a a member of an array of rows.
/// Rows are not dynamic and must remain fixed once the project has been compiled.
/// Individual DB sheets will have pre-defined row classes with appropriatly type members.
/// </para>
/// </summary>
[System.Serializable]
public class Levels{

   /// <summary>
   /// Each Vector2 field in this row holds a pair of numbers. In both shown rows x is never greater
   /// than y: pathOffset is (9, 13) and scoreWalls is (3, 3).
   /// </summary>
   public int steps;
   public int seed;
   public string name;
   public UnityEngine.Vector2 pathOffset;
   public UnityEngine.Vector2 pathWidth;
   public UnityEngine.Vector2 pathAngle;
   public float padOffsetVariation;
   public UnityEngine.Vector2 pickupEvery;
   public UnityEngine.Vector2 scoreWalls;
   public UnityEngine.Vector2 scoreSpikes;
   public UnityEngine.Vector2 padSticky;
   public UnityEngine.Vector2 padSize;
   public UnityEngine.Vector2 padTime;
   public UnityEngine.Vector2 wallRings;
   public UnityEngine.Vector2 wallSides;
   public float wallSpikes;
   public UnityEngine.Vector2 wallVolume;
   public UnityEngine.Vector2 wallSpeed;


/// <summary>Blank constructor - needed for serialization.</summary>
public Levels(){
  }

/// <summary>Values constructor - for creating temporary row instances.</summary>
  public Levels( int steps, int seed, string name, UnityEngine.Vector2 pathOffset, UnityEngine.Vector2 pathWidth, UnityEngine.Vector2 pathAngle, float padOffsetVariation, UnityEngine.Vector2 pickupEvery, UnityEngine.Vector2 scoreWalls, UnityEngine.Vector2 scoreSpikes, UnityEngine.Vector2 padSticky, UnityEngine.Vector2 padSize, UnityEngine.Vector2 padTime, UnityEngine.Vector2 wallRings, UnityEngine.Vector2 wallSides, float wallSpikes, UnityEngine.Vector2 wallVolume, UnityEngine.Vector2 wallSpeed){
    // The assignment order follows the parameter order, which matches the order in
    // SheetLevels.labels. A new column must be added to the fields, the parameters and labels at
    // the same position.
    this.steps = steps;
    // steps is 1000000000 in both rows, which fits in an int, whose maximum is 2147483647. Values
    // above that do not compile in this initializer.
    this.seed = seed;
    this.name = name;
    this.pathOffset = pathOffset;
    this.pathWidth = pathWidth;
    this.pathAngle = pathAngle;
    this.padOffsetVariation = padOffsetVariation;
    this.pickupEvery = pickupEvery;
    this.scoreWalls = scoreWalls;
    this.scoreSpikes = scoreSpikes;
    this.padSticky = padSticky;
    this.padSize = padSize;
    this.padTime = padTime;
    this.wallRings = wallRings;
    this.wallSides = wallSides;
    this.wallSpikes = wallSpikes;
    this.wallVolume = wallVolume;
    this.wallSpeed = wallSpeed;
}

}

/// <summary>
/// <para>The parent class for the sheet which sits above the row type.</para>
/// The sheet is basicaly the corrlation of commands for navigating rows/members as well as error handling.
/// </summary>
[System.Serializable]
public class SheetLevels : System.Collections.IEnumerable {

///<summary>Timestamp of the last update - used to inform the local copy of date changes.</summary> 
  public DateTime updated = new DateTime(2015, 5, 19, 23, 39, 37);
///<summary>Label names for the contents of the row</summary> 
  public String[] labels = new String[18]{"steps","seed","name","pathOffset","pathWidth","pathAngle","padOffsetVariation","pickupEvery","scoreWalls","scoreSpikes","padSticky","padSize","padTime","wallRings","wallSides","wallSpikes","wallVolume","wallSpeed"};

///<summary>Default values constructor - creating a table for storing incoming data.</summary>
  private Levels[] _rows = new Levels[2]{
    new Levels(1000000000, 2, "Base", new UnityEngine.Vector2 (9f, 13f), new UnityEngine.Vector2 (2f, 4f), new UnityEngine.Vector2 (0f, 15f), 0.7f, new UnityEngine.Vector2 (5f, 10f), new UnityEngine.Vector2 (3f, 3f), new UnityEngine.Vector2 (1f, 1f), new UnityEngine.Vector2 (1f, 1f), new UnityEngine.Vector2 (5.3f, 8f), new UnityEngine.Vector2 (2f, 2f), new UnityEngine.Vector2 (1f, 2f), new UnityEngine.Vector2 (1f, 2f), 0.3f, new UnityEngine.Vector2 (0.25f, 0.65f), new UnityEngine.Vector2 (110f, 240f))
    , new Levels(1000000000, 2, "Backup", new UnityEngine.Vector2 (9f, 13f), new UnityEngine.Vector2 (2f, 4f), new UnityEngine.Vector2 (0f, 15f), 0.7f, new UnityEngine.Vector2 (5f, 10f), new UnityEngine.Vector2 (3f, 3f), new UnityEngine.Vector2 (1f, 1f), new UnityEngine.Vector2 (1f, 1f), new UnityEngine.Vector2 (5.3f, 8f), new UnityEngine.Vector2 (2f, 2f), new UnityEngine.Vector2 (1f, 2f), new UnityEngine.Vector2 (1f, 2f), 0.3f, new UnityEngine.Vector2 (0.25f, 0.65f), new UnityEngine.Vector2 (110f, 210f))
  };

  /// <summary>
  /// Each call returns a fresh enumerator starting before the first row, so nested or repeated
  /// foreach loops over the same sheet do not share a position.
  /// </summary>
  public System.Collections.IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
  
  ///<summary>Defines a 'foreach' enumerator, rather than simple array iteration, in order to protect array members from when iterating.</summary>
  private class SheetEnumerator : System.Collections.IEnumerator {

    private SheetLevels t;
    /// <summary>
    /// The index starts at -1, so reading Current before the first MoveNext indexes _rows[-1] and
    /// throws IndexOutOfRangeException.
    /// </summary>
    private int idx = -1;

    public SheetEnumerator(SheetLevels t) {
      this.t = t;
    }
    
    /// <summary>
    /// For a table of 2 rows, this returns true twice (idx becomes 0 and then 1) and false from
    /// then on. For an empty table, -1 &lt; -1 is false, so the loop body never runs.
    /// </summary>
    public bool MoveNext() {
      // The length is read on every call, not captured when the enumerator is made, so the bound
      // always follows the array currently held by the sheet.
      if(idx < t._rows.Length - 1) {
        idx++;
        return true;
      } else {
        // A false result leaves idx on the last row, so Current still returns that row after the
        // loop ends.
        return false;
      }
    }

    /// <summary>
    /// Rewinds to before the first row, so the next MoveNext yields row 0 again.
    /// </summary>
    public void Reset() {
      idx = -1;
    }

    public System.Object Current {
      get {
        // This returns the stored row object itself, not a copy. Changing a field on it changes
        // what every later lookup on this sheet sees.
        return (t._rows[idx]);
      }
    }
  }
  
///<summary>Public fields</summary>
  public int Length {
    get {
     // Valid integer indices run from 0 to Length - 1.
     return _rows.Length;
    }
  }

///<summary>Index accessor</summary>
  public Levels this[int idx] {
    get {
      // Outside 0..Length-1 this throws IndexOutOfRangeException. It never returns null.
      return _rows [idx];
    }
  }
}
/// <summary>
/// <para>
/// This is the class for storing a single row of data as a a member of an array of rows.
/// Rows are not dynamic and must remain fixed once the project has been compiled.
/// Individual DB sheets will have pre-defined row classes with appropriatly type members.
/// </para>
/// </summary>
[System.Serializable]
public class Colors{

   public string id;
   /// <summary>
   /// The colour fields are UnityEngine.Color values with components from 0 to 1, and alpha is 1 in
   /// every shown row.
   /// </summary>
   public UnityEngine.Color bkg;
   public UnityEngine.Color bkgPad;
   public UnityEngine.Color points;
   public UnityEngine.Color ball;
   /// <summary>
   /// Unlike the other colour fields, walls is a plain string. The shown rows hold from one to five
   /// comma-separated entries, for example five in "OML" and one in "Mono Hell".
   /// </summary>
   public string walls;
   public UnityEngine.Color fonts;
   public UnityEngine.Color logo;
   public UnityEngine.Color buttons;
   public UnityEngine.Color icons;
   public UnityEngine.Color grid;


/// <summary>Blank constructor - needed for serialization.</summary>
public Colors(){
  }

/// <summary>Values constructor - for creating temporary row instances.</summary>
  public Colors( string id, UnityEngine.Color bkg, UnityEngine.Color bkgPad, UnityEngine.Color points, UnityEngine.Color ball, string walls, UnityEngine.Color fonts, UnityEngine.Color logo, UnityEngine.Color buttons, UnityEngine.Color icons, UnityEngine.Color grid){
    // The assignment order matches SheetColors.labels, where walls is the sixth label.
    this.id = id;
    this.bkg = bkg;
    this.bkgPad = bkgPad;
    this.points = points;
    this.ball = ball;
    this.walls = walls;
    this.fonts = fonts;
    this.logo = logo;
    this.buttons = buttons;
    this.icons = icons;
    this.grid = grid;
}

}

/// <summary>
/// <para>The parent class for the sheet which sits above the row type.</para>
/// The sheet is basicaly the corrlation of commands for navigating rows/members as well as error handling.
/// </summary>
[System.Serializable]
public class SheetColors : System.Collections.IEnumerable {

///<summary>Timestamp of the last update - used to inform the local copy of date changes.</summary> 
  public DateTime updated = new DateTime(2015, 5, 19, 23, 39, 37);
///<summary>Label names for the contents of the row</summary> 
  public String[] labels = new String[11]{"id","bkg","bkgPad","points","ball","walls","fonts","logo","buttons","icons","grid"};

///<summary>Default values constructor - creating a table for storing incoming data.</summary>
  private Colors[] _rows = new Colors[21]{
    new Colors("OML", new UnityEngine.Color (0.1647059f, 0.1647059f, 0.1647059f, 1f), new UnityEngine.Color (0.3372549f, 0.3372549f, 0.3372549f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "f7d408, 3ed7f7, 7fbf2b, a13dff, fc1da1", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.3372549f, 0.3372549f, 0.3372549f, 1f), new UnityEngine.Color (0.3372549f, 0.3372549f, 0.3372549f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.4039216f, 0.4039216f, 0.4039216f, 1f))
    , new Colors("Smooth Operator", new UnityEngine.Color (0.9215686f, 0.8588235f, 0.7686275f, 1f), new UnityEngine.Color (0.8745098f, 0.7803922f, 0.5921569f, 1f), new UnityEngine.Color (0.3803922f, 0.3803922f, 0.3803922f, 1f), new UnityEngine.Color (0.3803922f, 0.3803922f, 0.3803922f, 1f), "ffb01b, 83b5b4, 5f8055, bb82a5, f7593e", new UnityEngine.Color (0.4078431f, 0.4078431f, 0.4078431f, 1f), new UnityEngine.Color (0.3803922f, 0.3803922f, 0.3803922f, 1f), new UnityEngine.Color (0.4078431f, 0.4078431f, 0.4078431f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.6470588f, 0.6470588f, 0.6470588f, 1f))
    , new Colors("Black on White", new UnityEngine.Color (0.8627451f, 0.8627451f, 0.8627451f, 1f), new UnityEngine.Color (0.2352941f, 0.2352941f, 0.2352941f, 1f), new UnityEngine.Color (0.2352941f, 0.2352941f, 0.2352941f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "fe3208, fdc500, 7dba25, 00d3e4, fc851d", new UnityEngine.Color (0.4078431f, 0.4078431f, 0.4078431f, 1f), new UnityEngine.Color (0.2352941f, 0.2352941f, 0.2352941f, 1f), new UnityEngine.Color (0.2352941f, 0.2352941f, 0.2352941f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.509804f, 0.509804f, 0.509804f, 1f))
    , new Colors("Hell", new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0.5490196f, 0.08235294f, 0.03921569f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "ffb90f, ff6b11, 7fbf2b, a13cfc, ff210f", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.5490196f, 0.08235294f, 0.03921569f, 1f), new UnityEngine.Color (0.5490196f, 0.08235294f, 0.03921569f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.6235294f, 0.6235294f, 0.6235294f, 1f))
    , new Colors("Aqua", new UnityEngine.Color (0.003921569f, 0.7098039f, 0.6980392f, 1f), new UnityEngine.Color (0.1960784f, 0.2509804f, 0.2509804f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "fc851d, fdc500, 84e901, a13cfc, ff210f", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.1960784f, 0.2509804f, 0.2509804f, 1f), new UnityEngine.Color (0.1960784f, 0.2509804f, 0.2509804f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.4980392f, 0.4980392f, 0.4980392f, 1f))
    , new Colors("Blue Ice", new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0.003921569f, 0.4117647f, 0.6f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "fc851d, 0dfff8, 01e94f, e7fd00, ff0da0", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.003921569f, 0.4117647f, 0.6f, 1f), new UnityEngine.Color (0.003921569f, 0.4117647f, 0.6f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.5137255f, 0.827451f, 1f, 1f))
    , new Colors("Crayons", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.8901961f, 0.8901961f, 0.8901961f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), "4eacff, ff494e, fe16b0, 9d5aff, 47df00", new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0.7568628f, 0.7568628f, 0.7568628f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0.627451f, 0.627451f, 0.627451f, 1f))
    , new Colors("Seaweed", new UnityEngine.Color (0.07843138f, 0.1411765f, 0.2313726f, 1f), new UnityEngine.Color (0.2156863f, 0.4039216f, 0.3490196f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "ffb01b, 39fffa, 83d500, ff3eb4, ff364e", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.2156863f, 0.4039216f, 0.3490196f, 1f), new UnityEngine.Color (0.2156863f, 0.4039216f, 0.3490196f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.1803922f, 0.5411765f, 0.6313726f, 1f))
    , new Colors("Warm Contrast", new UnityEngine.Color (0.2509804f, 0.1764706f, 0.2862745f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "ffb01b, 39fffa, 83d500, ff3eb4, ff364e", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.4862745f, 0.4862745f, 0.4862745f, 1f))
    , new Colors("White Lines", new UnityEngine.Color (0.7490196f, 0.8235294f, 0.7137255f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), "ffa705, 00b3f1, 72ad00, fe3eb3, ff364e", new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0.4862745f, 0.4862745f, 0.4862745f, 1f))
    , new Colors("Barbie Bacon", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.9803922f, 0.8078431f, 0.8823529f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0.682353f, 0.3294118f, 0.6039216f, 1f), "dd82e5, ff69c2, ff9069, ff6988, d069ff", new UnityEngine.Color (0.4941176f, 0.4941176f, 0.4941176f, 1f), new UnityEngine.Color (0.9803922f, 0.8078431f, 0.8823529f, 1f), new UnityEngine.Color (0.682353f, 0.3294118f, 0.6039216f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.6862745f, 0.6862745f, 0.6862745f, 1f))
    , new Colors("Highest Contrast", new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.5254902f, 0.5254902f, 0.5254902f, 1f), "f7d408, 3ed7f7, 7fbf2b, a13dff, fc1da1", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.3333333f, 0.3333333f, 0.3333333f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0f, 0.6627451f, 0.9019608f, 1f))
    , new Colors("Mono Hell", new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0.4941176f, 0.09019608f, 0.09803922f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "ff0000", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.4941176f, 0.09019608f, 0.09803922f, 1f), new UnityEngine.Color (0.4941176f, 0.09019608f, 0.09803922f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 0f, 0f, 1f))
    , new Colors("Mono Grey Dark", new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0.345098f, 0.345098f, 0.345098f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "ffffff", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.345098f, 0.345098f, 0.345098f, 1f), new UnityEngine.Color (0.345098f, 0.345098f, 0.345098f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f))
    , new Colors("Mono Grey Light", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.7176471f, 0.7176471f, 0.7176471f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), "6e6e6e", new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0.7176471f, 0.7176471f, 0.7176471f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.5647059f, 0.5647059f, 0.5647059f, 1f))
    , new Colors("Mono Green", new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0f, 0.3647059f, 0.2431373f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "7ec900", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0f, 0.3647059f, 0.2431373f, 1f), new UnityEngine.Color (0f, 0.3647059f, 0.2431373f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.7333333f, 0.7333333f, 0.7333333f, 1f))
    , new Colors("Mono Blue", new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0f, 0.3098039f, 0.4078431f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "00a6c9", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0f, 0.3098039f, 0.4078431f, 1f), new UnityEngine.Color (0f, 0.3098039f, 0.4078431f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.3764706f, 0.6392157f, 1f, 1f))
    , new Colors("SWAMP", new UnityEngine.Color (0.3568628f, 0.3568628f, 0.3568628f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "7fbf2b", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.1921569f, 0.1921569f, 0.1921569f, 1f))
    , new Colors("Mono Black n Orange", new UnityEngine.Color (0.627451f, 0.627451f, 0.627451f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), "ff9403", new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (0f, 0f, 0f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f), new UnityEngine.Color (0.345098f, 0.345098f, 0.345098f, 1f))
    , new Colors("Zum Zum", new UnityEngine.Color (1f, 0.8117647f, 0.1490196f, 1f), new UnityEngine.Color (1f, 0.5686275f, 0.1490196f, 1f), new UnityEngine.Color (0.2352941f, 0.6235294f, 0.9215686f, 1f), new UnityEngine.Color (0.2352941f, 0.6235294f, 0.9215686f, 1f), "9c563b, bd4bad, 76c04a", new UnityEngine.Color (0.9607843f, 0.4039216f, 0.0627451f, 1f), new UnityEngine.Color (1f, 0.5686275f, 0.1490196f, 1f), new UnityEngine.Color (0.2352941f, 0.6235294f, 0.9215686f, 1f), new UnityEngine.Color (1f, 0.9607843f, 0.8196079f, 1f), new UnityEngine.Color (1f, 1f, 1f, 1f))
    , new Colors("Lime", new UnityEngine.Color (0.7529412f, 0.9764706f, 0.227451f, 1f), new UnityEngine.Color (0.2196078f, 0.7803922f, 0.8078431f, 1f), new UnityEngine.Color (0.8117647f, 0.5529412f, 0.7294118f, 1f), new UnityEngine.Color (0.1137255f, 0.3294118f, 0.4901961f, 1f), "8f4d8a, ff771e, 1d547d", new UnityEngine.Color (0.1764706f, 0.282353f, 0.4509804f, 1f), new UnityEngine.Color (0.2196078f, 0.7803922f, 0.8078431f, 1f), new UnityEngine.Color (0.1764706f, 0.282353f, 0.4509804f, 1f), new UnityEngine.Color (0.7647059f, 0.8823529f, 0.6431373f, 1f), new UnityEngine.Color (0.5921569f, 0.7490196f, 0.227451f, 1f))
  };

  /// <summary>
  /// Each call starts a new pass over the colour rows from before the first one.
  /// </summary>
  public System.Collections.IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
  
  ///<summary>Defines a 'foreach' enumerator, rather than simple array iteration, in order to protect array members from when iterating.</summary>
  private class SheetEnumerator : System.Collections.IEnumerator {

    private SheetColors t;
    private int idx = -1;

    public SheetEnumerator(SheetColors t) {
      this.t = t;
    }
    
    public bool MoveNext() {
      // An empty table ends the loop at once, because -1 < -1 is false.
      if(idx < t._rows.Length - 1) {
        idx++;
        return true;
      } else {
        return false;
      }
    }

    public void Reset() {
      idx = -1;
    }

    public System.Object Current {
      get {
        // The row is returned by reference, so callers share one instance per theme.
        return (t._rows[idx]);
      }
    }
  }
  
///<summary>Public fields</summary>
  public int Length {
    get {
     return _rows.Length;
    }
  }

///<summary>Index accessor</summary>
  public Colors this[int idx] {
    get {
      // Throws IndexOutOfRangeException outside 0..20 while the table keeps its 21 rows.
      return _rows [idx];
    }
  }
  
///<summary>Look up row based on field value. This field must be declared as an identifier in the row.</summary>
 public Colors this[string id] {
    get {
      // This is a linear scan over every row, so lookup cost grows with the row count. With
      // duplicate ids, the first match in array order is returned.
      for (int i = 0; i < _rows.Length; i++) {
        // String == compares by ordinal value, so "hell" does not find the row "Hell". Every slot
        // must hold a row, or reading .id throws NullReferenceException.
        if(_rows[i].id == id) {
          return _rows [i];
        }
      }
      // An unknown id gives null, not an exception, so callers must check the result.
      return null;
    }
  }

  /// <summary>
  /// The named accessors are tied to array positions, not to ids. Reordering or inserting rows in
  /// _rows silently changes which theme each name returns.
  /// </summary>
  public Colors OML {
    get {
      // OML is row 0 and is also what foreach yields first.
      return _rows [0];
    }
  }

  public Colors SmoothOperator {
    get {
      return _rows [1];
    }
  }

  public Colors BlackOnWhite {
    get {
      return _rows [2];
    }
  }

  public Colors Hell {
    get {
      return _rows [3];
    }
  }

  public Colors Aqua {
    get {
      return _rows [4];
    }
  }

  public Colors BlueIce {
    get {
      return _rows [5];
    }
  }

  public Colors Crayons {
    get {
      return _rows [6];
    }
  }

  public Colors Seaweed {
    get {
      return _rows [7];
    }
  }

  public Colors WarmContrast {
    get {
      return _rows [8];
    }
  }

  public Colors WhiteLines {
    get {
      return _rows [9];
    }
  }

  public Colors BarbieBacon {
    get {
      return _rows [10];
    }
  }

  public Colors HighestContrast {
    get {
      return _rows [11];
    }
  }

  public Colors MonoHell {
    get {
      return _rows [12];
    }
  }

  public Colors MonoGreyDark {
    get {
      return _rows [13];
    }
  }

  public Colors MonoGreyLight {
    get {
      return _rows [14];
    }
  }

  public Colors MonoGreen {
    get {
      return _rows [15];
    }
  }

  public Colors MonoBlue {
    get {
      return _rows [16];
    }
  }

  public Colors SWAMP {
    get {
      return _rows [17];
    }
  }

  public Colors MonoBlackNOrange {
    get {
      return _rows [18];
    }
  }

  public Colors ZumZum {
    get {
      return _rows [19];
    }
  }

  public Colors Lime {
    get {
      // Lime reads the last slot, 20. Removing a row from the 21 makes this throw.
      return _rows [20];
    }
  }
}
/// <summary>
/// <para>
/// This is the class for storing a single row of data as a a member of an array of rows.
/// Rows are not dynamic and must remain fixed once the project has been compiled.
/// Individual DB sheets will have pre-defined row classes with appropriatly type members.
/// </para>
/// </summary>
[System.Serializable]
public class Characters{

   /// <summary>
   /// The string indexer of SheetCharacters matches against id.
   /// </summary>
   public string id;
   /// <summary>
   /// In the shown rows, the value is "player_" followed by the id, for example "bubble" gives
   /// "player_bubble". The label for this column is "tex url", which is not the field name.
   /// </summary>
   public string texUrl;


/// <summary>Blank constructor - needed for serialization.</summary>
public Characters(){
  }

/// <summary>Values constructor - for creating temporary row instances.</summary>
  public Characters( string id, string texUrl){
    // The assignment order matches SheetCharacters.labels.
    this.id = id;
    this.texUrl = texUrl;
}

}

/// <summary>
/// <para>The parent class for the sheet which sits above the row type.</para>
/// The sheet is basicaly the corrlation of commands for navigating rows/members as well as error handling.
/// </summary>
[System.Serializable]
public class SheetCharacters : System.Collections.IEnumerable {

///<summary>Timestamp of the last update - used to inform the local copy of date changes.</summary> 
  public DateTime updated = new DateTime(2015, 5, 19, 23, 39, 37);
///<summary>Label names for the contents of the row</summary> 
  public String[] labels = new String[2]{"id","tex url"};

///<summary>Default values constructor - creating a table for storing incoming data.</summary>
  private Characters[] _rows = new Characters[12]{
    new Characters("bubble", "player_bubble")
    , new Characters("tadpole", "player_tadpole")
    , new Characters("fish", "player_fish")
    , new Characters("frog", "player_frog")
    , new Characters("bird", "player_bird")
    , new Characters("thumper", "player_thumper")
    , new Characters("rabbit", "player_rabbit")
    , new Characters("pulsar", "player_pulsar")
    , new Characters("orbiter", "player_orbiter")
    , new Characters("volvox", "player_volvox")
    , new Characters("starfish", "player_starfish")
    , new Characters("qube", "player_qube")
  };

  /// <summary>
  /// Each call returns an independent enumerator over the character rows.
  /// </summary>
  public System.Collections.IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
  
  ///<summary>Defines a 'foreach' enumerator, rather than simple array iteration, in order to protect array members from when iterating.</summary>
  private class SheetEnumerator : System.Collections.IEnumerator {

    private SheetCharacters t;
    private int idx = -1;

    public SheetEnumerator(SheetCharacters t) {
      this.t = t;
    }
    
    public bool MoveNext() {
      // There are 12 rows, so MoveNext returns true 12 times, leaving idx at 11.
      if(idx < t._rows.Length - 1) {
        idx++;
        return true;
      } else {
        return false;
      }
    }

    public void Reset() {
      idx = -1;
    }

    public System.Object Current {
      get {
        // The shared row instance is returned, not a copy.
        return (t._rows[idx]);
      }
    }
  }
  
///<summary>Public fields</summary>
  public int Length {
    get {
     return _rows.Length;
    }
  }

///<summary>Index accessor</summary>
  public Characters this[int idx] {
    get {
      // Throws for any index outside 0..Length-1.
      return _rows [idx];
    }
  }
  
///<summary>Look up row based on field value. This field must be declared as an identifier in the row.</summary>
 public Characters this[string id] {
    get {
      // This is a linear scan where the first equal id wins. Comparison is ordinal and
      // case-sensitive.
      for (int i = 0; i < _rows.Length; i++) {
        if(_rows[i].id == id) {
          return _rows [i];
        }
      }
      // A missing id gives null.
      return null;
    }
  }

  /// <summary>
  /// Position 0 is tied to the name. Moving a row in _rows changes what this property returns.
  /// </summary>
  public Characters bubble {
    get {
      return _rows [0];
    }
  }

  public Characters tadpole {
    get {
      return _rows [1];
    }
  }

  public Characters fish {
    get {
      return _rows [2];
    }
  }

  public Characters frog {
    get {
      return _rows [3];
    }
  }

  public Characters bird {
    get {
      return _rows [4];
    }
  }

  public Characters thumper {
    get {
      return _rows [5];
    }
  }

  public Characters rabbit {
    get {
      return _rows [6];
    }
  }

  public Characters pulsar {
    get {
      return _rows [7];
    }
  }

  public Characters orbiter {
    get {
      return _rows [8];
    }
  }

  public Characters volvox {
    get {
      return _rows [9];
    }
  }

  public Characters starfish {
    get {
      return _rows [10];
    }
  }

  /// <summary>
  /// qube reads slot 11, the last of the 12 rows.
  /// </summary>
  public Characters qube {
    get {
      return _rows [11];
    }
  }
}
/// <summary>
/// <para>
/// This is the class for storing a single row of data as a a member of an array of rows.
/// Rows are not dynamic and must remain fixed once the project has been compiled.
/// Individual DB sheets will have pre-defined row classes with appropriatly type members.
/// </para>
/// </summary>
[System.Serializable]
public class Prices{

   /// <summary>
   /// The string indexer of SheetPrices matches against id.
   /// </summary>
   public string id;
   /// <summary>
   /// Along the array, cost never decreases: it starts at 5 for purchase_1 and ends at 100 for
   /// purchase_28.
   /// </summary>
   public int cost;


/// <summary>Blank constructor - needed for serialization.</summary>
public Prices(){
  }

/// <summary>Values constructor - for creating temporary row instances.</summary>
  public Prices( string id, int cost){
    // The assignment order matches SheetPrices.labels.
    this.id = id;
    this.cost = cost;
}

}

/// <summary>
/// <para>The parent class for the sheet which sits above the row type.</para>
/// The sheet is basicaly the corrlation of commands for navigating rows/members as well as error handling.
/// </summary>
[System.Serializable]
public class SheetPrices : System.Collections.IEnumerable {

///<summary>Timestamp of the last update - used to inform the local copy of date changes.</summary> 
  public DateTime updated = new DateTime(2015, 5, 19, 23, 39, 37);
///<summary>Label names for the contents of the row</summary> 
  public String[] labels = new String[2]{"id","cost"};

///<summary>Default values constructor - creating a table for storing incoming data.</summary>
  private Prices[] _rows = new Prices[28]{
    new Prices("purchase_1", 5)
    , new Prices("purchase_2", 5)
    , new Prices("purchase_3", 5)
    , new Prices("purchase_4", 5)
    , new Prices("purchase_5", 10)
    , new Prices("purchase_6", 10)
    , new Prices("purchase_7", 10)
    , new Prices("purchase_8", 10)
    , new Prices("purchase_9", 15)
    , new Prices("purchase_10", 15)
    , new Prices("purchase_11", 15)
    , new Prices("purchase_12", 20)
    , new Prices("purchase_13", 20)
    , new Prices("purchase_14", 20)
    , new Prices("purchase_15", 25)
    , new Prices("purchase_16", 25)
    , new Prices("purchase_17", 25)
    , new Prices("purchase_18", 30)
    , new Prices("purchase_19", 30)
    , new Prices("purchase_20", 40)
    , new Prices("purchase_21", 40)
    , new Prices("purchase_22", 50)
    , new Prices("purchase_23", 50)
    , new Prices("purchase_24", 60)
    , new Prices("purchase_25", 70)
    , new Prices("purchase_26", 80)
    , new Prices("purchase_27", 90)
    , new Prices("purchase_28", 100)
  };

  /// <summary>
  /// Each call returns a fresh enumerator that yields prices in array order, which is also
  /// ascending cost order in the shown data.
  /// </summary>
  public System.Collections.IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
  
  ///<summary>Defines a 'foreach' enumerator, rather than simple array iteration, in order to protect array members from when iterating.</summary>
  private class SheetEnumerator : System.Collections.IEnumerator {

    private SheetPrices t;
    private int idx = -1;

    public SheetEnumerator(SheetPrices t) {
      this.t = t;
    }
    
    public bool MoveNext() {
      // With 28 rows, idx climbs from -1 to 27.
      if(idx < t._rows.Length - 1) {
        idx++;
        return true;
      } else {
        return false;
      }
    }

    public void Reset() {
      idx = -1;
    }

    public System.Object Current {
      get {
        // This returns the stored price row, so edits to cost affect every reader.
        return (t._rows[idx]);
      }
    }
  }
  
///<summary>Public fields</summary>
  public int Length {
    get {
     return _rows.Length;
    }
  }

///<summary>Index accessor</summary>
  public Prices this[int idx] {
    get {
      // Integer position is one less than the number in the id, for example index 4 gives
      // purchase_5 with cost 10.
      return _rows [idx];
    }
  }
  
///<summary>Look up row based on field value. This field must be declared as an identifier in the row.</summary>
 public Prices this[string id] {
    get {
      // This is a linear scan where the first matching id wins. Comparison is ordinal, so
      // "Purchase_1" finds nothing.
      for (int i = 0; i < _rows.Length; i++) {
        if(_rows[i].id == id) {
          return _rows [i];
        }
      }
      // An unknown id gives null rather than throwing.
      return null;
    }
  }

  /// <summary>
  /// Each purchase_N property reads _rows[N - 1]. Inserting a row shifts every later mapping.
  /// </summary>
  public Prices purchase_1 {
    get {
      return _rows [0];
    }
  }

  public Prices purchase_2 {
    get {
      return _rows [1];
    }
  }

  public Prices purchase_3 {
    get {
      return _rows [2];
    }
  }

  public Prices purchase_4 {
    get {
      return _rows [3];
    }
  }

  public Prices purchase_5 {
    get {
      return _rows [4];
    }
  }

  public Prices purchase_6 {
    get {
      return _rows [5];
    }
  }

  public Prices purchase_7 {
    get {
      return _rows [6];
    }
  }

  public Prices purchase_8 {
    get {
      return _rows [7];
    }
  }

  public Prices purchase_9 {
    get {
      return _rows [8];
    }
  }

  public Prices purchase_10 {
    get {
      return _rows [9];
    }
  }

  public Prices purchase_11 {
    get {
      return _rows [10];
    }
  }

  public Prices purchase_12 {
    get {
      return _rows [11];
    }
  }

  public Prices purchase_13 {
    get {
      return _rows [12];
    }
  }

  public Prices purchase_14 {
    get {
      return _rows [13];
    }
  }

  public Prices purchase_15 {
    get {
      return _rows [14];
    }
  }

  public Prices purchase_16 {
    get {
      return _rows [15];
    }
  }

  public Prices purchase_17 {
    get {
      return _rows [16];
    }
  }

  public Prices purchase_18 {
    get {
      return _rows [17];
    }
  }

  public Prices purchase_19 {
    get {
      return _rows [18];
    }
  }

  public Prices purchase_20 {
    get {
      return _rows [19];
    }
  }

  public Prices purchase_21 {
    get {
      return _rows [20];
    }
  }

  public Prices purchase_22 {
    get {
      return _rows [21];
    }
  }

  public Prices purchase_23 {
    get {
      return _rows [22];
    }
  }

  public Prices purchase_24 {
    get {
      return _rows [23];
    }
  }

  public Prices purchase_25 {
    get {
      return _rows [24];
    }
  }

  public Prices purchase_26 {
    get {
      return _rows [25];
    }
  }

  public Prices purchase_27 {
    get {
      return _rows [26];
    }
  }

  public Prices purchase_28 {
    get {
      // purchase_28 is slot 27, the last row, with cost 100.
      return _rows [27];
    }
  }
}
/// <summary>
/// <para>
/// This is the class for storing a single row of data as a a member of an array of rows.
/// Rows are not dynamic and must remain fixed once the project has been compiled.
/// Individual DB sheets will have pre-defined row classes with appropriatly type members.
/// </para>
/// </summary>
[System.Serializable]
public class Missions : Mission{

/// <summary>Blank constructor - needed for serialization.</summary>
public Missions(){
  }

/// <summary>Values constructor - for creating temporary row instances.</summary>
  public Missions( MissionBase.eType type, int requirement, int reward){
    // These assignments set members inherited from Mission, in the order type, requirement,
    // reward.
    this.type = type;
    this.requirement = requirement;
    this.reward = reward;
}

}
}
