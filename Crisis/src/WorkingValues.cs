/*
 * Holds the whole state of one game of the air war over the Reich and advances it turn by turn.
 * That state is fronts, raids, plane and ground stocks, production, research, influence, option
 * flags and the current date. Set copies another instance list by list, and ToXML, FromXML,
 * WriteFile and ReadFile save and load it. A turn runs through DoProduction, which adds influence
 * and new units, then DoRaidSetup, which picks raid levels from a date table and builds scored
 * raids, with SubtractAirLosses and IncrementTurn changing stock and date. Many methods read
 * flags, the date or fronts through Utility.Work rather than this instance, so results depend on
 * which object Utility.Work holds. SetUpFronts must run before the methods that look fronts up by
 * name or search sites.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using static Crisis.IdLibrary;
using NLog;


namespace Crisis
{
	/// <summary>
	/// Summary description for WorkingValues.
	/// </summary>
  public class WorkingValues
  {
    /// <summary>
    /// SetKeySites looks up each of these names with GetSiteByName. A name that matches no site
    /// leaves its id at -1.
    /// </summary>
    public const string ROMANIAN_OIL_NAME = "Romanian Oil";
    public const string WARSAW_NAME       = "Warsaw";
    public const string PARIS_NAME        = "Paris";
    public const string VIENNA_NAME       = "Vienna";
    /// <summary>
    /// This name fills CapitolSiteId, not a field named after the city.
    /// </summary>
    public const string CAPITOL_NAME      = "Berlin";
    public const string PRAGUE_NAME       = "Prague";

    /// <summary>
    /// WriteFile and ReadFile log failures here at Info level. ToXML and FromXML log at Error level
    /// and then rethrow.
    /// </summary>
    private static Logger logger = LogManager.GetCurrentClassLogger();    

    public bool UseB29s            { get; set; } // Did we get B29s?   
    public bool UseNightBombers    { get; set; } // Did we get night bombers?
    public bool UseItalianBombers  { get; set; } // Are we using Italian bombers?
    public bool UseProximityAa     { get; set; } // Does load by proximity to targets matter?   
    public bool UseUber            { get; set; } // Are we playing the Uberschall feature?
    public EventList Events;                     // List of all special events
    public RaidList Raids;                       // List of all possible raids right now
    public RaidList PreviousRaids;               // List of all raids generated for previous turn
    public MilUnitList AxisPlanes   { get; set; }// Available German fighter planes
    public MilUnitList AlliedPlanes { get; set; }// Available Allied bombers
    public ReichData Data;                       // State of the Reich and Industry
    public FrontList Fronts;                     // All the fronts
    /// <summary>
    /// SetInitialValues leaves this null, and Set passes the source's value, null or not, to the
    /// GameAttributeComplexList copy constructor.
    /// </summary>
    public GameAttributeComplexList GameAttributes; 
    public GameAttributeComplexList.GameLevel DifficultyLevel;

    /// <summary>
    /// Being private, this is not written by XmlSerializer. After ReadFile it takes whatever value
    /// the deserialized object got from the parameterless constructor.
    /// </summary>
    private Utility.DisplayMode Mode { get; set; }

    /// <summary>
    /// Not saved to XML. A loaded object has null here, which Set turns into an empty FlankList.
    /// </summary>
    [XmlIgnore]
    public FlankList Flanks; // Left and right flanks reacting to what's happening in the center
    
    public FrontList PreviousFronts; // Last turn's fronts
    public MilUnitList AxisAirProduction;    // Air production in last turn
    public MilUnitList AlliedAirProduction;  // Air production in last turn
    public MilUnitList AxisGroundProduction; // Ground production in last turn
    public MilUnitList AlliedGroundProduction; // Ground production in last turn
    public TechResearch Research { get; set; }  // How much are we spending on weapons research?
    public DateTime CurrentTurn  { get; set; }  // The date we're currently in
    /// <summary>
    /// -1 after SetInitialValues, while the southern and eastern dividers get fixed site ids.
    /// </summary>
    public int WesternArea       { get; set; }  // Id of balance area divider in west
    public int SouthernArea      { get; set; }  // Id of balance area divider in south
    public int EasternArea       { get; set; }  // Id of balance area divider in east
    /// <summary>
    /// These six ids stay 0 until SetKeySites fills them. Set does not copy them, so after a copy
    /// or ReadFile they keep their earlier values.
    /// </summary>
    public int OilSiteId;    // Id of the Ploesti site
    public int CapitolSiteId; // Id of the Berlin site
    public int ParisSiteId;
    public int WarsawSiteId;
    public int ViennaSiteId;
    public int PragueSiteId;
    /// <summary>
    /// DoRaidSetup's December 1944 case treats null or empty as no bulge.
    /// </summary>
    public string BulgeFront; // '' toggles between Central, and Eastern if set via Dialog
    /// <summary>
    /// DoProduction adds this to each turn's influence.
    /// </summary>
    public int OffmapInfl { get; set; }  // Amount of off-map influence available
    /// <summary>
    /// DoProduction sets this to 1 on Utility.Work each turn.
    /// </summary>
    public int OffmapAa   { get; set; }  // Amount of off-map AA
    [XmlIgnore]
    public Image SmallMap; // most recently generates small map
    [XmlIgnore]
    public Image PreviousSmallMap; // last turn's small map
    /// <summary>
    /// DoProduction adds the turn's influence here, and the total is saved with the game.
    /// </summary>
    public int InfluencePoints; // Total influence points we have to spend


    /// <summary>
    ///  Initial values constructor
    /// </summary>
    public WorkingValues()
    {
    }

    /// <summary>
    /// Constructor where we pass the initial working values to use
    /// </summary>
    /// <param name="aWv"></param>
    public WorkingValues(WorkingValues aWv)
    {
      // A null source gives a new game with defaults, and any other source is copied through Set.
      // The parameterless constructor, in contrast, leaves every list null; it is the one
      // XmlSerializer uses in FromXML.
      if (aWv == null)
      {
        SetInitialValues();
      }
      else
      {
        Set(aWv);
      }
    }

    /// <summary>
    /// Construct an initial working values object for defaults;
    /// </summary>
    private void SetInitialValues()
    {
      // The key site ids and OffmapAa are given no value here, so the ids keep their default of 0
      // until SetKeySites runs.
      Fronts = new FrontList();
      PreviousFronts = new FrontList();
      Flanks = new FlankList();
      // Events start from the list EventList.SampleGame builds.
      Events = EventList.SampleGame();
      Raids = new RaidList();
      PreviousRaids = new RaidList();
      Research = new TechResearch( 5, 5, 5, 10, 5, 15, 5, 20, false );
      SmallMap = null;
      PreviousSmallMap = null;
      Mode = Utility.DisplayMode.INDUSTRY; // Start on industry page
      Data = new ReichData();
      BulgeFront = "";
      // No game attributes exist until some other code assigns them.
      GameAttributes = null;
      DifficultyLevel = GameAttributeComplexList.GameLevel.MEDIUM;
      AxisPlanes = new MilUnitList();
      // The starting Axis stock is 22 BASFTR and 10 INTFTR. Allied planes start empty.
      AxisPlanes.AddToStock( new MilUnitItem( MilUnitItem.UnitType.BASFTR, 22 ) );
      AxisPlanes.AddToStock( new MilUnitItem( MilUnitItem.UnitType.INTFTR, 10 ) );
      AlliedPlanes = new MilUnitList();
      UseNightBombers = false;
      UseItalianBombers = false;
      UseB29s = false;
      UseUber = false;
      UseProximityAa = false;
      // This date matches the first case of DoRaidSetup's table.
      CurrentTurn = new DateTime( 1943, 12, 1 ); // December 1943
      WesternArea = -1;
      SouthernArea = 206; // Budapest by default
      EasternArea = 41;   // Moscow by default
      // Starting influence, before any production turn adds to it.
      InfluencePoints = 10;

      AxisAirProduction = new MilUnitList();
      AlliedAirProduction = new MilUnitList();
      AxisGroundProduction = new MilUnitList();
      AlliedGroundProduction = new MilUnitList();
      OffmapInfl = Utility.INFLUENCE_PER_TURN;
      OffmapAa = 0;
    }

    /// <summary>
    /// Checks on whether aa is an issue for this target
    /// </summary>
    /// <param name="si"></param>
    /// <returns></returns>
    public bool IsAaOpposed( SiteItem si )
    {
      // Because && short-circuits, the site's AA level is read only when UseProximityAa is on.
      // With the flag off the result is false for any site, a null one included.
      return ( UseProximityAa && ( AirCombatTables.AaType.NONE != si.AALevel ) );
    }

    /// <summary>
    /// Subtract Airlosses from available airplane supply
    /// </summary>
    /// <param name="percentAirLoss"></param>
    /// <returns></returns>
    public int SubtractAirLosses( int percentAirLoss )
    {
      int ourLosses = 0;
      // The loss tally on Utility.Work.PreviousRaids is started before any per-type loss is
      // recorded into it.
      Utility.Work.PreviousRaids.BulgeInit();
      foreach ( MilUnitItem it in AxisPlanes )
      {
        // The loss is truncated toward zero, not rounded. For example, 22 planes at 15 percent
        // give 330 / 100.0 = 3.3, so 3 are lost and 19 remain. A percent of 0 removes nothing.
        int ourLoss = (int)( ( (double) it.CountValue * percentAirLoss ) / 100.0 );
        it.CountValue -= ourLoss;
        ourLosses += ourLoss;
        Utility.Work.PreviousRaids.BulgeLosses( it.TypeValue, ourLoss );
      }
      // The sum of the per-type losses. That sum can be smaller than the percent applied to the
      // total stock, because each type is truncated on its own.
      return ourLosses;
    }

    /// <summary>
    /// Sets our own working values from what we pass in
    /// </summary>
    /// <param name="aFrom"></param>
    public void Set( WorkingValues aFrom )
    {
      // A null source throws here before any field changes, which ReadFile relies on. Lists are
      // rebuilt with their copy constructors, while flags, dates, counts and images are assigned
      // directly.
      Fronts = new FrontList( aFrom.Fronts );
      PreviousFronts = new FrontList( aFrom.PreviousFronts );
      // Flanks is the only list checked for null, because it is XmlIgnore and arrives null from a
      // load.
      Flanks = ( null != aFrom.Flanks ) ? new FlankList( aFrom.Flanks ) : new FlankList();
      Events = new EventList( aFrom.Events );
      Raids = new RaidList( aFrom.Raids );
      PreviousRaids = new RaidList( aFrom.PreviousRaids );
      Research = new TechResearch( aFrom.Research );
      GameAttributes = new GameAttributeComplexList( aFrom.GameAttributes );
      DifficultyLevel = aFrom.DifficultyLevel;
      // Both images are assigned by reference, so the copy and the source draw from the same Image
      // objects.
      SmallMap = aFrom.SmallMap;
      PreviousSmallMap = aFrom.PreviousSmallMap;
      Mode = aFrom.Mode;
      Data = new ReichData( aFrom.Data );
      BulgeFront = aFrom.BulgeFront;
      AxisPlanes = new MilUnitList( aFrom.AxisPlanes );
      AlliedPlanes = new MilUnitList( aFrom.AlliedPlanes );
      UseB29s = aFrom.UseB29s;
      UseNightBombers = aFrom.UseNightBombers;
      UseItalianBombers = aFrom.UseItalianBombers;
      UseUber = aFrom.UseUber;
      UseProximityAa = aFrom.UseProximityAa;
      CurrentTurn = aFrom.CurrentTurn;
      WesternArea = aFrom.WesternArea;
      SouthernArea = aFrom.SouthernArea;
      EasternArea = aFrom.EasternArea;
      InfluencePoints = aFrom.InfluencePoints;

      AxisAirProduction = new MilUnitList( aFrom.AxisAirProduction );
      AlliedAirProduction = new MilUnitList( aFrom.AlliedAirProduction );
      AxisGroundProduction = new MilUnitList( aFrom.AxisGroundProduction );
      AlliedGroundProduction = new MilUnitList( aFrom.AlliedGroundProduction );
      OffmapInfl = aFrom.OffmapInfl;
      OffmapAa = aFrom.OffmapAa;
    }

    /// <summary>
    /// Set up all the key sites via name
    /// </summary>
    public void SetKeySites()
    {
      // KeySiteSet searches Utility.Work.Fronts, so the fronts there must already hold their
      // sites. Otherwise every id comes out as -1.
      KeySiteSet( ref OilSiteId, ROMANIAN_OIL_NAME );
      KeySiteSet( ref CapitolSiteId, CAPITOL_NAME );
      KeySiteSet( ref ParisSiteId, PARIS_NAME );
      KeySiteSet( ref WarsawSiteId, WARSAW_NAME );
      KeySiteSet( ref ViennaSiteId, VIENNA_NAME );
      KeySiteSet( ref PragueSiteId, PRAGUE_NAME );
    }

    /// <summary>
    /// Serialize this object to xml
    /// </summary>
    /// <returns>the serialized string</returns>
    public string ToXML()
    {
      try
      {
        // Public fields and properties are written. Flanks, both images and the private Mode are
        // not.
        XmlSerializer serializer = new XmlSerializer( typeof ( WorkingValues ) );
        using ( Utf8StringWriter sw = new Utf8StringWriter() )
        {
          serializer.Serialize( sw, this );
          return sw.ToString();
        }
      }
      catch ( Exception exc )
      {
        logger.Error( "ToXML: Exception '" + exc + "'");
        // The caller gets a new Exception with the message "ToXML" and the cause as
        // InnerException.
        throw new Exception( "ToXML", exc );
      }
    }

    /// <summary>
    /// Deserialize an xml string to create a new working values object
    /// </summary>
    /// <param name="xml"></param>
    /// <returns>a new WorkingValues object</returns>
    public WorkingValues FromXML( string xml )
    {
      // Null or empty input returns null with no exception. This instance is never changed; the
      // result is a new object.
      WorkingValues newPlay = null;
      if ( ( null != xml ) &&
           ( 0 < xml.Length ) )
      {
        try
        {
          XmlSerializer serializer = new XmlSerializer( typeof ( WorkingValues ) );
          using ( StringReader sr = new StringReader( xml ) )
          {
            newPlay = (WorkingValues) serializer.Deserialize( sr );
          }
        }
        catch ( Exception exc )
        {
          logger.Error( "FromXML: Got exception '" + exc + "'" );
          // Like ToXML, this logs and then rethrows wrapped, so ReadFile's catch turns bad XML
          // into false.
          throw new Exception( "FromXML", exc );
        }
      }
      return newPlay;
    }

    /// <summary>
    /// Serializes to xml, writes to a file
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public bool WriteFile( string fileName )
    {
      try
      {
        // The XML is produced before the file is opened, and the writer is closed even if Write
        // throws.
        string xml = ToXML();
        // The StreamWriter(string) constructor creates the file or overwrites an existing one.
        using ( StreamWriter sw = new StreamWriter( fileName ) )
        {
          sw.Write( xml );
        }
      }
      catch ( Exception exc )
      {
        // Any failure, whether in serializing or in file access, is logged and reported as false,
        // not thrown.
        logger.Info( "WriteFile: Got exception '" + exc + "'" );
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reads in an xml string from a file and deserializes it
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public bool ReadFile( string fileName )
    {
      try
      {
        // The whole file is read into memory before any parsing starts.
        StreamReader sr = new StreamReader( fileName );
        String input = sr.ReadToEnd();
        sr.Close();
        // FromXML returns null for an empty file, and Set then throws on aFrom.Fronts. That
        // exception lands in the catch below, so an empty file ends as false with the current
        // state left unchanged.
        // The loaded object is copied into this one through Set, so references held elsewhere to
        // this instance see the loaded state.
        Set( FromXML( input ) );
      }
      catch ( Exception exc )
      {
        // Missing files, unreadable files and bad XML all end here as false.
        logger.Info( "ReadFile: Got exception '" + exc + "'" );
        return false;
      }
      return true;
    }

    #region Setting Up Display Stuff

    /// <summary>
    /// Appends five fronts to Fronts in this order: Central, Eastern, Western, Northern, Southern.
    /// The commander labels match the names DoAlliedReplacements and DoProduction pass to
    /// GetFrontByName.
    /// </summary>
    public void SetUpFronts( Bitmap aWesternPic, Bitmap aWesternYPic, Bitmap aWesternRPic,
      Bitmap aEasternPic, Bitmap aEasternYPic, Bitmap aEasternRPic,
      Bitmap aSouthernPic, Bitmap aSouthernYPic, Bitmap aSouthernRPic,
      Bitmap aCentralPic )
    {
      FrontItem front = FrontItem.SetupCentralFront();
      // Central's commander gets the same bitmap for all three of its pictures.
      front.CommanderValue = new Commander( aCentralPic, aCentralPic, aCentralPic, "Central", 30 );
      Fronts.AddItem( front );

      front = FrontItem.SetupEasternFront();
      front.CommanderValue = new Commander( aEasternPic, aEasternYPic, aEasternRPic, "Eastern", 30 );
      Fronts.AddItem( front );

      front = FrontItem.SetupWesternFront();
      front.CommanderValue = new Commander( aWesternPic, aWesternYPic, aWesternRPic, "Western", 30 );
      Fronts.AddItem( front );

      front = FrontItem.SetupNorthernFront();
      // The northern front is added without a commander.
      front.CommanderValue = null;
      Fronts.AddItem( front );

      front = FrontItem.SetupSouthernFront();
      front.CommanderValue = new Commander( aSouthernPic, aSouthernYPic, aSouthernRPic, "Southern", 60 );
      Fronts.AddItem( front );
    }

    #endregion

    #region Local Privates Methods

    private void KeySiteSet( ref int aSiteId, string aName )
    {
      // This reads Utility.Work.Fronts, not this instance's Fronts.
      SiteItem si = Utility.Work.Fronts.GetSiteByName( aName );
      if ( null != si )
      {
        aSiteId = si.IdValue;
      }
      else
      {
        // -1 marks a key site not found, so callers must check for it before using the id.
        aSiteId = -1;
      }
    }

    #endregion

    #region Time

    public void IncrementTurn()
    {
      // Both the read and the write go to Utility.Work.CurrentTurn, not to this instance's
      // CurrentTurn.
      int year = Utility.Work.CurrentTurn.Year;
      int day = Utility.Work.CurrentTurn.Day;
      int month = Utility.Work.CurrentTurn.Month;

      month++;
      // A December turn rolls into January of the next year. For example, 12/1/1944 gives month
      // 13, so the date becomes 1/1/1945.
      if ( 12 < month )
      {
        month = 1;
        year++;
      }

      // The day is kept as it was. This works because turns fall on the 1st; a day missing from
      // the next month would make the DateTime constructor throw ArgumentOutOfRangeException.
      Utility.Work.CurrentTurn = new DateTime( year, month, day );
    }

    #endregion

    #region Main Do Methods

    /// <summary>
    /// Do Allied replacements
    /// </summary>
    public void DoAlliedReplacements( List<ResultLine> mesgs )
    {
      // Only the Eastern, Western and Southern fronts get Allied replacements, in that order, and
      // all three write into the same message list.
      Fronts.GetFrontByName( "Eastern" ).DoAlliedReplacements( mesgs );
      Fronts.GetFrontByName( "Western" ).DoAlliedReplacements( mesgs );
      Fronts.GetFrontByName( "Southern" ).DoAlliedReplacements( mesgs );
    }

    /// <summary>
    /// Do production of both ground troops and airplanes
    /// </summary>
    public void DoProduction( List<ResultLine> mesgs )
    {
      // A blank line, a centered "Production" header and another blank line open this section of
      // the message list.
      mesgs.Add( new ResultLine() );
      mesgs.Add( new ResultLine( "Production", Utility.HeaderBrush, ResultBox.CenterState.CENTER ) );
      mesgs.Add( new ResultLine() );
      MilUnitList plane = new MilUnitList();
      MilUnitList truck = new MilUnitList();
      int infl = 0;
      
      // Finished influence research adds a flat 10 points each turn.
      if ( Utility.Work.Research.IsIncInflComplete() )
      {
        infl += 10;
      }
      infl += Utility.Work.OffmapInfl;
      Utility.Work.OffmapAa = 1;
      // Every site resets its production amount. Only SPECIAL1 and SPECIAL2 sites produce
      // influence, but every site may add planes and ground units to the two collecting lists. For
      // example, finished research, OffmapInfl 5 and two special sites making 3 each give infl =
      // 10 + 5 + 3 + 3 = 21.
      foreach ( SiteIndexes si in Fronts.ToSiteIndexes( true ) )
      {
        si.Site.ProdAmt = 0;
        if ( ( si.Site.TypeValue == SiteItem.SType.SPECIAL1 ) || ( si.Site.TypeValue == SiteItem.SType.SPECIAL2 ) )
        {
          si.Site.ProdAmt = si.Site.GetProdAmt();
          infl += si.Site.ProdAmt;
        }
        si.Site.DoAirProduction( plane, mesgs );
        si.Site.DoGroundProduction( truck, mesgs );
      }
      // The stored production lists are new lists built from the collected ones and sorted by tech
      // level. The unsorted lists are used below.
      AxisAirProduction = new MilUnitList( plane );
      AxisAirProduction.SortTechLevel();
      AxisGroundProduction = new MilUnitList( truck );
      AxisGroundProduction.SortTechLevel();

      InfluencePoints += infl;
      mesgs.Add( new ResultLine( "Produced " + infl + " influence points", Utility.HappyBrush, ResultBox.CenterState.CENTER ) );
      mesgs.Add( new ResultLine() );

      // Organize air production messages
      MilUnitItem basFighters = null;
      MilUnitItem intFighters = null;
      MilUnitItem advFighters = null;
      MilUnitItem jetFighters = null;
      MilUnitItem basTanks = null;
      MilUnitItem intTanks = null;
      MilUnitItem advTanks = null;
      MilUnitItem monsterTanks = null;
      // Any type other than basic, intermediate or advanced fighter counts as a jet. If two items
      // share a type, only the last one shows in the message, but every item is added to
      // AxisPlanes.
      foreach ( MilUnitItem it in plane )
      {
        if ( it.TypeValue == MilUnitItem.UnitType.BASFTR )
        {
          basFighters = it;
        }
        else if ( it.TypeValue == MilUnitItem.UnitType.INTFTR )
        {
          intFighters = it;
        }
        else if ( it.TypeValue == MilUnitItem.UnitType.ADVFTR )
        {
          advFighters = it;
        }
        else
        {
          jetFighters = it;
        }
        AxisPlanes.AddToStock( it );
      }
      AddAirMessages( "Air", "Fighters", basFighters, intFighters, advFighters, jetFighters, mesgs );

      // Organize ground production mesages
      FrontItem cf = Fronts.GetFrontByName( "Central" );
      foreach ( MilUnitItem it in truck )
      {
        if ( it.TypeValue == MilUnitItem.UnitType.BASTANK )
        {
          basTanks = it;
        }
        else if ( it.TypeValue == MilUnitItem.UnitType.INTTANK )
        {
          intTanks = it;
        }
        else if ( it.TypeValue == MilUnitItem.UnitType.ADVTANK )
        {
          advTanks = it;
        }
        else
        {
          // Any ground type other than basic, intermediate or advanced tank is shown as Monster.
          monsterTanks = it;
        }
        cf.AxisArmiesValue.AddToStock( it );
      }
      AddAirMessages( "Ground", "Panzers", basTanks, intTanks, advTanks, monsterTanks, mesgs );
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Used for both air and ground summaries: the four slots are filled in basic, intermediate,
    /// advanced, top-tier order, and aType is the trailing noun.
    /// </summary>
    public static void AddAirMessages( string aLabel, string aType,
      MilUnitItem basAir, MilUnitItem intAir, MilUnitItem advAir, MilUnitItem jetAir,
      List<ResultLine> mesgs )
    {
      StringBuilder msg = new StringBuilder();
      // A null slot contributes nothing. For example, 5 basic and 2 advanced give "5 Basic, 2
      // Advanced Fighters". All four null gives just " Fighters".
      string basic = ( null != basAir ) ? basAir.CountValue + " Basic" : "";
      string intmdt = ( null != intAir ) ? intAir.CountValue + " Intermediate" : "";
      string advnc = ( null != advAir ) ? advAir.CountValue + " Advanced" : "";
      string monst = ( null != jetAir ) ? jetAir.CountValue + " Monster" : "";
      if ( 0 < basic.Length )
      {
        msg.Append( ( ( 0 < msg.Length ) ? ", " : "" ) + basic );
      }
      if ( 0 < intmdt.Length )
      {
        msg.Append( ( 0 < msg.Length ) ? ", " + intmdt : intmdt );
      }
      if ( 0 < advnc.Length )
      {
        msg.Append( ( 0 < msg.Length ) ? ", " + advnc : advnc );
      }
      if ( 0 < monst.Length )
      {
        msg.Append( ( 0 < msg.Length ) ? ", " + monst : monst );
      }
      msg.Append( " " + aType );
      mesgs.Add( new ResultLine( msg.ToString(), ResultBox.CenterState.CENTER ) );
    }

    /// <summary>
    /// Sets up our raids for this month
    /// </summary>
    public bool DoRaidSetup()
    {
      // The old raids are reset first. New raid ids come from Raids.GetCount() + 1 in SetUpARaid.
      Raids.Reset();
      string date = Utility.FormatSlashTime( CurrentTurn );
      // The case labels expect month/day/year with no leading zeros. Any date not listed,
      // including any day other than the 1st, falls to the default.
      switch ( date )
      {
        // Each dated case adds up to five daylight raids, one per positive level, then one special
        // raid at the given level. For example, 3/1/1944 gives daylight raids at levels 2, 3, 4
        // and 2, plus a special raid at level 2.
        case "12/1/1943":
          SetUpRaids( 2, 3, -1, -1, -1, -1 );
          SetUpSpecialRaid( 1 );
          break;
        case "1/1/1944":
          SetUpRaids( 2, 3, 1, -1, -1, -1 );
          SetUpSpecialRaid( 1 );
          break;
        case "2/1/1944":
          SetUpRaids( 3, 3, 2, -1, -1, -1 );
          SetUpSpecialRaid( 1 );
          break;
        case "3/1/1944":
          SetUpRaids( 2, 3, 4, 2, -1, -1 );
          SetUpSpecialRaid( 2 );
          break;
        case "4/1/1944":
          SetUpRaids( 3, 3, 5, 3, -1, -1 );
          SetUpSpecialRaid( 2 );
          break;
        case "5/1/1944":
          SetUpRaids( 3, 5, 5, 4, -1, -1 );
          SetUpSpecialRaid( 3 );
          break;
        case "6/1/1944":
          SetUpRaids( 3, 3, 5, 5, 1, -1 );
          SetUpSpecialRaid( 4 );
          break;
        case "7/1/1944":
          SetUpRaids( 4, 5, 5, 5, 2, -1 );
          SetUpSpecialRaid( 4 );
          break;
        case "8/1/1944":
          SetUpRaids( 4, 5, 4, 5, 3, -1 );
          SetUpSpecialRaid( 4 );
          break;
        case "9/1/1944":
          SetUpRaids( 4, 5, 6, 5, 3, -1 );
          SetUpSpecialRaid( 4 );
          break;
        case "10/1/1944":
          SetUpRaids( 4, 6, 5, 6, 3, -1 );
          SetUpSpecialRaid( 4 );
          break;
        case "11/1/1944":
          SetUpRaids( 5, 6, 6, 7, 4, -1 );
          SetUpSpecialRaid( 4 );
          break;
        case "12/1/1944":
          // here only if no bulge
          if ( string.IsNullOrEmpty( BulgeFront ) )
          {
            SetUpRaids( 5, 6, 6, 7, 4, -1 );
            SetUpSpecialRaid( 4 );
          }
          else
          {
            // With a bulge front set, the December 1944 turn gets no raids at all, special raid
            // included.
            SetUpRaids( -1, -1, -1, -1, -1, -1 );
          }
          break;
        case "1/1/1945":
          SetUpRaids( 6, 6, 6, 7, 3, -1 );
          SetUpSpecialRaid( 5 );
          break;
        case "2/1/1945":
          SetUpRaids( 6, 7, 7, 7, 4, -1 );
          SetUpSpecialRaid( 5 );
          break;
        case "3/1/1945":
          SetUpRaids( 8, 7, 7, 7, 4, -1 );
          SetUpSpecialRaid( 5 );
          break;
        case "4/1/1945":
          SetUpRaids( 8, 8, 7, 7, 5, -1 );
          SetUpSpecialRaid( 5 );
          break;
        case "5/1/1945":
          SetUpRaids( 8, 8, 8, 7, 5, -1 );
          SetUpSpecialRaid( 6 );
          break;
        case "6/1/1945":
          SetUpRaids( 9, 8, 8, 8, 5, -1 );
          SetUpSpecialRaid( 6 );
          break;
        case "7/1/1945":
          SetUpRaids( 9, 8, 8, 8, 6, -1 );
          SetUpSpecialRaid( 6 );
          break;
        case "8/1/1945":
          SetUpRaids( 10, 9, 8, 8, 6, -1 );
          SetUpSpecialRaid( 6 );
          break;
        case "9/1/1945":
          SetUpRaids( 9, 8, 8, 8, 6, -1 );
          SetUpSpecialRaid( 5 );
          break;
        default:
          // Unlisted dates get five daylight raids at levels 4 to 8 and no special raid.
          SetUpARaid( 4, RaidItem.RaidType.DAYLIGHT );
          SetUpARaid( 5, RaidItem.RaidType.DAYLIGHT );
          SetUpARaid( 6, RaidItem.RaidType.DAYLIGHT );
          SetUpARaid( 7, RaidItem.RaidType.DAYLIGHT );
          SetUpARaid( 8, RaidItem.RaidType.DAYLIGHT );
          break;
      }
      // The result is true on every path.
      return true;
    }

    private void SetUpSpecialRaid( int aRaidLevel )
    {
      // No special raid is made for a level below 1, or when both the night and Italian bomber
      // options are off.
      if ( ( 1 > aRaidLevel ) ||
           ( !Utility.Work.UseNightBombers && !Utility.Work.UseItalianBombers ) )
      {
        // Nope
        return;
      }
      // Italian bombers take precedence, so with both flags on the raid is ITALY, never NIGHT.
      RaidItem.RaidType rt = ( Utility.Work.UseItalianBombers ) ? RaidItem.RaidType.ITALY : RaidItem.RaidType.NIGHT;
      SetUpARaid( aRaidLevel, rt );
    }

    /// <summary>
    /// Each positive argument becomes one daylight raid at that level, in argument order, and -1
    /// marks an empty slot.
    /// </summary>
    private void SetUpRaids( int aRaid1, int aRaid2, int aRaid3, int aRaid4, int aRaid5, int aRaid6 )
    {
      if ( 0 < aRaid1 )
      {
        SetUpARaid( aRaid1, RaidItem.RaidType.DAYLIGHT );
      }
      if ( 0 < aRaid2 )
      {
        SetUpARaid( aRaid2, RaidItem.RaidType.DAYLIGHT );
      }
      if ( 0 < aRaid3 )
      {
        SetUpARaid( aRaid3, RaidItem.RaidType.DAYLIGHT );
      }
      if ( 0 < aRaid4 )
      {
        SetUpARaid( aRaid4, RaidItem.RaidType.DAYLIGHT );
      }
      if ( 0 < aRaid5 )
      {
        SetUpARaid( aRaid5, RaidItem.RaidType.DAYLIGHT );
      }
      // No raid 6 yet
    }

    private void SetUpARaid( int aType, RaidItem.RaidType aRType )
    {
      // The force starts empty. Both the Uberschall and B29 blocks below can add JETBMB items, so
      // both options together give two separate JETBMB entries.
      MilUnitList airplanes = new MilUnitList();
      // With Uberschall on, every raid type gets 10 JETBMB from January 1944, 20 from July 1944
      // and 30 from January 1945. Earlier turns get none.
      if ( Utility.Work.UseUber )
      {
        if ( Utility.Work.CurrentTurn >= new DateTime( 1945, 1, 1 ) )
        {
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.JETBMB, 30 ) );
        }
        else if ( Utility.Work.CurrentTurn >= new DateTime( 1944, 7, 1 ) )
        {
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.JETBMB, 20 ) );
        }
        else if ( Utility.Work.CurrentTurn >= new DateTime( 1944, 1, 1 ) )
        {
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.JETBMB, 10 ) );
        }
      }
      // B29s join daylight raids only: 5 from July 1944, 10 from October 1944 and 15 from July
      // 1945. For example, October 1944 daylight with both options on adds 20 and then 10.
      if ( Utility.Work.UseB29s && ( RaidItem.RaidType.DAYLIGHT == aRType ) )
      {
        if ( Utility.Work.CurrentTurn >= new DateTime( 1945, 7, 1 ) )
        {
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.JETBMB, 15 ) );
        }
        else if ( Utility.Work.CurrentTurn >= new DateTime( 1944, 10, 1 ) )
        {
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.JETBMB, 10 ) );
        }
        else if ( Utility.Work.CurrentTurn >= new DateTime( 1944, 7, 1 ) )
        {
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.JETBMB, 5 ) );
        }
      }
      // The level picks the base mix of escorts and bombers. Any level not listed, such as 0 or
      // 11, gets the default mix, and 99 gets one of each higher type.
      switch ( aType )
      {
        case ( 1 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.BASFTR, 5 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.BASBMB, 20 ) );
          break;
        case ( 2 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.BASFTR, 11 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.BASBMB, 30 ) );
          break;
        case ( 3 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.BASFTR, 12 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.BASBMB, 25 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTBMB, 13 ) );
          break;
        case ( 4 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTFTR, 12 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTBMB, 30 ) );
          break;
        case ( 5 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.BASFTR, 14 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.BASBMB, 22 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTFTR, 8 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTBMB, 15 ) );
          break;
        case ( 6 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTFTR, 14 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTBMB, 30 ) );
          break;
        case ( 7 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTFTR, 12 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTBMB, 30 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVBMB, 15 ) );
          break;
        case ( 8 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVFTR, 14 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVBMB, 35 ) );
          break;
        case ( 9 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVFTR, 18 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVBMB, 42 ) );
          break;
        case ( 10 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVFTR, 24 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVBMB, 55 ) );
          break;
        case ( 99 ):
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.BASFTR, 8 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.BASBMB, 20 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTFTR, 1 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTBMB, 1 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVFTR, 1 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVBMB, 1 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.JETFTR, 1 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.JETBMB, 1 ) );
          break;

        default:
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTFTR, 11 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.INTBMB, 25 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVFTR, 3 ) );
          airplanes.AddItem( new MilUnitItem( MilUnitItem.UnitType.ADVBMB, 10 ) );
          break;
      }
      MilUnitList nightfighters = new MilUnitList();
      // For night raids RemoveEscorts is called on the force, and AddNightFighters then fills a
      // separate list from it. Other raid types keep an empty night fighter list.
      if ( RaidItem.RaidType.NIGHT == aRType )
      {
        airplanes.RemoveEscorts();
        nightfighters.AddNightFighters( airplanes );
      }
      // The static ScoreItem.RType is set to this raid's type just before the scoring call, so any
      // earlier value is overwritten.
      ScoreItem.RType = aRType;
      SiteItem si = ScoreItem.DoScoring( ScoreItem.ScoreByRaidRelevance, airplanes, "No possible targets" );
      // When scoring returns no site, the raid is dropped with nothing added to Raids.
      if ( null != si )
      {
        // Every generated raid is SMALL, and its id is one past the current raid count.
        RaidItem ri = new RaidItem( Raids.GetCount() + 1, si.IdValue, RaidItem.RaidSize.SMALL, airplanes, nightfighters );
        ri.RType = aRType;
        Raids.AddItem( ri );
      }
    }

    /// <summary>
    /// Returns status messages
    /// </summary>
    public void AddStatus( List<ResultLine> mesgs )
    {
      // Reports the forces on hand without changing anything. Fighters come from AxisPlanes and
      // panzers from all fronts via GetAllForces, using the same grouping as DoProduction.
      mesgs.Add( new ResultLine() ); 
      mesgs.Add( new ResultLine( "Current Forces", Utility.HeaderBrush, ResultBox.CenterState.CENTER ) );
      mesgs.Add( new ResultLine() );

      // Organize air production messages
      MilUnitItem basFighters = null;
      MilUnitItem intFighters = null;
      MilUnitItem advFighters = null;
      MilUnitItem jetFighters = null;
      MilUnitItem basTanks = null;
      MilUnitItem intTanks = null;
      MilUnitItem advTanks = null;
      MilUnitItem monsterTanks = null;
      foreach ( MilUnitItem it in AxisPlanes )
      {
        if ( it.TypeValue == MilUnitItem.UnitType.BASFTR )
        {
          basFighters = it;
        }
        else if ( it.TypeValue == MilUnitItem.UnitType.INTFTR )
        {
          intFighters = it;
        }
        else if ( it.TypeValue == MilUnitItem.UnitType.ADVFTR )
        {
          advFighters = it;
        }
        else
        {
          jetFighters = it;
        }
      }
      AddAirMessages( "Air", "Fighters", basFighters, intFighters, advFighters, jetFighters, mesgs );

      // Organize ground production mesages
      foreach ( MilUnitItem it in Fronts.GetAllForces( true ) )
      {
        if ( it.TypeValue == MilUnitItem.UnitType.BASTANK )
        {
          basTanks = it;
        }
        else if ( it.TypeValue == MilUnitItem.UnitType.INTTANK )
        {
          intTanks = it;
        }
        else if ( it.TypeValue == MilUnitItem.UnitType.ADVTANK )
        {
          advTanks = it;
        }
        else
        {
          // As in DoProduction, any ground type other than the first three is shown as Monster,
          // and a repeated type shows only its last entry.
          monsterTanks = it;
        }
      }
      AddAirMessages( "Ground", "Panzers", basTanks, intTanks, advTanks, monsterTanks, mesgs );
    }

    #endregion
  }
}
