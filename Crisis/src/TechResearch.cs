using System;
using System.Collections.Generic;
using NLog;

namespace Crisis
{
    /// <summary>
    /// The game's research tree: the research items in a fixed order, and the points earned each
    /// turn. Items are kept by index, so [0] Advanced Prop Fighters, [1] Rocket Fighters,
    /// [2] Jet Fighters, [3] Advanced Panzers, [4] Monster Panzers, [5] Panzerfaust,
    /// [6] Extended Influence, [7] Ongoing Commercial Application. Saved with WorkingValues.
    /// </summary>
    [Serializable]
    public class TechResearch
    {
        /// <summary>
        /// An item taken out of play keeps this maximum, which ResearchItem.GetProgressColor shows
        /// red and no game can reach.
        /// </summary>
        public const int UNWORKABLE_POINTS = 100000;
        /// <summary>
        /// Ongoing Commercial Application is where points go when nothing else is wanted; it never
        /// completes.
        /// </summary>
        public const int ONGOING_POINTS = 99999;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public List<ResearchItem> ItemsValue { get; set; }
        public int PointsPerTurnValue { get; set; }

        /// <summary>
        /// For serialization
        /// </summary>
        public TechResearch()
        {
            ItemsValue = new List<ResearchItem>();
        }

        /// <summary>
        /// Builds the tree with the points earned per turn and each technology's cost. With
        /// aIsOngoingChosen false nothing is chosen, so the first turn asks for a direction.
        /// </summary>
        public TechResearch(int aPointsPerTurn, int aAdvAirMax, int aRocketMax, int aJetMax,
            int aAdvPzMax, int aMonsterPzMax, int aFaustMax, int aIncInflMax, bool aIsOngoingChosen)
        {
            PointsPerTurnValue = aPointsPerTurn;
            ItemsValue = new List<ResearchItem>
            {
                new ResearchItem(false, 0, aAdvAirMax, "Faster, better armed piston fighters; allows advanced fighter factories", ResearchItem.ADVAIR_NAME),
                new ResearchItem(false, 0, aRocketMax, "A rocket fighter may be bought each turn", ResearchItem.ROCKET_NAME),
                new ResearchItem(false, 0, aJetMax, "Jet fighters; allows jet fighter factories", ResearchItem.JETAIR_NAME),
                new ResearchItem(false, 0, aAdvPzMax, "Heavier panzers; allows advanced panzer factories", ResearchItem.ADVPZ_NAME),
                new ResearchItem(false, 0, aMonsterPzMax, "The heaviest panzers; allows monster panzer factories", ResearchItem.MONSTERPZ_NAME),
                new ResearchItem(false, 0, aFaustMax, "Hand-held anti-tank rockets for the infantry", ResearchItem.FAUST_NAME),
                new ResearchItem(false, 0, aIncInflMax, "10 more influence every turn", ResearchItem.INCINFL_NAME),
                new ResearchItem(aIsOngoingChosen, 0, ONGOING_POINTS, "Points go to the economy; never completes", ResearchItem.NOTHING_NAME),
            };
        }

        public TechResearch(TechResearch aFrom)
        {
            PointsPerTurnValue = aFrom.PointsPerTurnValue;
            ItemsValue = new List<ResearchItem>();
            foreach (ResearchItem ri in aFrom.ItemsValue)
            {
                ItemsValue.Add(new ResearchItem(ri));
            }
        }

        /// <summary>
        /// Null when no item has that exact name.
        /// </summary>
        public ResearchItem GetResearch(string aName)
        {
            return ItemsValue.Find(x => x.NameValue == aName);
        }

        public bool IsIncInflComplete()
        {
            return ResearchItem.IsResearched(ResearchItem.INCINFL_NAME);
        }

        /// <summary>
        /// Chooses the item by name; false for an unknown or already researched item, which
        /// leaves nothing chosen.
        /// </summary>
        public bool SetCurrentItem(string aName)
        {
            return ResearchItem.SetCurrentItem(ItemsValue, ItemsValue.FindIndex(x => x.NameValue == aName));
        }

        public ResearchItem GetCurrentResearch()
        {
            return ResearchItem.GetCurrentItem(ItemsValue);
        }

        public bool IsSomethingBeingResearched()
        {
            ResearchItem ri = GetCurrentResearch();
            return ri != null && !ri.IsResearched();
        }

        /// <summary>
        /// Takes a technology out of play: it can no longer be completed.
        /// </summary>
        public bool MakeUnworkableResearch(string aName, out string aErr)
        {
            ResearchItem ri = GetResearch(aName);
            if (ri == null)
            {
                aErr = "No research named '" + aName + "'";
                return false;
            }
            aErr = null;
            ri.MaxPointsValue = UNWORKABLE_POINTS;
            ri.IsChosenValue = false;
            return true;
        }

        /// <summary>
        /// Marks the item at aIdx researched, as a free technology.
        /// </summary>
        public bool CompleteResearch(int aIdx, ref string aErr)
        {
            if (aIdx < 0 || aIdx >= ItemsValue.Count)
            {
                aErr = "No research at index " + aIdx;
                return false;
            }
            ItemsValue[aIdx].CurrentPointsValue = ItemsValue[aIdx].MaxPointsValue;
            ItemsValue[aIdx].IsChosenValue = false;
            return true;
        }

        public int DetermineResearchPoints()
        {
            return PointsPerTurnValue;
        }

        /// <summary>
        /// Adds aPoints to the current item and reports it. Returns the points left over when the
        /// item completes (at most 10), otherwise 0 or the negative shortfall.
        /// </summary>
        public int DoResearch(List<ResultLine> aMesgs, int aPoints)
        {
            ResearchItem ri = GetCurrentResearch();
            if (ri == null || ri.IsResearched())
            {
                aMesgs.Add(new ResultLine("Nothing is being researched", ResultBox.CenterState.CENTER));
                return 0;
            }
            int left = ri.AddToResearch(aPoints);
            aMesgs.Add(new ResultLine(ri.NameValue + ": " + aPoints + " points, " + ri.ProgressString(), ResultBox.CenterState.CENTER));
            if (ri.IsResearched())
            {
                aMesgs.Add(new ResultLine(ri.NameValue + " Research completed.", ResultBox.CenterState.CENTER));
            }
            logger.Info("DoResearch: " + ri + ", left=" + left);
            return left;
        }
    }
}
