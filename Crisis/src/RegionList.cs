/*
 * Keeps an ordered list of RegionItem objects plus a current-selection index, with lookups by
 * position, id, owning side and contained site, and XML and file round-tripping through
 * XmlSerializer. The constructors go through Reset or one of the two Set overloads;
 * Set(RegionList) deep-copies each item, while Set(List, Int32) copies only the list container.
 * ReadFile reads the text, FromXML builds a separate instance, and Set then copies that into this
 * one. Index-based accessors return null or false for out-of-range positions instead of throwing.
 * The stored index itself is never range-checked, so each reader checks it before use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using NLog;

namespace Crisis
{
    /// <summary>
    /// XmlSerializer writes and reads the public get/set properties TheListValue and CurIdxValue,
    /// and builds instances through the public parameterless constructor.
    /// </summary>
    [Serializable]
    public class RegionList
    {
        /// <summary>
        ///  Returns name of this class.
        /// </summary>
        public static string CLASS_NAME = typeof(RegionList).ToString();

        /// <summary>
        /// NLog logging variable.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        ///  List of Region.
        /// </summary>
        private List<RegionItem> mTheList;

        /// <summary>
        ///  Index to currently selected item of mList (-1 if Nothing currently selected).
        /// </summary>
        private Int32 mCurIdx;

        /// <summary>
        /// The setter stores the caller's list reference as is, so later changes through either
        /// reference are seen by both.
        /// </summary>
        public List<RegionItem> TheListValue
        {
            get { return this.mTheList; }
            set { this.mTheList = value; }
        }
        /// <summary>
        /// Stored exactly as given, with -1 meaning no selection; GetCurrentItem and
        /// GetBelowCurrentItem do the range checks.
        /// </summary>
        public Int32 CurIdxValue
        {
            get { return this.mCurIdx; }
            set { this.mCurIdx = value; }
        }

        /// <summary>
        /// An out-of-range read returns null, and an out-of-range write returns without changing
        /// anything and without telling the caller.
        /// </summary>
        [XmlIgnore]
        public RegionItem this[Int32 index]
        {
            get {
                if ( index < 0 || index >= mTheList.Count )
                {
                    return null;
                }
                return mTheList[index];
            }
            set {
                if ( index < 0 || index >= mTheList.Count )
                {
                    return;
                }
                mTheList[index] = value;
            }
        }

        /// <summary>
        /// XmlSerializer uses this constructor when deserializing, so a new instance starts empty
        /// with index -1 before the properties are filled in.
        /// </summary>
        public RegionList()
        {
            Reset();
            return;
        }


        /// <summary>
        /// Only the list container is copied; the RegionItem objects stay shared with the caller's
        /// list.
        /// </summary>
        public RegionList(List<RegionItem> aTheList, Int32 aCurIdx)
        {
            Set(aTheList, aCurIdx);
            return;
        }


        /// <summary>
        /// Gives a fully independent copy, because each item goes through the RegionItem copy
        /// constructor.
        /// </summary>
        public RegionList(RegionList aItem)
        {
            Set(aItem);
            return;
        }


        public void Reset()
        {
            this.mTheList = new List<RegionItem>();
            this.mCurIdx = -1;
            return;
        }

        public void Set(List<RegionItem> aTheList, Int32 aCurIdx)
        {
            // The new List holds the same RegionItem references, so editing an item through either
            // list changes both; a null aTheList makes the List constructor throw.
            this.mTheList = new List<RegionItem>(aTheList);
            this.mCurIdx = aCurIdx;
        }

        public void Set(RegionList aFrom)
        {
            List<RegionItem> newList = new List<RegionItem>();
            // foreach works here through this class's own GetEnumerator. A null aFrom throws at
            // this point, before mTheList is replaced, so this instance keeps its old contents;
            // ReadFile depends on that when FromXML returns null.
            foreach (RegionItem ai in aFrom)
            {
                newList.Add(new RegionItem(ai));
            }
            this.mTheList = newList;

            // The index is copied unchecked, even if it is beyond the end of the new list.
            this.mCurIdx = aFrom.mCurIdx;
            return;
        }

        /// <summary>
        ///  Steps to add an item:
        ///  
        ///  (a) Make new duplicate of aItem.
        ///  (b) Add this duplicate to from list.
        ///  
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(RegionItem item)
        {
            // A copy is stored, so changes made later to the caller's item do not show up in the
            // list.
            this.mTheList.Add(new RegionItem(item));
        }


        public Int32 GetCount()
        {
            return this.mTheList.Count;
        }


        /// <summary>
        /// Same range rule as the indexer getter: null for a negative index or one at or past
        /// Count.
        /// </summary>
        public RegionItem GetItem(Int32 idx)
        {
            if (idx < 0 || idx >= this.mTheList.Count)
            {
                return null;
            }
            else
            {
                return this.mTheList[idx];
            }
        }

        /// <summary>
        /// mCurIdx is not adjusted. With mCurIdx 2, removing index 0 makes GetCurrentItem return
        /// what was at index 3, or null if only two items remain.
        /// </summary>
        public Boolean RemoveAt(Int32 aIdx)
        {
            if (aIdx < 0 || aIdx >= this.mTheList.Count)
            {
                return false;   // No such item to remove?
            }

            this.mTheList.RemoveAt(aIdx);
            return true;
        }

        /// <summary>
        /// Items come back as Object and foreach casts each one to RegionItem.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (Object obj in this.mTheList)
            {
                yield return obj;
            }

            yield break;
        }

        /// <summary>
        /// Linear scan from index 0, so with duplicate ids the lowest index wins; -1 means no
        /// match.
        /// </summary>
        public Int32 FindId(Int32 aValue)
        {
            Int32 i;
            Int32 n = this.mTheList.Count;

            for (i = 0; i < n; ++i)
            {
                if (this.mTheList[i].IdValue == aValue)
                {
                    return i;
                }
            }

            return -1;     // Item is invalid / not found...
        }

        /// <summary>
        /// Returns the item itself rather than its position, taking the first match in list order.
        /// </summary>
        public RegionItem GetId(Int32 aValue)
        {
            foreach (RegionItem scan in this.mTheList)
            {
                if (scan.IdValue == aValue)
                {
                    return scan;
                }
            }

            return null;     // Item is invalid / not found...
        }

        /// <summary>
        /// Returns the position of the first region owned by the given side, or -1.
        /// </summary>
        public Int32 FindOwner(Utility.Side aValue)
        {
            Int32 i;
            Int32 n = this.mTheList.Count;

            for (i = 0; i < n; ++i )
            {
                if (this.mTheList[i].OwnerValue == aValue)
                {
                    return i;
                }
            }

            return -1;      // Item is invalid / not found...
        }

        public RegionItem GetOwner(Utility.Side aValue)
        {
            foreach (RegionItem scan in this.mTheList)
            {
                if (scan.OwnerValue == aValue)
                {
                    return scan;
                }
            }

            return null;      // Item is invalid / not found...
        }

        /// <summary>
        /// Regions are searched in list order, each through its own SitesValue.GetId, and the first
        /// hit wins. aParent receives the region that holds the site, or null together with a null
        /// result.
        /// </summary>
        public SiteItem GetSite(Int32 aSiteId, out RegionItem aParent)
        {
            Int32 i;
            Int32 n = this.mTheList.Count;

            for (i = 0; i < n; ++i)
            {
                RegionItem region = this.mTheList[i];
                SiteItem site = region.SitesValue.GetId(aSiteId);
                if (site != null)
                {
                    aParent = region;
                    return site;
                }
            }

            aParent = null;
            return null;      // Item is invalid / not found...
        }

        /// <summary>
        ///  Isn't this a silly function? It returns the RegionItem containing a given SiteList...
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public RegionItem GetSites(SiteList aValue)
        {
            foreach (RegionItem scan in this.mTheList)
            {
                if (scan.SitesValue == aValue)
                {
                    return scan;
                }
            }

            return null;      // Item is invalid / not found...
        }

        /// <summary>
        /// Returns null when mCurIdx is -1, negative, or at or past Count.
        /// </summary>
        public RegionItem GetCurrentItem()
        {
            if (this.mCurIdx < 0 || this.mCurIdx >= this.mTheList.Count)
            {
                return null;      // Item is invalid / not found...
            }

            return this.mTheList[this.mCurIdx];
        }

        /// <summary>
        /// Null-safe wrapper that returns the text "null" instead of throwing.
        /// </summary>
        public static String ToStringP(RegionList aValue)
        {
            if (aValue == null)
            {
                return "null";
            }
            return aValue.ToString();
        }
        /// <summary>
        /// Reports only the item count, not the items themselves.
        /// </summary>
        public override String ToString()
        {
            return ("mTheList= " + ((this.mTheList == null) ? "null" : ("(Cnt=" + this.mTheList.Count + ")"))
                + ", mCurIdx=" + this.mCurIdx);
        }

        public void Logit(LogLevel aLevel, String aIndent, String aHeader, IdLibrary.LogDocDepth aDepth)
        {
            logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
        }


        /// <summary>
        /// Returns "" when the logger would not emit aLevel, so no text is built. MINIMUM gives a
        /// single header line. Any other depth adds one block per region, built by RegionItem with
        /// the indent widened by four spaces and a "[i]:" header, and passes aDepth down.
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
                sb.Append(aIndent + aHeader + " RegionList. CurIdx=" + this.mCurIdx + ", item count=" + this.mTheList.Count + ":");
                return sb.ToString();
            }

            sb.AppendLine();
            sb.AppendLine(aIndent + aHeader + " RegionList. CurIdx=" + this.mCurIdx + ", item count=" + this.mTheList.Count + " (" + aDepth + "):");
            for ( Int32 i = 0; i < mTheList.Count; i++ )
            {
                RegionItem ri = this.mTheList[i];
                sb.AppendLine(ri.LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", aDepth));
            }
            sb.Append(aIndent + "    End of RegionList");

            return sb.ToString();
        }

        /// <summary>
        /// Any serializer failure is logged and rethrown wrapped in an exception with the message
        /// "ToXML".
        /// </summary>
        public String ToXML()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(RegionList));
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
        /// Does not read or change this instance; it returns a new RegionList, or null for null or
        /// empty text, and wraps parse failures in an exception with the message "FromXML".
        /// </summary>
        public RegionList FromXML(String xml)
        {
            RegionList newThing = null;

            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(Crisis.RegionList));
                    newThing = (Crisis.RegionList)serializer.Deserialize(new StringReader(xml));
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
        /// Every failure, including the wrapped exception from ToXML, is logged at Info and
        /// reported only as false. The StreamWriter constructor replaces any existing file.
        /// </summary>
        public Boolean WriteFile(String fileName)
        {
            try
            {
                string xml = this.ToXML();
                using (StreamWriter fw = new StreamWriter(fileName))
                {
                    fw.Write(xml);
                }
            }
            catch (Exception ex)
            {
                logger.Info("WriteFile: Got exception '" + ex + "'");
                return false;
            }

            return true;    // All done so soon?
        }

        /// <summary>
        /// A failure while reading or parsing, or a null result from FromXML on an empty file, ends
        /// in the catch and returns false; because Set throws before assigning anything, this list
        /// then stays unchanged.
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
        /// Builds list1 with one sample and index 2, deep-copies it into list2 and adds two more
        /// samples. It checks FindId on list2, removes list2's first region, writes list2 to
        /// testRegion.xml in the working directory and reads that file back into list1. It returns
        /// false at the first failed step.
        /// </summary>
        public static Boolean Tester()
        {
            const string testFile = "testRegion.xml";
            RegionList list1;
            RegionList list2;
            Int32 j;

            try
            {
                logger.Info("");
                // Index 2 with only one item, so GetCurrentItem on list1 returns null here.
                list1 = new RegionList(new List<RegionItem>(), 2);
                list1.AddItem(RegionItem.BuildSample(1));
                logger.Info("Tester:2: 1 item list string=[" + list1.ToString() + "]");

                list2 = new RegionList(list1);
                list2.AddItem(RegionItem.BuildSample(2));
                list2.AddItem(RegionItem.BuildSample(3));
                list2.Logit(LogLevel.Info, "", "Tester:3: List2:", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Build list section got ex: " + ex);
                return false;
            }

            // Ta da! It passed...
            try
            {
                list2.Logit(LogLevel.Info, "", "Tester:4: created list:", IdLibrary.LogDocDepth.MAX);

                // An id value of -1 indicates an invalid "null" value...

                j = list2.FindId(-1);
                // A non-negative result means some sample region reported id -1.
                if (j >= 0)
                {
                    logger.Info("Tester: FindId(-1) succeeded, returning false");
                    return false;
                }

                // list2 holds three items at this point, so index 0 is in range and the indexer
                // does not return null.
                j = list2.FindId(list2[0].IdValue);
                if (j < 0)
                {
                    logger.Info("Tester:5: FindId(list2[0].IdValue) failed, returning false");
                    return false;
                }

                if (!list2.RemoveAt(j))
                {
                    logger.Info("Tester:6: list2.RemoveAt(" + j + ") failed, returning false");
                    return false;
                }
                list2.Logit(LogLevel.Info, "", "Tester: After remove, list2:", IdLibrary.LogDocDepth.MINIMUM);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Build list section got ex: " + ex);
                return false;
            }

            // Ta da! It passed...
            try
            {
                // The file is written from list2 after the removal, so it holds two regions.
                if (!list2.WriteFile(testFile))
                {
                    logger.Info("Tester:7: list2 WriteFile(" + testFile + ") failed, returning false");
                    return false;
                }

                // list1's single region is replaced by the two read from the file, and its index
                // becomes 2 again.
                if (!list1.ReadFile(testFile))
                {
                    logger.Info("Tester:8: ReadFile(" + testFile + ") failed, returning false");
                    return false;
                }

                list1.Logit(LogLevel.Info, "", "Tester:9: Read " + testFile + ":", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Read/Write list section got ex: " + ex);
                return false;
            }

            return true;
        }


        /// <summary>
        ///  2013.Apr.05: New
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public static RegionList BuildSample(Int32 aValue)
        {
            // The list starts with index 1 and gets three regions built from the same argument;
            // any value other than 1, 2 or 3 uses RegionItem.BuildSample(-1).
            RegionList answer = new RegionList(new List<RegionItem>(), 1);
            RegionItem tempRegion;

            if (aValue == 1 || aValue == 2 || aValue == 3)
            {
                tempRegion = RegionItem.BuildSample(aValue);
                answer.AddItem(tempRegion);
                tempRegion = RegionItem.BuildSample(aValue);
                answer.AddItem(tempRegion);
                tempRegion = RegionItem.BuildSample(aValue);
                answer.AddItem(tempRegion);
            }
            else
            {
                tempRegion = RegionItem.BuildSample(-1);
                answer.AddItem(tempRegion);
                tempRegion = RegionItem.BuildSample(-1);
                answer.AddItem(tempRegion);
                tempRegion = RegionItem.BuildSample(-1);
                answer.AddItem(tempRegion);
            }
                
            return answer;
        }

        /// <summary>
        ///  2013.Apr.05: New
        /// </summary>
        /// <returns></returns>
        public Boolean UpdateSample()
        {
            // Stops at the first region whose UpdateSample returns false; regions before it stay
            // updated and the ones after it are not visited.
            logger.Trace("UpdateSample:1:");

            foreach (RegionItem item in this.mTheList)
            {
                if (item.UpdateSample() == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///  2013.Apr.07: New
        /// </summary>
        /// <returns></returns>
        public RegionItem GetBelowCurrentItem()
        {
            // Looks at the item just before the current one: mCurIdx 3 gives index 2, while
            // mCurIdx 0 or -1 gives null.
            Int32 i = this.mCurIdx - 1;
            if (i < 0 || i >= this.mTheList.Count)
            {
                return null;    // Item is invalid / not found...
            }

            return this.mTheList[i];
        }

        /// <summary>
        ///  New: 2013.May.10
        /// </summary>
        /// <param name="aAxisCount"></param>
        /// <param name="aAlliedCount"></param>
        public void CountRegionsPerSide( out Int32 aAxisCount, out Int32 aAlliedCount )
        {
            // Both counts start at zero. Every owner other than AXIS counts as allied, so the two
            // counts always add up to the list count.
            aAxisCount = 0;
            aAlliedCount = 0;

            foreach (RegionItem ri in this.mTheList)
            {
                if (ri.OwnerValue == Utility.Side.AXIS )
                {
                    ++aAxisCount;
                }
                else
                {
                    ++aAlliedCount;
                }
            }
        }

        /// <summary>
        /// Gives the same result as GetId: the first region with a matching id, or null.
        /// </summary>
        public RegionItem GetItemByRegionId(Int32 aId)
        {
            foreach (RegionItem ri in this.mTheList)
            {
                if (ri.IdValue == aId)
                {
                    return ri;
                }
            }

            return null;
        }

        /// <summary>
        /// Region order first, then site order within each region. String == compares exactly and
        /// is case-sensitive, and the first name match is returned, or null if none matches.
        /// </summary>
        public SiteItem GetSiteByName(String aName)
        {
            SiteItem siteAnswer = null;

            foreach (RegionItem ri in this.mTheList)
            {
                SiteList osl = ri.SitesValue;
                foreach (SiteItem si in osl)
                {
                    if (si.NameValue == aName)
                    {
                        return si;
                    }
                }
            }

            return siteAnswer;
        }

        /// <summary>
        /// Both positions are range-checked, the region index against the list and the site index
        /// against that region's SiteList, and null is returned if either is out of range.
        /// </summary>
        public SiteItem GetSiteByIndex(Int32 aRegionIdx, Int32 aSiteIdx)
        {
            if (aRegionIdx < 0 || this.mTheList.Count <= aRegionIdx)
            {
                return null;
            }
            SiteList osl = this.mTheList[aRegionIdx].SitesValue;
            if (aSiteIdx < 0 || osl.GetCount() <= aSiteIdx)
            {
                return null;
            }

            return osl.GetItem(aSiteIdx);
        }


    }
}
