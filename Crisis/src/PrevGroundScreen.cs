/*
 * Builds the read-only report of the previous ground combat. Each redraw assembles a fresh drawer
 * list: the background, a title with the Eastern front's previous report date, and the stored
 * snapshot figures for the Eastern, Western and Southern fronts. A Next button is added last. The
 * button's name packs the state recorded by EnterState, and MouseClick enters that state when Next
 * is clicked; no other click does anything. The per-front layout matches the current ground
 * screen, but every front is drawn from the saved previous values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NLog;

namespace Crisis
{
  public class PrevGroundScreen
  {
    #region Data members

    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Shared drawing surface used by the button drawers and by every redraw.
    /// </summary>
    private MapDrawControl mDrawControl;

    /// <summary>
    /// Defaults to INDUSTRY and is overridden by EnterState; it sets both the Next button's packed
    /// name and the state entered on Next.
    /// </summary>
    private GameStateItem.StateName NextState { get; set; }
    #endregion Data members

    #region Constructors
    /// <summary>
    /// Always throws; the screen has to be built with the constructor that takes the draw control.
    /// </summary>
    public PrevGroundScreen()
    {
      throw new Exception("PrevGroundScreen constructor unimplemented");
    }

    public PrevGroundScreen(MapDrawControl aDrawControl)
    {
      mDrawControl = aDrawControl;
      NextState = GameStateItem.StateName.INDUSTRY;
    }
    #endregion

    #region Main game drawing control
    /// <summary>
    /// Appends the screen to aDrawL in paint order. An exception is logged and swallowed, so
    /// drawers added before the failure are still drawn, but the Next button, added last, would
    /// then be absent.
    /// </summary>
    public void PrevGroundSetup(List<Drawer> aDrawL, Control aParent)
    {
      try
      {
        // The title's date comes from the Eastern front alone.
        FrontItem eastFront = Utility.Work.Fronts.GetFrontByName("Eastern");

        Font headerFont = new Font("Arial", 28, FontStyle.Bold);
        Brush headerBrush = Brushes.Yellow;

        aDrawL.Add(new ImageDrawer(0, 0, "background", Crisis.Properties.Resources.europeSat2));

        TextDrawer.AddTripleText(aDrawL, 600, 140, "Ground Combat for ",
          headerFont, headerBrush, Brushes.Black);
        TextDrawer.AddTripleText(aDrawL, 650, 180, eastFront.PrevReportDateValue,
          headerFont, headerBrush, Brushes.Black);

        // Only three fronts are drawn here, each with aIsPrevious true so the saved snapshot
        // values are used; Central is not shown.
        AddFront(aDrawL, "Eastern", 1320, 360, true);
        AddFront(aDrawL, "Western", 240, 220, true);
        AddFront(aDrawL, "Southern", 720, 560, true);

        // Tack a next button on the end so that it will always be there
        string nextBtn = Utility.PackButtonNameGeneral("nextBtn", NextState.ToString(), "");
        // The button fills a 100 by 45 px rectangle at (1350, 650), with a black fill, a light
        // grey outline and a white label.
        aDrawL.Add(new TextButtonDrawer(mDrawControl, nextBtn,
          new Rectangle(1350, 650, 100, 45), Brushes.Black, Pens.LightGray,
          "Next", headerFont, Brushes.White));
      }
      catch (Exception ex)
      {
        logger.Error("PrevGroundSetup: got ex: " + ex);
      }
    }

    /// <summary>
    /// Adds mode buttons in a column at x=20, 60 px apart, under the same names the current ground
    /// screen matches on.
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

    /// <summary>
    /// Draws one front around (aX, aY). With aIsPrevious true, as every call here passes, both
    /// sides' armies, losses and territory counts come from the Prev snapshot properties, and
    /// !aIsPrevious gives the Axis armies group false like every other group. Eastern and Western
    /// use two side-by-side columns, Southern two stacked rows, and any other name the Central
    /// eagle layout.
    /// </summary>
    private void AddFront(List<Drawer> aDrawL, string aFront, int aX, int aY, bool aIsPrevious)
    {
      Font headerFont = new Font("Arial", 28, FontStyle.Bold);
      Font statsFont  = new Font("Arial", 18, FontStyle.Bold);

      // A missing front makes the member accesses below throw, and PrevGroundSetup's handler logs
      // it.
      FrontItem f = Utility.Work.Fronts.GetFrontByName(aFront);

      List<AirCounter> axisArmiesL;
      List<AirCounter> axisLossesL;
      List<AirCounter> alliedArmiesL;
      List<AirCounter> alliedLossesL;

      // for current front, show STOCK current map status
      if (aIsPrevious)
      {
        // Snapshot mode reads the stored losses, unlike live mode, which uses empty lists.
        axisArmiesL = f.PrevAxisArmiesValue.ToAirCounters(AirCounter.Status.ALIVE);
        axisLossesL = f.PrevAxisLossesValue.ToAirCounters(AirCounter.Status.DEAD);
        alliedArmiesL = f.PrevAlliedArmiesValue.ToAirCounters(AirCounter.Status.ALIVE);
        alliedLossesL = f.PrevAlliedLossesValue.ToAirCounters(AirCounter.Status.DEAD);
      }
      else
      {
        axisArmiesL = f.AxisArmiesValue.ToAirCounters(AirCounter.Status.ALIVE, true);
        axisLossesL = new MilUnitList().ToAirCounters(AirCounter.Status.DEAD);
        alliedArmiesL = f.AlliedArmiesValue.ToAirCounters(AirCounter.Status.ALIVE);
        alliedLossesL = new MilUnitList().ToAirCounters(AirCounter.Status.DEAD);
      }

      int axisCountries = 0;
      int alliedCountries = 0;
      if (aIsPrevious)
      {
        // Territory counts are the stored previous values, not recounted from regions.
        axisCountries = f.PrevAxisTerritoriesValue;
        alliedCountries = f.PrevAlliedTerritoriesValue;
      }
      else
      {
        f.RegionsValue.CountRegionsPerSide(out axisCountries, out alliedCountries);
      }

      // If > 0, we've had retreats
      Bitmap theIcon = GetRetreatIcon(aFront, f.PrevAxisRetreatValue);

      // Axis on the left and EASTALLY on the right; rows run armies at y-50, flag and territory
      // count at y, and losses at y+50.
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
        // Mirrored: WESTALLY on the left and Axis on the right.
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
        // Axis row above (y-60) and allied row below (y+60), each ordered losses, flag, armies
        // from left to right.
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
        MapDrawController.AddImageCenteredAt(aDrawL, aX, aY, "eagle", Crisis.Properties.Resources.eagle);

        // Axis
        MapDrawController.AddUnitsCenteredAt(aFront, aX - 70, aY - 80, MapDrawController.HeadDir.RIGHT,
          axisArmiesL, Utility.Side.AXIS, statsFont, MapDrawController.HeadDir.UP, mDrawControl, false,
          aDrawL, Brushes.White);
      }
    }

    /// <summary>
    /// Returns the front's colour block when aRetreatCount is 0 and its arrow otherwise. For
    /// example, Southern gives leftrightblock for 0 and uparrow for any other count, while unknown
    /// fronts get leftrightblock in both cases.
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
    #endregion

    #region Interface IGameState
    /// <summary>
    /// Rebuilds the full drawer list on every call and draws it on mDrawControl.
    /// </summary>
    public void Draw(MapDrawControl aDrawControl, List<Drawer> aJunkL, Point aMouseLoc)
    {
      List<Drawer> theDrawL = new List<Drawer>();
      PrevGroundSetup(theDrawL, mDrawControl);

      mDrawControl.Draw(theDrawL);
    }

    /// <summary>
    /// Only the action part of the packed name matters: nextBtn moves to NextState, and every other
    /// button is ignored.
    /// </summary>
    public void MouseClick(string aButtonName, Point aMouseLoc)
    {
      string action;
      string what;
      string ctx;
      Utility.UnPackButtonNameGeneral(aButtonName, out action, out what, out ctx);

      if (action == "nextBtn")
      {
        Utility.Gsl.EnterDrawState(NextState);
        return;
      }
    }
    #endregion

    #region stateitem interface
    /// <summary>
    /// Accepts only a boxed StateName; null or any other object shows an error and leaves NextState
    /// unchanged. MouseClick enters NextState itself, not the state packed into the button name.
    /// </summary>
    public void EnterState(object aNextState)
    {
      GameStateItem.StateName? ns = aNextState as GameStateItem.StateName?;

      if (ns == null)
      {
        ResultBox.ShowError("PrevGround.EnterState: unrecognized argument.", null);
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
