using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections;
using NLog;

namespace Crisis
{
//
// This class supplies a list of sites.
// Maybe we should have two kinds of lists in here, one for the site
//  characteristics and one for the site current status (dynamic).
// While this obscures some ramifications, it would allow passing full lists
//  around at almost no storage cost since class argument is pass by reference.

  [System.Serializable()]
  public class SiteList
  {
    public static string CLASS_NAME = typeof(SiteList).ToString();

    private static Logger logger = LogManager.GetCurrentClassLogger();

    //
    // Site list held here:
    private List<SiteItem> mTheList;
    private int mCurIdx;

    //
    // Accessors for auto display:
    public List<SiteItem> TheListValue
    {
      get { return mTheList; }
      set { mTheList = value; }
    }
    public int CurIdxValue
    {
      get { return mCurIdx; }
      set { mCurIdx = value; }
    }

    // We seem to get treated as an array by this operator [], so no need to expose
    //  anything else once we have this.
    [XmlIgnore]
    public SiteItem this[int index]
    {
      get {
        // Out of range reads give null rather than throwing. Out of range writes are silently
        // dropped, so the indexer can never append; use AddItem for that.
        if (index < 0 || index >= mTheList.Count)
          return null;
        return mTheList[index];
      }    // end get (this[])
      set {
        if (index < 0 || index >= mTheList.Count)
          return;
        mTheList[index] = value;
      }    // end set (this[])
    }    // end this[]

    ///////////////////////////////////////////////////////////////////////////
    /// Public methods:

    public SiteList()
    {
      // The parameterless constructor is needed by XmlSerializer. It starts with an empty list and
      // -1, meaning no current item.
      Reset();
    }    // end constructor (initializer)

    // Use this for reading from serialized version:
    public SiteList(List<SiteItem> aTheList, int aCurIdx)
    {
      Set(aTheList, aCurIdx);
    }    // end overloaded constructor

    public SiteList(SiteList aItem)
    {
      Set(aItem);
    }

    public void Reset()
    {
      mTheList = new List<SiteItem>();
      mCurIdx = -1;
    }    // end Reset()

    // Just load one - this is just used internally after we have already built and
    //  deserialized all data:
    public void Set(List<SiteItem> aTheList, int aCurIdx)
    {
      // Copies the list container but not the items. The SiteItem references stay shared with the
      // caller, so changing an item through either list changes it in both. A null aTheList throws
      // from the List constructor.
      mTheList = new List<SiteItem>(aTheList);
      mCurIdx = aCurIdx;
    }    // end Set

    // Make this object be a deep copy of aFrom's values:
    public void Set(SiteList aFrom)
    {
      // mTheList is replaced only after aFrom is read. If aFrom is null, the foreach throws and
      // this object keeps its contents, which is what ReadFile leaves behind on an empty file.
      List<SiteItem> newList = new List<SiteItem>();
      // Each item is copied through the SiteItem copy constructor, so the two lists share no
      // items. mCurIdx is taken as it stands, even if it is out of range for the copied list.
      foreach (SiteItem item in aFrom)
        newList.Add(new SiteItem(item));
      mTheList = newList;
      mCurIdx = aFrom.mCurIdx;
    }    // end Set

    // The need to add works specially vs appending to a stream, which is why
    //  we supply this capability.
    public void AddItem(SiteItem item)
    {
      // A copy is stored, so later changes to the caller's item do not reach the list. To change a
      // stored item, use the reference from GetItem, the indexer or a Get finder.
      mTheList.Add(new SiteItem(item));
    }    // end AddItem

    // Return count of items in list:
    public int GetCount()
    {
      return mTheList.Count;
    }

    // Get, return specific item in list:
    public SiteItem GetItem(int idx)
    {
      if (idx < 0 || idx >= mTheList.Count)
        return null;
      return mTheList[idx];
    }    // end GetItem()

