using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using NLog;
using static Crisis.IdLibrary;

namespace Crisis
{
    /// <summary>
    /// Keep the list of game states. Each element descibes a different state of the game.
    /// Element 0 is the game state at the top of the main menu.
    /// </summary>
    [Serializable]
    public class GameStateList
    {
        //=========================================
        // Data
        private Action<bool> mSetEndTurnVisible;//use for the wrappers below
        private List<GameStateItem> mTheList;   // List of game state items
        /// <summary>
        /// -1 means no current state. Reset and failed state lookups leave it at this value.
        /// </summary>
        private int mCurIdx = -1;               // This is an index into mTheList
        private string mfuture;                 // unused at present

        //=========================================
        public static string CLASS_NAME = typeof(GameStateList).ToString();
        static private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        // This is supporting the Serialize/Deserialize.
        public List<GameStateItem> TheListValue
        {
            // This hands out the live list, not a copy. A null assigned here makes Count-based
            // methods throw.
            get { return mTheList; }
            set { mTheList = value; }
        }

        public int CurIdxValue
        {
            get { return mCurIdx; }
            // The value is not range-checked. A bad index shows up later as a null from
            // GetCurrentItem.
            set { mCurIdx = value; }
        }

        public string futureValue
        {
            get { return mfuture; }
            set { mfuture = value; }
        }


        //=========================================
        // Property to return an element from the list.
        /// <summary>
        /// Property to return an element from the list. Properties and methods don't serialize.
        /// This is the way to obtain a particular game state.
        /// </summary>
        [XmlIgnore]
        public GameStateItem this[int index]
        {
            // get the item at a specified index
            get
            {
                // Out of range gives null, not an exception.
                if (index < 0 || index >= mTheList.Count)
                    return null;
                return mTheList[index];
            }
            // set an item at the specified index.
            set
            {
                // Out of range is ignored silently, so the indexer can only replace items and
                // never append.
                if (index < 0 || index >= mTheList.Count)
                    return;
                mTheList[index] = value;
            }
        }


        //=========================================
        // Constructor, defaults.
        /// <summary>
        /// Constructor, defaults.
        /// </summary>
        public GameStateList()
        {
            // XmlSerializer needs this parameterless constructor to rebuild the object in FromXML.
            Reset();
        }
        /// <summary>
        /// Constructor, defaults.
        /// </summary>
        /// <param name="aSetEndTurnVisible">Need this to do show/hide End-Turn</param>
        public GameStateList(Action<bool> aSetEndTurnVisible)
        {
            Reset();
            mSetEndTurnVisible= aSetEndTurnVisible;
        }
        /// <summary>
        /// Constructor, initialize.
        /// </summary>
        public GameStateList(List<GameStateItem> aTheList, int aCurIdx,
                             string afuture)
        {
            Set(aTheList, aCurIdx, afuture);
        }
        /// <summary>
        /// Copy constructor, initialize.
        /// </summary>
        /// <param name="aItem"></param>
        public GameStateList(GameStateList aItem)
        {
            Set(aItem);
        }


        //=========================================
        // Methods
        /// <summary>
        /// Reset everything to empty
        /// </summary>
        public void Reset()
        {
            mTheList = new List<GameStateItem>();
            mCurIdx = -1;
            mfuture = "unused";
        }
        /// <summary>
        /// Set the structure values 
        /// </summary>
        /// <param name="aTheList"></param>
        /// <param name="aCurIdx"></param>
        /// <param name="afuture"></param>
        public void Set(List<GameStateItem> aTheList, int aCurIdx,
                        string afuture)
        {
            // The list itself is copied, so later Add or Remove calls on the caller's list do not
            // affect this one. The items are shared. A null aTheList throws ArgumentNullException.
            mTheList = new List<GameStateItem>(aTheList);
            mCurIdx = aCurIdx;
            mfuture = afuture;
        }
        /// <summary>
        /// Copy (the list is copied, its items are shared)
        /// </summary>
        /// <param name="aFrom"></param>
        public void Set(GameStateList aFrom)
        {
            // A null aFrom throws NullReferenceException here.
            mTheList = new List<GameStateItem>(aFrom.mTheList);
            mCurIdx = aFrom.mCurIdx;
            mfuture = aFrom.mfuture;
        }
        /// <summary>
        /// Add a game state item to the list.
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(GameStateItem item)
        {
            // A new item is built from the argument and stored, so the caller's object is not the
            // one kept in the list.
            mTheList.Add(new GameStateItem(item));
        }
        /// <summary>
        /// A mouse button was clicked. Call through the current index to the appropriate state's rtn.
        /// </summary>
        /// <param name="buttonName"> CanvasLib::BtnName </param>
        /// <param name="p">Point is unused.</param>
        public void MouseClick(string buttonName, Point p)
        {
            GameStateItem gsi = GetCurrentItem();
            if (gsi == null) {
                ResultBox.ShowError("GameStateList.MouseClick: No GameState for current item.");
                return;
            }
            gsi.MouseClickRtn(buttonName, p);
            return;
        }

