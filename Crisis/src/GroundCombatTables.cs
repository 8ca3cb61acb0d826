using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace Crisis {
    /** <summary>
    * Container for all ground combat tables being used.
    * Rolls ground combat results against the top table.
    * </summary> */
    public class GroundCombatTables {
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        public const int TOP_TABLE = 0;
        private List<GroundCombatTable> Tables { get; set; }

        /** <summary>
        * Default constructor, used in the running program.
        * <p>
        * Load the top ground combat table.
        * </summary> */
        public GroundCombatTables() {
            Tables = new List<GroundCombatTable>();

            Tables.Add(new GroundCombatTable(TOP_TABLE));
        }

        /** <summary>
        * Compute top ground combat percentages and roll a result from the matching column.
        * </summary>
        * <param name="aRnd">Random number generator initialized at start of turn.</param>
        * <param name="aNum">Army points, to index the Top Table.</param>
        * <param name="mesgs">List of messages to report the army strength to</param>
        * <returns>The rolled cell value of the column</returns> */
        public Point RollCombatResult(ref Random aRnd, int aNum, List<ResultLine> mesgs) {
            GroundCombatTable locTbl = Tables[TOP_TABLE];
            var locColNum = locTbl.FindColumnIndex(aNum);
            // Column index 0..16 maps to a percentage of need, with 14 as full strength. Column 7
            // gives 100 - (7*100/14) = 50, column 14 gives 100, column 16 gives 100 - (-2*100/14)
            // = 115 because the integer division truncates toward zero.
            int locNeedPct = 100 - ((14 - locColNum) * 100 / 14);
            mesgs.Add(new ResultLine("German army at " + locNeedPct + "% of need (column " + locColNum + ")", ResultBox.CenterState.CENTER));

            // The column index comes straight from FindColumnIndex, so it must be in 0..16 here
            // for the list lookup to succeed.
            return locTbl.Columns[locColNum].RollColumnResult(ref aRnd);
        }

        /// <summary>
        /// Debug shortcut to log the top table
        /// </summary>
        public void LogTables() {
            Tables[TOP_TABLE].LogTable("Ground Combat Table:");
        }
    }//end class GroundCombatTables

    public class GroundCombatTable {
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        private const int MIN_COL_CNT = 17;
        public List<GroundCombatColumn> Columns;

        public GroundCombatTable(int aWhichTable) {
            Columns = new List<GroundCombatColumn>();

            LoadTopTable();
        }

        /// <summary>
        /// Rarely changing table, no passing in or counting List items
        /// </summary>
        private void LoadTopTable() {
            // Exactly 17 columns are built, ordered by rising army points 1..17. FindColumnIndex
            // and the percentage formula both depend on that order and count.
            for (int i = 0; i < MIN_COL_CNT; i++) {
                GroundCombatColumn locCol;
                switch (i) {
                    case 0:
                        // Each column holds six cells, one per die face 0..5. Each Point is an
                        // (East, West) result, as printed by PtString. Stronger columns move from
                        // 2s down through 0s to -1s.
                        locCol = new GroundCombatColumn(1, new Point(2, 1), new Point(2, 1), new Point(2, 1), new Point(2, 1), new Point(2, 2), new Point(2, 2));
                        break;
                    case 1:
                        locCol = new GroundCombatColumn(2, new Point(2, 1), new Point(2, 1), new Point(2, 1), new Point(2, 1), new Point(2, 1), new Point(2, 2));
                        break;
                    case 2:
                        locCol = new GroundCombatColumn(3, new Point(1, 1), new Point(2, 1), new Point(2, 1), new Point(2, 1), new Point(2, 1), new Point(2, 1));
                        break;
                    case 3:
                        locCol = new GroundCombatColumn(4, new Point(1, 1), new Point(1, 1), new Point(2, 1), new Point(2, 1), new Point(2, 1), new Point(2, 1));
                        break;
                    case 4:
                        locCol = new GroundCombatColumn(5, new Point(1, 1), new Point(1, 1), new Point(1, 1), new Point(2, 1), new Point(2, 1), new Point(2, 1));
                        break;
                    case 5:
                        locCol = new GroundCombatColumn(6, new Point(1, 1), new Point(1, 1), new Point(1, 1), new Point(1, 1), new Point(2, 1), new Point(2, 1));
                        break;
                    case 6:
                        locCol = new GroundCombatColumn(7, new Point(1, 1), new Point(1, 1), new Point(1, 1), new Point(1, 1), new Point(1, 1), new Point(2, 1));
                        break;
                    case 7:
                        locCol = new GroundCombatColumn(8, new Point(1, 0), new Point(1, 1), new Point(1, 1), new Point(1, 1), new Point(1, 1), new Point(1, 1));
                        break;
                    case 8:
                        locCol = new GroundCombatColumn(9, new Point(1, 0), new Point(1, 0), new Point(1, 1), new Point(1, 1), new Point(1, 1), new Point(1, 1));
                        break;
                    case 9:
                        locCol = new GroundCombatColumn(10, new Point(1, 0), new Point(1, 0), new Point(1, 0), new Point(1, 1), new Point(1, 1), new Point(1, 1));
                        break;
                    case 10:
                        locCol = new GroundCombatColumn(11, new Point(1, 0), new Point(1, 0), new Point(1, 0), new Point(1, 0), new Point(1, 1), new Point(1, 1));
                        break;
                    case 11:
                        locCol = new GroundCombatColumn(12, new Point(1, 0), new Point(1, 0), new Point(1, 0), new Point(1, 0), new Point(1, 0), new Point(1, 1));
                        break;
                    case 12:
                        locCol = new GroundCombatColumn(13, new Point(0, 0), new Point(0, 0), new Point(0, 1), new Point(0, 1), new Point(0, 1), new Point(0, 1));
                        break;
                    case 13:
                        locCol = new GroundCombatColumn(14, new Point(0, 0), new Point(0, 0), new Point(0, 0), new Point(0, 0), new Point(0, 1), new Point(0, 1));
                        break;
                    case 14:
                        locCol = new GroundCombatColumn(15, new Point(-1, -1), new Point(-1, -1), new Point(0, 0), new Point(0, 0), new Point(0, 0), new Point(0, 0));
                        break;
                    case 15:
                        locCol = new GroundCombatColumn(16, new Point(-1, -1), new Point(-1, -1), new Point(-1, -1), new Point(-1, -1), new Point(0, 0), new Point(0, 0));
                        break;
                    // Every index from 16 upward lands here, so the last column has 17 army
                    // points.
                    default:
                        locCol = new GroundCombatColumn(17, new Point(-1, -1), new Point(-1, -1), new Point(-1, -1), new Point(-1, -1), new Point(-1, -1), new Point(-1, -1));
                        break;
                }//end switch
                Columns.Add(locCol);
            }//end for
        }//end LoadTopTable()

        /// <summary>
        /// Lookup of the column matching the army points
        /// </summary>
        /// <param name="aNum"></param>
        /// <returns> the column index, clamped to the first and last column, or -1 if not found </returns>
        internal int FindColumnIndex(int aNum) {
            // Points below 1 clamp to the first column and points above 16 clamp to the last
            // column (17 points).
            if (aNum < 1) {
                return 0;
            } else if (aNum > 16) {
                return 16;
            }
            // Inside the 1..16 range the column is found by matching ArmyPoints. Columns are
            // loaded with ArmyPoints i+1, so this returns aNum-1.
            for (int i = 0; i < Columns.Count; i++) {
                GroundCombatColumn locCol = Columns[i];
                if (aNum == locCol.ArmyPoints) {
                    return i;
                }
            }
            // This is reached only if no loaded column carries the points value. The caller
            // indexes Columns with the result, so -1 would throw there.
            return -1;
        }
        /// <summary>
        /// Debug service to log these arrays to the log file.
        /// </summary>
        public void LogTable(string aHeader) {
            logger.Info("");
            logger.Info(aHeader + " GCT:");
            int i, j;
            StringBuilder sbLine;
            StringBuilder sbTable = new StringBuilder();
            sbTable.AppendLine("");
            // Row -1 prints the army points header. Rows 0..5 assume every column holds six cells.
            for (i = -1; i < 6; i++) { //row -1 is header for army points, rows 0-5 are dice results
                sbLine = new StringBuilder();
                if (i == -1) {
                    sbLine.Append("DIE");
                } else {
                    sbLine.Append(i + "  ");
                }
                for (j = 0; j < Columns.Count; j++) { //for all the columns we have
                    GroundCombatColumn locCol = Columns[j];
                    if (i == -1) {//header row
                        sbLine.Append("    " + locCol.ArmyPoints.ToString().PadLeft(2) + "  ");
                    } else {
                        sbLine.Append("   " + PtString(locCol.Cells[i].Value));
                    }
                }
                sbTable.Append(sbLine);
                sbTable.AppendLine("");
            }
            logger.Info(sbTable.ToString());
        }//end LogTable

        public static string PtString(Point aPt) {
            return ("E" + aPt.X + ",W" + aPt.Y);
        }

        public static void AdvanceSide(string aFrontName, List<ResultLine> aMesgs, out int aAaJoined, out int aFacDestroyed, out int aInfluence, out int aOtherMsg) {
            aAaJoined = 0;
            aFacDestroyed = 0;
            aInfluence = 0;
            aOtherMsg = 0;
            int locStartRegion;
            FrontItem locFIt = Utility.Work.Fronts.GetFrontByName(aFrontName);
            if (locFIt == null
               || locFIt.RegionsValue.CurIdxValue < -1) { //no intact areas to be taken
                return;
            }
            // An index of -1 means the front has not been entered yet. The first success places it
            // on the fixed start region for that front.
            if (locFIt.RegionsValue.CurIdxValue == -1) { //first success, enter the front
                aMesgs.Add(new ResultLine(GetEntranceMessage(aFrontName), ResultBox.CenterState.CENTER));
                locStartRegion = GetStartArea(aFrontName);
                // This assumes FindId returns an index of the start region in the front's region
                // list. The value it gives for an unknown id is not handled here.
                locFIt.RegionsValue.CurIdxValue = locFIt.RegionsValue.FindId(locStartRegion);
            } else {
                aMesgs.Add(new ResultLine(GetAdvanceMessage(aFrontName), ResultBox.CenterState.CENTER));
                // Advancing walks the region list downward, from the start region toward index 0.
                locFIt.RegionsValue.CurIdxValue--;
                if (locFIt.RegionsValue.CurIdxValue < 0) {
                    // Stepping past index 0 marks the front as fully conquered with -999. It
                    // returns with all outputs still 0, so no factories, AA or influence are
                    // awarded for that step.
                    locFIt.RegionsValue.CurIdxValue = Utility.FRONT_LOSS;
                    return; //flags that the area has been completely conquered...no bonus in Kursk for pushing off the edge of the map
                }//safe, we didn't add anything and check it before.
                locStartRegion = locFIt.RegionsValue.GetCurrentItem().IdValue;
            }
            // Destruction runs before the ownership change, so its messages come first and the
            // region is still in its pre-conquest state while it is stripped.
            DestroyConqueredArea(aFrontName, locStartRegion, aMesgs, out aAaJoined, out aFacDestroyed, out aInfluence, out aOtherMsg);
            SetAlliedOwner(aFrontName, locStartRegion, aMesgs); //after messages
        }

        private static string GetAdvanceMessage(string aFrontName) {
            switch (aFrontName) {
                case "Western":
                    return "Allies advance on Western Front.";
                case "Eastern":
                    return "Soviets advance.";
                case "Southern":
                    return "Allies advance on Southern Front.";
                default:
                    return aFrontName + " unknown";
            }
        }

        private static int GetStartArea(string aFrontName) {
            switch (aFrontName) {
                case "Western":
                    return ParmsItem.START_WESTERN;
                case "Eastern":
                    return ParmsItem.START_EASTERN;
                case "Southern":
                    return ParmsItem.START_SOUTHERN;
                default:
                    // An unknown front name gives -999, which then fails the region lookups
                    // downstream.
                    return -999;
            }
        }

        private static string GetEntranceMessage(string aFrontName) {
            switch (aFrontName) {
                case "Western":
                    return "Western Allies land in Normandy.";
                case "Eastern":
                    return "Soviets enter tracking area.";
                case "Southern":
                    return "Western Allies enter Rome.";
                default:
                    return aFrontName + " unknown";
            }
        }

        public static void SetAlliedOwner(string aFrontName, int curRegion, List<ResultLine> aMesgs) {
            RegionItem locRItm = Utility.Work.Fronts.GetRegionById(curRegion);
            if (locRItm == null) {
                aMesgs.Add(new ResultLine("SetAlliedOwner: Can't find " + aFrontName + " area " + curRegion, Utility.UnhappyBrush, ResultBox.CenterState.LEFT));
                return;
            }
            // Only "Eastern" goes to the eastern ally. Every other name, including unknown ones,
            // goes to the western ally.
            if (aFrontName == "Eastern") {
                locRItm.SetOwner(Utility.Side.EASTALLY);
            } else {
                locRItm.SetOwner(Utility.Side.WESTALLY);
            }
        }

        public static void SetAxisOwner(string aFrontName, int curRegion, List<ResultLine> aMesgs) {
            RegionItem locRItm = Utility.Work.Fronts.GetRegionById(curRegion);
            if (locRItm == null) {
                aMesgs.Add(new ResultLine("SetAxisOwner: Can't find " + aFrontName + " area " + curRegion, Utility.UnhappyBrush, ResultBox.CenterState.LEFT));
                return;
            }
            locRItm.SetOwner(Utility.Side.AXIS);
        }

        /// <summary>
        /// Lose AA and factories of the conquered area, update Influence
        /// </summary>
        public static void DestroyConqueredArea(string aFrontName, int aRegionId, List<ResultLine> aMesgs, out int aAaJoined, out int aFacDestroyed, out int aInfluence, out int aOtherMsg) {
            aAaJoined = 0;
            aFacDestroyed = 0;
            aInfluence = 0;
            aOtherMsg = 0;
            RegionItem locRItm = Utility.Work.Fronts.GetRegionById(aRegionId);
            if (locRItm == null) {
                aOtherMsg++;
                aMesgs.Add(new ResultLine("Unable to conquer region '" + aRegionId + "'", ResultBox.CenterState.LEFT));
                return;
            }
            foreach (SiteItem locSite in locRItm.SitesValue) {
                // The AA level enum's integer value is summed as points, and the site is then
                // cleared to NONE.
                if (locSite.AALevel > AirCombatTables.AaType.NONE) { //the AA goes back to the front's stock
                    aAaJoined += (int)locSite.AALevel;
                    locSite.AALevel = AirCombatTables.AaType.NONE;
                }
                // Air factories always count as destroyed. Army factories count only while they
                // still have hit points.
                if (SiteItem.IsAirFactory(locSite.TypeValue) || (SiteItem.IsArmyFactory(locSite.TypeValue) && locSite.HpValue > 0)) {
                    aFacDestroyed++;
                }
                // Every site in the region is wiped, whatever its type, even when it was not
                // counted above.
                locSite.TypeValue = SiteItem.SType.NONE;
                locSite.HpValue = 0;
                locSite.MaxHpValue = 0;
            }
            FrontItem locFIt = Utility.Work.Fronts.GetFrontByName(aFrontName);
            // The summed AA is returned to the front's Axis stock as a single AA unit of that
            // size. If the front cannot be found, the AA is lost, although aAaJoined still reports
            // it.
            if (aAaJoined > 0 && locFIt != null) {
                locFIt.AxisArmiesValue.AddToStock(new MilUnitItem(MilUnitItem.UnitType.AA, aAaJoined));
                //no message, they don't know their AA left the area when occupied
            }

            if (aFacDestroyed > 0) {
                // Each destroyed factory is worth 10 influence, so 3 factories add 30 to the
                // global pool.
                aInfluence = (aFacDestroyed * 10);
                Utility.Work.InfluencePoints += aInfluence;
                aMesgs.Add(new ResultLine(aFacDestroyed + " factories destroyed, " + aInfluence + " Influence salvaged.", ResultBox.CenterState.LEFT));
            }
        }//end DestroyConqueredArea
    }//end class GroundCombatTable

    public class GroundCombatColumn {
        public int ArmyPoints;
        /// <summary>
        /// These fields are never set by the constructor, so they keep their default of 0.
        /// </summary>
        public int EastFront;
        public int WestFront;
        public List<GroundCombatCell> Cells;

        public GroundCombatColumn(int aArmyPoints, Point aDie0, Point aDie1, Point aDie2, Point aDie3, Point aDie4, Point aDie5) {
            ArmyPoints = aArmyPoints;
            Cells = new List<GroundCombatCell>();
            Cells.Add(new GroundCombatCell(aDie0));
            Cells.Add(new GroundCombatCell(aDie1));
            Cells.Add(new GroundCombatCell(aDie2));
            Cells.Add(new GroundCombatCell(aDie3));
            Cells.Add(new GroundCombatCell(aDie4));
            Cells.Add(new GroundCombatCell(aDie5));
        }//end constructor

        //roll a six sided die, convert it to a random index
        public Point RollColumnResult(ref Random aRnd) {
            // Next(6) returns 0..5, one index per die face, matching the six cells of each column.
            int locRnd = aRnd.Next(6); //num between 0 and 5
            return Cells[locRnd].Value;
        }

        public override string ToString() {
            string locCellSz = "null";
            if (Cells != null) {
                locCellSz = "" + Cells.Count;
            }
            return "ArmyPoints=" + ArmyPoints + ", Cell Cnt=" + locCellSz;
        }
    }//end class GroundCombatColumn

    public class GroundCombatCell {
        public Point Value;
        public GroundCombatCell(Point aValue) {
            Value = aValue;
        }

        public override string ToString() {
            return "Value=" + Value;
        }
    }//end class GroundCombatCell
}//end namespace
