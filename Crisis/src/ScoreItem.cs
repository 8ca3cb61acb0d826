using NLog;

namespace Crisis
{
    /// <summary>
    /// Picks the live Axis site that scores highest for a purpose (AA, repair or raid target).
    /// The per-site scores come from SiteItem, where -1 means the site is not eligible.
    /// </summary>
    public static class ScoreItem
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public delegate int Scorer(SiteItem aSite, MilUnitList aUnits);

        /// <summary>
        /// The raid type ScoreByRaidRelevance scores for; set before each raid's scoring.
        /// </summary>
        public static RaidItem.RaidType RType { get; set; }

        public static int ScoreByAaRelevance(SiteItem aSite, MilUnitList aUnits)
        {
            return aSite.AaScore();
        }

        public static int ScoreByRepairRelevance(SiteItem aSite, MilUnitList aUnits)
        {
            return aSite.RepairScore();
        }

        public static int ScoreByRaidRelevance(SiteItem aSite, MilUnitList aUnits)
        {
            return aSite.RaidScore(aUnits, aUnits.GetMinBomberType(), RType);
        }

        /// <summary>
        /// For the player's items: tells the player when no site is eligible.
        /// </summary>
        public static SiteItem DoScoring(Scorer aScorer, string aNoneMsg)
        {
            SiteItem si = DoScoring(aScorer, null, aNoneMsg);
            if (si == null)
            {
                ResultBox.Show("Reich Items", aNoneMsg, null);
            }
            return si;
        }

        /// <summary>
        /// Returns the site itself, not a copy, so the caller's changes stay in the game; null
        /// (and aNoneMsg logged) when no site scores 0 or more.
        /// </summary>
        public static SiteItem DoScoring(Scorer aScorer, MilUnitList aUnits, string aNoneMsg)
        {
            SiteItem best = null;
            int bestScore = -1;
            foreach (SiteIndexes si in Utility.Work.Fronts.ToSiteIndexes(true))
            {
                int score = aScorer(si.Site, aUnits);
                if (score > bestScore)
                {
                    best = si.Site;
                    bestScore = score;
                }
            }
            if (best == null)
            {
                logger.Info("DoScoring: " + aNoneMsg);
            }
            return best;
        }
    }
}
