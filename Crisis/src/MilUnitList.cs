/*
 * Holds a force of military units as a list of MilUnitItem entries, each with a unit type, a count
 * and a loss tally, plus a current index and a Hits total. Stock methods merge, deduct and split
 * entries by type. Combat methods fire each item, tally hits into Kvp records, mark losses and
 * total the combat power. Most lookups return only the first entry of a type, so AddToStock keeps
 * one entry per type, while AddItem and AddNightFighters can append duplicates. XML round trips go
 * through TheListValue, CurIdxValue and Hits, and ReadFile replaces this list's contents through
 * Set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using NLog;

namespace Crisis
{
    [Serializable]
    public class MilUnitList
    {
        //  Methodname: constructor
        //
        //  Description: 
        //      MilUnitList information class.
        //      This is a list of Military Unit Units.
        //
        //  Calls to: 
        //      Reset
        //
        public MilUnitList()
        {
            // Starts empty with mCurIdx at -1, which GetCurrentItem treats as having no current
            // item.
            Reset();
        }       //constructor

        /// <summary>
        /// Total hits from the last TargetFire call. ClearLosses sets it back to zero, and it is
        /// serialized and logged along with the list.
        /// </summary>
        public int Hits;
        /// <summary>
        /// Backing list. Entries are not kept unique by type, and type lookups such as GetType and
        /// FindType stop at the first match.
        /// </summary>
        private List<MilUnitItem> mTheList;
        /// <summary>
        /// -1 after Reset. GetCurrentItem returns null for any value outside the list's range.
        /// </summary>
        private int mCurIdx;

        /// <summary>
        /// Public get/set pair so XmlSerializer can read and write the list. The setter stores the
        /// caller's list object itself, not a copy.
        /// </summary>
        public List<MilUnitItem> TheListValue
        {
            get { return mTheList; }
            set { mTheList = value; }
        }
        /// <summary>
        /// Serialized with the list. The setter does no range check; GetCurrentItem is where an
        /// out-of-range value is caught.
        /// </summary>
        public int CurIdxValue
        {
            get { return mCurIdx; }
            set { mCurIdx = value; }
        }

        /// <summary>
        /// Excluded from XML. Out-of-range reads give null and out-of-range writes are dropped
        /// without error, so a caller cannot tell a miss from a null entry.
        /// </summary>
        [XmlIgnoreAttribute]
        public MilUnitItem this[int index]
        {
            get
            {
                if (index < 0 || index >= mTheList.Count)
                    return null;
                return mTheList[index];
            }
            set
            {
                if (index < 0 || index >= mTheList.Count)
                    return;
                mTheList[index] = value;
            }
        }

        /// <summary>
        /// Returns the count of the first entry of the given type as text, or "0" when there is
        /// none. Later entries of the same type are not added in.
        /// </summary>
        public string CountString(MilUnitItem.UnitType aType)
        {
            MilUnitItem item = GetType(aType);
            if (item == null)
                return "0";
            return item.CountValue.ToString();
        }

        //  Methodname: contructor
        //
        //  Description: 
        //      MilUnitList information class.
        //      This is a list of Military Unit Units.
        //
        //  Calls to: 
        //      Set
        //
        public MilUnitList(List<MilUnitItem> aTheList, int aCurIdx)
        {
            // Set copies the list container but keeps the caller's item objects.
            Set(aTheList, aCurIdx);
        }       //constructor


        //  Methodname: Constructor
        //  Description: Creates a from an existing instance 
        public MilUnitList(MilUnitList aItem)
        {
            // Builds a fresh item from each of aItem's entries through Set(MilUnitList).
            Set(aItem);
        }       //Constructor


        //  Methodname: Reset
        //  Description: Resets class to reasonable starting condition 
        //
        public void Reset()
        {
            mTheList = new List<MilUnitItem>();
            mCurIdx = -1;
        }       //Reset


        //  Methodname: Set
        //  Description: Sets from the provided data
        //
        public void Set(List<MilUnitItem> aTheList, int aCurIdx)
        {
            // The List copy constructor gives this instance its own list, so adding or removing
            // here leaves aTheList unchanged. The items themselves are the same objects, and a
            // null aTheList throws.
            mTheList = new List<MilUnitItem>(aTheList);
            mCurIdx = aCurIdx;
        }       //Set


        /// <summary>
        /// Sums the counts of the four fighter types BASFTR, INTFTR, ADVFTR and JETFTR, the same
        /// set RemoveEscorts drops. For example, 3 BASFTR and 5 JETFTR give 8. Only the first entry
        /// of each type is counted.
        /// </summary>
        public int GetEscortCount()
        {
            int rslt = 0;
            MilUnitItem mil;

            if ((mil = GetType(MilUnitItem.UnitType.BASFTR)) != null)
                rslt += mil.CountValue;
            if ((mil = GetType(MilUnitItem.UnitType.INTFTR)) != null)
                rslt += mil.CountValue;
            if ((mil = GetType(MilUnitItem.UnitType.ADVFTR)) != null)
                rslt += mil.CountValue;
            if ((mil = GetType(MilUnitItem.UnitType.JETFTR)) != null)
                rslt += mil.CountValue;

            return rslt;
        }

        //  Methodname: Set
        //  Description: Sets from a existing class instance
        //
        public void Set(MilUnitList aFrom)
        {
            List<MilUnitItem> newList = new List<MilUnitItem>();
            // Each item is rebuilt with the MilUnitItem copy constructor, unlike Set(List, int),
            // which shares item objects. The new list is assigned only after the loop, so an
            // exception part way through, such as one from a null aFrom, leaves this list
            // untouched.
            foreach (MilUnitItem item in aFrom)
                newList.Add(new MilUnitItem(item));
            mTheList = newList;
            mCurIdx = aFrom.mCurIdx;
        }       //Set()


        //  Methodname: AddItem
        //
        //  Description: 
        //      Adds an item to the unit list
        //
        public void AddItem(MilUnitItem item)
        {
            // Stores a new MilUnitItem built from item, not item itself, and never merges with an
            // existing entry of the same type. Use AddToStock to merge.
            mTheList.Add(new MilUnitItem(item));
        }       //AddItem()


        //  Methodname: GetCount
        //
        //  Description: 
        //      Returns the count in out stock 
        //
        //  Output: 
        //      The number of items in our stock
        //
        public int GetCount()
        {
            return (mTheList.Count);
        }       //GetCount()


        //  Methodname: GetItem
        //
        //  Description: 
        //      Returns the military unit item
        //      for that index in the stock.
        //
        //  Output: 
        //      The item at that index
        //      NULL if no items in stock by that idx.
        //
        public MilUnitItem GetItem(int idx)
        {
            if (idx < 0 || idx >= mTheList.Count)
                return null;

            return mTheList[idx];
        }       //GetItem()


        //  Input:  aIdx - The index of the milunititem to remove.
        public bool RemoveAt(int aIdx)
        {
            // An out-of-range index returns false instead of throwing. Later entries shift down
            // one place, so indices saved earlier, including mCurIdx, may then point at a
            // different entry.
            if (aIdx < 0 || aIdx >= mTheList.Count)
                return false;
            mTheList.RemoveAt(aIdx);
            return true;
        }       //RemoveAt()


        /// <summary>
        /// Lets foreach walk the entries in list order. The iterator reads mTheList live, so adding
        /// or removing entries during a walk makes List throw on the next step.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (object val in mTheList)
            {
                yield return val;
            }
        }       //GetEnumerator()


        //  Methodname: FindType
        //
        //  Description: 
        //      Finds an item knowing its type
        //
        //  Input:     aType - The type of item we are looking for
        //
        //  Output:
        //      Index of the item we are looking for,
        //      -1 If couldn't find it
        //
        public int FindType(MilUnitItem.UnitType aValue)
        {
            for (int i = 0; i < mTheList.Count; i++)
            {
                if (mTheList[i].TypeValue == aValue)
                    return i;
            }
            return -1;
        }       //FindType()


        //  Methodname: GetType
        //
        //  Description: 
        //      Finds item by type value,
        //
        //  Input:     aValue - The type to search by
        //
        //  Output:
        //      The item found or null if not found
        //
        public MilUnitItem GetType(MilUnitItem.UnitType aValue)
        {
            foreach (MilUnitItem item in mTheList)
            {
                if (item.TypeValue == aValue)
                    return item;
            }
            return null;
        }       //GetType()


        //  Methodname: GetTypeCountGtZero
        //
        //  Description: 
        //      Finds item by type value,
        //
        //  Input:     aValue - The type to search by
        //
        //  Output:
        //      The item found or null if not found
        //
        public MilUnitItem GetTypeCountGtZero(MilUnitItem.UnitType aValue)
        {
            // Unlike GetType, this skips entries of the type whose count is zero or less. It can
            // therefore return a later entry of the same type, or null even when the type is
            // present.
            foreach (MilUnitItem item in mTheList)
            {
                if (item.TypeValue == aValue && item.CountValue > 0)
                    return item;
            }
            return null;
        }  

        //  Methodname: FindCount
        //
        //  Description: 
        //      Finds an item knowing its count
        //
        //  Input:     aValue - The count to search by
        //
        //  Output:
        //      Index of the item we are looking for,
        //      -1 If couldn't find it
        //
        public int FindCount(int aValue)
        {
            for (int i = 0; i < mTheList.Count; i++)
            {
                if (mTheList[i].CountValue == aValue)
                    return i;
            }
            return -1;
        }       //FindCount()


        //  Methodname: GetCount
        //
        //  Description: 
        //      Finds item by count value,
        //
        //  Input:     aValue - The count to search by
        //
        //  Output:
        //      The item found or null if not found
        //
        public MilUnitItem GetCount(int aValue)
        {
            // Overload of GetCount() that matches on count instead of returning the list size. It
            // returns the first entry whose CountValue equals aValue.
            foreach (MilUnitItem item in mTheList)
            {
                if (item.CountValue == aValue)
                    return item;
            }
            return null;
        }       //GetCount()


        // Returns item at current index
        public MilUnitItem GetCurrentItem()
        {
            // mCurIdx is not adjusted by RemoveAt or other edits, so this check is what turns a
            // stale index into a null result.
            if (mCurIdx < 0 || mCurIdx >= mTheList.Count)
                return null;
            return mTheList[mCurIdx];
        }       //GetCurrentItem


        /// <summary>
        /// Static helper that gives "null" for a null list instead of throwing.
        /// </summary>
        public static string ToStringP(MilUnitList aValue)
        {
            if (aValue == null)
                return "null";
            return aValue.ToString();
        }       //ToStringP()


        /// <summary>
        /// Reports only the entry count and current index, e.g. "mTheList= (Cnt=3), mCurIdx=1".
        /// </summary>
        public override string ToString()
        {
            return
        "mTheList= " + (mTheList == null ? "null" : "(Cnt=" + mTheList.Count + ")") +
            ", mCurIdx=" + mCurIdx;
        }       //ToString()


        //  Methodname: Logit
        //
        //  Description:
        //      Logs this instance to the class logger
        //
        //  Input:  aLevel - The logging level to use
        //          aIndent - A starting indent string
        //          aHeader - A descriptive header appended to the basic indent.
        //          aDepth - How deep to document
        //
        public void Logit(
            LogLevel aLevel,
            string aIndent, string aHeader,
            IdLibrary.LogDocDepth aDepth
        )
        {
            logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
        }       //Logit()


        public string LogitDetailToString(
            LogLevel aLevel,
            string aIndent,
            string aHeader,
            IdLibrary.LogDocDepth aDepth
        )
        {
            // Returns an empty string when the class logger would drop aLevel, which skips the
            // walk over the items.
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
                return "";

            StringBuilder sb = new StringBuilder();


            // MINIMUM gives a single header line with the current index, Hits and item count, and
            // lists no items.
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                sb.Append(aIndent + aHeader +
                    " MilUnitList. CurIdx=" + mCurIdx +
                    ", Hits=" + Hits +
                    ", item count=" + mTheList.Count + ":");

                return sb.ToString();
            }

            // default:  Make a deeper level
            sb.AppendLine("");
            sb.AppendLine(
                aIndent + aHeader +
                " MilUnitList. CurIdx=" + mCurIdx +
                ", Hits=" + Hits +
                ", item count=" + mTheList.Count + " (" + aDepth + "):");

            // Other depths begin with a blank line and a header, then log each item indented four
            // more spaces under an "[i]:" header, at the next lower depth from
            // IdLibrary.NextDepthLower.
            for (int i = 0; i < mTheList.Count; i++)
            {
                sb.AppendLine(
                    mTheList[i].LogitDetailToString(
                    aLevel, aIndent + "    ", "[" + i + "]:",
                    IdLibrary.NextDepthLower(aDepth)));
            }
            sb.AppendLine(aIndent + "    " + "End of MilUnitList");
            return sb.ToString();
        }

        /// <summary>
        /// Adds each entry's GetCombatPoints once per entry, without multiplying by CountValue as
        /// GetCombatPower does.
        /// </summary>
        public int oldGetCombatPoints()
        {
            int rslt = 0;
            foreach (MilUnitItem item in mTheList)
            {
                rslt += item.GetCombatPoints();
            }
            return rslt;
        }

        public string ToXML()
        {
            // This uses the Microsoft .NET serializer.

            try
            {
                // Serializes the public read/write members: Hits, TheListValue and CurIdxValue.
                // The indexer is excluded by XmlIgnore, and static members such as CLASS_NAME are
                // never serialized.
                XmlSerializer serializer =
                    new XmlSerializer(typeof(MilUnitList));
                using (StringWriter textWriter = new IdLibrary.Utf8StringWriter())
                {
                    serializer.Serialize
                    (textWriter, this);
                    return textWriter.ToString();
                }
            }
            catch (Exception ex)
            {
                logger.Error("ToXML: Exception '" + ex + "'");
                // Errors are logged and rethrown wrapped with the message "ToXML", so callers find
                // the original as InnerException. WriteFile turns this into a false return.
                throw new Exception("ToXML", ex);
            }
        }       //ToXML()


        /// <summary>
        /// Instance method that ignores this object and returns a new list. Null or empty xml gives
        /// null without an exception, while malformed xml throws wrapped with the message
        /// "FromXML".
        /// </summary>
        public MilUnitList FromXML(string xml)
        {
            MilUnitList rslt = null;
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer serializer =
                        new XmlSerializer(typeof(MilUnitList));
                    rslt =
                        (MilUnitList)serializer.Deserialize(
                        new StringReader(xml));
                }
                catch (Exception ex)
                {
                    logger.Error("FromXML: Got exception '" + ex + "'");
                    throw new Exception("FromXML", ex);
                }
            }
            return rslt;
        }       //FromXML()


        public bool WriteFile(string fileName)
        {
            try
            {
                // StreamWriter creates or overwrites fileName before ToXML runs. If ToXML fails,
                // the file may already be created or emptied, and the catch returns false.
                using (StreamWriter theStream = new StreamWriter(fileName))
                {
                    theStream.Write(ToXML());
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at Info rather than Error and are reported only through the
                // false return.
                logger.Info("WriteFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }       //WriteFile()


        public bool ReadFile(string fileName)
        {

            try
            {
                // Reads the whole file as text. A missing or unreadable file throws into the
                // catch, which returns false.
                StreamReader theStream = new StreamReader(fileName);
                string xml = theStream.ReadToEnd();
                theStream.Close();
                // An empty file gives a null list here, and Set fails on it before mTheList is
                // replaced. ReadFile then returns false with this list left as it was.
                Set(FromXML(xml));
            }

            catch (Exception ex)
            {
                logger.Info("ReadFile: Got exception '" + ex + "'");
                return false;
            }

            return true;
        }       //ReadFile()


        // Tests this class
        public static bool Tester()
        {
            // A relative name, so the file is written to and read back from the working directory,
            // overwriting any file of that name.
            string fileName = "testMilUnit.xml";

            MilUnitList list1;
            MilUnitList list2;
            try
            {
                logger.Info("");
                // list1 starts with current index 2 while holding one item, so GetCurrentItem on
                // it returns null.
                list1 = new MilUnitList(new List<MilUnitItem>(), 2);

                list1.AddItem(MilUnitItem.BuildSample(1));
                logger.Info("Tester:2: 1 item list string=[" +
                    list1.ToString() + "]");

                // list2 copies list1 with its own item objects, so the two additions below leave
                // list1 with one item.
                list2 = new MilUnitList(list1);
                list2.AddItem(MilUnitItem.BuildSample(2));

                list2.AddItem(MilUnitItem.BuildSample(3));

                list2.Logit(LogLevel.Info, "", "Tester:3: List2:", IdLibrary.LogDocDepth.MAX);
            }

            catch (Exception ex)
            {
                logger.Error("Tester: Build list section got ex: " + ex);
                return false;
            }

            try
            {
                list2.Logit(LogLevel.Info, "", "Tester:4: created list:", IdLibrary.LogDocDepth.MAX);

                // The sample items are expected never to have type UNKNOWN, so finding one counts
                // as a failure.
                int idx = list2.FindType(MilUnitItem.UnitType.UNKNOWN);
                if (idx >= 0)
                {
                    logger.Info("Tester: FindType(-1) succeeded, returning false");
                    return false;
                }

                // Finding the first entry's own type must succeed; that entry is then removed.
                idx = list2.FindType(list2[0].TypeValue);
                if (idx < 0)
                {
                    logger.Info("Tester:5: FindType(list2[0].TypeValue) failed, returning false");
                    return false;
                }

                if (!list2.RemoveAt(idx))
                {
                    logger.Info("Tester:6: list2.RemoveAt(" + idx + ") failed, returning false");
                    return false;
                }

                list2.Logit(LogLevel.Info, "", "Tester: After remove, list2:", IdLibrary.LogDocDepth.MINIMUM);
            }

            catch (Exception ex)
            {
                logger.Error("Tester: Build list section got ex: " + ex);
                return false;
            }

            // Write out list2 then read it back into list1
            try
            {
                // Round trip: list2 is written as XML and read into list1, whose contents and
                // current index are replaced by Set.
                if (!list2.WriteFile(fileName))
                {
                    logger.Info("Tester:7: list2 WriteFile(" + fileName + ") failed, returning false");
                    return false;
                }

                if (!list1.ReadFile(fileName))
                {
                    logger.Info("Tester:8: ReadFile(" + fileName + ") failed, returning false");
                    return false;
                }
                list1.Logit(LogLevel.Info, "", "Tester:9: Read " + fileName + ":", IdLibrary.LogDocDepth.MAX);
            }

            catch (Exception ex)
            {
                logger.Error("Tester: Read/Write list section got ex: " + ex);
                return false;
            }

            return true;
        }       //Tester()


        /// <summary>
        /// Adds three items from MilUnitItem.BuildSample, passing aValue when it is 1, 2 or 3 and
        /// -1 for any other value, and sets the current index to 1. AddItem is used, so equal types
        /// stay as separate entries.
        /// </summary>
        public static MilUnitList BuildSample(int aValue)
        {
            MilUnitItem item;

            MilUnitList rslt =
                    new MilUnitList(new List<MilUnitItem>(), 1);

            if (aValue == 1 || aValue == 2 || aValue == 3)
            {
                item = MilUnitItem.BuildSample(aValue);
                rslt.AddItem(item);

                item = MilUnitItem.BuildSample(aValue);
                rslt.AddItem(item);

                item = MilUnitItem.BuildSample(aValue);
                rslt.AddItem(item);
            }
            else
            {
                item = MilUnitItem.BuildSample(-1);
                rslt.AddItem(item);

                item = MilUnitItem.BuildSample(-1);
                rslt.AddItem(item);

                item = MilUnitItem.BuildSample(-1);
                rslt.AddItem(item);
            }

            return rslt;
        }       //BuildSample()

        public bool UpdateSample()
        {
            logger.Trace("UpdateSample:1:");

            // Stops at the first item whose UpdateSample returns false and returns false, leaving
            // later items unchanged.
            foreach (MilUnitItem item in mTheList)
            {
                if (!item.UpdateSample())
                    return false;
            }
            return true;
        }       //UpdateSample()

        public void ClearLosses()
        {
            // Sets Hits and every entry's Loss to zero; CountValue is left as it is.
            Hits = 0;
            foreach (MilUnitItem item in mTheList)
                item.Loss = 0;
            return;
        }       //ClearLosses()


        public void SortTechLevel()
        {
            // Orders entries by ascending GetUnitLevel. List.Sort is not stable, so entries of
            // equal level may change places, which can change what first-match lookups like
            // GetType return when a type repeats.
            mTheList.Sort(
                delegate(MilUnitItem t1, MilUnitItem t2)
                {
                    return t1.GetUnitLevel().CompareTo(t2.GetUnitLevel());
                }
                );
        }

        /// <summary>
        /// Returns four counters, BASTANK, INTTANK, ADVTANK and MONSTERTANK, in that order. A new
        /// zero-count item is used for any of these types the list lacks, and entries of other
        /// types are ignored.
        /// </summary>
        public List<AirCounter> ToAirCounters(AirCounter.Status aStatus, bool aInclBlanks)
        {
            List<AirCounter> rslt = new List<AirCounter>();

            MilUnitItem item = GetType(MilUnitItem.UnitType.BASTANK);
            if (item == null)
                item = new MilUnitItem(MilUnitItem.UnitType.BASTANK, 0);
            rslt.Add(new AirCounter(item.TypeValue, item.CountValue, aStatus));

            item = GetType(MilUnitItem.UnitType.INTTANK);
            if (item == null)
                item = new MilUnitItem(MilUnitItem.UnitType.INTTANK, 0);
            rslt.Add(new AirCounter(item.TypeValue, item.CountValue, aStatus));

            item = GetType(MilUnitItem.UnitType.ADVTANK);
            if (item == null)
                item = new MilUnitItem(MilUnitItem.UnitType.ADVTANK, 0);
            rslt.Add(new AirCounter(item.TypeValue, item.CountValue, aStatus));

            item = GetType(MilUnitItem.UnitType.MONSTERTANK);
            if (item == null)
                item = new MilUnitItem(MilUnitItem.UnitType.MONSTERTANK, 0);
            rslt.Add(new AirCounter(item.TypeValue, item.CountValue, aStatus));

            return rslt;
        }

        /// <summary>
        /// One counter per entry, in list order, with no merging or padding.
        /// </summary>
        public List<AirCounter> ToAirCounters(AirCounter.Status aStatus)
        {
            List<AirCounter> rslt = new List<AirCounter>();

            foreach (MilUnitItem item in mTheList)
                rslt.Add(new AirCounter(item.TypeValue, item.CountValue, aStatus));

            return rslt;
        }

        /// <summary>
        /// Builds aLossL from entries whose Loss is above zero, merged by type through AddToStock,
        /// and returns its tiny summary. For example, losses of 2 and 3 on two BASFTR entries give
        /// one BASFTR entry of 5. This list is not changed.
        /// </summary>
        public string BuildLossString(Boolean aIsAllied, out MilUnitList aLossL)
        {
            StringBuilder sb = new StringBuilder();

            aLossL = new MilUnitList();
            foreach (MilUnitItem item in mTheList)
                if (item.Loss > 0)
                    aLossL.AddToStock(new MilUnitItem(item.TypeValue, item.Loss));

            return aLossL.ToTinySummary(aIsAllied);
        }
        

        /// <summary>
        /// Joins "count description" pairs with ", " in list order. An empty list gives an empty
        /// string.
        /// </summary>
        public string ToTinySummary(bool aIsAllied)
        {
            StringBuilder sb = new StringBuilder();
            foreach (MilUnitItem item in mTheList)
            {
                string curStr = item.CountValue + " " + MilUnitItem.ToTinyDesc(item.TypeValue, aIsAllied);
                if (sb.Length > 0)
                    sb.Append(", " + curStr);
                else
                    sb.Append(curStr);
            }
            return sb.ToString();

        }

        /// <summary>
        /// Joins each entry's ToShortProdStr with ", " in list order. An empty list gives an empty
        /// string.
        /// </summary>
        public string SummaryString(bool aIsAllied)
        {
            StringBuilder sb = new StringBuilder();
            foreach (MilUnitItem item in mTheList)
            {
                if (sb.Length > 0)
                    sb.Append(", " + item.ToShortProdStr(aIsAllied));
                else
                    sb.Append(item.ToShortProdStr(aIsAllied));
            }
            return sb.ToString();
        }

        /// <summary>
        /// For each entry of this list whose type appears in partialForce with a count of at least
        /// one (first match only), adds the result of that entry's ExtractForce to the returned
        /// list. It then removes any entries of this list left with a count below one. Types in
        /// partialForce that this list lacks are skipped.
        /// </summary>
        public MilUnitList ExtractForce(MilUnitList partialForce)
        {
            MilUnitList extractedForce = new MilUnitList();
            foreach (MilUnitItem item in mTheList)
            {
                MilUnitItem curItem = partialForce.GetType(item.TypeValue);
                if (curItem != null && curItem.CountValue >= 1) // we could go 100% of a type
                {
                    extractedForce.AddItem(item.ExtractForce(curItem));
                }
            }
            
            RemoveZeroStrength();
            return extractedForce;
        }

        public void RemoveZeroStrength()
        {
            // Drops entries whose count is zero or negative.
            mTheList.RemoveAll(x => x.CountValue < 1);
        }

        /// <summary>
        /// Ignores this instance and scales aOriginal by aPerc percent, rounding half up by adding
        /// 0.5 before the int cast. For example, 7 at 50 gives 3.5+0.5=4, and 4 at 25 gives 1.5,
        /// cast to 1. Every type is kept, even when scaled to zero.
        /// </summary>
        public MilUnitList GetPerc(MilUnitList aOriginal, double aPerc)
        {
            MilUnitList retVal = new MilUnitList();

            foreach (MilUnitItem item in aOriginal)
            {
                int curVal = (int)((item.CountValue * (aPerc / 100.0) + 0.5));
                retVal.AddItem(new MilUnitItem(item.TypeValue, curVal));
            }

            return retVal;
        }

        /// <summary>
        /// Returns new copies of the fighter entries whose type is strictly below minFighterType by
        /// MilUnitItem.AirLt. The list itself is unchanged.
        /// </summary>
        public List<MilUnitItem> GetFightersBelowType(MilUnitItem.UnitType minFighterType)
        {
            List<MilUnitItem> retVal = new List<MilUnitItem>();  
          
            foreach (MilUnitItem item in mTheList)
            {
                if (item.IsFighter() && (MilUnitItem.AirLt(item.TypeValue, minFighterType)))
                {
                    retVal.Add(new MilUnitItem(item));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Adds the incoming CountValue in place to the first entry of the same type; only an
        /// absent type gets a new entry. When merging, the incoming item's Loss is not carried
        /// over.
        /// </summary>
        public void AddToStock(MilUnitItem aMilUnitItem)
        {
            MilUnitItem temp = GetType(aMilUnitItem.TypeValue);
            if (temp != null)
            {
                temp.CountValue += aMilUnitItem.CountValue;
            }
            else
            {
                AddItem(aMilUnitItem);
            }
        }

        public void AddToStock(MilUnitList aMilUnitList)
        {
            foreach (MilUnitItem item in aMilUnitList)
            {
                AddToStock(item);
            }
        }

        /// <summary>
        /// Returns false and changes nothing when the type is missing or the request exceeds the
        /// stock. An exact match removes the entry rather than leaving a zero count. With a stock
        /// of 5, deducting 3 leaves 2, deducting 5 removes the entry, and deducting 6 returns
        /// false.
        /// </summary>
        public bool DeductFromStock(MilUnitItem aDeductAmt)
        {
            MilUnitItem temp = GetType(aDeductAmt.TypeValue);
            if (temp != null)
            {
                if (aDeductAmt.CountValue > temp.CountValue) return false;

                if (aDeductAmt.CountValue == temp.CountValue)
                {
                    mTheList.Remove(temp);
                    return true;
                }

                temp.CountValue -= aDeductAmt.CountValue;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Each item is deducted on its own. One that fails leaves its type untouched, the rest
        /// still go ahead, and no result is returned.
        /// </summary>
        public void DeductFromStock(MilUnitList aMilUnitList)
        {
            foreach (MilUnitItem item in aMilUnitList)
            {
                DeductFromStock(item);
            }
        }

        /// <summary>
        /// Looks up the target site and uses its MinItalFighterType as the floor for ITALY raids,
        /// or MinFighterType otherwise. Returns the types of this list's fighters that are strictly
        /// below that floor.
        /// </summary>
        public List<MilUnitItem.UnitType> LowFuelTypes(int aTargetSiteId, RaidItem.RaidType aRType)
        {
            SiteItem site = Utility.Work.Fronts.GetSiteById(aTargetSiteId);
            List<MilUnitItem> lowFuelType = GetFightersBelowType(
                aRType == RaidItem.RaidType.ITALY ? site.MinItalFighterType : site.MinFighterType);

            List<MilUnitItem.UnitType> retVal = new List<MilUnitItem.UnitType>();
            foreach (MilUnitItem item in lowFuelType)
            {
                retVal.Add(item.TypeValue);
            }

            return retVal;
        }       //LowFuelTypes()


        public void AddNightFighters(MilUnitList aAlliedBombers)
        {
            // Appends an INTFTR entry of 10 plus the bombers' combat power (aIsDefense true,
            // efficiency 100) divided by 6000 with integer division. For example, a power of 15000
            // gives 10+2=12. It uses Add, not AddToStock, so an existing INTFTR entry is not
            // merged.
            int extraFighters = aAlliedBombers.GetCombatPower(true, 100) / 6000; // Defend PC bonus
            mTheList.Add(new MilUnitItem(MilUnitItem.UnitType.INTFTR,
                10 + extraFighters));
        }       //AddNightFighters()


        // Removes escorts from the attack force
        public void RemoveEscorts()
        {
            // Remove the fighter planes
            mTheList.RemoveAll(
                x => (x.TypeValue == MilUnitItem.UnitType.BASFTR ||
                x.TypeValue == MilUnitItem.UnitType.INTFTR ||
                x.TypeValue == MilUnitItem.UnitType.ADVFTR ||
                x.TypeValue == MilUnitItem.UnitType.JETFTR));
        }       // RemoveEscorts()
        
        /// <summary>
        /// Resets Hits, then calls TargetUnitFire once per unit, CountValue times for each entry,
        /// and sums the returned hits. aRnd is shared, so the order of random draws follows list
        /// order.
        /// </summary>
        internal void TargetFire(ref Random aRnd, MilUnitList aEnemyForce, bool aIsDefense,
            int aOurEfficiency, int aEnemyEfficiency, int aDefenderResolve)
        {
            Hits = 0;
            foreach (MilUnitItem item in mTheList)
            {
                for (int i = 0; i < item.CountValue; i++)
                {
                    Hits += item.TargetUnitFire(ref aRnd, aEnemyForce, aIsDefense,
                                aOurEfficiency, aEnemyEfficiency, aDefenderResolve);
                }
            }
        }

        // Computes combat power of the losses
        public int GetLossPower(bool aIsDefense, int aEfficiency)
        {
            // Builds a temporary list of Loss-sized items and prices it with GetCombatPower, so
            // lost units count at the same per-unit power as live ones.
            MilUnitList losses = new MilUnitList();
            foreach (MilUnitItem item in mTheList)
            {
                if (item.Loss > 0)
                    losses.AddItem(new MilUnitItem(item.TypeValue, item.Loss));
            }

            return losses.GetCombatPower(aIsDefense, aEfficiency);
        }       //GetLossPower()

        // Computes combat power of the whole list
        public int GetCombatPower(bool aIsDefense, int aEfficiency)
        {
            int rslt = 0;

            int p, d;
            foreach (MilUnitItem item in mTheList)
            {
                // Adds per-unit power times count; the p and d outputs are discarded. For example,
                // 3 units at 40 each add 120.
                rslt += item.CountValue * item.GetCombatPower(aIsDefense, aEfficiency, out p, out d);
            }
            return rslt;
        }       //GetCombatPower()


        // set all unit counts to loss 
        public void SetAllToLoss()
        {
            // Marks every unit as lost by setting Loss to CountValue.
            foreach (MilUnitItem item in mTheList)
                item.Loss = item.CountValue;
        }

        // Returns an effiency modification amt
        // For an efficiency value, +/-
        private int EffToMod(int aEfficiency)
        {
            // Integer division truncates toward zero: 125 gives 2, 85 gives -1, and anything from
            // 91 to 109 gives 0.
            return (aEfficiency - 100) / 10;
        }

        //  Methodname: Fire
        //
        //  Description:  Causes our compenent to have hits 
        //      on to the enemy and returns the total hits scored.
        //
        //  Input:  mesgs   - Message list to update
        //          isCloud - Flag if there are clouds. Result of coin flip
        //          overGermany -   flag if plane is over Germany
        //          axisHitResults - Hit tally per type to update, may be null
        //          lowFuels - Types that are low on fuel, may be null
        // Output: 
        //      Total scored hits
        //
        public int Fire(ref Random aRnd, List<string> mesgs,
            Utility.Side aSide,
            Boolean isCloud,            // Fired in clouds
            Boolean overGermany,        // Does not nec. mean enemy territory
            List<Kvp> axisHitResults,
            List<MilUnitItem.UnitType> lowFuels
            )
        {
            int rslt = 0,
                total = 0;

            int OffModifier, DefModifier;

            foreach (MilUnitItem item in mTheList)
            {
                Boolean isLowFuel = false;
                // Low fuel is decided per entry by its type. A null lowFuels means no entry is low
                // on fuel.
                if (lowFuels != null && lowFuels.Contains(item.TypeValue))
                    isLowFuel = true;

                // Modifiers are recomputed for each entry because the low-fuel flag can differ by
                // type. The first argument is always false here.
                AirCombatTables.SetModifiers(
                    false, isCloud, overGermany, isLowFuel,
                    out DefModifier, out OffModifier
                    );

                rslt = item.Fire(ref aRnd, mesgs, 
                    aSide,
                    DefModifier, OffModifier);

                // The per-type hit tally is merged through IncHitResults, and a null list skips
                // tallying. mesgs has no such check and is written to unconditionally.
                if (axisHitResults != null) IncHitResults(axisHitResults, rslt, item.TypeValue);

                total += rslt;

                // Adds one message per entry after it fires and a total line at the end, on top of
                // whatever item.Fire adds.
                mesgs.Add(item.CountValue + " " + item.ToDesc()
                    + " scored " + rslt + " hits");
            }
            mesgs.Add(total + " total hits");
            return total;
        }       //Fire()


        /// <summary>
        /// Adds hits to the existing Kvp for aType or appends a new one, so the list keeps one
        /// record per type as long as only this method adds to it.
        /// </summary>
        public static void IncHitResults(List<Kvp> axisHitResults, int hits, MilUnitItem.UnitType aType)
        {
            Kvp item = axisHitResults.Find(x => x.Type == aType);
            if (item != null)
                item.Inc(hits);
            else
                axisHitResults.Add(new Kvp(aType, hits));
        }

        // Marks losses for aUnitType, returning hits remaining
        public int LossesByType(MilUnitItem.UnitType aUnitType, int hitsToDo)
        {
            // The loss added is capped at the entry's CountValue, and the leftover hits are
            // returned. For example, 5 hits on 3 units add 3 to Loss and return 2. A missing type
            // returns all the hits.
            int toDo;
            int remHitsToDo = hitsToDo;
            MilUnitItem item = GetType(aUnitType);
            if (item != null)
            {
                toDo = hitsToDo;
                if (toDo > item.CountValue)
                    toDo = item.CountValue;
                item.Loss += toDo;
                remHitsToDo -= toDo;
            }
            return remHitsToDo;
        }

        /// <summary>
        /// Starts from JETBMB and takes any entry whose type is AirLtEqual to the current best. The
        /// result is the lowest type present by that ordering, or JETBMB when none compares lower
        /// or equal. Entries of every type are compared, fighters included.
        /// </summary>
        public MilUnitItem.UnitType GetMinBomberType()
        {
            MilUnitItem.UnitType retVal = MilUnitItem.UnitType.JETBMB;

            foreach (MilUnitItem item in mTheList)
            {
                if (MilUnitItem.AirLtEqual(item.TypeValue, retVal))
                {
                    retVal = item.TypeValue;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Same scan as GetMinBomberType, seeded with JETFTR.
        /// </summary>
        public MilUnitItem.UnitType GetMinFighterType()
        {
            MilUnitItem.UnitType retVal = MilUnitItem.UnitType.JETFTR;

            foreach (MilUnitItem item in mTheList)
            {
                if (MilUnitItem.AirLtEqual(item.TypeValue, retVal))
                    retVal = item.TypeValue;
            }

            return retVal;
        }

        // Removes bombers/fighters and returns separate list
        public MilUnitList GetAllOfType(MilUnitItem.UnitType aUnitType)
        {
            // Only BASBMB (all bombers) or BASFTR (all fighters) selects anything; any other type
            // returns an empty list and leaves this one intact. Walking backwards stops RemoveAt
            // from shifting unvisited indices, and the result holds new items in reverse list
            // order.
            MilUnitList rslt = new MilUnitList();

            for (int i = mTheList.Count - 1; i >= 0; i--)
            {
                MilUnitItem item = mTheList[i];

                if (aUnitType == MilUnitItem.UnitType.BASBMB &&
                    item.IsBomber()
                    ||
                    aUnitType == MilUnitItem.UnitType.BASFTR &&
                    item.IsFighter())
                {
                    rslt.AddItem(item);
                    mTheList.RemoveAt(i);
                }
            }
            return rslt;
        }       // GetAllOfType()


        /// <summary>
        /// Sums CountValue over all fighter entries.
        /// </summary>
        public int GetFighterCount()
        {
            int totalFtrs = 0;

            for (int i = mTheList.Count - 1; i >= 0; i--)
            {
                MilUnitItem item = mTheList[i];
                if (item.IsFighter())
                {
                    totalFtrs += item.CountValue;
                }
            }
            return totalFtrs;
        }


        /// <summary>
        /// Sums CountValue over all entries; losses are not subtracted.
        /// </summary>
        public int GetTotalCount()
        {
            int rslt = 0;
            foreach (MilUnitItem item in mTheList)
                rslt += item.CountValue;
            return rslt;
        }

        /// <summary>
        /// Sums Loss over all entries.
        /// </summary>
        public int GetTotalLosses()
        {
            int rslt = 0;
            foreach (MilUnitItem item in mTheList)
                rslt += item.Loss;

            return rslt;
        }

        /// <summary>
        /// Takes up to aCount fighters, lowest type first in the order BASFTR, INTFTR, ADVFTR,
        /// JETFTR, and removes them from this list. For example, aCount 10 with 4 BASFTR and 8
        /// INTFTR moves all 4 BASFTR and 6 INTFTR, leaving 2 INTFTR here.
        /// </summary>
        public MilUnitList GetLowestTypes(int aCount)
        {
            MilUnitList retVal = new MilUnitList();

            int remCount = aCount;
            remCount = ExtractLowestType(MilUnitItem.UnitType.BASFTR, remCount, retVal);
            remCount = ExtractLowestType(MilUnitItem.UnitType.INTFTR, remCount, retVal);
            remCount = ExtractLowestType(MilUnitItem.UnitType.ADVFTR, remCount, retVal);
            remCount = ExtractLowestType(MilUnitItem.UnitType.JETFTR, remCount, retVal);
            return retVal;
        }

        /// <summary>
        /// Returns the count still wanted, and 0 once remaining is below one. A whole entry is
        /// moved when it fits; otherwise it is split and the remainder stays here. Only the first
        /// entry of the type is used.
        /// </summary>
        private int ExtractLowestType(MilUnitItem.UnitType aUnitType, int remaining, MilUnitList rslt)
        {
            if (remaining < 1)
                return 0;
            MilUnitItem item = GetType(aUnitType);
            int iCount = remaining;

            if (item != null && item.CountValue > 0)
            {
                if (item.CountValue <= iCount)
                {
                    rslt.AddItem(item);
                    mTheList.Remove(item);
                    iCount -= item.CountValue;
                }
                else
                {
                    MilUnitItem extracted = new MilUnitItem(item.TypeValue, iCount);
                    item.CountValue -= iCount;
                    rslt.AddItem(extracted);
                    iCount = 0;
                }
            }
            return iCount;
        }

        /// <summary>
        /// The full type name, "Crisis.MilUnitList".
        /// </summary>
        public static string CLASS_NAME = typeof(MilUnitList).ToString();
        /// <summary>
        /// A single static NLog logger shared by all instances and static methods.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
    }       //class MilUnitList
}
