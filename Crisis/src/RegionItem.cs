/*
 * Describes one region as an id, a front name, an owning side, its SiteList and a PercentOwned
 * figure. It has copy, logging and XML string and file round-tripping in the same pattern as
 * RaidList. Both Set overloads store a new SiteList built from the given one instead of the
 * caller's object. Static range checks classify region ids as external or in Germany.
 * GetAaLevelForRegion reduces the AA levels of the region's sites to one level, and SetOwner
 * pushes the region's owner down to every site.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using NLog;

namespace Crisis
{
    /// <summary>
    /// XmlSerializer reads and writes the public read/write properties IdValue, FrontValue,
    /// OwnerValue, SitesValue and PercentOwned.
    /// </summary>
    [Serializable()]
    public class RegionItem // mId is index to Surroundings. Crosscheck with Region.xml.
    {
        public static string CLASS_NAME = typeof(RegionItem).ToString();
        private static Logger logger = LogManager.GetCurrentClassLogger();


        #region Constructors

        //======================================================================
        // Serialization-friendly Properties
        //======================================================================
        public int IdValue
        {
            set { mId = value; }
            get { return mId; }
        }
        public string FrontValue
        {
            set { mFront = value; }
            get { return mFront; }
        }
        public Utility.Side OwnerValue
        {
            set { mOwner = value; }
            get { return mOwner; }
        }
        public SiteList SitesValue
        {
            // The setter keeps the caller's SiteList object itself, unlike Set, which makes a new
            // one.
            set { mSites = value; }
            get { return mSites; }
        }
        private int mId;
        private string mFront;
        private Utility.Side mOwner;
        private SiteList mSites;
        /// <summary>
        /// Reset and the four-argument Set put this at 100. The copy Set carries over the source's
        /// value.
        /// </summary>
        public int PercentOwned { get; set; }

        // constructors
        public RegionItem()
        {
            Reset();
        }

        public RegionItem(int aId, string aFront, Utility.Side aOwner,
                SiteList aSites)
        {
            Set(aId, aFront, aOwner, aSites);
        }

        public RegionItem(RegionItem aItem)
        {
            Set(aItem);
        }

        /// <summary>
        /// Id -1 is a region id that IsExternalRegion reports as external.
        /// </summary>
        public void Reset()
        {
            mId = -1;
            mFront = "";
            mOwner = Utility.Side.UNKNOWN;
            mSites = new SiteList();
            PercentOwned = 100;
        }

        public void Set(int aId, string aFront, Utility.Side aOwner,
                SiteList aSites)
        {
            mId = aId;
            mFront = aFront;
            mOwner = aOwner;
            // Builds a new SiteList from aSites, so the region does not hold the caller's list
            // object.
            mSites = new SiteList(aSites);
            PercentOwned = 100;
        }

        public void Set(RegionItem aFrom)
        {
            mId = aFrom.mId;
            mFront = aFrom.mFront;
            mOwner = aFrom.mOwner;
            mSites = new SiteList(aFrom.mSites);
            PercentOwned = aFrom.PercentOwned;
        }

        #endregion Constructors

        #region Class-specific Methods


        public static string ToStringP(RegionItem aValue)
        {
            if (aValue == null)
            {
                return "null";
            }

            return aValue.ToString();
        }

        /// <summary>
        /// Front and PercentOwned are left out of this summary.
        /// </summary>
        public override string ToString()
        {
            return "mId=" + mId
                + ", mOwner= " + mOwner
                + ", mSites= " + ((mSites == null) ? "null" : "(Cnt=" + mSites.GetCount() + ")");
        }

        public void Logit(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
        }

        public string LogitDetailToString(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            // Returns an empty string without building anything when the logger would not output
            // this level.
            if (IdLibrary.WithinLoggerLevel(logger, aLevel) == false)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            // MINIMUM gives just the ToString line and no sites.
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                sb.Append(aIndent + aHeader + " " + ToString());
                return sb.ToString();
            }

            sb.AppendLine(aIndent + aHeader + " " + "RegionItem"
                                    + " (" + aDepth + "):");

            sb.AppendLine(aIndent + "    mId=" + mId);
            sb.AppendLine(aIndent + "    mOwner='" + mOwner.ToString() + "'");
            sb.AppendLine();

            // A null or empty site list collapses to one line.
            if (mSites == null || mSites.GetCount() < 1)
            {
                sb.Append(aIndent + "    mSites is null or empty");
            }
            else
            {
                sb.AppendLine(aIndent + "    mSites" +
                    " (Count=" + mSites.GetCount() + "):");
                for (int idx = 0; idx < mSites.GetCount(); idx++)
                {
                    string s;
                    // Each site logs one level shallower than the region, except MAX, which stays
                    // MAX: FULL becomes MODERATE and MODERATE becomes MINIMUM. Any other depth
                    // writes "unknown" for each site.
                    switch (aDepth)
                    {
                        case IdLibrary.LogDocDepth.MAX:
                            s = mSites[idx].LogitDetailToString(aLevel,
                                aIndent + "    ", "[" + idx + "]:", aDepth);
                            break;

                        case IdLibrary.LogDocDepth.FULL:
                            s = mSites[idx].LogitDetailToString(aLevel,
                                aIndent + "    ", "[" + idx + "]:",
                                IdLibrary.LogDocDepth.MODERATE);
                            break;

                        case IdLibrary.LogDocDepth.MODERATE:
                            s = mSites[idx].LogitDetailToString(aLevel,
                                aIndent + "    ", "[" + idx + "]:",
                                IdLibrary.LogDocDepth.MINIMUM);
                            break;

                        default:
                            s = "unknown";
                            break;
                    }
                    sb.AppendLine(s);
                }
            }
            sb.AppendLine(aIndent + "    End of RegionItem");
            return sb.ToString();
        }

        /// <summary>
        /// Serializer failures are logged and rethrown wrapped with the message "ToXML".
        /// </summary>
        public string ToXML()
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(RegionItem));
                using (StringWriter writer = new IdLibrary.Utf8StringWriter())
                {
                    xmlSerializer.Serialize(writer, this);
                    return writer.ToString();
                }
            }
            catch (Exception ex)
            {
                logger.Error("ToXML: Exception '" + ex + "'");
                throw new Exception("ToXML", ex);
            }
        }

        /// <summary>
        /// Does not change this instance. Returns a new RegionItem, or null for a null or empty
        /// string.
        /// </summary>
        public RegionItem FromXML(string xml)
        {
            RegionItem theRegion = null;
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(RegionItem));
                    theRegion = (RegionItem)xmlSerializer.Deserialize(new StringReader(xml));
                }
                catch (Exception ex)
                {
                    logger.Error("FromXML: Got exception '" + ex + "'");
                    throw new Exception("FromXML", ex);
                }
            }
            return theRegion;
        }

        /// <summary>
        /// Replaces any existing file. Any exception is logged at Info and turns into false.
        /// </summary>
        public bool WriteFile(string fileName)
        {
            try
            {
                StreamWriter writer = new StreamWriter(fileName);
                writer.Write(ToXML());
                writer.Close();
            }
            catch (Exception ex)
            {
                logger.Info("WriteFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces this region's contents through Set. An empty file makes FromXML return null,
        /// which Set cannot read, so the result is false.
        /// </summary>
        public bool ReadFile(string fileName)
        {
            try
            {
                StreamReader reader = new StreamReader(fileName);
                string xml = reader.ReadToEnd();
                reader.Close();
                Set(FromXML(xml));
            }
            catch (Exception ex)
            {
                logger.Info("ReadFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }


        #endregion Class-specific Behavior
        #region Class-specific boilerplate

        /// <summary>
        /// Builds sample 1, copies it with id 2, logs both, then writes item2 to testRegion.xml and
        /// reads it back into item1.
        /// </summary>
        public static bool Tester()
        {
            string FILENAME = "testRegion.xml";
            logger.Info("");

            logger.Info("Tester:1:");
            RegionItem item1;
            RegionItem item2;
            RegionItem item3;
            try
            {
                item1 = new RegionItem();
                item2 = BuildSample(1);
                // The copy gets its own SiteList, and changing its id leaves item2 at id 1.
                item3 = new RegionItem(item2);
                item3.IdValue = 2;
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Constructor test got ex: " + ex);
                return false;
            }

            try
            {
                logger.Info("Tester: ToStringP(fi2)=[" + ToStringP(item2) + "]");
                logger.Info("");
                item2.Logit(LogLevel.Info, "",
                    "Tester: Logit without indent:", IdLibrary.LogDocDepth.MAX);

                item3.Logit(LogLevel.Info, "   ",
                    "Tester: Logit with indent:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Logit test got ex: " + ex);
                return false;
            }

            try
            {
                logger.Info("");
                if (item2.WriteFile(FILENAME) == false)
                {
                    logger.Info("Tester: WriteFile(" + FILENAME + ") failed, returning false");
                    return false;
                }

                if (item1.ReadFile(FILENAME) == false)
                {
                    logger.Info("Tester: Read " + FILENAME + " failed, returning false");
                    return false;
                }
                item1.Logit(LogLevel.Info, "",
                    "Tester: Read " + FILENAME + ":",
                    IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Read/Write test got ex: " + ex);
                return false;
            }
            logger.Info("Tester: tests completed successfully");

            return true;
        }

        /// <summary>
        /// Values 1 to 3 give a region whose id equals the value, with owner UNKNOWN, WESTALLY or
        /// EASTALLY respectively and sites from SiteList.BuildSample of the same value. Any other
        /// value gives the default region from Reset.
        /// </summary>
        public static RegionItem BuildSample(int aValue)
        {
            logger.Info("BuildSample: aValue='" + aValue + "'");
            RegionItem item;
            int id;
            string front;
            Utility.Side owner;
            SiteList sites;

            if (aValue == 1)
            {
                id = 1;
                front = "front";
                owner = Utility.Side.UNKNOWN;
                // The sample list is wrapped in another SiteList, and the constructor's Set copies
                // it once more.
                sites = new SiteList(SiteList.BuildSample(aValue));
                item = new RegionItem(id, front, owner, sites);
            }
            else if (aValue == 2)
            {
                id = 2;
                front = "front";
                owner = Utility.Side.WESTALLY;
                sites = new SiteList(SiteList.BuildSample(aValue));
                item = new RegionItem(id, front, owner, sites);
            }
            else if (aValue == 3)
            {
                id = 3;
                front = "front";
                owner = Utility.Side.EASTALLY;
                sites = new SiteList(SiteList.BuildSample(aValue));
                item = new RegionItem(id, front, owner, sites);
            }
            else
            {
                item = new RegionItem();
            }
            return item;
        }

        /// <summary>
        /// The boundaries are inclusive: -1 and 46 return true, 47 returns false, 205 and 206
        /// return true, and 207 returns false.
        /// </summary>
        public static bool IsExternalRegion(int aRegionId)
        {
            // true for ID up to 46 or in range (205..206)
            return (aRegionId <= 46 ||
                aRegionId >= 205 && aRegionId <= 206);
        }
        /// <summary>
        /// Sets the id to 2 and always returns true.
        /// </summary>
        public bool UpdateSample()
        {
            logger.Info("UpdateSample:1: mId = 2");
            this.mId = 2;
            return true;
        }

        // Be sure to order AaCnts in order HEAVY, MEDIUM, LIGHT, NONE
        // This is same code as found in RollTheDice2. Both functions are used.
        public AirCombatTables.AaType GetAaLevelForRegion()
        {
            // Scores HEAVY 3, MEDIUM 2, LIGHT 1 and anything else 0, summed over all sites. For
            // example HEAVY, LIGHT, NONE gives 4 for AaCntToType, and two LIGHT sites score the
            // same as one MEDIUM.
            int score = 0;
            foreach (SiteItem site in this.SitesValue)
            {
                if (site.AALevel == AirCombatTables.AaType.HEAVY)
                {
                    score += 3;
                }
                else if (site.AALevel == AirCombatTables.AaType.MEDIUM)
                {
                    score += 2;
                }
                else if (site.AALevel == AirCombatTables.AaType.LIGHT)
                {
                    score += 1;
                }
            }
            return AirCombatTables.AaCntToType(score);
        }

        /// <summary>
        /// Null when the site list is null or empty; otherwise the site at index 0.
        /// </summary>
        public SiteItem GetFirstSite()
        {
            if (SitesValue == null || SitesValue.GetCount() < 1)
            {
                return null;
            }
            return SitesValue[0];
        }

        /// <summary>
        /// Applies the static range check to this region's id.
        /// </summary>
        public bool IsInGermany()
        {
            return IsInGermany(mId);
        }

        /// <summary>
        /// Both ends count: 53 returns false, 54 and 61 return true, and 62 returns false.
        /// </summary>
        public static bool IsInGermany(int aRegionId)
        {
            // true for ID in range (54..61)
            return (aRegionId >= 54 && aRegionId <= 61);
        }
        /// <summary>
        /// Sets the region's owner and then gives every site that same side. Setting OwnerValue
        /// alone would leave the sites' owners as they were.
        /// </summary>
        public void SetOwner(Utility.Side aSide)
        {
            OwnerValue = aSide;
            foreach (SiteItem site in SitesValue)
            {
                site.OwnerValue = OwnerValue;
            }
        }
        #endregion Class-specific boilerplate
    }
}
