/*
 * Builds and handles the industry-phase map screen. Each Draw rebuilds a fresh drawer list through
 * MainIndustrySetup and hands it to the MapDrawControl given at construction. Setup adds the
 * background map, the air mode button, an image, and the four front commanders, then draws each
 * map site. Beside the first site of the region below the current one on the Western, Eastern and
 * Southern fronts it adds a retreat-chance badge. MouseClick first tries DoFrontButton, then
 * dispatches by unpacked button type to raid crosshairs, commander force changes or a site dialog,
 * refreshing the influence label and picture boxes through the stored callbacks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using NLog;

// +========================+
// |      MainIndustry      |
// +========================+

namespace Crisis
{
    /// <summary>
    /// Only the three-argument constructor yields a usable instance; the other throws.
    /// </summary>
    public class MainIndustryScreen
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private const int NAME_COLUMN = 50;
        private const int LOSS_COLUMN = 450;
        private const int GAIN_COLUMN = 850;

        /// <summary>
        /// Shared drawing surface: every Draw, and every drawer and button created here, targets
        /// this control rather than any control passed in.
        /// </summary>
        private MapDrawControl mDrawControl;
        /// <summary>
        /// Passed on to LoadReichPbs after a site dialog or a redraw.
        /// </summary>
        private Action<int, string> mSetPictureRBox;
        /// <summary>
        /// Invoked after any action that may change influence, so the label tracks the current game
        /// state.
        /// </summary>
        private Action mSetInfluenceLbl;

        public int CurrentIdx = -1;

        public MainIndustryScreen()
        {
            // Throws on every call, so no instance can be built without the drawing control and
            // callbacks.
            throw new Exception("MainIndustryScreen constructor unimplemented");
        }

        // This constructor is used in the top level window
        public MainIndustryScreen(MapDrawControl aDrawControl, Action<int, string> aSetPictureRBox, Action aSetInfluenceLbl)
        {
            mDrawControl = aDrawControl;
            mSetPictureRBox = aSetPictureRBox;
            mSetInfluenceLbl = aSetInfluenceLbl;
        }

        /// <summary>
        /// Appends drawers to aDrawL in paint order and does not clear it first. Any exception is
        /// logged and swallowed, which leaves aDrawL holding whatever was added before the failure.
        /// </summary>
        public void MainIndustrySetup(List<Drawer> aDrawL,
                                      Control aParent,
                                      Utility.DisplayMode aNextMode)
        {
            Font phaseFont = new Font("Arial", 12);
            // Used only for the retreat-chance badges drawn by DrawThreat.
            Font frontFont = new Font("Arial", 14, FontStyle.Bold);
            try
            {
                // Supplies the site positions iterated in the drawing loop below.
                List<ExtendedSiteItem> siteL = MapDrawController.LoadMapSiteList(false, false, false);
                // The background is chosen by the ShowRanges option and added first, ahead of
                // every other drawer in the list.
                if (Utility.ShowRanges)
                {
                    aDrawL.Add(new ImageDrawer(0, 0, "europeSat2Lines", Properties.Resources.europeSat2Lines));
                }
                else
                {
                    aDrawL.Add(new ImageDrawer(0, 0, "europeSat2", Properties.Resources.europeSat2));
                }
                // Of the three mode buttons, only the air button is shown on this screen.
                SetModeButtons(aDrawL, false, false, true);
                aDrawL.Add(new ImageDrawer(240, 220, "usbfull", Properties.Resources.usbfull));
                // SetCombatPower runs before Setup for each commander, and Setup places the
                // commander drawer at the given screen coordinates.
                FrontItem w = Utility.Work.Fronts.GetFrontByName("Western");
                w.CommanderValue.SetCombatPower();
                w.CommanderValue.Setup(aDrawL, 100, 400, mDrawControl);
                RegionItem wriM = w.RegionsValue.GetBelowCurrentItem();
                // The threat site is the first site of the region below the current one. It stays
                // null when that region is missing or has no sites, and no badge is drawn for the
                // front in that case.
                SiteItem wsiM = (wriM != null && wriM.SitesValue.GetCount() > 0) ? wriM.SitesValue[0] : null;

                FrontItem e = Utility.Work.Fronts.GetFrontByName("Eastern");
                e.CommanderValue.SetCombatPower();
                e.CommanderValue.Setup(aDrawL, 1430, 400, mDrawControl);
                RegionItem eriM = e.RegionsValue.GetBelowCurrentItem();
                SiteItem esiM = (eriM != null && eriM.SitesValue.GetCount() > 0) ? eriM.SitesValue[0] : null;

                FrontItem s = Utility.Work.Fronts.GetFrontByName("Southern");
                s.CommanderValue.SetCombatPower();
                s.CommanderValue.Setup(aDrawL, 860, 670, mDrawControl);
                RegionItem sriM = s.RegionsValue.GetBelowCurrentItem();
                SiteItem ssiM = (sriM != null && sriM.SitesValue.GetCount() > 0) ? sriM.SitesValue[0] : null;

                // The Central front gets a commander drawer only; no threat site is computed for
                // it.
                FrontItem c = Utility.Work.Fronts.GetFrontByName("Central");
                c.CommanderValue.SetCombatPower();
                c.CommanderValue.Setup(aDrawL, 660, 70, mDrawControl);

                foreach (ExtendedSiteItem esi in siteL)
                {
                    // Base flag value 14; the SiteImageCluster bits below are ORed onto it per
                    // site.
                    int flags = 14;
                    // Marks a breakthrough on a named site while its front's current region index
                    // is below 2. For Prague and Milan, any such index qualifies, including -1.
                    // Strasbourg also needs the Western index to be 0 or more, so -1 does not
                    // count there.
                    if ((esi.NameValue == "Strasbourg" 
                      && w.RegionsValue.CurIdxValue >= 0 && w.RegionsValue.CurIdxValue < 2)
                     || (esi.NameValue == "Prague"
                      && e.RegionsValue.CurIdxValue < 2)
                     || (esi.NameValue == "Milan"
                      && s.RegionsValue.CurIdxValue < 2))
                    {
                        flags |= SiteImageCluster.SHOW_BREAKTHROUGH; 
                    }
                    if (Utility.ShowFronts)
                    {
                        flags |= SiteImageCluster.SHOW_FRONT;
                    }
                    if (Utility.ShowAa)
                    {
                        flags |= SiteImageCluster.SHOW_AA;
                    }

                    // Badges are only added for sites whose DrawSite returns true. Sites are
                    // matched to a front's threat site by name, not by reference.
                    if (esi.DrawSite(aParent, esi.X, esi.Y, aDrawL, Utility.Rii, flags))
                    {
                        if (esiM != null && esiM.NameValue == esi.NameValue)
                        {
                            DrawThreat(aDrawL, esi, frontFont, aParent, e.CommanderValue.RetreatChance);
                        }
                        if (wsiM != null && wsiM.NameValue == esi.NameValue)
                        {
                            DrawThreat(aDrawL, esi, frontFont, aParent, w.CommanderValue.RetreatChance);
                        }
                        if (ssiM != null && ssiM.NameValue == esi.NameValue)
                        {
                            DrawThreat(aDrawL, esi, frontFont, aParent, s.CommanderValue.RetreatChance);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, so a failed setup still lets Draw paint
                // the partial list.
                logger.Error("MainIndustrySetup: got ex: " + ex);
            }
        }

        /// <summary>
        /// Each true flag adds one button at x=20, with y of 20, 80 or 140. The button names are
        /// the literal strings DoFrontButton compares against.
        /// </summary>
        private void SetModeButtons(List<Drawer> aDrawL, bool aFacActive, bool aGroundActive, bool aAirActive)
        {
            if (aFacActive)
            {
                aDrawL.Add(new ImageButtonDrawer(mDrawControl, "facBtn", 20, 20, Properties.Resources.facbtn));
            }
            if (aGroundActive)
            {
                aDrawL.Add(new ImageButtonDrawer(mDrawControl, "groundBtn", 20, 80, Properties.Resources.groundbtn));
            }
            if (aAirActive)
            {
                aDrawL.Add(new ImageButtonDrawer(mDrawControl, "airBtn", 20, 140, Properties.Resources.airbtn));
            }
        }

        /// <summary>
        /// Adds a 40x30 black box and a percentage label beside a site. A chance of 0 or less draws
        /// nothing.
        /// </summary>
        private void DrawThreat(List<Drawer> aDrawL, ExtendedSiteItem si, Font frontFont, Control aParent, int aRetreatChance)
        {
            if (aRetreatChance < 1)
            {
                return;
            }
            // For a site at (300,200), the box spans (310,200)–(350,230) and the text is anchored
            // at (330,215), for example "25%".
            aDrawL.Add(new RectangleDrawer(new Rectangle(si.X + 10, si.Y, 40, 30), true, Brushes.Black, Pens.DarkGray));

            CurAirScreen.DoubleTextDraw(aDrawL, si.X + 30, si.Y + 15, aRetreatChance.ToString() + "%",
              frontFont, Brushes.Pink, Brushes.White, aParent);
        }

        /// <summary>
        /// Ignores all three parameters. It builds a new list each call, so drawers never
        /// accumulate across redraws, and passes the stored control as both parent and target.
        /// </summary>
        public void Draw(MapDrawControl aDrawControl, List<Drawer> aJunkL, Point aMouseLoc)
        {
            List<Drawer> drawList = new List<Drawer>();
            MainIndustrySetup(drawList, mDrawControl, Utility.DisplayMode.INDUSTRY);

            mDrawControl.Draw(drawList);

        }

        /// <summary>
        /// Handles a click on a named drawer. Only a site dialog closed with a result other than
        /// Ignore reaches the shared redraw-and-refresh tail at the end. Every other branch returns
        /// early, after reporting errors in a message box.
        /// </summary>
        public void MouseClick(string aButtonName, Point aMouseLoc)
        {
            // Do the general ones here
            if (DoFrontButton(aButtonName))
            {
                return;
            }

            string buttonType, buttonName, questionType;
            // Splits the packed name into type, name and question parts. The meaning of each part
            // depends on the branch below.
            Utility.UnPackButtonNameGeneral(aButtonName, out buttonType, out buttonName, out questionType);

            SiteItem si;
            // For crosshairs, the name part is a raid id. Parse and lookup failures are reported
            // and stop the click; otherwise the game moves to air orders for that raid's site.
            if (ExtendedSiteItem.IsCrossHairs(buttonType))
            {
                int raidId;
                if (!Int32.TryParse(buttonName, out raidId))
                {
                    MessageBox.Show("Unable to parse raidId '" + buttonName + "'");
                    return;
                }
                si = Utility.Work.Raids.GetSiteByRaidId(raidId);
                if (si == null)
                {
                    MessageBox.Show("Unable to find site for raidId '" + raidId + "'");
                    return;
                }
                Utility.Gsl.EnterDrawState(GameStateItem.StateName.CURAIR_ORDERS, si.IdValue);
                return;
            }
            else if (buttonType == "commanderBtn")
            {
                // For commander buttons, the name is the front and the question part is the
                // direction. A false result from CommanderAdjustForces only beeps.
                if (!CommanderAdjustForces(buttonName, questionType))
                {
                    System.Media.SystemSounds.Beep.Play();
                }
                return;
            }
            else if (buttonType == "site")
            {
                // Looks up the site by name, then its region. Either lookup failing reports the
                // error and stops.
                si = Utility.Work.Fronts.GetSiteByName(buttonName);
                if (si == null)
                {
                    MessageBox.Show("Unable to find site '" + aButtonName + "'");
                    return;
                }

                RegionItem ri = Utility.Work.Fronts.GetRegionBySiteId(si.IdValue);

                if (ri == null)
                {
                    MessageBox.Show("Unable to find region for siteId '" + si.IdValue + "'");
                    return;
                }

                SiteForm f = new SiteForm();
                f.Init(ri, si);
                // An Ignore result moves to air orders for this site and refreshes without
                // redrawing this screen. Other results fall through to the redraw below.
                if (f.ShowDialog() == DialogResult.Ignore)
                {
                    Utility.Gsl.EnterDrawState(GameStateItem.StateName.CURAIR_ORDERS, si.IdValue);
                    mSetInfluenceLbl();
                    Utility.Work.Data.LoadReichPbs(mSetPictureRBox);
                    return;
                }
            }
            else
            {
                MessageBox.Show("Unknown button type '" + buttonType + "'");
                return;
            }

            // Rebuilds the screen after the site dialog, then refreshes the influence label and
            // picture boxes.
            Draw(mDrawControl, null, Point.Empty);
            mSetInfluenceLbl();
            Utility.Work.Data.LoadReichPbs(mSetPictureRBox);
        }

        /// <summary>
        /// Returns false for an unknown front. "face" sends the player to that front's battle
        /// orders, except for Central, which is refused. Any other direction adjusts forces by 10:
        /// "up" adds 10 and anything else subtracts 10. The screen is redrawn whatever AdjustForces
        /// returns.
        /// </summary>
        private bool CommanderAdjustForces(string aFrontName, string aButtonDir)
        {
            FrontItem f = Utility.GetFrontByName(aFrontName);
            if (f == null)
            {
                return false;
            }

            if (aButtonDir == "face")
            {
                if (aFrontName == "Central")
                {
                    // Can't reinforce the home Reich
                    return false;
                }

                // The flank list is rebuilt with an even distribution before entering the battle
                // state. The entry arguments name INDUSTRY as the state to go to next.
                Utility.Work.Flanks = FlankList.SetupFlankList(f.NameValue, FlankList.Distribution.EVEN, 0);
                Utility.Gsl.EnterDrawState(GameStateItem.StateName.FRONTBATTLE_ORDERS,
                                          new FrontBattleEnterArgs() { FrontName = aFrontName, NextState = GameStateItem.StateName.INDUSTRY });

                return true;
            }
            // For example, "up" yields +10; "down", or any other string, yields -10.
            int delta = ((aButtonDir == "up") ? 10 : -10);
            bool ret = f.CommanderValue.AdjustForces(f, delta);

            Draw(mDrawControl, null, Point.Empty);
            mSetInfluenceLbl();

            return ret;

        }

        /// <summary>
        /// Returns true when the click was fully handled, so MouseClick stops. False lets
        /// MouseClick go on to its type dispatch. A "nextBtn" click naming CUR_AIR, or a name not
        /// listed here, returns false. GOMISC is consumed without any action.
        /// </summary>
        private bool DoFrontButton(string aButtonName)
        {
            if (aButtonName.StartsWith("nextBtn"))
            {
                string buttonType, buttonName, questionType;
                Utility.UnPackButtonNameGeneral(aButtonName, out buttonType, out buttonName, out questionType);

                if (buttonName == Utility.DisplayMode.AADefend.ToString())
                {
                    Utility.Gsl.EnterState(GameStateItem.StateName.CURAIR_ORDERS);
                    return true;
                }
                else if (buttonName == Utility.DisplayMode.INDUSTRY.ToString())
                {
                    // In this case leave the state to it's refresh
                    Utility.Gsl.EnterDrawState(GameStateItem.StateName.INDUSTRY);
                    return true;
                }
                else if (buttonName == Utility.DisplayMode.CUR_AIR.ToString())
                {
                    return false;
                }
                else if (buttonName == Utility.DisplayMode.GOMISC.ToString())
                {
                    return true;
                }
            }

            // The ground button is not handled here, so false passes it on to MouseClick.
            if (aButtonName == "groundBtn")
            {
                return false;
            }

            if (aButtonName == "airBtn")
            {
                // Enters air orders with -1 as the site argument rather than a real site id.
                int siteId = -1;
                Utility.Gsl.EnterDrawState(GameStateItem.StateName.CURAIR_ORDERS, siteId);
                return true;
            }

            return false;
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
