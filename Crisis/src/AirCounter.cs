/*
 * Builds groups of air and tank counters for combat, where each AirCounter records a unit type, a
 * count and a status. Some helpers read a MilUnitList and split each unit type's entry into dead,
 * retreating and alive counters. Others take plain per-grade counts and build alive counters,
 * ordered from the top grade down. MobileStaticGroups and InterceptorDestroyerGroups produce
 * per-grade ptor and dest counts. Every builder adds counters through AddAirGroup, so no counter
 * with a count below one is created.
 */
using System;
using System.Collections.Generic;

using NLog;

namespace Crisis
{
    public class AirCounter
    {
        public enum Status { DEAD, ALIVE, RETREATING, EITHER }
        public MilUnitItem.UnitType Type { get; set; }
        public Status Health   { get; set; }
        public int Count            { get; set; }

        /// <summary>
        /// A default counter has an UNKNOWN type, a zero count and ALIVE status.
        /// </summary>
        public AirCounter()
        {
            Type                    = MilUnitItem.UnitType.UNKNOWN;
            Count                   = 0;
            Health                  = Status.ALIVE;
        }

        public AirCounter(MilUnitItem.UnitType aType, int aCount, Status aHealth)
        {
            Type            = aType;
            Count           = aCount;
            Health          = aHealth;
        }

        /// <summary>
        /// Copies the three properties into a new, separate counter.
        /// </summary>
        public AirCounter(AirCounter aFrom)
        {
            Type            = aFrom.Type;
            Count           = aFrom.Count;
            Health          = aFrom.Health;
        }

        public override string ToString()
        {
            return "Type=" + Type + ", Count=" + Count + ", Health=" + Health;
        }

        /// <summary>
        /// For each type, FindAll selects every matching entry and their CountValue values are
        /// summed, so repeated entries of a type add up. AA entries go to ptorIntCnt. BASTANK,
        /// INTTANK, ADVTANK and MONSTERTANK entries go to destBasCnt, destIntCnt, destAdvCnt and
        /// destJetCnt. The other ptor outputs stay 0.
        /// </summary>
        public static void MobileStaticGroups(MilUnitList aAxisArmies, out int ptorBasCnt, out int ptorIntCnt, out int ptorAdvCnt, out int ptorJetCnt,
                                                                  out int destBasCnt, out int destIntCnt, out int destAdvCnt, out int destJetCnt)
        {
            ptorBasCnt      = 0;
            ptorIntCnt      = 0;
            ptorAdvCnt      = 0;
            ptorJetCnt      = 0;
            destBasCnt      = 0;
            destIntCnt      = 0;
            destAdvCnt      = 0;
            destJetCnt      = 0;

            foreach(MilUnitItem x in aAxisArmies.TheListValue.FindAll(x => x.TypeValue == MilUnitItem.UnitType.AA)) 
            {
                ptorIntCnt  = ptorIntCnt + x.CountValue;
            }
            foreach(MilUnitItem x in aAxisArmies.TheListValue.FindAll(x => x.TypeValue == MilUnitItem.UnitType.BASTANK)) 
            {
                destBasCnt  = destBasCnt + x.CountValue;
            }
            foreach(MilUnitItem x in aAxisArmies.TheListValue.FindAll(x => x.TypeValue == MilUnitItem.UnitType.INTTANK)) 
            {
                destIntCnt  = destIntCnt + x.CountValue;
            }
            foreach(MilUnitItem x in aAxisArmies.TheListValue.FindAll(x => x.TypeValue == MilUnitItem.UnitType.ADVTANK)) 
            {
                destAdvCnt  = destAdvCnt + x.CountValue;
            }
            foreach(MilUnitItem x in aAxisArmies.TheListValue.FindAll(x => x.TypeValue == MilUnitItem.UnitType.MONSTERTANK)) 
            {
                destJetCnt  = destJetCnt + x.CountValue;
            }
        }

