/*
 * Tracks one side's per-turn allowances and its list of usable item names. StartTurn rebuilds both
 * from research state, and LoadReichPbs reports the first four items to a callback supplied by the
 * caller. The bitmaps are skipped by XML serialization, so after loading they stay null until
 * LoadImages supplies them again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace Crisis
{
    public class ReichData
    {
        public const string NO_ITEM = "none";
        public const string AA_ITEM = "aaItem";
        public const string REPAIR_ITEM = "repairItem";
        public int mRocketFtrLeft;
        public int mAALeft;
        /// <summary>
        /// Holds one entry per usable item and counts duplicates separately, so two AA entries mean
        /// two uses.
        /// </summary>
        public List<string> mItems;
        [XmlIgnore]
        public Bitmap mAAImage;
        [XmlIgnore]
        public Bitmap mWrenchImage;

        /// <summary>
        /// For serialization
        /// </summary>
        public ReichData()
        {
            mAALeft = 0;
            mRocketFtrLeft = 0;
            mItems = new List<string>();
            mAAImage = null;
            mWrenchImage = null;
        }

        /// <summary>
        /// Copies the counts and gives the copy its own item list, so later changes to one list do
        /// not affect the other. The bitmaps are shared references, not copies.
        /// </summary>
        public ReichData(ReichData aData)
        {
            mAALeft = aData.mAALeft;
            mRocketFtrLeft = aData.mRocketFtrLeft;
            mItems = new List<string>();
            foreach (string item in aData.mItems)
            {
                mItems.Add(item);
            }

            mAAImage = aData.mAAImage;
            mWrenchImage = aData.mWrenchImage;
        }

        public void LoadImages(Bitmap aAAImage, Bitmap aWrenchImage)
        {
            mAAImage = aAAImage;
            mWrenchImage = aWrenchImage;
        }

        public void StartTurn(Action<int, string> aSetPictureRBox)
        {
            // The rocket fighter allowance is 1 only when the research entry exists and is
            // researched. A missing entry counts as not researched.
            mAALeft = 1;
            ResearchItem rocketFighters = Utility.Work.Research.GetResearch("Rocket Fighters");
            if (rocketFighters != null && rocketFighters.IsResearched())
            {
                mRocketFtrLeft = 1;
            }
            else
            {
                mRocketFtrLeft = 0;
            }

            // The list is rebuilt before LoadReichPbs so the callback sees the fresh AA and repair
            // items.
            mItems.Clear();
            mItems.Add(ReichData.AA_ITEM);
            mItems.Add(ReichData.REPAIR_ITEM);
            LoadReichPbs(aSetPictureRBox);
        }

        public void LoadReichPbs(Action<int, string> aSetPictureRBox)
        {
            // Always makes exactly four calls. With the two start-of-turn items, slots 0 and 1 get
            // AA and repair, and slots 2 and 3 get null. Items past the fourth are never reported.
            for (int i = 0; i < 4; i++)
            {
                string item = null;
                if (i < mItems.Count)
                {
                    item = mItems[i];
                }

                aSetPictureRBox(i, item);
            }
        }

        public void BuyAA()
        {
            mAALeft--;
            // Adds one more AA entry, so IsAddAAAvailable stays true until that entry is removed.
            mItems.Add(ReichData.AA_ITEM);
        }

        public void BuyRocketFtr()
        {
            mRocketFtrLeft--;
            Utility.Work.AxisPlanes.AddToStock(new MilUnitItem(MilUnitItem.UnitType.JETFTR, 1));
        }

        public bool IsAddAAAvailable()
        {
            // Find returns null when nothing matches, so this is true only while at least one AA
            // entry remains.
            return mItems.Find(x => x == ReichData.AA_ITEM) != null;
        }

        public bool IsRepairAvailable()
        {
            return mItems.Find(x => x == ReichData.REPAIR_ITEM) != null;
        }

        public void RemoveItem(string aName)
        {
            // List.Remove drops only the first matching entry and does nothing when none matches.
            mItems.Remove(aName);
        }
    }
}
