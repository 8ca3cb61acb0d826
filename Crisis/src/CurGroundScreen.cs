/*
 * Builds and handles the current ground-orders screen. Each redraw assembles a fresh list of
 * drawers and hands it to the shared MapDrawControl: the background map, the mode buttons, and
 * each front's units, losses and territory counts. Clicks go first to DoFrontButton, which
 * switches game state for the mode buttons. Any other button name is unpacked into front, unit
 * type and plus or minus, about ten percent of that Axis unit type moves between the front and the
 * Central pool, and the screen is redrawn. EnterState replaces the constructor's INDUSTRY default
 * for the state that follows this screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NLog;

namespace Crisis
{
  public class CurGroundScreen
  {
    #region Data members

    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Shared drawing surface that every button drawer and every redraw goes through, so it must be
    /// set by the constructor that takes it.
    /// </summary>
    private MapDrawControl mDrawControl;

    /// <summary>
    /// Set to INDUSTRY by the constructor and replaced by EnterState; DoFrontButton compares
    /// against it when a next button is clicked.
    /// </summary>
    private GameStateItem.StateName NextState { get; set; }
    #endregion Data members

    #region Constructors
    /// <summary>
    /// Always throws, so the screen can only be built through the constructor that supplies the
    /// draw control.
    /// </summary>
    public CurGroundScreen()
    {
      throw new Exception("CurGroundScreen constructor unimplemented");
    }

    public CurGroundScreen(MapDrawControl aDrawControl)
    {
      mDrawControl = aDrawControl;
      NextState = GameStateItem.StateName.INDUSTRY;
    }
    #endregion

    #region Main game drawing control
    /// <summary>
    /// Appends the full screen to aDrawL in paint order: the background first so later drawers sit
    /// on top, then the mode buttons, then the four fronts, each with live figures rather than the
    /// previous snapshot. Any exception is logged and swallowed, leaving the drawers already added
    /// in the list, so a partial screen is drawn rather than none.
    /// </summary>
    public void CurGroundSetup(List<Drawer> aDrawL, Control aParent)
    {
      try
      {
        aDrawL.Add(new ImageDrawer(0, 0, "background", Crisis.Properties.Resources.europeSat2));

        // Factory and air buttons are shown, the ground button is not.
        SetModeButtons(aDrawL, true, false, true);

        // Front anchors are in screen pixels; AddFront lays out each front's groups relative to
        // these points.
        AddFront(aDrawL, "Eastern", 1320, 360, false);
        AddFront(aDrawL, "Western", 240, 220, false);
        AddFront(aDrawL, "Southern", 720, 560, false);
        AddFront(aDrawL, "Central", 800, 200, false);
      }
      catch (Exception ex)
      {
        logger.Error("CurGroundSetup: got ex: " + ex);
      }
    }

    /// <summary>
    /// Adds one front's display around the anchor (aX, aY). aIsPrevious selects the snapshot
    /// figures stored for the last combat report instead of the live stock, and this class only
    /// passes false. Layout and sides depend on the front name, and any name other than Eastern,
    /// Western or Southern gets the Central layout.
    /// </summary>
    private void AddFront(List<Drawer> aDrawL, string aFront, int aX, int aY, bool aIsPrevious)
    {
      Font headerFont = new Font("Arial", 28, FontStyle.Bold);
      Font statsFont  = new Font("Arial", 18, FontStyle.Bold);

      // If the lookup yields null, the member accesses below throw and CurGroundSetup's handler
      // logs it.
      FrontItem f = Utility.Work.Fronts.GetFrontByName(aFront);

      List<AirCounter> axisArmiesL;
      List<AirCounter> axisLossesL;
      List<AirCounter> alliedArmiesL;
      List<AirCounter> alliedLossesL;

      // for current front, show STOCK current map status
      if (aIsPrevious)
      {
        axisArmiesL = f.PrevAxisArmiesValue.ToAirCounters(AirCounter.Status.ALIVE);
        axisLossesL = f.PrevAxisLossesValue.ToAirCounters(AirCounter.Status.DEAD);
        alliedArmiesL = f.PrevAlliedArmiesValue.ToAirCounters(AirCounter.Status.ALIVE);
        alliedLossesL = f.PrevAlliedLossesValue.ToAirCounters(AirCounter.Status.DEAD);
      }
      else
      {
        // Live mode shows current armies and an empty loss list for both sides; only the Axis army
        // conversion gets the extra true argument.
        axisArmiesL = f.AxisArmiesValue.ToAirCounters(AirCounter.Status.ALIVE, true);
        axisLossesL = new MilUnitList().ToAirCounters(AirCounter.Status.DEAD);
        alliedArmiesL = f.AlliedArmiesValue.ToAirCounters(AirCounter.Status.ALIVE);
        alliedLossesL = new MilUnitList().ToAirCounters(AirCounter.Status.DEAD);
      }

      int axisCountries = 0;
      int alliedCountries = 0;
      if (aIsPrevious)
      {
        axisCountries = f.PrevAxisTerritoriesValue;
        alliedCountries = f.PrevAlliedTerritoriesValue;
      }
      else
      {
        // Live territory counts are recounted from the front's regions instead of being read from
        // a stored value.
        f.RegionsValue.CountRegionsPerSide(out axisCountries, out alliedCountries);
      }

      // If > 0, we've had retreats
      Bitmap theIcon = GetRetreatIcon(aFront, f.PrevAxisRetreatValue);

      // Eastern layout: the Axis column is at x-70 and the EASTALLY column at x+70. Each column
      // has armies 50 px above the anchor, the flag with its territory count on the anchor row,
      // and losses 50 px below. Of the unit groups, only Axis armies receive !aIsPrevious, so in
      // this class that group alone is passed true.
      if (aFront == "Eastern")
      {
        MapDrawController.AddImageCenteredAt(aDrawL, aX, aY, "retreat", theIcon);

        // Axis
        MapDrawController.AddUnitsCenteredAt(aFront, aX - 70, aY - 50, MapDrawController.HeadDir.UP, 
          axisArmiesL, Utility.Side.AXIS, statsFont, MapDrawController.HeadDir.LEFT, mDrawControl, !aIsPrevious,
          aDrawL, Brushes.White);
        MapDrawController.AddTerritoryCenteredAt(mDrawControl, aDrawL, aX - 70, aY, Crisis.Properties.Resources.naziflag, axisCountries, headerFont, MapDrawController.HeadDir.LEFT);
        MapDrawController.AddUnitsCenteredAt(aFront, aX - 70, aY + 50, MapDrawController.HeadDir.DOWN, 
          axisLossesL,  Utility.Side.AXIS, statsFont, MapDrawController.HeadDir.LEFT, mDrawControl, false,
          aDrawL, Brushes.White);

        // USSR
        MapDrawController.AddUnitsCenteredAt(aFront, aX + 70, aY - 50, MapDrawController.HeadDir.UP, 
          alliedArmiesL, Utility.Side.EASTALLY, statsFont, MapDrawController.HeadDir.RIGHT, mDrawControl, false,
          aDrawL, Brushes.White);
        MapDrawController.AddTerritoryCenteredAt(mDrawControl, aDrawL, aX + 70, aY, Crisis.Properties.Resources.ussrflag, alliedCountries, headerFont, MapDrawController.HeadDir.RIGHT);
        MapDrawController.AddUnitsCenteredAt(aFront, aX + 70, aY + 50, MapDrawController.HeadDir.DOWN, 
          alliedLossesL, Utility.Side.EASTALLY, statsFont, MapDrawController.HeadDir.RIGHT, mDrawControl, false,
          aDrawL, Brushes.White);
      }
      else if (aFront == "Western")
      {
        // Western mirrors Eastern: the WESTALLY column is on the left and the Axis column on the
        // right, with the same 50 px row spacing and the retreat icon between them.
        MapDrawController.AddImageCenteredAt(aDrawL, aX, aY, "retreat", theIcon);

        // Allies
        MapDrawController.AddUnitsCenteredAt(aFront, aX - 70, aY - 50, MapDrawController.HeadDir.UP, 
          alliedArmiesL, Utility.Side.WESTALLY, statsFont, MapDrawController.HeadDir.LEFT, mDrawControl, false,
          aDrawL, Brushes.White);
        MapDrawController.AddTerritoryCenteredAt(mDrawControl, aDrawL, aX - 70, aY, Crisis.Properties.Resources.usbflag, alliedCountries, headerFont, MapDrawController.HeadDir.LEFT);
        MapDrawController.AddUnitsCenteredAt(aFront, aX - 70, aY + 50, MapDrawController.HeadDir.DOWN, 
          alliedLossesL, Utility.Side.WESTALLY, statsFont, MapDrawController.HeadDir.LEFT, mDrawControl, false,
          aDrawL, Brushes.White);

        // Axis
        MapDrawController.AddUnitsCenteredAt(aFront, aX + 70, aY - 50, MapDrawController.HeadDir.UP, 
          axisArmiesL, Utility.Side.AXIS, statsFont, MapDrawController.HeadDir.RIGHT, mDrawControl, !aIsPrevious,
          aDrawL, Brushes.White);
        MapDrawController.AddTerritoryCenteredAt(mDrawControl, aDrawL, aX + 70, aY, Crisis.Properties.Resources.naziflag, axisCountries, headerFont, MapDrawController.HeadDir.RIGHT);
        MapDrawController.AddUnitsCenteredAt(aFront, aX + 70, aY + 50, MapDrawController.HeadDir.DOWN, 
          axisLossesL,  Utility.Side.AXIS, statsFont, MapDrawController.HeadDir.RIGHT, mDrawControl, false,
          aDrawL, Brushes.White);
      }
      else if (aFront == "Southern")
      {
        // Southern stacks the sides vertically instead: the Axis row is 60 px above the anchor and
        // the allied row 60 px below, each running losses at x-70, flag at x and armies at x+70.
        MapDrawController.AddImageCenteredAt(aDrawL, aX, aY, "retreat", theIcon);

        // Axis
        MapDrawController.AddUnitsCenteredAt(aFront, aX - 70, aY - 60, MapDrawController.HeadDir.LEFT, 
          axisLossesL,  Utility.Side.AXIS,  statsFont, MapDrawController.HeadDir.UP, mDrawControl, false,
          aDrawL, Brushes.White);
        MapDrawController.AddTerritoryCenteredAt(mDrawControl, aDrawL, aX, aY-60, Crisis.Properties.Resources.naziflag, axisCountries, headerFont, MapDrawController.HeadDir.UP);
        MapDrawController.AddUnitsCenteredAt(aFront, aX + 70, aY - 60, MapDrawController.HeadDir.RIGHT, 
          axisArmiesL,  Utility.Side.AXIS,  statsFont, MapDrawController.HeadDir.UP, mDrawControl, !aIsPrevious,
          aDrawL, Brushes.White);

        // Allies
        MapDrawController.AddUnitsCenteredAt(aFront, aX - 70, aY + 60, MapDrawController.HeadDir.LEFT, 
          alliedLossesL, Utility.Side.WESTALLY, statsFont, MapDrawController.HeadDir.DOWN, mDrawControl, false,
          aDrawL, Brushes.White);
        MapDrawController.AddTerritoryCenteredAt(mDrawControl, aDrawL, aX, aY+60, Crisis.Properties.Resources.usbflag, alliedCountries, headerFont, MapDrawController.HeadDir.DOWN);
        MapDrawController.AddUnitsCenteredAt(aFront, aX + 70, aY + 60, MapDrawController.HeadDir.RIGHT, 
          alliedArmiesL, Utility.Side.WESTALLY, statsFont, MapDrawController.HeadDir.DOWN, mDrawControl, false,
          aDrawL, Brushes.White);
      }
      else
      {
        // Central shows the eagle image instead of a retreat icon and only the Axis armies, offset
        // up and left, and its group is passed false.
        MapDrawController.AddImageCenteredAt(aDrawL, aX, aY, "eagle", Crisis.Properties.Resources.eagle);

        // Axis
        MapDrawController.AddUnitsCenteredAt(aFront, aX - 70, aY - 80, MapDrawController.HeadDir.RIGHT,
          axisArmiesL, Utility.Side.AXIS, statsFont, MapDrawController.HeadDir.UP, mDrawControl, false,
          aDrawL, Brushes.White);
      }
    }

    /// <summary>
    /// Picks the marker drawn between a front's columns: the front's plain colour block when
    /// aRetreatCount is 0, otherwise its direction arrow. For example, Eastern gives updownblock
    /// for 0 and leftarrow for 3, and any unknown front name gets leftrightblock either way. The
    /// caller passes the previous Axis retreat count even for the live display.
    /// </summary>
    private Bitmap GetRetreatIcon(string aFront, int aRetreatCount)
    {
      Bitmap colorBlock;
      Bitmap arrow;

      if (aFront == "Eastern")
      {
        colorBlock = Crisis.Properties.Resources.updownblock;
        arrow = Crisis.Properties.Resources.leftarrow;
      }
      else if (aFront == "Western")
      {
        colorBlock = Crisis.Properties.Resources.updownblock;
        arrow = Crisis.Properties.Resources.rightarrow;
      }
      else if (aFront == "Southern")
      {
        colorBlock = Crisis.Properties.Resources.leftrightblock;
        arrow = Crisis.Properties.Resources.uparrow;
      }
      else
      {
        colorBlock = Crisis.Properties.Resources.leftrightblock;
        arrow = Crisis.Properties.Resources.leftrightblock;
      }
      
      if (aRetreatCount == 0)
      {
        return colorBlock;
      }
      
      return arrow;
    }

    /// <summary>
    /// Adds a column of mode buttons at x=20, 60 px apart (y=20, 80, 140), under the names
    /// DoFrontButton matches on click.
    /// </summary>
    private void SetModeButtons(List<Drawer> aDrawL, bool aFacActive, bool aGroundActive, bool aAirActive)
    {
      if (aFacActive)
      {
        aDrawL.Add(new ImageButtonDrawer(mDrawControl, "facBtn", 20, 20, Crisis.Properties.Resources.facbtn));
      }

      if (aGroundActive)
      {
        aDrawL.Add(new ImageButtonDrawer(mDrawControl, "groundBtn", 20, 80, Crisis.Properties.Resources.groundbtn));
      }

      if (aAirActive)
      {
        aDrawL.Add(new ImageButtonDrawer(mDrawControl, "airBtn", 20, 140, Crisis.Properties.Resources.airbtn));
      }
    }
    #endregion

    #region Interface IGameState
    /// <summary>
    /// Rebuilds the whole screen into a new list on every call, so no drawer survives between
    /// redraws, and draws it on mDrawControl.
    /// </summary>
    public void Draw(MapDrawControl aDrawControl, List<Drawer> aJunkL, Point aMouseLoc)
    {
      List<Drawer> theDrawL = new List<Drawer>();
      CurGroundSetup(theDrawL, mDrawControl);

      mDrawControl.Draw(theDrawL);
    }

    /// <summary>
    /// Navigation buttons are resolved first; any other name is treated as a unit-transfer button.
    /// </summary>
    public void MouseClick(string aButtonName, Point aMouseLoc)
    {
      // standard processing
      if (DoFrontButton(aButtonName)) { return; }
      
      string frontStr;
      string unitType;
      string plusOrMinus;
      // Splits the button name into front, unit type and plus or minus parts.
      MapDrawController.UnPackButtonName(aButtonName, out frontStr, out unitType, out plusOrMinus);

      FrontItem front = Utility.Work.Fronts.GetFrontByName(frontStr);
      if (front == null)
      {
        MessageBox.Show("Unable to find front '" + frontStr + "'");
        return;
      }
      // Central is the pool that every transfer draws from or returns to.
      FrontItem centralFront = Utility.Work.Fronts.GetFrontByName("Central");
      if (centralFront == null)
      {
        MessageBox.Show("Unable to find front 'Central'");
        return;
      }
      MilUnitItem.UnitType t;
      try
      {
        // Case-insensitive parse; an unknown name throws here and is reported instead of moving
        // anything.
        t = (MilUnitItem.UnitType)Enum.Parse(typeof(MilUnitItem.UnitType), unitType, true);
      }
      catch (Exception)
      {
        MessageBox.Show("Unable to find unit type '" + unitType + "'");
        return;
      }
      bool plus = false;
      // Any text other than plus, in any letter case, counts as minus.
      if (plusOrMinus.ToLower() == "plus") { plus = true; }

      MilUnitItem frontItem = front.AxisArmiesValue.GetType(t);

      MilUnitItem centralItem = centralFront.AxisArmiesValue.GetType(t);
      // The source of the move must hold at least one unit of this type, the front for minus and
      // Central for plus; otherwise an exclamation sound plays and nothing changes.
      if (plus == false)
      {
        if (frontItem == null || frontItem.CountValue < 1)
        {
          System.Media.SystemSounds.Exclamation.Play();
          return;
        }
      }
      if (plus == true)
      {
        if (centralItem == null || centralItem.CountValue < 1)
        {
          System.Media.SystemSounds.Exclamation.Play();
          return;
        }
      }

      if (plus == true)
      {
        // Moves 10% of the source count, truncated but never less than one: 25 units move 2, and 7
        // units move 1 because 0.7 truncates to 0.
        int t10 = (int)(centralItem.CountValue * 0.1);
        if (t10 < 1) { t10 = 1; }
        // Take from central add to military front
        centralFront.AxisArmiesValue.DeductFromStock(new MilUnitItem(t,t10));
        front.AxisArmiesValue.AddToStock(new MilUnitItem(t,t10));
      }
      else
      {
        int t10 = (int)(frontItem.CountValue * 0.1);
        if (t10 < 1) { t10 = 1; }
        // Take from military front add to central
        front.AxisArmiesValue.DeductFromStock(new MilUnitItem(t,t10));
        centralFront.AxisArmiesValue.AddToStock(new MilUnitItem(t,t10));
      }

      // After a move, plays the key sound and redraws so the new counts show.
      Utility.mTypeKeySound.Play();
      Draw(mDrawControl, null, Point.Empty);
    }

    /// <summary>
    /// Returns true when the click was a navigation button and has been handled, so MouseClick
    /// stops there; false sends the name on to the transfer logic. The factory, ground and air
    /// buttons each enter their matching state.
    /// </summary>
    private bool DoFrontButton(string aButtonName)
    {
      Utility.DisplayMode m = Utility.DisplayMode.NONE;
      // standard processing
      if (aButtonName.StartsWith("nextBtn"))
      {
        // A next click is consumed without any action when the following state is the summary.
        if (NextState == GameStateItem.StateName.STARTT_SUMMARY)
        {
          return true;
        }
        if (m == Utility.DisplayMode.NEW_FIRECAST_PLAYER)
        {
          Utility.Gsl.EnterDrawState(GameStateItem.StateName.INDUSTRY);
          return true;
        }
        if (m == Utility.DisplayMode.DECLARE_EVENT)
        {
          return true;
        }
        if (m == Utility.DisplayMode.NEW_SEASON_ACTIONS)
        {
          return true;
        }
      }

      if (aButtonName == "facBtn")
      {
        Utility.Gsl.EnterDrawState(GameStateItem.StateName.INDUSTRY);
        return true;
      }
      if (aButtonName == "groundBtn")
      {
        Utility.Gsl.EnterDrawState(GameStateItem.StateName.CURGROUND_ORDERS);
        return true;
      }
      if (aButtonName == "airBtn")
      {
        Utility.Gsl.EnterDrawState(GameStateItem.StateName.CURAIR_ORDERS);
        return true;
      }

      if (m != Utility.DisplayMode.NONE)
      {
        return true;
      }
      return false;
    }
    #endregion

    #region stateitem interface
    /// <summary>
    /// Stores the state that follows this screen. The argument must be a boxed StateName; anything
    /// else, including null, shows an error and keeps the previous value.
    /// </summary>
    public void EnterState(object aNextState)
    {
      // The as-cast to a nullable enum yields null for any object that is not a boxed StateName.
      GameStateItem.StateName? ns = aNextState as GameStateItem.StateName?;

      if (ns == null)
      {
        ResultBox.ShowError("CurGround.EnterState: unrecognized argument.", null);
        return;
      }
      NextState = ns.Value;

    }
    public void LeaveState(string obj)
    {
    }
    #endregion
  }
}
