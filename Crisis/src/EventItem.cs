/*
 * EventItem holds one scenario event: its type, side, completion flag, turn time, two string
 * arguments, an int argument and display text. Every constructor ends in either Reset or Set, and
 * Set(EventItem) copies one item into another field by field. ToXML and FromXML round-trip the
 * public properties through XmlSerializer, and WriteFile and ReadFile wrap that with file I/O;
 * ReadFile overwrites this instance through Set. The three event methods look up fronts in the
 * shared Utility.Work state, change their stocks or offense percentage, and append display lines
 * to a caller-supplied ResultLine list. Tester drives construction, logging and a file round trip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using NLog;

namespace Crisis
{
    /// <summary>
    /// XmlSerializer needs the public parameterless constructor and the public get/set properties
    /// below, and it writes each property as an element named after it.
    /// </summary>
    [Serializable]
    public class EventItem
    {
        /// <summary>
        /// Holds the fully qualified type name, "Crisis.EventItem"; being static, it is not
        /// serialized.
        /// </summary>
        public static string CLASS_NAME = typeof(EventItem).ToString();
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// UNKNOWN is the value Reset and UpdateSample assign; XmlSerializer writes members by
        /// name, not by their int value.
        /// </summary>
        public enum EType : int
        {
            ADVANCE,
            ADDALLIED,
            WESTOFFENSE,
            SOUTHOFFENSE,
            EASTOFFENSE,
            UNKNOWN
        };
        private EType mEType;
        public EType ETypeValue
        {
            get { return mEType; } set { mEType = value; }
        }
        private Utility.Side mESide;
        public Utility.Side ESideValue
        {
            get { return mESide; } set { mESide = value; }
        }
        private bool mCompleted = false;
        public bool CompletedValue
        {
            get { return mCompleted; } set { mCompleted = value; }
        }
        private DateTime mTurn;
        public DateTime TurnValue
        {
            get { return mTurn; } set { mTurn = value; }
        }
        /// <summary>
        /// These initializers are overwritten straight away by Reset in the parameterless
        /// constructor, while the other constructors store whatever they are given, so these fields
        /// can end up null.
        /// </summary>
        private string mStringArg1 = null;
        public string StringArg1Value
        {
            get { return mStringArg1; } set { mStringArg1 = value; }
        }
        private string mStringArg2 = null;
        public string StringArg2Value
        {
            get { return mStringArg2; } set { mStringArg2 = value; }
        }
        private int mIntArg2 = 0;
        public int IntArg2Value
        {
            get { return mIntArg2; } set { mIntArg2 = value; }
        }
        private string mText = null;
        public string TextValue
        {
            get { return mText; } set { mText = value; }
        }

        /************************************************************
         * Constructors
         ************************************************************/
        public EventItem() // Required or s11n fails
        {
            // XmlSerializer calls this constructor and then assigns properties from the XML, so
            // any element missing from the XML keeps the Reset defaults: "unused", -1,
            // DateTime.MinValue and UNKNOWN.
            Reset();
        }

        public EventItem(EType aEType, Utility.Side aESide, bool aCompleted, DateTime aTurn,
                              string aStringArg1, string aStringArg2, int aIntArg2, string aText)
        {
            Set(aEType, aESide, aCompleted, aTurn, aStringArg1, aStringArg2, aIntArg2, aText);
        }

        public EventItem(EventItem aItem)
        {
            // Passing null here throws NullReferenceException, because Set reads aFrom's fields
            // directly.
            Set(aItem);
        }
        /************************************************************
         * ToString and friend methods
         ************************************************************/
        public void Reset()
        {
            mEType = EType.UNKNOWN;
            mESide = Utility.Side.UNKNOWN;
            mCompleted = false;
            // DateTime.MinValue marks an item that has no turn assigned.
            mTurn = DateTime.MinValue;
            mStringArg1 = "unused";
            mStringArg2 = "unused";
            mIntArg2 = -1;
            mText = "unused";
        }

        public void Set(EType aEType, Utility.Side aESide, bool aCompleted, DateTime aTurn,
            string aStringArg1, string aStringArg2, int aIntArg2, string aText)
        {
            mEType = aEType;
            mESide = aESide;
            mCompleted = aCompleted;
            mTurn = aTurn;
            mStringArg1 = aStringArg1;
            mStringArg2 = aStringArg2;
            mIntArg2 = aIntArg2;
            mText = aText;
        }
        /// <summary>
        /// Every field is either a value type or an immutable string, so copying references still
        /// leaves the two items independent: a later change to one does not affect the other.
        /// </summary>
        public void Set(EventItem aFrom) 
        {
            mEType = aFrom.mEType;
            mESide = aFrom.mESide;
            mCompleted = aFrom.mCompleted;
            mTurn = aFrom.mTurn;
            mStringArg1 = aFrom.mStringArg1;
            mStringArg2 = aFrom.mStringArg2;
            mIntArg2 = aFrom.mIntArg2;
            mText = aFrom.mText;
        }

        /// <summary>
        /// Null-safe wrapper for logging, giving the text "null" instead of throwing.
        /// </summary>
        public static string ToStringP(EventItem aValue)
        {
            if (aValue == null)
            {
                return "null";
            }
            return aValue.ToString();
        }
        public override string ToString()
        {
            return "mEType=" + mEType + ", mESide=" + mESide
                + ", mCompleted=" + mCompleted.ToString()
                + ", mTurn=" + Utility.FormatSlashTime(mTurn) 
                + ", mStringArg1='" + mStringArg1 
                + "', mStringArg2='" + mStringArg2
                + "', mIntArg2=" + mIntArg2
                + ", mText='" + mText + "'";
        }
        /**
         * This method logs its contents to the logger.
         * @param aLevel The LogLevel to log it at.  This in an IN value
         * @param aIndent The string to indent it with.  This in an IN value
         * @param aHeader The description about what is being logged.  This in an IN value
         * @param aDepth how much detail to print.  This in an IN value
         */
        public void Logit(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            // Level checking and formatting both happen in LogitDetailToString; this method only
            // sends the result to the class logger at the same level.
            string detail = LogitDetailToString(aLevel, aIndent, aHeader, aDepth);
            logger.Log(aLevel, detail);
        }
        public string LogitDetailToString(LogLevel aLevel, string aIndent,
                                        string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            // When IdLibrary.WithinLoggerLevel reports aLevel as off for this logger, the method
            // returns at once and builds no string.
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            // MINIMUM gives one line with no trailing newline: indent, header, then ToString. Any
            // other depth gives a block that starts with the header and depth, lists the fields on
            // two indented lines and ends with "End of EventItem".
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                sb.Append(aIndent + aHeader + " " + ToString());
                return sb.ToString();
            }
            sb.AppendLine(aIndent + aHeader + " EventItem (" + aDepth + "):");
            sb.AppendLine(aIndent + "    mEType=" + mEType + ", mESide=" + mESide
                + ", mCompleted=" + mCompleted.ToString());
            sb.AppendLine(aIndent + "    mTurn=" + Utility.FormatSlashTime(mTurn) 
                + ", mStringArg1='" + mStringArg1 
                + ", mStringArg2='" + mStringArg2 
                + "', mText='" + mText + "'");
            sb.AppendLine(aIndent + "    End of EventItem");
            return sb.ToString();
        }

        // ---------------------------------------------------
        // Serialization
        // ---------------------------------------------------
        public string ToXML()
        {
            try
            {
                // On any failure, the error is logged and rethrown wrapped in an Exception with
                // the message "ToXML", so callers find the real cause in InnerException.
                XmlSerializer ser = new XmlSerializer(typeof(EventItem));
                using (StringWriter writer = new IdLibrary.Utf8StringWriter())
                {
                    ser.Serialize(writer, this);
                    return writer.ToString();
                }
            }
            catch (Exception e)
            {
                logger.Error("ToXML: Exception '" + e + "'");
                throw new Exception("ToXML", e);
            }
        }
        /// <summary>
        /// Does not read or change this instance; it returns a newly deserialized item, or null for
        /// null or empty input.
        /// </summary>
        public EventItem FromXML(string xml)
        {
            EventItem msg = null;
            // Null or empty input skips deserialization and returns null without an exception.
            if ((xml != null) && (xml.Length > 0))
            {
                try
                {
                    XmlSerializer ser = new XmlSerializer(typeof(EventItem));
                    msg = (EventItem)ser.Deserialize(new StringReader(xml));
                }
                catch (Exception e)
                {
                    logger.Error("FromXML: Got exception '" + e + "'");
                    throw new Exception("FromXML", e);
                }
            }
            return msg;
        }

        /// <summary>
        /// Creates or overwrites fileName. Any exception, including one rethrown by ToXML, is
        /// logged at Info and reported only as false.
        /// </summary>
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
        /// Reads the whole file, deserializes it and copies the result into this item. Set runs
        /// last, so a read or parse failure leaves this item unchanged. An empty file makes FromXML
        /// return null, and Set(null) then throws, which is caught and gives false.
        /// </summary>
        public bool ReadFile(string fileName)
        {
            try
            {
                StreamReader sr = new StreamReader(fileName);
                string serialMsg = sr.ReadToEnd();
                sr.Close();
                EventItem graph = FromXML(serialMsg);
                Set(graph);
            }
            catch (Exception e)
            {
                logger.Info("ReadFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs three stages in order (construction, logging, then a write of sample 1 to
        /// testEvent.xml in the current directory and a read back into the default item) and
        /// returns false at the first stage that throws or reports failure. Success means each step
        /// ran; the read-back item is logged at MAX depth, not compared with the sample.
        /// </summary>
        public static bool Tester()
        {
            string fileName = "testEvent.xml";
            logger.Info("");
            logger.Info("Tester:1:");
            EventItem emptyEvent, sampleEvent, copiedEvent;
            try
            {
                emptyEvent = new EventItem();
                sampleEvent = BuildSample(1);
                copiedEvent = new EventItem(sampleEvent);
                copiedEvent.ETypeValue = EventItem.EType.ADVANCE;
            }
            catch (Exception e)
            {
                logger.Error("Tester: Constructor test got ex: " + e);
                return false;
            }
            try
            {
                logger.Info("Tester: ToStringP(fi2)=[" + ToStringP(sampleEvent) + "]");
                logger.Info("");
                sampleEvent.Logit(LogLevel.Info, "", "Tester: Logit without indent:", IdLibrary.LogDocDepth.MAX);
                copiedEvent.Logit(LogLevel.Info, "   ", "Tester: Logit with indent:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception e)
            {
                logger.Error("Tester: Logit test got ex: " + e);
                return false;
            }
            try
            {
                logger.Info("");
                if (!sampleEvent.WriteFile(fileName))
                {
                    logger.Info("Tester: WriteFile(" + fileName + ") failed, returning false");
                    return false;
                }
                if (!emptyEvent.ReadFile(fileName))
                {
                    logger.Info("Tester: Read " + fileName + " failed, returning false");
                    return false;
                }
                emptyEvent.Logit(LogLevel.Info, "", "Tester: Read " + fileName + ":", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception e)
            {
                logger.Error("Tester: Read/Write test got ex: " + e);
                return false;
            }
            logger.Info("Tester: tests completed successfully");
            return true;
        }

        /// <summary>
        /// Values 1, 2 and 3 build ADVANCE events for AXIS, EASTALLY and WESTALLY, with text and
        /// StringArg1 of "aaa", "bbb" or "ccc", an empty StringArg2, IntArg2 of 2 and the current
        /// time. Only 1 is marked completed, and any other value gives a Reset default item.
        /// </summary>
        public static EventItem BuildSample(int aValue)
        {
            logger.Info("BuildSample: aValue='" + aValue + "'");
            EventItem.EType et = EventItem.EType.ADVANCE;
            Utility.Side es;
            bool completed;
            DateTime turn = DateTime.Now;
            string stringArg1;
            string stringArg2 = "";
            int intArg2 = 2;
            string text;
            EventItem newMsg;
            if (aValue == 1)
            {
                es = Utility.Side.AXIS;
                completed = true;
                stringArg1 = "aaa";
                text = "aaa";
                newMsg = new EventItem(et, es, completed, turn, stringArg1, stringArg2, intArg2, text);
            }
            else if (aValue == 2)
            {
                es = Utility.Side.EASTALLY;
                completed = false;
                stringArg1 = "bbb";
                text = "bbb";
                newMsg = new EventItem(et, es, completed, turn, stringArg1, stringArg2, intArg2, text);
            }
            else if (aValue == 3)
            {
                es = Utility.Side.WESTALLY;
                completed = false;
                stringArg1 = "ccc";
                text = "ccc";
                newMsg = new EventItem(et, es, completed, turn, stringArg1, stringArg2, intArg2, text);
            }
            else
            {
                newMsg = new EventItem();
            }
            return newMsg;
        }

        /**
         * This method resets the event type to UNKNOWN.
         *
         * @return Always true.
         */
        public bool UpdateSample()
        {
            // Only the type is reset here; side, turn, arguments and text keep their values.
            logger.Info("UpdateSample:1: mEType = " + EventItem.EType.UNKNOWN);
            mEType = EventItem.EType.UNKNOWN;
            return true;
        }

        /**
         * This method applies ADDALLIED to the affected front
         * @param aFrontName the name of the Front we are drawing from
         * @param aEvents Lines to be added to display what's happening for the UI
         * @param aCnt the count of units of this type
         * @param aType the type of unit being added.  See MilUnitItem::UnitType
         * @return True or False to indicate success or not
         */
        public bool AddAlliedEvent(string aFrontName, List<ResultLine> aEvents, int aCnt, string aType)
        {
            // Both checks run before any stock changes, so a false return leaves the game state
            // untouched and adds only one left-aligned error line.
            FrontItem fi = Utility.Work.Fronts.GetFrontByName(aFrontName);
            if (fi == null)
            {
                aEvents.Add(new ResultLine("Unable to add troops to '" + aFrontName + " front.",
                    ResultBox.CenterState.LEFT));
		        return false;
            }
            
            // Any string that StringToUnitType maps to UNKNOWN is rejected here.
            MilUnitItem.UnitType ut = MilUnitItem.StringToUnitType(aType);
            if (ut == MilUnitItem.UnitType.UNKNOWN)
            {
                aEvents.Add(new ResultLine("Error converting '" + aType + "'",
                    ResultBox.CenterState.LEFT));
                return false;
            }
            // Example: aCnt 12 on "Western" adds the centered line "Additional 12 Allied troops
            // arrive on Western front." and then adds 12 units of the converted type to both
            // stocks below.
            aEvents.Add(new ResultLine("Additional " + aCnt + " Allied troops arrive on " + aFrontName + " front.", ResultBox.CenterState.CENTER));

            // Each stock gets its own MilUnitItem instance, so the front's armies and the global
            // Allied ground production never share one object.
            fi.AlliedArmiesValue.AddToStock(new MilUnitItem(ut, aCnt));
            Utility.Work.AlliedGroundProduction.AddToStock(new MilUnitItem(ut, aCnt));
            return true;
        }

        /**
        * This method applies ADVANCE to the affected front
        * @param aFrontName the name of the Front we are drawing from
        * @param aEvents Lines to be added to display what's happening for the UI
        * @param aCnt unused
        * @return True or False to indicate success or not
        */
        public bool AdvanceEvent(string aFrontName, List<ResultLine> aEvents, int aCnt)
        {
            // Only these three exact, case-sensitive names are accepted; any other name adds an
            // error line and returns false without changing any state.
            if ((aFrontName == "Western") || (aFrontName == "Eastern") || (aFrontName == "Southern"))
            {
                // mText must be non-null here, or Contains throws. Text containing "D-Day" adds 68
                // BASTANK and 28 INTTANK units to the front's Allied armies before the advance is
                // resolved. fi is used without a null check, so a front with this name must exist.
                if (mText.Contains("D-Day"))
                {
                    FrontItem fi = Utility.Work.Fronts.GetFrontByName(aFrontName);
                    fi.AlliedArmiesValue.AddToStock(
                        new MilUnitItem(MilUnitItem.UnitType.BASTANK, 68));
                    fi.AlliedArmiesValue.AddToStock(
                        new MilUnitItem(MilUnitItem.UnitType.INTTANK, 28));
                }
                // The event text is added before AdvanceSide runs, so it appears above the combat
                // result lines. The four totals returned through out are discarded, and the method
                // returns true whatever the combat outcome.
                aEvents.Add(new ResultLine(mText, Utility.UnhappyBrush, ResultBox.CenterState.CENTER));
                int axisElim, alliedElim, axisTotal, alliedTotal;
                GroundCombatTable.AdvanceSide(aFrontName, aEvents, out axisElim, out alliedElim, out axisTotal, out alliedTotal);
            }
            else
            {
                aEvents.Add(new ResultLine("AdvanceEvent: Can't advance front '"+aFrontName+"'", ResultBox.CenterState.LEFT));
                return false;
            }

            return true;
        }
        public bool OffenseEvent(string aFrontName, List<ResultLine> aEvents, int aCnt)
        {
            // aCnt is the requested offense percentage, and the front's efficiency decides how
            // much of it is granted.
            FrontItem fi = Utility.Work.Fronts.GetFrontByName(aFrontName);
            if (fi == null)
            {
                // An unknown front returns false without adding any display line or touching
                // OffensePerc.
                return false;
            }

            // Example with MaxAlliedEfficiency 50: an efficiency of 35 gives 45 < 50, so
            // OffensePerc becomes 0 and the method returns false with no display line. An
            // efficiency of 40 gives 50, which is not below 50, so the next branch applies.
            if ((fi.AlliedEfficiency+10) < fi.MaxAlliedEfficiency)
            {
                // can't do offense
                fi.OffensePerc = 0;
                return false;
            }
            else if (fi.AlliedEfficiency < fi.MaxAlliedEfficiency)
            {
                // take penalty of 20 for being one level below max
                if (aCnt > 30)
                {
                    // Example: an efficiency of 40 against a maximum of 50 with aCnt 60 gives 40.
                    // The cutoff means aCnt 30 stays 30, while aCnt 31 becomes 11.
                    fi.OffensePerc = aCnt - 20;
                }
                else
                {
                    // avoid an impossibly low percentage
                    fi.OffensePerc = aCnt;
                }
            }
            else
            {
                fi.OffensePerc = aCnt;
            }

            // A granted percentage of 70 or more shows the event text in UnhappyBrush, and
            // anything lower in WarnBrush; the second brush passed is black. For example, 60 at
            // full efficiency shows in WarnBrush.
            Brush fb = (fi.OffensePerc >= 70) ? Utility.UnhappyBrush : Utility.WarnBrush;
            aEvents.Add(new ResultLine(TextValue, fb, Brushes.Black, ResultBox.CenterState.CENTER));
            return true;
        }
    }
}
