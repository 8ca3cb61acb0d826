using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Crisis
{
	/// <summary>
	/// This class represents a single instance of the Flank DataTable. We should have
	/// a List of these that represents a single front.
	/// </summary>
	[System.Serializable]
	public class FlankList
	{
		/// <summary>
		/// Positions of the three flanks in the list. SetupFlankList adds them in this order.
		/// </summary>
		public const int LEFT_FLANK_IDX = 0;
		public const int CENTER_FLANK_IDX = 1;
		public const int RIGHT_FLANK_IDX = 2;
		/// <summary>
		/// Region index below which a front has fallen back to the Reich's rear; MainIndustryScreen
		/// marks the breakthrough sites from the same index.
		/// </summary>
		public enum FrontResetRegion { REMF_HQ_RHQ = 2 }

        /// <summary>
        /// Ctor, Sets all the fields to null.
        /// </summary>
        public FlankList()
        {
            Reset();
		}

        /// <summary>
        /// Ctor:
        /// </summary>
        /// <param name="aFrontName"></param>
        public FlankList(string aFrontName,int aCurRound)
        {
            Reset();
            FrontName = aFrontName;
            CurrentDistribution = Distribution.EVEN;
            CurrentRound = aCurRound;
        }

		/// <summary>
		/// CTor: sets us to specified values.
		/// </summary>
        /// <param name="aTheList"></param>
        /// <param name="aCurIdx"></param>
        /// <param name="aFrontName"></param>
        /// <param name="aDist"></param>
        /// <param name="aCurRound"></param>
        public FlankList(List<FlankItem> aTheList, int aCurIdx, string aFrontName, Distribution aDist, int aCurRound)
		{
            Set(aTheList, aCurIdx, aFrontName, aDist,aCurRound);
		}

		/// <summary>
		/// Ctor: sets us to same values as this instance.
		/// </summary>
		/// <param name="aItem">an instance of MarkerItem</param>
		public FlankList(FlankList aItem)
		{
			Set(aItem);
		}

		/// <summary>
		/// Copies output of all the properties to a string and returns it.
		/// </summary>
		/// <param name="aValue"></param>
		/// <returns></returns>
        public static string ToStringP(FlankList aValue)
        {
            if (aValue == null)
            {
                return "null";
            }
            return aValue.ToString();
        }

        /// <summary>
        /// Copies output of all the properties to a string and returns it.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "mTheList= " + (mTheList == null ? "null" : "(Cnt=" + mTheList.Count + ")") +
                ", mCurIdx=" + mCurIdx +
                ", Name='" + FrontName + "', CurRound=" + CurrentRound;
        }

        /// <summary>
        /// Send us to the logfile.
        /// 
        /// <param name="aLevel">Trace/debug etc</param>
        /// <param name="aIndent">Text indent</param>
        /// <param name="aHeader">Title</param>
        /// <param name="aDepth">How much detail</param>
        public void Logit(NLog.LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            String liststr = LogitDetailToString(aLevel, aIndent, aHeader, aDepth);

            logger.Log(aLevel, liststr);
        }

        /// <summary>
        /// Returns a string that describes all the Flank items and their counts
        /// (or fractions if requested).
        /// <param name="aLevel">Trace/debug etc</param>
        /// <param name="aIndent">Text indent</param>
        /// <param name="aHeader">Title</param>
        /// <param name="aDepth">How much detail</param>
        public string LogitDetailToString(NLog.LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            // skip of level set to something above what this requires.
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
                return "";

            StringBuilder stb = new StringBuilder();

            // MINIMUM depth gives one line with no trailing newline and no per-flank detail.
            if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
            {
                stb.Append(aIndent + aHeader + " FlankList. Name='" + FrontName +
                    "', CurRound=" + CurrentRound + ", CurIdx=" + mCurIdx + ", item count=" + mTheList.Count + ":");
                return stb.ToString();
            }

            stb.AppendLine();
            stb.AppendLine(aIndent + aHeader + " FlankList. " +
				"CurrentDist=" + CurrentDistribution +
                ", Name='" + FrontName + "'");
            stb.AppendLine(aIndent + "    CurIdx=" + mCurIdx + ", item count=" + mTheList.Count + " (" + aDepth + "):");

            for (int i = 0; i < mTheList.Count; i++)
            {
                FlankItem item = mTheList[i];
                stb.AppendLine(item.LogitDetailToString(aLevel, aIndent + "    ", "["+i+"]:", aDepth));
            }
            stb.Append(aIndent + "    End of FlankList");
            return stb.ToString();
        }

		/// <summary>
		/// Add the item to the list.
		/// </summary>
		/// <param name="item">an instance of FlankItem</param>
		public void AddItem(FlankItem item)
		{
			// A new FlankItem built from item is stored, not item itself.
			FlankItem newItem = new FlankItem(item);

			mTheList.Add(newItem);
		}
        
        /// <summary>
		/// Returns the number of items in our list.
		/// </summary>
		/// <returns></returns>
		public int GetCount()
		{
			return (mTheList.Count);
		}

		/// <summary>
		/// Enable for-each loops over the list of FlankItem
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			// This is the non-generic enumerator, so foreach loops that declare FlankItem cast
			// each item.
			foreach (object  item in mTheList)
				yield return item;
		}

        /// <summary>
		/// Looks for the Flank Item with the matching FlankId. We don't need to
		/// make sure it is within range because we're asking for the data at the
		/// same FlankId and not trying to find the value at a particular FlankId.
		/// </summary>
		/// <param name="aValue"></param>
		/// <returns></returns>
		public int FindFlankId(int aValue)
		{
			// Returns the first match, so with duplicate ids any later item is never found by id.
			for (int i = 0; i < mTheList.Count; i++)
			{
				FlankItem  item = mTheList[i];
				if (item.FlankIdValue == aValue)
					return (i);
			}
			return (-1); // not found.
		}

		/// <summary>
		/// Returns a FlankItem at same FlankId in the list.
		/// </summary>
		/// <param name="aValue">a string of the FlankId</param>
		/// <returns>FlankId item if found in list.</returns>
		public FlankItem GetFlankId(int aValue)
		{
			foreach (FlankItem  item in mTheList)
				if (item.FlankIdValue == aValue)
				   return item;
			
            return (null);
		}

        /// <summary>
        /// Looks for the Flank Item with the matching TargetSiteId. We don't need to
        /// make sure it is within range because we're asking for the data at the
        /// same TargetSiteId and not trying to find the value at a particular TargetSiteId.
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public int FindTargetSiteId(int aValue)
        {
            for (int i = 0; i < mTheList.Count; i++)
            {
                FlankItem item = mTheList[i];
                if (item.TargetSiteIdValue == aValue)
                    return (i);
            }
            return (-1); // not found.
        }

        /// <summary>
        /// Returns a FlankItem at same TargetSiteId in the list.
        /// </summary>
        /// <param name="aValue">a string of the TargetSiteId</param>
        /// <returns>TargetSiteId item if found in list.</returns>
        public FlankItem GetTargetSiteId(int aValue)
        {
            foreach (FlankItem item in mTheList)
                if (item.TargetSiteIdValue == aValue)
                    return item;

            return (null);
        }

		/// <summary>
		/// Getter: return the current item.
		/// </summary>
		/// <returns></returns>
		public FlankItem GetCurrentItem()
		{
			// Returns null while the index is still -1, which is the value Reset sets.
			if (mCurIdx < 0 || mCurIdx >= mTheList.Count)
				return (null);

			return mTheList[mCurIdx];
		}

        /// <summary>
        /// Getter: Returns item at idx, or null if not such item.
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public FlankItem GetItem(int idx)
        {
            if (idx >= mTheList.Count)
                return (null);

            return (mTheList[idx]);
        }

        /// <summary>
        /// Remove the item at aIdx
        /// </summary>
        /// <param name="aIdx"></param>
        /// <returns>T if we removed it, F otherwise.</returns>
        public bool RemoveAt(int aIdx)
        {
            if ((aIdx < 0) || (aIdx >= mTheList.Count))
                return false;

            mTheList.RemoveAt(aIdx);

            return true;
        }

        /// <summary>
        /// Determines the low and upper range of defenseLevels so we know
        /// when we are close to an even distribution.
        /// </summary>
        /// <param name="smallestMiddle">return the value of the smallest level that we should call an even, balanced, or full retreat.</param>
        /// <param name="largestMiddle">return the value of the largest level</param>
        public void GetDistributionRange(out int smallestMiddle, out int largestMiddle)
        {
            int smallestLevel = int.MaxValue;
            smallestMiddle = -1;
            int largestLevel = -999;
            largestMiddle = -1;

            foreach (FlankItem flank in mTheList)
            {
                int level = flank.GetCombatPoints();
                if (level > largestLevel)
                {
                    largestLevel = level;
                }
                if (level < smallestLevel)
                {
                    smallestLevel = level;
                }
            }
            // These clamps stop an empty list from giving a negative spread.
            if (largestLevel < 0)
            {
                largestLevel = 0;
            }
            if (smallestLevel > largestLevel)
            {
                smallestLevel = largestLevel;
            }
            int difference = largestLevel - smallestLevel;
            // A spread of 10 or less counts the whole front as evenly balanced, so the returned
            // range covers every possible level. With an empty list, largestLevel is clamped to 0
            // and smallestLevel drops to match it, so the empty case also lands here.
            if (difference <= 10)
            {
                smallestMiddle = -999;
                largestMiddle = int.MaxValue; 
            }
            else
            {
                // Otherwise 20% of the spread is trimmed from each end. Example: levels 30 and 80
                // give a difference of 50 and a delta of 10, so the middle band is 40 to 70.
                int delta = (int)(difference * 0.2);
                smallestMiddle = smallestLevel + delta;
                largestMiddle = largestLevel - delta;
            }
        }

		/// <summary>
		/// Converts all the data fields to a xml string and returns it.
		/// </summary>
		/// <returns></returns>
		public string ToXML()
		{
			try
			{
				System.Xml.Serialization.XmlSerializer ser =
					new System.Xml.Serialization.XmlSerializer(typeof(FlankList));

                using (StringWriter stemp = new IdLibrary.Utf8StringWriter())
                {
                    ser.Serialize(stemp, this);
				    return stemp.ToString();
                }
			}
			catch (Exception ex)
			{
				logger.Error("ToXML: Exception '" + ex + "'");
				throw (new Exception("ToXML", ex));
			}
		}

        /// <summary>
        /// Converts an xml representation of the class and returns the corresponding
        /// class. This is a (newer'?) technique and we'll see if it really works.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public FlankList FromXML(string xml)
        {
            FlankList newList = null;
            // Null or empty input returns null rather than throwing. Parse errors are logged and
            // rethrown wrapped. The method does not modify this instance.
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer ser = new XmlSerializer(typeof(FlankList));
                    // XmlSerializer writes and reads only public members. The private list and
                    // index travel through TheListValue and CurIdxValue. It also needs the public
                    // parameterless constructor.
                    newList = (FlankList)ser.Deserialize(new StringReader(xml));
                }
                catch (Exception ex)
                {
                    logger.Error("FromXML: Got exception '" + ex + "'");
                    throw (new Exception("FromXML", ex));
                }
            }
            return newList;
        }

        /// <summary>
        /// Write our xml representation to the specified file. If the file
        /// already exists it will be overwritten.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool WriteFile(String fileName)
        {
            try
            {
                StreamWriter file = new StreamWriter(fileName);
                file.Write(ToXML());
                file.Close();
            }
            catch (Exception ex)
            {
                // Write errors are logged and reported as false instead of being thrown.
                logger.Info("WriteFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read our xml representation from the specified file. If the file
        /// is missing or has an error the method will return false and log
        /// a more detailed explanation.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool ReadFile(String fileName)
        {
            try
            {
                // Read the file with the canned configuration settings.
                StreamReader file = new StreamReader(fileName);
                string xml = file.ReadToEnd();
                file.Close();

                // FromXML returns null for an empty file. Set then throws, and the catch turns
                // that into a false return.
                FlankList newList = this.FromXML(xml);
                this.Set(newList);
            }
            catch (Exception ex)
            {
                logger.Info("ReadFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Allow us to initialize the FlankList. This does not alter the data
        /// so it is safe to call without changing the static singleton data.
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public static FlankList BuildSample(int aValue)
        {
            string name = "front";
            FlankList sampleList;

            // The sample starts at index 1 with no items. Any value other than 1 to 3 builds three
            // default (-1) flanks.
            sampleList = new FlankList(new List<FlankItem>(), 1, name, Distribution.EVEN,0);
            if (aValue == 1 || aValue == 2 || aValue == 3)
            {
                FlankItem item1;
                item1 = FlankItem.BuildSample(aValue);
                sampleList.AddItem(item1);

                item1 = FlankItem.BuildSample(aValue);
                sampleList.AddItem(item1);

                item1 = FlankItem.BuildSample(aValue);
                sampleList.AddItem(item1);
            }
            else
            {
                FlankItem item1;
                item1 = FlankItem.BuildSample(-1);
                sampleList.AddItem(item1);

                item1 = FlankItem.BuildSample(-1);
                sampleList.AddItem(item1);

                item1 = FlankItem.BuildSample(-1);
                sampleList.AddItem(item1);
            }
            return sampleList;
        }

        /// <summary>
		/// Updates the class's data fields to known items by stuffing
		/// specific data into the data fields.
		/// </summary>
		/// <returns></returns>
		public bool UpdateSample()
		{
            logger.Trace("UpdateSample:1:");

            foreach (FlankItem item in mTheList)
            {
                if (!item.UpdateSample())
                    return false;
            }

			return (true);
		}

        /// <summary>
        /// Basically like an Equals method. Copy the data.
        /// </summary>
        /// <param name="aFrom"></param>
        public void Set(FlankList aFrom)
        {
            // Only the list is copied here; the FlankItem objects are shared with aFrom. Reserves,
            // TerritoryLoss, RegionLoss and RegionGain keep this instance's own values.
            mTheList = new List<FlankItem>(aFrom.mTheList);
            mCurIdx = aFrom.mCurIdx;
            FrontName = aFrom.FrontName;
            CurrentDistribution = aFrom.CurrentDistribution;
            CurrentRound = aFrom.CurrentRound;
            AxisCp = aFrom.AxisCp;
            AlliedCp = aFrom.AlliedCp;
        }

        /// <summary>
        /// Basically like an Equals method. Copy the data.
        /// </summary>
        /// <param name="aTheList"></param>
        /// <param name="aCurIdx"></param>
        /// <param name="aFrontName"></param>
        /// <param name="aDist"></param>
        /// <param name="aCurRound"></param>
        public void Set(List<FlankItem> aTheList, int aCurIdx, string aFrontName, Distribution aDist,int aCurRound)
        {
            // A new list holds the same item references. Combat power is cleared, since no battle
            // has been resolved for these values yet.
            mTheList = new List<FlankItem>(aTheList);
            mCurIdx = aCurIdx;
            FrontName = aFrontName;
            CurrentDistribution = aDist;
            CurrentRound = aCurRound;
            AxisCp = 0;
            AlliedCp = 0;
        }

		/// <summary>
		/// Reset all the data fields to their defaults.
		/// </summary>
		public void Reset()
		{
			mTheList = new List<FlankItem>();
			// -1 marks that no flank has been selected. GetCurrentItem returns null for it.
			mCurIdx = -1; // Nothing has been set.
			FrontName = "none";
			CurrentDistribution = Distribution.EVEN;
            CurrentRound = -1;
            AxisCp = 0;
            AlliedCp = 0;
        }

        /// <summary>
        /// Get the total combat power in this set of battles.
        /// </summary>
        /// <param name="curFront">front to get efficiency for</param>
        public void SetCombatPower(FrontItem curFront)
        {
            AxisCp = 0;
            AlliedCp = 0;

            foreach (FlankItem flank in mTheList)
            {
                // Axis power always uses 100 efficiency, while Allied power uses the front's own
                // efficiency. curFront must not be null.
                AxisCp += flank.AxisAliveValue.GetCombatPower(true, 100);
                AlliedCp += flank.AlliedAliveValue.GetCombatPower(false,curFront.AlliedEfficiency);
            }
        }

        /// <summary>
        /// Returns T if the list has the list of conditions for an Allied Blitzkrieg.
        /// I'm not quite sure if these are the correct conditions...
        /// </summary>
        /// <param name="fname"></param>
        /// <returns></returns>
        private bool IsAlliedBlitz(string fname)
        {
            // Only turns in 1944 on a front named exactly Eastern or Western qualify.
            if (Utility.Work.CurrentTurn.Year != 1944)
                return false;

            if (fname != "Eastern" && fname != "Western")
                return false;

            return true;
        }

        /// <summary>
        /// Goes down the flanks computing the ratio of Allied to Axis CP.
        /// Returns whether we have a 1(break), 2(advance) or 3(blitz).
        /// </summary>
        /// <returns></returns>
        public int GetBreakthroughLevel(out string aName)
        {
            // Blitz needs 1944 and an Eastern or Western front. It is then switched off by the
            // Sturmgeschutz game attribute, or when the front's current region index is below
            // REMF_HQ_RHQ. An unknown front name skips that last check.
            bool isBlitz = IsAlliedBlitz(FrontName);

            if (Utility.Work.GameAttributes.IsAttributeChosen(GameAttributeComplexList.START_NO_ALLIED_BLITZ_ID))
                isBlitz = false;

            FrontItem front = Utility.Work.Fronts.GetFrontByName(FrontName);
            if (front != null &&
                    front.RegionsValue.CurIdxValue < (int)FrontResetRegion.REMF_HQ_RHQ)
               isBlitz = false;

            // Allied power is checked before Axis power, so when both sides are at zero the result
            // is no break (0), not a breakthrough. The ratio below is only computed once both
            // sides are at least 1, so it never divides by zero.
            if (AlliedCp < 1)
            {
                aName = "";
                return 0;
            }
            if (AxisCp < 1)
            {
                aName = "Allied Breakthrough";
                return 3;
            }
            // Worked example: AlliedCp 300 and AxisCp 100 give a ratio of 3.0, which is level 1
            // (Allied Advance). On a blitz front the 2 added below makes it 5.0, which is level 2
            // (Allied Blitzkrieg). Each bound is inclusive, so a ratio of exactly 2 is still no
            // break.
            double ratio = (double)AlliedCp / (double)AxisCp;
            if (isBlitz) ratio += 2; // blitz front break US And Gb 
            if (ratio <= 2)
            {
                aName = "";
                return 0;
            }
            if (ratio <= 3)
            {
                aName = "Allied Advance";
                return 1;
            }
            if (ratio <= 5)
            {
                aName = "Allied Blitzkrieg";
                return 2;
            }
            aName = "Allied Breakthrough";
            return 3;
        }

        /// <summary>
        /// Returns the loss for the region's territory based on
        /// the type of break (advance, blitz etc.), the available
        /// reserves (replacements) and the current resolve of the
        /// commander.
        /// </summary>
        /// <returns></returns>
        private int GetTerritoryLoss(FrontItem fi, Distribution aCurrentDistribution)
        {
            string name;

            // The level comes from Utility.Work.Flanks and not from this instance. The loss
            // therefore follows whatever flank list that holds.
            int level = Utility.Work.Flanks.GetBreakthroughLevel(out name);
            int dist_loss = this.GetDistributionLoss(level,aCurrentDistribution);
            int res_loss = this.GetResolveLoss(level, fi.CommanderValue.Resolve);

            int loss = dist_loss + res_loss;

            // The combined loss is capped at 120 percentage points. Example: FULL_LEFT at level 2
            // gives 60+40=100, and resolve 60 at level 2 gives 40+40=80. The total of 180 becomes
            // 120.
            if (loss > 120)
            {
                loss = 120;
            }
            return loss;
        }

        /// <summary>
        /// When the break is a level 1 or above add 20 for each additional
        /// level.
        /// </summary>
        /// <returns></returns>
        public int GetResolveLoss(int aLevel, int aResolve)
        {
            int retLoss = 0;

            if (aResolve == Commander.RESOLVE_WITHDRAW) retLoss = 40;
            else if (aResolve == Commander.RESOLVE_MANEUVER) retLoss = 20;

            // When the break is a level 1 or above add 20 for each additional level. 
            if (aLevel == 1) retLoss += 20;
            if (aLevel == 2) retLoss += 40;
            else if (aLevel == 3) retLoss = 120;
            return retLoss;
        }

        /// <summary>
        /// When the break is a level 1 or above add 20 for each additional level.
        /// </summary>
        public int GetDistributionLoss(int aLevel, Distribution aCurrentDistribution)
        {
            int retLoss = 0;

            switch (aCurrentDistribution)
            {
                case Distribution.FULL_LEFT:
                    retLoss = 60;
                    break;
                case Distribution.HEAVY_LEFT:
                case Distribution.MEDIUM_LEFT:
                    retLoss = 30;
                    break;
            }

            // Same level rule as GetResolveLoss: +20, +40, or a flat 120 at level 3. EVEN adds no
            // distribution loss. MEDIUM_LEFT costs the same 30 as HEAVY_LEFT.
            if (aLevel == 1) retLoss += 20;
            if (aLevel == 2) retLoss += 40;
            else if (aLevel == 3) retLoss = 120;

            return retLoss;
        }

        /// <summary>
		/// Combine the three flanks to display the combined units in
		/// the Modifiers form and combat results.  
		/// </summary>
		public void DistributeReserves(string aFrontName, bool aIsAllied, Distribution aDist)
        {
            MilUnitList resStock = aIsAllied ? AlliedReserves : AxisReserves;
            MilUnitList origResStock = aIsAllied ? AlliedOriginalReserves : AxisOriginalReserves;

            //throw away any previous reserves
            resStock.Reset();
            origResStock.Reset();

			//put any killed units back into the reserves
			foreach (FlankItem flank in mTheList)
			{
				MilUnitList side = aIsAllied ? flank.AlliedAliveValue : flank.AxisAliveValue;
				// Each side's units go into both the working and the original reserve before the
				// flank is emptied. Resetting first would lose them.
				resStock.AddToStock(side);
				origResStock.AddToStock(side);

                side.Reset();
            }

            // Distribution starts again from the first flank.
            CurIdxValue = 0;

			DistributeFlanks(aDist, aIsAllied);

		}

        /// <summary>
        /// Splits the units in the flanks according to the distribution setting. Uses
        /// the distribution setting and changes the reserve strengths to reflect
        /// the distribution.
        /// </summary>
        public void DistributeFlanks(Distribution aDist, bool aIsAllied)
        {
            // The list must hold at least three flanks, in the order the *_FLANK_IDX constants
            // expect. Fewer items make List indexing throw ArgumentOutOfRangeException.
            FlankItem flankLeft = TheListValue[LEFT_FLANK_IDX];
            FlankItem flankCenter = TheListValue[CENTER_FLANK_IDX];
            FlankItem flankRight = TheListValue[RIGHT_FLANK_IDX];

            MilUnitList MUleft = aIsAllied ? flankLeft.AlliedAliveValue : flankLeft.AxisAliveValue;
            MilUnitList MUcenter = aIsAllied ? flankCenter.AlliedAliveValue : flankCenter.AxisAliveValue;
            MilUnitList MUright = aIsAllied ? flankRight.AlliedAliveValue : flankRight.AxisAliveValue;
            MilUnitList stockRes = aIsAllied ? AlliedReserves : AxisReserves;
            MilUnitList stockOrg = aIsAllied ? AlliedOriginalReserves : AxisOriginalReserves;

            double ifPercentLeft, ifPercentCenter, ifPercentRight;
			switch (aDist)
            {
                case Distribution.EVEN:
                    ifPercentLeft = 34;
					ifPercentCenter = 34;
                    ifPercentRight = 100; //they get remainder
					break;
                case Distribution.FULL_LEFT:
                    ifPercentLeft = 100;
					ifPercentCenter = 0;
                    ifPercentRight = 0;
					break;
                case Distribution.HEAVY_LEFT:
                    ifPercentLeft = 66.6;
					ifPercentCenter = 100;
                    ifPercentRight = 0;
					break;
                case Distribution.MEDIUM_LEFT:
                    ifPercentLeft = 50;
					ifPercentCenter = 100;
                    ifPercentRight = 0;
					break;
                // An unsupported distribution leaves every flank and both reserve lists untouched.
                default:
                    logger.Error("DistributeFlanks: Dist " + aDist.ToString() + " not supported");
					return;
            }

            // The three calls share stockRes and stockOrg and run left, centre, right. The flank
            // given 100 takes whatever the earlier calls left, so changing the call order changes
            // the split.
            flankLeft.DistributeForce(MUleft, stockRes,stockOrg,ifPercentLeft);
            flankCenter.DistributeForce(MUcenter, stockRes,stockOrg, ifPercentCenter);
            flankRight.DistributeForce(MUright, stockRes,stockOrg, ifPercentRight);
        }

        /// <summary>
        /// If a front is reset then we need a starting balence of forced in the 
        /// flanks. We take the force available and split it into three pieces
        /// to try to balence things. Not exact but should get close.
        /// </summary>
        /// <returns></returns>
        public static FlankList SetupFlankList(string aFrontName, Distribution aDist,int aCurRound)
        {
            FlankList fl;
            FrontItem fi;

            // Get our starting point.
            fi = Utility.Work.Fronts.GetFrontByName(aFrontName);

            // Create the data structure and fill it in.
            fl = new FlankList(aFrontName, aCurRound)
            {
                RegionLoss = 0,
                AxisReserves = new MilUnitList(fi.AxisArmiesValue),
                AxisOriginalReserves = new MilUnitList(fi.AxisArmiesValue),
                AlliedReserves = new MilUnitList(fi.AlliedArmiesValue),
                AlliedOriginalReserves = new MilUnitList(fi.AlliedArmiesValue),
                CurrentDistribution = aDist,
            };

            // Add three lists in slots 1-3 in the flank field.
            FlankItem FleftItem = new FlankItem(
                1,
                FlankList.LEFT_FLANK_IDX,
                FlankItem.FlankSize.NONE,
                "Left",
                new MilUnitList(),
                new MilUnitList());
            // The items are added left, centre, right so that their positions match
            // LEFT_FLANK_IDX, CENTER_FLANK_IDX and RIGHT_FLANK_IDX. DistributeFlanks indexes them
            // by those constants.
            fl.AddItem(FleftItem);

            FlankItem FcenterItem = new FlankItem(
                2,
                FlankList.CENTER_FLANK_IDX,
                FlankItem.FlankSize.NONE,
                "Center",
                new MilUnitList(),
                new MilUnitList());
            fl.AddItem(FcenterItem);

            FlankItem FrightItem = new FlankItem(
                3,
                FlankList.RIGHT_FLANK_IDX,
                FlankItem.FlankSize.NONE,
                "Right",
                new MilUnitList(),
                new MilUnitList());
            fl.AddItem(FrightItem);

            // The current index must be set before distributing, because DistributeFlanks reads
            // the list by fixed index.
            fl.CurIdxValue = 0;

            // Set the distributions - axis move first then allied.
            fl.DistributeFlanks(Distribution.EVEN, true);
            fl.DistributeFlanks(aDist, false);

            return fl;

        }

        /// <summary>
        /// Execute the steps involved in resolving a Round so we can 
        /// share this between all the fronts. Called once for each 
        /// front (theatre) per round.
        /// </summary>
        public void ResolveRound()
        {
            // Get current front.
            FrontItem fi = Utility.Work.Fronts.GetFrontByName(FrontName);

            // Get our territory loss and save it. Ignore it if we don't have a defended
            // territory, but we probably shouldn't get a flank unless we have a territory.
            TerritoryLoss = GetTerritoryLoss(fi, CurrentDistribution);

            // Combat "percussion" sound
            string breakString;
            int level = GetBreakthroughLevel(out breakString);
            if (level > 1)
            {
                // Odd and even rounds alternate between two sounds. In C# a negative odd round
                // gives a remainder of -1, so it takes the even-round sound.
                if (CurrentRound % 2 == 1)
                {
                    Utility.mTkMoveSound1.Play();
                }
                else
                {
                    Utility.mTkMoveSound2.Play();
                }
            }
            else
            {
                if (CurrentRound % 2 == 1)
                {
                    Utility.mFireSound1.Play();
                }
                else
                {
                    Utility.mFireSound2.Play();
                }
            }

            // Resolve the combat in each of the flanks.
            foreach (FlankItem flank in mTheList)
            {
                flank.ResolveCombat(fi);
            }

            // Find our current defended area and adjust as required.
            RegionItem ri = fi.GetDefendedRegion();
            // With no defended region the flanks have still fought, but no territory changes
            // hands.
            if (ri == null)
            {
                return;
            }

            ri.PercentOwned = ri.PercentOwned - TerritoryLoss;

            //Note: this is a possible "out of bounds" loop within a loop, 
            //but because this only called during Actions phase each turn for the drawOrderList, we are ok
            if (ri.PercentOwned < 1)
            {
                // Each retreat leaves the next region at 100 plus the negative overflow, so one
                // large loss can empty two regions. Example: 0% owned minus 120 gives -120. The
                // first retreat leaves -20, and the second leaves 80.
                Retreat1Region(ref ri, fi);
            }
            // if we have made it below 100% again
            if (ri != null && ri.PercentOwned < 1)
            {
                Retreat1Region(ref ri, fi);
            }
        }

        /// <summary>
        /// The region has been destroyed. Lose the remaining 
        /// percentage then move to after all the conquered
        /// areas (reset) then step back to before them
        /// so we can capture the area again.
        /// </summary>
        /// <param name="ri">should be the currently held region.</param>
        /// <param name="fi"></param>
        private void Retreat1Region(ref RegionItem ri, FrontItem fi)
        {
            // Save the remaining percent so we can
            // start with that after we have graduated from the
            // conquered areas.
            int over = ri.PercentOwned;      // less than zero
            // The old region is zeroed before its conquered areas are destroyed, and the negative
            // remainder is held in over for the next region.
            ri.PercentOwned = 0;     // zero it out

            // Delete previously conquered areas and take the
            // conquered areas back 1 level
            List<ResultLine> summary = new List<ResultLine>();
            int iResult = 0, axisGain=0, axisLoss=0, alliedLoss=0;

            GroundCombatTable.DestroyConqueredArea(FrontName, ri.IdValue, summary,out iResult,out axisGain,out axisLoss,out alliedLoss);
            // Restore the conquered areas owner (Converted to allied)
            GroundCombatTable.SetAlliedOwner(FrontName, ri.IdValue, summary);

            // We need to take back one of the conquered areas and adjust account for the
            // situation where we had not completed the loss of territory
            fi.RegionsValue.CurIdxValue = fi.RegionsValue.CurIdxValue - 1;
            RegionLoss++;

            // move to the new region
            ri = fi.GetDefendedRegion();
            // Example: over of -15 leaves the region stepped back to at 85%.
            if (ri != null) ri.PercentOwned = FrontItem.HP_PER_REGION + over;
        }

        /// <summary>
        /// Procedure gains axis one conquered level/100%.
        /// </summary>
        /// <param name="ri"></param>
        /// <param name="fi"></param>
        public void Gain1Region(ref RegionItem ri, FrontItem fi)
        {
            // Calculate remaining percentage then turn the excess
            // into 100% territory in battle lines so we can then
            // conquer once more than get into conquered ones.
            int over = ri.PercentOwned - FrontItem.HP_PER_REGION;
            // The region is pinned at 100 and the excess carries forward. Example: 130% owned
            // gives 30% in the next region.
            ri.PercentOwned = FrontItem.HP_PER_REGION;

            List<ResultLine> summary = new List<ResultLine>();

            fi.RegionsValue.CurIdxValue = fi.RegionsValue.CurIdxValue + 1;
            RegionGain++;

            // move to the new region
            ri = fi.GetDefendedRegion();

            // Set opposing force, if it is still not owned.
            if (ri != null) ri.SetOwner(Utility.Side.AXIS);
            if (ri != null) ri.PercentOwned = over;
        }

        /// <summary>
        /// Removes casualties from normal forces pool (did in resolve, so reverse here)
        /// </summary>
        public void ClearLosses()
        {
            foreach (FlankItem flank in mTheList)
            {
                flank.AlliedDeadPile.AddToStock(flank.AlliedDeadValue);
                flank.AlliedRetreatPile.AddToStock(flank.AlliedRetreatingValue);
                flank.AlliedRetreatingValue = new MilUnitList();
                flank.AlliedDeadValue = new MilUnitList();

                // The two sides are treated differently. Retreating Axis units rejoin the living
                // force, while retreating Allied units go to the retreat pile. Each list is
                // stocked onward before it is replaced by a fresh one, so that no units are lost.
                flank.AxisAliveValue.AddToStock(flank.AxisRetreatingValue);
                flank.AxisDeadPile.AddToStock(flank.AxisDeadValue);
                flank.AxisRetreatingValue = new MilUnitList();
                flank.AxisDeadValue = new MilUnitList();
            }
        }

        /// <summary>
		/// Stick the original forces back onto the front's forces. Basically, we add back the
		/// flank forces we started with.
		/// </summary>
		public void RestoreFrontForces()
        {
            // Get current front
            FrontItem fi = Utility.Work.Fronts.GetFrontByName(FrontName);

            // Penalty for losing battle
            fi.AlliedEfficiency -= 20;

            // set beginning turns to merge again
            fi.TurnsToAttack = fi.ResetTurns;

            // The front's lists are replaced rather than added to, so the flank totals below are
            // not counted twice on top of earlier values.
            fi.AlliedArmiesValue = new MilUnitList();
            fi.AxisArmiesValue = new MilUnitList();
            fi.PrevAxisLossesValue = new MilUnitList();
            fi.PrevAlliedLossesValue = new MilUnitList();

            // Restock the front and save losses to display in results window
            foreach (FlankItem item in mTheList)
            {
                fi.AlliedArmiesValue.AddToStock(item.AlliedAliveValue);
                // Allied units from the retreat pile rejoin the front's armies here.
                fi.AlliedArmiesValue.AddToStock(item.AlliedRetreatPile); //retreaters combined to fight
                item.AddPercentage(fi.AlliedReservesValue, 50); //cut ozzie&canadian reserves by 50%

                fi.AxisArmiesValue.AddToStock(item.AxisAliveValue);
                fi.AxisArmiesValue.AddToStock(item.AxisRetreatingValue);

                fi.PrevAxisLossesValue.AddToStock(item.AxisDeadPile);
                fi.PrevAlliedLossesValue.AddToStock(item.AlliedDeadPile);
            }
            // The regions lost in this offensive show as the retreat icon on the previous turn's
            // ground screen.
            fi.PrevAxisRetreatValue = RegionLoss;

            // Set up the flanks for the next battle. Moved to after setting fronnt
            // forces so UI could use flank forces
            foreach (FlankItem item in mTheList)
            {
                item.FinalDisplayForces();
            }
        }

        public static bool Tester()
        {
            string testFilename = "testFlank.xml";

            FlankItem flank1, item2, item3;
            FlankList list1, list2;
            int idx;
            string frontName = "Front"; // we can use the same front for all the tests.


            // Build two lists, 1 weill one weight_MEDIUM_LEFT
            try
            {
                logger.Info("");
                list1 = new FlankList(new List<FlankItem>(),
                    2, frontName, Distribution.EVEN,0);

                flank1 = FlankItem.BuildSample(1);
                list1.AddItem(flank1);
                logger.Info("Tester:2: 1 item list string=[" + list1.ToString() + "]");

                // list2 gets its own list, so items added to it do not appear in list1.
                list2 = new FlankList(list1);

                item2 = FlankItem.BuildSample(2);
                list2.AddItem(item2);
                item3 = FlankItem.BuildSample(3);
                list2.AddItem(item3);
                list2.Logit(NLog.LogLevel.Info, "", "Tester:3: List2:", IdLibrary.LogDocDepth.MAX);

            }
            catch (Exception ex)
            {
                logger.Error("Tester: Build list section got ex: " + ex);
                return false;
            }

            // Now remove the first item and check to make sure that two are left in the
            // correct order.
            try
            {
                list2.Logit(NLog.LogLevel.Info, "", "Tester:4: created list:", IdLibrary.LogDocDepth.MAX);

                // should not be able to remove -1
                idx = list2.FindFlankId(-1);
                if (idx >= 0)
                {
                    logger.Info("Tester: FindFlankId(-1) succeeded, returning false");
                    return false;
                }

                // get the idx of the flank id
                idx = list2.FindFlankId(list2[0].FlankIdValue);
                if (idx < 0)
                {
                    logger.Info("Tester:5: FindFlankId(list2[0].FlankIdValue) failed, returning false");
                    return false;
                }

                // remove it
                if (!list2.RemoveAt(idx))
                {
                    logger.Info("Tester:6: list2.RemoveAt(" + idx + ") failed, returning false");
                    return false;
                }
                list2.Logit(NLog.LogLevel.Info, "", "Tester: After remove, list2:", IdLibrary.LogDocDepth.MINIMUM);

            }
            catch (Exception ex)
            {
                logger.Error("Tester: Build list section got ex: " + ex);
                return false;
            }

            // Save list2 then read it to list 1 and see how they look.
            try
            {
                // save it away
                if (!list2.WriteFile(testFilename))
                {
                    logger.Info("Tester:7: list2 WriteFile(" + testFilename + ") failed, returning false");
                    return false;
                }

                // read into list 1
                if (!list1.ReadFile(testFilename))
                {
                    logger.Info("Tester:8: ReadFile(" + testFilename + ") failed, returning false");
                    return false;
                }

                // now the variables should contain matching stuff.
                list1.Logit(NLog.LogLevel.Info, "", "Tester:9: Read " + testFilename + ":", IdLibrary.LogDocDepth.MAX);
            }
            catch (Exception ex)
            {
                logger.Error("Tester: Read/Write list section got ex: " + ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Holds the full type name of this class.
        /// </summary>
        public static string CLASS_NAME = typeof(FlankList).ToString();
		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		#region Data

        /// <summary>
		/// Enumaration of types of Distribution used when executing battles.
		/// </summary>
		public enum Distribution { FULL_LEFT, HEAVY_LEFT, MEDIUM_LEFT, EVEN}

        /// <summary>
        /// The major player in any battle; it contains all the pertinent
        /// information for a flank and gets continously modified as the
        /// battles proceed.
        /// </summary>
        List<FlankItem> mTheList;

        /// <summary>
        /// The currently working FlankItem, or -1 if none set yet.
        /// </summary>
        int mCurIdx;

        /// <summary>
        /// The combat round so we know when to stop.
        /// </summary>
        public int CurrentRound { get; set; }

        /// <summary>
        /// total current combat power of flanks at time of battle for the record/statistics
        /// </summary>
        public int AlliedCp;
        public int AxisCp;

        /// <summary>
        /// So we can tell unambiguously which one. This should match the 
        /// Name field in the front in the Front DataTable
        /// </summary>
        public String FrontName;

        /// <summary>
        /// The distribution we should use to mix the flanks in the TheList.
        /// </summary>
        public Distribution CurrentDistribution;

        /// <summary>
        /// The number of percentage points we should deduct.
        /// Used to show some probability weighing of which side
        /// is likely to win a battle.
        /// </summary>
        public int TerritoryLoss;

        /// <summary>
        /// They lose regions so keep track of how many regions we have
        /// lost in this battle. Used in the results form.
        /// </summary>
        public int RegionLoss;

        public int RegionGain;

        /// <summary>
        /// This turns out to be a static reference and this tended to blow up on use
        /// cases where the FlankList was being used in two different forms, so I 
        /// made it non-static. Matches Front's field names.
        /// </summary>
        public MilUnitList AxisReserves, AxisOriginalReserves, AlliedReserves, AlliedOriginalReserves;


        /// <summary>
        /// Getter/setter for TheList.
        /// </summary>
        public List<FlankItem> TheListValue
        {
            get { return mTheList; }
            // Assigning here replaces the list that DistributeFlanks and the constants index into.
            set { mTheList = value; }
        }

        /// <summary>
        /// Getter/setter for mCurIdx.
        /// </summary>
        public int CurIdxValue
        {
            get { return mCurIdx; }
            set { mCurIdx = value; }
        }

        /// <summary>
        /// Getter: Returns the item at the specified idx.
        /// </summary>
        [XmlIgnoreAttribute()]
        public FlankItem this[int index]
        {
            get
            {
                // If the index is out of range then return null.
                if (index < 0 || index >= mTheList.Count)
                {
                    return (null);
                }

                return mTheList[index];
            }
            set
            {
                // If the index is out of range then ignore the set.
                if (index < 0 || index >= mTheList.Count)
                {
                    return;
                }

                mTheList[index] = value;
            }
        }


        #endregion


    }
}