        /// <summary>
        /// Splits four grades into ptor and dest counts, taking escorts from the lowest grade
        /// first. For example, 5 escorts with grades 3, 4, 2 and 0 give ptor 3, 2, 0, 0 and dest 0,
        /// 2, 2, 0. Once the escorts run out, every later grade goes wholly to dest. Escorts beyond
        /// the total are dropped.
        /// </summary>
        public static void InterceptorDestroyerGroups(int aEscortCount, int aBasCnt, int aIntCnt, int aAdvCnt, int aJetCnt,
                                                      out int ptorBasCnt, out int ptorIntCnt, out int ptorAdvCnt, out int ptorJetCnt, 
                                                      out int destBasCnt, out int destIntCnt, out int destAdvCnt, out int destJetCnt)
        {
            // All outputs start at 0 because PullEscorts adds to them and its else branch leaves
            // the dest output untouched.
            ptorBasCnt      = 0;
            ptorIntCnt      = 0;
            ptorAdvCnt      = 0;
            ptorJetCnt      = 0;
            destBasCnt      = 0;
            destIntCnt      = 0;
            destAdvCnt      = 0;
            destJetCnt      = 0;
            int remainingEscorts    = aEscortCount;
            PullEscorts(ref remainingEscorts, aBasCnt, ref ptorBasCnt, ref destBasCnt);
            PullEscorts(ref remainingEscorts, aIntCnt, ref ptorIntCnt, ref destIntCnt);
            PullEscorts(ref remainingEscorts, aAdvCnt, ref ptorAdvCnt, ref destAdvCnt);
            PullEscorts(ref remainingEscorts, aJetCnt, ref ptorJetCnt, ref destJetCnt);
        }

        /// <summary>
        /// If the grade has at least as many units as the remaining escorts, those escorts go to
        /// ptor, the rest to dest, and the pool drops to 0. Otherwise the whole grade goes to ptor
        /// and is taken from the pool. For example, grade 4 with 2 escorts left gives ptor 2 and
        /// dest 2.
        /// </summary>
        private static void PullEscorts(ref int remainingEscorts, int aGradeCnt, ref int ptorGradeCnt, ref int  destGradeCnt)
        {
            if (aGradeCnt >= remainingEscorts)
            {
                ptorGradeCnt    = ptorGradeCnt  + remainingEscorts;
                destGradeCnt    = destGradeCnt + (aGradeCnt - remainingEscorts);
                remainingEscorts    = 0;
            }
            else
            {
                ptorGradeCnt    = aGradeCnt;
                remainingEscorts    = remainingEscorts - aGradeCnt;
            }
        }