    // Remove specific item in list, returning true if removed, false
    //  if index was out of bounds:
    public bool RemoveAt(int aIdx)
    {
      if (aIdx < 0 || aIdx >= mTheList.Count)
        return false;

      // mCurIdx is not adjusted here. Removing an item at or before it changes which item
      // GetCurrentItem returns, and can leave it past the end, where it returns null.
      mTheList.RemoveAt(aIdx);
      return true;
    }    // end RemoveAt

    // Enumerator - can enumerate values:
    public IEnumerator GetEnumerator()
    {
      // foreach over a SiteList works through this public method. Adding or removing items while
      // enumerating makes the List enumerator throw InvalidOperationException.
      foreach (object item in mTheList)
        yield return item;
    }    // end GetEnumerator()

    /// /////////////////////////////////////////////////////////////
    //  Finders:
    public int FindId(int aValue)
    {
      // The finders return the first match in list order, or -1 (Find) or null (Get) when nothing
      // matches. An empty list always gives the no-match value.
      for (int i = 0; i < mTheList.Count; i++)
      {
        if (mTheList[i].IdValue == aValue)
          return i;
      }
      return -1;
    }    // end FindId

    public SiteItem GetId(int aValue)
    {
      foreach (SiteItem item in mTheList)
      {
        if (item.IdValue == aValue)
          return item;
      }
      return null;
    }    // end GetId

    public int FindOwner(Utility.Side aValue)
    {
      for (int i = 0; i < mTheList.Count; i++)
      {
        if (mTheList[i].OwnerValue == aValue)
          return i;
      }
      return -1;
    }    // end FindOwner

    public SiteItem GetOwner(Utility.Side aValue)
    {
      foreach (SiteItem item in mTheList)
      {
        if (item.OwnerValue == aValue)
          return item;
      }
      return null;
    }    // end GetOwner

    public int FindType(SiteItem.SType aValue)
    {
      for (int i = 0; i < mTheList.Count; i++)
      {
        if (mTheList[i].TypeValue == aValue)
          return i;
      }
      return -1;
    }    // end FindType

    /// <summary>
    /// This overloads, not hides, object.GetType(), because it takes an argument.
    /// </summary>
    public SiteItem GetType(SiteItem.SType aValue)
    {
      foreach (SiteItem item in mTheList)
      {
        if (item.TypeValue == aValue)
          return item;
      }
      return null;
    }    // end GetType

    public int FindMaxHp(int aValue)
    {
      for (int i = 0; i < mTheList.Count; i++)
      {
        if (mTheList[i].MaxHpValue == aValue)
          return i;
      }
      return -1;
    }    // end FindMaxHp

    public SiteItem GetMaxHp(int aValue)
    {
      foreach (SiteItem item in mTheList)
      {
        if (item.MaxHpValue == aValue)
          return item;
      }
      return null;
    }    // end GetMaxHp

    public int FindHp(int aValue)
    {
      for (int i = 0; i < mTheList.Count; i++)
      {
        if (mTheList[i].HpValue == aValue)
          return i;
      }
      return -1;
    }    // end FindHp

    public SiteItem GetHp(int aValue)
    {
      foreach (SiteItem item in mTheList)
      {
        if (item.HpValue == aValue)
          return item;
      }
      return null;
    }    // end GetHp

    /// End Finders ////////////////////////////////////////////////

    // Return the item at the current index, or null if the index is out of range:
    public SiteItem GetCurrentItem()
    {
      if (mCurIdx < 0 || mCurIdx >= mTheList.Count)
        return null;
      return mTheList[mCurIdx];
    }    // end GetCurrentItem


    ///////////////////////////////////////////////////////////////////////////
    /// Fancier methods:

    // Return string for printing aValue, handling null instances:
    static public String ToStringP(SiteList aValue)
    {
      if (aValue == null)
        return "null";
      return aValue.ToString();
    }    // end ToStringP

    public override String ToString()
    {
      return "mTheList= " + (mTheList == null ? "null" : "(Cnt=" + mTheList.Count + ")")
          + ", mCurIdx=" + mCurIdx;
    }    // end ToString

