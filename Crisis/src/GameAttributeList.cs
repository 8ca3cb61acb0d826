using System;
using System.Collections.Generic;
using NLog;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace Crisis
{
    // This class is a collection of GameAttributeItem values
    // Its more of support library than a list itself
    [Serializable]
    public class GameAttributeList
    {
        /// <summary>
        /// AddItem and Set store copies, but GetItem, GetId, the other Get searches and the indexer
        /// return the stored objects. Edits made through them change the list.
        /// </summary>
        private List<GameAttributeItem> mTheList;
        /// <summary>
        /// mCurIdx is never checked against the list. A value of -1, or any index past the end,
        /// only makes GetCurrentItem return null.
        /// </summary>
        private int mCurIdx;

        // properties
        //
        public List<GameAttributeItem> TheListValue
        {
            // Keeps the caller's list reference without copying, unlike Set.
            set { mTheList = value; }
            get { return mTheList; }
        }
        public int CurIdxValue
        {
            set { mCurIdx = value; }
            get { return mCurIdx; }
        }
        // Indexer, which needs to be ignored in XML serialization
        [XmlIgnore]
        public GameAttributeItem this[int index]
        {
            get
            {
                // Out-of-range reads give null instead of throwing.
                if (index < 0 || index >= mTheList.Count) { return null; }
                return mTheList[index];
            }
            set
            {
                // Out-of-range writes are ignored silently, so the indexer can never append.
                if (index < 0 || index >= mTheList.Count) { return; }
                // Stores the given reference as is, without copying; null is accepted.
                mTheList[index] = value;
            }
        }

        // default and full constructors
        public GameAttributeList() { Reset(); }
        public GameAttributeList(List<GameAttributeItem> aTheList, int aCurIdx)
        {
            Set(aTheList, aCurIdx);
        }
        public GameAttributeList(GameAttributeList aItem) { Set(aItem); }

        /// <summary>
        /// Leaves a non-null empty list, because Count is used throughout without a null check. The
        /// default constructor calls this, so deserialization also starts from an empty list.
        /// </summary>
        public void Reset()
        {
            mTheList = new List<GameAttributeItem>();
            mCurIdx = -1;
        }
        public void Set(List<GameAttributeItem> aTheList, int aCurIdx)
        {
            // Builds a fresh list of copies, so later edits to aTheList or its items do not reach
            // this list. A null list or a null element throws.
            mTheList = new List<GameAttributeItem>();
            foreach (GameAttributeItem item in aTheList)
            {
                mTheList.Add(new GameAttributeItem(item));
            }
            mCurIdx = aCurIdx;
        }
        public void Set(GameAttributeList aFrom)
        {
            // ReadFile passes FromXML's result here. An empty file gives null, this throws before
            // the list is replaced, and ReadFile returns false.
            List<GameAttributeItem> newList = new List<GameAttributeItem>();
            foreach (GameAttributeItem item in aFrom.mTheList)
            {
                newList.Add(new GameAttributeItem(item));
            }
            mTheList = newList;
            mCurIdx = aFrom.mCurIdx;
        }

        //
        // support additions
        //
        // Add an item to the end of the list
        public void AddItem(GameAttributeItem item)
        {
            // The copy means later changes to the caller's item do not affect the list.
            mTheList.Add(new GameAttributeItem(item));
        }
        public int GetCount() { return mTheList.Count; }

        public GameAttributeItem GetItem(int idx) { if (idx < 0 || idx >= mTheList.Count) { return null; } return mTheList[idx]; }
        public bool RemoveAt(int aIdx)
        {
            if (aIdx < 0 || aIdx >= mTheList.Count) { return false; }
            // mCurIdx is not adjusted. With current index 1 in [a,b,c], removing index 0 leaves
            // [b,c], and c becomes current.
            mTheList.RemoveAt(aIdx);
            return true; 
        }
        /// <summary>
        /// Lets foreach run over the list directly. Items come out as object, so the loop must name
        /// the item type. Calling RemoveAt during such a loop makes the List enumerator throw.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (var item in mTheList)
            {
                yield return item;
            }
        }

        //
        // support searches
        //

        // find
        public int FindId(int aValue) { for (int i = 0; i < mTheList.Count; i++) { if (mTheList[i].IdValue == aValue) { return i; } } return -1; }
        /// <summary>
        /// Find methods return the index and Get methods the stored item of the first match,
        /// scanning from 0; no match gives -1 or null. Duplicate values, as after UpdateSample,
        /// always resolve to the lowest index.
        /// </summary>
        public GameAttributeItem GetId(int aValue) { foreach (GameAttributeItem item in mTheList) { if (item.IdValue == aValue) { return item; } } return null; }
        /// <summary>
        /// Strings compare with ==, which compares by value. A null argument matches only items
        /// whose text is null.
        /// </summary>
        public int FindShortName(string aValue) { for (int i = 0; i < mTheList.Count; i++) { if (mTheList[i].ShortNameValue == aValue) { return i; } } return -1; }
        public GameAttributeItem GetShortName(string aValue) { foreach (GameAttributeItem item in mTheList) { if (item.ShortNameValue == aValue) { return item; } } return null; }
        public int FindDescription(string aValue) { for (int i = 0; i < mTheList.Count; i++) { if (mTheList[i].DescriptionValue == aValue) { return i; } } return -1; }
        public GameAttributeItem GetDescription(string aValue) { foreach (GameAttributeItem item in mTheList) { if (item.DescriptionValue == aValue) { return item; } } return null; }
        /// <summary>
        /// With a bool key, the search finds the first item on either side. For example,
        /// FindIsChosen(true) gives the first chosen item.
        /// </summary>
        public int FindIsAdvantage(bool aValue) { for (int i = 0; i < mTheList.Count; i++) { if (mTheList[i].IsAdvantageValue == aValue) { return i; } } return -1; }
        public GameAttributeItem GetIsAdvantage(bool aValue) { foreach (GameAttributeItem item in mTheList) { if (item.IsAdvantageValue == aValue) { return item; } } return null; }
        public int FindIsChosen(bool aValue) { for (int i = 0; i < mTheList.Count; i++) { if (mTheList[i].IsChosenValue == aValue) { return i; } } return -1; }
        public GameAttributeItem GetIsChosen(bool aValue) { foreach (GameAttributeItem item in mTheList) { if (item.IsChosenValue == aValue) { return item; } } return null; }

        // find the entry for the current item
        public GameAttributeItem GetCurrentItem()
        {
            // The default of -1 lands here, so a new list has no current item.
            if (mCurIdx < 0 || mCurIdx >= mTheList.Count) { return null; }
            return mTheList[mCurIdx];
        }

        //
        // Basic dump to string
        //
        // added to be able to handle nulls
        /// <summary>
        /// Convert a GameAttributeList to a string, taking null into account
        /// </summary>
        /// <param name="aValue">GameAttributeList to convert</param>
        /// <returns></returns>
        public static string ToStringP(GameAttributeList aValue) { if (aValue == null) { return "null"; } return aValue.ToString(); }
        public override string ToString()
        {
            return 
                "mTheList= " + ((mTheList == null) ? "null" : "(Cnt=" + mTheList.Count + ")") +
                ", mCurIdx=" + mCurIdx;
        }

        // changeable logger level logging
        public void Logit(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
        }

        /// <summary>
        /// Build a string version of the data in this object dump to the logger
        //  Based on the calling logging level, the string may be empty
        /// </summary>
        /// <param name="aLevel">Requested log level</param>
        /// <param name="aIndent">indentation to prepend to each line after the first</param>
        /// <param name="aHeader">Something to prepend before the log line</param>
        /// <param name="aDepth">how deep of a string to make</param>
        /// <returns></returns>
        public string LogitDetailToString(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            // only log if our level is active
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel)) { return ""; }

            // use this for building a string that represents our object
            StringBuilder sb = new StringBuilder();

            // smallest string to return
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                // MINIMUM shows only the counts, never the items.
                sb.Append(aIndent + aHeader + " GameAttributeList. CurIdx=" + mCurIdx + ", item count=" + mTheList.Count + ":");
                return sb.ToString();
            }
            sb.AppendLine();
            sb.AppendLine(aIndent + aHeader + " GameAttributeList. CurIdx=" + mCurIdx + ", item count=" + mTheList.Count + " (" + aDepth + "):");

            for (int i = 0; i < mTheList.Count; i++)
            {
                string str;
                switch (aDepth)
                {
                    // Items are logged one depth lower: MAX stays MAX, FULL gives MODERATE,
                    // MODERATE gives MINIMUM. The item prints MODERATE and MAX alike, so FULL and
                    // MAX differ only in the depth label.
                    case (IdLibrary.LogDocDepth.MAX):
                        str = mTheList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", aDepth);
                        break;
                    case (IdLibrary.LogDocDepth.FULL):
                        str = mTheList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", IdLibrary.LogDocDepth.MODERATE);
                        break;
                    case (IdLibrary.LogDocDepth.MODERATE):
                        str = mTheList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", IdLibrary.LogDocDepth.MINIMUM);
                        break;
                    // Any other depth prints "unknown" for each item. MINIMUM never reaches here
                    // because it returned above.
                    default:
                        str = "unknown";
                        break;
                }
                sb.AppendLine(str);
            }

            // end of list
            sb.Append(aIndent + "    " + "End of GameAttributeList");

            return sb.ToString();
        }

        //
        // XML Serialization docs:  http://msdn.microsoft.com/en-us/library/182eeyhh.aspx
        //

        // support file read/write
        // Serialize object to an XML string
        // Note that you must add "using System.IO;"
        public string ToXML()
        {
            try
            {
                // The XML holds TheListValue's items and CurIdxValue. The indexer adds nothing to
                // it.
                XmlSerializer xs = new XmlSerializer(typeof(GameAttributeList));
                using (var sw = new IdLibrary.Utf8StringWriter())
                {
                    xs.Serialize(sw, this);
                    return sw.ToString();
                }
            }
            catch (Exception e)
            {
                logger.Error("ToXML: Exception '" + e + "'");
                throw new Exception("ToXML", e);
            }
        }
        // Deserialize the XML file contents to an object
        // Note that you must add "using System.IO;"
        public GameAttributeList FromXML(string xml)
        {
            // Returns a new object and leaves this one unchanged. Null or empty input gives null
            // without parsing.
            GameAttributeList rtn = null;
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer xs = new XmlSerializer(typeof(GameAttributeList));
                    StringReader rdr = new StringReader(xml);
                    rtn = (GameAttributeList)xs.Deserialize(rdr);
                }
                catch (Exception e)
                {
                    logger.Error("FromXML: Got exception '" + e + "'");
                    throw new Exception("FromXML", e);
                }
            }
            return rtn;
        }

        // write a file with the contents of ToXML
        /// <summary>
        /// Write this object using ToXML to a file.  Returns true if file written
        /// </summary>
        /// <param name="fileName"></param>
        public bool WriteFile(string fileName)
        {
            try
            {
                StreamWriter sw = new StreamWriter(fileName);
                sw.Write(ToXML());
                sw.Close();
            }
            catch (Exception e)
            {
                logger.Info("WriteFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read this object using from a file. assuming the object was serialized
        /// </summary>
        /// <param name="fileName"></param>
        public bool ReadFile(string fileName)
        {
            try
            {
                StreamReader sr = new StreamReader(fileName);
                String str = sr.ReadToEnd();
                sr.Close();

                // This list keeps its old contents if the read or the parse fails before Set.
                Set(FromXML(str));
            }
            catch (Exception e)
            {
                logger.Info("ReadFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }

        // test the basic operations
        public static bool Tester()
        {
            // This is the same file name the item tester uses, so each run overwrites the other's
            // output.
            String testFile = "testGameAttribute.xml";

            // constructor tests
            GameAttributeList list1, list2;
            int idx;
            try
            {
                logger.Info("");

                // full constructor tests
                list1 = new GameAttributeList(new List<GameAttributeItem>(), 2);

                // add an item to the list 
                // list1 has current index 2 but only one item, so its GetCurrentItem is null.
                list1.AddItem(GameAttributeItem.BuildSample(1));
                logger.Info("Tester:2: 1 item list string=[" + list1.ToString() + "]");

                // build list2
                list2 = new GameAttributeList(list1);
                // list2 starts as a copy of list1's one item, then adds samples 2 and 3. It now
                // holds ids 1, 2, 3, with current index 2.
                list2.AddItem(GameAttributeItem.BuildSample(2));
                list2.AddItem(GameAttributeItem.BuildSample(3));

                list2.Logit(LogLevel.Info, "", "Tester:3: List2:", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception e)
            {
                logger.Error("Tester: Build list section got ex: " + e);
                return false;
            }

            // find and remove tests
            try
            {
                list2.Logit(LogLevel.Info, "", "Tester:4: created list:", IdLibrary.LogDocDepth.MAX);

                // remove
                idx = list2.FindId(-1);
                // This check relies on no sample used here having id -1, the Reset id.
                if (idx >= 0)
                {
                    logger.Info("Tester: FindId(-1) succeeded, returning false");
                    return false;
                }

                // list2[0] exists, so this finds index 0. After RemoveAt, ids 2 and 3 remain, and
                // current index 2 is past the end.
                idx = list2.FindId(list2[0].IdValue);
                if (idx < 0)
                {
                    logger.Info("Tester:5: FindId(list2[0].IdValue) failed, returning false");
                    return false;
                }
                if (!list2.RemoveAt(idx))
                {
                    logger.Info("Tester:6: list2.RemoveAt(" + idx + ") failed, returning false");
                    return false;
                }
                list2.Logit(LogLevel.Info, "", "Tester: After remove, list2:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception e)
            {
                logger.Error("Tester: Build list section got ex: " + e);
                return false;
            }

            // list tests
            try
            {
                if (!list2.WriteFile(testFile))
                {
                    logger.Info("Tester:7: list2 WriteFile(" + testFile + ") failed, returning false");
                    return false;
                }
                // list1's one item and its index are replaced by list2's two items and current
                // index 2.
                if (!list1.ReadFile(testFile))
                {
                    logger.Info("Tester:8: ReadFile(" + testFile + ") failed, returning false");
                    return false;
                }
                list1.Logit(LogLevel.Info, "", "Tester:9: Read " + testFile + ":", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception e)
            {
                logger.Error("Tester: Read/Write list section got ex: " + e);
                return false;
            }
            return true;
        }
        
        // Build non-trivial samples
        public static GameAttributeList BuildSample(int aValue)
        {
            GameAttributeItem item;
            // Current index 1 points at the second of the three items. All three items are equal,
            // so any id search returns index 0.
            GameAttributeList list1 = new GameAttributeList(new List<GameAttributeItem>(), 1);
            if (aValue == 1 || aValue == 2 || aValue == 3)
            {
                item = GameAttributeItem.BuildSample(aValue);
                list1.AddItem(item);
                item = GameAttributeItem.BuildSample(aValue);
                list1.AddItem(item);
                item = GameAttributeItem.BuildSample(aValue);
                list1.AddItem(item);
            }
            else
            {
                item = GameAttributeItem.BuildSample(-1);
                list1.AddItem(item);
                item = GameAttributeItem.BuildSample(-1);
                list1.AddItem(item);
                item = GameAttributeItem.BuildSample(-1);
                list1.AddItem(item);
            }
            return list1;
        }
        public bool UpdateSample()
        {
            logger.Trace("UpdateSample:1:");
            // Every item ends with id 2, so ids are no longer unique afterwards. The loop stops
            // early only if an item reports false.
            foreach (GameAttributeItem item in mTheList)
            {
                if (!item.UpdateSample())
                {
                    return false;
                }
            }
            return true;
        }

        // logging support
        public static string CLASS_NAME = typeof(GameAttributeList).ToString();
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
