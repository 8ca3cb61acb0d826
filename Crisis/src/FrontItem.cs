/*
 * Holds the state of one war front: its name, an ordered list of regions, the Axis and Allied
 * armies, Allied reserves and efficiency, the previous report's figures and a commander.
 * Construction always goes through Reset and then one of the Set overloads, which fill this object
 * from new list and Commander instances rather than keeping the caller's references. XML text and
 * files are produced with XmlSerializer, and ReadFile loads into a temporary FrontItem before
 * copying it into this one. Static Setup methods build each front's starting regions and sites,
 * numbering the sites from the shared counter curIdVal. The turn methods adjust the fronts:
 * replacements move part of the reserves into the Allied armies, losses come off the Axis armies,
 * and attack and defended-region checks read the month and the region list's current index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Drawing;

namespace Crisis
{
    /// <summary>
    /// This holds information about the WWII war fronts.
    /// Each front class is a region that has all it's region defined so we can have the serialized file with the initial conditions for the front.
    /// This language in this project is C#.
    /// </summary>
    [Serializable()]
    public class FrontItem
    {
        #region fields
        /// <summary>
        /// Front names compared by exact string equality against mName in DoAlliedReplacements,
        /// AttackAvailable and WhichAlliedSide. GetDefendedRegion passes the Central name to
        /// Utility.Work.Fronts.GetFrontByName, and ToFrontName maps one-letter codes onto these
        /// names, so changing any text here changes all of those matches.
        /// </summary>
        public const String CENTRAL_FRONT = "Central";
        public const String SOUTHERN_FRONT = "Southern";
        public const String WESTERN_FRONT = "Western";
        public const String NORTHERN_FRONT = "Northern";
        public const String EASTERN_FRONT = "Eastern";
        /// <summary>
        /// PercentOwned of a fully held region.
        /// </summary>
        public const int HP_PER_REGION = 100;

        /// <summary>
        /// The front name. Reset sets it to "unused", and most fronts take one of the name
        /// constants above so that the name checks elsewhere in this class can match.
        /// </summary>
        private string mName;
        /// <summary>
        /// Regions in the order the Setup methods added them. GetDefendedRegion treats the list's
        /// CurIdxValue as a 1-based position into it.
        /// </summary>
        private RegionList mRegions;
        /// <summary>
        /// Axis ground units on this front. SubtractLosses lowers each unit's CountValue in place.
        /// </summary>
        private MilUnitList mAxisArmies;
        private MilUnitList mAlliedArmies;
        /// <summary>
        /// Allied units held back from the front. DoAlliedReplacements replaces this reference with
        /// a new list that holds only what was not deployed.
        /// </summary>
        private MilUnitList mAlliedReserves;
        /// <summary>
        /// Current Allied efficiency. Each DoAlliedReplacements call raises it by 20 or 30 and then
        /// caps it at mMaxAlliedEfficiency.
        /// </summary>
        private int mAlliedEfficiency;
        private int mMaxAlliedEfficiency;
        public int OffensePerc { get; set; }
        public int TurnsToAttack { get; set; }
        /// <summary>
        /// A public field rather than a property, but XmlSerializer writes public fields as well as
        /// public read/write properties, so it is still saved and loaded with the front.
        /// </summary>
        public int ResetTurns;
        public int HomeMove { get; set; }

        /// <summary>
        /// Figures kept from the previous report. Reset replaces them with empty lists and zeros,
        /// and Set(string, ...) takes no values for them, so a front built that way starts with no
        /// previous figures. SubtractLosses appends to the losses list.
        /// </summary>
        private MilUnitList mPrevAxisArmies;
        private MilUnitList mPrevAxisLosses;
        private MilUnitList mPrevAlliedArmies;
        private MilUnitList mPrevAlliedLosses;
        private int mPrevAxisRetreat;
        private int mPrevAxisTerritories;
        private int mPrevAlliedTerritories;
        private string mPrevReportDate;
        /// <summary>
        /// Always replaced by a new Commander in Reset and in both Set overloads. SetFacePic
        /// attaches the pictures after the regular fields are filled.
        /// </summary>
        public Commander CommanderValue {get;set;}

        // Some class stuff
        public static string CLASS_NAME = typeof(FrontItem).ToString();
        /// <summary>
        /// One shared logger for the class. LogitDetailToString checks its enabled level before it
        /// builds any text.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        #region accessors
        /// <summary>
        /// The backing fields are private, so XmlSerializer can only read and write them through
        /// public get/set pairs like this one. Unlike Set, these setters keep the given reference
        /// as it is.
        /// </summary>
        public string NameValue
        {
            set { mName = value; }
            get { return mName; }
        }
        public RegionList RegionsValue
        {
            set { mRegions = value; }
            get { return mRegions; }
        }
        public MilUnitList AxisArmiesValue
        {
            set { mAxisArmies = value; }
            get { return mAxisArmies; }
        }
        public MilUnitList AlliedArmiesValue
        {
            set { mAlliedArmies = value; }
            get { return mAlliedArmies; }
        }
        public MilUnitList AlliedReservesValue
        {
            set { mAlliedReserves = value; }
            get { return mAlliedReserves; }
        }
        public int AlliedEfficiency
        {
            set { mAlliedEfficiency = value; }
            get { return mAlliedEfficiency; }
        }
        public int MaxAlliedEfficiency
        {
            set { mMaxAlliedEfficiency = value; }
            get { return mMaxAlliedEfficiency; }
        }
        /// <summary>
        /// DoAlliedReplacements sets this back to false. It is not assigned in Reset or in either
        /// Set overload.
        /// </summary>
        public bool AlliesResting { get; set; }
        public MilUnitList PrevAxisArmiesValue
        {
            set { mPrevAxisArmies = value; }
            get { return mPrevAxisArmies; }
        }
        public MilUnitList PrevAxisLossesValue
        {
            set { mPrevAxisLosses = value; }
            get { return mPrevAxisLosses; }
        }
        public MilUnitList PrevAlliedArmiesValue
        {
            set { mPrevAlliedArmies = value; }
            get { return mPrevAlliedArmies; }
        }
        public MilUnitList PrevAlliedLossesValue
        {
            set { mPrevAlliedLosses = value; }
            get { return mPrevAlliedLosses; }
        }
        public int PrevAxisRetreatValue
        {
          set { mPrevAxisRetreat = value; }
          get { return mPrevAxisRetreat; }
        }
        public int PrevAxisTerritoriesValue
        {
          set { mPrevAxisTerritories = value; }
          get { return mPrevAxisTerritories; }
        }
        public int PrevAlliedTerritoriesValue
        {
          set { mPrevAlliedTerritories = value; }
          get { return mPrevAlliedTerritories; }
        }
        public string PrevReportDateValue
        {
          set { mPrevReportDate = value; }
          get { return mPrevReportDate; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// No arg constructor.
        /// </summary>
        public FrontItem() 
        {
            // XmlSerializer needs this public parameterless constructor. On deserialization it
            // creates the object with these defaults and then assigns each serialized property
            // through its setter.
            Reset();
        }

        public FrontItem(string aName,
                         RegionList aRegions,
                         MilUnitList aAxisArmies,
                         MilUnitList aAlliedArmies,
                         MilUnitList aAlliedReserves,
                         int aAlliedEfficiency,
                         int aMaxAlliedEfficiency,
                         Commander aCommander,
                         int aTurnsToAttack,
                         int aResetTurns)
        {
            // The lists and the commander go to Set, which wraps each one in a new instance. Any
            // field Set takes no argument for keeps its Reset default.
            Set(aName,
                aRegions,
                aAxisArmies,
                aAlliedArmies,
                aAlliedReserves,
                aAlliedEfficiency,
                aMaxAlliedEfficiency,
                aCommander,
                aTurnsToAttack,
                aResetTurns);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="aItem">The FrontItem to copy</param>
        public FrontItem(FrontItem aItem)
        {
            // Throws NullReferenceException when aItem is null, because Set reads aFrom's fields
            // directly.
            Set(aItem);
        }
        /// <summary>
        /// Restores every default value: 90 for both efficiencies, 3 for TurnsToAttack and
        /// ResetTurns, empty lists, a new Commander, the name "unused" and the report date "none".
        /// Both Set overloads call this first.
        /// </summary>
        public void Reset()
        {
            mName = "unused";
            mRegions = new RegionList();
            mAxisArmies = new MilUnitList();
            mAlliedArmies = new MilUnitList();
            mAlliedReserves = new MilUnitList();
            mAlliedEfficiency = 90;
            mMaxAlliedEfficiency = 90;
            OffensePerc = 0;
            HomeMove = 0;
            mPrevAxisArmies = new MilUnitList();
            mPrevAxisLosses = new MilUnitList();
            mPrevAlliedArmies = new MilUnitList();
            mPrevAlliedLosses = new MilUnitList();
            mPrevAxisRetreat = 0;
            mPrevAlliedTerritories = 0;
            mPrevAxisTerritories = 0;
            mPrevReportDate = "none";
            CommanderValue = new Commander();
            TurnsToAttack = 3;
            ResetTurns = 3;
        }
        #endregion

        /// <summary>
        /// Like the copy constructor, from the given values.
        /// </summary>
        public void Set(string aName,
                        RegionList aRegions,
                        MilUnitList aAxisArmies,
                        MilUnitList aAlliedArmies,
                        MilUnitList aAlliedReserves,
                        int aAlliedEfficiency,
                        int aMaxAlliedEfficiency,
                        Commander aCommander,
                        int aTurnsToAttack,
                        int aResetTurns)
        {
            // Reset runs first, so OffensePerc, HomeMove and the previous-report fields end at
            // their defaults. For example, BuildSample(1) passes 80 and 80 and gets a front with
            // OffensePerc 0 and PrevReportDateValue "none".
            this.Reset();
            mName = aName;
            // Create deep copies of assigned that are mutable.
            mRegions = new RegionList(aRegions);
            mAxisArmies = new MilUnitList(aAxisArmies);
            mAlliedArmies = new MilUnitList(aAlliedArmies);
            mAlliedReserves = new MilUnitList(aAlliedReserves);
            mAlliedEfficiency = aAlliedEfficiency;
            mMaxAlliedEfficiency = aMaxAlliedEfficiency;
            CommanderValue = new Commander(aCommander);
            TurnsToAttack = aTurnsToAttack;
            ResetTurns = aResetTurns;
        }

        /// <summary>
        /// Like the copy constructor.
        /// </summary>
        /// <param name="aFrom">The FrontItem to copy</param>
        public void Set(FrontItem aFrom)
        {
            // Copies every field that Reset assigns. ReadFile depends on this: if FromXML returns
            // null, the read of aFrom.mName throws, and ReadFile catches that and returns false.
            this.Reset();
            mName = aFrom.mName;
            // Create deep copies of assigned that are mutable.
            mRegions = new RegionList(aFrom.mRegions);
            mAxisArmies = new MilUnitList(aFrom.mAxisArmies);
            mAlliedArmies = new MilUnitList(aFrom.mAlliedArmies);
            mAlliedReserves = new MilUnitList(aFrom.mAlliedReserves);
            mAlliedEfficiency = aFrom.mAlliedEfficiency;
            mMaxAlliedEfficiency = aFrom.mMaxAlliedEfficiency;
            OffensePerc = aFrom.OffensePerc;
            HomeMove = aFrom.HomeMove;
            mPrevAxisArmies = new MilUnitList(aFrom.mPrevAxisArmies);
            mPrevAxisLosses = new MilUnitList(aFrom.mPrevAxisLosses);
            mPrevAlliedArmies = new MilUnitList(aFrom.mPrevAlliedArmies);
            mPrevAlliedLosses = new MilUnitList(aFrom.mPrevAlliedLosses);
            mPrevAxisRetreat = aFrom.mPrevAxisRetreat;
            mPrevAlliedTerritories = aFrom.mPrevAlliedTerritories;
            mPrevAxisTerritories = aFrom.mPrevAxisTerritories;
            mPrevReportDate = aFrom.mPrevReportDate;
            CommanderValue = new Commander(aFrom.CommanderValue);
            TurnsToAttack = aFrom.TurnsToAttack;
            ResetTurns = aFrom.ResetTurns;
        }
        /// <summary>
        /// Null-safe wrapper around ToString for logging. It returns the text "null" when there is
        /// no front.
        /// </summary>
        public static string ToStringP(FrontItem aValue)
        {
            if (aValue == null)
            {
                return "null";
            }
            return aValue.ToString();
        }
        #region subfunctions
        /// <summary>
        /// Each placeholder is set to "null" just before it is tested, so the test always passes
        /// and the count is always read. The three army lists therefore must not be null here; only
        /// mRegions is checked. For example, a front from SetupEasternFront gives "mName='Eastern',
        /// mRegions= (Cnt=13), Axis=(Cnt=0), Allied=(Cnt=0), Reserves=(Cnt=0)".
        /// </summary>
        public override string ToString()
        {
            String tmpAx = "null";
            if (tmpAx != null)
            {
                tmpAx = "(Cnt=" + mAxisArmies.GetCount() + ")";
            }
            String tmpA = "null";
            if (tmpA != null)
            {
                tmpA = "(Cnt=" + mAlliedArmies.GetCount() + ")";
            }
            String tmpAv = "null";
            if (tmpAv != null)
            {
                tmpAv = "(Cnt=" + mAlliedReserves.GetCount() + ")";
            }

            string e = "mName='" + mName
                  + "', mRegions= " + ((mRegions == null) ? "null" : "(Cnt=" + mRegions.GetCount() + ")")
                  + ", Axis=" + tmpAx
                  + ", Allied=" + tmpA
                  + ", Reserves=" + tmpAv;
            return e;
        }
        /// <summary>
        /// Builds the text with LogitDetailToString and writes it at the same level. The Tester
        /// uses this to dump fronts.
        /// </summary>
        public void Logit(NLog.LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            string tmp = LogitDetailToString(aLevel, aIndent, aHeader, aDepth);
            logger.Log(aLevel, tmp);
            return;
        }
        public string LogitDetailToString(NLog.LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        { 
            // Stops early with an empty string when the logger would drop aLevel anyway, so no
            // text is built or region walked.
            if (IdLibrary.WithinLoggerLevel(FrontItem.logger, aLevel) == false)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            string tmpAx = "null";
            if (tmpAx != null)
            {
                tmpAx = "(Cnt=" + mAxisArmies.GetCount() + ")";
            }
            string tmpA = "null";
            if (tmpA != null)
            {
                tmpA = "(Cnt=" + mAlliedArmies.GetCount() + ")";
            }
            string tmpAv = "null";
            if (tmpAv != null)
            {
                tmpAv = "(Cnt=" + mAlliedReserves.GetCount() + ")";
            }

            // At MINIMUM depth the whole front becomes one line: the header followed by ToString.
            // No regions are listed.
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                sb.Append(aIndent + aHeader + " " + this.ToString());
                return sb.ToString();
            }
            // The header line includes aDepth, so a reader of the log can see which depth produced
            // the block.
            sb.AppendLine(aIndent + aHeader + " FrontItem (" + aDepth + "):");
            sb.AppendLine(aIndent + "    mName='" + mName
                    + "', OffensePerc=" + OffensePerc );
            sb.AppendLine(aIndent + "    mAxisArmies='" + tmpAx
                    + "', mAlliedArmies=" + tmpA
                    + ", mAlliedReserves=" + tmpAv);
            sb.AppendLine(aIndent + "    TurnsToAttack=" + TurnsToAttack
                    + ", mResetTurns=" + ResetTurns);
            sb.AppendLine();

            // This branch uses Append instead of AppendLine, so for an empty or null region list
            // the "End of FrontItem" text ends up on the same line as this message.
            if ((mRegions == null)
                || (mRegions.GetCount() < 1))
            {
                sb.Append(aIndent + "    mRegions is null or empty");
            }
            else
            {
                sb.AppendLine(aIndent + "    mRegions (Count=" + mRegions.GetCount() + "):");
                for (int ti = 0; ti < mRegions.GetCount(); ti++)
                {
                    string tmp;
                    // Each region is logged one level shallower than the front, except at MAX. MAX
                    // passes MAX on, FULL gives MODERATE and MODERATE gives MINIMUM. Any other
                    // depth prints "unknown" for every region. MINIMUM never gets here because it
                    // returned earlier.
                    switch (aDepth)
                    {
                        case IdLibrary.LogDocDepth.MAX:
                        {
                            // The index in brackets becomes the region's header, and the indent
                            // grows by four spaces for each level of nesting.
                            tmp = mRegions[ti].LogitDetailToString(aLevel, aIndent + "    ", "[" + ti + "]:", aDepth);
                            break;
                        }
                        case IdLibrary.LogDocDepth.FULL:
                        {
                            tmp = mRegions[ti].LogitDetailToString(aLevel, aIndent + "    ", "[" + ti + "]:", IdLibrary.LogDocDepth.MODERATE);
                            break;
                        }
                        case IdLibrary.LogDocDepth.MODERATE:
                        {
                            tmp = mRegions[ti].LogitDetailToString(aLevel, aIndent + "    ", "[" + ti + "]:", IdLibrary.LogDocDepth.MINIMUM);
                            break;
                        }
                        default: { tmp = "unknown"; break; }
                    }
                    sb.AppendLine(tmp);
                }
            }
            sb.AppendLine(aIndent + "    End of FrontItem");

            return sb.ToString();
        }
        /// <summary>
        /// To serialize this class into an XML string.
        /// </summary>
        /// <returns>The constructed string because this class doesn't serialize very well.</returns>
        public string ToXML()
        {
            try
            {
                // A new serializer is built on every call. Any serialization failure is logged at
                // Error level and rethrown wrapped in an Exception whose message is "ToXML".
                System.Xml.Serialization.XmlSerializer xmlWriter = new System.Xml.Serialization.XmlSerializer(typeof(FrontItem));
                // we were writing to a StringWriter but that only writes to UTF-16 and causes a bunch of problems on the Model side of the project because that
                //      expects to read a UTF-8 file. So we use a new class that allows switching the writer/reader types easily.
                using (var sww = new IdLibrary.Utf8StringWriter())
                {
                    xmlWriter.Serialize(sww, this);
                    return sww.ToString();
                }
            }
            catch (Exception e)
            {
                logger.Error("ToXML: Exception '" + e + "'");
                throw new System.Exception("ToXML",e);
            }
        }
        /// <summary>
        /// To deserialize an XML string into a FrontItem.
        /// </summary>
        /// <param name="xml">The string to deserialize.</param>
        /// <returns>The constructed FrontItem.</returns>
        public FrontItem FromXML(string xml)
        {
            // Uses nothing from this instance and returns a new FrontItem. A null or empty string
            // returns null without parsing.
            FrontItem result = null;
            if (xml != null
                && xml.Length > 0)
            {
                try
                {
                    System.Xml.Serialization.XmlSerializer xmlReader = new System.Xml.Serialization.XmlSerializer(typeof(FrontItem));
                    System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                    // The reader is set to refuse DTD content and has no resolver. Input that
                    // contains a DTD therefore throws, and the catch below logs it and rethrows it
                    // wrapped.
                    settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml), settings))
                    {
                        result = (FrontItem)xmlReader.Deserialize(reader);
                    }
                }
                catch (Exception e)
                {
                    logger.Error("FromXML: Got exception '" + e + "'");
                    throw new System.Exception("FromXML",e);
                }
            }
            return result;
        }
        /// <summary>
        /// To write the serialized FrontItem to a file so it can be later read back to initialize the FrontItem.
        /// </summary>
        /// <param name="fileName">The name of the file to write.</param>
        /// <returns>true if successful.</returns>
        public bool WriteFile(string fileName)
        {
            try
            {
                // Any exception from ToXML or from opening or writing the file is caught here and
                // logged only at Info level. The caller sees only false.
                string xml = this.ToXML();
                // StreamWriter opened with a path alone replaces any existing file of that name
                // instead of appending to it.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName))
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
        /// To initialize the extra data like images in the FrontItem once all the regular fields have been initialized.
        /// </summary>
        /// <param name="facePic"></param>
        public void SetFacePic(Bitmap facePic, Bitmap facePicY, Bitmap facePicR, Bitmap aErrBox)
        {
            // Does nothing when there is no commander. Otherwise the first three bitmaps are
            // passed on to the commander.
            if (this.CommanderValue == null)
            {
                return;
            }
            this.CommanderValue.SetCommanderPictures(facePic, facePicY, facePicR);
        }
        /// <summary>
        /// To read a serialized file that was written out by WriteFile
        /// </summary>
        /// <param name="fileName">The name of the file to read from.</param>
        /// <returns>true if successful.</returns>
        public bool ReadFile(string fileName)
        {
            try
            {
                // Reads the whole file into one string before it parses anything.
                System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
                string xml = sr.ReadToEnd();
                sr.Close();
                // Deserializes into a separate object and then copies it into this instance with
                // Set, so references that other code holds to this front stay valid. An empty file
                // makes FromXML return null, Set then throws, and the method returns false.
                FrontItem loadedFront = this.FromXML(xml);
                this.Set(loadedFront);
            }
            catch (Exception e)
            {
                logger.Info("ReadFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }
        /// <summary>
        /// To execute a series of tests to exercise the functionality of this class.
        /// </summary>
        /// <returns>true if successful.</returns>
        public static bool Tester()
        {
            // A relative name, so the test file is written to and read back from the process's
            // current working directory.
            string fileName = "testFront.xml";
            logger.Info("");
            logger.Info("Tester:1:");
            FrontItem emptyFront;
            FrontItem sampleFront;
            FrontItem copiedFront;
            try
            {
                // Builds the three fronts the later steps use. Any exception from a constructor,
                // BuildSample or the copy constructor ends the test with false.
                emptyFront = new FrontItem();
                sampleFront = FrontItem.BuildSample(1);
                copiedFront = new FrontItem(sampleFront);
                // Only the copy is renamed; sampleFront keeps its name "aaa".
                copiedFront.NameValue = "bbb";
            }
            catch (Exception e)
            {
                logger.Error("Tester: Constructor test got ex: " + e);
                return false;
            }
            try
            {
                logger.Info("Tester: ToStringP(fi2)=[" + ToStringP(sampleFront) + "]");
                logger.Info("");
                // The sample front is logged at MAX depth, which also walks every region at MAX.
                // The copy is logged as one MINIMUM line.
                sampleFront.Logit(NLog.LogLevel.Info, "", "Tester: Logit without indent:", IdLibrary.LogDocDepth.MAX);
                copiedFront.Logit(NLog.LogLevel.Info, "   ", "Tester: Logit with indent:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception e)
            {
                logger.Error("Tester: Logit test got ex: " + e);
                return false;
            }
            try
            {
                logger.Info("");
                // WriteFile catches its own exceptions, so a failed write shows up here as false,
                // not in the catch below.
                if (sampleFront.WriteFile(fileName) == false)
                {
                    logger.Info("Tester: WriteFile(" + fileName + ") failed, returning false");
                    return false;
                }
                // The file is read into emptyFront, which started as a default front, so the logged
                // result shows whether the write and read round trip restored sampleFront's values.
                if (emptyFront.ReadFile(fileName) == false)
                {
                    logger.Info("Tester: Read " + fileName + " failed, returning false");
                    return false;
                }
                // Logged at MAX depth so the regions read back can be compared with sampleFront's
                // earlier MAX dump.
                emptyFront.Logit(NLog.LogLevel.Info, "", "Tester: Read " + fileName + ":", IdLibrary.LogDocDepth.MAX);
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
        /// Removes percentGroundLoss percent from every Axis unit, records each removed amount in
        /// PrevAxisLossesValue, and returns the total removed. PrevAxisLossesValue must not be
        /// null; Reset and Set always create it.
        /// </summary>
        internal int SubtractLosses(int percentGroundLoss)
        {
            int reclassLoss = 0;
            foreach (MilUnitItem unit in this.mAxisArmies)
            {
                // The result is truncated toward zero. For example, a count of 37 at 25 percent
                // gives 9.25, so 9 units are removed and 28 remain. A percentage of 0 removes
                // nothing but still adds a zero-count entry below, and a negative percentage gives
                // a negative loss, which raises the count.
                int actualLoss = (int)((unit.CountValue * percentGroundLoss) / 100.0);
                reclassLoss += actualLoss;
                unit.CountValue -= actualLoss;
                // Each unit adds its own entry, so calling this twice in one turn adds to the
                // losses recorded for that turn.
                this.PrevAxisLossesValue.AddToStock(new MilUnitItem(unit.TypeValue, actualLoss));
            }
            return reclassLoss;
        }
        /// <summary>
        /// Test fronts. Values 1 to 3 give fronts named "aaa", "bbb" and "ccc", with
        /// RegionList.BuildSample regions, efficiency 80 of 80, TurnsToAttack 1 and ResetTurns 2.
        /// Any other value gives a default front from Reset.
        /// </summary>
        public static FrontItem BuildSample(int aValue)
        {
            logger.Info("BuildSample: aValue='"+aValue+"'");
            string name;
            RegionList regions;
            MilUnitList axisArmies = new MilUnitList();
            MilUnitList alliedArmies = new MilUnitList();
            FrontItem sampleFront;
            if (aValue == 1)
            {
                name = "aaa";
                regions = new RegionList(RegionList.BuildSample(aValue));
                // The army lists passed in are the empty lists created above, so sample fronts
                // start with no units.
                sampleFront = new FrontItem(name, regions, axisArmies, alliedArmies, new MilUnitList(), 80, 80, new Commander(), 1, 2);
            }
            else if (aValue == 2)
            {
                name = "bbb";
                regions = new RegionList(RegionList.BuildSample(aValue));
                sampleFront = new FrontItem(name, regions, axisArmies, alliedArmies, new MilUnitList(), 80, 80, new Commander(), 1, 2);
            }
            else if (aValue == 3)
            {
                name = "ccc";
                regions = new RegionList(RegionList.BuildSample(aValue));
                sampleFront = new FrontItem(name, regions, axisArmies, alliedArmies, new MilUnitList(), 80, 80, new Commander(), 1, 2);
            }
            else
            {
                sampleFront = new FrontItem();
            }
            return sampleFront;
        }
       /// <summary>
       /// Only changes the name to "bbb" and always returns true.
       /// </summary>
       public bool UpdateSample()
        {
            logger.Info("UpdateSample:1: mName = bbb");
            this.mName = "bbb";
            return true;
        }
        #endregion

        /// <summary>
        /// To get the region that the player is responsible for when this front attacks.
        /// </summary>
        /// <returns>The RegionItem, or null if none are defendable.</returns>
        public RegionItem GetDefendedRegion()
        {
            // CurIdxValue is read as a 1-based position, so the region returned is at CurIdxValue
            // - 1. For example, SetupEasternFront leaves the index at 12, so the region returned
            // is at position 11, which is region 42. Below 1, this front is marked with -999 and
            // the Central front is used.
            if (this.RegionsValue.CurIdxValue < 1)
            {
                this.RegionsValue.CurIdxValue = -999;
                // The Central front is found by name in the game-wide front collection. If it is
                // missing, the method returns null.
                FrontItem front = Utility.Work.Fronts.GetFrontByName(FrontItem.CENTRAL_FRONT);
                if (front == null)
                {
                    return null;
                }
                // The Central front's index moves down by one before it is used. For example, an
                // index of 3 becomes 2 and the region at position 1 is returned. Each call on a
                // front whose index is below 1 therefore moves Central one region further.
                front.RegionsValue.CurIdxValue -= 1;
                return front.RegionsValue[front.RegionsValue.CurIdxValue - 1];
            }
            return this.RegionsValue[this.RegionsValue.CurIdxValue - 1];
        }

        internal void DoAlliedReplacements(List<ResultLine> mesgs)
        {
            // Raises efficiency first: by 20 for the Eastern front and 30 for any other, capped at
            // the maximum. For example, Western at 50 of 90 goes to 80, and a later call stops at
            // 90. Eastern at 70 of 70 stays at 70.
            this.AlliesResting = false;
            {
                int effIncrease = 0;
                if (this.mName == FrontItem.EASTERN_FRONT)
                {
                    effIncrease = 20;
                }
                else
                {
                    effIncrease = 30;
                }
                this.mAlliedEfficiency += effIncrease;
                if (this.mAlliedEfficiency > this.mMaxAlliedEfficiency)
                {
                    this.mAlliedEfficiency = this.mMaxAlliedEfficiency;
                }
            }
            // With no reserve entries, only the efficiency and AlliesResting change.
            if (this.AlliedReservesValue.GetCount() >= 1)
            {
                MilUnitList deployed = new MilUnitList();
                MilUnitList remainingInReserve = new MilUnitList();
                {
                    foreach (MilUnitItem resv in this.mAlliedReserves)
                    {
                        // Deploys 40 percent of each reserve entry, truncated, with at least 5 and
                        // never more than the entry holds. For example, 30 deploys 12 and keeps
                        // 18; 8 gives 3, raised to 5, and keeps 3; 3 deploys all 3 and keeps
                        // nothing.
                        int deploy = (int)(resv.CountValue * 0.40);
                        // Always deploy a minimum number in case player leaves number small.
                        if (deploy < 5)
                            deploy = 5;
                        // can't re-deploy more than we have in reserve.
                        if (deploy > resv.CountValue)
                            deploy = resv.CountValue;
                        // An entry with a count of 0 or less deploys nothing and is not copied to
                        // remainingInReserve, so it is dropped from the reserves.
                        if (deploy >= 1)
                        {
                            deployed.AddToStock(new MilUnitItem(resv.TypeValue, deploy));
                            // The deployed amount is also added to the game-wide Allied ground
                            // production total, not only to this front.
                            Utility.Work.AlliedGroundProduction.AddToStock(new MilUnitItem(resv.TypeValue, deploy));
                            int remains = resv.CountValue - deploy;
                            // Only positive remainders are carried forward, so an entry that has
                            // been fully deployed leaves the reserve list.
                            if (remains >= 1)
                            {
                                remainingInReserve.AddToStock(new MilUnitItem(resv.TypeValue, remains));
                            }
                        }
                    }
                    deployed.SummaryString(true);
                    foreach (MilUnitItem resv in deployed)
                    {
                        // The deployed units are merged into the existing Allied armies through
                        // AddToStock.
                        this.mAlliedArmies.AddToStock(resv);
                    }
                    // The reserve list is replaced as a whole, not edited in place, so a reference
                    // to the old list taken earlier no longer reflects this front.
                    this.mAlliedReserves = remainingInReserve;
                }
            }
        }
        internal bool AttackAvailable()
        {
            // Checks only the current turn's month. December blocks attacks on every front, and
            // January blocks only the Eastern front.
            int curMonth = Utility.Work.CurrentTurn.Month;
            // Don't attack during december and january for these offensives.
            if (curMonth == 12)
                return false;
            if ((curMonth == 1)
                && (mName == EASTERN_FRONT))
                return false;
            return true;
        }
        public string GetFrontName()
        {
            // For example, "Eastern" becomes "Eastern Front".
            return mName + " Front";
        }

        // Do not translate or otherwise convert these names without changing U.cs WhichFrontIndex(string aFrontName) function also
        public static string ToFrontName(string aLetter)
        {
            // Lowercase, case-sensitive codes that match the front letter each Setup method passes
            // to RegionItem and SiteItem. Any other input, including uppercase letters, returns
            // "?".
            switch (aLetter)
            {
                case "c": return FrontItem.CENTRAL_FRONT;
                case "e": return FrontItem.EASTERN_FRONT;
                case "s": return FrontItem.SOUTHERN_FRONT;
                case "w": return FrontItem.WESTERN_FRONT;
                case "n": return FrontItem.NORTHERN_FRONT;
                default: return "?";
            }
        }
        public static Utility.Side WhichAlliedSide(string aNameValue)
        {
            // Only an exact "Eastern" gives the eastern Allied side. Every other value, including
            // null, gives the western Allied side.
            if (aNameValue == EASTERN_FRONT)
                return Utility.Side.EASTALLY;
            return Utility.Side.WESTALLY;
        }
        /// <summary>
        /// Thirteen regions are added in descending number, 53 down to 41, each with one site.
        /// Every site takes the next value of the shared curIdVal counter, so the IDs depend on
        /// which Setup methods ran earlier.
        /// </summary>
        public static FrontItem SetupEasternFront()
        {
            RegionList ret = new RegionList();

            // Regions
            RegionItem reg = new RegionItem(53, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Czechoslovakia: Sites a,b,c (convert to Prague)
            //      Major Cities: Prague
            reg.SitesValue.AddItem(new SiteItem("e", 53, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.PZBAS, "Prague", 18, 18, SiteItem.FacSize.MED, 1290, 366, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, true));
            // The site is created with reg.OwnerValue, so each site starts with the owner its
            // region has at that moment.
            ret.AddItem(reg);

            reg = new RegionItem(52, "e", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("e", 52, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.AIRBAS, "Warsaw", 16, 16, SiteItem.FacSize.MED, 1405, 220, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, true));
            ret.AddItem(reg);

            reg = new RegionItem(51, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Austria: Sites: a,b (convert to Vienna)
            //      Major Cities: Vienna
            reg.SitesValue.AddItem(new SiteItem("e", 51, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.AIRINT, "Vienna", 16, 16, SiteItem.FacSize.MED, 1290, 530, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.ADVBMB, MilUnitItem.UnitType.ADVFTR, true));
            ret.AddItem(reg);






            reg = new RegionItem(50, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Hungary: Site: a
            reg.SitesValue.AddItem(new SiteItem("e", 50, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "R50", 8, 8, SiteItem.FacSize.MED, 1390, 290, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);






            reg = new RegionItem(49, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Poland Region2: Sites a,b,c,day (convert to Lvov)
            //      Major Cities: Lvov
            reg.SitesValue.AddItem(new SiteItem("e", 49, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.SPECIAL1, "R49", 10, 10, SiteItem.FacSize.SML, 1400, 155, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);






            reg = new RegionItem(48, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Romania: Sites: a,b,c,d(convert to Ploiesti)
            //       Major Cities: Ploiesti (Ploesti)
            reg.SitesValue.AddItem(new SiteItem("e", 48, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.SPECIAL2, "Romanian Oil", 16, 16, SiteItem.FacSize.LRG, 1310, 620, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR, false));
            ret.AddItem(reg);





            reg = new RegionItem(47, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Moldavia: Site: a
            reg.SitesValue.AddItem(new SiteItem("e", 47, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "R47", 8, 8, SiteItem.FacSize.MED, 1420, 670, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);





            reg = new RegionItem(46, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Ukraine: Sites: a,b,c (convert to Kiev)
            //      Major Cities: Kiev,
            reg.SitesValue.AddItem(new SiteItem("e", 46, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "R46", 0, 0, SiteItem.FacSize.MED, 1420, 635, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);






            reg = new RegionItem(45, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Ukraine: Site: d
            //    Major Cities: Dnipropetrovsk, Rostov
            reg.SitesValue.AddItem(new SiteItem("e", 45, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "R45", 0, 0, SiteItem.FacSize.MED, 1420, 600, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);






            reg = new RegionItem(44, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Ukraine: Site e
            //  Major Cities: Dnipropetrovsk (Dnepropetrovsk), Rostov
            reg.SitesValue.AddItem(new SiteItem("e", 44, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "R44", 0, 0, SiteItem.FacSize.MED, 1420, 565, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);






            reg = new RegionItem(43, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Russia: Site: a,b,c (convert to Stalingrad and r43)
            //  Major Cities: Stalingrad,
            reg.SitesValue.AddItem(new SiteItem("e", 43, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "R43", 0, 0, SiteItem.FacSize.MED, 1420, 530, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);






            reg = new RegionItem(42, "e", Utility.Side.AXIS, new SiteList());
            // Territory: Russia: Site: d (convert to r42)
            reg.SitesValue.AddItem(new SiteItem("e", 42, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "R42", 0, 0, SiteItem.FacSize.MED, 1420, 495, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);





            reg = new RegionItem(41, "e", Utility.Side.AXIS, new SiteList());
            // The owner is changed before the site is created, so region 41's site is also created
            // with the eastern Allied side, while the other twelve regions and their sites stay
            // Axis.
            reg.OwnerValue = Utility.Side.EASTALLY;
            // Territory: Russia: Site: e (convert to r41)
            reg.SitesValue.AddItem(new SiteItem("e", 41, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "R41", 0, 0, SiteItem.FacSize.MED, 1420, 460, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            // Set to count - 1, which is 12 here. Through GetDefendedRegion's 1-based reading this
            // points at position 11, region 42, not at the last region added.
            ret.CurIdxValue = ret.GetCount() - 1;
            // Eastern front with efficiency 70 of 70, TurnsToAttack 4 and ResetTurns 5. The armies
            // and reserves start empty.
            return new FrontItem(EASTERN_FRONT, ret, new MilUnitList(), new MilUnitList(), new MilUnitList(), 70, 70, new Commander(), 4, 5);
        }
        public static FrontItem SetupNorthernFront()
        {
            RegionList ret = new RegionList();
            // Three regions, 101, 102 and 58, with one site each, all Axis.
            RegionItem reg = new RegionItem(101, "n", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("n", 101, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.SPECIAL2, "Norway", 16, 16, SiteItem.FacSize.LRG, 820, 20, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(102, "n", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("n", 102, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Copenhagen", 16, 16, SiteItem.FacSize.MED, 1100, 15, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.ADVBMB, MilUnitItem.UnitType.ADVFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(58, "n", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("n", 58, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.UBOAT, "Kiel", 16, 16, SiteItem.FacSize.MED, 950, 32, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            // An index of -1 is below 1, so GetDefendedRegion on this front always takes the
            // branch that uses the Central front.
            ret.CurIdxValue = -1;
            // The value 99 is used for both TurnsToAttack and ResetTurns, the same as for the
            // Central front.
            return new FrontItem(NORTHERN_FRONT, ret, new MilUnitList(), new MilUnitList(), new MilUnitList(), 80, 80, new Commander(), 99, 99);
        }
        public static FrontItem SetupSouthernFront()
        {
            RegionList ret = new RegionList();

            // Seven regions, 201 to 207, with one site each. The first six are Axis.
            RegionItem reg = new RegionItem(201, "s", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("s", 201, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "Venice", 16, 16, SiteItem.FacSize.MED, 1100, 670, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, false));
            ret.AddItem(reg);

            reg = new RegionItem(202, "s", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("s", 202, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "Milan", 16, 16, SiteItem.FacSize.MED, 940, 675, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, false));
            ret.AddItem(reg);

            reg = new RegionItem(203, "s", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("s", 203, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.SPECIAL1, "Marseille", 14, 14, SiteItem.FacSize.MED, 730, 665, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, false));
            ret.AddItem(reg);

            reg = new RegionItem(204, "s", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("s", 204, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.UBOAT, "Italy 1", 10, 10, SiteItem.FacSize.MED, 640, 675, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, false));
            ret.AddItem(reg);

            reg = new RegionItem(205, "s", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("s", 205, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "Italy 2", 0, 0, SiteItem.FacSize.MED, 520, 675, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(206, "s", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("s", 206, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "Italy 3", 0, 0, SiteItem.FacSize.MED, 450, 675, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            // Region 207 is given the western Allied side in its constructor and again through
            // OwnerValue, so its site is created with that side as owner.
            reg = new RegionItem(207, "s", Utility.Side.WESTALLY, new SiteList());           
            reg.OwnerValue = Utility.Side.WESTALLY;
            reg.SitesValue.AddItem(new SiteItem("s", 207, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.NONE, "Italy 4", 0, 0, SiteItem.FacSize.MED, 380, 675, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            // Set to 6 with seven regions, so GetDefendedRegion returns position 5, which is
            // region 206.
            ret.CurIdxValue = ret.GetCount() - 1;
            // Southern front with efficiency 90 of 90, TurnsToAttack 3 and ResetTurns 4.
            return new FrontItem(SOUTHERN_FRONT, ret, new MilUnitList(), new MilUnitList(), new MilUnitList(), 90, 90, new Commander(), 3, 4);
        }

        public static FrontItem SetupWesternFront()
        {
            RegionList ret = new RegionList();

            // Regions 60 and 62 to 71, all Axis. Regions 60, 63 and 64 hold more than one site,
            // told apart by the letters a, b and c.
            RegionItem reg = new RegionItem(60, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 60, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.PZBAS, "Strasbourg", 16, 16, SiteItem.FacSize.MED, 812, 465, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR, MilUnitItem.UnitType.ADVBMB, MilUnitItem.UnitType.ADVFTR, false));
            reg.SitesValue.AddItem(new SiteItem("w", 60, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.PZINT, "Stuttgart", 16, 16, SiteItem.FacSize.MED, 880, 536, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR, false));
            reg.SitesValue.AddItem(new SiteItem("w", 60, "c", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Augsburg", 16, 16, SiteItem.FacSize.MED, 970, 582, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR, false));
            ret.AddItem(reg);

            reg = new RegionItem(62, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 62, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Belfort", 16, 16, SiteItem.FacSize.MED, 751, 559, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR, false));
            ret.AddItem(reg);

            reg = new RegionItem(63, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 63, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.AIRBAS, "Reims", 16, 16, SiteItem.FacSize.MED, 590, 393, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("w", 63, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Metz", 16, 16, SiteItem.FacSize.MED, 665, 449, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(64, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 64, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.UBOAT, "Amsterdam", 14, 14, SiteItem.FacSize.MED, 675, 217, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("w", 64, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Antwerp", 16, 16, SiteItem.FacSize.MED, 640, 291, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(65, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 65, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.PZBAS, "Paris", 18, 18, SiteItem.FacSize.MED, 485, 469, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(66, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 66, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.INVASION, "Calais", 10, 10, SiteItem.FacSize.MED, 479, 325, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(67, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 67, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.SPECIAL1, "Orleans", 14, 14, SiteItem.FacSize.MED, 385, 526, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(68, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 68, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.UBOAT, "La Rochelle", 14, 14, SiteItem.FacSize.MED, 270, 620, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(69, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 69, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.UBOAT, "Brest", 10, 10, SiteItem.FacSize.MED, 69, 495, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(70, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 70, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.INVASION, "St. Lo", 10, 10, SiteItem.FacSize.MED, 334, 420, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(71, "w", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("w", 71, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.INVASION, "Normandy", 10, 10, SiteItem.FacSize.MED, 233, 407, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.BASFTR, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            // An index of -1 sends GetDefendedRegion on this front to the Central front.
            ret.CurIdxValue = -1;
            // Western front with efficiency 90 of 90, TurnsToAttack 1 and ResetTurns 3.
            return new FrontItem(WESTERN_FRONT, ret, new MilUnitList(), new MilUnitList(), new MilUnitList(), 90, 90, new Commander(), 1, 3);
        }
        public static FrontItem SetupCentralFront()
        {
            RegionList ret = new RegionList();
            // Regions 54, 55, 56, 57, 59 and 61, all Axis, with two to seven sites each. Each site
            // still takes its own curIdVal value.
            RegionItem reg = new RegionItem(54, "c", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("c", 54, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.AIRINT, "Regensburg", 16, 16, SiteItem.FacSize.MED, 1177, 447, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.ADVBMB, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.ADVBMB, MilUnitItem.UnitType.JETFTR, false));
            reg.SitesValue.AddItem(new SiteItem("c", 54, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Munich", 18, 18, SiteItem.FacSize.MED, 1104, 540, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.ADVBMB, MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , false));
            ret.AddItem(reg);

            reg = new RegionItem(55, "c", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("c", 55, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.PZBAS, "Hamburg", 20, 20, SiteItem.FacSize.MED, 1030, 100, AirCombatTables.AaType.MEDIUM, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 55, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Rostock", 16, 16, SiteItem.FacSize.MED, 1330, 110, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 55, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Lubeck", 16, 16, SiteItem.FacSize.MED, 1170, 80, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 55, "c", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Magdeburg", 16, 16, SiteItem.FacSize.MED, 1190, 135, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 55, "d", curIdVal++, reg.OwnerValue, SiteItem.SType.PZADV, "Berlin", 16, 16, SiteItem.FacSize.LRG, 1290, 215, AirCombatTables.AaType.HEAVY, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 55, "e", curIdVal++, reg.OwnerValue, SiteItem.SType.AIRBAS, "Gottingen", 16, 16, SiteItem.FacSize.MED, 1100, 210, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 55, "f", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Schwerin", 16, 16, SiteItem.FacSize.MED, 1100, 150, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 55, "g", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Potsdam", 18, 18, SiteItem.FacSize.MED, 1210, 215, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(56, "c", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("c", 56, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Munster", 16, 16, SiteItem.FacSize.MED, 1000, 238, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 56, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.AIRBAS, "Nordhausen", 14, 14, SiteItem.FacSize.MED, 1100, 300, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, true));
            reg.SitesValue.AddItem(new SiteItem("c", 56, "c", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Kassel", 16, 16, SiteItem.FacSize.MED, 911, 283, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 56, "d", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Leipzig", 16, 16, SiteItem.FacSize.MED, 1220, 280, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 56, "e", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Dresden", 16, 16, SiteItem.FacSize.MED, 1200, 335, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(57, "c", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("c", 57, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.AIRBAS, "Frankfurt", 16, 16, SiteItem.FacSize.MED, 900, 350, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 57, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.SPECIAL2, "Schweinfurt", 16, 16, SiteItem.FacSize.LRG, 960, 411, AirCombatTables.AaType.MEDIUM, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.ADVBMB, MilUnitItem.UnitType.ADVFTR , false));
            reg.SitesValue.AddItem(new SiteItem("c", 57, "c", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Nurnberg", 16, 16, SiteItem.FacSize.MED, 1120, 380, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 57, "d", curIdVal++, reg.OwnerValue, SiteItem.SType.PZBAS, "Neuburg", 16, 16, SiteItem.FacSize.MED, 1050, 440, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.INTBMB, MilUnitItem.UnitType.ADVFTR , MilUnitItem.UnitType.ADVBMB , MilUnitItem.UnitType.ADVFTR, false));
            ret.AddItem(reg);

            reg = new RegionItem(59, "c", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("c", 59, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.AIRINT, "Essen", 16, 16, SiteItem.FacSize.MED, 730, 265, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 59, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Aachen", 16, 16, SiteItem.FacSize.MED, 672, 339, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 59, "c", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Dusseldorf", 16, 16, SiteItem.FacSize.MED, 820, 300, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 59, "d", curIdVal++, reg.OwnerValue, SiteItem.SType.PZINT, "Cologne", 16, 16, SiteItem.FacSize.MED, 762, 369, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            reg = new RegionItem(61, "c", Utility.Side.AXIS, new SiteList());
            reg.SitesValue.AddItem(new SiteItem("c", 61, "a", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Apeldoorn", 16, 16, SiteItem.FacSize.MED, 750, 162, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 61, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.AIRINT, "Bremen", 16, 16, SiteItem.FacSize.MED, 950, 145, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 61, "b", curIdVal++, reg.OwnerValue, SiteItem.SType.UBOAT, "Wilhelmshaven", 16, 16, SiteItem.FacSize.MED, 860, 122, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 61, "c", curIdVal++, reg.OwnerValue, SiteItem.SType.GENERAL, "Vechta", 16, 16, SiteItem.FacSize.MED, 823, 197, AirCombatTables.AaType.NONE, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            reg.SitesValue.AddItem(new SiteItem("c", 61, "d", curIdVal++, reg.OwnerValue, SiteItem.SType.PZINT, "Hannover", 18, 18, SiteItem.FacSize.MED, 920, 193, AirCombatTables.AaType.LIGHT, MilUnitItem.UnitType.BASBMB, MilUnitItem.UnitType.INTFTR , MilUnitItem.UnitType.UNKNOWN, MilUnitItem.UnitType.UNKNOWN, false));
            ret.AddItem(reg);

            // The Central front also starts at -1, so the first GetDefendedRegion call routed to
            // it moves the index to -2 before it reads the list.
            ret.CurIdxValue = -1;
            // Central front with efficiency 100 of 100, and 99 for both TurnsToAttack and
            // ResetTurns.
            return new FrontItem(CENTRAL_FRONT, ret, new MilUnitList(), new MilUnitList(), new MilUnitList(), 100, 100, new Commander(), 99, 99);
        }
        /// <summary>
        /// A shared, public, mutable counter for site IDs. It starts at 0, every site built by a
        /// Setup method takes the current value and then increments it, and nothing here resets it.
        /// For example, if SetupEasternFront runs first, its thirteen sites get IDs 0 to 12 and the
        /// next Setup call starts at 13.
        /// </summary>
        public static int curIdVal = 0;
    }
}
