/*
 * Models one air raid against a target site: its ids, size, type and bomb damage, the allied and
 * axis plane lists, and four per-class axis fighter counts that are kept out of XML. Instances are
 * built empty through Reset, from explicit values, or as copies, and the constructors and both Set
 * overloads create new MilUnitList objects instead of keeping the caller's references. The raid
 * can be written to and read back from an XML file, where ReadFile deserializes into a fresh
 * object and copies it over this one through Set. RaidResults runs one combat round: it splits the
 * planes into four groups, lets the axis groups fire, then the allied groups, then AA on the
 * bombers that are left, and finally spreads each side's hits over the other side's groups.
 * Logging helpers render the raid at several depths, and Tester uses BuildSample to exercise
 * construction, logging and the file round trip.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using NLog;

namespace Crisis
{
    /// <summary>
    /// XmlSerializer writes the public read/write properties, so the private backing fields reach
    /// XML only through their ...Value properties.
    /// </summary>
    [Serializable]
    public class RaidItem
    {
        /// <summary>
        /// Holds the namespace-qualified type name, Crisis.RaidItem, as returned by Type.ToString.
        /// </summary>
        public static string CLASS_NAME = typeof(RaidItem).ToString();
        /// <summary>
        /// Shared by all instances; LogitDetailToString checks this logger's enabled level before
        /// it builds any text.
        /// </summary>
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger(); 

        // RaidItem main fields
        public enum RaidSize
        {
            SMALL = 0, MEDIUM = 1, LARGE = 2
        }

        /// <summary>
        /// Values run 0 to 4 in declaration order; DAYLIGHT is what Reset and the five-argument
        /// constructor assign, and RaidResults passes the type to LowFuelTypes for the escorts.
        /// </summary>
        public enum RaidType
        {
            DAYLIGHT = 0,
            NIGHT,
            ITALY,
            REV,
            GROUND_ATTACK
        }

        /// <summary>
        /// Reset sets this field and mTargetSiteId to -1; the combat methods pass the target id
        /// unchanged to SiteItem.GetSiteFromId, and RaidResults handles a null site.
        /// </summary>
        private int mRaidId;
        public int RaidIdValue
        {
            get
            {
                return mRaidId;
            }
            set
            {
                mRaidId = value;
            }
        }

        private int mTargetSiteId;
        public int TargetSiteIdValue
        {
            get
            {
                return mTargetSiteId;
            }
            set
            {
                mTargetSiteId = value;
            }
        }

        private RaidItem.RaidSize mRaidSize;
        public RaidItem.RaidSize RaidSizeValue
        {
            get
            {
                return mRaidSize;
            }
            set
            {
                mRaidSize = value;
            }
        }

        /// <summary>
        /// The setter stores the given reference as it is, unlike the constructors and Set, which
        /// build new lists; RaidResults hands this list itself, not a copy, to the grouping step.
        /// </summary>
        private MilUnitList mAlliedPlanes;
        public MilUnitList AlliedPlanesValue
        {
            get
            {
                return mAlliedPlanes;
            }
            set
            {
                mAlliedPlanes = value;
            }
        }

        /// <summary>
        /// RaidResults passes this list itself into the grouping step and calls Reset on it right
        /// after.
        /// </summary>
        private MilUnitList mAxisPlanes;
        public MilUnitList AxisPlanesValue
        {
            get
            {
                return mAxisPlanes;
            }
            set
            {
                mAxisPlanes = value;
            }
        }

        /// <summary>
        /// These four counts are left out of XML, so ToXML omits them, and ReadFile, which copies
        /// from a freshly deserialized object, sets them back to 0. IsFighterOpposed sums them; for
        /// example, counts 1, 2, 0 and 1 give an axis total of 4.
        /// </summary>
        [XmlIgnore]
        public int AxisBasCnt { get; set; }
        [XmlIgnore]
        public int AxisIntCnt { get; set; }
        [XmlIgnore]
        public int AxisAdvCnt { get; set; }
        [XmlIgnore]
        public int AxisJetCnt { get; set; }

        // Resulting damage for the Target Site
        public int BombDamage { get; set; }

        // Daylight, Night, Italy
        public RaidItem.RaidType RType { get; set; }
        #region Constructors

        /// <summary>
        /// Every field gets its Reset value, including new empty plane lists, so the object can
        /// serve XmlSerializer and can be the target of ReadFile.
        /// </summary>
        public RaidItem()
        {
            Reset();
        }

        /// <summary>
        /// Goes through Set with DAYLIGHT and zero bomb damage; this Set overload does not touch
        /// the four axis counts, so they keep their default of 0.
        /// </summary>
        public RaidItem(int aRaidId, int aTargetSiteId, RaidItem.RaidSize aRaidSize, MilUnitList aAlliedPlanes, MilUnitList aAxisPlanes)
        {
            Set(aRaidId, aTargetSiteId, aRaidSize, aAlliedPlanes, aAxisPlanes,
                RaidItem.RaidType.DAYLIGHT, 0);
        }

        /// <summary>
        /// Copies every field of aItem, including the axis counts that are left out of XML, through
        /// Set(RaidItem).
        /// </summary>
        public RaidItem(RaidItem aItem)
        {
            Set(aItem);
        }

        /// <summary>
        /// Any lists held before are replaced by new empty ones, not cleared in place, so other
        /// holders of the old lists keep their contents.
        /// </summary>
        public void Reset()
        {
            mRaidId = -1;
            mTargetSiteId = -1;
            mRaidSize = RaidItem.RaidSize.SMALL;
            mAlliedPlanes = new MilUnitList();
            mAxisPlanes = new MilUnitList();
            BombDamage = 0;
            AxisBasCnt = AxisIntCnt = AxisAdvCnt = AxisJetCnt = 0;
            RType = RaidType.DAYLIGHT;
        }
        #endregion

        #region Set and To Methods

        /// <summary>
        /// Unlike Set(RaidItem), this overload leaves the four axis counts as they are, so an
        /// object reused through it keeps its old counts.
        /// </summary>
        public void Set(int aRaidId, int aTargetSiteId, RaidItem.RaidSize aRaidSize, 
            MilUnitList aAlliedPlanes, MilUnitList aAxisPlanes, RaidType aRType, int aBombDamage = 0)
        {
            mRaidId = aRaidId;
            mTargetSiteId = aTargetSiteId;
            mRaidSize = aRaidSize;
            mAlliedPlanes = new MilUnitList(aAlliedPlanes);
            mAxisPlanes = new MilUnitList(aAxisPlanes);
            BombDamage = aBombDamage;
            RType = aRType;
        }

        /// <summary>
        /// The first line reads aFrom before any field is assigned, so a null aFrom throws without
        /// changing this object; ReadFile depends on that.
        /// </summary>
        public void Set(RaidItem aFrom)
        {
            mRaidId = aFrom.mRaidId;
            mTargetSiteId = aFrom.mTargetSiteId;
            mRaidSize = aFrom.mRaidSize;
            mAlliedPlanes = new MilUnitList(aFrom.mAlliedPlanes);
            mAxisPlanes = new MilUnitList(aFrom.mAxisPlanes);
            BombDamage = aFrom.BombDamage;
            RType = aFrom.RType;
            AxisBasCnt = aFrom.AxisBasCnt;
            AxisIntCnt = aFrom.AxisIntCnt;
            AxisAdvCnt = aFrom.AxisAdvCnt;
            AxisJetCnt = aFrom.AxisJetCnt;
        }

        /// <summary>
        /// Null-tolerant wrapper, so callers can log a raid that may be missing without checking
        /// first.
        /// </summary>
        public static string ToStringP(RaidItem aValue)
        {
            return aValue == null ? "null" : aValue.ToString();
        }

        /// <summary>
        /// Compact one-line form used by the MINIMUM log depth; the plane lists show only as counts
        /// from GetCount.
        /// </summary>
        public override String ToString()
        {
            return "mRaidId=" + mRaidId + ", mTargetSiteId=" + mTargetSiteId + ", mRaidSize=" + mRaidSize + ", mAlliedPlanes= " +
                (mAlliedPlanes == null ? "null" : "(Cnt=" + mAlliedPlanes.GetCount() + ")") + ", mAxisPlanes= " + 
                (mAxisPlanes == null ? "null" : "(Cnt=" + mAxisPlanes.GetCount() + "), BDamage=" + BombDamage + ", RType=" + RType);
        }
        #endregion

        /// <summary>
        /// Builds the text first and hands it to NLog; when the level is disabled, the builder
        /// returns an empty string without formatting anything.
        /// </summary>
        public void Logit(LogLevel aLevel, String aIndent, String aHeader, IdLibrary.LogDocDepth aDepth)
        {
            logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
        }

        /// <summary>
        /// MINIMUM yields one line from ToString. Any other depth gives a header, the scalar
        /// fields, then each plane list entry by entry, with each plane logged one depth lower than
        /// the raid: MAX stays MAX, FULL becomes MODERATE and MODERATE becomes MINIMUM, while any
        /// other depth writes unknown for each plane.
        /// </summary>
        public String LogitDetailToString(LogLevel aLevel, String aIndent, String aHeader, IdLibrary.LogDocDepth aDepth)
        {
            String v;

            // Skips all formatting when the logger would drop the message anyway.
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                sb.Append(aIndent + aHeader + " " + ToString());
                return sb.ToString();
            }

            // else put on multiple lines
            sb.AppendLine(aIndent + aHeader + " RaidItem (" + aDepth + "):");

            sb.AppendLine(aIndent + "    mRaidId=" + mRaidId + ", mTargetSiteId=" + mTargetSiteId + ", mRaidSize=" + 
                mRaidSize + ", RType=" + RType);

            sb.AppendLine();

            // The empty case uses Append, so the AppendLine that follows ends this line rather
            // than adding a blank one as it does after a filled list.
            if (mAlliedPlanes == null || mAlliedPlanes.GetCount() < 1)
            {
                sb.Append(aIndent + "    mAlliedPlanes is null or empty");
            }
            else
            {
                sb.AppendLine(aIndent + "    mAlliedPlanes (Count=" + mAlliedPlanes.GetCount() + "):");
                for (int i = 0; i < mAlliedPlanes.GetCount(); i++)
                {
                    // Example: with aDepth FULL, plane [0] is written with aIndent plus four
                    // spaces, the header "[0]:" and depth MODERATE.
                    switch (aDepth)
                    {
                        case IdLibrary.LogDocDepth.MAX:
                            v = mAlliedPlanes[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", aDepth);
                            break;
                        case IdLibrary.LogDocDepth.FULL:
                            v = mAlliedPlanes[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", IdLibrary.LogDocDepth.MODERATE);
                            break;
                        case IdLibrary.LogDocDepth.MODERATE:
                            v = mAlliedPlanes[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", IdLibrary.LogDocDepth.MINIMUM);
                            break;
                        default:
                            v = "unknown";
                            break;
                    }
                    sb.AppendLine(v);
                }
            }

            sb.AppendLine();

            // Same layout and depth step-down as the allied list above.
            if (mAxisPlanes == null || mAxisPlanes.GetCount() < 1)
            {
                sb.Append(aIndent + "    mAxisPlanes is null or empty");
            }
            else
            {
                sb.AppendLine(aIndent + "    mAxisPlanes (Count=" + mAxisPlanes.GetCount() + "):");
                for (int i = 0; i < mAxisPlanes.GetCount(); i++)
                {
                    switch (aDepth)
                    {
                        case IdLibrary.LogDocDepth.MAX:
                            v = mAxisPlanes[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", aDepth);
                            break;
                        case IdLibrary.LogDocDepth.FULL:
                            v = mAxisPlanes[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", IdLibrary.LogDocDepth.MODERATE);
                            break;
                        case IdLibrary.LogDocDepth.MODERATE:
                            v = mAxisPlanes[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", IdLibrary.LogDocDepth.MINIMUM);
                            break;
                        default:
                            v = "unknown";
                            break;
                    }
                    sb.AppendLine(v);
                }
            }

            sb.AppendLine(aIndent + "    End of RaidItem");

            return sb.ToString();
        }

        #region XmlSerialization

        // Serialize this RaidItem to XML, returned as a String.
        public string ToXML()
        {
            // Failures are logged and rethrown wrapped in an Exception with message ToXML, so
            // callers find the original error as its InnerException.
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(RaidItem));

                using (StringWriter textWriter = new IdLibrary.Utf8StringWriter())
                {
                    // The axis counts marked XmlIgnore are not written, so they never survive a
                    // round trip.
                    s.Serialize(textWriter, this);
                    return textWriter.ToString();
                }
            }
            catch (Exception ex)
            {
                logger.Error("ToXML: Exception '" + ex + "'");
                throw new Exception("ToXML", ex);
            }
        }

        /// <summary>
        /// Return the combat points of the allied planes.
        /// </summary>
        /// <returns></returns>
        public int GetCombatPoints()
        {
            // Delegates to the allied list's oldGetCombatPoints; the axis planes add nothing.
            return mAlliedPlanes.oldGetCombatPoints();
        }

        /// <summary>
        /// Returns a new RaidItem and leaves this instance untouched; null or empty input returns
        /// null without creating a serializer.
        /// </summary>
        public RaidItem FromXML(string xml)
        {
            RaidItem se = null;

            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer s = new XmlSerializer(typeof(RaidItem));
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // DTD processing is prohibited and no resolver is set, so the reader neither
                    // processes document type definitions nor fetches external resources.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                    {
                        se = (RaidItem)s.Deserialize(reader);
                    }
                }
                catch (Exception ex)
                {
                    // Any parse or type error is logged and rethrown wrapped, with the original as
                    // InnerException.
                    logger.Error("FromXML: Got exception '" + ex + "'");
                    throw new Exception("FromXML", ex);
                }
            }
            return se;
        }

        // If an exception occurs return false
        public bool WriteFile(string fileName)
        {
            try
            {
                // StreamWriter with a path creates or overwrites the file. ToXML runs inside the
                // try, so a serialization failure, like an I/O failure, is logged at Info level
                // and becomes false.
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    writer.Write(ToXML());
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Info("WriteFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }
        // If an exception occurs return false and there are no side-effects
        // on the existing state of the RaidItem.
        public bool ReadFile(string fileName)
        {
            try
            {
                // An empty file makes FromXML return null; Set then throws on its first read of
                // aFrom before assigning anything, so the catch returns false with this object
                // unchanged.
                using (StreamReader reader = new StreamReader(fileName))
                {
                    String xml = reader.ReadToEnd();
                    reader.Close();
                    // A successful read also sets the four axis counts to 0, because the
                    // deserialized copy never had them.
                    this.Set(FromXML(xml));
                }
            }
            catch (Exception ex)
            {
                logger.Info("ReadFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }
        #endregion

        #region Tester
        // Return true if all tests were successful; false otherwise. Logs the results
        // of individual tests.
        public static bool Tester()
        {
            // A relative name, so the test file goes to the process's current directory and is
            // overwritten on each run.
            String fileName = "testRaid.xml";
            logger.Info("");
            logger.Info("Tester:1:");

            RaidItem ri1, ri2, ri3;
            try
            {
                ri1 = new RaidItem();
                ri2 = BuildSample(1);
                // ri3 copies ri2 and then gets its own id, so the logged output shows the copy as
                // a separate object.
                ri3 = new RaidItem(ri2);
                ri3.RaidIdValue = 2;
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Constructor test got ex: " + ex);
                return false;
            }
            try
            {
                logger.Info("Tester: ToStringP(fi2)=[" + ToStringP(ri2) + "]");
                logger.Info("");
                // Exercises both layouts: MAX with nested plane detail, and MINIMUM as a single
                // ToString line.
                ri2.Logit(LogLevel.Info, "", "Tester: Logit without indent:", IdLibrary.LogDocDepth.MAX);
                ri3.Logit(LogLevel.Info, "   ", "Tester: Logit with indent:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Logit test got ex: " + ex);
                return false;
            }
            try
            {
                logger.Info("");

                if (!ri2.WriteFile(fileName))
                {
                    logger.Info("Tester: WriteFile(" + fileName + ") failed, returning false");
                    return false;
                }

                // Reads back into the empty ri1, so the logged result shows what survived the XML
                // round trip.
                if (!ri1.ReadFile(fileName))
                {
                    logger.Info("Tester: Read " + fileName + " failed, returning false");
                    return false;
                }

                ri1.Logit(LogLevel.Info, "", "Tester: Read " + fileName + ":", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Read/Write test got ex: " + ex);
                return false;
            }

            logger.Info("Tester: tests completed successfully");
            return true;
        }
        #endregion

        #region UnitTest Methods
        /// <summary>
        /// Values 1, 2 and 3 give raids whose id and target id equal aValue, with sizes SMALL,
        /// MEDIUM and LARGE and both plane lists built from MilUnitList.BuildSample(aValue); any
        /// other value gives an empty raid with ids of -1.
        /// </summary>
        public static RaidItem BuildSample(int aValue)
        {
            logger.Info("BuildSample: aValue='" + aValue + "'");
            RaidItem sample = null;
            if (aValue == 1)
            {
                int raidId = 1;
                int targetSiteId = 1;
                RaidItem.RaidSize raidSize = RaidItem.RaidSize.SMALL;
                MilUnitList al = new MilUnitList(MilUnitList.BuildSample(aValue));
                MilUnitList ax = new MilUnitList(MilUnitList.BuildSample(aValue));
                sample = new RaidItem(raidId, targetSiteId, raidSize, al, ax);
            }
            else if (aValue == 2)
            {
                int raidId = 2;
                int targetSiteId = 2;
                RaidItem.RaidSize raidSize = RaidItem.RaidSize.MEDIUM;
                MilUnitList al = new MilUnitList(MilUnitList.BuildSample(aValue));
                MilUnitList ax = new MilUnitList(MilUnitList.BuildSample(aValue));
                sample = new RaidItem(raidId, targetSiteId, raidSize, al, ax);
            }
            else if (aValue == 3)
            {
                int raidId = 3;
                int targetSiteId = 3;
                RaidItem.RaidSize raidSize = RaidItem.RaidSize.LARGE;
                MilUnitList al = new MilUnitList(MilUnitList.BuildSample(aValue));
                MilUnitList ax = new MilUnitList(MilUnitList.BuildSample(aValue));
                sample = new RaidItem(raidId, targetSiteId, raidSize, al, ax);
            }
            else
            {
                sample = new RaidItem();
            }
            return sample;
        }

        /// <summary>
        /// Always returns true after setting the id to 2.
        /// </summary>
        public bool UpdateSample()
        {
            logger.Info("UpdateSample:1: mRaidId = 2");
            mRaidId = 2;
            return true;
        }
        #endregion

        #region Combat Methods

        /// <summary>
        /// Return true if there is any fighter or AA resistance for the current Target.
        /// </summary>
        /// <returns></returns>
        public bool IsOpposed()
        {
            SiteItem si = SiteItem.GetSiteFromId(mTargetSiteId);

            // Looks up the target site by id and leaves it to Utility.Work to decide whether its
            // AA opposes the raid.
            bool isAAOpposed = Utility.Work.IsAaOpposed(si);

            // The single | evaluates IsFighterOpposed even when AA alone already decides the
            // answer.
            return IsFighterOpposed() | isAAOpposed;
        }

        /// <summary>
        /// Return true if the axis fighters outnumber the allied fighters.
        /// </summary>
        /// <returns></returns>
        public bool IsFighterOpposed()
        {
            // Compares the allied fighters with the sum of the four axis counts, not with
            // mAxisPlanes. Example: 3 allied fighters against counts 1, 2, 0 and 1 give 3 < 4, so
            // the raid is opposed; with 4 allied fighters it is not. While all the counts are 0,
            // the result is always false.
            return mAlliedPlanes.GetFighterCount() < (AxisBasCnt + AxisIntCnt + AxisAdvCnt + AxisJetCnt);
        }

        /// <summary>
        /// Runs one combat round and returns its messages. The four out lists are the groups made
        /// by ToFighterBomberGroups, each with Hits set by its own Fire call; targetDamage is
        /// always 0 here, and axisHitResults collects the axis fire results and, for sites with AA,
        /// the AA hits.
        /// </summary>
        public List<string> RaidResults(out MilUnitList alliedBombers, out MilUnitList alliedEscorts,
            out MilUnitList axisBmbInt, out MilUnitList axisFtrInt, out int targetDamage, List<Kvp> axisHitResults)
        {
            const bool isCloudCover = false;

            var targetSite = SiteItem.GetSiteFromId(mTargetSiteId);
            // A missing site counts as not over Germany, and GetAaTable then returns -1 for it.
            bool overGermany = targetSite != null ? targetSite.IsInGermany() : false;

            var msgs = new List<string>();

            targetDamage = 0;
            int iaaHits = 0;

            // Make sure attacker/defender are in the correct fighter types
            ToFighterBomberGroups(mAlliedPlanes, mAxisPlanes,
                out alliedBombers, out alliedEscorts, out axisBmbInt, out axisFtrInt, aDoRemove: true);
            // Grouping worked on mAlliedPlanes and mAxisPlanes themselves because aDoRemove is
            // true; axisBmbInt is a separate list made by the copy constructor, so this Reset does
            // not act on that group object.
            mAxisPlanes.Reset();

            msgs.Add("*** AXIS ***");
            // Axis groups fire first, passing overGermany and collecting into axisHitResults; both
            // use the shared Utility.rnd, so the firing order determines which random values each
            // roll gets.
            axisFtrInt.Hits = axisFtrInt.Fire(ref Utility.rnd, msgs, Utility.Side.AXIS, isCloudCover, overGermany,
                axisHitResults, lowFuels: null);
            axisBmbInt.Hits = axisBmbInt.Fire(ref Utility.rnd, msgs, Utility.Side.AXIS, isCloudCover, overGermany,
                axisHitResults, lowFuels: null);

            // Allied fire
            msgs.Add("");
            msgs.Add("*** ALLIED ***");
            // Allied groups fire with overGermany false and no hit-results list, and only the
            // escorts receive low-fuel types for this target and raid type.
            alliedEscorts.Hits = alliedEscorts.Fire(ref Utility.rnd, msgs, Utility.Side.WESTALLY, isCloudCover, false, null,
                lowFuels: alliedEscorts.LowFuelTypes(mTargetSiteId, RType));
            alliedBombers.Hits = alliedBombers.Fire(ref Utility.rnd, msgs, Utility.Side.WESTALLY, isCloudCover, false, null,
                lowFuels: null);

            // Fire AA if there are any bombers AFTER enemy interceptors fire
            if (alliedBombers.GetTotalCount() - alliedBombers.GetTotalLosses() > 0)
            {
                // AA fires only while some bombers remain by total count minus recorded losses;
                // axisBmbInt.Hits is passed so that bombers already hit by interceptors are left
                // out of the AA rolls.
                iaaHits = DoAaFire(ref Utility.rnd, alliedBombers, GetAaTable(targetSite), isCloudCover, overGermany, msgs, axisBmbInt.Hits);

                // AA hits are credited to axisHitResults only when the site has an AA level; with
                // level NONE the hits still reach the bomber distribution below.
                if (targetSite != null && targetSite.AALevel != AirCombatTables.AaType.NONE)
                {
                    MilUnitList.IncHitResults(axisHitResults, iaaHits, MilUnitItem.UnitType.AA);
                }
            }

            // Hits are distributed only after every group has fired, so no Fire call above sees
            // losses from this step. Bombers take interceptor hits and AA hits in two separate
            // passes, and escorts take the hits of the axis fighter interceptors.
            DefaultHitDistribution(MilUnitItem.UnitType.BASBMB, alliedBombers, axisBmbInt.Hits);
            if (iaaHits > 0)
            {
                DefaultHitDistribution(MilUnitItem.UnitType.BASBMB, alliedBombers, iaaHits);
            }
            DefaultHitDistribution(MilUnitItem.UnitType.BASFTR, alliedEscorts, axisFtrInt.Hits);
            // Each axis group takes the hits of the allied group it faced, and both use the
            // fighter-class chain, BASFTR to JETFTR.
            DefaultHitDistribution(MilUnitItem.UnitType.BASFTR, axisBmbInt, alliedBombers.Hits);
            DefaultHitDistribution(MilUnitItem.UnitType.BASFTR, axisFtrInt, alliedEscorts.Hits); // Fighter Hits on fighters

            return msgs;
        }

        // Put the allied and axis units in aAlliedPlanes and aAxisPlanes into
        // four categories:
        // 1. alliedBombers - bombers from the allied side
        // 2. alliedEscorts - fighters from the allied side
        // 3. axisBmbInt - axis planes intercepting the bombers
        // 4. axisFtrInt - axis planes intercepting the escorts
        private void ToFighterBomberGroups(MilUnitList aAlliedPlanes, MilUnitList aAxisPlanes,
            out MilUnitList alliedBombers, out MilUnitList alliedEscorts,
            out MilUnitList axisBmbInt, out MilUnitList axisFtrInt, bool aDoRemove)
        {
            // With aDoRemove false, grouping works on copies and the caller's lists stay as they
            // were; with true, the caller's lists go straight to GetAllOfType and GetLowestTypes.
            var alliedPlanes = aDoRemove ? aAlliedPlanes : new MilUnitList(aAlliedPlanes);
            var axisPlanes = aDoRemove ? aAxisPlanes : new MilUnitList(aAxisPlanes);

            // Allied
            alliedBombers = alliedPlanes.GetAllOfType(MilUnitItem.UnitType.BASBMB);
            // The escort count decides how many axis planes are drawn for fighter interception:
            // for example, 4 escorts ask GetLowestTypes for 4 units.
            alliedEscorts = alliedPlanes.GetAllOfType(MilUnitItem.UnitType.BASFTR);

            // Axis
            axisFtrInt = axisPlanes.GetLowestTypes(alliedEscorts.GetTotalCount());
            // This is built only after axisFtrInt has been picked, from axisPlanes as it stands
            // at that point.
            axisBmbInt = new MilUnitList(axisPlanes);
        }

        /// <summary>
        /// Maps site AA strength to a starting table index: HEAVY 2, MEDIUM 1, LIGHT 0; a null site
        /// or any other level, NONE included, gives -1.
        /// </summary>
        public static int GetAaTable(SiteItem si)
        {
            if (si == null)
            {
                return -1;
            }
            switch (si.AALevel)
            {
                case AirCombatTables.AaType.HEAVY: return 2;
                case AirCombatTables.AaType.MEDIUM: return 1;
                case AirCombatTables.AaType.LIGHT: return 0;
            }
            return -1;
        }

        // Return the number of hits and add messages within aRnd and mesgs.
        // The modifiers are based on the weather type and whether the site is
        // overGermany.
        //
        // The number of bombers left for AA fire is reduced after fighter defense
        // or after close AA fire if proximity fuses are being used.
        int DoAaFire(ref System.Random aRnd, MilUnitList alliedBombers, int aStartingTable, bool isCloud,
            bool overGermany, List<string> mesgs, int aFtrHits)
        {
            int tableShift, colShift;
            // Only the cloud and over-Germany flags vary here, while the first and fourth flags
            // are always false; the resulting shifts are passed unchanged to every roll below.
            AirCombatTables.SetModifiers(false, isCloud, overGermany, false, out tableShift, out colShift);

            // Bombers already hit by the fighters are not fired on.
            var numBmbsAfterEscorts = alliedBombers.GetTotalCount() - aFtrHits;

            // Perform the AA with full barrage based on the remaining bombers
            var aaHits = Utility.Acts.RollCombatResult(ref aRnd,
                numBmbsAfterEscorts, aStartingTable, tableShift, colShift);

            // Perform proximity AA on remaining units if proximity AA is used
            if (Utility.Work.UseProximityAa)
            {
                // Each proximity roll uses only the bombers not hit by earlier rolls. Example: 10
                // bombers and 3 fighter hits give 7 for the barrage; 2 barrage hits leave 5 for
                // the first proximity roll, and with no fighter opposition that roll's hits are
                // subtracted again before a third roll.
                numBmbsAfterEscorts -= aaHits;
                var proxHits = Utility.Acts.RollCombatResult(ref aRnd, numBmbsAfterEscorts, aStartingTable,
                    tableShift, colShift);
                aaHits += proxHits;

                // Without fighter opposition the AA fires once more on the
                // remaining bombers.
                if (this.IsFighterOpposed() == false)
                {
                    numBmbsAfterEscorts -= proxHits;
                    var proxHits2 = Utility.Acts.RollCombatResult(ref aRnd, numBmbsAfterEscorts,
                        aStartingTable, tableShift, colShift);
                    aaHits += proxHits2;
                }
            }

            // One summary line covering all the AA rolls is added to the caller's message list.
            mesgs.Add("AA fire scored " + aaHits + " hits");
            return aaHits;
        }

        // Allocate aHitsOn to the fighters or the bombers of aFormation,
        // class by class from basic to jet.
        private void DefaultHitDistribution(MilUnitItem.UnitType aUnitType, MilUnitList aFormation, int aHitsOn)
        {
            // Each LossesByType call receives the value returned by the previous one as its hit
            // count, starting from aHitsOn, through the four classes in order; whatever the last
            // call returns is discarded. Any type other than BASFTR selects the bomber chain.
            int remainingHits = aHitsOn;
            if (aUnitType == MilUnitItem.UnitType.BASFTR)
            {
                remainingHits = aFormation.LossesByType(MilUnitItem.UnitType.BASFTR, remainingHits);
                remainingHits = aFormation.LossesByType(MilUnitItem.UnitType.INTFTR, remainingHits);
                remainingHits = aFormation.LossesByType(MilUnitItem.UnitType.ADVFTR, remainingHits);
                remainingHits = aFormation.LossesByType(MilUnitItem.UnitType.JETFTR, remainingHits);
            }
            else
            {
                remainingHits = aFormation.LossesByType(MilUnitItem.UnitType.BASBMB, remainingHits);
                remainingHits = aFormation.LossesByType(MilUnitItem.UnitType.INTBMB, remainingHits);
                remainingHits = aFormation.LossesByType(MilUnitItem.UnitType.ADVBMB, remainingHits);
                remainingHits = aFormation.LossesByType(MilUnitItem.UnitType.JETBMB, remainingHits);
            }
        }

        #endregion
    }
}
