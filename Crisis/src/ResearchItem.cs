/*
 * Holds one research topic: its points toward a maximum, a chosen flag, a name and a description,
 * plus static helpers that act on a List of such topics. An item counts as researched once its
 * current points reach its maximum; AddToResearch adds points and clamps them there.
 * SetCurrentItem and PickCurrentItem clear every chosen flag before setting at most one. The
 * static IsResearched overloads look items up by exact name in the shared list
 * Utility.Work.Research.ItemsValue, mapping some site types to named topics. XML, file and logging
 * follow the same pattern as the other list classes, with ReadFile copying a freshly parsed
 * instance into this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;

using NLog;

namespace Crisis
{
    [Serializable]
    public class ResearchItem
    {
        /// <summary>
        /// The lookups in IsResearched(String) compare names exactly, so item names must match
        /// these strings character for character.
        /// </summary>
        public const String ADVAIR_NAME = "Advanced Prop Fighters";
        public const String FAUST_NAME = "Panzerfaust";
        public const String ROCKET_NAME = "Rocket Fighters";
        public const String JETAIR_NAME = "Jet Fighters";
        public const String ADVPZ_NAME = "Advanced Panzers";
        public const String MONSTERPZ_NAME = "Monster Panzers";
        public const String INCINFL_NAME = "Extended Influence";
        public const String NOTHING_NAME = "Ongoing Commercial Application";

        /// <summary>
        ///  Returns name of this class.
        /// </summary>
        public static string CLASS_NAME = typeof(ResearchItem).ToString();

        /// <summary>
        /// NLog logging variable.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GetCurrentItem returns the first item in a list with this flag set.
        /// </summary>
        private Boolean mIsChosen;

        /// <summary>
        /// Reset sets both this and the maximum to -1, and since -1 &gt;= -1 a reset item counts as
        /// researched.
        /// </summary>
        private Int32 mCurrentPoints;

        private Int32 mMaxPoints;

        private String mDescription;

        /// <summary>
        /// The key used by IsResearched(String) and IsResearched(SType) to find an item.
        /// </summary>
        private String mName;

        public Boolean IsChosenValue
        {
            get { return this.mIsChosen; }
            set { this.mIsChosen = value; }
        }
        public Int32 CurrentPointsValue
        {
            get { return this.mCurrentPoints; }
            set { this.mCurrentPoints = value; }
        }
        public Int32 MaxPointsValue
        {
            get { return this.mMaxPoints; }
            set { this.mMaxPoints = value; }
        }
        public String DescriptionValue
        {
            get { return this.mDescription; }
            set { this.mDescription = value; }
        }
        public String NameValue
        {
            get { return this.mName; }
            set { this.mName = value; }
        }

        public ResearchItem()
        {
            // Call reset (and not set) in no-side-effect constructor... 
            this.Reset();
            return;
        }

        /// <summary>
        /// Stores every value as given, without range checks.
        /// </summary>
        public ResearchItem(Boolean aIsChosen, Int32 aCurrentPoints, Int32 aMaxPoints, String aDescription, String aName)
        {
            Set(aIsChosen, aCurrentPoints, aMaxPoints, aDescription, aName);
            return;
        }

        /// <summary>
        /// Field-by-field copy; the strings are shared, which is harmless because strings cannot be
        /// changed.
        /// </summary>
        public ResearchItem(ResearchItem aItem)
        {
            Set(aItem);
            return;
        }

        /// <summary>
        /// Default values; with -1 points out of -1, IsResearched returns true and GetProgressColor
        /// returns green.
        /// </summary>
        public void Reset()
        {
            this.mIsChosen = false;
            this.mCurrentPoints = -1;
            this.mMaxPoints = -1;
            this.mDescription = "unused";
            this.mName = "unused";
            return;
        }

        public void Set(Boolean aIsChosen, Int32 aCurrentPoints, Int32 aMaxPoints, String aDescription, String aName)
        {
            this.mIsChosen = aIsChosen;
            this.mCurrentPoints = aCurrentPoints;
            this.mMaxPoints = aMaxPoints;
            this.mDescription = aDescription;
            this.mName = aName;
        }

        /// <summary>
        ///  Red when the maximum exceeds 99999, black when not yet researched, green when researched.
        /// </summary>
        /// <returns></returns>
        public Color GetProgressColor()
        {
            // Checked before the researched test, so a maximum of 100000 shows red even when
            // current points equal it.
            if (this.mMaxPoints > 99999)
            {
                return Color.Red;
            }
            else if (!IsResearched())
            {
                return Color.Black;
            }
            else
            {
                return Color.Green;
            }
        }

        /// <summary>
        /// A null aFrom throws here before any field is written; ReadFile relies on this to return
        /// false with the object unchanged.
        /// </summary>
        public void Set(ResearchItem aFrom)
        {
            this.mIsChosen = aFrom.mIsChosen;
            this.mCurrentPoints = aFrom.mCurrentPoints;
            this.mMaxPoints = aFrom.mMaxPoints;
            this.mDescription = aFrom.mDescription;
            this.mName = aFrom.mName;
        }

        public static String ToStringP(ResearchItem aValue)
        {
            if (aValue == null)
            {
                return "null";
            }
            return aValue.ToString();
        }
        public override String ToString()
        {
            return ("mIsChosen=" + this.mIsChosen + ", mCurrentPoints=" + this.mCurrentPoints + ", mMaxPoints=" + this.mMaxPoints
                + ", mDescription='" + this.mDescription + "', mName='" + this.mName + "'");
        }

        public void Logit(LogLevel aLevel, String aIndent, String aHeader, IdLibrary.LogDocDepth aDepth)
        {
            logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
        }


        /// <summary>
        /// Returns "" when the logger would not emit aLevel. MINIMUM gives one line built from
        /// ToString; any other depth gives a header, two field lines and an end line, each followed
        /// by a line break.
        /// </summary>
        public String LogitDetailToString(LogLevel aLevel, String aIndent, String aHeader, IdLibrary.LogDocDepth aDepth)
        {
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();

            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                sb.Append(aIndent + aHeader + " " + ToString() );
                return sb.ToString();
            }

            sb.AppendLine(aIndent + aHeader + " ResearchItem (" + aDepth + "):");
            sb.AppendLine(aIndent + "    mIsChosen=" + this.mIsChosen + ", mCurrentPoints=" + this.mCurrentPoints + ", mMaxPoints=" + this.mMaxPoints );
            sb.AppendLine(aIndent + "    mDescription='" + this.mDescription + "', mName='" + this.mName + "'" );
            sb.AppendLine(aIndent + "    End of ResearchItem");

            return sb.ToString();
        }

        /// <summary>
        /// Serializer failures are logged and rethrown wrapped in an exception with the message
        /// "ToXML".
        /// </summary>
        public String ToXML()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ResearchItem));
                using (StringWriter textWriter = new IdLibrary.Utf8StringWriter())
                {
                    serializer.Serialize(textWriter, this);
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
        /// Does not touch this instance; it returns a new item, or null for null or empty text.
        /// </summary>
        public ResearchItem FromXML(String xml)
        {
            ResearchItem newThing = null;

            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ResearchItem));
                    newThing = (ResearchItem)serializer.Deserialize(new StringReader(xml));
                }
                catch (Exception ex)
                {
                    logger.Error("FromXML: Got exception '" + ex + "'");
                    throw new Exception("FromXML", ex);
                }
            }

            return newThing;
        }

        /// <summary>
        /// Every failure, including from ToXML, is logged at Info and reported only as false.
        /// </summary>
        public Boolean WriteFile(String fileName)
        {
            try
            {
                StreamWriter fw = new StreamWriter(fileName);
                fw.Write(this.ToXML());
                fw.Close();
            }
            catch (Exception ex)
            {
                logger.Info("WriteFile: Got exception '" + ex + "'");
                return false;
            }

            return true;    // All done so soon?
        }

        /// <summary>
        /// A null result from FromXML makes Set throw, which lands in the catch and returns false.
        /// </summary>
        public Boolean ReadFile(String fileName)
        {
            try
            {
                StreamReader fr = new StreamReader(fileName);
                String rxml = fr.ReadToEnd();

                fr.Close();

                this.Set(this.FromXML(rxml));
            }
            catch (Exception ex)
            {
                logger.Info("ReadFile: Got exception '" + ex + "'");
                return false;
            }

            return true;    // All done so soon?
        }

        /// <summary>
        /// Builds a default item, a sample and a changed copy of the sample, logs them, writes the
        /// sample to testResearch.xml in the working directory and reads it back into the default
        /// item. It returns false at the first failed step.
        /// </summary>
        public static Boolean Tester()
        {
            const string testFile = "testResearch.xml";
            ResearchItem fixtureDefault;
            ResearchItem fixtureSample;
            ResearchItem fixtureCopyOf;

            logger.Info("");
            logger.Info("Tester:1:");

            try
            {
                fixtureDefault = new ResearchItem();

                // Sample 1 is chosen, with 1 point out of 1.
                fixtureSample = ResearchItem.BuildSample(1);
                fixtureCopyOf = new ResearchItem(fixtureSample);
                // Only the copy changes. fixtureSample keeps IsChosen true because the copy
                // constructor copies the fields.
                fixtureCopyOf.IsChosenValue = false;
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Constructor test got ex: " + ex);
                return false;
            }

            try
            {
                logger.Info("Tester: ToStringP(fi2)=[" + ToStringP(fixtureSample) + "]");
                logger.Info("");

                fixtureSample.Logit(LogLevel.Info, "", "Tester: Logit without indent:", IdLibrary.LogDocDepth.MAX);
                fixtureCopyOf.Logit(LogLevel.Info, "   ", "Tester: Logit with indent:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Logit test got ex: " + ex);
                return false;
            }

            try
            {
                logger.Info("");

                if (!fixtureSample.WriteFile(testFile))
                {
                    logger.Info("Tester: WriteFile(" + testFile + ") failed, returning false");
                    return false;
                }

                // Overwrites every field of the default item with the sample's values from the
                // file.
                if (!fixtureDefault.ReadFile(testFile))
                {
                    logger.Info("Tester: Read " + testFile + " failed, returning false");
                    return false;
                }

                fixtureDefault.Logit(LogLevel.Info, "", "Tester: Read " + testFile + ":", IdLibrary.LogDocDepth.MAX);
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
        ///  2013.Apr.05: New
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public static ResearchItem BuildSample(Int32 aValue )
        {
            // Values 1 to 3 give items whose current points equal their maximum, so they count as
            // researched; any other value gives the same -1/-1 "unused" state as Reset.
            logger.Info("BuildSample: aValue='" + aValue + "'");

            Boolean isChosen;
            Int32 currentPoints;
            Int32 maxPoints;
            String description;
            String name;
            ResearchItem answer;

            if (aValue == 1)
            {
                isChosen = true;
                // A leading zero does not make an octal literal in C#, so 01 is just 1.
                currentPoints = 01;
                maxPoints = 01;
                description = "aaa";
                name = "aaa";

                answer = new ResearchItem(isChosen, currentPoints, maxPoints, description, name);
            }
            else if (aValue == 2)
            {
                isChosen = false;
                currentPoints = 02;
                maxPoints = 02;
                description = "bbb";
                name = "bbb";

                answer = new ResearchItem(isChosen, currentPoints, maxPoints, description, name);
            }
            else if (aValue == 3)
            {
                isChosen = false;
                currentPoints = 03;
                maxPoints = 03;
                description = "ccc";
                name = "ccc";

                answer = new ResearchItem(isChosen, currentPoints, maxPoints, description, name);
            }
            else
            {
                answer = new ResearchItem(false, -1, -1, "unused", "unused");
            }

            return answer;
        }

        /// <summary>
        ///  2013.Apr.05: New
        /// </summary>
        /// <returns></returns>
        public Boolean UpdateSample()
        {
            // Only the chosen flag changes; the points and names are kept.
            logger.Info("UpdateSample:1: mIsChosen = false");
            this.mIsChosen = false;
            return true;
        }


        public String ProgressString()
        {
            // Formats the points as, for example, "3 / 10".
            return ("" + this.mCurrentPoints + " / " + this.mMaxPoints );
        }


        public Boolean IsResearched()
        {
            // For example, 10 of 10 and 12 of 10 are researched and 9 of 10 is not.
            return (this.mCurrentPoints >= this.mMaxPoints);
        }

        /// <summary>
        /// Returns true for an empty list and stops at the first item that is not researched.
        /// </summary>
        public static Boolean IsAllResearchCompleted(List<ResearchItem> aItems)
        {
            foreach (ResearchItem ri in aItems)
            {
                if (ri.IsResearched() == false)
                {
                    return false;
                }
            }

            return true;
        }

        public static ResearchItem GetCurrentItem(List<ResearchItem> aItems)
        {
            // List.Find returns the first match, or null when no item is chosen.
            return aItems.Find(x => x.mIsChosen == true);
        }

        /// <summary>
        /// Clears every flag, then chooses item aIdx only if it is not yet researched. The result
        /// is false only when that item is already researched. An out-of-range aIdx, such as 5 in a
        /// list of 3, leaves nothing chosen but still returns true.
        /// </summary>
        public static Boolean SetCurrentItem(List<ResearchItem> aItems, Int32 aIdx)
        {
            Boolean answer = true;
            ClearChosens(aItems);

            for (Int32 i = 0; i < aItems.Count; i++)
            {
                ResearchItem ri = aItems[i];
                if (i == aIdx)
                {
                    if (ri.IsResearched() == true)
                    {
                        answer = false; 
                    }
                    else
                    {
                        ri.IsChosenValue = true;
                    }
                }
            }
            return answer;
        }

        /// <summary>
        /// Chooses the first unresearched item in list order. It returns false, with every flag
        /// cleared, when all items are researched or the list is empty.
        /// </summary>
        public static Boolean PickCurrentItem(List<ResearchItem> aItems)
        {
            ClearChosens(aItems);

            for (Int32 i = 0; i < aItems.Count; i++)
            {
                ResearchItem ri = aItems[i];
                if (ri.IsResearched() == false)
                {
                    ri.IsChosenValue = true;
                    return true;
                }
            }

            return false;
        }

        public static void ClearChosens(List<ResearchItem> aItems)
        {
            foreach (ResearchItem ri in aItems)
            {
                ri.mIsChosen = false;
            }
            return;
        }

        /// <summary>
        /// Returns how far the new total passes the maximum, capped at 10, and clamps the stored
        /// points to the maximum. For example, 95 of 100 plus 20 gives 115, an overshoot of 15
        /// capped to 10, a stored value of 100 and a return of 10. 50 of 100 plus 20 stores 70 and
        /// returns -30.
        /// </summary>
        public Int32 AddToResearch(Int32 researchPoints)
        {
            mCurrentPoints += researchPoints;
            Int32 adding = mCurrentPoints - mMaxPoints;

            if (adding > 10)
            {
                adding = 10;
            }

            if (mCurrentPoints > mMaxPoints)
            {
                mCurrentPoints = mMaxPoints;
            }
            return adding;
        }

        /// <summary>
        /// Searches the shared list Utility.Work.Research.ItemsValue, so that list must already be
        /// set up before this is called. A name with no matching item counts as not researched.
        /// </summary>
        public static Boolean IsResearched(String aName)
        {
            // Get pointer to matching item (if any)...
            ResearchItem ri = Utility.Work.Research.ItemsValue.Find(x => x.NameValue == aName);
            if (ri == null)
            {
                return false;
            }
            return ri.IsResearched();
        }

        /// <summary>
        /// The jet, advanced air, monster and advanced panzer types depend on their named topics;
        /// the intermediate and basic types, and any type not listed, always count as researched.
        /// </summary>
        public static Boolean IsResearched(SiteItem.SType aType)
        {
            switch (aType)
            {
                case SiteItem.SType.AIRJET:
                    return IsResearched(ResearchItem.JETAIR_NAME);
                case SiteItem.SType.AIRADV:
                    return IsResearched(ResearchItem.ADVAIR_NAME);
                case SiteItem.SType.AIRINT:
                    return true;
                case SiteItem.SType.AIRBAS:
                    return true;
                case SiteItem.SType.PZMONSTER:
                    return IsResearched(ResearchItem.MONSTERPZ_NAME);

                case SiteItem.SType.PZADV:
                    return IsResearched(ResearchItem.ADVPZ_NAME);
                case SiteItem.SType.PZINT:
                    return true;
                case SiteItem.SType.PZBAS:
                    return true;

            }

            return true;
        }




    }
}