        /// <summary>
        /// Get the number of items in the list.
        /// </summary>
        public int GetCount()
        {
            return mTheList.Count;
        }

        /// <summary>
        /// Get the game state item specified, null if none there.
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public GameStateItem GetItem(int idx)
        {
            if (idx < 0 || idx >= mTheList.Count)
                return null;
            return mTheList[idx];
        }

        /// <summary>
        /// Remove the game state item at a specified index. 
        /// </summary>
        /// <param name="aIdx"></param>
        /// <returns>False if could not remove.</returns>
        public bool RemoveAt(int aIdx)
        {
            if (aIdx < 0 || aIdx >= mTheList.Count)
                return false;
            mTheList.RemoveAt(aIdx);
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            // This is the non-generic form, so foreach yields object. Changing the list during
            // enumeration throws InvalidOperationException.
            foreach (object o in mTheList)
                yield return o;
        }

        // Return the index of the item with the given state, -1 if none.
        public int FindCurState(GameStateItem.StateName aValue)
        {
            // The first match wins. If two items share a state, the later one can never be found
            // by state.
            for (int i = 0; i < mTheList.Count; i++)
                if (mTheList[i].CurStateValue == aValue)
                    return i;
            return -1;
        }

        public GameStateItem GetCurState(GameStateItem.StateName aValue)
        {
            foreach (GameStateItem i in mTheList)
                if (i.CurStateValue == aValue)
                    return i;
            return null;
        }

        /// <summary>
        /// Get the item currently referred to, based on its index.
        /// </summary>
        /// <returns></returns>
        public GameStateItem GetCurrentItem()
        {
            if(mCurIdx<0 || mCurIdx >= mTheList.Count)
                return null;
            return mTheList[mCurIdx];
        }
        //=========================================
        // Inherited Methods

        /// <summary>
        /// to avoid a NullRefExc
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public static string ToStringP(GameStateList aValue)
        {
            if (aValue == null)
                return "null";
            return aValue.ToString();
        }

        /// <summary>
        /// string representation for console.logging
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // mTheList can be null after TheListValue is assigned, so that case is printed rather
            // than dereferenced.
            return "mTheList= " + ((mTheList==null) ? "null" : "(Cnt="+mTheList.Count+")")
                + ", mCurIdx=" + mCurIdx + ", mfuture='" + mfuture + "'";
        }
        /// <summary>
        /// For debugging
        /// </summary>
        /// <param name="aLevel"></param>
        /// <param name="aIndent"></param>
        /// <param name="aHeader"></param>
        /// <param name="aDepth"></param>
        public void Logit(LogLevel aLevel, string aIndent, string aHeader,
                          LogDocDepth aDepth)
        {
            logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
        }
        /// <summary>
        /// For debugging
        /// </summary>
        /// <param name="aLevel"></param>
        /// <param name="aIndent"></param>
        /// <param name="aHeader"></param>
        /// <param name="aDepth"></param>
        /// <returns></returns>
        public String LogitDetailToString(LogLevel aLevel, string aIndent, string aHeader,
                          LogDocDepth aDepth)
        {
            // The string is only built when the level is enabled. Otherwise "" is returned, so a
            // large list costs nothing to skip.
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
                return "";
            StringBuilder sb = new StringBuilder();
            if (aDepth == LogDocDepth.MINIMUM)
            {
                sb.Append(aIndent + aHeader + " GameStateList. CurIdx=" + mCurIdx
                    + ", item count=" + mTheList.Count+":");
                return sb.ToString();
            }
            sb.AppendLine();
            sb.AppendLine(aIndent + aHeader + " GameStateList. CurIdx=" + mCurIdx
                + ", item count=" + mTheList.Count + " (" + aDepth+"):");
            // ask the GSI to the same Logit().
            for (int i = 0; i < mTheList.Count; i++)
            {
                // Each item is logged one depth lower and indented four more spaces. For example,
                // indent "" and header "[0]:" gives item lines starting with "    ".
                sb.AppendLine(mTheList[i].LogitDetailToString(
                    aLevel, aIndent + "    ", "[" + i + "]:"
                    , IdLibrary.NextDepthLower(aDepth)) );
            }
            sb.AppendLine(aIndent + "        mfuture='" + mfuture + "'");
            sb.Append(aIndent + "    End of GameStateList");
            return sb.ToString();
        }

