using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using NLog;

namespace Crisis
{
    /// <summary>
    /// This class is used to keep track of individual unit types.
    /// A military unit is made up of one or more of these items.
    /// </summary>
    [Serializable]
    public class MilUnitItem
    {
        /// <summary>Class name - used to aid logging.</summary>
        public static string CLASS_NAME = typeof(MilUnitItem).ToString();

        /// <summary>Logging reference, which is used to determine where/how to log information.</summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private UnitType mType;
        /// <summary>This defines which Unit Type this MilUnitItem is for.</summary>
        public UnitType TypeValue
        {
            get { return mType; }
            set { mType = value; }
        }

        private int mCount;
        /// <summary>This defines how many of the Unit Types this MilUnitItem has.</summary>
        public int CountValue
        {
            get { return mCount; }
            set { mCount = value; }
        }

        /// <summary>
        /// The number of this unit which is lost in the battle.
        /// </summary>
        public int Loss;

        /// <summary>
        /// The number of this unit which retreats from the battle.
        /// </summary>
        public int Retreat;

        /// <summary>
        /// Default constructor.  Simply calls reset to initialise all data values.
        /// </summary>
        public MilUnitItem()
        {
            Reset();
        }

        /// <summary>
        /// Construct this structure which has the defined data.
        /// </summary>
        public MilUnitItem(UnitType aType, int aCount)
        {
            Set(aType, aCount);
        }

        /// <summary>
        /// Construct this structure based on the values in a supplied item.
        /// </summary>
        public MilUnitItem(MilUnitItem aItem)
        {
            Set(aItem);
        }

        /// <summary>
        /// Set all the data elements to their defaults.
        /// </summary>
        public void Reset()
        {
            mType = UnitType.UNKNOWN;
            // A count of -1 marks an item with no data. XmlSerializer builds through this default
            // constructor, so any member absent from the XML keeps these defaults.
            mCount = -1;
            Loss = 0;
            Retreat = 0;
        }

        /// <summary>
        /// Set all the data elements to their supplied values.
        /// </summary>
        public void Set(UnitType aType, int aCount)
        {
            // Loss and Retreat are left as they were, so reusing an item this way keeps its
            // earlier combat results.
            mType = aType;
            mCount = aCount;
        }

        /// <summary>
        /// Set all the data elements to their supplied values.  Handle passing in null (and reset.)
        /// </summary>
        public void Set(MilUnitItem aFrom)
        {
            if (aFrom == null)
            {
                Reset();
                return;
            }

            // All four values are copied, so the copy constructor carries combat results across
            // too.
            mType = aFrom.mType;
            mCount = aFrom.mCount;
            Loss = aFrom.Loss;
            Retreat = aFrom.Retreat;
        }

        /// <summary>
        /// Generate a mostly neutral string which represents the supplied value.  Handle null passed in.
        /// </summary>
        public static string ToStringP(MilUnitItem aValue)
        {
            if (aValue == null)
            {
                return "null";
            }

            return aValue.ToString();
        }

        /// <summary>
        /// Generate a mostly neutral string which represents the current value of this object.
        /// </summary>
        public override string ToString()
        {
            return "mType=" + mType
                    + ", mCount=" + mCount
                    + ", Loss=" + Loss
                    + ", Retreat=" + Retreat;
        }

        /// <summary>
        /// Logs this class data to the supplied log level.
        /// </summary>
        public void Logit(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
        }

        /// <summary>
        /// Generates a string representation of this object's data nicely aligned for easier reading.
        /// </summary>
        public string LogitDetailToString(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            // Returns an empty string when the level is switched off, so no text is built.
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
            {
                return "";
            }

            var sbuff = new System.Text.StringBuilder();

            // MINIMUM gives one line with no trailing newline. Every other depth gives a
            // three-line block ending in a newline.
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                sbuff.Append(aIndent + aHeader + " " + ToString());
                return sbuff.ToString();
            }

            sbuff.AppendLine(aIndent + aHeader + " MilUnitItem (" + aDepth + "):");
            sbuff.AppendLine(aIndent + "    mType=" + mType + ", mCount=" + mCount + ", Loss=" + Loss + ", Retreat=" + Retreat);
            sbuff.AppendLine(aIndent + "    End of MilUnitItem");

            return sbuff.ToString();
        }

