/*
 * Holds an ordered list of game events plus a current-position index, and lets callers look events
 * up by type, side, completion flag, turn date, first string argument or text. It also fires the
 * events that fall due on a given turn. ProcessEvents walks the whole list for each turn, runs
 * each pending event whose formatted turn date matches, and marks it completed so it fires only
 * once. The list can be saved to and loaded from XML through ToXML/FromXML and WriteFile/ReadFile,
 * where ReadFile replaces the current contents with what the file holds. SampleGame builds the
 * default scenario's event list in code, and Tester exercises copying, lookup, removal and a file
 * round trip.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Crisis;
using NLog;

namespace Crisis
{
    /// <summary>
    /// Keeps an insertion-ordered list of EventItem plus an index into it. The public property pair
    /// TheListValue/CurIdxValue is what XmlSerializer reads and writes, and the class has the
    /// public parameterless constructor that XmlSerializer requires.
    /// </summary>
    [Serializable()]
    public class EventList
    {
        /// <summary>
        /// Backing list in insertion order; every lookup below scans it from index 0, so the first
        /// match wins.
        /// </summary>
        private List<EventItem> mTheList;
        /// <summary>
        /// Current position in mTheList; -1 after Reset means no current item, and GetCurrentItem
        /// returns null for any value outside 0..Count-1.
        /// </summary>
        private int mCurIdx;

        /// <summary>
        /// Read/Write. 
        /// </summary>
        public List<EventItem> TheListValue
        {
            // Returns the live internal list, so callers that modify it change this object
            // directly.
            get { return mTheList; }
            // Stores the given reference as is, unlike Set, which copies the list; the caller and
            // this object then share one list.
            set { mTheList = value; }
        }
        /// <summary>
        /// Read/Write. 
        /// </summary>
        public int CurIdxValue
        {
            get { return mCurIdx; }
            // No range check here; an index past the end is tolerated because GetCurrentItem
            // guards it.
            set { mCurIdx = value; }
        }
        /// <summary>
        /// Read/Write, if out of range, return null/no change.
        /// </summary>
        [XmlIgnore]
        public EventItem this[int index]
        {
            // Same guard as GetItem: an out-of-range read returns null instead of throwing, so a
            // null return can mean either a bad index or a stored null.
            get { if ((index < 0) || (index >= mTheList.Count)) return null; return mTheList[index]; }
            // Writes only replace existing slots; an out-of-range write is silently dropped, so
            // AddItem is the only way to grow the list.
            set { if ((index < 0) || (index >= mTheList.Count)) return; mTheList[index] = value; }
        }
        #region CLASS_NAME
        /// <summary>
        /// Type.ToString yields the namespace-qualified name, "Crisis.EventList".
        /// </summary>
        public static String CLASS_NAME = typeof(EventList).ToString();
        #endregion CLASS_NAME
        #region logger
        /// <summary>
        /// logging reference
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        #endregion logger
        #region constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public EventList()
        {
            // Leaves an empty list and index -1, which is also the state XmlSerializer starts from
            // when it creates an instance.
            Reset();
        }

        /// <summary>
        /// Constructor setting both values.
        /// </summary>
        /// <param name="aTheList"></param>
        /// <param name="aCurIdx"></param>
        public EventList(List<EventItem> aTheList, Int32 aCurIdx)
        {
            // Goes through Set, so the caller's list object is copied while its items are shared.
            Set(aTheList, aCurIdx);
        }

        /// <summary>
        /// Copy constructor (makes a copy).
        /// </summary>
        public EventList(EventList aItem)
        {
            // Shares the source's items but not its list, so adding or removing here leaves
            // aItem's list untouched, while changes made to a shared item show in both.
            Set(aItem);
        }
        /// <summary>
        /// Reset as default constructor.
        /// </summary>
        public void Reset()
        {
            // A fresh list rather than Clear, so any list previously handed out through
            // TheListValue is left untouched.
            mTheList = new List<EventItem>();
            mCurIdx = -1;
        }

        /// <summary>
        /// Set as constructor.
        /// </summary>
        /// <param name="aTheList">Event list.</param>
        /// <param name="aCurIdx">Current index.</param>
        public void Set(
            List<EventItem> aTheList, Int32 aCurIdx)
        {
            // The List<T> copy constructor gives this object its own list holding the same item
            // references; a null aTheList throws ArgumentNullException.
            mTheList    = new List<EventItem>(aTheList);
            mCurIdx     = aCurIdx;
        }

        /// <summary>
        /// Set as copy constructor.
        /// </summary>
        /// <param name="aFrom">Make copy of item.</param>
        public void Set(EventList aFrom)
        {
            // A null aFrom throws here; ReadFile relies on this to turn an empty file into a
            // failure.
            mTheList = new List<EventItem>(aFrom.mTheList);
            mCurIdx  = aFrom.mCurIdx;
        }
        #endregion constructor
        #region ListFunctions
        public void AddItem(EventItem item)
        {
            // Stores a new EventItem built from the argument rather than the caller's reference,
            // unlike Set and the copy constructor, which keep the original item objects.
            EventItem copy = new EventItem(item);
            mTheList.Add(copy);
        }
        public Int32 GetCount()
        {
            return mTheList.Count;
        }
        public EventItem GetItem(Int32 idx)
        {
            // Same bounds rule as the indexer getter: null for a negative or too-large index.
            if (idx < 0 || idx >= mTheList.Count) return null;
            return mTheList[idx];
        }
        /// <summary>
        /// Find & remove by index, Fail if out of bounds, return true if found/removed, false if not found.
        /// </summary>
        /// <param name="aIdx"></param>
        /// <returns></returns>
        public Boolean RemoveAt(Int32 aIdx)
        {
            // Out-of-range input returns false rather than throwing; for example, with 3 items,
            // RemoveAt(3) returns false.
            if (aIdx < 0 || aIdx >= mTheList.Count) return false;
            // Later items shift down one place. mCurIdx is left unchanged, so afterwards it may
            // name a different item, or point past the end, where GetCurrentItem returns null.
            mTheList.RemoveAt(aIdx);
            return true;
        }
        /// <summary>
        /// C# enum seemingly does not need/allow using higher level generic
        /// enumerator type.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // Having a public GetEnumerator is enough for foreach. Items come out typed as Object,
            // so a loop that declares an EventItem variable casts each one.
            foreach (Object s in mTheList)
            {
                yield return s;
            }
        }
        #endregion  ListFunctions
        #region FindItems
        /// <summary>
        /// If not found, return -1.
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Int32 FindEType(EventItem.EType aValue)
        {
            // Linear scan from the start; with several items of the same type, only the lowest
            // index is returned.
            for (Int32 i = 0; i < mTheList.Count; i++)
            {
                if (mTheList[i].ETypeValue == aValue)
                    return i;
            }
            return -1;
        }
        public EventItem GetEType(EventItem.EType aValue)
        {
            // Item-returning counterpart of FindEType, with the same first-match order; it returns
            // null where FindEType returns -1.
            foreach (EventItem tf in mTheList)
            {
                if (tf.ETypeValue == aValue)
                    return tf;
            }
            return null;
        }
        public Int32 FindESide(Utility.Side aValue)
        {
            // Index of the first item on the given side, or -1.
            for (Int32 i = 0; i < mTheList.Count; i++)
            {
                if (mTheList[i].ESideValue == aValue)
                    return i;
            }
            return -1;
        }
        public EventItem GetESide(Utility.Side aValue)
        {
            // First item on the given side, or null.
            foreach (EventItem tf in mTheList)
            {
                if (tf.ESideValue == aValue)
                    return tf;
            }
            return null;
        }
        public Int32 FindCompleted(Boolean aValue)
        {
            // FindCompleted(false) gives the index of the earliest pending event in list order.
            for (Int32 i = 0; i < mTheList.Count; i++)
            {
                if (mTheList[i].CompletedValue == aValue)
                    return i;
            }
            return -1;
        }
        public EventItem GetCompleted(Boolean aValue)
        {
            // First item whose completion flag equals aValue, or null.
            foreach (EventItem tf in mTheList)
            {
                if (tf.CompletedValue == aValue)
                    return tf;
            }
            return null;
        }
        public Int32 FindTurn(DateTime aValue)
        {
            Int32 i;
            // Dates are compared through their Utility.FormatSlashTime text, not as DateTime
            // values, so two dates match when their formatted strings are equal. The target string
            // is built once, outside the loop.
            String sv = Utility.FormatSlashTime(aValue);
            for (i = 0; i < mTheList.Count; i++)
            {
                // Each item's turn is formatted on every pass; the cost grows with list length.
                if (Utility.FormatSlashTime(mTheList[i].TurnValue) == sv)
                    return i;
            }
            return -1;
        }
        public EventItem GetTurn(DateTime aValue)
        {
            // Same text-based date match as FindTurn, returning the item instead of its index.
            String sv = Utility.FormatSlashTime(aValue);
            foreach (EventItem tf in mTheList)
            {
                if (Utility.FormatSlashTime(tf.TurnValue) == sv)
                    return tf;
            }
            return null;
        }
        public Int32 FindStringArg1(String aValue)
        {
            for (Int32 i = 0; i < mTheList.Count; i++)
            {
                // String == is an ordinal, case-sensitive comparison, and a null argument matches
                // an item whose StringArg1Value is null.
                if (mTheList[i].StringArg1Value == aValue)
                    return i;
            }
            return -1;
        }
        public EventItem GetStringArg1(String aValue)
        {
            foreach (EventItem tf in mTheList)
            {
                // First item with an equal StringArg1Value, or null.
                if (tf.StringArg1Value == aValue)
                    return tf;
            }
            return null;
        }
        public Int32 FindText(String aValue)
        {
            for (Int32 i = 0; i < mTheList.Count; i++)
            {
                // Same ordinal rule as FindStringArg1, applied to the event's text.
                if (mTheList[i].TextValue == aValue)
                    return i;
            }
            return -1;
        }
        public EventItem GetText(String aValue)
        {
            foreach (EventItem tf in mTheList)
            {
                // First item with equal text, or null.
                if (tf.TextValue == aValue)
                    return tf;
            }
            return null;
        }
        public EventItem GetCurrentItem()
        {
            // Bounds-checked against the current count, so a stale mCurIdx after RemoveAt or Set
            // returns null instead of throwing.
            if (mCurIdx < 0 || mCurIdx >= mTheList.Count) return null;
            return mTheList[mCurIdx];
        }
        #endregion FindItems
        #region System.Object
        /// <summary>
        /// Protect static ToString for possibly null object.
        /// Note static ToString is rarely used vs object.ToString().
        /// </summary>
        /// <param name="aValue">The object whose ToString to call, or 'null'
        /// if object is null.</param>
        /// <returns></returns>
        public static String ToStringP(EventList aValue)
        {
            // Lets callers print a possibly null list without a null check of their own.
            if (aValue == null)
                return "null";
            return aValue.ToString();
        }
        public override String ToString()
        {
            // Reports only the item count, never the items; a null list prints as "null" rather
            // than throwing.
            return
                "mTheList= " + ((mTheList == null) ? "null" : "(Cnt=" + mTheList.Count + ")") +
                ", mCurIdx=" + mCurIdx;
        }
        public void Logit(LogLevel aLevel, String aIndent, String aHeader,
            IdLibrary.LogDocDepth aDepth)
        {
            // Builds the text first; when the level is disabled, the builder returns an empty
            // string, which is then passed to logger.Log.
            String sw = LogitDetailToString(aLevel, aIndent, aHeader, aDepth);
            logger.Log(aLevel, sw);
        }
        public String LogitDetailToString(LogLevel aLevel, String aIndent, String aHeader,
            IdLibrary.LogDocDepth aDepth)
        {
            // Skips all formatting work, including every per-item call, when the logger would not
            // emit this level.
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel)) return "";
            StringBuilder sw = new StringBuilder();
            // Count as one item if minimum.
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                // MINIMUM depth gives one line with index and count and no items, ending in a
                // colon.
                sw.Append(
                    aIndent + aHeader + " EventList. CurIdx=" + mCurIdx +
                    ", item count=" + mTheList.Count + ":");
            }
            else
            {
                // The leading blank line starts the multi-line dump on its own line after the
                // logger's own prefix.
                sw.AppendLine();
                sw.AppendLine(
                    aIndent + aHeader + " EventList. CurIdx=" + mCurIdx +
                    ", item count=" + mTheList.Count + " (" + aDepth + "):");
                for (Int32 i = 0; i < mTheList.Count; i++)
                {
                    // Each item logs itself four spaces deeper, with "[i]:" as its header; for
                    // example, the second item gets header "[1]:".
                    sw.AppendLine(mTheList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", aDepth));
                }
                // Closing marker at the item indent, without a trailing newline, so the caller
                // decides what follows.
                sw.Append(aIndent + "    End of EventList");
            }
            return sw.ToString();
        }
        #endregion System.Object
        #region Serialization
        /// <summary>
        /// Serialize this to an XML string.
        /// </summary>
        /// <returns>XML string, default encoding -- UTF-8.</returns>
        /// <exception cref="System.Exception">if there was an exception.</exception>
        public String ToXML()
        {
            try
            {
                // UTF-8
                XmlSerializer mySerializer = new XmlSerializer(
                    typeof(EventList));
                using (StringWriter sw = new IdLibrary.Utf8StringWriter())
                {
                    // The writer is disposed by the using block after ToString has captured the
                    // text.
                    mySerializer.Serialize(sw, this);
                    return sw.ToString();
                }
            }
            catch (Exception ex)
            {
                // Logs the full exception, then rethrows it wrapped with "ToXML" as the message
                // and the original as the inner exception.
                logger.Error("ToXML: Exception '" + ex + "'");
                throw new Exception("ToXML", ex);
            }
        }

        /// <summary>
        /// Deserialize this from an XML string. Empty/null string is accepted but not changed.
        /// </summary>
        /// <param name="xml">XML string</param>
        /// <returns>Resulting object, or null if string was empty</returns>
        /// <exception cref="System.Exception">if there was an exception.</exception>
        public EventList FromXML(String xml)
        {
            // Builds and returns a new object; the instance this is called on is not changed.
            // ReadFile copies the result in with Set.
            EventList input = null;
            // Null or empty input skips deserializing and returns null, with no exception.
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer mySerializer = new XmlSerializer(typeof(EventList));
                    // The cast assumes the XML root is an EventList; any parse or type error is
                    // caught below.
                    input = (EventList)mySerializer.Deserialize(new StringReader(xml));
                }
                catch (Exception ex)
                {
                    logger.Error("FromXML: Got exception '" + ex + "'");
                    // Wrapped rethrow mirrors ToXML, so callers see one exception type with the
                    // cause inside.
                    throw new Exception("FromXML", ex);
                }
            }
            return input;
        }

        /// <summary>
        /// Write as file, with logging and exception protection.
        /// </summary>
        /// <param name="fileName">Write out XML serialization to this file name.</param>
        /// <returns>true if success.</returns>
        public Boolean WriteFile(String fileName)
        {
            try
            {
                // Serializes before opening the file, so a serialization failure never creates or
                // truncates the target.
                string xml = ToXML();
                // StreamWriter creates the file or overwrites an existing one; the using block
                // closes it even if Write throws.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName))
                {
                    sw.Write(xml);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at Info and reported as false; no exception escapes.
                logger.Info("WriteFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read as file, with logging and exception protection.
        /// </summary>
        /// <param name="fileName">Read in XML serialization of this file name. This throws
        /// an exception if somehow the contents of the file are too long for string.</param>
        /// <returns>true if success.</returns>
        public Boolean ReadFile(String fileName)
        {
            try
            {
                // The path is taken relative to the process's current directory when not absolute.
                System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
                // Contents of file may be too long. System.IO.File not supported on all targets
                // but available on desktops, seems more closely linked to IO and closer.
                String tmp = sr.ReadToEnd();
                // Closed before parsing, so the file handle is released before FromXML runs.
                sr.Close();
                // An empty file makes FromXML return null, so the next Set throws and the method
                // returns false.
                EventList tmpItem = FromXML(tmp);
                // Replaces both the list and the current index with the file's values; the
                // existing items are dropped.
                Set(tmpItem);
            }
            catch (Exception ex)
            {
                // Any failure, from opening through parsing, is logged at Info and reported as
                // false; on such a failure the object keeps its previous contents.
                logger.Info("ReadFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }
        #endregion Serialization
        #region Testing
        ////////////////////////////////////////////////////
        // Test code
        /// <summary>
        /// Run testing for this object.
        /// </summary>
        /// <returns>false if test fails.</returns>
        public static Boolean Tester()
        {
            // Relative name, so the test writes into the working directory and overwrites any
            // earlier file of that name.
            String fn = "testEvent.xml";
            EventItem sampleItem, sampleItem2, sampleItem3;
            EventList originalList;
            EventList testList;
            Int32 gotIdx;

            // Add a few items for test, not a full list.
            try
            {
                logger.Info("");
                // Index 2 with a single item, so GetCurrentItem on this list would return null;
                // the constructor does not validate the index.
                originalList =
                    new EventList(new List<EventItem>(), 2);
                sampleItem = EventItem.BuildSample(1);
                // Create a list with one item.
                originalList.AddItem(sampleItem);
                // Make sure no runtime exception in list of 1.
                logger.Info("Tester:2: 1 item list string=[" + originalList.ToString() + "]");

                // Copy the passed list, then overload the copy.
                testList =
                    new EventList(originalList);
                // Add a second item.
                sampleItem2 = EventItem.BuildSample(2);
                // testList's first item is the same object as originalList's, shared by the copy
                // constructor. The items added here are new objects built by AddItem.
                testList.AddItem(sampleItem2);
                // Add a third item.
                sampleItem3 = EventItem.BuildSample(3);
                // testList now has 3 items while originalList still has 1, since the copy
                // constructor gave testList its own list.
                testList.AddItem(sampleItem3);
                testList.Logit(LogLevel.Info, "", "Tester:3: List2:",
                    IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Build list section got ex: " + ex);
                return false;
            }
            // Test index/find routines.
            try
            {
                testList.Logit(LogLevel.Info, "", "Tester:4: created list:",
                    IdLibrary.LogDocDepth.MAX);
                // Expects -1, so this check passes only if no sample item has the UNKNOWN type.
                gotIdx = testList.FindEType(EventItem.EType.UNKNOWN);
                if (gotIdx >= 0)
                {
                    logger.Info("Tester: FindEType(-1) succeeded, returning false");
                    return false;
                }
                // The first item always matches its own type, so this returns 0 unless the list is
                // empty; an empty list makes testList[0] null, and the exception is caught below.
                gotIdx = testList.FindEType(testList[0].ETypeValue);
                if (gotIdx < 0)
                {
                    logger.Info("Tester:5: FindEType(list2[0].ETypeValue) failed, returning false");
                    return false;
                }
                // Now remove it & see if possible.
                if (!testList.RemoveAt(gotIdx))
                {
                    logger.Info("Tester:6: list2.RemoveAt(" + gotIdx + ") failed, returning false");
                    return false;
                }
                testList.Logit(LogLevel.Info, "", "Tester: After remove, list2:",
                    IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Build list section got ex: " + ex);
                return false;
            }
            // Test read and write.
            try
            {
                // Write it to a file, read it to a different item.
                if (!testList.WriteFile(fn))
                {
                    logger.Info("Tester:7: list2 WriteFile(" + fn + ") failed, returning false");
                    return false;
                }
                // Read in the list on the lesser one, overwriting it.
                if (!originalList.ReadFile(fn))
                {
                    logger.Info("Tester:8: ReadFile(" + fn + ") failed, returning false");
                    return false;
                }
                // We should now have 2 items.
                originalList.Logit(LogLevel.Info, "", "Tester:9: Read " + fn + ":",
                    IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Read/Write list section got ex: " + ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Build an EventList as test sample.
        /// </summary>
        /// <param name="aValue">Any values not <c>aValue</c> compatible 
        /// default to not compatible. 1, 2, 3</param>
        /// <returns></returns>
        public static EventList BuildSample(Int32 aValue)
        {
            EventItem sampleItem;
            // Current index 1 points at the middle of the three items added below.
            EventList result =
                new EventList(new List<EventItem>(), 1);
            // Values 1, 2 and 3 each produce three items built from that same sample number; any
            // other value produces three items from sample -1.
            if (aValue == 1 || aValue == 2 || aValue == 3)
            {
                sampleItem = EventItem.BuildSample(aValue);
                result.AddItem(sampleItem);
                sampleItem = EventItem.BuildSample(aValue);
                result.AddItem(sampleItem);
                sampleItem = EventItem.BuildSample(aValue);
                result.AddItem(sampleItem);
            }
            else // Else to default not compatible.
            {
                sampleItem = EventItem.BuildSample(-1);
                result.AddItem(sampleItem);
                sampleItem = EventItem.BuildSample(-1);
                result.AddItem(sampleItem);
                sampleItem = EventItem.BuildSample(-1);
                result.AddItem(sampleItem);
            }
            return result;
        }
        /// <summary>
        /// Update the sample of every item, false if any fails.
        /// </summary>
        /// <returns></returns>
        public Boolean UpdateSample()
        {
            logger.Trace("UpdateSample:1:");
            // Stops at the first item whose UpdateSample fails; the items before it have already
            // been updated and stay that way.
            foreach (EventItem tf in mTheList)
            {
                if (!tf.UpdateSample())
                    return false;
            }
            return true;
        }
        ///<summary>
        /// Originally a hard coded action table.list, moved to an enumerable list,
        /// and later made a XML file. This is how to reproduce if XML is deleted.
        ///</summary>
        public static EventList SampleGame()
        {
            // Starts from the default constructor: empty list, index -1. Every event added below
            // is marked not completed, so each one can fire once.
            EventList result = new EventList();
            EventItem anItem;
            // All in English, ok, consider InternationalN if we start with languages.
            // Western allies part.
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 1, 1), "Southern",
               MilUnitItem.UnitType.BASTANK.ToString(), 38,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 2, 1), "Southern",
               MilUnitItem.UnitType.INTTANK.ToString(), 29,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 3, 1), "Southern",
               MilUnitItem.UnitType.INTTANK.ToString(), 29,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 5, 1), "Southern",
               MilUnitItem.UnitType.BASTANK.ToString(), 39,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 6, 1), "Southern",
               MilUnitItem.UnitType.INTTANK.ToString(), 19,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 8, 1), "Southern",
               MilUnitItem.UnitType.INTTANK.ToString(), 19,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 11, 1), "Southern",
               MilUnitItem.UnitType.ADVTANK.ToString(), 13,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 12, 1), "Southern",
               MilUnitItem.UnitType.BASTANK.ToString(), 23,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1945, 1, 1), "Southern",
               MilUnitItem.UnitType.INTTANK.ToString(), 23,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1945, 2, 1), "Southern",
               MilUnitItem.UnitType.ADVTANK.ToString(), 8,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1945, 4, 1), "Southern",
               MilUnitItem.UnitType.ADVTANK.ToString(), 29,
               "Allied reinforcements have arrived in the south.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADVANCE, Utility.Side.WESTALLY,
               false, new DateTime(1944, 6, 1), "Western",
               MilUnitItem.UnitType.BASTANK.ToString(), 82,
               "Allies landed ashore at D-Day!");
            // This Western entry comes after 1945 dates; because ProcessEvents scans the whole
            // list every turn, list order matters only for the order of messages. It shares the
            // 1944-06-01 turn with a Southern entry, and both fire on that turn.
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 7, 1), "Western",
               MilUnitItem.UnitType.INTTANK.ToString(), 46,
               "Allied reinforcements have arrived in the west.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 8, 1), "Western",
               MilUnitItem.UnitType.INTTANK.ToString(), 26,
               "Allied reinforcements have arrived in the west.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 9, 1), "Western",
               MilUnitItem.UnitType.INTTANK.ToString(), 26,
               "Allied reinforcements have arrived in the west.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 10, 1), "Western",
               MilUnitItem.UnitType.BASTANK.ToString(), 26,
               "Allied reinforcements have arrived in the west.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1944, 11, 1), "Western",
               MilUnitItem.UnitType.ADVTANK.ToString(), 8,
               "Allied reinforcements have arrived in the west.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1945, 1, 1), "Western",
               MilUnitItem.UnitType.BASTANK.ToString(), 18,
               "Allied reinforcements have arrived in the west.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1945, 2, 1), "Western",
               MilUnitItem.UnitType.ADVTANK.ToString(), 18,
               "Allied reinforcements have arrived in the west.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1945, 4, 1), "Western",
               MilUnitItem.UnitType.INTTANK.ToString(), 33,
               "Allied reinforcements have arrived in the west.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1945, 5, 1), "Western",
               MilUnitItem.UnitType.ADVTANK.ToString(), 8,
               "Allied reinforcements have arrived in the west.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
               false, new DateTime(1945, 8, 1), "Western",
               MilUnitItem.UnitType.ADVTANK.ToString(), 12,
               "Allied reinforcements have arrived in the west.");
            result.AddItem(anItem);


            // Eastern part.
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1944, 1, 1), "Eastern",
               MilUnitItem.UnitType.INTTANK.ToString(), 18,
               "Soviet reinforcements have arrived.");
            // Eastern entries use the EASTALLY side with a single message text; like the others,
            // they fire purely by date match.
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1944, 2, 1), "Eastern",
               MilUnitItem.UnitType.BASTANK.ToString(), 34,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1944, 3, 1), "Eastern",
               MilUnitItem.UnitType.INTTANK.ToString(), 22,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1944, 4, 1), "Eastern",
               MilUnitItem.UnitType.BASTANK.ToString(), 34,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1944, 5, 1), "Eastern",
               MilUnitItem.UnitType.INTTANK.ToString(), 31,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1944, 7, 1), "Eastern",
               MilUnitItem.UnitType.INTTANK.ToString(), 14,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1944, 11, 1), "Eastern",
               MilUnitItem.UnitType.INTTANK.ToString(), 12,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1944, 12, 1), "Eastern",
               MilUnitItem.UnitType.ADVTANK.ToString(), 12,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1945, 1, 1), "Eastern",
               MilUnitItem.UnitType.BASTANK.ToString(), 22,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1945, 3, 1), "Eastern",
               MilUnitItem.UnitType.INTTANK.ToString(), 15,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1945, 4, 1), "Eastern",
               MilUnitItem.UnitType.ADVTANK.ToString(), 8,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1945, 5, 1), "Eastern",
               MilUnitItem.UnitType.ADVTANK.ToString(), 28,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1945, 7, 1), "Eastern",
               MilUnitItem.UnitType.ADVTANK.ToString(), 18,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            anItem = new EventItem(EventItem.EType.ADDALLIED, Utility.Side.EASTALLY,
               false, new DateTime(1945, 8, 1), "Eastern",
               MilUnitItem.UnitType.INTTANK.ToString(), 14,
               "Soviet reinforcements have arrived.");
            result.AddItem(anItem);
            // The caller receives a list of 14 Southern-labelled, 11 Western-labelled and 14
            // Eastern-labelled events.
            return result;
        }
        /// <summary>
        /// Check actions, given our current turn.
        /// </summary>
        /// <param name="aTurn"></param>
        /// <param name="mesgs"></param>
        public void ProcessEvents(DateTime aTurn, List<ResultLine> mesgs)
        {
            Int32 i;
            // The turn is compared as formatted text, the same way FindTurn does, so an event's
            // date must format identically to the turn to fire.
            String myTurnString = Utility.FormatSlashTime(aTurn);
            // Did we do any actions?
            Boolean didAction = false;
            // A blank line, a centered "Events" header and another blank line are always appended,
            // even when no event fires.
            mesgs.Add(new ResultLine());
            mesgs.Add(new ResultLine("Events", Utility.HeaderBrush,
                ResultBox.CenterState.CENTER));
            mesgs.Add(new ResultLine());
            // Every item is checked on every call; there is no early exit, so several events due
            // on the same turn all run, in list order.
            for (i = 0; i < mTheList.Count; i++)
            {
                EventItem anItem = mTheList[i];
                String aTurnString = Utility.FormatSlashTime(anItem.TurnValue);
                // The completed flag makes a second call for the same turn skip events already
                // run.
                if (!anItem.CompletedValue &&
                    aTurnString == myTurnString)
                {
                    switch (anItem.ETypeValue)
                    {
                        case EventItem.EType.ADVANCE:
                            // Runs the advance with the event's first string argument and its
                            // integer argument, appending output lines to mesgs.
                            anItem.AdvanceEvent(anItem.StringArg1Value, mesgs, anItem.IntArg2Value);
                            anItem.CompletedValue = true;
                            break;
                        case EventItem.EType.ADDALLIED:
                            // Passes the first string argument, the integer argument and the
                            // second string argument to AddAlliedEvent, which appends its own
                            // result lines.
                            anItem.AddAlliedEvent(anItem.StringArg1Value, mesgs,
                                anItem.IntArg2Value, anItem.StringArg2Value);
                            anItem.CompletedValue = true;
                            break;
                        // These only appear officially on the next turn screen.
                        case EventItem.EType.WESTOFFENSE:
                        case EventItem.EType.SOUTHOFFENSE:
                        case EventItem.EType.EASTOFFENSE:
                            // Offensive events produce no lines here; they are only marked
                            // completed.
                            anItem.CompletedValue = true;
                            break;
                        default:
                            // An unrecognized type adds an error line but is not marked completed,
                            // so it reports again on any later call for the same turn.
                            mesgs.Add(new ResultLine(
                                "Unknown event type '" + anItem.ETypeValue + "'",
                                ResultBox.CenterState.LEFT));
                            break;
                    }
                    // Set for every due item, including unknown types, so the "None" line appears
                    // only when nothing fell due on this turn.
                    didAction = true;
                }
            }
            if (!didAction)
            {
                // A single centered "None" in black stands in for an empty events section.
                mesgs.Add(new ResultLine("None",
                    System.Drawing.Brushes.Black,
                    ResultBox.CenterState.CENTER));
            }
        }
        #endregion Testing
    }
}
