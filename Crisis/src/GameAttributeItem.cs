using System;
using NLog;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace Crisis
{
    // This class is a single GameAttribute
    // Hold info about a single GameAttribute
    [Serializable]
    public class GameAttributeItem
    {
        public const string GAMETYPE_RANDOM = "random";
        public const string GAMETYPE_SELECTED = "selected";

        /// <summary>
        /// XmlSerializer saves only the public get/set properties below, not these private fields.
        /// A new field is stored in the XML only if it also gets such a property.
        /// </summary>
        private int mId;
        private string mShortName;
        private string mDescription;
        private bool mIsAdvantage;
        private bool mIsChosen;

        //
        // Properties
        //
        public int IdValue
        {
            set { mId = value; }
            get { return mId; }
        }
        public string ShortNameValue
        {
            set { mShortName = value; }
            get { return mShortName; }
        }
        public string DescriptionValue
        {
            set { mDescription = value; }
            get { return mDescription; }
        }
        public bool IsAdvantageValue
        {
            set { mIsAdvantage = value; }
            get { return mIsAdvantage; }
        }
        public bool IsChosenValue
        {
            set { mIsChosen = value; }
            get { return mIsChosen; }
        }

        // default and full constructors
        public GameAttributeItem() { Reset(); }
        public GameAttributeItem(int aId, 
                                 string aShortName, 
                                 string aDescription,
                                 bool aIsAdvantage,
                                 bool aIsChosen)
        {
            Set(aId, 
                aShortName, 
                aDescription,
                aIsAdvantage,
                aIsChosen);
        }
        /// <summary>
        /// Copies field by field. Strings are shared but immutable, so later changes to either item
        /// do not reach the other. A null argument throws in Set.
        /// </summary>
        public GameAttributeItem(GameAttributeItem aItem) { Set(aItem); }

        /// <summary>
        /// Reset defines the empty item: id -1 and "unused" text. These are the same values
        /// BuildSample returns for any unknown sample number.
        /// </summary>
        public void Reset()
        {
            mId = -1;
            mShortName = "unused";
            mDescription = "unused";
            mIsAdvantage = false;
            mIsChosen = false;
        }
        public void Set(int aId,
                   string aShortName,
                   string aDescription,
                   bool aIsAdvantage,
                   bool aIsChosen)
        {
            mId = aId;
            mShortName = aShortName;
            mDescription = aDescription;
            mIsAdvantage = aIsAdvantage;
            mIsChosen = aIsChosen;
        }
        /// <summary>
        /// ReadFile passes the result of FromXML here. An empty file gives null, this call then
        /// throws, and ReadFile returns false.
        /// </summary>
        public void Set(GameAttributeItem aFrom)
        {
            mId = aFrom.mId;
            mShortName = aFrom.mShortName;
            mDescription = aFrom.mDescription;
            mIsAdvantage = aFrom.mIsAdvantage;
            mIsChosen = aFrom.mIsChosen;
        }

        //
        // support functions
        //

        // added to be able to handle nulls
        /// <summary>
        /// Convert a GameAttributeItem to a string, taking null into account
        /// </summary>
        /// <param name="aValue">GameAttributeItem to convert</param>
        /// <returns></returns>
        public static string ToStringP(GameAttributeItem aValue) { if (aValue == null) { return "null"; } return aValue.ToString(); }
        /// <summary>
        /// This single-line form is used by ToStringP and by MINIMUM depth logging.
        /// </summary>
        public override string ToString()
        {
            return
                "mId=" + mId +
                ", mShortName='" + mShortName + "'" +
                ", mDescription='" + mDescription + "'" +
                ", mIsAdvantage=" + mIsAdvantage +
                ", mIsChosen=" + mIsChosen;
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
                // MINIMUM is the only one-line form. Every other depth, MODERATE included, gives
                // the full block below, with only the depth name in the header changing.
                sb.Append(aIndent + aHeader + " " + ToString());
                return sb.ToString();
            }

            sb.AppendLine(aIndent + aHeader + " GameAttributeItem (" + aDepth + "):");
            sb.AppendLine(aIndent + "    " + "mId=" + mId +
                                   ", mShortName='" + mShortName + "'" +
                                   ", mDescription='" + mDescription + "'");
            sb.AppendLine(aIndent + "    " + "mIsAdvantage=" + mIsAdvantage + ", mIsChosen=" + mIsChosen);

            // end of GameAttributeItem
            sb.AppendLine(aIndent + "    " + "End of GameAttributeItem");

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
                // XmlSerializer needs the public parameterless constructor, so that constructor
                // must stay.
                XmlSerializer xs = new XmlSerializer(typeof(GameAttributeItem));
                using (var sw = new IdLibrary.Utf8StringWriter())
                {
                    xs.Serialize(sw, this);
                    return sw.ToString();
                }
            }
            catch (Exception e)
            {
                logger.Error("ToXML: Exception '" + e + "'");
                // The error is logged and then rethrown wrapped, so the cause is in
                // InnerException. WriteFile catches it and returns false.
                throw new Exception("ToXML", e);
            }
        }
        // Deserialize the XML string to an object
        // Note that you must add "using System.IO;"
        public GameAttributeItem FromXML(string xml)
        {
            // Returns a new object and leaves this one unchanged. Null or empty input gives null
            // without parsing.
            GameAttributeItem rtn = null;
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer xs = new XmlSerializer(typeof(GameAttributeItem));
                    StringReader rdr = new StringReader(xml);
                    rtn = (GameAttributeItem)xs.Deserialize(rdr);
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
                // An existing file is overwritten. Any failure is logged at Info and reported as
                // false, not thrown.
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

                // Set runs only after the whole file has been read and parsed. If a step fails
                // first, this item keeps its old values.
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
            // The list tester uses the same file name, so running both leaves only the later
            // output on disk.
            String testFile = "testGameAttribute.xml";
            logger.Info("");
            logger.Info("Tester:1:");

            // constructor tests
            GameAttributeItem item1, item2, item3;
            try
            {
                item1 = new GameAttributeItem();
                item2 = BuildSample(1);
                item3 = new GameAttributeItem(item2);
                // item3 is a copy with its id changed. item2 must still log id 1, which shows the
                // copy is independent.
                item3.IdValue = 2;
            }
            catch (Exception e)
            {
                logger.Error("Tester: Constructor test got ex: " + e);
                return false;
            }

            // logging tests
            try
            {
                logger.Info("Tester: ToStringP(fi2)=[" + GameAttributeItem.ToStringP(item2) + "]");

                // without indent
                logger.Info("");
                item2.Logit(LogLevel.Info, "", "Tester: Logit without indent:", IdLibrary.LogDocDepth.MAX);

                // with indent
                item3.Logit(LogLevel.Info, "   ", "Tester: Logit with indent:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception e)
            {
                logger.Error("Tester: Logit test got ex: " + e);
                return false;
            }

            // read/write tests
            try
            {
                logger.Info("");
                if (!item2.WriteFile(testFile))
                {
                    logger.Info("Tester: WriteFile(" + testFile + ") failed, returning false");
                    return false;
                }
                // item1 still holds the Reset values. A logged id of 1 after this read shows the
                // round trip carried the data.
                if (!item1.ReadFile(testFile))
                {
                    logger.Info("Tester: Read " + testFile + " failed, returning false");
                    return false;
                }
                item1.Logit(LogLevel.Info, "", "Tester: Read " + testFile + ":", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception e)
            {
                logger.Error("Tester: Read/Write test got ex: " + e);
                return false;
            }

            logger.Info("Tester: tests completed successfully");
            return true;
        }

        // Build non-trivial samples
        public static GameAttributeItem BuildSample(int aValue)
        {
            logger.Info("BuildSample: aValue='" + aValue + "'");

            // Standard values
            int id;
            string shortName, description;
            bool isAdvantage, isChosen;

            // Samples 1 to 3 give ids 1 to 3. Only sample 1 is both an advantage and chosen.
            if (aValue == 1)
            {
                id = 1;
                shortName = "aaa";
                description = "aaa";
                isAdvantage = true;
                isChosen = true;

                return new GameAttributeItem(id, shortName, description, isAdvantage, isChosen);
            }
            else if (aValue == 2)
            {
                id = 2;
                shortName = "bbb";
                description = "bbb";
                isAdvantage = false;
                isChosen = false;

                return new GameAttributeItem(id, shortName, description, isAdvantage, isChosen);
            }
            else if (aValue == 3)
            {
                id = 3;
                shortName = "ccc";
                description = "ccc";
                isAdvantage = false;
                isChosen = false;

                return new GameAttributeItem(id, shortName, description, isAdvantage, isChosen);
            }
            else
            {
                // default/none/bad
                return new GameAttributeItem(-1, "unused", "unused", false, false);
            }
        }
        public bool UpdateSample()
        {
            logger.Info("UpdateSample:1: mId = 2");
            // Always sets id 2 and reports success. After this, a sample 1 item has the same id as
            // a sample 2 item.
            mId = 2;
            return true;
        }

        // logging support
        public static string CLASS_NAME = typeof(GameAttributeItem).ToString();
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
