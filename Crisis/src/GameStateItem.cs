using System;
using System.Collections.Generic;
using System.Drawing;
using NLog;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace Crisis
{
    // This class is a single GameState
    // Hold info about a single game state value
    [Serializable]
    public class GameStateItem
    {
        /// <summary>
        /// XmlSerializer stores the state by name. Renaming a member breaks saved files; reordering
        /// does not. NONE is the Reset value.
        /// </summary>
        public enum StateName 
        { 
            TITLE, 
            STARTT_SUMMARY,
            INDUSTRY, CURAIR_ORDERS, FRONTBATTLE_ORDERS,
            PRODUCTION, PREVGROUND_RESULTS,
            PREVAIR_RESULTS, CURGROUND_ORDERS,
            END_TURN, 

            FLASH_TARGETS,RESOLVE_AIR,
            
            FIND_NEXT_OFFENSE, START_OFFENSE,
            FLASH_OFFENSE, NEXT_ROUND,ROUND_RESULTS,
            END_OFFENSE,

            INC_TURN,
            NONE
        };

        private StateName mCurState;

        /// <summary>
        /// The handlers are skipped by XmlSerializer, so a saved state holds only its StateName.
        /// </summary>
        [XmlIgnore]
        public Action<string, Point> MouseClickRtn;
        [XmlIgnore]
        public Action<List<Drawer>,Point> DrawRtn;
        [XmlIgnore]
        public Action<string> LeaveStateRtn;
        [XmlIgnore]
        public Action<object> EnterStateRtn;

        //
        // Properties
        //
        public StateName CurStateValue
        {
            set { mCurState = value; }
            get { return mCurState; }
        }

        // default and full constructors
        public GameStateItem() { Reset(); }
        /// <summary>
        /// aMouseClickRtn becomes MouseClickRtn and is shown as "Move" in both dumps.
        /// </summary>
        public GameStateItem(StateName aCurState,
            Action<string,Point> aMouseClickRtn,
            Action<List<Drawer>, Point> aDrawRtn,
            Action<string> aLeaveStateRtn,
            Action<object> aEnterStateRtn)
        {
            Set(aCurState, aMouseClickRtn, aDrawRtn, aLeaveStateRtn, aEnterStateRtn);
        }
        public GameStateItem(GameStateItem aItem) { Set(aItem); }

        public void Reset()
        {
            mCurState = StateName.NONE;
            MouseClickRtn = null;
            DrawRtn = null;
            LeaveStateRtn = null;
            EnterStateRtn = null;
        }
        public void Set(StateName aCurState, 
            Action<string,Point> aMouseClickRtn,
            Action<List<Drawer>, Point> aDrawRtn,
            Action<string> aLeaveStateRtn,
            Action<object> aEnterStateRtn)
        {
            mCurState = aCurState;
            MouseClickRtn = aMouseClickRtn;
            DrawRtn = aDrawRtn;
            LeaveStateRtn = aLeaveStateRtn;
            EnterStateRtn = aEnterStateRtn;
        }
        /// <summary>
        /// Handlers are copied by reference, so both items call the same targets.
        /// </summary>
        public void Set(GameStateItem aFrom)
        {
            mCurState = aFrom.mCurState;
            MouseClickRtn = aFrom.MouseClickRtn;
            DrawRtn = aFrom.DrawRtn;
            LeaveStateRtn = aFrom.LeaveStateRtn;
            EnterStateRtn = aFrom.EnterStateRtn;
        }

        //
        // support functions
        //

        // added to be able to handle nulls
        /// <summary>
        /// Convert a GameState to a string, taking null into account
        /// </summary>
        /// <param name="aValue">GameState to convert</param>
        /// <returns></returns>
        public static string ToStringP(GameStateItem aValue) { if (aValue == null) { return "null"; } return aValue.ToString(); }
        public override string ToString()
        {
            // Shows the target method name of each handler, or "null" when it is unset.
            String clickName = (MouseClickRtn != null) ? MouseClickRtn.Method.Name : "null";
            String drawName = (DrawRtn != null) ? DrawRtn.Method.Name : "null";
            String enterName = (EnterStateRtn != null) ? EnterStateRtn.Method.Name : "null";
            String leaveName = (LeaveStateRtn != null) ? LeaveStateRtn.Method.Name : "null";

            // Fixed widths keep the dumps in columns: "State=TITLE," is 12 characters padded to
            // 25. Longer values are not cut, so they push later columns right.
            string str1 = ("State=" + mCurState + ",").PadRight(25);
            string str2 = ("Move=" + clickName + ",").PadRight(28);
            string str3 = ("Draw=" + drawName + ",").PadRight(28);
            string str4 = ("Enter=" + enterName + ",").PadRight(28);
            string str5 = ("Leave=" + leaveName).PadRight(25);

            return str1 +
                " " + str2 +
                " " + str3 +
                " " + str4 +
                " " + str5;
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
                sb.Append(aIndent + aHeader + " " + ToString());
                return sb.ToString();
            }

            String clickName = (MouseClickRtn != null) ? MouseClickRtn.Method.Name : "null";
            String drawName = (DrawRtn != null) ? DrawRtn.Method.Name : "null";
            // Enter and Leave show the delegate type name here, such as Action`1, while Move and
            // Draw show method names.
            String enterName = (EnterStateRtn != null) ? EnterStateRtn.GetType().Name : "null";
            String leaveName = (LeaveStateRtn != null) ? LeaveStateRtn.GetType().Name : "null";

            sb.AppendLine(aIndent + aHeader + " GameStateItem (" + aDepth + "):");
            // These widths of 15 differ from ToString's. The two formats do not line up with each
            // other.
            string str = ("State=" + mCurState).PadRight(15);
            string str2 = ("Move=" + clickName).PadRight(15);
            string str3 = ("Draw=" + drawName).PadRight(15);
            sb.AppendLine(aIndent + "    " + str + ",  " + str2 + ",  " + str3);
            sb.AppendLine(aIndent + "    " + "mLeaveStateRtn=" + leaveName + ", mEnterStateRtn=" + enterName);

            // end of GameStateItem
            sb.AppendLine(aIndent + "    " + "End of GameStateItem");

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
                XmlSerializer xs = new XmlSerializer(typeof(GameStateItem));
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
        // Deserialize the XML string to an object
        // Note that you must add "using System.IO;"
        public GameStateItem FromXML(string xml)
        {
            GameStateItem rtn = null;
            // Null or empty input gives null without parsing. The returned object has all four
            // handlers null.
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer xs = new XmlSerializer(typeof(GameStateItem));
                    StringReader rdr = new StringReader(xml);
                    rtn = (GameStateItem)xs.Deserialize(rdr);
                    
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
                string xml = ToXML();
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.Write(xml);
                }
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

                // The loaded object has null handlers, so this clears all four handlers on this
                // item. Only the state name survives a read, and an empty file makes this throw,
                // giving false.
                Set(FromXML(str));
            }
            catch (Exception e)
            {
                logger.Info("ReadFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }

        // logging support
        public static string CLASS_NAME = typeof(GameStateItem).ToString();
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
