/*
 * Keeps an ordered list of FrontItem objects with a current-position marker, and answers game-wide
 * queries by walking each front's regions and sites. Lookups go front, then region, then site, and
 * return the first match in list order. Totals of armies, losses and factory output are merged
 * into MilUnitList or AirCounter lists. State moves to and from XML through the public
 * TheListValue and CurIdxValue properties. Some methods act on the list in Utility.Work.Fronts
 * rather than on this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using NLog;

namespace Crisis
{
    [Serializable]
    public class FrontList
    {
        /// <summary>
        /// Holds the full type name, "Crisis.FrontList". The field is not readonly, so any code can
        /// reassign it.
        /// </summary>
        public static String CLASS_NAME = typeof(FrontList).ToString();
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Items are kept in insertion order, and every index-based method in this class counts
        /// against this order. The list is only null if TheListValue is set to null, and most
        /// methods would then throw.
        /// </summary>
        private List<FrontItem> mTheList;
        /// <summary>
        /// Reset sets this to -1, which means no current item. No setter or Set overload checks the
        /// range, so GetCurrentItem does the checking.
        /// </summary>
        private int mCurIdx;

        public List<FrontItem> TheListValue { get { return mTheList; } set { mTheList = value; } }
        public int CurIdxValue { get { return mCurIdx; } set { mCurIdx = value; } }

        /// <summary>
        /// XmlIgnore keeps the serializer to TheListValue and CurIdxValue. An index outside
        /// 0..Count-1 returns null on get and is silently ignored on set, so this indexer can never
        /// append.
        /// </summary>
        [XmlIgnore]
        public FrontItem this[int index]
        {
            get
            {
                FrontItem rtn = null;

                if ((index >= 0) && (index < mTheList.Count))
                {
                    rtn = mTheList[index];
                }
                return rtn;
            }
            set
            {
                if ((index >= 0) && (index < mTheList.Count))
                {
                    mTheList[index] = value;
                }
            }
        }

        /// <summary>
        /// Starts empty with no current item.
        /// </summary>
        public FrontList()
        {
            Reset();
        }

        /// <summary>
        /// The caller's list is copied into a new List, but the FrontItem objects inside are the
        /// caller's own, so later edits to an item show through both lists.
        /// </summary>
        public FrontList(List<FrontItem> aTheList, int aCurIdx)
        {
            Set(aTheList, aCurIdx);
        }

        /// <summary>
        /// Each item is rebuilt with the FrontItem copy constructor, unlike the (List, int)
        /// constructor, which shares the items.
        /// </summary>
        public FrontList(FrontList aItem)
        {
            Set(aItem);
        }

        public void Reset()
        {
            mTheList = new List<FrontItem>();
            mCurIdx = -1;
        }

        /// <summary>
        /// Makes a new List of the same FrontItem references, so adding or removing in either list
        /// does not affect the other. The index is stored as given, with no range check.
        /// </summary>
        public void Set(List<FrontItem> aTheList, int aCurIdx)
        {
            mTheList = new List<FrontItem>(aTheList);
            mCurIdx = aCurIdx;
        }

        /// <summary>
        /// A null aFrom throws from the foreach. ReadFile relies on this: when FromXML returns
        /// null, the exception makes ReadFile return false.
        /// </summary>
        public void Set(FrontList aFrom)
        {
            List<FrontItem> newList = new List<FrontItem>();
            // The foreach works through the GetEnumerator method below, because the class does not
            // declare IEnumerable.
            foreach (FrontItem item in aFrom)
            {
                newList.Add(new FrontItem(item));
            }
            mTheList = newList;

            mCurIdx = aFrom.mCurIdx;
        }

        /// <summary>
        /// Stores a new FrontItem built from the argument, so later changes to the caller's object
        /// do not reach this list.
        /// </summary>
        public void AddItem(FrontItem item)
        {
            mTheList.Add(new FrontItem(item));
        }

        public int GetCount()
        {
            return mTheList.Count;
        }

        /// <summary>
        /// Same range rule as the indexer. The returned item is the stored object, not a copy.
        /// </summary>
        public FrontItem GetItem(int idx)
        {
            FrontItem rtn = null;

            if ((idx >= 0) && (idx < mTheList.Count))
            {
                rtn = mTheList[idx];
            }

            return rtn;
        }

        /// <summary>
        /// Returns false and leaves the list unchanged for an out-of-range index. mCurIdx is not
        /// adjusted after a removal, so it may then point at a different item or past the end.
        /// </summary>
        public bool RemoveAt(int aIdx)
        {
            bool isOk = false;

            if ((aIdx >= 0) && (aIdx < mTheList.Count))
            {
                mTheList.RemoveAt(aIdx);
                isOk = true;
            }
            return isOk;
        }

        /// <summary>
        /// Yields each item typed as object, in list order. Changing mTheList while enumerating
        /// throws, since the underlying List enumerator is in use.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (object o in mTheList)
                yield return o;
        }

        /// <summary>
        /// Returns the position of the first item whose NameValue equals aValue exactly, using an
        /// ordinal string compare, or -1 if none does. A null aValue matches an item whose name is
        /// null.
        /// </summary>
        public int FindName(string aValue)
        {
            for (int i = 0; i < mTheList.Count; i++)
            {
                if (mTheList[i].NameValue == aValue)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Same search as FindName but returns the item itself. Unlike GetFrontByName, a null
        /// argument is still compared against the names.
        /// </summary>
        public FrontItem GetName(string aValue)
        {
            foreach (FrontItem i in mTheList)
            {
                if (i.NameValue == aValue)
                {
                    return i;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares with ==, so whether two RegionLists match depends on RegionList's equality
        /// operator. Without an overload, only the same instance matches.
        /// </summary>
        public int FindRegions(RegionList aValue)
        {
            for (int i = 0; i < mTheList.Count; i++)
            {
                if (mTheList[i].RegionsValue == aValue)
                {
                    return i;
                }
            }

            return -1;
        }

        public FrontItem GetRegions(RegionList aValue)
        {
            foreach (FrontItem i in mTheList)
            {
                if (i.RegionsValue == aValue)
                {
                    return i;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null for the -1 reset value and for any index left stale by RemoveAt.
        /// </summary>
        public FrontItem GetCurrentItem()
        {
            FrontItem rtn = null;

            if ((mCurIdx >= 0) && (mCurIdx < mTheList.Count))
            {
                rtn = mTheList[mCurIdx];
            }

            return rtn;
        }

        /// <summary>
        /// Null-tolerant wrapper, so callers can log a possibly null list without checking it
        /// first.
        /// </summary>
        public static String ToStringP(FrontList aValue)
        {
            if (aValue == null)
            {
                return "null";
            }
            else
            {
                return aValue.ToString();
            }
        }

        public override String ToString()
        {
            return "mTheList= " + ((mTheList == null) ? "null" : "(Cnt=" + mTheList.Count + ")")
                + ", mCurIdx=" + mCurIdx;
        }

        public void Logit(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
        }

        /// <summary>
        /// Returns an empty string when the logger would drop aLevel, so the per-item text is never
        /// built. MINIMUM depth gives a single header line. Other depths add one block per item,
        /// indented four more spaces and labelled "[i]:", then an end marker.
        /// </summary>
        public string LogitDetailToString(LogLevel aLevel, String aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            String rtn = "";
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
            {
                return rtn;
            }

            StringBuilder sb = new StringBuilder();
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                sb.Append(aIndent + aHeader + " FrontList. CurIdx=" + mCurIdx + ", item count=" + mTheList.Count + ":");
                return (sb.ToString());
            }

            sb.AppendLine("");
            sb.AppendLine(aIndent + aHeader + " FrontList. CurIdx=" + mCurIdx + ", item count=" + mTheList.Count 
                + " (" + aDepth + "):");
            for (int i = 0; i < mTheList.Count; i++)
            {
                sb.AppendLine(mTheList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", aDepth));
            }
            sb.Append(aIndent + "    End of FrontList");

            return (sb.ToString());
        }

        /// <summary>
        /// The serializer writes TheListValue and CurIdxValue. Any failure is logged and rethrown
        /// wrapped in an Exception named "ToXML", so callers such as WriteFile must catch it.
        /// </summary>
        public String ToXML()
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(FrontList));
                using (StringWriter textWriter = new IdLibrary.Utf8StringWriter())
                {
                    xmlSerializer.Serialize(textWriter, this);
                    return textWriter.ToString();
                }

            } // try
            catch (Exception e)
            {
                logger.Error("ToXML: Exception '" + e + "'");
                throw new Exception("ToXML", e);
            } // catch

        } // ToXML


        /// <summary>
        /// Does not change this instance. It returns a new list, or null for null or empty input.
        /// DTDs are prohibited and no resolver is set, so references outside the string are not
        /// fetched. Parse errors are logged and rethrown wrapped.
        /// </summary>
        public FrontList FromXML(string xml)
        {
            FrontList rtn = null;
            if ((xml != null) && (xml.Length > 0))
            {
                try
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(FrontList));
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                    {
                        rtn = (FrontList)xmlSerializer.Deserialize(reader);
                    }
                } // try
                catch (Exception e)
                {
                    logger.Error("FromXML: Got exception '" + e + "'");
                    throw new Exception("FromXML", e);
                } // catch
            } // if
            return rtn;
        } // FromXML

        /// <summary>
        /// StreamWriter replaces any existing file. Every exception, including the one ToXML
        /// rethrows, is logged at Info and turned into a false return.
        /// </summary>
        public bool WriteFile(String fileName)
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
        /// The XML is parsed into a temporary list, then deep-copied in through Set(FrontList). If
        /// parsing fails, the current contents are left untouched. An empty file makes FromXML
        /// return null, so Set throws and the method returns false.
        /// </summary>
        public bool ReadFile(String fileName)
        {
            try
            {
                StreamReader sr = new StreamReader(fileName);
                String xml = sr.ReadToEnd();
                sr.Close();
                Set(FromXML(xml));
            }
            catch (Exception e)
            {
                logger.Info("ReadFile: Got exception '" + e + "'"); 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs in three stages, each of which returns false on its first failed check or
        /// exception. First it builds list1 with one item and copies it into list2, which gains two
        /// more. Next it checks that a made-up name is not found, then finds and removes list2's
        /// first item. Last it writes list2 to testFront.xml in the working directory and reads
        /// that file back into list1, overwriting list1's earlier content.
        /// </summary>
        public static bool Tester()
        {
            String fileName = "testFront.xml";
            FrontItem ci;
            FrontList list1, list2;
            int index;

            try
            {
                logger.Info("");
                // The current index 2 is outside this one-item list, so GetCurrentItem on list1
                // returns null here.
                list1 = new FrontList(new List<FrontItem>(), 2);
                list1.AddItem(FrontItem.BuildSample(1));
                logger.Info("Tester:2: 1 item list string=[" + list1.ToString() + "]");

                list2 = new FrontList(list1);
                ci = FrontItem.BuildSample(2);
                list2.AddItem(ci);
                ci = FrontItem.BuildSample(3);
                list2.AddItem(ci);
                list2.Logit(LogLevel.Info, "", "Tester:3: List2:", IdLibrary.LogDocDepth.MAX);
            } // try
            catch (Exception e)
            {
                logger.Error("Tester: Build list section got ex: " + e);
                return false;
            } // catch

            try
            {
                list2.Logit(LogLevel.Info, "", "Tester:4: created list:", IdLibrary.LogDocDepth.MAX);

                index = list2.FindName("unused");
                if (index >= 0)
                {
                    logger.Info("Tester: FindName(unused) succeeded, returning false");
                    return false;
                }

                // list2 has three items at this point, so list2[0] is not null.
                index = list2.FindName(list2[0].NameValue);
                if (index < 0)
                {
                    logger.Info("Tester:5: FindName(list2[0].NameValue) failed, returning false");
                    return false;
                }

                if (!list2.RemoveAt(index))
                {
                    logger.Info("Tester:6: list2.RemoveAt(" + index + ") failed, returning false"); 
                    return false;
                }
                list2.Logit(LogLevel.Info, "", "Tester: After remove, list2:", IdLibrary.LogDocDepth.MINIMUM);
            } // try
            catch (Exception e)
            {
                logger.Error("Tester: Build list section got ex: " + e);
                return false;
            } // catch

            try
            {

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
            catch (Exception e)
            {
                logger.Error("Tester: Read/Write list section got ex: " + e);
                return false;
            } // catch

            return true;

        } // Tester

        /// <summary>
        /// Always makes three items, all built from the same sample number. Values other than 1, 2
        /// or 3 fall back to sample -1. The current index is set to 1, the middle item.
        /// </summary>
        public static FrontList BuildSample(int aValue)
        {
            FrontItem ci;
            FrontList rtn = new FrontList(new List<FrontItem>(), 1);

            if ((aValue == 1) || (aValue == 2) || (aValue == 3))
            {
                ci = FrontItem.BuildSample(aValue);
                rtn.AddItem(ci);

                ci = FrontItem.BuildSample(aValue);
                rtn.AddItem(ci);

                ci = FrontItem.BuildSample(aValue);
                rtn.AddItem(ci);
            } // if
            else
            {
                ci = FrontItem.BuildSample(-1);
                rtn.AddItem(ci);

                ci = FrontItem.BuildSample(-1);
                rtn.AddItem(ci);

                ci = FrontItem.BuildSample(-1);
                rtn.AddItem(ci);
            } // else

            return rtn;
        } // BuildSample


        /// <summary>
        /// Stops at the first item whose UpdateSample returns false. Items after it are left
        /// unchanged.
        /// </summary>
        public bool UpdateSample()
        {
            logger.Trace("UpdateSample:1:");

            foreach (FrontItem ci in mTheList)
            {
                if (!ci.UpdateSample())
                {
                    return (false);
                } // if
            } // foreach

            return true;
        } // UpdateSample

        /// <summary>
        /// Applies the same percentage to every front and returns the sum of what each front's
        /// SubtractLosses reports.
        /// </summary>
        public int SubtractBulgeLosses(int percentGroundLoss)
        {
            int rtn = 0;
            foreach(FrontItem f in mTheList)
            {
                rtn += f.SubtractLosses(percentGroundLoss);
            }
            return rtn;
        }

        public FrontItem GetFrontByIndex(int aIdx)
        {
            if (aIdx < 0 || mTheList.Count <= aIdx)
            {
                return null;
            }
            return mTheList[aIdx];
        }

        /// <summary>
        /// List.Find gives null when no name matches. A null argument returns null at once, whereas
        /// GetName compares it.
        /// </summary>
        public FrontItem GetFrontByName(String aName)
        {
            FrontItem rtn = null;
            if (aName == null)
            {
                return rtn;
            }
            rtn = mTheList.Find(x => x.NameValue == aName);
            return rtn;
        }

        /// <summary>
        /// Checks both indexes before the lookup. For example, with 2 regions, aRegionIdx 2 returns
        /// null rather than reaching GetItem.
        /// </summary>
        public RegionItem GetRegionByIndex(int aFrontIdx, int aRegionIdx)
        {
            RegionList list;
            if (aFrontIdx < 0 || mTheList.Count <= aFrontIdx)
            {
                return null;
            }
            list = mTheList[aFrontIdx].RegionsValue;
            if (aRegionIdx < 0 || list.GetCount() <= aRegionIdx)
            {
                return null;
            }
            return list.GetItem(aRegionIdx);
        }

        /// <summary>
        /// Fronts are searched in list order, and the first front whose RegionList reports the id
        /// wins.
        /// </summary>
        public RegionItem GetRegionById(int aId)
        {
            if (aId < 0)
            {
                return null;
            }
            foreach (FrontItem f in mTheList)
            {
                RegionItem ri = f.RegionsValue.GetItemByRegionId(aId);
                if (ri != null)
                {
                    return ri;
                }
            }
            return null;
        }

        /// <summary>
        /// Only the front index is checked here. The region and site indexes are left to
        /// RegionList.GetSiteByIndex.
        /// </summary>
        public SiteItem GetSiteByIndex(int aFrontIdx, int aRegionIdx, int aSiteIdx)
        {
            if (aFrontIdx < 0 || mTheList.Count <= aFrontIdx)
            {
                return null;
            }
            return mTheList[aFrontIdx].RegionsValue.GetSiteByIndex(aRegionIdx, aSiteIdx);
        }

        public SiteItem GetSiteById(int aSiteId)
        {
            if (aSiteId < 0)
            {
                return null;
            }
            foreach (FrontItem f in mTheList)
            {
                RegionItem ri;
                // The region found through the out parameter is not needed here and is dropped.
                SiteItem si = f.RegionsValue.GetSite(aSiteId, out ri);
                if (si != null)
                {
                    return si;
                }
            }
            return null;
        }


        /// <summary>
        /// Both out values start at 0 and stay 0 when nothing is found, which looks the same as a
        /// hit at the first front and region. Test the return for null before using them.
        /// </summary>
        public SiteItem GetSiteById(int aSiteId, out int aRegionIdx, out int aFrontIdx)
        {
            SiteItem rtn = null;
            aRegionIdx = 0;
            aFrontIdx = 0;

            if (aSiteId < 0)
            {
                return null;
            }
            for (int i = 0; i < mTheList.Count; i++)
            {
                FrontItem f = mTheList[i];

                for (int j = 0; j < f.RegionsValue.GetCount(); j++)
                {
                    SiteItem si = f.RegionsValue[j].SitesValue.GetId(aSiteId);
                    if (si != null)
                    {
                        aRegionIdx = j;
                        aFrontIdx = i;
                        return si;
                    }
                }
            }
            return rtn;
        }

        /// <summary>
        /// Returns the first site whose RegionList reports the name, searching fronts in list
        /// order.
        /// </summary>
        public SiteItem GetSiteByName(String aName)
        {
            if (aName == null)
            {
                return null;
            }
            foreach (FrontItem f in mTheList)
            {
                SiteItem si = f.RegionsValue.GetSiteByName(aName);
                if (si != null)
                {
                    return si;
                }
            }
            return null;
        }

        /// <summary>
        /// Works on the fronts in Utility.Work.Fronts, not on this instance, so it only affects
        /// this object when this is that list. Each of the three named fronts counts down by one
        /// and stops at 0. A missing name returns null, and reading TurnsToAttack on it throws.
        /// </summary>
        public void DecrementAttackTime()
        {
            FrontItem fi = Utility.Work.Fronts.GetFrontByName("Eastern");
            if (fi.TurnsToAttack > 0)
            {
                fi.TurnsToAttack--;
            }

            fi = Utility.Work.Fronts.GetFrontByName("Western");
            if (fi.TurnsToAttack > 0)
            {
                fi.TurnsToAttack--;
            }

            fi = Utility.Work.Fronts.GetFrontByName("Southern");
            if (fi.TurnsToAttack > 0)
            {
                fi.TurnsToAttack--;
            }
        }

        /// <summary>
        /// The checks run in order, so a front with no allied units always gets MANEUVER. For
        /// example, TurnsToAttack 0 with an attack available gives HOLD and an UnhappyBrush
        /// message. A value of 1 gives WITHDRAW and a WarnBrush message, and 2 or more gives
        /// MANEUVER. Messages are appended to mesgs, which the caller owns.
        /// </summary>
        public void SetCommanderEyes(List<ResultLine> mesgs)
        {
            Brush mesgBrush;

            foreach (FrontItem f in mTheList)
            {
                if (f.AlliedArmiesValue.GetTotalCount() <= 0)
                {
                    f.CommanderValue.Resolve = Commander.RESOLVE_MANEUVER;
                }
                else if (f.TurnsToAttack < 1 && f.AttackAvailable())
                {
                    mesgBrush = Utility.UnhappyBrush;
                    mesgs.Add(new ResultLine("Allied attack imminent on " + f.GetFrontName(), mesgBrush, Brushes.Black, ResultBox.CenterState.CENTER));
                    
                    f.CommanderValue.Resolve = Commander.RESOLVE_HOLD;
                }
                else if (f.TurnsToAttack < 2 && f.AttackAvailable())
                {
                    mesgBrush = Utility.WarnBrush;
                    mesgs.Add(new ResultLine("Allies preparing to attack on " + f.GetFrontName(), mesgBrush, Brushes.Black, ResultBox.CenterState.CENTER));

                    f.CommanderValue.Resolve = Commander.RESOLVE_WITHDRAW;
                }
                else
                {
                    f.CommanderValue.Resolve = Commander.RESOLVE_MANEUVER;
                }
            }
        }

        /// <summary>
        /// Zeroes OffensePerc and HomeMove on every front in this list.
        /// </summary>
        public void ResetOffenseChance()
        {
            foreach (FrontItem f in mTheList)
            {
                f.OffensePerc = 0;
                f.HomeMove = 0;
            }
        }

        // This is how they are removed from the previous retreat listing.
        public void ClearRetreatChance()
        {
            foreach (FrontItem f in mTheList)
            {
                f.CommanderValue.RetreatChance = 0;
            }
        }

        /// <summary>
        /// Sums units of one side across all fronts, leaving out zero or negative counts, then
        /// reports only four tank types in a fixed order. A type with no stock gets no entry, and
        /// any other unit type is left out of the result.
        /// </summary>
        public List<AirCounter> GetTotalGround(bool aIsAxis)
        {
            List<AirCounter> rtn = new List<AirCounter>();
            MilUnitList mil = new MilUnitList();
            MilUnitItem mi;

            foreach (FrontItem fi in mTheList)
            {
                foreach (MilUnitItem m in (aIsAxis ? fi.AxisArmiesValue: fi.AlliedArmiesValue))
                {
                    if (m.CountValue > 0)
                    {
                        mil.AddToStock(new MilUnitItem(m.TypeValue, m.CountValue));
                    }
                 }
            }
            
            if ((mi = mil.GetType(MilUnitItem.UnitType.BASTANK)) != null)
            {
                rtn.Add(new AirCounter(mi.TypeValue, mi.CountValue, AirCounter.Status.ALIVE));
            }
            if ((mi = mil.GetType(MilUnitItem.UnitType.INTTANK)) != null)
            {
                rtn.Add(new AirCounter(mi.TypeValue, mi.CountValue, AirCounter.Status.ALIVE));
            }
            if ((mi = mil.GetType(MilUnitItem.UnitType.ADVTANK)) != null)
            {
                rtn.Add(new AirCounter(mi.TypeValue, mi.CountValue, AirCounter.Status.ALIVE));
            }
            if ((mi = mil.GetType(MilUnitItem.UnitType.MONSTERTANK)) != null)
            {
                rtn.Add(new AirCounter(mi.TypeValue, mi.CountValue, AirCounter.Status.ALIVE));
            }
            return rtn;
        }

        /// <summary>
        /// Previous losses and the retreat count are reset for both sides on every front.
        /// </summary>
        public void ClearGroundLosses()
        {
            foreach (FrontItem fi in mTheList)
            {
                fi.PrevAxisLossesValue.Reset();
                fi.PrevAlliedLossesValue.Reset();
                fi.PrevAxisRetreatValue = 0;
            }
        }

        /// <summary>
        /// Same merge as GetTotalGround but over the previous-turn losses, with each entry marked
        /// DEAD.
        /// </summary>
        public List<AirCounter> GetLosses(bool aIsAxis)
        {
            List<AirCounter> rtn = new List<AirCounter>();
            MilUnitList mil = new MilUnitList(); 
            MilUnitItem mi;

            foreach (FrontItem fi in mTheList)
            {
                foreach (MilUnitItem m in (aIsAxis ? fi.PrevAxisLossesValue : fi.PrevAlliedLossesValue))
                {
                    if (m.CountValue > 0)
                    {
                        mil.AddToStock(new MilUnitItem(m.TypeValue, m.CountValue));
                    }
                }
            }
            if ((mi = mil.GetType(MilUnitItem.UnitType.BASTANK)) != null)
            {
                rtn.Add(new AirCounter(mi.TypeValue, mi.CountValue, AirCounter.Status.DEAD));
            }
            if ((mi = mil.GetType(MilUnitItem.UnitType.INTTANK)) != null)
            {
                rtn.Add(new AirCounter(mi.TypeValue, mi.CountValue, AirCounter.Status.DEAD));
            }
            if ((mi = mil.GetType(MilUnitItem.UnitType.ADVTANK)) != null)
            {
                rtn.Add(new AirCounter(mi.TypeValue, mi.CountValue, AirCounter.Status.DEAD));
            }
            if ((mi = mil.GetType(MilUnitItem.UnitType.MONSTERTANK)) != null)
            {
                rtn.Add(new AirCounter(mi.TypeValue, mi.CountValue, AirCounter.Status.DEAD));
            }
            return rtn;
        }

        /// <summary>
        /// Each front's whole army list for the chosen side is merged into one new MilUnitList.
        /// </summary>
        public MilUnitList GetAllForces(bool aIsAxis)
        {
            MilUnitList rtn = new MilUnitList();

            foreach (FrontItem fi in mTheList)
            {
                rtn.AddToStock(aIsAxis ? fi.AxisArmiesValue : fi.AlliedArmiesValue);
            }
            return rtn;
        }

        /// <summary>
        /// With aOnlyIndustry set, only regions whose owner is AXIS are scanned, and only
        /// industrial targets are kept. Without it, every site is returned. The results are copies.
        /// </summary>
        public List<SiteItem> GetSites(bool aOnlyIndustry)
        {
            // The result holds new SiteItem objects, so editing them does not change the map.
            List<SiteItem> sites = new List<SiteItem>();

            foreach (FrontItem f in mTheList)
            {
                foreach (RegionItem r in f.RegionsValue)
                {
                    if ((r.OwnerValue != Utility.Side.AXIS) && aOnlyIndustry)
                    {
                        continue;
                    }
                    foreach (SiteItem s in r.SitesValue)
                    {
                        if (!aOnlyIndustry || (aOnlyIndustry && s.IsIndustrialTarget()))
                        {
                            sites.Add(new SiteItem(s));
                        }
                    }
                }
            }
            return sites;
        }

        /// <summary>
        /// Sums only the Axis armies on every front.
        /// </summary>
        public int GetArmyTroopCount()
        {
            int rtn = 0;

            foreach (FrontItem f in mTheList)
            {
                rtn += f.AxisArmiesValue.oldGetCombatPoints();
            }

            return rtn;
        }

        /// <summary>
        /// Returns the first region in front-then-region order whose site list holds the id, or
        /// null when no region does.
        /// </summary>
        public RegionItem GetRegionBySiteId(int idValue)
        {
            RegionItem rtn = null;

            foreach (FrontItem f in mTheList)
            {
                foreach (RegionItem r in f.RegionsValue)
                {
                    if (r.SitesValue.GetId(idValue) != null)
                    {
                        return r;
                    }
                }
            }

            return rtn;
        }

        /// <summary>
        /// Only regions with owner AXIS are scanned, because ToSiteIndexes(true) skips the rest.
        /// </summary>
        public MilUnitList GetArmyFactoryTroopCount()
        {
            MilUnitList rtn = new MilUnitList();

            // Passing true makes ToSiteIndexes keep only Axis-owned regions. Only army-factory
            // sites among those add to the total.
            foreach (SiteIndexes si in ToSiteIndexes(true))
            {
                if (si.Site.IsArmyFactory())
                {
                    rtn.AddToStock(si.Site.GetArmyProduction());
                }
            }

            return rtn;
        }

        /// <summary>
        /// Sets fixed starting forces through SetFrontArmy, so the fronts are looked up in
        /// Utility.Work.Fronts. Central gets the given production for the Axis and empty allied
        /// lists. For example, Southern gets 8 + 8 + 3 Axis tanks against 18 + 10 allied, with 10
        /// allied in reserve.
        /// </summary>
        public void DistributeStartingArmies(MilUnitList aProduction)
        {
            MilUnitList axis;
            MilUnitList allied;
            MilUnitList alliedReserve;

            SetFrontArmy("Central", aProduction, new MilUnitList(), new MilUnitList());

            axis = new MilUnitList();
            axis.AddToStock(new MilUnitItem(MilUnitItem.UnitType.BASTANK, 8));
            axis.AddToStock(new MilUnitItem(MilUnitItem.UnitType.INTTANK, 8));
            allied = new MilUnitList();
            alliedReserve = new MilUnitList();
            SetFrontArmy("Western", axis, allied, alliedReserve);

            axis = new MilUnitList();
            axis.AddToStock(new MilUnitItem(MilUnitItem.UnitType.BASTANK, 8));
            axis.AddToStock(new MilUnitItem(MilUnitItem.UnitType.INTTANK, 8));
            axis.AddToStock(new MilUnitItem(MilUnitItem.UnitType.ADVTANK, 3));
            allied = new MilUnitList();
            allied.AddToStock(new MilUnitItem(MilUnitItem.UnitType.BASTANK, 18));
            allied.AddToStock(new MilUnitItem(MilUnitItem.UnitType.INTTANK, 10));
            alliedReserve = new MilUnitList();
            alliedReserve.AddToStock(new MilUnitItem(MilUnitItem.UnitType.BASTANK, 10));
            SetFrontArmy("Southern", axis, allied, alliedReserve);

            axis = new MilUnitList();
            axis.AddToStock(new MilUnitItem(MilUnitItem.UnitType.BASTANK, 18));
            axis.AddToStock(new MilUnitItem(MilUnitItem.UnitType.INTTANK, 18));
            axis.AddToStock(new MilUnitItem(MilUnitItem.UnitType.ADVTANK, 5));
            allied = new MilUnitList();
            allied.AddToStock(new MilUnitItem(MilUnitItem.UnitType.BASTANK, 78));
            allied.AddToStock(new MilUnitItem(MilUnitItem.UnitType.INTTANK, 28));
            alliedReserve = new MilUnitList();
            alliedReserve.AddToStock(new MilUnitItem(MilUnitItem.UnitType.BASTANK, 20));
            SetFrontArmy("Eastern", axis, allied, alliedReserve);
        }

        /// <summary>
        /// A missing front is logged and skipped, leaving the other fronts as set. Every army field
        /// is given a freshly constructed MilUnitList. The previous-turn armies start equal to the
        /// starting ones, and the loss lists and retreat count start empty.
        /// </summary>
        private void SetFrontArmy(String aFrontName, MilUnitList aAxisCount, MilUnitList aAlliedCount, MilUnitList aAlliedReservesCount)
        {
            FrontItem fi = Utility.Work.Fronts.GetFrontByName(aFrontName);
            if (fi == null)
            {
                logger.Error("SetFrontArmy: Can't find front '" + aFrontName + "'");
                return;
            }
            fi.AlliedArmiesValue = new MilUnitList(aAlliedCount);
            fi.AlliedReservesValue = new MilUnitList(aAlliedReservesCount);
            fi.AxisArmiesValue = new MilUnitList(aAxisCount);
            fi.PrevAxisArmiesValue = new MilUnitList(aAxisCount);
            fi.PrevAxisLossesValue = new MilUnitList();
            fi.PrevAlliedArmiesValue = new MilUnitList(aAlliedCount);
            fi.PrevAlliedLossesValue = new MilUnitList();
            fi.PrevAxisRetreatValue = 0;
        }

        /// <summary>
        /// With aAxisOnly set, regions whose owner is not AXIS are skipped. The sites are added as
        /// is, not copied, each with its front, region and site positions.
        /// </summary>
        public List<SiteIndexes> ToSiteIndexes(bool aAxisOnly)
        {
            // Entries follow front, then region, then site order. The stored positions are the raw
            // loop indexes, so a region skipped by aAxisOnly still keeps the numbering of the
            // regions after it, and GetSiteByIndex can use them directly.
            List<SiteIndexes> rtn = new List<SiteIndexes>();

            for (int f = 0; f < mTheList.Count; f++)
            {
                FrontItem fi = mTheList[f];
                for (int r = 0; r < fi.RegionsValue.GetCount(); r++)
                {
                    RegionItem ri = fi.RegionsValue[r];
                    if (aAxisOnly && ri.OwnerValue != Utility.Side.AXIS)
                    {
                        continue;
                    }

                    for (int s = 0; s < ri.SitesValue.GetCount(); s++)
                    {
                        rtn.Add(new SiteIndexes(ri.SitesValue[s], f, r, s));
                    }
                }
            }
            return rtn;
        }

    } // class FrontList

    /// <summary>
    /// Pairs a SiteItem reference with its front, region and site positions in the list it came
    /// from. The positions are only valid until that list is reordered or changed.
    /// </summary>
    public class SiteIndexes
    {
        public SiteItem Site { get; set; }
        public int FrontIdx { get; set; }
        public int RegionIdx { get; set; }
        public int SiteIdx { get; set; }

        public SiteIndexes(SiteItem aSite, int aFrontIdx, int aRegionIdx, int aSiteIdx)
        {
            Site = aSite;
            FrontIdx = aFrontIdx;
            RegionIdx = aRegionIdx;
            SiteIdx = aSiteIdx;
        }
    }

} // namespace Crisis