        /// <summary>
        /// Given a list of unit types, generate a string listing.
        /// </summary>
        public static string FighterListStr(List<UnitType> lowFuels)
        {
            var sbuff = new System.Text.StringBuilder();

            // An empty list gives an empty string. Names are joined with ", ".
            foreach (UnitType type in lowFuels)
            {
                if (sbuff.Length < 1)
                    sbuff.Append(ToDesc(type));
                else
                    sbuff.Append(", " + ToDesc(type));
            }

            return sbuff.ToString();
        }

        /// <summary>
        /// Given a MilUnitItem, return 0 if it is NULL.  Otherwise return the count.
        /// </summary>
        public static int GetCount(MilUnitItem aItem)
        {
            // The null checks here let callers total counts over optional items without testing
            // each one.
            if (aItem == null)
            {
                return 0;
            }

            return aItem.CountValue;
        }

        /// <summary>
        /// Given a MilUnitItem, return 0 if it is NULL.  Otherwise return the loss count.
        /// </summary>
        public static int GetLossCount(MilUnitItem aItem)
        {
            if (aItem == null)
            {
                return 0;
            }

            return aItem.Loss;
        }

        /// <summary>
        /// Given a MilUnitItem, return 0 if it is NULL.  Otherwise return the retreat count.
        /// </summary>
        public static int GetRetreatCount(MilUnitItem aItem)
        {
            if (aItem == null)
            {
                return 0;
            }

            return aItem.Retreat;
        }

        /// <summary>
        /// Return a string which contains the serialised XML for this object instance.
        /// </summary>
        public string ToXML()
        {
            string buffer;

            try
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(MilUnitItem));
                using (StringWriter sw = new IdLibrary.Utf8StringWriter())
                {
                    mySerializer.Serialize(sw, this);
                    buffer = sw.ToString();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown wrapped, so callers see an Exception
                // whose inner exception holds the cause.
                logger.Error("ToXML: Exception '" + ex + "'");
                throw new Exception("ToXML", ex);
            }

