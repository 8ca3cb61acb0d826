/*
 * Keeps an ordered list of RaidItem objects and a current-index marker, with lookup by raid id or
 * target site id, bounds-checked access, logging, and XML round-tripping to strings and files. The
 * constructors and both Set overloads put the incoming items into a new List, so adding to or
 * removing from one RaidList does not show in another, while the RaidItem objects themselves are
 * shared. File reads turn text into a fresh RaidList through FromXML and then copy it into the
 * current instance with Set. GetLosses sums plane losses by type across all raids into AirCounter
 * entries. BulgeLosses writes into whatever raid sits at index 0, which is the raid BulgeInit
 * inserts there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using NLog;

namespace Crisis
{
    /// <summary>
    /// XML output comes from XmlSerializer, which reads and writes the public read/write properties
    /// TheListValue and CurIdxValue; the indexer is kept out of it by XmlIgnore.
    /// </summary>
    [Serializable()]
    public class RaidList
    {
        /// <summary>
        /// Holds the fully qualified type name, computed once when the class is first used.
        /// </summary>
        public static string CLASS_NAME = typeof(RaidList).ToString();
        private static Logger logger = LogManager.GetCurrentClassLogger();


        #region Constructors

        //======================================================================
        // Serialization-friendly Properties
        //======================================================================
        public List<RaidItem> TheListValue
        {
            // The setter keeps the caller's list object itself rather than a copy, unlike the Set
            // overloads and constructors.
            set { mTheList = value; }
            get { return mTheList; }
        }
        public int CurIdxValue
        {
            // Any value is accepted here; GetCurrentItem treats an index outside the list as
            // having no current item.
            set { mCurIdx = value; }
            get { return mCurIdx; }
        }
        private List<RaidItem> mTheList;
        /// <summary>
        /// After Reset this is -1, which GetCurrentItem reports as no current item.
        /// </summary>
        private int mCurIdx;


        /// <summary>
        /// Starts with an empty list and current index -1.
        /// </summary>
        public RaidList()
        {
            Reset();
        }

        public RaidList(List<RaidItem> aTheList, int aCurIdx)
        {
            Set(aTheList, aCurIdx);
        }

        public RaidList(RaidList aItem)
        {
            Set(aItem);
        }


        public void Reset()
        {
            mTheList = new List<RaidItem>();
            mCurIdx = -1;
        }

        public void Set(List<RaidItem> aTheList, int aCurIdx)
        {
            // The List copy constructor copies only the references, so this RaidList and the
            // caller share the same RaidItem objects; a null aTheList makes it throw
            // ArgumentNullException.
            mTheList = new List<RaidItem>(aTheList);
            mCurIdx = aCurIdx;
        }

        public void Set(RaidList aFrom)
        {
            // Reads the other instance's private fields directly, with the same reference-sharing
            // as the overload above.
            mTheList = new List<RaidItem>(aFrom.mTheList);
            mCurIdx = aFrom.mCurIdx;
        }


        public void AddItem(RaidItem item)
        {
            // Stores a RaidItem made by the RaidItem copy constructor rather than the caller's
            // object.
            mTheList.Add(new RaidItem(item));
         }


        #endregion Constructors

        #region Class-specific Methods


        public int GetCount()
        {
            return mTheList.Count;
        }
        /// <summary>
        /// Returns null instead of throwing for an index outside 0..Count-1, e.g. idx 3 on a
        /// three-item list.
        /// </summary>
        public RaidItem GetItem(int idx)
        {
            if (idx < 0 || idx >= mTheList.Count)
            {
                return null;
            }
            return mTheList[idx];
        }

        /// <summary>
        /// The getter behaves like GetItem. An out-of-range set is ignored without error, so the
        /// indexer can never grow the list.
        /// </summary>
        [XmlIgnore]
        public RaidItem this[int index]
        {
            get
            {
                if (index < 0 || index >= mTheList.Count)
                {
                    return null;
                }
                return mTheList[index];
            }

            set
            {
                if (index < 0 || index >= mTheList.Count)
                {
                    return;
                }
                mTheList[index] = value;
            }
        }

        /// <summary>
        /// Returns false for a bad index instead of throwing, so callers can test the result as
        /// Tester does.
        /// </summary>
        public bool RemoveAt(int aIdx)
        {
            if (aIdx < 0 || aIdx >= mTheList.Count)
            {
                return false;
            }

            mTheList.RemoveAt(aIdx);
            return true;
        }

        /// <summary>
        /// Makes foreach work over a RaidList directly. Items come back typed as object, so a loop
        /// such as foreach (RaidItem x in list) casts each one.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (object o in mTheList)
            {
                yield return o;
            }
        }

        /// <summary>
        /// Linear scan that returns the index of the first raid with this id, or -1 if none
        /// matches. Any later duplicates are not reported.
        /// </summary>
        public int FindRaidId(int aValue)
        {
            for (int idx = 0; idx < mTheList.Count; idx++)
            {
                RaidItem item = mTheList[idx];
                if (item.RaidIdValue == aValue)
                {
                    return idx;
                }
            }
            return -1;
        }
        /// <summary>
        /// Same scan as FindRaidId but returns the first matching RaidItem itself, or null.
        /// </summary>
        public RaidItem GetRaidId(int aValue)
        {
            foreach (RaidItem x in mTheList)
            {
                if (x.RaidIdValue == aValue)
                {
                    return x;
                }
            }
            return null;
        }

        /// <summary>
        /// Index of the first raid aimed at this target site, or -1.
        /// </summary>
        public int FindTargetSiteId(int aValue)
        {
            for (int idx = 0; idx < mTheList.Count; idx++)
            {
                RaidItem item = mTheList[idx];
                if (item.TargetSiteIdValue == aValue)
                {
                    return idx;
                }
            }
            return -1;
        }

        /// <summary>
        /// First raid aimed at this target site, or null.
        /// </summary>
        public RaidItem GetTargetSiteId(int aValue)
        {
            foreach (RaidItem x in mTheList)
            {
                if (x.TargetSiteIdValue == aValue)
                {
                    return x;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when mCurIdx is -1 (the Reset state) or past the end, e.g. index 2 on a
        /// two-item list.
        /// </summary>
        public RaidItem GetCurrentItem()
        {
            if (mCurIdx < 0 || mCurIdx >= mTheList.Count)
            {
                return null;
            }
            return mTheList[mCurIdx];
        }






        /// <summary>
        /// Null-safe wrapper that returns the text "null" when given no list.
        /// </summary>
        public static string ToStringP(RaidList aValue)
        {
            if (aValue == null)
            {
                return  "null";
            }

            return aValue.ToString();
        }

        /// <summary>
        /// Reports only the item count and current index, not the items.
        /// </summary>
        public override string ToString()
        {
            return "mTheList= "
                + ((mTheList == null)?  "null" : "(Cnt=" + mTheList.Count + ")")
                + ", mCurIdx=" + mCurIdx;
        }

        /// <summary>
        /// Builds the text with LogitDetailToString and logs it at the given level.
        /// </summary>
        public void Logit(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
         }

        public string LogitDetailToString(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            // When the logger would not output this level, the string is never built and an empty
            // string comes back.
            if (IdLibrary.WithinLoggerLevel(logger, aLevel) == false)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            // MINIMUM gives a single header line with index and count and does not visit the
            // items.
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                sb.Append(aIndent + aHeader + " RaidList."
                    + " CurIdx=" + mCurIdx + ", item count=" + mTheList.Count + ":");
                return sb.ToString();
            }

            sb.AppendLine();
            sb.AppendLine(aIndent + aHeader + " RaidList."
                    + " CurIdx=" + mCurIdx + ", item count=" + mTheList.Count
                    + " (" + aDepth + "):");
            // Each item logs at the same depth, four spaces deeper, with its position as the
            // header, e.g. "[0]:".
            for (int idx = 0; idx < mTheList.Count; idx++)
            {
                sb.AppendLine(mTheList[idx].LogitDetailToString(aLevel, aIndent + "    ",
                    "[" + idx + "]:", aDepth));
            }

            sb.Append(aIndent + "    End of RaidList");
            return sb.ToString();
        }

        // Be used to set limits for percentile to control which sites are valid raid target sites
        public void GetDistributionRange(out int smallestMiddle, out int largestMiddle)
        {
            // Starting from these extremes lets the first item set both smallest and largest.
            int smallest = int.MaxValue;
            smallestMiddle = -1;
            int largest = -999;
            largestMiddle = -1;

            foreach (RaidItem item in mTheList)
            {
                int pts = item.GetCombatPoints();
                if (pts > largest)
                {
                    largest = pts;
                }
                if (pts < smallest)
                {
                    smallest = pts;
                }
            }
            // With an empty list, largest is still -999 and becomes 0, and smallest (int.MaxValue)
            // is then pulled down to 0, giving a spread of 0.
            if (largest < 0)
            {
                largest = 0;
            }
            if (smallest > largest)
            {
                smallest = largest;
            }
            int ptDiff = largest - smallest;
            // A spread of 10 or less sets no useful limits, e.g. points 20 and 28 give -999 and
            // int.MaxValue, so every value falls inside.
            if (ptDiff <= 10)
            {
                smallestMiddle = -999;
                largestMiddle = int.MaxValue;
                return;
            }

            // Trims 20% of the spread off each end, with truncation: points 10, 30 and 60 give a
            // spread of 50, adjust 10, so the range is 20..50. A spread of 14 gives 2.8, truncated
            // to 2.
            int adjust = (int)(ptDiff * 0.20);
            smallestMiddle = smallest + adjust;
            largestMiddle = largest - adjust;
        }

        /// <summary>
        /// Any serializer failure is logged and rethrown wrapped in an Exception with the message
        /// "ToXML".
        /// </summary>
        public string ToXML()
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(RaidList));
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
        /// Leaves this instance untouched and returns a new RaidList, or null when xml is null or
        /// empty. Parse errors are logged and rethrown wrapped.
        /// </summary>
        public RaidList FromXML(string xml)
        {
            RaidList theRaidList = null;
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(RaidList));
                    theRaidList = (RaidList)xmlSerializer.Deserialize(new StringReader(xml));
                }
                catch (Exception ex)
                {
                    logger.Error("FromXML: Got exception '" + ex + "'");
                    throw new Exception("FromXML", ex);
                }
            }
            return theRaidList;
        }

        /// <summary>
        /// StreamWriter replaces any existing file. A failure in ToXML or in file access is logged
        /// at Info and turns into false.
        /// </summary>
        public bool WriteFile(string fileName)
        {
            try
            {
                string xml = ToXML();
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    writer.Write(xml);
                }
            }
            catch (Exception ex)
            {
                logger.Info("WriteFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces this list's contents with the file's through Set. An empty file makes FromXML
        /// return null, which Set cannot read, so the call ends in false.
        /// </summary>
        public bool ReadFile(string fileName)
        {
            try
            {
                string xml;
                using (StreamReader reader = new StreamReader(fileName))
                {
                    xml = reader.ReadToEnd();
                }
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
        /// A self-check that writes testRaid.xml in the working directory and reads it back into
        /// list1, replacing its contents. Returns false at the first step that fails.
        /// </summary>
        public static bool Tester()
        {
            // A relative name, so the file lands in the current working directory.
            string FILENAME = "testRaid.xml";
            string logStr;

            RaidList list1;
            RaidList list2;

            try
            {
                logger.Info("");

                // Current index 2 is given while the list is still empty. The single added item
                // makes ToString report Cnt=1.
                list1 = new RaidList(new List<RaidItem>(), 2);
                list1.AddItem(RaidItem.BuildSample(1));
                // should log Cnt=1
                logStr = "Tester:2: 1 item list string=[" + list1.ToString() + "]";
                logger.Info(logStr);

                // The copy shares the raid objects with list1. Only the list itself is
                // separate.
                list2 = new RaidList(list1);
                list2.AddItem(RaidItem.BuildSample(2));
                list2.AddItem(RaidItem.BuildSample(3));
                list2.Logit(LogLevel.Info, "",
                    "Tester:3: List2:", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logStr = "Tester: Build list section got ex: " + ex;
                logger.Error(logStr);
                return false;
            }

            try
            {
                list2.Logit(LogLevel.Info, "",
                    "Tester:4: created list:", IdLibrary.LogDocDepth.MAX);

                // Passes only if no sample raid carries id -1.
                int found = list2.FindRaidId(-1);
                if (found >= 0)
                {
                    logStr = "Tester: FindRaidId(-1) succeeded, returning false";
                    logger.Info(logStr);
                    return false;
                }

                // Looks up the id of list2's first item, which was copied over from list1, so the
                // first match is index 0 and that item is removed next.
                found = list2.FindRaidId(list2[0].RaidIdValue);
                if (found < 0)
                {
                    logStr = "Tester:5: FindRaidId(list2[0].RaidIdValue) failed, returning false";
                    logger.Info(logStr);
                    return false;
                }
                if (list2.RemoveAt(found) == false)
                {
                    logStr = "Tester:6: list2.RemoveAt(" + found + ") failed, returning false";
                    logger.Info(logStr);
                    return false;
                }
                list2.Logit(LogLevel.Info, "",
                    "Tester: After remove, list2:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception ex)
            {
                logStr = "Tester: Build list section got ex: " + ex;
                logger.Error(logStr);
                return false;
            }

            try
            {
                // Writes list2 with its two remaining items and reads the file back into list1.
                if (list2.WriteFile(FILENAME) == false)
                {
                    logStr = "Tester:7: list2 WriteFile(" + FILENAME + ") failed, returning false";
                    logger.Info(logStr);
                    return false;
                }

                if (list1.ReadFile(FILENAME) == false)
                {
                    logStr = "Tester:8: ReadFile(" + FILENAME + ") failed, returning false";
                    logger.Info(logStr);
                    return false;
                }
                list1.Logit(LogLevel.Info, "",
                    "Tester:9: Read " + FILENAME + ":",
                    IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logStr = "Tester: Read/Write list section got ex: " + ex;
                logger.Error(logStr);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Values 1, 2 and 3 give three items each built from RaidItem.BuildSample of that same
        /// value. Any other value uses sample -1. The current index is always 1.
        /// </summary>
        public static RaidList BuildSample(int aValue)
        {
            RaidItem rItemSample;
            RaidList rListSample = new RaidList(new List<RaidItem>(), 1);
            if (aValue == 1 || aValue == 2 || aValue == 3)
            {
                rItemSample = RaidItem.BuildSample(aValue);
                rListSample.AddItem(rItemSample);
                rItemSample = RaidItem.BuildSample(aValue);
                rListSample.AddItem(rItemSample);
                rItemSample = RaidItem.BuildSample(aValue);
                rListSample.AddItem(rItemSample);
            }
            else
            {
                rItemSample = RaidItem.BuildSample(-1);
                rListSample.AddItem(rItemSample);
                rItemSample = RaidItem.BuildSample(-1);
                rListSample.AddItem(rItemSample);
                rItemSample = RaidItem.BuildSample(-1);
                rListSample.AddItem(rItemSample);
            }
            return rListSample;
        }

        /// <summary>
        /// Stops at the first item whose update fails, leaving earlier items already updated.
        /// </summary>
        public bool UpdateSample()
        {
            logger.Trace("UpdateSample:1:");
            foreach (RaidItem item in mTheList)
            {
                if (item.UpdateSample() == false)
                {
                    return false;
                }
            }
            return true;
        }

    /// <summary>
    /// Puts a MEDIUM raid built from 999, -999 and two empty MilUnitLists at the front. Every
    /// existing raid moves up one index, and mCurIdx now points at the raid that was before its old
    /// target.
    /// </summary>
    internal void BulgeInit()
        {
            RaidItem raidItem = new RaidItem(999, -999, RaidItem.RaidSize.MEDIUM,
                new MilUnitList(), new MilUnitList());
            mTheList.Insert(0, raidItem);          
        }

        /// <summary>
        /// Adds the loss to the axis planes of the raid at index 0. On an empty list this throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal void BulgeLosses(MilUnitItem.UnitType typeValue, int loss)
        {
            MilUnitItem item = new MilUnitItem(typeValue, loss);
            item.Loss = loss;
            mTheList[0].AxisPlanesValue.AddToStock(item);
        }
   
        //******************************************
        //* UI-specific methods
        //******************************************

        public void ClearLosses()
        {
            // Clears losses for both sides of every raid.
            foreach (RaidItem raid in mTheList)
            {
                raid.AxisPlanesValue.ClearLosses();
                raid.AlliedPlanesValue.ClearLosses();
            }
        }

        // Return lost types as a list of aircounters, with unit type and number lost. NOTE: Raid.xml shows
        // dead planes by type and count, so can't print pilot info.
        public List<AirCounter> GetLosses(bool aIsAxis, bool aDoFighterLosses)
        {
            // Reports only the basic, intermediate, advanced and jet types, always in that order. A
            // type with no losses is left out, and any other type is dropped.
            List<AirCounter> returnList = new List<AirCounter>();

            // Compact the losses of all raids by type
            MilUnitList compactList = new MilUnitList();
            // Only units with a positive loss are added. Each is added as a new item of that type
            // with the loss as its amount.
            foreach (RaidItem raid in mTheList)
            {
                // aIsAxis picks which side's planes are read from each raid.
                MilUnitList forces = aIsAxis ? raid.AxisPlanesValue : raid.AlliedPlanesValue;
                foreach (MilUnitItem mui in forces)
                {
                    if (mui.Loss > 0)
                    {
                        compactList.AddToStock(new MilUnitItem(mui.TypeValue, mui.Loss));
                    }
                }
            }

            // aDoFighterLosses picks the fighter family of types; otherwise the bomber family is
            // used.
            MilUnitItem.UnitType basicTypeValue = aDoFighterLosses ?
                MilUnitItem.UnitType.BASFTR : MilUnitItem.UnitType.BASBMB;
            MilUnitItem.UnitType intermediateTypeValue = aDoFighterLosses ?
                MilUnitItem.UnitType.INTFTR : MilUnitItem.UnitType.INTBMB;
            MilUnitItem.UnitType advancedTypeValue = aDoFighterLosses ?
                MilUnitItem.UnitType.ADVFTR : MilUnitItem.UnitType.ADVBMB;
            MilUnitItem.UnitType jetTypeValue = aDoFighterLosses ?
                MilUnitItem.UnitType.JETFTR : MilUnitItem.UnitType.JETBMB;

            // A null result adds no entry. A found entry becomes a DEAD AirCounter with its type
            // and CountValue.
            MilUnitItem mu = compactList.GetTypeCountGtZero(basicTypeValue);
            if (mu != null)
            {
                returnList.Add(new AirCounter(mu.TypeValue, mu.CountValue, AirCounter.Status.DEAD));
            }

            mu = compactList.GetTypeCountGtZero(intermediateTypeValue);
            if (mu != null)
            {
                returnList.Add(new AirCounter(mu.TypeValue, mu.CountValue, AirCounter.Status.DEAD));
            }

            mu = compactList.GetTypeCountGtZero(advancedTypeValue);
            if (mu != null)
            {
                returnList.Add(new AirCounter(mu.TypeValue, mu.CountValue, AirCounter.Status.DEAD));
            }

            mu = compactList.GetTypeCountGtZero(jetTypeValue);
            if (mu != null)
            {
                returnList.Add(new AirCounter(mu.TypeValue, mu.CountValue, AirCounter.Status.DEAD));
            }
            return returnList;
        }

        /// <summary>
        /// Finds the first raid with this id and looks up its target site through
        /// Utility.Work.Fronts. Returns null when no raid has the id.
        /// </summary>
        public SiteItem GetSiteByRaidId(int raidId)
        {
            RaidItem item = GetRaidId(raidId);
            if (item == null)
            {
                return null;
            }
            return Utility.Work.Fronts.GetSiteById(item.TargetSiteIdValue);
        }

        #endregion Class-specific boilerplate
    }
}
