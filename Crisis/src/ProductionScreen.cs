/*
 * Shows this turn's production on the Europe map. An off-map group holds an influence counter and
 * an AA counter. Each industrial-target site is drawn, and beside every front site a counter shows
 * the unit type it produces and the amount. The Next button leads to NextState, which starts as
 * INDUSTRY and can be replaced through EnterState before the screen is shown. Draw reloads the map
 * sites and rebuilds the drawer list each call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using NLog;

namespace Crisis
{
    public class ProductionScreen
    {
        // PROPERTIES
        // ==========
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Defaults to INDUSTRY; EnterState can change it before the screen is shown.
        /// </summary>
        GameStateItem.StateName NextState { get; set; }

        // FIELDS
        // ======
        private MapDrawControl mDrawControl;

        public int CurrentIdx = -1;
        public ProductionScreen()
        {
            // Throws on every call; use the constructor that takes the drawing control.
            throw new Exception("ProductionScreen constructor unimplemented");
        }

        // This constructor is used in the top level window
        public ProductionScreen(MapDrawControl aDrawControl)
        {
            mDrawControl = aDrawControl;
            // Stays INDUSTRY unless EnterState receives a state value.
            NextState = GameStateItem.StateName.INDUSTRY;
        }

        /// <summary>
        /// curId gives each counter a distinct drawer name within one pass: influence is #1, AA is
        /// #2, and site counters run from #3 upward in GetSites order. aSiteL only controls which
        /// site markers are drawn. Exceptions are logged and the partial list is kept.
        /// </summary>
        public void ProductionSetup(List<Drawer> aDrawL,
                                     List<ExtendedSiteItem> aSiteL,
                                     Control aParent)
        {
            Font phaseFont = new Font("Arial", 12);
            Font smallFont = new Font("Arial", 14, FontStyle.Bold);
            Font headerFont = new Font("Arial", 18, FontStyle.Bold);
            int curId = 1;
            try
            {
                aDrawL.Add(new ImageDrawer(0, 0, "europeSat2", Properties.Resources.europeSat2));

                Utility.Work.Fronts.GetSites(true);

                CurAirScreen.DoubleTextDraw(aDrawL, 250, 150, "Off-Map Production", headerFont, Brushes.DarkRed, Brushes.Black, aParent);

                // The off-map amounts are drawn as single alive counters; influence is centred at
                // (190,190).
                AirCounter ac = new AirCounter(MilUnitItem.UnitType.INFL, Utility.Work.OffmapInfl, AirCounter.Status.ALIVE);
                int x = 190;
                int y = 190;
                MapDrawController.AddUnitCenteredAt(MilUnitItem.UnitType.INFL + " #" + curId, ref x, ref y,
                                                  MapDrawController.HeadDir.DOWN, ac, Utility.Side.AXIS, smallFont,
                                                  MapDrawController.HeadDir.DOWN, aParent, false, aDrawL, Brushes.Coral,
                                                  10, false);
                curId++;

                ac = new AirCounter(MilUnitItem.UnitType.AA, Utility.Work.OffmapAa, AirCounter.Status.ALIVE);
                // x and y are passed by ref and may be changed by the call above, so they are
                // reset before the AA counter is placed at (240,190).
                x = 240;
                y = 190;
                MapDrawController.AddUnitCenteredAt(MilUnitItem.UnitType.AA + " #" + curId, ref x, ref y,
                                                  MapDrawController.HeadDir.DOWN, ac, Utility.Side.AXIS, smallFont,
                                                  MapDrawController.HeadDir.DOWN, aParent, false, aDrawL, Brushes.Coral,
                                                  10, false);
                curId++;

                foreach (ExtendedSiteItem esi in aSiteL)
                {
                    DrawSite(esi, aParent, aDrawL, smallFont);
                }

                // Production counters come from the fronts' site list, not from aSiteL, so they
                // appear even for sites that DrawSite skipped.
                foreach (SiteItem si in Utility.Work.Fronts.GetSites(true))
                {
                    DrawProduced(si, aParent, aDrawL, ref curId, smallFont);
                }
                // The button name carries NextState, but MouseClick only checks the button type
                // and reads NextState directly.
                string bName = Utility.PackButtonNameGeneral("nextBtn", NextState.ToString(), "");
                headerFont = new Font("Arial", 28, FontStyle.Bold);
                aDrawL.Add(new TextButtonDrawer(mDrawControl, bName, new Rectangle(1370, 660, 100, 45), Brushes.Black, Pens.LightGray, "Next", headerFont, Brushes.White));
            }
            catch (Exception ex)
            {
                logger.Error("ProductionSetup: got ex: " + ex);
            }
        }

        /// <summary>
        /// Draws a site with no extra flags, and only if it is an industrial target.
        /// </summary>
        private void DrawSite(ExtendedSiteItem esi, Control aParent, List<Drawer> aDrawL, Font frontFont)
        {
            if (!esi.IsIndustrialTarget())
            {
                return;
            }

            esi.DrawSite(aParent, esi.X, esi.Y, aDrawL, Utility.Rii, ExtendedSiteItem.FLAGS_NONE);
        }

        /// <summary>
        /// Places a counter 5 pixels left of and 30 below the site. If that would put it at y of
        /// 670 or more, it moves back up 30, onto the site's own y. For a site at Y=650, 680
        /// becomes 650; at Y=630, the counter stays at 660. aCurId advances once per counter.
        /// </summary>
        private void DrawProduced(SiteItem si, Control aParent, List<Drawer> aDrawL, ref int aCurId, Font frontFont)
        {
            MilUnitItem.UnitType type = si.GetProductionType();
            AirCounter ac = new AirCounter(type, si.ProdAmt, AirCounter.Status.ALIVE);

            int x = si.X - 5;
            int y = si.Y + 30;
            if (y >= 670)
            {
                y -= 30;
            }
            MapDrawController.AddUnitCenteredAt(type + " #" + aCurId, ref x, ref y, MapDrawController.HeadDir.DOWN, ac, Utility.Side.AXIS, frontFont,
                                              MapDrawController.HeadDir.DOWN, aParent, false, aDrawL, Brushes.Coral, 10, false);
            aCurId++;
        }

        public void Draw(MapDrawControl aDrawControl, List<Drawer> aJunkL, Point aMouseLoc)
        {

            List<Drawer> drawList = new List<Drawer>();
            // Add the pertinent site list
            List<ExtendedSiteItem> siteL = MapDrawController.LoadMapSiteList(false, false, false);
            // The stored control serves as both parent and draw target; the method's parameters
            // are ignored.
            ProductionSetup(drawList, siteL, mDrawControl);

            mDrawControl.Draw(drawList);

        }

        /// <summary>
        /// Only the Next button is acted on; any other click is ignored.
        /// </summary>
        public void MouseClick(string aButtonName, Point aMouseLoc)
        {
            string buttonType, buttonName, questionType;
            Utility.UnPackButtonNameGeneral(aButtonName, out buttonType, out buttonName, out questionType);
            if (buttonType == "nextBtn")
            {

                Utility.Gsl.EnterDrawState(NextState);
                return;
                    
            }
        }

        public void EnterState(object aNextState)
        {
            // Accepts only a boxed StateName. Null or any other type leaves ns without a value,
            // shows an error, and keeps the previous NextState.
            GameStateItem.StateName? ns = aNextState as GameStateItem.StateName?;
            if (!ns.HasValue)
            {
                ResultBox.ShowError("Production.EnterState: unrecognized argument.");
                return;
            }

            NextState = ns.Value;
        }

        /// <summary>
        /// Nothing is released on leaving this state.
        /// </summary>
        public void LeaveState(string obj)
        {
        }
    }
}