        //=========================================
        //=== Summon Serialization functionality ===
        /// <summary>
        /// Return this object as an XML string. Useful for serialization.
        /// </summary>
        /// <returns>XML formatted string based on this object.</returns>
        public string ToXML()
        {
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(GameStateList));
                using (StringWriter sw = new IdLibrary.Utf8StringWriter()) {
                    s.Serialize(sw, this);
                    return sw.ToString();
                }
            }
            catch(Exception e)
            {
                logger.Error("ToXML: Exception '" + e + "'");
                // The error is logged and then rethrown wrapped, with the original as
                // InnerException. WriteFile catches it and returns false.
                throw new Exception("ToXML", e);
            }
        }

        /// <summary>
        /// Return an GameStateList object based on the string.
        /// </summary>
        /// <param name="xml">XML string, presumably based on a serialized GameStateList obj.</param>
        /// <returns></returns>
        public GameStateList FromXML(string xml)
        {
            GameStateList r = null;
            // Null or empty input returns null instead of throwing. Callers must check for null.
            if (xml != null && xml.Length > 0) {
                try
                {
                    XmlSerializer s = new XmlSerializer(typeof(GameStateList));
                    r = (GameStateList)s.Deserialize(new StringReader(xml));
                }
                catch (Exception e) {
                    logger.Error("FromXML: Got exception '" + e + "'");
                    throw new Exception("FromXML", e);
                }
            }
            return r;
        }

        /// <summary>
        /// Write this object out as an XML file called <filename>.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>False if the file could not be written.</returns>
        public bool WriteFile(string fileName)
        {
            try
            {
                string xml = this.ToXML();
                using (StreamWriter outf = new StreamWriter(fileName))
                {
                    outf.Write(xml);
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
        /// Read the contents of an XML file called <fileName> and use it to set this object.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>False if the file could not be read.</returns>
        public bool ReadFile(string fileName)
        {
            try
            {
                StreamReader sr = new StreamReader(fileName);
                string inf = sr.ReadToEnd();
                sr.Close();
                // Set replaces only the list, index and mfuture, so the End-Turn callback of this
                // instance survives a load. An empty file makes FromXML return null, and Set then
                // throws; the catch below turns that into a false return.
                this.Set(this.FromXML(inf));
            }
            catch (Exception e)
            {
                logger.Info("ReadFile: Got exception '" + e + "'");
                return false;
            }

            return true;
        }
        
        //=========================================
        //=== End of Serialization functionality ===

        //=========================================
        // Calls through to the index'd GameStateItem's funcs...
        /// <summary>
        /// Update the game state and call through to functions for a particular state.
        /// </summary>
        /// <param name="aState"> The state enum to enter. </param>
        public void EnterDrawState(GameStateItem.StateName aState, object arg1)
        {
            // The index is looked up in Utility.Gsl's list but stored in this list's mCurIdx, so
            // both must hold the states in the same order. On a miss, mCurIdx is left at -1 and
            // GetCurrentItem returns null until another state is entered.
            CurIdxValue = Utility.Gsl.FindCurState(aState);
            if (CurIdxValue < 0)
            {
                ResultBox.ShowError("GameStateList.EnterDrawState(a): Can't find index for state " + aState);
                return;
            }
            // Entry runs before drawing, so the state's entry routine has set itself up before its
            // first DrawRtn.
            this.EnterState(arg1);
            this.Draw(null);
        }
        public void EnterDrawState(GameStateItem.StateName aState)
        {
            CurIdxValue = Utility.Gsl.FindCurState(aState);
            if (CurIdxValue < 0)
            {
                ResultBox.ShowError("GameStateList.EnterDrawState: Can't find index for state " + aState);
                return;
            }
            // The cast to object makes it plain that EnterState(object) is called with an empty
            // argument.
            this.EnterState((object)"");
            this.Draw(null);
        }


        public void EnterState(GameStateItem.StateName aState, object arg1)
        {
            CurIdxValue = Utility.Gsl.FindCurState(aState);
            if (CurIdxValue < 0)
            {
                ResultBox.ShowError("GameStateList.EnterState(a): Can't find index for state " + aState);
                return;
            }
            this.EnterState(arg1);
        }
        public void EnterState(GameStateItem.StateName aState)
        {
            // No lookup check here. A missing state leaves mCurIdx at -1, and the null check in
            // EnterState(object) shows the error.
            CurIdxValue = Utility.Gsl.FindCurState(aState);
            this.EnterState((object)"");
        }
        public void EnterState(object obj)
        {
            GameStateItem gsi = GetCurrentItem();
            if (gsi == null)
            {
                ResultBox.ShowError("GameStateList.EnterState: CurIdx="+CurIdxValue
                    + " could not be found.");
                return;
            }
            // Show End-Turn button only in State: INDUSTRY State:
            bool isVisible = gsi.CurStateValue == GameStateItem.StateName.INDUSTRY;
            // Only the Action<bool> constructor sets this callback. The other constructors and XML
            // loading leave it null, so entering a state requires an instance built with the
            // callback. It runs before EnterStateRtn, so the button is already shown or hidden
            // when the state's entry routine runs.
            mSetEndTurnVisible(isVisible);
            gsi.EnterStateRtn(obj);
        }

        public void LeaveState(string obj)
        {
            // Precondition: mCurIdx must name an existing item, because GetCurrentItem returns
            // null for -1 or an out-of-range index.
            GetCurrentItem().LeaveStateRtn(obj);
        }

        /// <summary>
        /// Draw using the index.
        /// </summary>
        /// <param name="aDrawL"></param>
        public void Draw(List<Drawer> aDrawL)
        {
            // Same precondition as LeaveState. EnterDrawState passes a null drawer list, and the
            // offset is always Point.Empty.
            GetCurrentItem().DrawRtn(aDrawL, Point.Empty);
        }

    }
}
