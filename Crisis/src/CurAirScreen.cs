/*
 * Builds and handles the air-raid screen: a column of target buttons for the current raids and,
 * for the selected raid, a details panel with the opposing aircraft, a fighter-allocation pad, the
 * target's AA and hit points, and a list of effects. Every button carries a packed name holding a
 * command and up to two arguments. MouseClick and MoveCurAirTroops unpack that name and dispatch
 * on it. CurrentIdx is the shared selection index into Utility.Work.Raids. Fighter moves shift
 * counts between the raid's axis plane list and the central Utility.Work.AxisPlanes stock, then
 * copy the totals into the raid's per-type count fields, which DrawContenders reads when it splits
 * interceptors from destroyers.
 */
using Crisis.Properties;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace Crisis
{
    public class CurAirScreen
    {
        /// <summary>
        /// Command parts of packed button names. Both the drawing code that creates buttons and the
        /// two dispatch switches use these constants, so they stay matched when a value changes.
        /// </summary>
        public const String BTN_AIR_SELECTRAID = "selectraid";
        public const String BTN_AIR_ADJUSTCOUNT = "airadjustcount";
        public const String BTN_AIR_AAPLUS = "aaplus";

        /// <summary>
        /// Parent control for the drawers and buttons built here, and the target that Draw hands
        /// the finished list to.
        /// </summary>
        private MapDrawControl mDrawControl;

        /// <summary>
        /// Passed to Utility.Work.Data.LoadReichPbs after an AA level is added.
        /// </summary>
        private Action<int, String> mSetPictureRBox;

        /// <summary>
        /// Selected raid index into Utility.Work.Raids, or -1 for none. EnterState and the select
        /// buttons set it. AddRaidTargets resets it to -1 when it is at or beyond the raid count.
        /// </summary>
        public int CurrentIdx = -1;

        /// <summary>
        /// Throws on every call, so instances must be built with the two-argument constructor.
        /// </summary>
        public CurAirScreen()
        {
            throw new Exception("AirScreen constructor unimplemented");
        }

        public CurAirScreen(MapDrawControl aDrawControl, Action<int, string> aSetPictureRBox)
        {
            mDrawControl = aDrawControl;
            mSetPictureRBox = aSetPictureRBox;
        }


        /// <summary>
        /// Adds the background image to the list before the raid targets and details, then
        /// delegates the rest to AddRaidTargets.
        /// </summary>
        public void CurAirSetup(List<Drawer> aDrawL, Control aParent, List<ExtendedSiteItem> siteL)
        {
            aDrawL.Add(new ImageDrawer(0, 0, "background", Properties.Resources.airb1));
            AddRaidTargets(aDrawL, aParent, siteL);
        }

        /// <summary>
        /// Parses the raid index from a button argument without checking its range. A value past
        /// the end is reset by AddRaidTargets on the next draw. On a parse failure it shows a
        /// message, leaves CurrentIdx as it was and returns false. For example, "3" sets CurrentIdx
        /// to 3.
        /// </summary>
        private Boolean AirSelectRaid(String aRaidIdxStr)
        {
            int vRaidIdx;
            if (!int.TryParse(aRaidIdxStr, out vRaidIdx))
            {
                MessageBox.Show("Unable to interpret raidIdx '" + aRaidIdxStr + "'");
                return false;
            }
            CurrentIdx = vRaidIdx;
            return true;
        }

        /// <summary>
        /// Runs the same command dispatch as MouseClick but reports success and does not redraw. An
        /// unknown command shows a message and returns false.
        /// </summary>
        public bool MoveCurAirTroops(string aButtonName)
        {
            String vCommand;
            String vInfo1;
            String vInfo2;
            // Splits the packed button name into its command and two arguments. The meaning of the
            // arguments depends on the command.
            Utility.UnPackButtonNameGeneral(aButtonName, out vCommand, out vInfo1, out vInfo2);
            switch (vCommand)
            {
                case BTN_AIR_SELECTRAID:
                    return AirSelectRaid(vInfo1);
                case BTN_AIR_ADJUSTCOUNT:
                    return AirAdjustCount(vInfo1, vInfo2);
                case BTN_AIR_AAPLUS:
                    return AddAa(vInfo1, vInfo2);
                default:
                    MessageBox.Show("Unable to interpret button '" + aButtonName + "'");
                    return false;
            }
        }

        /// <summary>
        /// Rebuilds the whole drawing list from scratch on each call: the site list, background,
        /// raid targets and details, then the mode buttons. The list is then given to the stored
        /// mDrawControl.
        /// </summary>
        public void Draw(MapDrawControl aDrawControl, List<Drawer> aJunkL, Point aMouseLoc)
        {
            
            List<Drawer> vDrawList = new List<Drawer>();
            List<ExtendedSiteItem> vSiteL = MapDrawController.LoadMapSiteList(true, false, true);
            CurAirSetup(vDrawList, mDrawControl, vSiteL);
            // Only the factory mode button is shown on this screen, and MouseClick handles its
            // "facBtn" name.
            SetModeButtons(vDrawList, true, false, false);
            mDrawControl.Draw(vDrawList);
        }

        /// <summary>
        /// Each enabled mode button goes at a fixed spot in the left column (x 20; y 20, 80 or
        /// 140). Its name ("facBtn", "groundBtn", "airBtn") is what a click handler receives.
        /// </summary>
        public void SetModeButtons(List<Drawer> aDrawL, bool aFacActive, bool aGroundActive, bool aAirActive)
        {
            if (aFacActive)
            {
                aDrawL.Add(new ImageButtonDrawer(mDrawControl, "facBtn", 20, 20, Resources.facbtn));
            }
            if (aGroundActive)
            {
                aDrawL.Add(new ImageButtonDrawer(mDrawControl, "groundBtn", 20, 80, Resources.groundbtn));
            }
            if (aAirActive)
            {
                aDrawL.Add(new ImageButtonDrawer(mDrawControl, "airBtn", 20, 140, Resources.airbtn));
            }
        }

        /// <summary>
        /// Each raid command is applied and then Draw runs whether the command succeeded or not, so
        /// the screen always reflects the current state. "facBtn" leaves this screen by switching
        /// to the industry draw state, with no redraw here.
        /// </summary>
        public void MouseClick(string aButtonName, Point aMouseLoc)
        {
            string vCommand; string vArg1; string vArg2;
            Utility.UnPackButtonNameGeneral(aButtonName, out vCommand, out vArg1, out vArg2);
            switch (vCommand)
            {
                case BTN_AIR_SELECTRAID:
                    AirSelectRaid(vArg1);
                    Draw(mDrawControl, null, Point.Empty);
                    break;
                case BTN_AIR_ADJUSTCOUNT:
                    AirAdjustCount(vArg1, vArg2);
                    Draw(mDrawControl, null, Point.Empty);
                    break;
                case BTN_AIR_AAPLUS:
                    AddAa(vArg1, vArg2);
                    Draw(mDrawControl, null, Point.Empty);
                    break;
                case "facBtn":
                    Utility.Gsl.EnterDrawState(GameStateItem.StateName.INDUSTRY); 
                    break;
                default:
                    MessageBox.Show("Unable to interpret button '" + aButtonName + "'");
                    break;
            }
        }

        /// <summary>
        /// Selects the raid whose target is the given site. If no raid targets it and raids exist,
        /// the first raid is selected. If there are no raids, CurrentIdx keeps its previous value.
        /// Example: site not raided, 3 raids, so CurrentIdx becomes 0.
        /// </summary>
        public void EnterState(int aSiteId)
        {
            int vRaidIdx = Utility.Work.Raids.FindTargetSiteId(aSiteId);
            if (vRaidIdx >= 0)
            {
                CurrentIdx = vRaidIdx;
            } 
            else if (Utility.Work.Raids.GetCount() > 0)
                {
                    CurrentIdx = 0;
                }
        }

        public void LeaveState(string obj)
        {
        }

        /// <summary>
        /// Clamps the selection, then adds a target button and name label for each raid except REV
        /// ones. After that it adds the detail panel for the selected raid.
        /// </summary>
        private void AddRaidTargets(List<Drawer> aDrawL, Control aParent, List<ExtendedSiteItem> siteL)
        {
            int vCnt = Utility.Work.Raids.GetCount();
            Font vFont = new Font("Arial", 12, FontStyle.Bold);
            // Only the upper bound is checked here. A negative value other than -1 is left as it
            // is.
            if (CurrentIdx >= vCnt)
            {
                CurrentIdx = -1;
            }
            for (int vRaidIdx = 0; vRaidIdx < vCnt; vRaidIdx++)
            {
                int vx; int vy;
                SiteItem vSi;
                RaidItem vRi = Utility.Work.Raids[vRaidIdx];
                if (vRi.RType == RaidItem.RaidType.REV)
                {   //No draw for negating a raid.
                    continue;
                }
                // The slot comes from the raid's index in the full list rather than from a count
                // of drawn raids, so a skipped REV raid leaves its slot empty.
                SetRaidSummaryCenter(vRaidIdx, out vx, out vy);
                vSi = Utility.Work.Fronts.GetSiteById(vRi.TargetSiteIdValue);
                // Matches the extended site by id so that DrawTargetButton can render the site
                // image.
                ExtendedSiteItem vExtendedSite = siteL.Find(esi => esi.IdValue == vSi.IdValue);
                DrawTargetButton(aDrawL, vExtendedSite, vRaidIdx, vx, vy, CurrentIdx);
                // The site name label sits 70 px below the button's centre.
                DoubleTextDraw(aDrawL, vx, vy + 70, vSi.NameValue, vFont, Brushes.Black, Brushes.White, aParent);
            }
            // Details are drawn for the selected index even when that raid was skipped above as
            // REV.
            if (CurrentIdx >= 0)
            {
                RaidItem vRi = Utility.Work.Raids[CurrentIdx];
                DrawRaidDetails(aDrawL, vRi, CurrentIdx, aParent);
            }
        }

        /// <summary>
        /// Lays out the detail panel at fixed screen coordinates: the title at (520, 70), the
        /// contenders box in the middle, the allocation pad below it, the target section at x 1240,
        /// and the effects column at x 20.
        /// </summary>
        private void DrawRaidDetails(List<Drawer> aDrawL, RaidItem aRi, int curIdx, Control aParent)
        {
            SiteItem vSite = Utility.Work.Fronts.GetSiteById(aRi.TargetSiteIdValue);
            Font vBigFont = new Font("Arial", 24, FontStyle.Bold);
            Font vNormalfont = new Font("Arial", 14);
            TextDrawer.AddDoubleText(aDrawL, 520, 70, "Raid at " + vSite.NameValue, vBigFont, Brushes.OrangeRed, Brushes.Black);

            // aShowDead is false here, so only live counters are drawn and the axis fighters are
            // split into interceptors and destroyers from the raid's count fields.
            DrawContenders(aRi, vNormalfont, aDrawL, new Rectangle(350, 140, 600, 300), mDrawControl, false);

            DrawControlPad(aDrawL, aRi, new Rectangle(320, 460, 660, 200));

            DrawTargetSection(aDrawL, new Rectangle(1240, 460, 200, 200), vSite, aParent);

            Rectangle vRight = new Rectangle(20, 460, 280, 400);
            DrawEffectsSection(aDrawL, vRight, aParent, aRi, vSite);
        }

        /// <summary>
        /// Draws one to three AA gun icons centred on the section, an AA label with an optional "+"
        /// button, then the site type line and its HP line. Rows sit 50, 150 and 175 px below the
        /// icons' top.
        /// </summary>
        private void DrawTargetSection(List<Drawer> aDrawL, Rectangle rectangle, SiteItem aSi, Control aParent)
        {
            AirCombatTables.AaType vAa = aSi.AALevel;
            int vX = -1;
            int vCnt = -1;
            Bitmap bm = Properties.Resources.aagun;
            int vMarg = 20;
            String vAaDesc = "No AA";
            Font vFont = new Font("Arial", 16, FontStyle.Bold);
            int xLoc = rectangle.X + rectangle.Width / 2;
            int vY = rectangle.Y + 10;
            // Each case picks a start x so that vCnt icons, spaced by their width plus the 20 px
            // margin, are centred on xLoc. Example for HEAVY with icon width w: the start is
            // xLoc−20−1.5w and the span is 3w+40, so its midpoint is xLoc. Any level not listed
            // keeps vCnt at -1, so no icons are drawn and "No AA" is shown.
            switch (vAa)
            {
                case AirCombatTables.AaType.HEAVY:
                    vX = xLoc - vMarg - bm.Width - bm.Width / 2;
                    vCnt = 3;
                    vAaDesc = "Heavy AA";
                    break;
                case AirCombatTables.AaType.MEDIUM:
                    vX = xLoc - bm.Width - vMarg / 2;
                    vCnt = 2;
                    vAaDesc = "Medium AA";
                    break;
                case AirCombatTables.AaType.LIGHT:
                    vX = xLoc - bm.Width / 2;
                    vCnt = 1;
                    vAaDesc = "Light AA";
                    break;
            }
            for (int i = 0; i < vCnt; i++)
            {
                aDrawL.Add(new ImageDrawer(vX, vY, "aa" + i, bm));
                vX = vX + bm.Width + vMarg;
            }

            vY = vY + 50;
            // The returned width places the "+" button 20 px past half the label's width from
            // xLoc, which puts it beyond the right edge of a label centred there.
            int endX = DoubleTextDraw(aDrawL, xLoc, vY, vAaDesc, vFont, Brushes.LightCoral, Brushes.Black, aParent);
            // The "+" button appears only while adding AA is available and the site is not already
            // at HEAVY. It carries the site name, which AddAa uses to look the site up again.
            if (Utility.Work.Data.IsAddAAAvailable() && vAa != AirCombatTables.AaType.HEAVY)
            {
                String btnName = Utility.PackButtonNameGeneral(BTN_AIR_AAPLUS, aSi.NameValue, "");
                aDrawL.Add(new TextButtonDrawer(aParent, btnName, xLoc + endX / 2 + 20, vY - 13, 20, 20, Brushes.White, Pens.Black, "+", vFont, Brushes.Black));
            }

            // Together with the next increment, this leaves 100 px between the AA label and the
            // site description line.
            vY = vY + 50;

            vY = vY + 50;

            String vDesc = SiteItem.GetDescLine(aSi.TypeValue);
            DoubleTextDraw(aDrawL, rectangle.X + rectangle.Width / 2, vY, vDesc, vFont, Brushes.LightCoral, Brushes.Black, aParent);
            vY = vY + 25;

            String vHp = "(" + aSi.HpValue + "/" + aSi.MaxHpValue + ")";
            DoubleTextDraw(aDrawL, rectangle.X + rectangle.Width / 2, vY, vHp, vFont, Brushes.DeepSkyBlue, Brushes.Black, aParent);
        }

        /// <summary>
        /// Adds a shadow copy offset by (1, 1) in the back brush before the foreground copy, so the
        /// foreground comes later in the list. It returns the foreground text width, truncated to
        /// int.
        /// </summary>
        public static int DoubleTextDraw(List<Drawer> aDrawL, int centerX, int centerY, String aText, Font f, Brush aForeBrush,
               Brush aBackBrush, Control aParent)
        {
            aDrawL.Add(new TextDrawer(centerX+1, centerY+1, aText, f, aBackBrush, aParent));
            TextDrawer vForeText = new TextDrawer(centerX, centerY, aText, f, aForeBrush, aParent);
            aDrawL.Add(vForeText);
            return (int)(vForeText.Size.Width);
        }

        /// <summary>
        /// Same shadow-then-foreground pair as the overload above, but without a parent control and
        /// without returning a width.
        /// </summary>
        public static void DoubleTextDraw(List<Drawer> aDrawL, int aLeftX, int aLeftY, String aText, Font f, Brush aForeBrush,
            Brush aBackBrush)
        {
            aDrawL.Add(new TextDrawer(aLeftX + 1, aLeftY + 1, aText, f, aBackBrush));
            aDrawL.Add(new TextDrawer(aLeftX, aLeftY, aText, f, aForeBrush));
        }

        public void DrawEffectsSection(List<Drawer> aDrawL, Rectangle rectangle, Control aParent, RaidItem aRi, SiteItem aSi)
        {
            int vY = rectangle.Y + 20;
            Font vBigFont = new Font("Arial", 16, FontStyle.Bold);
            Font vNormalfont = new Font("Arial", 14);
            DoubleTextDraw(aDrawL, rectangle.X + rectangle.Width / 2, vY, "Effects", vBigFont, Brushes.LightCoral, Brushes.Black, aParent);

            List<String> vDescList = new List<String>();
            List<Brush> vBrushes;
            // Fills the text and brush lists in lockstep, so index i of one always matches index i
            // of the other.
            LoadEffectsL(aRi, aSi, vDescList, aRi.AlliedPlanesValue, Brushes.SandyBrown, Brushes.DeepSkyBlue, out vBrushes);
            for (int i = 0; i < vDescList.Count; i++)
            {
                String vDesc = vDescList[i];
                Brush vBrush = vBrushes[i];
                vY = vY + 22;
                DoubleTextDraw(aDrawL, rectangle.X + 10, vY, vDesc, vNormalfont, vBrush, Brushes.Black);
            }
        }

        /// <summary>
        /// Clears aEffectsL and rebuilds it as groups, each made of description lines in
        /// aDescBrush, a "* " effect line in aEffectBrush and a blank spacer. Every added line gets
        /// a brush, so both lists end with equal counts. Example for an opposed raid with two
        /// low-fuel types: "Raid is opposed.", "* -2 Column bombing", "", "Allied &lt;type1&gt;",
        /// "&lt;type2&gt;", "are at edge of their range.", "* -1 table attack", "".
        /// </summary>
        public void LoadEffectsL(RaidItem aRaid, SiteItem aSite, List<String> aEffectsL, MilUnitList aPlanes, Brush aDescBrush, Brush aEffectBrush, out List<Brush> brushes)
        {
            brushes = new List<Brush>();
            aEffectsL.Clear();
            if (aSite.IsInGermany())
            { 
                aEffectsL.Add("Raid is over Germany.");
                brushes.Add(aDescBrush);
                aEffectsL.Add("* +1 Col for Axis Ftr and AA");
                brushes.Add(aEffectBrush);
                aEffectsL.Add("");
                brushes.Add(aDescBrush);
            }
            if (aRaid.IsOpposed())
            {
                aEffectsL.Add("Raid is opposed.");
                brushes.Add(aDescBrush);
                aEffectsL.Add("* -2 Column bombing");
                brushes.Add(aEffectBrush);
                aEffectsL.Add("");
                brushes.Add(aDescBrush);
            }
            // The allied plane list reports which unit types are at the edge of their range for
            // this target and raid type. The first type is prefixed with "Allied " and the rest
            // get their own lines.
            List<MilUnitItem.UnitType> vLows = aPlanes.LowFuelTypes(aRaid.TargetSiteIdValue, aRaid.RType);
            if (vLows.Count > 0)
            {
                string vDescL = MilUnitItem.FighterListStr(vLows);
                aEffectsL.Add("Allied " + MilUnitItem.ToDesc(vLows[0]));
                brushes.Add(aDescBrush);
                for (int i = 1; i < vLows.Count; i++)
                {
                    aEffectsL.Add(MilUnitItem.ToDesc(vLows[i]));
                    brushes.Add(aDescBrush);
                }
                aEffectsL.Add("are at edge of their range.");
                brushes.Add(aDescBrush);
                aEffectsL.Add("* -1 table attack");
                brushes.Add(aEffectBrush);
                aEffectsL.Add("");
                brushes.Add(aDescBrush);
            }
        }

        /// <summary>
        /// Validates the selected raid and parses the unit type name case-insensitively. "l" or
        /// "ll" moves fighters from central reserve into the raid, and any other direction moves
        /// them back. All_Fighter expands to the four fighter types, handled in order. On success
        /// the raid's count fields are refreshed from its plane list.
        /// </summary>
        private bool AirAdjustCount(string aUnitTypeStr, string aButtonDir)
        {
            if (CurrentIdx < 0 || CurrentIdx >= Utility.Work.Raids.GetCount())
            {
                MessageBox.Show("Unable to use CurrentIdx '" + CurrentIdx + "'");
                return false;
            }
            MilUnitItem.UnitType vType;
            RaidItem vRaidItem = Utility.Work.Raids[CurrentIdx];
            try
            {
                // Enum.Parse throws on a name that matches no member, and the catch turns that
                // into a message and a false result.
                vType = (MilUnitItem.UnitType)Enum.Parse(typeof(MilUnitItem.UnitType), aUnitTypeStr, true);
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to find unit type '" + aUnitTypeStr + "'");
                return false;
            }
            bool vAddToRaid = false;
            string vLowerDir = aButtonDir.ToLower();
            if (vLowerDir == "l" || vLowerDir == "ll")
            {
                vAddToRaid = true;
            }

            List<MilUnitItem.UnitType> fTypes = new List<MilUnitItem.UnitType>();
            if (vType != MilUnitItem.UnitType.All_Fighter)
            {
                fTypes.Add(vType);
            }
            else
            {
                fTypes.Add(MilUnitItem.UnitType.BASFTR);
                fTypes.Add(MilUnitItem.UnitType.INTFTR);
                fTypes.Add(MilUnitItem.UnitType.ADVFTR);
                fTypes.Add(MilUnitItem.UnitType.JETFTR);
            }
            // With a single type, an empty source plays a sound and fails. Within the All_Fighter
            // group an empty type is skipped silently, so the group call does not return false on
            // an empty type.
            bool vSingle = fTypes.Count == 1;
            foreach (MilUnitItem.UnitType vFt in fTypes)
            {
                if (!AdjustUnitCount(vFt, vRaidItem, vAddToRaid, vSingle, vLowerDir))
                {
                    return false;
                }
            }
            LoadCountsFromPlanes(vRaidItem);
            return true;
        }

        /// <summary>
        /// The source is the central reserve when adding and the raid when removing. A missing or
        /// empty source fails only when isSingle is true, and otherwise returns true with no
        /// change. The amount is deducted from the source and then added to the destination, so the
        /// combined total is kept.
        /// </summary>
        private bool AdjustUnitCount(MilUnitItem.UnitType unitType, RaidItem raidItem, bool addToRaid, bool isSingle, String lowerDir)
        {
            MilUnitItem vInRaid = raidItem.AxisPlanesValue.GetType(unitType);
            MilUnitItem vInCentral = Utility.Work.AxisPlanes.GetType(unitType);
            if (!addToRaid)
            {
                if (vInRaid == null || vInRaid.CountValue < 1)
                {
                    if (isSingle)
                    {
                        SystemSounds.Exclamation.Play();
                        return false;
                    }
                    return true;
                }
            }
            if (addToRaid)
            {
                if (vInCentral == null || vInCentral.CountValue < 1)
                {
                    if (isSingle)
                    {
                        SystemSounds.Exclamation.Play();
                        return false;
                    }
                    return true;
                }
            }
            if (addToRaid)
            {
                // "ll" takes the whole stock. Otherwise 20% is taken, truncated, with a minimum of
                // 1. Examples: central 12 with "l" gives (int)2.4 = 2, central 3 with "l" gives 0
                // raised to 1, and central 12 with "ll" gives 12.
                int vCnt = (lowerDir == "ll")
                    ? vInCentral.CountValue 
                    : (int)(vInCentral.CountValue*0.2);
                if (vCnt < 1)
                {
                    vCnt = 1;
                }
                Utility.Work.AxisPlanes.DeductFromStock(new MilUnitItem(unitType, vCnt));
                raidItem.AxisPlanesValue.AddToStock(new MilUnitItem(unitType, vCnt));
            }
            else
            {
                // Same rule in reverse: "rr" returns everything, and any other direction returns
                // 20%, at least 1. Raid 4 with "r" gives (int)0.8 = 0, raised to 1.
                int vCnt = (lowerDir == "rr")
                    ? vInRaid.CountValue
                    : (int)(vInRaid.CountValue * 0.2);
                if (vCnt < 1)
                {
                    vCnt = 1;
                }
                raidItem.AxisPlanesValue.DeductFromStock(new MilUnitItem(unitType, vCnt));
                Utility.Work.AxisPlanes.AddToStock(new MilUnitItem(unitType, vCnt));
            }
            return true;
        }
        
        /// <summary>
        /// Needs Utility.Work.Data.IsAddAAAvailable to be true, and otherwise beeps and returns
        /// false. When available it looks the site up by name and reports an error if none is
        /// found. It then removes the "aaItem" entry, raises the site's AA level, plays the build
        /// sound and reloads the pictures through mSetPictureRBox.
        /// </summary>
        private bool AddAa(string aSiteName, string aUnused)
        {
            if (Utility.Work.Data.IsAddAAAvailable())
            {
                SiteItem vTargetSite  = Utility.Work.Fronts.GetSiteByName(aSiteName);
                if (vTargetSite == null)
                {
                    ResultBox.ShowError("Unable to find site '" + aSiteName + "'", null, ResultBox.CenterState.CENTER,
                        MessageBoxButtons.OK);
                    return false;
                }
                Utility.Work.Data.RemoveItem("aaItem");
                vTargetSite.IncrementAA();
                Utility.mBuildSound.Play();
                Utility.Work.Data.LoadReichPbs(mSetPictureRBox);
                return true;
            }
            else
            {
                SystemSounds.Beep.Play();
                return false;
            }
        }

        /// <summary>
        /// Copies the raid's per-type axis fighter counts into its four count fields, using 0 for a
        /// type with no entry. CreateCounters reads these fields rather than the plane list, so
        /// they must be refreshed after every change to AxisPlanesValue, as AirAdjustCount does.
        /// </summary>
        private void LoadCountsFromPlanes(RaidItem aRi)
        {
            MilUnitList vPlanes = aRi.AxisPlanesValue;
            MilUnitItem vCounter = vPlanes.GetType(MilUnitItem.UnitType.BASFTR);
            aRi.AxisBasCnt = ((vCounter != null) ? vCounter.CountValue : 0);
            vCounter = vPlanes.GetType(MilUnitItem.UnitType.INTFTR);
            aRi.AxisIntCnt = ((vCounter != null) ? vCounter.CountValue : 0);
            vCounter = vPlanes.GetType(MilUnitItem.UnitType.ADVFTR);
            aRi.AxisAdvCnt = ((vCounter != null) ? vCounter.CountValue : 0);
            vCounter = vPlanes.GetType(MilUnitItem.UnitType.JETFTR);
            aRi.AxisJetCnt = ((vCounter != null) ? vCounter.CountValue : 0);
        }

        //Draw airplanes in "defense" section.
        private void DrawControlPad(List<Drawer> aDrawL, RaidItem ri, Rectangle aRect)
        {
            // Places shadowed "Defense" and "Available" headers at x+50 and x+600. Those
            // TextDrawers are passed to DrawAirLine so that each row's counts are centred under
            // them. Rows run 40 px apart from y+50: ALL first, then the four fighter types.
            Font vFont = new Font("Arial", 16, FontStyle.Bold);
            Font vButtonFont = new Font("Arial", 16, FontStyle.Bold);

            TextDrawer vDefenseBlack = new TextDrawer(aRect.X + 51, aRect.Y + 21, "Defense", vFont, Brushes.Black, mDrawControl);
            TextDrawer vDefenseText = new TextDrawer(aRect.X + 50, aRect.Y + 20, "Defense", vFont, Brushes.LightCoral, mDrawControl);
            TextDrawer vAvailBlack = new TextDrawer(aRect.X + 601, aRect.Y + 21, "Available", vFont, Brushes.Black, mDrawControl);
            TextDrawer vAvailText = new TextDrawer(aRect.X + 600, aRect.Y + 20, "Available", vFont, Brushes.LightCoral, mDrawControl);

            aDrawL.Add(vDefenseBlack);
            aDrawL.Add(vDefenseText);
            aDrawL.Add(vAvailBlack);
            aDrawL.Add(vAvailText);

            DrawAirLine(aDrawL, vDefenseText, vAvailText, "ALL", vButtonFont, ri, aRect, aRect.Y + 50, MilUnitItem.UnitType.All_Fighter);
            DrawAirLine(aDrawL, vDefenseText, vAvailText, "Basic Fighters", vButtonFont, ri, aRect, aRect.Y + 90, MilUnitItem.UnitType.BASFTR);
            DrawAirLine(aDrawL, vDefenseText, vAvailText, "Intermediate Ftrs", vButtonFont, ri, aRect, aRect.Y + 130, MilUnitItem.UnitType.INTFTR);
            DrawAirLine(aDrawL, vDefenseText, vAvailText, "Advanced Ftrs", vButtonFont, ri, aRect, aRect.Y + 170, MilUnitItem.UnitType.ADVFTR);
            DrawAirLine(aDrawL, vDefenseText, vAvailText, "Jet Fighters", vButtonFont, ri, aRect, aRect.Y + 210, MilUnitItem.UnitType.JETFTR);
        }

        /// <summary>
        /// Draws one allocation row. The raid count is centred under the Defense header and the
        /// reserve count under the Available header. Four buttons sit at x offsets 100, 140, 470
        /// and 510, and the plane image and label are at 200 and 350. The ALL row gets only the
        /// buttons, and its type name All_Fighter makes AirAdjustCount act on all four types.
        /// </summary>
        private void DrawAirLine(List<Drawer> aDrawL, TextDrawer defText, TextDrawer availText,
            String aDesc, Font unitFont, RaidItem ri,
            Rectangle aRect, int aY, MilUnitItem.UnitType aType)
        {
            MilUnitItem vUi = ri.AxisPlanesValue.GetType(aType);
            int vCnt = 0;
            if (vUi != null)
            {
                vCnt = vUi.CountValue;
            }
            String vCntStr = vCnt.ToString();
            FmCommon.GetTextSize(mDrawControl, vCntStr, defText.ItemFont);
            vUi = Utility.Work.AxisPlanes.GetType(aType);
            int vAvail = 0;
            if (vUi != null)
            {
                vAvail = vUi.CountValue;
            }
            String availStr = vAvail.ToString();
            FmCommon.GetTextSize(mDrawControl, availStr, availText.ItemFont);
            // Horizontal centre of the Defense header, used as the x for this row's raid count.
            int midX = (int)(defText.X + defText.Size.Width / 2);
            if (aType != MilUnitItem.UnitType.All_Fighter)
            {
                aDrawL.Add(new TextDrawer(midX + 1, aY + 1, vCntStr, unitFont, Brushes.Black, mDrawControl));
                aDrawL.Add(new TextDrawer(midX, aY, vCntStr, unitFont, Brushes.DeepSkyBlue, mDrawControl));
            }
            //<<
            Rectangle llrect = new Rectangle(aRect.X + 100, aY - 11, 30, 22);
            // Each button packs the adjust command, the type name and a direction code.
            // AirAdjustCount treats "ll" and "l" as moving fighters into the raid and "r" and "rr"
            // as moving them back, with the doubled codes moving the whole stock.
            String vButton = Utility.PackButtonNameGeneral(BTN_AIR_ADJUSTCOUNT, aType.ToString(), "ll");
            aDrawL.Add(new TextButtonDrawer(mDrawControl, vButton, llrect, Brushes.Gray, Pens.Black, "<<", unitFont, Brushes.Black));

            //<-
            Rectangle lrect = new Rectangle(aRect.X + 140, aY - 11, 30, 22);
            String vButton2 = Utility.PackButtonNameGeneral(BTN_AIR_ADJUSTCOUNT, aType.ToString(), "l");
            aDrawL.Add(new TextButtonDrawer(mDrawControl, vButton2, lrect, Brushes.Gray, Pens.Black, "<-", unitFont, Brushes.Black));

            //Plane
            Bitmap vPlane;
            if (aType != MilUnitItem.UnitType.All_Fighter)
            {
                FmCommon.SelectUnitImages(aType, Utility.Side.AXIS, 10, AirCounter.Status.ALIVE, out vPlane, false);
                aDrawL.Add(new ImageDrawer(aRect.X + 200, aY - vPlane.Height / 2, aType.ToString(), vPlane));
                aDrawL.Add(new TextDrawer(aRect.X + 351, aY + 1, aDesc, defText.ItemFont, Brushes.Black, mDrawControl));
                aDrawL.Add(new TextDrawer(aRect.X + 350, aY, aDesc, defText.ItemFont, Brushes.LightCoral, mDrawControl));
            }

            //->
            Rectangle rrect = new Rectangle(aRect.X + 470, aY - 11, 30, 22);
            String vButton3 = Utility.PackButtonNameGeneral(BTN_AIR_ADJUSTCOUNT, aType.ToString(), "r");
            aDrawL.Add(new TextButtonDrawer(mDrawControl, vButton3, rrect, Brushes.Gray, Pens.Black, "->", unitFont, Brushes.Black));

            //>>
            Rectangle rrrect = new Rectangle(aRect.X + 510, aY - 11, 30, 22);
            String vButton4 = Utility.PackButtonNameGeneral(BTN_AIR_ADJUSTCOUNT, aType.ToString(), "rr");
            aDrawL.Add(new TextButtonDrawer(mDrawControl, vButton4, rrrect, Brushes.Gray, Pens.Black, ">>", unitFont, Brushes.Black));
            if (aType != MilUnitItem.UnitType.All_Fighter)
            {
                int vxCenter2 = (int)(availText.X + availText.Size.Width / 2);
                aDrawL.Add(new TextDrawer(vxCenter2 + 1, aY + 1, availStr, unitFont, Brushes.Black, mDrawControl));
                // Black copies at (+1, +1) and (−1, −1) under the coloured text outline it on both
                // sides.
                aDrawL.Add(new TextDrawer(vxCenter2 - 1, aY - 1, availStr, unitFont, Brushes.Black, mDrawControl));
                aDrawL.Add(new TextDrawer(vxCenter2, aY, availStr, unitFont, Brushes.DeepSkyBlue, mDrawControl));
            }
        }

        /// <summary>
        /// Draws the allied side to the left of a point 50 px left of the box centre, with its flag
        /// right-aligned to that point, and the axis side from 50 px right of the centre. With
        /// aShowDead, each side gets four rows 55 px apart starting at 80: live and dead bombers
        /// then escorts for the allies, and live and dead destroyers then interceptors for the
        /// axis. Without it, each side gets two live rows at 100 and 180.
        /// </summary>
        public static void DrawContenders(RaidItem aRi, Font aUnitFont, List<Drawer> aDrawL, Rectangle aRect,
            Control aDrawControl, bool aShowDead)
        {
            int vUpY = 80;
            int vMarg = 55;
            //Draw for allies.
            int vLeftX = aRect.X + aRect.Width / 2 - 50;
            int vRightX = aRect.X + aRect.Width / 2 + 50;

            List<AirCounter> vBombers;
            List<AirCounter> vDeadBombers;
            List<AirCounter> vEscorts;
            List<AirCounter> vDeadEscorts;
            List<AirCounter> vInterceptors;
            List<AirCounter> vDeadInterceptors;
            List<AirCounter> vDestroyers;
            List<AirCounter> vDeadDestroyers;
            CreateCounters(aRi, out vBombers, out vDeadBombers, out vEscorts, out vDeadEscorts,
                out vInterceptors, out vDeadInterceptors, out vDestroyers, out vDeadDestroyers, true, aShowDead);
            
            if (aShowDead)
            {
                aDrawL.Add(new ImageDrawer(vLeftX - Resources.usbflag.Width, aRect.Y + 20, "usbflag", Resources.usbflag));
                int yloc = vUpY;
                MapDrawController.AddUnitsCenteredAt("raidbmb", vLeftX, aRect.Y + yloc, MapDrawController.HeadDir.LEFT, 
                    vBombers, Utility.Side.WESTALLY, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL, 
                    Brushes.DeepSkyBlue, 5, false);
                
                yloc = yloc + vMarg;
                MapDrawController.AddUnitsCenteredAt("raidbmbd", vLeftX, aRect.Y + yloc, MapDrawController.HeadDir.LEFT,
                    vDeadBombers, Utility.Side.WESTALLY, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 5, false);
                
                yloc = yloc + vMarg;
                MapDrawController.AddUnitsCenteredAt("raidftr", vLeftX, aRect.Y + yloc, MapDrawController.HeadDir.LEFT,
                    vEscorts, Utility.Side.WESTALLY, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 5, false);
                
                yloc = yloc + vMarg;
                MapDrawController.AddUnitsCenteredAt("raidftrd", vLeftX, aRect.Y + yloc, MapDrawController.HeadDir.LEFT,
                    vDeadEscorts, Utility.Side.WESTALLY, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 5, false);
            }
            else
            {
                aDrawL.Add(new ImageDrawer(vLeftX - Resources.usbflag.Width, aRect.Y + 30, "usbflag", Resources.usbflag));
                MapDrawController.AddUnitsCenteredAt("raidbmb", vLeftX, aRect.Y + 100, MapDrawController.HeadDir.LEFT,
                    vBombers, Utility.Side.WESTALLY, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 10, false);
                MapDrawController.AddUnitsCenteredAt("raidftr", vLeftX, aRect.Y + 180, MapDrawController.HeadDir.LEFT,
                    vEscorts, Utility.Side.WESTALLY, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 10, false);
            }
            
            //Draw for axis.
            if (aShowDead)
            {
                aDrawL.Add(new ImageDrawer(vRightX, aRect.Y + 20, "naziflag", Resources.naziflag));
                int yloc = vUpY;
                MapDrawController.AddUnitsCenteredAt("raidest", vRightX, aRect.Y + yloc, MapDrawController.HeadDir.RIGHT,
                    vDestroyers, Utility.Side.AXIS, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 5, false);

                yloc = yloc + vMarg;
                MapDrawController.AddUnitsCenteredAt("raidestd", vRightX, aRect.Y + yloc, MapDrawController.HeadDir.RIGHT,
                    vDeadDestroyers, Utility.Side.AXIS, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 5, false);

                yloc = yloc + vMarg;
                MapDrawController.AddUnitsCenteredAt("raidint", vRightX, aRect.Y + yloc, MapDrawController.HeadDir.RIGHT,
                    vInterceptors, Utility.Side.AXIS, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 5, false);

                yloc = yloc + vMarg;
                MapDrawController.AddUnitsCenteredAt("raidint2", vRightX, aRect.Y + yloc, MapDrawController.HeadDir.RIGHT,
                    vDeadInterceptors, Utility.Side.AXIS, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 5, false);
            }
            else
            {
                aDrawL.Add(new ImageDrawer(vRightX, aRect.Y + 30, "naziflag", Resources.naziflag));
                MapDrawController.AddUnitsCenteredAt("raidest", vRightX, aRect.Y + 100, MapDrawController.HeadDir.RIGHT,
                    vDestroyers, Utility.Side.AXIS, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 10, false);
                MapDrawController.AddUnitsCenteredAt("raidint", vRightX, aRect.Y + 180, MapDrawController.HeadDir.RIGHT,
                    vInterceptors, Utility.Side.AXIS, aUnitFont, MapDrawController.HeadDir.DOWN, aDrawControl, false, aDrawL,
                    Brushes.DeepSkyBlue, 10, false);
            }

        }

        /// <summary>
        /// Builds allied bomber and escort groups from the raid's allied planes, each split into
        /// alive and dead. With aShowDead, axis destroyers come from the raid's BASFTR axis entry
        /// and the interceptor lists are empty. Otherwise both axis groups are built from the
        /// numbers that InterceptorDestroyerGroups derives from the escort count and the four axis
        /// count fields.
        /// </summary>
        private static void CreateCounters(RaidItem aRaid, out List<AirCounter> alliedBombersAlive,
            out List<AirCounter> alliedBombersDead, out List<AirCounter> alliedEscortsAlive,
            out List<AirCounter> alliedEscortsDead, out List<AirCounter> axisInterceptorsAlive, out List<AirCounter> axisInterceptorsDead,
            out List<AirCounter> axisDestroyersAlive, out List<AirCounter> axisDestroyersDead, bool aHighestFirst, bool aShowDead)
        {
            alliedBombersAlive = AirCounter.CreateAirGroups(aRaid.AlliedPlanesValue,
                MilUnitItem.UnitType.BASBMB, out alliedBombersDead, aHighestFirst);
            alliedEscortsAlive = AirCounter.CreateAirGroups(aRaid.AlliedPlanesValue,
                MilUnitItem.UnitType.BASFTR, out alliedEscortsDead, aHighestFirst);
            int vInterceptors;
            int vInterAdv;
            int vInterJet;
            int vInterBas;
            int vDestroyers;
            int vDestAdv;
            int vDestJet;
            int vDestBas;
            AirCounter.InterceptorDestroyerGroups(aRaid.AlliedPlanesValue.GetEscortCount(), aRaid.AxisBasCnt,
                aRaid.AxisIntCnt, aRaid.AxisAdvCnt,aRaid.AxisJetCnt,
                out vInterceptors, out vInterBas, out vInterAdv, out vInterJet,
                out vDestroyers, out vDestBas, out vDestAdv, out vDestJet);
            if (aShowDead)
            {
                axisDestroyersAlive = AirCounter.CreateAirGroups(aRaid.AxisPlanesValue,
                    MilUnitItem.UnitType.BASFTR, out axisDestroyersDead, aHighestFirst);
                axisInterceptorsAlive = new List<AirCounter>();
                axisInterceptorsDead = new List<AirCounter>();
            }
            else
            {
                axisInterceptorsAlive = AirCounter.CreateGroupByNumbers(vInterceptors, vInterBas, vInterAdv,
                    vInterJet, out axisInterceptorsDead);
                axisDestroyersAlive = AirCounter.CreateGroupByNumbers(vDestroyers, vDestBas, vDestAdv,
                    vDestJet, out axisDestroyersDead);
            }
        }

        /// <summary>
        /// Renders the target site as a button image centred on (x, y). The background is
        /// GhostWhite for the selected raid and DarkGray otherwise. The button name packs the raid
        /// index for BTN_AIR_SELECTRAID.
        /// </summary>
        public void DrawTargetButton(List<Drawer> aDrawL, ExtendedSiteItem si,
                int raidIdx, int x, int y, int aCurrentIdx
                )
        {
            Image vPlot;
            Color bColor = raidIdx == aCurrentIdx ? System.Drawing.Color.GhostWhite : System.Drawing.Color.DarkGray;
            int vFlags = 14;
            SiteImageCluster vSiC = new SiteImageCluster(si,  Utility.Rii, false, bColor, vFlags);
            vPlot = vSiC.FillExtendedButtonImage(vFlags);

            String vButton = Utility.PackButtonNameGeneral(BTN_AIR_SELECTRAID, raidIdx.ToString(), "");
            int vLeftX = x - vPlot.Width / 2;
            int vLeftY = y - vPlot.Height / 2;
            aDrawL.Add(new ImageButtonDrawer(mDrawControl, vButton, vLeftX, vLeftY, (Bitmap)vPlot));
        }

        /// <summary>
        /// Maps a raid index to a two-column grid: even indexes at x 1250 and odd at x 1410, with
        /// rows 140 px apart starting at y 70 (row = i / 2). Example: i = 3 gives (1410, 210).
        /// Index 6 and every higher or negative index share (1250, 490), so their buttons overlap.
        /// </summary>
        public void SetRaidSummaryCenter(int i, out int x, out int y)
        {
            int rightX = 1410;
            int leftX = 1250;
            switch (i)
            {
                case 0:
                    x = leftX;
                    y = 70;
                    break;
                case 1:
                    x = rightX;
                    y = 70;
                    break;
                case 2:
                    x = leftX;
                    y = 210;
                    break;
                case 3:
                    x = rightX;
                    y = 210;
                    break;
                case 4:
                    x = leftX;
                    y = 350;
                    break;
                case 5:
                    x = rightX;
                    y = 350;
                    break;
                case 6:
                default:
                    x = leftX;
                    y = 490;
                    break;
            }
        }

        /// <summary>
        /// Draws a "Central Reserve" heading at y+40. The reserve's live counters are built into a
        /// separate list at y+90 and recentred horizontally on the panel midline before being
        /// appended.
        /// </summary>
        private void AddCentralRaidPanel(List<Drawer> aDrawL, int aX, int aY, int aWidth, int aHeight, Control aParent)
        {
            int vMidX = aX + aWidth/2;
            Font vFont = new Font("Arial", 18, FontStyle.Bold);
            Font vUnitFont = new Font("Arial", 14, FontStyle.Bold);

            FmCommon.GetTextSize(mDrawControl, "Central Reserve", vFont);


            DoubleTextDraw(aDrawL, vMidX, aY + 40, "Central Reserve", vFont, Brushes.LightCoral, Brushes.Black, aParent);

            //Add unit counters
            List<AirCounter> vCounters = Utility.Work.AxisPlanes.ToAirCounters(AirCounter.Status.ALIVE);
            List<Drawer> fList = new List<Drawer>();
            MapDrawController.AddUnitsCenteredAt("centralReserveBas", vMidX, aY+90, MapDrawController.HeadDir.RIGHT,
                vCounters, Utility.Side.AXIS, vUnitFont, MapDrawController.HeadDir.DOWN, mDrawControl, false, fList, Brushes.LightCoral, 10, false);
            AdjustToCenterPoint(fList, vMidX);
            aDrawL.AddRange(fList);
        }

        /// <summary>
        /// Measures the horizontal span covered by the ImageDrawers only, then shifts every drawer,
        /// text included, by the same amount so that the span's midpoint lands on midX. Example:
        /// images from 100 to 300 with midX 500 give tot 200 and adjust 500−100−100 = 300, so the
        /// images move to 400..600. An empty list is left unchanged.
        /// </summary>
        private void AdjustToCenterPoint(List<Drawer> unitDrawList, int midX)
        {
            int minX = 99999;
            int maxX = -1;
            foreach (var vCd in unitDrawList)
            {
                var vId = vCd as ImageDrawer;
                if (vId != null)
                {
                    if (vId.X < minX)
                        minX = vId.X;
                    if (vId.X + vId.Bm.Width > maxX)
                        maxX = vId.X + vId.Bm.Width;
                }
            }
            int tot = maxX - minX;
            int adjust = midX - tot/2 - minX;
            foreach (var vCd in unitDrawList)
            {
                vCd.X = vCd.X + adjust;
            }
        }
    }
}
