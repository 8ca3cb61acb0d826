/*
 * Holds the start and end turns of a game along with three fixed start constants, and a Kvp pair
 * that tallies hits for one unit type.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using NLog;

namespace Crisis
{
    public class ParmsItem
    {
        public const int START_WESTERN = 71;
        public const int START_SOUTHERN = 206;
        public const int START_EASTERN = 41;
        public DateTime StartTurn { get; set; }
        public DateTime EndTurn { get; set; }

        public ParmsItem()
        {
            StartTurn = new DateTime(1943, 12, 1);
            int add = Utility.rnd.Next(3);
            // Utility.rnd.Next(3) gives 0 to 2, so the end month is 7, 8 or 9 and varies per
            // instance.
            EndTurn = new DateTime(1945, 7 + add, 1);
        }
    }

    public class Kvp
    {
        public MilUnitItem.UnitType Type;
        public int Hits;

        public Kvp()
        {
            Type = MilUnitItem.UnitType.UNKNOWN;
            Hits = 0;
        }

        public Kvp(MilUnitItem.UnitType aType, int aHits)
        {
            Type = aType;
            Hits = aHits;
        }

        public override string ToString()
        {
            return "Type='" + Type + "', Hits=" + Hits;
        }

        /// <summary>
        /// Adds to Hits in place; IncHitResults uses it to merge repeated tallies of a type.
        /// </summary>
        public void Inc(int aHits)
        {
            Hits += aHits;
        }
    }
}
