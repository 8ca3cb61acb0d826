/*
 * Draws a full-window summary of losses and production on a plain backdrop, with LOSSES and GAINS
 * headings over two columns. It shows an Axis ground row, an Axis air row and a row comparing
 * current total Allied and Axis ground, followed by a Next button. Each Draw rebuilds the drawer
 * list from Utility.Work and hands it to the MapDrawControl given at construction. Any click moves
 * the game to INDUSTRY.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using NLog;

namespace Crisis
{
    public class MiscScreen
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// These set the x positions of the three text columns. Unit groups are centred at the
        /// literal 470 and 870, which are 20 pixels right of the loss and gain columns.
        /// </summary>
        private const int NAME_COLUMN = 50;
        private const int LOSS_COLUMN = 450;
        private const int GAIN_COLUMN = 850;

        /// <summary>
        /// All drawing, and the Next button, target this control.
        /// </summary>
        private MapDrawControl mDrawControl;

        public int CurrentIdx = -1;

        public MiscScreen()
        {
            // Throws on every call; use the constructor that takes the drawing control.
            throw new Exception("MiscScreen constructor unimplemented");
        }

        // This constructor is used in the top level window
        public MiscScreen(MapDrawControl aDrawControl)
        {
            mDrawControl = aDrawControl;
        }

        /// <summary>
        /// Rows sit at y=20 for the headings, 70 for ground, 300 for air, 520 for the side labels
        /// and 550 for totals. The row helpers take fonts in title-then-unit order. That puts the
        /// 18pt font on each row's title and the 22pt header font on the unit counters. Exceptions
        /// are logged and the partial list is kept.
        /// </summary>
        public void MiscSetup(List<Drawer> aDrawL,
                                      Control aParent,
                                      Utility.DisplayMode aNextMode)
        {
            Font phaseFont = new Font("Arial", 12);
            Font headerFont = new Font("Arial", 22, FontStyle.Bold);
            Font frontFont = new Font("Arial", 18, FontStyle.Bold);
            try
            {
                // The backdrop is sized to the parent control and added first, so it lies under
                // everything added after it.
                aDrawL.Add(new RectangleDrawer(0, 0, aParent.Width, aParent.Height, true, Brushes.Cornsilk, Pens.Black));

                List<SiteItem> sl = Utility.Work.Fronts.GetSites(true);

                CurAirScreen.DoubleTextDraw(aDrawL, LOSS_COLUMN, 20, "LOSSES", frontFont, Brushes.Black, Brushes.White);
                CurAirScreen.DoubleTextDraw(aDrawL, GAIN_COLUMN, 20, "GAINS", frontFont, Brushes.Black, Brushes.White);

                GroundLine(aDrawL, "Axis", 70, frontFont, headerFont, aParent);
                AirLine(aDrawL, "Axis", 300, frontFont, headerFont, aParent, true);
                // These labels sit over the total row's two columns: Allied totals go in the loss
                // column and Axis totals in the gain column.
                CurAirScreen.DoubleTextDraw(aDrawL, LOSS_COLUMN, 520, "ALLIED", frontFont, Brushes.Black, Brushes.White);
                CurAirScreen.DoubleTextDraw(aDrawL, GAIN_COLUMN, 520, "AXIS", frontFont, Brushes.Black, Brushes.White);
                TotalGroundLine(aDrawL, "Total Current Ground", 550, frontFont, headerFont, aParent);

                // The Next button's packed name carries NEXTTURN, but MouseClick below ignores the
                // name.
                string  bName = Utility.PackButtonNameGeneral("nextBtn", Utility.DisplayMode.NEXTTURN.ToString(), "");
                // The 28pt font is created only for the Next button, after all rows have used the
                // 18pt font.
                frontFont = new Font("Arial", 28, FontStyle.Bold);
                aDrawL.Add(new TextButtonDrawer(mDrawControl, bName, new Rectangle(1370, 660, 100, 45), Brushes.Black, Pens.LightGray, "Next", frontFont, Brushes.White));
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown.
                logger.Error("MiscSetup: got ex: " + ex);
            }
        }

        /// <summary>
        /// Draws one air row: the side title, then losses from the previous raids, shown as "-"
        /// when the list is null or empty. Gains come from that side's air production as alive
        /// counters. aDoFighters is passed through to the loss query. Counters are always drawn
        /// with the AXIS side, whatever aSideName is.
        /// </summary>
        private void AirLine(List<Drawer> aDrawL, string aSideName, int aY, Font titleFont, Font frontFont, Control aParent, bool aDoFighters)
        {
            CurAirScreen.DoubleTextDraw(aDrawL, NAME_COLUMN, aY, aSideName + " Air",
              titleFont, Brushes.DarkRed, Brushes.Black);

            List<AirCounter> lossL = Utility.Work.PreviousRaids.GetLosses(aSideName == "Axis", aDoFighters);
            if (lossL == null || lossL.Count < 1)
            {
                CurAirScreen.DoubleTextDraw(aDrawL, LOSS_COLUMN, aY, "-", titleFont, Brushes.Coral, Brushes.Black);
            }
            else
            {
                MapDrawController.AddUnitsCenteredAt(aSideName + "AirLoss", 470, aY + 20,
                                                  MapDrawController.HeadDir.RIGHT, lossL, Utility.Side.AXIS, frontFont,
                                                  MapDrawController.HeadDir.DOWN, aParent, false, aDrawL, Brushes.Coral, 10, false);
            }

            List<AirCounter> gainL = (aSideName == "Axis"
                                        ? Utility.Work.AxisAirProduction
                                        : Utility.Work.AlliedAirProduction).ToAirCounters(AirCounter.Status.ALIVE);

            // For any side other than "Axis", the gain list is built but a "?" is shown in its
            // place.
            if (aSideName != "Axis")
            {
                CurAirScreen.DoubleTextDraw(aDrawL, GAIN_COLUMN + 20, aY + 20, "?", frontFont, Brushes.Coral, Brushes.Black);
                return;
            }

            MapDrawController.AddUnitsCenteredAt(aSideName + "AirGain", 870, aY + 20,
                                              MapDrawController.HeadDir.RIGHT, gainL, Utility.Side.AXIS, frontFont,
                                              MapDrawController.HeadDir.DOWN, aParent, false, aDrawL, Brushes.Coral, 10, false);
        }

        /// <summary>
        /// Same layout as AirLine for ground units. Losses come from the fronts, and gains are
        /// always drawn, with no "?" substitution and no empty check.
        /// </summary>
        private void GroundLine(List<Drawer> aDrawL, string aSideName, int aY, Font titleFont, Font frontFont, Control aParent)
        {
            CurAirScreen.DoubleTextDraw(aDrawL, NAME_COLUMN, aY, aSideName + " Ground",
              titleFont, Brushes.DarkRed, Brushes.Black);

            List<AirCounter> lossL = Utility.Work.Fronts.GetLosses(aSideName == "Axis");
            if (lossL == null || lossL.Count < 1)
            {
                CurAirScreen.DoubleTextDraw(aDrawL, LOSS_COLUMN, aY, "-", titleFont, Brushes.Coral, Brushes.Black);
            }
            else
            {
                MapDrawController.AddUnitsCenteredAt(aSideName + "GroundLoss", 470, aY + 20,
                                                  MapDrawController.HeadDir.RIGHT, lossL, Utility.Side.AXIS, frontFont,
                                                  MapDrawController.HeadDir.DOWN, aParent, false, aDrawL, Brushes.Coral, 10, false);
            }

            List<AirCounter> gainL = (aSideName == "Axis"
                                        ? Utility.Work.AxisGroundProduction
                                        : Utility.Work.AlliedGroundProduction).ToAirCounters(AirCounter.Status.ALIVE);

            MapDrawController.AddUnitsCenteredAt(aSideName + "GroundGain", 870, aY + 20,
                                              MapDrawController.HeadDir.RIGHT, gainL, Utility.Side.AXIS, frontFont,
                                              MapDrawController.HeadDir.DOWN, aParent, false, aDrawL, Brushes.Coral, 10, false);
        }

        /// <summary>
        /// The title text is fixed, and aSideName only prefixes the drawer names. The Allied total
        /// goes left with the WESTALLY side and the Axis total goes right with the AXIS side. Only
        /// the left column falls back to "-" when its list is null or empty.
        /// </summary>
        private void TotalGroundLine(List<Drawer> aDrawL, string aSideName, int aY, Font titleFont, Font frontFont, Control aParent)
        {
            CurAirScreen.DoubleTextDraw(aDrawL, NAME_COLUMN, aY, "Total Current Ground",
              titleFont, Brushes.DarkRed, Brushes.Black);

            List<AirCounter> lossL = Utility.Work.Fronts.GetTotalGround(false);
            if (lossL == null || lossL.Count < 1)
            {
                CurAirScreen.DoubleTextDraw(aDrawL, LOSS_COLUMN, aY, "-", titleFont, Brushes.Coral, Brushes.Black);
            }
            else
            {
                MapDrawController.AddUnitsCenteredAt(aSideName + "GroundTotalAllies", 470, aY + 20,
                                                  MapDrawController.HeadDir.RIGHT, lossL, Utility.Side.WESTALLY, frontFont,
                                                  MapDrawController.HeadDir.DOWN, aParent, false, aDrawL, Brushes.Coral, 10, false);
            }
            List<AirCounter> gainL = Utility.Work.Fronts.GetTotalGround(true);
            MapDrawController.AddUnitsCenteredAt(aSideName + "GroundTotalAxis", 870, aY + 20,
                                              MapDrawController.HeadDir.RIGHT, gainL, Utility.Side.AXIS, frontFont,
                                              MapDrawController.HeadDir.DOWN, aParent, false, aDrawL, Brushes.Coral, 10, false);
        }

        /// <summary>
        /// Ignores its parameters and builds a new list each time, so earlier drawers are not
        /// reused.
        /// </summary>
        public void Draw(MapDrawControl aDrawControl, List<Drawer> aJunkL, Point aMouseLoc)
        {

            List<Drawer> drawList = new List<Drawer>();

            MiscSetup(drawList, mDrawControl, Utility.DisplayMode.INDUSTRY);

            mDrawControl.Draw(drawList);

        }

        /// <summary>
        /// Passes INDUSTRY both as the target state and as its entry argument.
        /// </summary>
        public void MouseClick(string aButtonName, Point aMouseLoc)
        {
            // Any click, not only Next, moves the game to INDUSTRY.
            Utility.Gsl.EnterDrawState(GameStateItem.StateName.INDUSTRY, GameStateItem.StateName.INDUSTRY);
        }

        /// <summary>
        /// No setup is done on entering this state.
        /// </summary>
        public void EnterState(object obj)
        {
        }

        /// <summary>
        /// Nothing is released on leaving this state.
        /// </summary>
        public void LeaveState(string obj)
        {
        }
    }
}
