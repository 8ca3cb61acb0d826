/*
 * Resolves air combat with dice using three fixed tables: bottom, middle and top. Each table has
 * ten columns keyed by a count from 1 to 20, plus a bonus column, and each column holds six die
 * results. A caller gets table and column shifts from SetModifiers. It then passes them, with a
 * starting table and a count, to RollCombatResult. That method splits the count into groups of at
 * most 20, clamps the table, shifts the column and rolls one die per group, summing the results.
 * The tables are built in the AirCombatTables constructor, and LogTables prints them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using NLog;

namespace Crisis
{
    /// <summary>
    /// Owns the three tables and the roll logic. The TOP_TABLE, MIDDLE_TABLE and BOTTOM_TABLE
    /// constants double as indexes into Tables, which holds only because the constructor adds the
    /// tables in bottom, middle, top order.
    /// </summary>
    public class AirCombatTables
    {
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        public const int TOP_TABLE      = 2;
        public const int MIDDLE_TABLE   = 1;
        public const int BOTTOM_TABLE   = 0;
        /// <summary>
        /// Passing this to the AirCombatTable constructor falls to its default branch and builds
        /// the bottom table.
        /// </summary>
        public const int NO_TABLE       = -1;
        public enum AaType          { NONE = 0, LIGHT, MEDIUM, HEAVY };
        private List<AirCombatTable> Tables { get; set; }

        public AirCombatTables()
        {
            Tables = new List<AirCombatTable>();
            // Order matters: index 0 must be bottom, 1 middle and 2 top, or every Tables[...]
            // lookup by constant picks the wrong table.
            Tables.Add(new AirCombatTable(AirCombatTables.BOTTOM_TABLE));
            Tables.Add(new AirCombatTable(AirCombatTables.MIDDLE_TABLE));
            Tables.Add(new AirCombatTable(AirCombatTables.TOP_TABLE));
        }

        /// <summary>
        /// Rolls once per group of up to 20 and sums the results. For aNum 45 the loop rolls for
        /// groups of 20, 20 and 5, while remainingCnt goes 45, 25, 5, -15. A zero or negative aNum
        /// skips the loop and returns 0. All groups use the same aRnd.
        /// </summary>
        public int RollCombatResult(ref Random aRnd, int aNum, int aStartingTable, int aTableMod, int aColMod)
        {
            int             result              = 0;
            int             remainingCnt        = aNum;
            int             tableCnt            = 0;
            int             tableResult         = 0;

            while (remainingCnt > 0) 
            {
                tableResult     = 0;
                tableCnt        = remainingCnt;
                // Caps each group at 20 because the tables only have columns for counts 1 to 20.
                if (tableCnt > 20)
                    tableCnt    = 20;
                tableResult     = RollCombatResult20(ref aRnd, tableCnt, aStartingTable, aTableMod, aColMod);
                result          += tableResult;
                // Subtracting a full 20 even after a partial last group drives the count to zero
                // or below, which ends the loop.
                remainingCnt    -= 20;
            }

            return result;
        }

        /// <summary>
        /// Resolves one group of at most 20 with a single die roll. The table shift moves between
        /// bottom, middle and top, and the column shift moves along the chosen table.
        /// </summary>
        public int RollCombatResult20(ref Random aRnd, int aNum, int aStartingTable, int aTableMod, int aColMod)
        {
            int             result              = 0;
            int             tableIndex          = aStartingTable + aTableMod;
            int             colIndex            = 0;
            AirCombatTable  theTable            = null;
            AirCombatColumn theCol              = null;

            // Clamps the shifted table to the ends. For example, TOP_TABLE with tableMod -2 gives
            // 0, the bottom table. With -3 it gives -1, which also lands on the bottom table.
            if (tableIndex > AirCombatTables.TOP_TABLE)
                tableIndex  = AirCombatTables.TOP_TABLE;
            else if (tableIndex < AirCombatTables.BOTTOM_TABLE)
                tableIndex  = AirCombatTables.BOTTOM_TABLE;
            theTable        = Tables[tableIndex];

            // FindColumnIndex gives the 0-based column whose range holds aNum. For aNum 7 that is
            // index 3, the 7-8 column, and a colMod of -2 moves it to index 1, the 3-4 column. A
            // count that matches no column gives -1 before the shift.
            colIndex        = theTable.FindColumnIndex(aNum) + aColMod;
            // A shift past index 9, the 19-20 column, uses the bonus column: aNum 20 with colMod
            // +1 gives 10. Any result of 0 or below stays on the 1-2 column.
            if (colIndex > 9)
                theCol      = theTable.BonusColumn;
            else if (colIndex <= 0)
                theCol      = theTable.Columns[0];
            else
                theCol      = theTable.Columns[colIndex];

            // One die decides the whole group, so the result for 20 units is a single cell value,
            // not a sum over units.
            result          = theCol.RollColumnResult(ref aRnd);

            return result;
        }

        /// <summary>
        /// Logs the tables from top to bottom, each under its own header.
        /// </summary>
        public void LogTables()
        {
            Tables[AirCombatTables.TOP_TABLE].LogTable("Top Table:");
            Tables[AirCombatTables.MIDDLE_TABLE].LogTable("Middle Table:");
            Tables[AirCombatTables.BOTTOM_TABLE].LogTable("Bottom Table:");
        }

        #region Column Shift
        /// <summary>
        /// Turns four conditions into shifts. Opposition moves two columns left, low fuel and cloud
        /// each move one table down, and being over Germany moves one column right. For example,
        /// opposed, over Germany and cloudy gives colMod -1 and tableMod -1. Both outputs start at
        /// 0, so they depend only on the flags.
        /// </summary>
        public static void SetModifiers(bool isOpposed, bool isCloud, bool isOverGermany, bool isLowFuel, 
                                        out int tableMod, out int colMod)
        {
            tableMod    = 0;
            colMod      = 0;
            if (isOpposed)
                colMod  -= 2;
            if (isLowFuel)
                tableMod--;
            if (isCloud)
                tableMod--;
            if (isOverGermany)
                colMod++;
        }
        #endregion Column Shift

        #region AA stuff
        /// <summary>
        /// Maps 1, 2 and 3 to LIGHT, MEDIUM and HEAVY. Any other count, including 0, negatives and
        /// counts above 3, gives NONE.
        /// </summary>
        public static AaType AaCntToType(int aaCnt)
        {
            switch (aaCnt)
            {
                case 3:
                    return AaType.HEAVY;
                case 2:
                    return AaType.MEDIUM;
                case 1:
                    return AaType.LIGHT;
                default:
                    return AaType.NONE;
            }
        }
        #endregion AA stuff
    }

    /// <summary>
    /// Holds one table. Columns gets ten columns in rising range order, so Columns[i] covers counts
    /// 2i+1 to 2i+2. BonusColumn is read only when a column shift passes the last column. In the
    /// three loaders, a cell never falls when moving one column right, and never rises when moving
    /// one table down, so left and down shifts can only lower a roll.
    /// </summary>
    public class AirCombatTable
    {
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        public List<AirCombatColumn> Columns;
        public AirCombatColumn BonusColumn;

        /// <summary>
        /// Any value other than TOP_TABLE or MIDDLE_TABLE, including NO_TABLE and out-of-range
        /// numbers, builds the bottom table.
        /// </summary>
        public AirCombatTable(int aWhichTable)
        {
            Columns             = new List<AirCombatColumn>();
            // Stays null only until the loader runs; each of the three loaders assigns it, so
            // LogTable can read it after construction.
            BonusColumn         = null;
            
            switch (aWhichTable)
            {
                case AirCombatTables.TOP_TABLE:
                    LoadTopTable();
                    break;
                case AirCombatTables.MIDDLE_TABLE:
                    LoadMiddleTable();
                    break;
                default:
                    LoadBottomTable();
                    break;
            }
        }

        #region Private Methods
        /// <summary>
        /// Each pass of the loop hits exactly one case and adds one column, so the order of Columns
        /// follows i. The six values after the range are the results for die indexes 0 to 5, and
        /// they never fall from left to right within a column.
        /// </summary>
        private void LoadTopTable()
        {
            for (int i = 0; i < 10; i++)
            {
                switch (i)
                {
                    case 0:
                        // 1-2: (0-0-0-0-1-1)
                        Columns.Add(new AirCombatColumn(1, 2, 0, 0, 0, 0, 1, 1));
                        break;
                    case 1:
                        // 3-4: (0-0-0-1-1-1)
                        Columns.Add(new AirCombatColumn(3, 4, 0, 0, 0, 1, 1, 1));
                        break;
                    case 2:
                        // 5-6: (0-1-1-1-1-1)
                        Columns.Add(new AirCombatColumn(5, 6, 0, 1, 1, 1, 1, 1));
                        break;
                    case 3:
                        // 7-8: (1-1-1-1-1-2)
                        Columns.Add(new AirCombatColumn(7, 8, 1, 1, 1, 1, 1, 2));
                        break;
                    case 4:
                        //9-10: (1-1-1-2-2-2)
                        Columns.Add(new AirCombatColumn(9, 10, 1, 1, 1, 2, 2, 2));
                        break;
                    case 5:
                        //11-12: (1-1-2-2-2-3)
                        Columns.Add(new AirCombatColumn(11, 12, 1, 1, 2, 2, 2, 3));
                        break;
                    case 6:
                        //13-14: (1-2-2-2-3-3)
                        Columns.Add(new AirCombatColumn(13, 14, 1, 2, 2, 2, 3, 3));
                        break;
                    case 7:
                        //15-16: (2-2-2-2-3-3)
                        Columns.Add(new AirCombatColumn(15, 16, 2, 2, 2, 2, 3, 3));
                        break;
                    case 8:
                        //17-18: (2-2-2-3-3-4)
                        Columns.Add(new AirCombatColumn(17, 18, 2, 2, 2, 3, 3, 4));
                        break;
                    case 9:
                        //19-20: (2-2-3-3-4-4)
                        Columns.Add(new AirCombatColumn(19, 20, 2, 2, 3, 3, 4, 4));
                        break;
                }
            }
            // 21-30: (3-3-3-4-4-4)
            BonusColumn = new AirCombatColumn(-1, -1, 3, 3, 3, 4, 4, 4);
        }

        /// <summary>
        /// Builds the middle table in the same layout as the top table, with lower results. Some
        /// neighbouring columns, such as 3-4 and 5-6, hold identical values.
        /// </summary>
        private void LoadMiddleTable()
        {
            for (int i = 0; i < 10; i++)
            {
                switch (i)
                {

                    case 0:
                        // 1-2: (0-0-0-0-0-1)
                        Columns.Add(new AirCombatColumn(1, 2, 0, 0, 0, 0, 0, 1));
                        break;
                    case 1:
                        // 3-4: (0-0-0-0-1-1)
                        Columns.Add(new AirCombatColumn(3, 4, 0, 0, 0, 0, 1, 1));
                        break;
                    case 2:
                        // 5-6: (0-0-0-0-1-1)
                        Columns.Add(new AirCombatColumn(5, 6, 0, 0, 0, 0, 1, 1));
                        break;
                    case 3:
                        // 7-8: (0-0-0-1-1-1)
                        Columns.Add(new AirCombatColumn(7, 8, 0, 0, 0, 1, 1, 1));
                        break;
                    case 4:
                        //9-10: (0-0-1-1-1-1)
                        Columns.Add(new AirCombatColumn(9, 10, 0, 0, 1, 1, 1, 1));
                        break;
                    case 5:
                        //11-12: (0-1-1-1-1-2)
                        Columns.Add(new AirCombatColumn(11, 12, 0, 1, 1, 1, 1, 2));
                        break;
                    case 6:
                        //13-14: (0-1-1-1-1-2)
                        Columns.Add(new AirCombatColumn(13, 14, 0, 1, 1, 1, 1, 2));
                        break;
                    case 7:
                        //15-16: (1-1-1-1-1-2)
                        Columns.Add(new AirCombatColumn(15, 16, 1, 1, 1, 1, 1, 2));
                        break;
                    case 8:
                        //17-18: (1-1-1-1-2-2)
                        Columns.Add(new AirCombatColumn(17, 18, 1, 1, 1, 1, 2, 2));
                        break;
                    case 9:
                        //19-20: (1-1-1-2-2-2)
                        Columns.Add(new AirCombatColumn(19, 20, 1, 1, 1, 2, 2, 2));
                        break;
                }
            }
            // 21-30: (1-1-2-2-2-2)
            BonusColumn = new AirCombatColumn(-1, -1, 1, 1, 2, 2, 2, 2);
        }

        /// <summary>
        /// Builds the bottom table in the same layout, with the lowest results. Every die index of
        /// its 1-2 column gives 0.
        /// </summary>
        private void LoadBottomTable()
        {
            for (int i = 0; i < 10; i++)
            {
                switch (i)
                {
                    case 0:
                        // 1-2: (0-0-0-0-0-0)
                        Columns.Add(new AirCombatColumn(1, 2, 0, 0, 0, 0, 0, 0));
                        break;
                    case 1:
                        // 3-4: (0-0-0-0-0-1)
                        Columns.Add(new AirCombatColumn(3, 4, 0, 0, 0, 0, 0, 1));
                        break;
                    case 2:
                        // 5-6: (0-0-0-0-0-1)
                        Columns.Add(new AirCombatColumn(5, 6, 0, 0, 0, 0, 0, 1));
                        break;
                    case 3:
                        // 7-8: (0-0-0-0-1-1)
                        Columns.Add(new AirCombatColumn(7, 8, 0, 0, 0, 0, 1, 1));
                        break;
                    case 4:
                        //9-10: (0-0-0-0-1-1)
                        Columns.Add(new AirCombatColumn(9, 10, 0, 0, 0, 0, 1, 1));
                        break;
                    case 5:
                        //11-12: (0-0-0-1-1-1)
                        Columns.Add(new AirCombatColumn(11, 12, 0, 0, 0, 1, 1, 1));
                        break;
                    case 6:
                        //13-14: (0-0-0-1-1-1)
                        Columns.Add(new AirCombatColumn(13, 14, 0, 0, 0, 1, 1, 1));
                        break;
                    case 7:
                        //15-16: (0-0-0-1-1-1)
                        Columns.Add(new AirCombatColumn(15, 16, 0, 0, 0, 1, 1, 1));
                        break;
                    case 8:
                        //17-18: (0-0-1-1-1-1)
                        Columns.Add(new AirCombatColumn(17, 18, 0, 0, 1, 1, 1, 1));
                        break;
                    case 9:
                        //19-20: (0-0-1-1-1-1)
                        Columns.Add(new AirCombatColumn(19, 20, 0, 0, 1, 1, 1, 1));
                        break;
                }
            }
            // 21-30: (0-1-1-1-1-1)
            BonusColumn = new AirCombatColumn(-1, -1, 0, 1, 1, 1, 1, 1);
        }

        #endregion Private Methods

        #region Public Methods
        /// <summary>
        /// Scans the inclusive ranges in order and returns the first match. A count of 0 or below,
        /// or above 20, matches nothing and returns -1.
        /// </summary>
        internal int FindColumnIndex(int aNum)
        {
            int             result      = -1;
            AirCombatColumn col         = null;

            for (int i = 0; i < Columns.Count; i++)
            {
                col = Columns[i];
                if (aNum >= col.From && aNum <= col.To)
                {
                    result              = i;
                    break;
                }
            }
            return result;
        }


        /// <summary>
        /// Logs a blank line and the header, then one text block. The block starts with a DIE row
        /// showing each column's range, followed by six rows labelled 0 to 5 with the cell values
        /// for that die index. The bonus column comes last in every row.
        /// </summary>
        public void LogTable(string aHeader)
        {
            StringBuilder           hLine       = new StringBuilder();
            StringBuilder           line        = null;
            logger.Info("");
            logger.Info(aHeader + " ACT:");

            hLine.AppendLine();
            // The pass with i at -1 builds the header row, and passes 0 to 5 build one row per die
            // index.
            for (int i = -1; i < 6; i++)
            {
                line            = new StringBuilder();
                if (i == -1)
                    line.Append("DIE");
                else
                    line.Append(i + "  ");
                for (int j = 0; j < Columns.Count; j++)
                {
                    AirCombatColumn     col     = Columns[j];
                    if (i == -1)
                        line.Append("  " + col.From.ToString().PadLeft(2) + "-" + col.To.ToString().PadLeft(2));
                    else
                        line.Append("   " + col.Cells[i].Value.ToString().PadLeft(2) + "  ");
                }
                if (i == -1)
                    line.Append("  " + this.BonusColumn.From.ToString().PadLeft(2) + "-" + this.BonusColumn.To.ToString().PadLeft(2));
                else
                    line.Append("  " + BonusColumn.Cells[i].Value.ToString().PadLeft(2) + "  ");
                hLine.Append(line);
                hLine.AppendLine();
            }
            logger.Info(hLine.ToString());
        }

        #endregion Public Methods
    }

    /// <summary>
    /// From and To are the inclusive count range matched by FindColumnIndex. Cells always holds six
    /// results, one per die index.
    /// </summary>
    public class AirCombatColumn
    {
        public int From;
        public int To;
        public List<AirCombatCell> Cells;

        public AirCombatColumn(int aFrom, int aTo,
                               int aDie0, int aDie1, int aDie2, int aDie3, int aDie4, int aDie5)
        {
            From    = aFrom;
            To      = aTo;
            Cells   = new List<AirCombatCell>();
            Cells.Add(new AirCombatCell(aDie0));
            Cells.Add(new AirCombatCell(aDie1));
            Cells.Add(new AirCombatCell(aDie2));
            Cells.Add(new AirCombatCell(aDie3));
            Cells.Add(new AirCombatCell(aDie4));
            Cells.Add(new AirCombatCell(aDie5));
        }

        /// <summary>
        /// Next(6) returns 0 to 5, so each of the six cells is equally likely. For example, index 5
        /// on the top table's 7-8 column returns 2.
        /// </summary>
        public int RollColumnResult(ref Random aRnd)
        {
            int             whichDie        = aRnd.Next(6);

            return Cells[whichDie].Value;
        }

        /// <summary>
        /// Reports the cell count, or "null" when Cells is not set.
        /// </summary>
        public override string ToString()
        {
            string cells = "null";
            if (Cells != null)
                cells = Cells.Count.ToString();
            return "From=" + From + ", To=" + To + ", Cell Cnt=" + cells;
        }
    }

    /// <summary>
    /// Holds one die result from a column.
    /// </summary>
    public class AirCombatCell
    {
        public int Value;

        public AirCombatCell(int aValue)
        {
            Value = aValue;
        }
        public override string ToString()
        {
            return "Value=" + Value;
        }
    }

}