            return buffer;
        }

        /// <summary>
        /// Return a new instance of this object which contains the original object passed
        /// to ToXML to serialise it.
        /// </summary>
        public MilUnitItem FromXML(string xml)
        {
            // This returns a new object and leaves this instance unchanged. A null or empty string
            // gives null instead of throwing.
            MilUnitItem rtn = null;

            if (xml != null && 0 < xml.Length)
            {
                try
                {
                    XmlSerializer mySerializer = new XmlSerializer(typeof(MilUnitItem));
                    rtn = (MilUnitItem)mySerializer.Deserialize(new StringReader(xml));
                }
                catch (Exception ex)
                {
                    logger.Error("FromXML: Got exception '" + ex + "'");
                    throw new Exception("FromXML", ex);
                }
            }

            return rtn;
        }

        /// <summary>
        /// Serialise and save this object instance as is to the supplied file name.
        /// </summary>
        public bool WriteFile(string fileName)
        {
            try
            {
                // An existing file is overwritten. Any failure, including one from ToXML, is
                // logged at Info and reported only through the false return.
                var sw = new System.IO.StreamWriter(fileName);
                sw.Write(ToXML());
                sw.Close();
            }
            catch (Exception ex)
            {
                logger.Info("WriteFile: Got exception '" + ex + "'");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deserialise the data in the supplied file, and set this object instance to the result.
        /// </summary>
        public bool ReadFile(string fileName)
        {
            try
            {
                var sr = new StreamReader(fileName);
                string wbuff = sr.ReadToEnd();
                sr.Close();

                // An empty file makes FromXML return null, and Set(null) then resets this instance
                // rather than failing.
                Set(FromXML(wbuff));
            }
            catch (Exception ex)
            {
                logger.Info("ReadFile: Got exception '" + ex + "'");
                return false;
            }

            return true;
        }

        /// <summary>
        /// This simple test ensures that this class can save and retrieve the test data.
        ///     public static bool Tester()
        /// </summary>
        public static bool Tester()
        {
            // Writes to the current directory and overwrites any file of that name. Success means
            // every step ran; the read-back values are logged, not compared.
            string testPath = "testMilUnit.xml";

            logger.Info("");
            logger.Info("Tester:1:");

            MilUnitItem readItem, sampleItem, copyItem;

            try
            {
                readItem = new MilUnitItem();
                sampleItem = BuildSample(1);
                // Changing copyItem's type afterwards checks that the copy does not share state
                // with sampleItem.
                copyItem = new MilUnitItem(sampleItem);

                copyItem.TypeValue = UnitType.BASFTR;
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Constructor test got ex: " + ex);
                return false;
            }


            try
            {
                logger.Info("Tester: ToStringP(fi2)=[" + ToStringP(sampleItem) + "]");

                logger.Info("");
                sampleItem.Logit(LogLevel.Info, "", "Tester: Logit without indent:", IdLibrary.LogDocDepth.MAX);
                copyItem.Logit(LogLevel.Info, "   ", "Tester: Logit with indent:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Logit test got ex: " + ex);
                return false;
            }


            try
            {
                logger.Info("");
                if (!sampleItem.WriteFile(testPath))
                {
                    logger.Info("Tester: WriteFile(" + testPath + ") failed, returning false");
                    return false;
                }

                if (!readItem.ReadFile(testPath))
                {
                    logger.Info("Tester: Read " + testPath + " failed, returning false");
                    return false;
                }

                readItem.Logit(LogLevel.Info, "", "Tester: Read " + testPath + ":", IdLibrary.LogDocDepth.MAX);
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
        /// Points per unit are 2 by default (tanks, basic aircraft, AA and the rest), 3 for
        /// intermediate aircraft, 5 for advanced aircraft and 7 for jets. For example, 4 ADVFTR
        /// gives 20. A count of -1 gives a negative total.
        /// </summary>
        internal int GetCombatPoints()
        {
            int pts = 2;
            if (mType == UnitType.INTBMB || mType == UnitType.INTFTR)
            {
                pts = 3;
            }
            else if (mType == UnitType.ADVBMB || mType == UnitType.ADVFTR)
            {
                pts = 5;
            }
            else if (mType == UnitType.JETBMB || mType == UnitType.JETFTR)
            {
                pts = 7;
            }

            return mCount * pts;
        }

        /// <summary>
        /// This is built to allow getting back a simple object which
        /// can be defined externally.
        ///     public static MilUnitItem BuildSample(int aValue)
        /// </summary>
        public static MilUnitItem BuildSample(int aValue)
        {
            logger.Info("BuildSample: aValue='" + aValue + "'");

            MilUnitItem temp;

            // Values other than 1, 2 and 3 give a default item with count -1.
            if (aValue == 1)
            {
                temp = new MilUnitItem(UnitType.INTFTR, 1);
            }
            else if (aValue == 2)
            {
                temp = new MilUnitItem(UnitType.ADVFTR, 2);
            }
            else if (aValue == 3)
            {
                temp = new MilUnitItem(UnitType.JETFTR, 3);
            }
            else
            {
                temp = new MilUnitItem();
            }

            return temp;
        }

        /// <summary>
        /// This is built to allow the supplied object to be updated
        /// based on the object passed in.
        /// The supplied data should not allow the 'value' to be out of bounds,
        /// that is, it should not be possible to set the value to -1 by
        /// passing in 0.
        ///     public bool UpdateSample()
        /// If there is a problem, the method should return false.
        /// </summary>
        public bool UpdateSample()
        {
            logger.Info("UpdateSample:1: mType = 2");
            mType = UnitType.INTTANK;

            return true;
        }

        public int Fire(ref Random aRnd, List<string> mesgs, Utility.Side aSide, int aTableMod, int aColMod)
        {
            int total = 0;

            // Fires in groups of at most 20. A count of 45 fires as 20, 20 and 5. A count of zero
            // or less, such as the -1 left by Reset, does not fire and returns 0.
            for (int ndxFires = mCount; ndxFires > 0; ndxFires -= 20)
            {
                int firing = ndxFires;

                if (firing > 20) firing = 20;

                total += GroupFire(ref aRnd, mesgs, firing, aSide, aTableMod, aColMod);
            }

            return total;
        }

        /// <summary>
        /// Each counter is a number of rolls on one starting table. topTableRolls rolls on table 2,
        /// middleTableRolls on table 1 and bottomTableRolls on table 0. An INTFTR group, for
        /// example, rolls once on table 2 and once on table 1. Types with no case here get no rolls
        /// and return 0.
        /// </summary>
        private int GroupFire(ref Random aRnd, List<string> mesgs, int firing, Utility.Side aSide, int aTableMod, int aColMod)
        {
            int topTableRolls = 0;
            int middleTableRolls = 0;
            int bottomTableRolls = 0;
            int total = 0;

            switch (mType)
            {
                case UnitType.MONSTERTANK:
                case UnitType.JETFTR:
                    topTableRolls += 3;
                    break;

                case UnitType.ADVTANK:
                case UnitType.ADVFTR:
                    topTableRolls += 2;
                    break;

                case UnitType.INTTANK:
                case UnitType.INTFTR:
                    topTableRolls += 1;
                    middleTableRolls += 1;
                    break;

                case UnitType.BASTANK:
                case UnitType.BASFTR:
                    topTableRolls += 1;
                    break;

                case UnitType.JETBMB:
                    middleTableRolls += 2;
                    bottomTableRolls += 1;
                    break;

                case UnitType.ADVBMB:
                    middleTableRolls += 2;
                    break;

                case UnitType.INTBMB:
                case UnitType.AA:
                    middleTableRolls += 1;
                    bottomTableRolls += 1;
                    break;

                case UnitType.BASBMB:
                    bottomTableRolls += 1;
                    break;

                default:
                    logger.Error("MUL.Fire: Unknown unit type '" + mType + "'");
                    break;
            }

            if (topTableRolls > 0)
            {
                total += FireXDice(ref aRnd, AirCombatTables.TOP_TABLE, firing, topTableRolls, mesgs, aTableMod, aColMod);
            }

            if (middleTableRolls > 0)
            {
                total += FireXDice(ref aRnd, AirCombatTables.MIDDLE_TABLE, firing, middleTableRolls, mesgs, aTableMod, aColMod);
            }

            if (bottomTableRolls > 0)
            {
                total += FireXDice(ref aRnd, AirCombatTables.BOTTOM_TABLE, firing, bottomTableRolls, mesgs, aTableMod, aColMod);
            }

            return total;
        }

        /// <summary>
        /// Given a string version of the unit type, return the actual enum UnitType for it.
        /// Return unknown if not found.
        /// </summary>
        public static UnitType StringToUnitType(string aType)
        {
            if (aType == null || aType.Length < 1)
                return UnitType.UNKNOWN;

            // Enum.Parse is case-sensitive and also accepts numeric strings. "3" gives
            // MONSTERTANK, and a number with no named member comes back as that raw value rather
            // than UNKNOWN.
            try
            {
                return (UnitType)Enum.Parse(typeof(UnitType), aType);
            }
            catch (Exception)
            {
                return UnitType.UNKNOWN;
            }
        }

        /// <summary>
        /// Rolls aRolls times, each time for the whole group of aCount, and sums the results.
        /// </summary>
        private int FireXDice(ref Random aRnd, int aStartingTable, int aCount, int aRolls, List<string> mesgs, int aTableMod, int aColMod)
        {
            int total = 0;

            for (int ndx = 0; ndx < aRolls; ndx++)
            {
                total += Utility.Acts.RollCombatResult(ref aRnd, aCount, aStartingTable, aTableMod, aColMod);
            }
            
            return total;
        }

        public string ToProdStr()
        {
            return (mCount + " " + ToDesc());
        }

        public string ToShortProdStr(bool aIsAllied)
        {
            return (mCount + " " + ToShortDesc(aIsAllied));
        }

        public string ToDesc()
        {
            return ToDesc(mType);
        }

        public static string ToDesc(UnitType aType)
        {
            switch (aType)
            {
                case UnitType.JETFTR: return ("Jet Fighter Squadron");
                case UnitType.JETBMB: return ("Monster Bomber Squadron");

                case UnitType.ADVFTR: return ("Advanced Fighter Squadron");
                case UnitType.ADVBMB: return ("Advanced Bomber Squadron");

                case UnitType.INTFTR: return ("Intermediate Fighter Squadron");
                case UnitType.INTBMB: return ("Intermediate Bomber Squadron");

                case UnitType.BASFTR: return ("Basic Fighter Squadron");
                case UnitType.BASBMB: return ("Basic Bomber Squadron");

                case UnitType.MONSTERTANK: return ("Monster Panzer Division");
                case UnitType.ADVTANK: return ("Advanced Panzer Division");
                case UnitType.INTTANK: return ("Intermediate Panzer Division");
                case UnitType.BASTANK: return ("Basic Panzer Division");

                case UnitType.AA: return ("AA Batteries");
                case UnitType.ARMY: return ("Army");
                default: return ("Unknown Unit");
            }
        }

        public string ToShortDesc(bool aIsAllied)
        {
            return ToShortDesc(mType, aIsAllied);
        }

        public static string ToShortDesc(UnitType aType, bool aIsAllied)
        {
            switch (aType)
            {
                case UnitType.JETFTR: return ("Jet Ftr");
                case UnitType.JETBMB: return ("Mon Bmb");

                case UnitType.ADVFTR: return ("Adv Ftr");
                case UnitType.ADVBMB: return ("Adv Bmb");

                case UnitType.INTFTR: return ("Int Ftr");
                case UnitType.INTBMB: return ("Int Bmb");

                case UnitType.BASFTR: return ("Bas Ftr");
                case UnitType.BASBMB: return ("Bas Bmb");

                case UnitType.MONSTERTANK:
                    // The allied flag only changes the tank labels, and every other type reads the
                    // same for both sides.
                    return (!aIsAllied) ? "Mon Pz" : "Mon Arm";

                case UnitType.ADVTANK:
                    return (!aIsAllied) ? "Adv Pz" : "Adv Arm";
                    
                case UnitType.INTTANK:
                    return (!aIsAllied) ? "Int Pz" : "Int Arm";
                    
                case UnitType.BASTANK:
                    return (!aIsAllied) ? "Bas Pz" : "Bas Arm";

                case UnitType.AA: return ("AA Batt");
                case UnitType.ARMY: return ("Army");
                default: return ("Unknown Unit");
            }
        }

        public static string ToTinyDesc(UnitType aType, bool aIsAllied)
        {
            switch (aType)
            {
                case UnitType.JETFTR: return ("JFtr");
                case UnitType.JETBMB: return ("MBmb");

                case UnitType.ADVFTR: return ("AFtr");
                case UnitType.ADVBMB: return ("ABmb");

                case UnitType.INTFTR: return ("IFtr");
                case UnitType.INTBMB: return ("IBmb");

                case UnitType.BASFTR: return ("BFtr");
                case UnitType.BASBMB: return ("BBmb");

                case UnitType.MONSTERTANK:
                    return (!aIsAllied) ? "MPz" : "MArm";

                case UnitType.ADVTANK:
                    return (!aIsAllied) ? "APz" : "AArm";

                case UnitType.INTTANK:
                    return (!aIsAllied) ? "IPz" : "IArm";

                case UnitType.BASTANK:
                    return (!aIsAllied) ? "BPz" : "BArm";

                case UnitType.AA: return ("AA");
                case UnitType.ARMY: return ("Army");
                default: return ("Unk");
            }
        }

        public bool IsBomber()
        {
            return (mType == UnitType.ADVBMB
                || mType == UnitType.JETBMB
                || mType == UnitType.INTBMB
                || mType == UnitType.BASBMB);
        }
        
        public bool IsFighter()
        {
            return (mType == UnitType.ADVFTR
                || mType == UnitType.JETFTR
                || mType == UnitType.INTFTR
                || mType == UnitType.BASFTR);
        }
        
        /// <summary>
        /// Equal types give true for any type, tanks included, while the ordering part only applies
        /// to aircraft.
        /// </summary>
        public static bool AirLtEqual(UnitType aFirstType, UnitType aSecondType)
        {
            if (AirLt(aFirstType, aSecondType))
            {
                return true;
            }

            if (aFirstType == aSecondType)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// GetCombatPower reads this level for its base value. ARMY, AA, INFL and UNKNOWN give 0.
        /// </summary>
        public int GetUnitLevel()
        {
            switch (TypeValue)
            {
                case MilUnitItem.UnitType.BASTANK:
                case MilUnitItem.UnitType.BASFTR:
                case MilUnitItem.UnitType.BASBMB:
                    return 1;

                case MilUnitItem.UnitType.INTTANK:
                case MilUnitItem.UnitType.INTFTR:
                case MilUnitItem.UnitType.INTBMB:
                    return 2;

                case MilUnitItem.UnitType.ADVTANK:
                case MilUnitItem.UnitType.ADVFTR:
                case MilUnitItem.UnitType.ADVBMB:
                    return 3;

                case MilUnitItem.UnitType.MONSTERTANK:
                case MilUnitItem.UnitType.JETFTR:
                case MilUnitItem.UnitType.JETBMB:
                    return 4;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// This is a strict rank order within one air family only. A bomber is never less than a
        /// fighter, and the reverse also holds. A jet type is never less than anything. Tanks and
        /// other types always give false.
        /// </summary>
        public static bool AirLt(UnitType aFirstType, UnitType aSecondType)
        {
            switch (aFirstType)
            {
                case UnitType.BASBMB:
                    if (aSecondType == UnitType.INTBMB
                        || aSecondType == UnitType.ADVBMB
                        || aSecondType == UnitType.JETBMB)
                    {
                        return true;
                    }
                    break;

                case UnitType.INTBMB:
                    if (aSecondType == UnitType.ADVBMB
                        || aSecondType == UnitType.JETBMB)
                    {
                        return true;
                    }
                    break;

                case UnitType.ADVBMB:
                    if (aSecondType == UnitType.JETBMB)
                    {
                        return true;
                    }
                    break;

                case UnitType.BASFTR:
                    if (aSecondType == UnitType.INTFTR
                        || aSecondType == UnitType.ADVFTR
                        || aSecondType == UnitType.JETFTR)
                    {
                        return true;
                    }
                    break;

                case UnitType.INTFTR:
                    if (aSecondType == UnitType.ADVFTR
                        || aSecondType == UnitType.JETFTR)
                    {
                        return true;
                    }
                    break;

                case UnitType.ADVFTR:
                    if (aSecondType == UnitType.JETFTR)
                    {
                        return true;
                    }
                    break;

                default:
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Loss and Retreat must together not exceed CountValue, or CountValue goes negative. The
        /// dead item carries the losses as both its count and its Loss. The retreating item has
        /// Retreat 0. Both are passed on even when their count is zero.
        /// </summary>
        public void ExtractDeadAndRetreating(MilUnitList aDead, MilUnitList aRetreating, MilUnitList aRemaining)
        {
            var mi = new MilUnitItem(TypeValue, Loss);
            mi.Loss = mi.CountValue;
            aDead.AddItem(mi);
            CountValue -= Loss;
            Loss = 0;

            aRetreating.AddItem(new MilUnitItem(TypeValue, Retreat));
            CountValue -= Retreat;
            Retreat = 0;

            // This instance itself, not a copy, goes into the remaining list, so later changes
            // made through that list change this object.
            aRemaining.AddItem(this);
        }

        /// <summary>
        /// Takes the smaller of the requested count and the count held, and leaves the rest here.
        /// Holding 5 and asking for 8 returns 5 and leaves 0. It returns null for a null request, a
        /// request below 1, or an empty source. Loss and Retreat are not carried into the extracted
        /// item.
        /// </summary>
        public MilUnitItem ExtractForce(MilUnitItem partialI)
        {
            if (partialI == null || partialI.CountValue < 1 || CountValue < 1)
            {
                return null;
            }

            if (CountValue > partialI.CountValue)
            {
                CountValue -= partialI.CountValue;
                return new MilUnitItem(TypeValue, partialI.CountValue);
            }
            else if (CountValue == partialI.CountValue)
            {
                CountValue = 0;
                return new MilUnitItem(TypeValue, partialI.CountValue);
            }
            else
            {
                // we want more than we have, take it all
                int hold = CountValue;
                CountValue = 0;
                return new MilUnitItem(TypeValue, hold);
            }
        }

        public int GetCombatPower(bool aIsDefense, int aEfficiency, out int offense, out int defense)
        {
            int level = GetUnitLevel();
            int basePower = 0;
            switch (level)
            {
                case 1: basePower = 50; break;
                case 2: basePower = 60; break;
                case 3: basePower = 80; break;
                case 4: basePower = 110; break;
                // Level 0 covers ARMY, AA, INFL and UNKNOWN, which all share a base of 20.
                default: basePower = 20; break;
            }

            // Offense is truncated twice: once after efficiency and again after the 0.9 cut. For
            // level 2 (base 60) at efficiency 80, offense is (int)(48 * 0.9) = 43. Defending,
            // defense is (int)(60 * 1.3 * 0.8) = 62, and the return value is 43 * 62 = 2666.
            offense = (int)(basePower * (aEfficiency / 100.0));
            offense = (int)(offense * 0.9);

            defense = (int)(((aIsDefense) ? basePower * 1.3 : basePower) * (aEfficiency / 100.0));

            return (offense * defense);
        }

        /// <summary>
        /// This should be Fire/Strafe from combat system.
        /// </summary>
        internal int TargetUnitFire(ref Random aRnd, MilUnitList aEnemyForce, bool aIsDefense, int aEfficiency, int aEnemyEfficiency, int aDefenderResolve)
        {
            int offense, defense;
            GetCombatPower(aIsDefense, aEfficiency, out offense, out defense);

            int enOffense, enDefense;
            MilUnitItem target = GetTargetWithoutLosses(ref aRnd, aEnemyForce);
            if (target == null)
            {
                return 0;
            }

            // The target is rated with the opposite defense flag. When this unit attacks, the
            // target gets the 1.3 defense bonus, and when this unit defends, the target does not.
            target.GetCombatPower(!aIsDefense, aEnemyEfficiency, out enOffense, out enDefense);

            /*
             * 1. Get a number between 0-99 from aRnd, 
             * 2. Start our damage at 36%, 
             * 3. Add or sub .6 percent chance to our damage percentage based on the difference between our punch (this unit's offense) and their armor (the enemy's defense.)  
             * 4. If our roll is less than or equal to our hit chance, its a success.
             */
            int roll = aRnd.Next(100);
            // The hit chance starts at 36 and moves by 0.6 per point of offense over the target's
            // defense, truncated toward zero, then is held between 7 and 90. For example, offense
            // 43 against defense 62 gives (int)(-11.4) = -11, so the chance is 25. Because the
            // test below is roll <= hitChance with a roll of 0 to 99, the real odds are one
            // higher: 26 in 100.
            int hitChance = 36 + (int)((offense - enDefense) * .6) ;
            if (hitChance < 7)
            {
                hitChance = 7;
            }
            else if (hitChance > 90)
            {
                hitChance = 90;
            }

            if (roll <= hitChance)
            {
                // A hit!
                if (aRnd.Next(100) < aDefenderResolve)
                {
                    target.Retreat++;
                }
                else
                {
                    target.Loss++;
                }

                // Each call fires one shot at one target and returns 1 for a hit or 0 for a miss
                // or no target.
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Picks one enemy tank item to take a hit. It returns null when CountsByType reports no
        /// tanks.
        /// </summary>
        private MilUnitItem GetTargetWithoutLosses(ref Random aRnd, MilUnitList aEnemyForce)
        {
            MilUnitItem fBasTank;
            MilUnitItem fIntTank;
            MilUnitItem fAdvTank;
            MilUnitItem fJetTank;
            int totBasTank;
            int totIntTank;
            int totAdvTank;
            int totJetTank;
            int totTanks = Commander.CountsByType(aEnemyForce, out fBasTank, out totBasTank, out fIntTank, out totIntTank,
                                        out fAdvTank, out totAdvTank, out fJetTank, out totJetTank, true);
            if (totTanks < 1)
            {
                return null;
            }

            // The pick is weighted by head count. With 3 basic, 2 intermediate, 0 advanced and 1
            // jet tank, a roll of 0-2 picks basic, 3-4 picks intermediate and 5 picks jet. This
            // relies on totTanks being the sum of the four totals.
            int rndTotal = aRnd.Next(totTanks);

            if (rndTotal < totBasTank && totBasTank > 0)
            {
                return fBasTank;
            }
            else if (rndTotal < totBasTank + totIntTank && totIntTank > 0)
            {
                return fIntTank;
            }
            else if (rndTotal < totBasTank + totIntTank + totAdvTank && totAdvTank > 0)
            {
                return fAdvTank;
            }
            else if (totJetTank > 0)
            {
                return fJetTank;
            }

            // Should not get here
            return null;
            }

        /// <summary>
        /// XmlSerializer writes these members by name, and StringToUnitType parses them by name, so
        /// renaming one stops saved files and stored strings from reading back. Reordering changes
        /// the numeric values that numeric strings parse to.
        /// </summary>
        public enum UnitType
        {
            BASTANK,
            INTTANK,
            ADVTANK,
            MONSTERTANK,
            BASFTR,
            BASBMB,
            INTFTR,
            INTBMB,
            ADVFTR,
            ADVBMB,
            JETFTR,
            JETBMB,
            ARMY,
            AA,
            INFL,
            UNKNOWN,
            All_Fighter // every fighter type at once, on the air screen
        };
    }
}