        /// <summary>
        /// Builds alive counters for one family of unit types and returns them. Dead and retreating
        /// counters go to aDeadGroup. AA selects the tank types, BASBMB selects the bombers, and
        /// any other type selects the fighters. aHighestFirst decides whether the list runs from
        /// the top grade down or from the basic grade up. Both lists keep that order.
        /// </summary>
        public static List<AirCounter> 
            CreateAirGroups(MilUnitList aUnits, MilUnitItem.UnitType aGeneralType,
                            out List<AirCounter> aDeadGroup, bool aHighestFirst)
        {
            List<AirCounter>    rslt            = new List<AirCounter>();
            aDeadGroup                          = new List<AirCounter>();

            if (aGeneralType == MilUnitItem.UnitType.AA)
            {
                if (aHighestFirst)
                {
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.MONSTERTANK);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.ADVTANK);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.INTTANK);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.BASTANK);
                }
                else
                {
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.BASTANK);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.INTTANK);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.ADVTANK);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.MONSTERTANK);                    
                }
            }
            else if (aGeneralType == MilUnitItem.UnitType.BASBMB)
            {
                if (aHighestFirst)
                {
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.JETBMB);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.ADVBMB);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.INTBMB);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.BASBMB);
                }
                else
                {
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.BASBMB);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.INTBMB);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.ADVBMB);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.JETBMB);
                }
            }
            else
            {
                // FIGHTER
                if (aHighestFirst)
                {
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.JETFTR);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.ADVFTR);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.INTFTR);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.BASFTR);
                }
                else
                {
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.BASFTR);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.INTFTR);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.ADVFTR);
                    DeadAliveGroups(rslt, aDeadGroup, aUnits, MilUnitItem.UnitType.JETFTR);
                }
            }
            return rslt;
        }

        /// <summary>
        /// Looks up the entry for one type and adds nothing when the lookup is null. For count 10,
        /// loss 3 and retreat 2, it adds DEAD 3 and then RETREATING 2 to aDeadGroup, and ALIVE 7 to
        /// aAliveGroup.
        /// </summary>
        private static void DeadAliveGroups(
            List<AirCounter> aAliveGroup, List<AirCounter> aDeadGroup,
            MilUnitList aUnits, MilUnitItem.UnitType aType)
        {
            MilUnitItem         unit        = aUnits.GetType(aType);

            if (unit != null)
            {
                // Only Loss is subtracted, so units counted in Retreat also remain in the alive
                // count.
                int             activeCnt   = unit.CountValue - unit.Loss;
                
                if (unit.Loss > 0)
                    AddAirGroup(aDeadGroup, unit.Loss, aType, Status.DEAD);
                if (unit.Retreat > 0)
                    AddAirGroup(aDeadGroup, unit.Retreat, aType, Status.RETREATING);
                if (activeCnt > 0)
                    AddAirGroup(aAliveGroup, activeCnt, aType, Status.ALIVE);
            }
        }

        /// <summary>
        /// Builds fighter counters from plain counts, top grade first: jet, advanced, intermediate,
        /// basic. Grades with a count below one are skipped. aDead is always a new, empty list and
        /// never null.
        /// </summary>
        public static List<AirCounter> 
            CreateGroupByNumbers(int ptorBasCnt, int ptorIntCnt, int ptorAdvCnt, int ptorJetCnt,
                                 out List<AirCounter> aDead)
        {
            List<AirCounter>        rslt            = new List<AirCounter>();
            aDead                                   = new List<AirCounter>();

            AddAirGroup(rslt, ptorJetCnt, MilUnitItem.UnitType.JETFTR, Status.ALIVE);
            AddAirGroup(rslt, ptorAdvCnt, MilUnitItem.UnitType.ADVFTR, Status.ALIVE);
            AddAirGroup(rslt, ptorIntCnt, MilUnitItem.UnitType.INTFTR, Status.ALIVE);
            AddAirGroup(rslt, ptorBasCnt, MilUnitItem.UnitType.BASFTR, Status.ALIVE);

            return rslt;
        }

        /// <summary>
        /// Builds tank counters in the same order, with MONSTERTANK first for the ptorJetCnt value.
        /// Like CreateGroupByNumbers, it always returns an empty aDead list.
        /// </summary>
        public static List<AirCounter>
            CreateTankGroupByNumbers(int ptorBasCnt, int ptorIntCnt, int ptorAdvCnt, int ptorJetCnt,
                                     out List<AirCounter> aDead)
        {
            List<AirCounter>        rslt            = new List<AirCounter>();
            aDead                                   = new List<AirCounter>();

            AddAirGroup(rslt, ptorJetCnt, MilUnitItem.UnitType.MONSTERTANK, Status.ALIVE);
            AddAirGroup(rslt, ptorAdvCnt, MilUnitItem.UnitType.ADVTANK, Status.ALIVE);
            AddAirGroup(rslt, ptorIntCnt, MilUnitItem.UnitType.INTTANK, Status.ALIVE);
            AddAirGroup(rslt, ptorBasCnt, MilUnitItem.UnitType.BASTANK, Status.ALIVE);

            return rslt;
        }

        /// <summary>
        /// Builds the same tank list as CreateTankGroupByNumbers, but without a dead-list output.
        /// </summary>
        public static List<AirCounter>
            CreatePanzerGroupByNumbers(int ptorBasCnt, int ptorIntCnt, int ptorAdvCnt, int ptorJetCnt)
        {
            List<AirCounter>        rslt            = new List<AirCounter>();

            AddAirGroup(rslt, ptorJetCnt, MilUnitItem.UnitType.MONSTERTANK, Status.ALIVE);
            AddAirGroup(rslt, ptorAdvCnt, MilUnitItem.UnitType.ADVTANK, Status.ALIVE);
            AddAirGroup(rslt, ptorIntCnt, MilUnitItem.UnitType.INTTANK, Status.ALIVE);
            AddAirGroup(rslt, ptorBasCnt, MilUnitItem.UnitType.BASTANK, Status.ALIVE);

            return rslt;
        }

        /// <summary>
        /// Adds a counter only when aCount is at least 1, so zero or negative counts leave the list
        /// unchanged. The builders rely on this to leave out empty grades.
        /// </summary>
        public static void AddAirGroup(List<AirCounter> rslt, int aCount, MilUnitItem.UnitType aType, Status aStatus)
        {
            if (aCount >= 1)
                rslt.Add(new AirCounter(aType, aCount, aStatus));
        }
    }
}