    // NEW: A way to dump to a log file.
    public void Logit(LogLevel aLevel, String aIndent,
          String aHeader, IdLibrary.LogDocDepth aDepth)
    {
      logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
    }    // end Logit

    public String LogitDetailToString(LogLevel aLevel, String aIndent,
          String aHeader, IdLibrary.LogDocDepth aDepth)
    {
      // When the level is disabled, no string is built and "" is returned, which Logit still
      // passes to the logger.
      if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
        return "";

      StringBuilder sb = new System.Text.StringBuilder();
      // MINIMUM gives a single line with no leading newline. Other depths start on a new line and
      // log every item four spaces deeper, labelled by its position, e.g. "[0]:", "[1]:".
      if (aDepth == IdLibrary.LogDocDepth.MINIMUM)
      {
        sb.Append(aIndent + aHeader + " SiteList. CurIdx=" + mCurIdx +
              ", item count=" + mTheList.Count + ":");
        return sb.ToString();
      }

      sb.AppendLine();
      sb.AppendLine(aIndent + aHeader + " SiteList. CurIdx=" + mCurIdx +
              ", item count=" + mTheList.Count + " (" + aDepth + "):");
      int i = 0;
      foreach (SiteItem siteItem in mTheList)
        sb.AppendLine(siteItem.LogitDetailToString(aLevel, aIndent + "    ",
              "[" + i++ + "]:", aDepth));
      sb.Append(aIndent + "    End of SiteList");
      return sb.ToString();
    }    // end LogitDetailToString


    /// <summary>
    /// Serializes current SiteList instance into XML and returns XML text. 
    /// An exception is thrown if there is a serialization error.
    /// </summary>
    /// <returns>XML text</returns>
    public string ToXML()
    {
      try
      {
        XmlSerializer xs = new XmlSerializer(typeof(SiteList));
        // XmlSerializer names the writer's Encoding in the XML declaration, so the writer type
        // decides the encoding stated in the text.
        using (StringWriter xmlText = new IdLibrary.Utf8StringWriter())
        {
          xs.Serialize(xmlText, this);
          return xmlText.ToString();
        }    // end using
      }
      catch (Exception e)
      {
        logger.Error("ToXML: Exception '" + e + "'");
        // The serializer's exception is kept as InnerException.
        throw new Exception("ToXML", e);
      }
    }    // end ToXML

    /// <summary>
    /// Deserializes XML text into a SiteList object and returns it
    /// </summary>
    /// <param name="xml">string containing xml</param>
    /// <returns>SiteList instance, or null if xml is empty</returns>
    public SiteList FromXML(string xml)
    {
      SiteList t = null;

      // Null or empty text returns null without parsing. Whitespace only text still reaches
      // Deserialize and is rethrown.
      if (xml != null && xml.Length > 0)
      {
        try
        {
          XmlSerializer xs = new XmlSerializer(typeof(SiteList));
          t = (SiteList)xs.Deserialize(new StringReader(xml));
        }
        catch (Exception e)
        {
          logger.Error("FromXML: Got exception '" + e + "'");
          throw new Exception("FromXML", e);
        }
      }    // end if input OK

      return t;
    }    // end FromXML

    public bool WriteFile(string fileName)
    {
      try
      {
        // StreamWriter overwrites an existing file.
        StreamWriter writer = new StreamWriter(fileName);
        writer.Write(this.ToXML());
        writer.Close();
      }
      catch (Exception e)
      {
        logger.Info("WriteFile: Got exception '" + e + "'");
        return false;
      }

      return true;
    }    // end WriteFile

    public bool ReadFile(string fileName)
    {
      try
      {
        StreamReader reader = new StreamReader(fileName);
        string contents = reader.ReadToEnd();
        reader.Close();
        // An empty file gives null here, and Set(null) then throws. This leaves the list as it
        // was and returns false.
        Set(FromXML(contents));
      }
      catch (Exception e)
      {
        logger.Info("ReadFile: Got exception '" + e + "'");
        return false;
      }

      return true;
    }    // end ReadFile

