/*
 * Builds one front's battle screen as a list of drawers and handles its button clicks.
 * FrontBattleSetup reads the shared game state in Utility.Work and NextState to choose between two
 * layouts. The orders layout shows resolve and reserve-distribution buttons, each with its loss
 * percentage. The results layout shows the territory or regions lost. Both layouts show up to
 * three flank panels of unit counters and a Next button. EnterState must set FrontName and
 * NextState before drawing. MouseClick changes the commander's resolve or the flank distribution
 * and redraws, or passes NextState to Utility.Gsl.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Crisis
{
    public class FrontBattleScreen
    {
        /// <summary>
        /// MouseClick matches the first unpacked part of a clicked name against these strings, so
        /// they must stay equal to the names given to the distribution buttons.
        /// </summary>
        public const string BTN_DIST_FULLLEFT = "fullLeftbtn";
        public const string BTN_DIST_HEAVYLEFT = "heavyLeftbtn";
        public const string BTN_DIST_MEDIUM = "mediumbtn";
        public const string BTN_DIST_EVEN = "evenbtn";

        /// <summary>
        /// Names for the three resolve buttons, matched by MouseClick in the same way as the
        /// distribution names.
        /// </summary>
        public const string BTN_RESOLVE_WITHDRAW = "withbtn";
        public const string BTN_RESOLVE_MANEUVER = "manbtn";
        public const string BTN_RESOLVE_HOLD = "holdbtn";

        /// <summary>
        /// DisplayType picks the layout. ResultsType picks the title wording and which loss line is
        /// shown.
        /// </summary>
        enum DisplayType { ORDERS, RESULTS }
        enum ResultsType { PREOFFENSIVE, ENDROUND, ENDOFFENSIVE, NONE }

        /// <summary>
        /// Only the second constructor sets this. Every drawing method reads its DrawArea for
        /// positions and passes it to the drawers.
        /// </summary>
        private MapDrawControl mDrawControl;
        public string FrontName { get; set; }
        /// <summary>
        /// This is the state the Next button leads to. It also decides the layout, and EnterState
        /// sets it.
        /// </summary>
        private GameStateItem.StateName NextState { get; set; }

        /// <summary>
        /// This constructor leaves mDrawControl unset, while Draw and the setup methods dereference
        /// it.
        /// </summary>
        public FrontBattleScreen()
        {
            FrontName = "Eastern";
            NextState = GameStateItem.StateName.START_OFFENSE;
        }

        /// <summary>
        /// Front and next state start at the same defaults as in the parameterless constructor.
        /// </summary>
        public FrontBattleScreen(MapDrawControl aDrawControl)
        {
            mDrawControl = aDrawControl;
            FrontName = "Eastern";
            NextState = GameStateItem.StateName.START_OFFENSE;
        }

        /// <summary>
        /// Appends drawers to aDrawL, with the background image first and the Next button last. It
        /// is rebuilt from the current game state on every Draw.
        /// </summary>
        public void FrontBattleSetup(List<Drawer> aDrawL, Control aParent)
        {
            Font mainFont = new Font("Arial", 22, FontStyle.Bold);
            Font buttonFont = new Font("Arial", 14, FontStyle.Bold);
            // The allied side derived from the front name is used to draw the allied rows in every
            // flank panel.
            Utility.Side alliedSide = FrontItem.WhichAlliedSide(FrontName); 
            FlankList fl = Utility.Work.Flanks;
            FrontItem curFront = Utility.Work.Fronts.GetFrontByName(FrontName);
            // If no front matches FrontName, nothing is appended and Draw paints an empty list.
            if (curFront is null) return; // some kind of problem

            DisplayType actualDT = DisplayType.ORDERS;
            ResultsType actualRT = ResultsType.NONE;
            Commander curCmdr = curFront.CommanderValue;

            // Both results states share one results layout; every other state, including
            // START_OFFENSE, gets the orders layout with the resolve and distribution buttons.
            if ((NextState == GameStateItem.StateName.ROUND_RESULTS)||
                (NextState == GameStateItem.StateName.END_OFFENSE))
            {
                actualDT = DisplayType.RESULTS;
            }

            // START_OFFENSE is checked first, so it counts as pre-offensive whatever the round;
            // past round 50 it is the end of the offensive, and otherwise a single round's
            // results.
            if (NextState == GameStateItem.StateName.START_OFFENSE)
            {
                actualRT = ResultsType.PREOFFENSIVE;
            }
            else if (Utility.Work.Flanks.CurrentRound > 50)
            {
                actualRT = ResultsType.ENDOFFENSIVE;
            }
             else actualRT = ResultsType.ENDROUND;

                // The background is added before every other drawer on the screen.
                aDrawL.Add(new ImageDrawer(0, 0, "background", Properties.Resources.russia1));

            // Combat power is set for this front before the breakthrough level is read. That level
            // then feeds every loss percentage on both button groups.
            Utility.Work.Flanks.SetCombatPower(curFront);
            string breakthString;
            // breakthString comes back through the out parameter, and CreateTitle shows a banner
            // only when it is non-empty.
            int breakLevel = Utility.Work.Flanks.GetBreakthroughLevel(out breakthString);
            CreateTitle(actualDT, actualRT, aDrawL, curFront.NameValue, mainFont, breakthString);
            DrawFlagSite(aDrawL, curFront);

            if (actualDT == DisplayType.ORDERS)
            {
                AddResolutionButtons(aDrawL, buttonFont, curCmdr, breakLevel);
                AddDistributionButtons(aDrawL, buttonFont, fl, breakLevel);
            }
            else
            {
                // The results layout only arises for ROUND_RESULTS or END_OFFENSE, so here the
                // type is ENDROUND or ENDOFFENSIVE. For example, at round 51 it shows regions
                // lost, and at round 3 territory lost as a percentage.
                if (actualRT != ResultsType.ENDOFFENSIVE)
                {
                    aDrawL.Add(new TextDrawer(mDrawControl.DrawArea.Width / 2, 60,
                        "Territory Lost: " + Utility.Work.Flanks.TerritoryLoss + "%",
                         mainFont, Brushes.LightBlue, mDrawControl));
                }
                else
                {
                    aDrawL.Add(new TextDrawer(mDrawControl.DrawArea.Width / 2, 60,
                        "Regions Lost: " + Utility.Work.Flanks.RegionLoss,
                         mainFont, Brushes.LightBlue, mDrawControl));
                }
            }

            // Only the first three flanks are drawn. Each panel is 430 wide at x 10, 450 and 890,
            // which leaves 10-pixel gaps.
            int fsCount = fl.GetCount();
            if (fsCount > 0)
            {
                AddFlankPanel(aDrawL, Brushes.Brown, fl[0], alliedSide, 10, 110, 430, 500); // X, Y, W, H
            }
            if (fsCount > 1)
            {
                AddFlankPanel(aDrawL, Brushes.Violet, fl[1], alliedSide, 450, 110, 430, 500); // X, Y, W, H
            }
            if (fsCount > 2)
            {
                AddFlankPanel(aDrawL, Brushes.Orange, fl[2], alliedSide, 890, 110, 430, 500); // X, Y, W, H
            }

            // The packed name carries the state after "nextBtn". MouseClick reads only the first
            // part and uses the NextState field instead.
            string onNext = Utility.PackButtonNameGeneral("nextBtn", NextState.ToString(), "");
            Font nextFont = new Font("Arial", 28, FontStyle.Bold);
            // The Next button sits at a fixed position, unlike the bottom button rows, which
            // follow the draw area's height.
            aDrawL.Add(new TextButtonDrawer(mDrawControl, onNext, new Rectangle(1350, 650, 100, 45), Brushes.Black, Pens.LightGray, "Next", nextFont, Brushes.White));
        }

        /// <summary>
        /// Both flags are right-aligned 20 pixels short of x 1490; a 100-wide flag, for example,
        /// starts at 1370. The allied flag is chosen from the flank list's front name, not from
        /// this screen's FrontName.
        /// </summary>
        private void DrawFlagSite(List<Drawer> aDrawL, FrontItem curFront)
        {
            Bitmap alliedFlag = GetAlliedFlag(Utility.Work.Flanks.FrontName, Utility.Rii);

            aDrawL.Add(new ImageDrawer((1490 - alliedFlag.Width) - 20, 300, "alliedflag", alliedFlag));
            aDrawL.Add(new ImageDrawer((1490 - Properties.Resources.naziflag.Width) - 20, 390, "naziflag", Properties.Resources.naziflag));
            DrawFirstSite(mDrawControl, curFront, mDrawControl.DrawArea.Width / 2 - 80, mDrawControl.DrawArea.Height - 70, aDrawL);
        }

        /// <summary>
        /// The week shown is CurrentRound + 1, so round 0 reads "Week 1". The orders layout always
        /// shows the week. The results layout replaces it or appends " Results", for example "Week
        /// 4 Results".
        /// </summary>
        private void CreateTitle(DisplayType aDType, ResultsType aRType, List<Drawer> aDrawL, string aName, Font aFont, string breakStr)
        {
            string mainStr = "Week " + (Utility.Work.Flanks.CurrentRound + 1);
            if (aDType == DisplayType.RESULTS)
            {
                if (aRType == ResultsType.PREOFFENSIVE)
                {
                    mainStr = "Pre-Offensive";
                }
                else if (aRType == ResultsType.ENDOFFENSIVE)
                {
                    mainStr = "End of Offensive";
                }
                else mainStr += " Results";
            }
            CurAirScreen.DoubleTextDraw(aDrawL, mDrawControl.DrawArea.Width / 2, 22, aName + " Front, " + mainStr, aFont,
              Brushes.Coral, Brushes.Black, mDrawControl);

            // The breakthrough banner appears only in the orders layout. It sits at y 60, the row
            // the results layout uses for its loss line, so the two never overlap.
            if (breakStr.Length > 0)
            {
                if (aDType == DisplayType.ORDERS)
                {
                    CurAirScreen.DoubleTextDraw(aDrawL, mDrawControl.DrawArea.Width / 2, 60, "*** " + breakStr + " ***", aFont,
                       Brushes.Red, Brushes.Black, mDrawControl);
                }
            }
        }

        /// <summary>
        /// Four 120-wide buttons are placed 130 apart from x 80 (80, 210, 340, 470), 70 pixels
        /// above the bottom. The currently selected distribution is drawn white and the rest light
        /// grey.
        /// </summary>
        private void AddDistributionButtons(List<Drawer> aDrawL, Font unitFont, FlankList fl, int level)
        {
            int curX = 80;
            Rectangle distrFullLeftArea = new Rectangle(curX, mDrawControl.DrawArea.Height - 70, 120, 60);

            curX += 130;
            Rectangle distrHeavyLeftArea = new Rectangle(curX, mDrawControl.DrawArea.Height - 70, 120, 60);
            curX += 130;
            Rectangle distrMedLeftArea = new Rectangle(curX, mDrawControl.DrawArea.Height - 70, 120, 60);
            curX += 130;
            Rectangle distrEvenArea = new Rectangle(curX, mDrawControl.DrawArea.Height - 70, 120, 60);

            // Each label shows the loss that distribution would cause at the current breakthrough
            // level.
            int fullLeftLoss = Utility.Work.Flanks.GetDistributionLoss(level, FlankList.Distribution.FULL_LEFT);
            int heavyLeftLoss = Utility.Work.Flanks.GetDistributionLoss(level, FlankList.Distribution.HEAVY_LEFT);
            int medLeftLoss = Utility.Work.Flanks.GetDistributionLoss(level, FlankList.Distribution.MEDIUM_LEFT);
            int evenLoss = Utility.Work.Flanks.GetDistributionLoss(level, FlankList.Distribution.EVEN);

            aDrawL.Add(new TextButtonDrawer(mDrawControl, BTN_DIST_FULLLEFT, distrFullLeftArea,
                fl.CurrentDistribution == FlankList.Distribution.FULL_LEFT ? Brushes.White : Brushes.LightGray,
                Pens.Black, "Full Left\r\n" + fullLeftLoss + "% Loss", unitFont, Brushes.Black));

            aDrawL.Add(new TextButtonDrawer(mDrawControl, BTN_DIST_HEAVYLEFT, distrHeavyLeftArea,
                fl.CurrentDistribution == FlankList.Distribution.HEAVY_LEFT ? Brushes.White : Brushes.LightGray,
                Pens.Black, "Hvy Left\r\n" + heavyLeftLoss + "% Loss", unitFont, Brushes.Black));

            aDrawL.Add(new TextButtonDrawer(mDrawControl, BTN_DIST_MEDIUM, distrMedLeftArea,
                fl.CurrentDistribution == FlankList.Distribution.MEDIUM_LEFT ? Brushes.White : Brushes.LightGray,
                Pens.Black, "Med Left\r\n" + medLeftLoss + "% Loss", unitFont, Brushes.Black));


            aDrawL.Add(new TextButtonDrawer(mDrawControl, BTN_DIST_EVEN, distrEvenArea,
                fl.CurrentDistribution == FlankList.Distribution.EVEN ? Brushes.White : Brushes.LightGray,
                Pens.Black, "Even Dist\r\n" + evenLoss + "% Loss", unitFont, Brushes.Black));
        }

        /// <summary>
        /// Three buttons sit right of centre at offsets 90, 220 and 350; with a draw area 1400 wide
        /// they start at x 790, 920 and 1050. The commander's current resolve is highlighted white.
        /// </summary>
        private void AddResolutionButtons(List<Drawer> aDrawL, Font unitFont, Commander cmd, int level)
        {
            Rectangle withdrawArea = new Rectangle(mDrawControl.DrawArea.Width / 2 + 90, mDrawControl.DrawArea.Height - 70, 120, 60);
            Rectangle maneuverArea = new Rectangle(mDrawControl.DrawArea.Width / 2 + 220, mDrawControl.DrawArea.Height - 70, 120, 60);
            Rectangle holdArea = new Rectangle(mDrawControl.DrawArea.Width / 2 + 350, mDrawControl.DrawArea.Height - 70, 120, 60);

            // Loss percentages come from the same breakthrough level as the distribution buttons.
            int withLoss = Utility.Work.Flanks.GetResolveLoss(level, Commander.RESOLVE_WITHDRAW);
            int maneuverLoss = Utility.Work.Flanks.GetResolveLoss(level, Commander.RESOLVE_MANEUVER);
            int holdLoss = Utility.Work.Flanks.GetResolveLoss(level, Commander.RESOLVE_HOLD);

            aDrawL.Add(new TextButtonDrawer(mDrawControl, BTN_RESOLVE_WITHDRAW, withdrawArea,
                cmd.Resolve == Commander.RESOLVE_WITHDRAW ? Brushes.White : Brushes.LightGray,
                Pens.Black, "Withdraw\r\n" + withLoss + "% Loss", unitFont, Brushes.Black));

            aDrawL.Add(new TextButtonDrawer(mDrawControl, BTN_RESOLVE_MANEUVER, maneuverArea,
                cmd.Resolve == Commander.RESOLVE_MANEUVER ? Brushes.White : Brushes.LightGray,
                Pens.Black, "Maneuver\r\n" + maneuverLoss + "% Loss", unitFont, Brushes.Black));

            aDrawL.Add(new TextButtonDrawer(mDrawControl, BTN_RESOLVE_HOLD, holdArea,
                cmd.Resolve == Commander.RESOLVE_HOLD ? Brushes.White : Brushes.LightGray,
                Pens.Black, "Hold\r\n" + holdLoss + "% Loss", unitFont, Brushes.Black));

        }
        
        /// <summary>
        /// Each step returns early if the front, its defended region or the region's first site is
        /// null, so the parts drawn up to that point stay on screen. A front with no defended
        /// region yet (index below 1) draws no site, since GetDefendedRegion would mark it lost.
        /// </summary>
        private void DrawFirstSite(MapDrawControl aDrawControl, FrontItem curFront, int aX, int aY, List<Drawer> aDrawL)
        {
            Font regionFont = new Font("Arial", 18, FontStyle.Bold);
            Font cityFont = new Font("Arial", 14, FontStyle.Bold);
            if (curFront is null || curFront.RegionsValue.CurIdxValue < 1) return;
            RegionItem fRegion = curFront.GetDefendedRegion();
            if (fRegion is null) return;
            // The region line is drawn 50 right of aX. The site image goes 30 left and 20 below,
            // and the site name 35 below the region line.
            CurAirScreen.DoubleTextDraw(aDrawL, aX + 50, aY, "Region " + fRegion.PercentOwned + "% Axis", regionFont,
          Brushes.Black, Brushes.DarkOliveGreen, aDrawControl);
            SiteItem siteValue = fRegion.GetFirstSite();
            if (siteValue is null) return;
            // The wrapper gets its image cluster before DrawSite is called on it.
            ExtendedSiteItem exsite = new ExtendedSiteItem(siteValue);
            exsite.Cluster = new SiteImageCluster(exsite, Utility.Rii, true, null, ExtendedSiteItem.FLAGS_NONE);
            exsite.DrawSite(aDrawControl, aX - 30, aY + 20, aDrawL, Utility.Rii, ExtendedSiteItem.FLAGS_NONE);
            CurAirScreen.DoubleTextDraw(aDrawL, aX + 50, aY + 35, siteValue.NameValue, cityFont,
         Brushes.Black, Brushes.DarkOliveGreen, aDrawControl);
        }

        /// <summary>
        /// The panel rectangle is raised 10 pixels, so a panel placed at y 110 starts at 100. Dead
        /// units are always requested.
        /// </summary>
        void AddFlankPanel(List<Drawer> aDrawL, Brush aBackBrush, FlankItem aFi, Utility.Side aAlliedSide,
             int aX, int aY, int aWidth, int aHeight)
        {
            Font mainFont = new Font("Arial", 22, FontStyle.Bold);
            Font unitFont = new Font("Arial", 14, FontStyle.Bold);
            Rectangle theRect = new Rectangle(aX, aY - 10, aWidth, aHeight);

            DrawContenders(aFi, aAlliedSide, unitFont, aDrawL, theRect, mDrawControl, true);

        }

        /// <summary>
        /// As a static method, this can be called without a screen instance. It stacks six rows in
        /// a column centred 50 left of the rectangle's middle. Allied rows are placed retreating,
        /// dead, alive from the top, and axis rows alive, dead, retreating below them, so the two
        /// alive rows meet across the widest gap.
        /// </summary>
        public static void DrawContenders(FlankItem aFi, Utility.Side aAlliedSide, Font aUnitFont,
             List<Drawer> aDrawL, Rectangle aRect, Control aDrawControl, bool aShowDead)
        {
            int adjustY = 40;
            int TANK_HEIGHT = 65;
            // they are cumulative, so hopefully will be fine
            int curY;
            int leftX;
            leftX = aRect.X + aRect.Width / 2 - 50;
            int rightX = aRect.X; int topY = aRect.Y; int rightBorder = aRect.Width / 2;

            List<AirCounter> alliedTanksAlive;
            List<AirCounter> alliedTanksDead;
            List<AirCounter> alliedTanksRetreating;
            List<AirCounter> axisTanksAlive;
            List<AirCounter> axisTanksDead;
            List<AirCounter> axisTanksRetreating;
            CreateCounters(aFi, out alliedTanksAlive, out alliedTanksDead, out alliedTanksRetreating,
                out axisTanksAlive, out axisTanksDead, out axisTanksRetreating, false, aShowDead);

            // Row offsets from the rectangle's top work out to 40, 125, 190, 295, 360 and 445, so
            // the last row still falls inside a 500-high panel.
            curY = adjustY;
            // Only the two retreating rows pass true as the last argument; the dead and alive rows
            // pass false.
            MapDrawController.AddUnitsCenteredAt("flankalliedRetreating", leftX, aRect.Y + curY, MapDrawController.HeadDir.RIGHT, alliedTanksRetreating, aAlliedSide, aUnitFont,
                 MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL, Brushes.DeepSkyBlue, 5, true);
            curY += TANK_HEIGHT + 20; // little bit of a space
            MapDrawController.AddUnitsCenteredAt("flankalliedDead", leftX, aRect.Y + curY, MapDrawController.HeadDir.RIGHT, alliedTanksDead, aAlliedSide, aUnitFont,
                 MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL, Brushes.DeepSkyBlue, 5, false);
            curY += TANK_HEIGHT;
            MapDrawController.AddUnitsCenteredAt("flankalliedAlive", leftX, aRect.Y + curY, MapDrawController.HeadDir.RIGHT, alliedTanksAlive, aAlliedSide, aUnitFont,
                 MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL, Brushes.DeepSkyBlue, 5, false);
            curY += TANK_HEIGHT + 40; // little bit of a space
            MapDrawController.AddUnitsCenteredAt("flankaxisAlive", leftX, aRect.Y + curY, MapDrawController.HeadDir.RIGHT, axisTanksAlive, Utility.Side.AXIS, aUnitFont,
                 MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL, Brushes.DeepSkyBlue, 5, false);
            curY += TANK_HEIGHT;
            MapDrawController.AddUnitsCenteredAt("flankaxisDead", leftX, aRect.Y + curY, MapDrawController.HeadDir.RIGHT, axisTanksDead, Utility.Side.AXIS, aUnitFont,
                 MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL, Brushes.DeepSkyBlue, 5, false);
            curY += TANK_HEIGHT + 20; // little bit of a space
            MapDrawController.AddUnitsCenteredAt("flankaxisRetreating", leftX, aRect.Y + curY, MapDrawController.HeadDir.RIGHT, axisTanksRetreating, Utility.Side.AXIS, aUnitFont,
                 MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL, Brushes.DeepSkyBlue, 5, true);
        }

        /// <summary>
        /// Each of the six unit lists is grouped with CreateAirGroups using type AA. For alive and
        /// retreating units, the returned list is kept and the out list discarded. For dead units
        /// it is the other way round, so the dead rows come from the out list.
        /// </summary>
        static void CreateCounters(FlankItem aForce, out List<AirCounter> alliedTanksAlive, out List<AirCounter> alliedTanksDead, out List<AirCounter> alliedTanksRetreating,
            out List<AirCounter> axisTanksAlive, out List<AirCounter> axisTanksDead, out List<AirCounter> axisTanksRetreating,
             bool aHighestFirst, bool aShowDead)
        {
            List<AirCounter> ignoreList;
            alliedTanksAlive = AirCounter.CreateAirGroups(aForce.AlliedAliveValue, MilUnitItem.UnitType.AA, out ignoreList, aHighestFirst);
            alliedTanksRetreating = AirCounter.CreateAirGroups(aForce.AlliedRetreatingValue, MilUnitItem.UnitType.AA, out ignoreList, aHighestFirst);
            ignoreList = AirCounter.CreateAirGroups(aForce.AlliedDeadValue, MilUnitItem.UnitType.AA, out alliedTanksDead, aHighestFirst);
            axisTanksAlive = AirCounter.CreateAirGroups(aForce.AxisAliveValue, MilUnitItem.UnitType.AA, out ignoreList, aHighestFirst);
            axisTanksRetreating = AirCounter.CreateAirGroups(aForce.AxisRetreatingValue, MilUnitItem.UnitType.AA, out ignoreList, aHighestFirst);
            ignoreList = AirCounter.CreateAirGroups(aForce.AxisDeadValue, MilUnitItem.UnitType.AA, out axisTanksDead, aHighestFirst);
        }
        
        /// <summary>
        /// The distribution is stored first, then reserves are redistributed twice. The call with
        /// true always uses EVEN, and the call with false uses the chosen distribution. The return
        /// value is always true, and MouseClick does not read it.
        /// </summary>
        bool SelectDist(FlankList.Distribution aDist)
        {
            Utility.Work.Flanks.CurrentDistribution = aDist;
            Utility.Work.Flanks.DistributeReserves(FrontName, true, FlankList.Distribution.EVEN);
            Utility.Work.Flanks.DistributeReserves(FrontName, false, aDist);
            return true;
        }
        
        /// <summary>
        /// The front is looked up by name on every call, and the resolve is written straight onto
        /// its commander. The next Draw highlights it from there.
        /// </summary>
        bool SelectResolve(int aResolve)
        {
            Utility.Work.Fronts.GetFrontByName(FrontName).CommanderValue.Resolve = aResolve;
            return true;
        }

        /// <summary>
        /// A new list is built on every call, so no drawer survives from one redraw to the next.
        /// Drawing always uses mDrawControl rather than the control passed in.
        /// </summary>
        public void Draw(MapDrawControl aDrawControl, List<Drawer> aJunkL, Point aMouseLoc) 
        {
            List<Drawer> drawList = new List<Drawer>();
            FrontBattleSetup(drawList, mDrawControl);
            mDrawControl.Draw(drawList);
        }

        /// <summary>
        /// Only the first part of the unpacked name is used. Every resolve and distribution click
        /// changes game state and then redraws the whole screen.
        /// </summary>
        public void MouseClick(string aButtonName, Point aMouseLoc)
        {
            string firstPart;
            Utility.UnPackButtonNameGeneral(aButtonName, out firstPart, out _, out _);

            switch (firstPart)
            {
                case BTN_RESOLVE_WITHDRAW:
                    SelectResolve(Commander.RESOLVE_WITHDRAW);
                    Draw(mDrawControl, null, Point.Empty); // forces a draw refresh
                    return;
                case BTN_RESOLVE_MANEUVER:
                    SelectResolve(Commander.RESOLVE_MANEUVER);
                    Draw(mDrawControl, null, Point.Empty); // forces a draw refresh
                    return;
                case BTN_RESOLVE_HOLD:
                    SelectResolve(Commander.RESOLVE_HOLD);
                    Draw(mDrawControl, null, Point.Empty); // forces a draw refresh
                    return;

                case BTN_DIST_FULLLEFT:
                    SelectDist(FlankList.Distribution.FULL_LEFT);
                    Draw(mDrawControl, null, Point.Empty); // forces a draw refresh
                    return;
                case BTN_DIST_HEAVYLEFT:
                    SelectDist(FlankList.Distribution.HEAVY_LEFT);
                    Draw(mDrawControl, null, Point.Empty); // forces a draw refresh
                    return;
                case BTN_DIST_MEDIUM:
                    SelectDist(FlankList.Distribution.MEDIUM_LEFT);
                    Draw(mDrawControl, null, Point.Empty); // forces a draw refresh
                    return;
                case BTN_DIST_EVEN:
                    SelectDist(FlankList.Distribution.EVEN);
                    Draw(mDrawControl, null, Point.Empty); // forces a draw refresh
                    return;
                case "nextBtn":
                    // The start of an offensive and the industry screen go through
                    // EnterDrawState; every other next state goes through EnterState.
                    if (NextState == GameStateItem.StateName.START_OFFENSE || NextState == GameStateItem.StateName.INDUSTRY)
                    {
                        Utility.Gsl.EnterDrawState(NextState, FrontName); // this is ok
                    }
                    else Utility.Gsl.EnterState(NextState, FrontName);
                    return;
                // Any name that matches no case is reported with the full, still-packed name.
                default:
                    ResultBox.ShowError("Unable to interpret button '" + aButtonName + "'");
                    return;
            }
        }

        /// <summary>
        /// Copies the front and next state from the argument; the next Draw uses both.
        /// </summary>
        public void EnterState(FrontBattleEnterArgs aArg)
        {
            // On a null argument the front and next state keep their old values, which default to
            // "Eastern" and START_OFFENSE.
            if (aArg is null) ResultBox.ShowError("FrontBattleScreen.EnterState: got null arg");
            else
            {
                FrontName = aArg.FrontName;
                NextState = aArg.NextState;
            }
        }

        /// <summary>
        /// Leaving this state does nothing.
        /// </summary>
        public void LeaveState(string arg) { }

        /// <summary>
        /// Only the exact, case-sensitive name "Eastern" gives the Ussrflag image. Every other
        /// name, null included, gives Usbflag.
        /// </summary>
        public static Bitmap GetAlliedFlag(string frontName, ResourceImages rii)
        {
            return (frontName == "Eastern") ? rii.Ussrflag : rii.Usbflag;
        }
    }

    /// <summary>
    /// Carries the front name and next state into FrontBattleScreen.EnterState. Properties left
    /// unset keep their default values.
    /// </summary>
    public class FrontBattleEnterArgs
    {
        public string FrontName { get; set; }
        public GameStateItem.StateName NextState { get; set; }
        public FrontBattleEnterArgs()
        { }
    }
}
