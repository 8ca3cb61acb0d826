using System;
using System.Collections.Generic;
using System.Drawing;
using NLog;

namespace Crisis
{
  /// <summary>
  /// Report screen for the last turn's air raids (Utility.Work.PreviousRaids, with the target sites
  /// of Utility.Work.PreviousFronts). One raid is shown at a time: its target, both sides' planes
  /// with their losses, and the damage done. Its Next button moves on to NextState.
  /// </summary>
  public class PrevAirScreen
  {
    #region Data members

    private static Logger logger = LogManager.GetCurrentClassLogger();

    private MapDrawControl mDrawControl;

    /// <summary>
    /// Lends the raid drawing of the current air screen (target buttons, slots, effects); it is
    /// never entered or drawn itself.
    /// </summary>
    private CurAirScreen mAirScreen;

    /// <summary>
    /// Index into PreviousRaids of the raid shown. -1 means none is shown.
    /// </summary>
    public int CurrentIdx = -1;

    private GameStateItem.StateName NextState { get; set; }
    #endregion Data members

    #region Constructors
    public PrevAirScreen(MapDrawControl aDrawControl)
    {
      mDrawControl = aDrawControl;
      mAirScreen = new CurAirScreen(aDrawControl, null);
      // Default target until EnterState supplies the state that follows this report.
      NextState = GameStateItem.StateName.INDUSTRY;
    }
    #endregion