    // Testing method - builds, searches, writes and reads back sample lists.
    public static Boolean Tester()
    {
      string fn = "testSite.xml";
      SiteList list1, list2;

      try
      {
        logger.Info("");        // Blank line to aid in reading logs.

        // A current index of 2 with one item means GetCurrentItem returns null for list1.
        list1 = new SiteList(new List<SiteItem>(), 2);
        list1.AddItem(SiteItem.BuildSample(1));
        logger.Info("Tester:2: 1 item list string=[" + list1.ToString() + "]");

        list2 = new SiteList(list1);
        list2.AddItem(SiteItem.BuildSample(2));
        list2.AddItem(SiteItem.BuildSample(3));
        list2.Logit(LogLevel.Info, "", "Tester:3: List2:", IdLibrary.LogDocDepth.MAX);
      }
      catch (Exception e)
      {
        logger.Error("Tester: Build list section got ex: " + e);
        return false;
      }

      try
      {
        list2.Logit(LogLevel.Info, "", "Tester:4: created list:", IdLibrary.LogDocDepth.MAX);
        // This assumes no sample item has Id -1.
        int idx = list2.FindId(-1);
        if (idx >= 0)
        {
          logger.Info("Tester: FindId(-1) succeeded, returning false");
          return false;
        }

        idx = list2.FindId(list2[0].IdValue);
        if (idx < 0)
        {
          logger.Info("Tester:5: FindId(list2[0].IdValue) failed, returning false");
          return false;
        }

        if (!list2.RemoveAt(idx))
        {
          logger.Info("Tester:6: list2.RemoveAt(" + idx + ") failed, returning false");
          return false;
        }

        list2.Logit(LogLevel.Info, "", "Tester: After remove, list2:", IdLibrary.LogDocDepth.MINIMUM);
      }
      catch (Exception e)
      {
        logger.Error("Tester: Build list section got ex: " + e);
        return false;
      }

      try
      {
        if (!list2.WriteFile(fn))
        {
          logger.Info("Tester:7: list2 WriteFile(" + fn + ") failed, returning false");
          return false;
        }

        // A successful read replaces list1's single item with list2's two remaining items.
        if (!list1.ReadFile(fn))
        {
          logger.Info("Tester:8: ReadFile(" + fn + ") failed, returning false");
          return false;
        }

        list1.Logit(LogLevel.Info, "", "Tester:9: Read " + fn + ":", IdLibrary.LogDocDepth.MAX);
      }
      catch (Exception e)
      {
        logger.Error("Tester: Read/Write list section got ex: " + e);
        return false;
      }

      return true;
    }    // end Tester
    ///////////////////////////////////////////////////////////////////////////

    ///////////////////////////////////////////////////////////////////////////
    /// Public Static methods:
    ///
    // Build and return a sample instance of this class:
    public static SiteList BuildSample(int aValue)
    {
      SiteItem site;
      // Current index 1 makes the second of the three items current.
      SiteList resultList = new SiteList(new List<SiteItem>(), 1);

      // Values 1 to 3 repeat that sample three times. Any other value uses sample -1.
      if (aValue == 1 || aValue == 2 || aValue == 3)
      {
        site = SiteItem.BuildSample(aValue);
        resultList.AddItem(site);
        site = SiteItem.BuildSample(aValue);
        resultList.AddItem(site);
        site = SiteItem.BuildSample(aValue);
        resultList.AddItem(site);
      }
      else
      {
        site = SiteItem.BuildSample(-1);
        resultList.AddItem(site);
        site = SiteItem.BuildSample(-1);
        resultList.AddItem(site);
        site = SiteItem.BuildSample(-1);
        resultList.AddItem(site);
      }

      return resultList;
    }    // end BuildSample(static)

    // Modify each item of this sample instance, returning false if any update fails:
    public bool UpdateSample()
    {
      logger.Trace("UpdateSample:1:");
      foreach (SiteItem siteItem in mTheList)
      {
        // Stops at the first failure. Items before it stay updated.
        if (!(siteItem.UpdateSample()))
          return false;
      }
      return true;
    }    // end UpdateSample

  }   // end class
}       // end namespace