    #region Main game drawing control
    public void PrevAirSetup(List<Drawer> aDrawL)
    {
      Font headerFont = new Font("Arial", 28, FontStyle.Bold);
      aDrawL.Add(new ImageDrawer(0, 0, "background", Crisis.Properties.Resources.airb1));
      try
      {
        RaidList raids = Utility.Work.PreviousRaids;
        if (CurrentIdx >= raids.GetCount())
        {
          CurrentIdx = -1;
        }
        bool anyRaid = false;
        for (int i = 0; i < raids.GetCount(); i++)
        {
          if (raids[i].RType == RaidItem.RaidType.REV)
          {
            continue;
          }
          anyRaid = true;
          AddRaidButton(aDrawL, raids[i], i);
        }

        if (!anyRaid)
        {
          TextDrawer.AddTripleText(aDrawL, 340, 10, "Air Combat", headerFont, Brushes.Yellow, Brushes.Black);
          TextDrawer.AddTripleText(aDrawL, 500, 300, "No air raids last turn", headerFont, Brushes.Yellow, Brushes.Black);
        }
        else
        {
          // End Turn shows this before the turn moves on; from the menu the raids were last month's.
          DateTime raidTurn = Utility.Work.CurrentTurn.AddMonths(NextState == GameStateItem.StateName.INDUSTRY ? -1 : 0);
          TextDrawer.AddTripleText(aDrawL, 340, 10, "Air Combat for " + raidTurn.ToString("MMMM yyyy"),
            headerFont, Brushes.Yellow, Brushes.Black);
          if (CurrentIdx >= 0)
          {
            DrawRaidResults(aDrawL, raids[CurrentIdx]);
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception is only logged. Whatever was already added is still drawn, Next included.
        logger.Error("PrevAirSetup: got ex: " + ex);
      }

      string nextBtn = Utility.PackButtonNameGeneral("nextBtn", NextState.ToString(), "");
      aDrawL.Add(new TextButtonDrawer(mDrawControl, nextBtn,
        new Rectangle(1350, 650, 100, 45), Brushes.Black, Pens.LightGray,
        "Next", headerFont, Brushes.White));
    }

    /// <summary>
    /// The raid's target as a select button in the raid's slot, as on the current air screen. The
    /// December 1944 counter-offensive stores its Axis plane losses as a raid on no site (target
    /// -999); it gets a labelled text button instead.
    /// </summary>
    private void AddRaidButton(List<Drawer> aDrawL, RaidItem aRi, int aIdx)
    {
      int x, y;
      mAirScreen.SetRaidSummaryCenter(aIdx, out x, out y);
      SiteItem site = Utility.Work.PreviousFronts.GetSiteById(aRi.TargetSiteIdValue);
      string btnName = Utility.PackButtonNameGeneral(CurAirScreen.BTN_AIR_SELECTRAID, aIdx.ToString(), "");
      Font font = new Font("Arial", 12, FontStyle.Bold);
      if (site == null)
      {
        aDrawL.Add(new TextButtonDrawer(mDrawControl, btnName, new Rectangle(x - 60, y - 30, 120, 60),
          aIdx == CurrentIdx ? Brushes.GhostWhite : Brushes.DarkGray, Pens.Black, "Offensive", font, Brushes.Black));
        return;
      }
      ExtendedSiteItem esi = new ExtendedSiteItem(site, ExtendedSiteItem.RaidSz.NONE, false, ExtendedSiteItem.RepairNeed.NONE);
      mAirScreen.DrawTargetButton(aDrawL, esi, aIdx, x, y, CurrentIdx);
      CurAirScreen.DoubleTextDraw(aDrawL, x, y + 70, site.NameValue, font, Brushes.Black, Brushes.White, mDrawControl);
    }

    private void DrawRaidResults(List<Drawer> aDrawL, RaidItem aRi)
    {
      SiteItem site = Utility.Work.PreviousFronts.GetSiteById(aRi.TargetSiteIdValue);
      Font bigFont = new Font("Arial", 24, FontStyle.Bold);
      Font normalFont = new Font("Arial", 14);
      Font lineFont = new Font("Arial", 16, FontStyle.Bold);
      string title = (site == null ? "Counter-offensive air losses"
        : (aRi.RType == RaidItem.RaidType.NIGHT ? "Night raid at " : "Raid at ") + site.NameValue);
      TextDrawer.AddDoubleText(aDrawL, 520, 70, title, bigFont, Brushes.OrangeRed, Brushes.Black);

      CurAirScreen.DrawContenders(aRi, normalFont, aDrawL, new Rectangle(350, 140, 600, 300), mDrawControl, true);

      MilUnitList lossL;
      List<string> lines = new List<string>();
      lines.Add("Allied planes: " + NoneIfEmpty(aRi.AlliedPlanesValue.ToTinySummary(true)));
      lines.Add("Allied losses: " + NoneIfEmpty(aRi.AlliedPlanesValue.BuildLossString(true, out lossL)));
      lines.Add("Axis planes: " + NoneIfEmpty(aRi.AxisPlanesValue.ToTinySummary(false)));
      lines.Add("Axis losses: " + NoneIfEmpty(aRi.AxisPlanesValue.BuildLossString(false, out lossL)));
      if (site != null)
      {
        lines.Add("Raid was " + (aRi.IsOpposed() ? "opposed" : "unopposed") + ", bomb damage " + aRi.BombDamage);
        lines.Add("Target HP " + site.HpValue + " -> " + site.HpAfterCombatValue + " (of " + site.MaxHpValue + ")");
        mAirScreen.DrawEffectsSection(aDrawL, new Rectangle(20, 460, 280, 400), mDrawControl, aRi, site);
      }
      int vY = 470;
      for (int i = 0; i < lines.Count; i++)
      {
        CurAirScreen.DoubleTextDraw(aDrawL, 340, vY, lines[i], lineFont, i < 4 ? Brushes.LightCoral : Brushes.DeepSkyBlue, Brushes.Black);
        vY = vY + 28;
      }
    }

    private static string NoneIfEmpty(string aText)
    {
      return aText.Length > 0 ? aText : "none";
    }
    #endregion

    #region Interface IGameState
    public void Draw(MapDrawControl aDrawControl, List<Drawer> aJunkL, Point aMouseLoc)
    {
      List<Drawer> theDrawL = new List<Drawer>();
      PrevAirSetup(theDrawL);
      mDrawControl.Draw(theDrawL);
    }

    public void MouseClick(string aButtonName, Point aMouseLoc)
    {
      string action;
      string what;
      string ctx;
      Utility.UnPackButtonNameGeneral(aButtonName, out action, out what, out ctx);

      if (action == CurAirScreen.BTN_AIR_SELECTRAID)
      {
        int idx;
        if (int.TryParse(what, out idx))
        {
          CurrentIdx = idx;
        }
        Draw(mDrawControl, null, Point.Empty);
      }
      else if (action == "nextBtn")
      {
        // The industry map is a screen and must be drawn; a flow state such as FIND_NEXT_OFFENSE
        // chains on by itself.
        if (NextState == GameStateItem.StateName.INDUSTRY)
        {
          Utility.Gsl.EnterDrawState(NextState);
        }
        else
        {
          Utility.Gsl.EnterState(NextState, NextState);
        }
      }
    }
    #endregion

    #region stateitem interface
    /// <summary>
    /// Accepts only a boxed StateName. Selects the first raid with a known target.
    /// </summary>
    public void EnterState(object aNextState)
    {
      GameStateItem.StateName? ns = aNextState as GameStateItem.StateName?;
      if (ns == null)
      {
        ResultBox.ShowError("PrevAir.EnterState: unrecognized argument.", null);
        return;
      }
      NextState = ns.Value;

      CurrentIdx = -1;
      RaidList raids = Utility.Work.PreviousRaids;
      for (int i = 0; i < raids.GetCount() && CurrentIdx < 0; i++)
      {
        if (raids[i].RType != RaidItem.RaidType.REV && Utility.Work.PreviousFronts.GetSiteById(raids[i].TargetSiteIdValue) != null)
        {
          CurrentIdx = i;
        }
      }
    }

    public void LeaveState(string obj)
    {
    }
    #endregion
  }
}
