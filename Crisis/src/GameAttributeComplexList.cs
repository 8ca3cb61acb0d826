/*
 * Holds the list of game attribute groups for a scenario, each group owning its own attribute
 * list, and uses it to set up a game's difficulty. BuildGameAttributes creates the fixed catalogue
 * of groups and attributes. BuildRandomGame, or the player's own picks, mark attributes as chosen.
 * IsInDifficultyRange then checks that chosen advantages minus chosen disadvantages equals the
 * difference required for the level. The rest is lookup by field, logging at several depths, XML
 * round-tripping to strings and files, and a self-test built from sample data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NLog;
using static Crisis.IdLibrary;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace Crisis
{
  [Serializable]
  public class GameAttributeComplexList
  {
    /// <summary>
    /// Full type name of the class, computed once when the type is first used.
    /// </summary>
    public static string CLASS_NAME = typeof(GameAttributeComplexList).ToString();

    // data members
    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Ids of the group items built in BuildGameAttributes; FindId and GetId match against these.
    /// </summary>
    private const int AirTechId = 301;
    private const int GroundTechId = 302;
    private const int NorwayId = 303;
    private const int B29Id = 304;
    private const int EarlyDdayId = 305;
    private const int StrongItalyId = 310;
    private const int EconomyId = 306;
    private const int DisasterId = 307;
    private const int Bombing6Id = 308;
    private const int ProximityId = 309;
    private const int AlliedBlitzId = 311;

    // Advantage choices
    public const bool HAS_ADVANTAGE = true;
    /// <summary>
    /// Passed as AddAttribute's aIsAdvantage and compared with each attribute's IsAdvantageValue,
    /// so false here means "a disadvantage", not "no attribute".
    /// </summary>
    public const bool NO_ADVANTAGE = false;
    /// <summary>
    /// Passed as the last constructor argument of every attribute in BuildGameAttributes, always as
    /// NO_DISADVANTAGE; whether an attribute counts as a disadvantage is decided by the advantage
    /// flag instead.
    /// </summary>
    public const bool HAS_DISADVANTAGE = true;
    public const bool NO_DISADVANTAGE = false;

    /// <summary>
    /// Attribute ids below 100 are all built as advantages.
    /// </summary>
    public const int START_JET_ID = 1;
    public const int START_ADV_AIR_ID = 2;
    public const int START_MONSTER_TANK_ID = 3;
    public const int START_ADV_TANK_ID = 4;
    public const int START_STRONG_ITALY_ID = 5;
    public const int START_THRIVING_ECONOMY_ID = 6;
    public const int START_NO_ALLIED_BLITZ_ID = 7;

    /// <summary>
    /// Ids from 101 up are built with NO_ADVANTAGE, except START_PROXIMITY_ID, which is built as an
    /// advantage.
    /// </summary>
    public const int START_ALLIES_NORWAY_ID = 101;
    public const int START_ALLIES_B29_ID = 102;
    public const int START_EARLY_DDAY_ID = 103;

    // Disadvantage choices
    public const string START_AIRDULLARD_TITLE = "Air Dullard";
    public const string START_AIRDULLARD_DESC = "No Advanced or Jet Aircraft Research";
    public const int START_AIRDULLARD_ID = 104;

    public const string START_GROUNDDULLARD_TITLE = "Ground Dullard";
    public const string START_GROUNDDULLARD_DESC = "No Advanced or Monster Tank Research";
    public const int START_GROUNDDULLARD_ID = 105;

    public const int START_SLUGGISH_ECONOMY_ID = 106;
    public const int START_RUSSIAN_DISASTER_ID = 107;

    public const int START_ITALIAN_DISASTER_ID = 108;

    public const int START_NIGHT_BOMBING_ID = 109;
    public const int START_ITALIAN_BOMBING_ID = 110;
    public const int START_PROXIMITY_ID = 111;


    /// <summary>
    /// The order matters only for display; the counts for each level come from SetCounts and
    /// AdvantageDisadvantageDifference.
    /// </summary>
    public enum GameLevel { EASY, MEDIUM, HARD, EXPERT };

    // properties
    private List<GameAttributeComplexItem> mTheList;
    /// <summary>
    /// Public read/write, so XmlSerializer writes and reads the items through this property.
    /// </summary>
    public List<GameAttributeComplexItem> TheListValue
    {
      get { return mTheList; }
      set { mTheList = value; }
    }

    /// <summary>
    /// Index of the current item, or -1 after Reset; values outside the list are allowed, and
    /// GetCurrentItem returns null for them.
    /// </summary>
    private int mCurIdx;
    public int CurIdxValue
    {
      get { return mCurIdx; }
      set { mCurIdx = value; }
    }

    /// <summary>
    /// Left out of XML because XmlSerializer cannot handle an indexer; out-of-range reads give null
    /// and out-of-range writes do nothing.
    /// </summary>
    [XmlIgnore]
    public GameAttributeComplexItem this[int index]
    {
      get
      {
        if (index < 0 || index >= mTheList.Count)
        {
          return null; // yes - this is bad practice, but not all Indexs are well-bounded, so this is expected to be used
        }
        return mTheList[index];
      }
      set
      {
        if (index < 0 || index >= mTheList.Count)
        {
          return;
        }
        mTheList[index] = value;
      }
    }

    // constructors, destructors
    public GameAttributeComplexList()
    {
      // Starts with an empty list and no current item.
      Reset();
    }
    public GameAttributeComplexList(List<GameAttributeComplexItem> aTheList,
                     int aCurIdx)
    {
      // Copies the items from the supplied list, so later changes to that list do not reach this
      // one.
      Set(aTheList, aCurIdx);
    }
    public GameAttributeComplexList(GameAttributeComplexList aItem)
    {
      // Copy constructor; see Set(GameAttributeComplexList).
      Set(aItem);
    }
    // Object methods
    public void Reset()
    {
      // Initialize list
      mTheList = new List<GameAttributeComplexItem>();
      mCurIdx = -1;
    }
    public void Set(List<GameAttributeComplexItem> aTheList,
                     int aCurIdx)
    {
      // Initialize list
      mTheList = new List<GameAttributeComplexItem>();
      // Each element is rebuilt through the GameAttributeComplexItem constructor instead of being
      // stored as the caller's reference.
      foreach (GameAttributeComplexItem item in aTheList)
      {
        mTheList.Add(new GameAttributeComplexItem(item));
      }
      // aCurIdx is stored unchecked, even if it is past the end of the copied list.
      mCurIdx = aCurIdx;
    }

    /// <summary>
    /// Makes this list a copy of aFrom's items and current index; throws NullReferenceException if
    /// aFrom is null, which ReadFile relies on catching.
    /// </summary>
    public void Set(GameAttributeComplexList aFrom)
    {
      // Copying into a separate list before assigning it keeps Set(this) working, because mTheList
      // is still intact while it is read.
      List<GameAttributeComplexItem> newList = new List<GameAttributeComplexItem>();
      foreach (GameAttributeComplexItem item in aFrom.mTheList)
      {
        newList.Add(new GameAttributeComplexItem(item));
      }
      mTheList = newList;
      mCurIdx = aFrom.mCurIdx;
    }

    // Collection routines

    public void AddItem(GameAttributeComplexItem item)
    {
      // Stores a newly built item, not the caller's object, so changing item afterwards does not
      // change the list.
      mTheList.Add(new GameAttributeComplexItem(item));
    }

    public int GetCount()
    {
      return mTheList.Count;
    }
    public GameAttributeComplexItem GetItem(int idx)
    {
      // Indexes at or past the count return null; this method does not check for negative values.
      if (idx >= mTheList.Count)
      {
        return null;
      }
      return mTheList[idx];
    }
    public bool RemoveAt(int aIdx)
    {
      if (aIdx < 0 || aIdx >= mTheList.Count)
      {
        return false;
      }
      mTheList.RemoveAt(aIdx);
      return true;
    }

    /// <summary>
    /// A public GetEnumerator is enough for foreach to work over this class, even though it does
    /// not declare IEnumerable.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator()
    {
      // iterate over the array list. Use "yield return " to return element
      foreach (GameAttributeComplexItem s in mTheList)
      {
        yield return s;
      }
    }
    /// <summary>
    /// Linear search returning the index of the first group with this id, or -1.
    /// </summary>
    public int FindId(int aValue)
    {
      for (int i = 0; i < mTheList.Count; i++)
      {
        if (mTheList[i].IdValue == aValue)
        {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Picks one random attribute of the requested kind from the pooled attributes of all groups
    /// and marks both the attribute and the group that owns it as chosen. Which attributes make it
    /// into the pool is decided by each item's AddAttributesOfType. When the pool is empty it shows
    /// an error box and returns without choosing, so BuildRandomGame may end with fewer picks than
    /// it asked for.
    /// </summary>
    public void AddAttribute(bool aIsAdvantage)
    {
      // Collect all attributes into a single list
      List<GameAttributeItem> attributeList = new List<GameAttributeItem>();
      foreach (GameAttributeComplexItem item in mTheList)
      {
        item.AddAttributesOfType(attributeList, aIsAdvantage);
      }

      if (attributeList.Count < 1)
      {
        ResultBox.ShowError("AddAttribute(" + aIsAdvantage.ToString() + "): no attributes to choose from");
        return;
      }

      // choose a random advantage
      int idx = Utility.rnd.Next(attributeList.Count);

      // compute Id of chosen value
      GameAttributeItem chosenValue = attributeList[idx];

      // Get the item with this attribute
      GameAttributeComplexItem complex = GetGacByAttributeId(chosenValue.IdValue);
      if (complex == null)
      {
        ResultBox.ShowError("AddAttribute: Id " + chosenValue.IdValue + " not found");
        return;
      }

      // set isChosenValue is already set in local array, set in global array
      complex.IsChosenValue = true;
      chosenValue.IsChosenValue = true;
    }

    /// <summary>
    /// Builds one "* description" line for each chosen attribute of the requested kind, going group
    /// by group in list order; if nothing matches, the result is a single "* None" line so it is
    /// never empty.
    /// </summary>
    public List<ResultLine> GetChosenLines(bool aIsAdvantage)
    {
      List<ResultLine> retLines = new List<ResultLine>();

      foreach (GameAttributeComplexItem item in mTheList)
      {
        foreach (GameAttributeItem attributeItem in item.AttributesValue)
        {
          if (attributeItem.IsChosenValue && attributeItem.IsAdvantageValue == aIsAdvantage)
          {
            retLines.Add(new ResultLine("* " + attributeItem.DescriptionValue, ResultBox.CenterState.LEFT));
          }
        }
      }

      if (retLines.Count < 1)
      {
        retLines.Add(new ResultLine("* None", ResultBox.CenterState.LEFT));
      }

      return retLines;
    }

    /// <summary>
    /// Returns the first group whose attribute list contains idValue, or null.
    /// </summary>
    private GameAttributeComplexItem GetGacByAttributeId(int idValue)
    {
      foreach (GameAttributeComplexItem item in mTheList)
      {
        if (item.AttributesValue.GetId(idValue) != null)
        {
          return item;
        }
      }
      return null;
    }

    public GameAttributeComplexItem GetId(int aValue)
    {
      foreach (GameAttributeComplexItem gc in mTheList)
      {
        if (gc.IdValue == aValue)
        {
          return gc;
        }
      }
      return null;
    }
    public int FindArea(string aValue)
    {
      for (int i = 0; i < mTheList.Count; i++)
      {
        if (mTheList[i].AreaValue == aValue)
        {
          return i;
        }
      }
      return -1;
    }
    public GameAttributeComplexItem GetArea(string aValue)
    {
      foreach (GameAttributeComplexItem gc in mTheList)
      {
        if (gc.AreaValue == aValue)
        {
          return gc;
        }
      }
      return null;
    }
    /// <summary>
    /// Compares by reference through the object casts, so only the same GameAttributeList instance
    /// matches, not one with equal contents; the casts also skip any == overload.
    /// </summary>
    public int FindAttributes(GameAttributeList aValue)
    {
      for (int i = 0; i < mTheList.Count; i++)
      {
        if ((object)mTheList[i].AttributesValue == (object)aValue)
        {
          return i;
        }
      }
      return -1;
    }
    public GameAttributeComplexItem GetAttributes(GameAttributeList aValue)
    {
      foreach (GameAttributeComplexItem gc in mTheList)
      {
        if ((object)gc.AttributesValue == (object)aValue)
        {
          return gc;
        }
      }
      return null;
    }
    /// <summary>
    /// Returns the index of the first group whose chosen flag equals aValue; passing false finds
    /// the first unchosen group.
    /// </summary>
    public int FindIsChosen(bool aValue)
    {
      for (int i = 0; i < mTheList.Count; i++)
      {
        if (mTheList[i].IsChosenValue == aValue)
        {
          return i;
        }
      }
      return -1;
    }
    public GameAttributeComplexItem GetIsChosen(bool aValue)
    {
      foreach (GameAttributeComplexItem gc in mTheList)
      {
        if (gc.IsChosenValue == aValue)
        {
          return gc;
        }
      }
      return null;
    }
    public int FindHasAdvantage(bool aValue)
    {
      for (int i = 0; i < mTheList.Count; i++)
      {
        if (mTheList[i].HasAdvantageValue == aValue)
        {
          return i;
        }
      }
      return -1;
    }
    public GameAttributeComplexItem GetHasAdvantage(bool aValue)
    {
      foreach (GameAttributeComplexItem gc in mTheList)
      {
        if (gc.HasAdvantageValue == aValue)
        {
          return gc;
        }
      }
      return null;
    }
    public int FindHasDisadvantage(bool aValue)
    {
      for (int i = 0; i < mTheList.Count; i++)
      {
        if (mTheList[i].HasDisadvantageValue == aValue)
        {
          return i;
        }
      }
      return -1;
    }
    public GameAttributeComplexItem GetHasDisadvantage(bool aValue)
    {
      foreach (GameAttributeComplexItem gc in mTheList)
      {
        if (gc.HasDisadvantageValue == aValue)
        {
          return gc;
        }
      }
      return null;
    }

    /// <summary>
    /// Makes the number of random picks set by SetCounts; advantages are picked before
    /// disadvantages.
    /// </summary>
    public void BuildRandomGame(GameLevel aLevel)
    {
      int numAdvantages;
      int numDisadvantages;
      SetCounts(aLevel, out numAdvantages, out numDisadvantages);

      for (int i = 0; i < numAdvantages; i++)
      {
        AddAttribute(HAS_ADVANTAGE);
      }

      for (int i = 0; i < numDisadvantages; i++)
      {
        AddAttribute(NO_ADVANTAGE);
      }


    }

    /// <summary>
    /// Sets the base counts for the level and then adds the same random "equalizer" to both, so the
    /// difference between advantages and disadvantages stays fixed. EASY gives 1 more advantage,
    /// HARD 1 more disadvantage, EXPERT 2 more disadvantages, and MEDIUM equal numbers, matching
    /// AdvantageDisadvantageDifference. For example, EXPERT with equalizer 1 gives 1 advantage and
    /// 3 disadvantages.
    /// </summary>
    private void SetCounts(GameLevel aLevel, out int advantageCnt, out int disadvantageCnt)
    {
      switch (aLevel)
      {
        case GameLevel.EASY:
          advantageCnt = 1;
          disadvantageCnt = 0;
          break;

        case GameLevel.HARD:
          advantageCnt = 0;
          disadvantageCnt = 1;
          break;

        case GameLevel.EXPERT:
          advantageCnt = 0;
          disadvantageCnt = 2;
          break;

        default: // medium
          advantageCnt = 0;
          disadvantageCnt = 0;
          break;
      }

      // 0 or 1, each with even odds.
      int equalizer = Utility.rnd.Next(2);

      // For MEDIUM a 0 is rolled again, so MEDIUM gets one of each three times out of four and
      // none of either one time in four; other levels keep even odds.
      if (aLevel == GameLevel.MEDIUM && equalizer == 0)
      {
        // adjust equalizer so we don't always get the same number
        equalizer = Utility.rnd.Next(2);
      }
      advantageCnt += equalizer;
       disadvantageCnt += equalizer;
    }

    /// <summary>
    /// Returns the item at CurIdx, or null when CurIdx is -1 or otherwise out of range.
    /// </summary>
    public GameAttributeComplexItem GetCurrentItem()
    {
      if (mCurIdx < 0 || mCurIdx >= mTheList.Count)
      {
        return null;
      }
      return mTheList[mCurIdx];
    }

    /// <summary>
    /// Null-tolerant ToString for use when building log text.
    /// </summary>
    public static string ToStringP(GameAttributeComplexList aValue)
    {
      if (aValue == null)
      {
        return "null";
      }
      return aValue.ToString();
    }

    // convert Object to string

    public override string ToString()
    {
      // Gives only the item count and current index, not the items themselves.
      return
           "mTheList= " + ((mTheList == null) ? "null" : "(Cnt=" + mTheList.Count + ")")
          + ", mCurIdx=" + mCurIdx
          ;
    }

    public void Logit(LogLevel aLevel, string aIndent, string aHeader, LogDocDepth aDepth)
    {
      logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
    }

    /// <summary>
    /// Returns "" when the logger would drop aLevel, so the item text is only built when it will be
    /// written.
    /// </summary>
    public string LogitDetailToString(LogLevel aLevel, string aIndent, string aHeader, LogDocDepth aDepth)
    {
      if (!IdLibrary.WithinLoggerLevel(logger, aLevel))
      {
        return "";
      }
      StringBuilder sb = new StringBuilder();
      // MINIMUM gives a single header line with no items.
      if (aDepth == LogDocDepth.MINIMUM)
      {
        sb.Append(aIndent + aHeader + " GameAttributeComplexList. CurIdx=" + mCurIdx + ", item count=" + mTheList.Count + ":");
        return sb.ToString();
      }
      sb.AppendLine();
      sb.AppendLine(aIndent + aHeader + " GameAttributeComplexList. CurIdx=" + mCurIdx + ", item count=" + mTheList.Count + " (" + aDepth + "):");
      for (int i = 0; i < mTheList.Count; i++)
      {
        string itemText = null;
        switch (aDepth)
        {
          // Each item is logged one level shallower than the list, except MAX, which stays MAX:
          // FULL logs items at MODERATE and MODERATE logs them at MINIMUM.
          case LogDocDepth.MAX:
            itemText = mTheList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", aDepth);
            break;

          case LogDocDepth.FULL:
            itemText = mTheList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", LogDocDepth.MODERATE);
            break;

          case LogDocDepth.MODERATE:
            itemText = mTheList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:", LogDocDepth.MINIMUM);
            break;

          // Any other depth prints "unknown" for each item.
          default:
            itemText = "unknown";
            break;
        }
        sb.AppendLine(itemText);
      }

      sb.Append(aIndent + "    End of GameAttributeComplexList");

      return sb.ToString();
    }

    // XML I/O utilities
    // Method to convert a custom Object to XML string

    public string ToXML()
    {
      // Any serializer error is logged and then rethrown wrapped, so callers must catch it;
      // WriteFile does.
      try
      {
        XmlSerializer s = new XmlSerializer(typeof(GameAttributeComplexList));
        using (StringWriter writer = new Utf8StringWriter())
        {
          s.Serialize(writer, this);
          return writer.ToString();
        }
      }
      catch (Exception e)
      {
        logger.Error("ToXML: Exception '" + e + "'");
        throw new Exception("ToXML", e);
      }
    }

    // Method to load an XML string to a custom object
    public GameAttributeComplexList FromXML(string xml)
    {
      // Returns a new object and leaves this one unchanged; a null or empty string gives null, not
      // an exception.
      GameAttributeComplexList objGameAttributeComplexList = null;
      if (xml != null && xml.Length > 0)
      {
        try
        {
          XmlSerializer deserializer = new XmlSerializer(typeof(GameAttributeComplexList));
          using (StringReader s = new StringReader(xml))
          {
            objGameAttributeComplexList = (GameAttributeComplexList)deserializer.Deserialize(s);
          }
        }
        catch (Exception e)
        {
          logger.Error("FromXML: Got exception '" + e + "'");
          throw new Exception("FromXML", e);
        }
      }
      return objGameAttributeComplexList;
    }

    // write this object out to a file
    public bool WriteFile(string fileName)
    {
      // Returns false instead of throwing; the exception is only logged at Info level.
      try
      {
        // write a file
        StreamWriter s = new StreamWriter(fileName);
        s.Write(ToXML());
        s.Close();
      }
      catch (Exception e)
      {
        logger.Info("WriteFile: Got exception '" + e + "'");
        return false;
      }
      return true;
    }

    // read this object from a file
    public bool ReadFile(string fileName)
    {
      // Replaces this object's contents with the file's. An empty file makes FromXML return null,
      // so Set throws, which is caught here and turns into a false return.
      try
      {
        StreamReader s = new StreamReader(fileName);
        String buf = s.ReadToEnd();
        s.Close();
        Set(FromXML(buf));
      }
      catch (Exception e)
      {
        logger.Info("ReadFile: Got exception '" + e + "'");
        return false;
      }
      return true;
    }

    // support Tester utility
    public static bool Tester()
    {
      // Relative name, so the file is written in the current working directory.
      string gacListFilename = "testGameAttributeComplex.xml";
      GameAttributeComplexList list1;
      GameAttributeComplexList list2;

      try
      {
        logger.Info("");
        // list1 starts with CurIdx 2 even though it holds only one item, so the copy and XML steps
        // also carry an out-of-range index.
        list1 = new GameAttributeComplexList(new List<GameAttributeComplexItem>(), 2);
        list1.AddItem(GameAttributeComplexItem.BuildSample(1));
        logger.Info("Tester:2: 1 item list string=[" + list1 + "]");

        // list2 copies list1's one item and then adds two more, giving three items.
        list2 = new GameAttributeComplexList(list1);
        list2.AddItem(GameAttributeComplexItem.BuildSample(2));
        list2.AddItem(GameAttributeComplexItem.BuildSample(3));
        list2.Logit(LogLevel.Info, "", "Tester:3: List2:", LogDocDepth.MAX);
      }
      catch (Exception ex)
      {
        logger.Error("Tester: Build list section got ex: " + ex);
        return false;
      }

      try
      {
        list2.Logit(LogLevel.Info, "", "Tester:4: created list:", LogDocDepth.MAX);

        // try to remove non-existant item
        int idx = list2.FindId(-1);
        if (idx >= 0)
        {
          logger.Info("Tester: FindId(-1) succeeded, returning false");
          return false;
        }
        // remove Index 0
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
        list2.Logit(LogLevel.Info, "", "Tester: After remove, list2:", LogDocDepth.MINIMUM);
      }
      catch (Exception ex)
      {
        logger.Error("Tester: Build list section got ex: " + ex);
        return false;
      }

      try
      {
        if (!list2.WriteFile(gacListFilename))
        {
          logger.Info("Tester:7: list2 WriteFile(" + gacListFilename + ") failed, returning false");
          return false;
        }

        // Reading into list1 replaces its one item with list2's two, which checks the file round
        // trip.
        if (!list1.ReadFile(gacListFilename))
        {
          logger.Info("Tester:8: ReadFile(" + gacListFilename + ") failed, returning false");
          return false;
        }
        list1.Logit(LogLevel.Info, "", "Tester:9: Read " + gacListFilename + ":", LogDocDepth.MAX);
      }
      catch (Exception ex)
      {
        logger.Error("Tester: Read/Write list section got ex: " + ex);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Builds a list of three items from GameAttributeComplexItem.BuildSample; 1, 2 and 3 are
    /// passed through as they are, and any other value uses -1.
    /// </summary>
    public static GameAttributeComplexList BuildSample(int aValue)
    {
      // CurIdx is set to 1.
      GameAttributeComplexList gacList = new GameAttributeComplexList(new List<GameAttributeComplexItem>(), 1);
      GameAttributeComplexItem gaci;
      if (aValue == 1
          || aValue == 2
          || aValue == 3
        )
      {
        gaci = GameAttributeComplexItem.BuildSample(aValue);
        gacList.AddItem(gaci);
        gaci = GameAttributeComplexItem.BuildSample(aValue);
        gacList.AddItem(gaci);
        gaci = GameAttributeComplexItem.BuildSample(aValue);
        gacList.AddItem(gaci);
      }
      else
      {
        gaci = GameAttributeComplexItem.BuildSample(-1);
        gacList.AddItem(gaci);
        gaci = GameAttributeComplexItem.BuildSample(-1);
        gacList.AddItem(gaci);
        gaci = GameAttributeComplexItem.BuildSample(-1);
        gacList.AddItem(gaci);
      }
      return gacList;
    }

    /// <summary>
    /// Stops at the first item whose UpdateSample fails and returns false.
    /// </summary>
    public bool UpdateSample()
    {
      logger.Trace("UpdateSample:1:");
      foreach (GameAttributeComplexItem item in mTheList)
      {
        if (!item.UpdateSample())
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Valid when chosen advantages minus chosen disadvantages equals the level's required
    /// difference exactly; errmsg is null on success. For example, HARD with 1 advantage and 1
    /// disadvantage gives a difference of 0, not -1, so it fails with "A HARD game has 1 more
    /// disadvantage than advantages." followed by "You have selected 1 advantage and 1
    /// disadvantage."
    /// </summary>
    public bool IsInDifficultyRange(GameLevel aDifficultyLevel, out string errmsg)
    {
      int numAdvantagesPicked = GetChosenCount(HAS_ADVANTAGE);
      int numDisadvantagesPicked = GetChosenCount(NO_ADVANTAGE);
      int pickDifference = numAdvantagesPicked - numDisadvantagesPicked;

      int allowedDifference = AdvantageDisadvantageDifference(aDifficultyLevel);
      if (pickDifference == allowedDifference)
      {
        errmsg = null;
        return true;
      }

      StringBuilder sb = new StringBuilder();
      sb.AppendLine("A " + aDifficultyLevel + " game has " + DifficultyLevelSummary(aDifficultyLevel) + ".");
      sb.AppendLine();
      // The singular form is used only for a count of exactly 1, so 0 reads "0 advantages".
      string postfix1 = (numAdvantagesPicked == 1) ? "" : "s";
      string postfix2 = (numDisadvantagesPicked == 1) ? "" : "s";
      sb.AppendLine("You have selected " + numAdvantagesPicked + " advantage" + postfix1
        + " and " + numDisadvantagesPicked + " disadvantage" + postfix2 + ".");
      sb.AppendLine("You will need to adjust to continue.");

      errmsg = sb.ToString();
      return false;
    }

    /// <summary>
    /// Advantages minus disadvantages required for each level; anything that is not EASY, HARD or
    /// EXPERT is treated as MEDIUM.
    /// </summary>
    private static int AdvantageDisadvantageDifference(GameLevel aDifficultyLevel)
    {
      int retValue;

      switch (aDifficultyLevel)
      {
        case GameLevel.HARD:
          retValue = -1;
          break;

        case GameLevel.EASY:
          retValue = 1;
          break;

        case GameLevel.EXPERT:
          retValue = -2;
          break;

        default: // MEDIUM
          retValue = 0;
          break;
      }
      
      return retValue;
    }

    public static string DifficultyLevelSummary(GameLevel aDifficultyLevel)
    {
      int differential = AdvantageDisadvantageDifference(aDifficultyLevel);
      string plural = "";
      // The plural suffix is used for any magnitude other than 1; 0 gets it too but returns the
      // "equal" wording below.
      if (differential > 1 || differential == 0 || differential < -1)
      {
        plural = "s";
      }
      if (differential > 0)
      {
        return differential + " more advantage" + plural + " than disadvantages";
      }

      if (differential == 0)
      {
        return "equal advantages and disadvantages";
      }
      // The sign is flipped for display: EXPERT's -2 reads "2 more disadvantages than advantages".
      return (-1 * differential) + " more disadvantage" + plural + " than advantages";
    }

    /// <summary>
    /// Counts chosen attributes across all groups with the same test GetChosenLines uses, so the
    /// count and the listed lines always match.
    /// </summary>
    public int GetChosenCount(bool aIsAdvantage)
    {
      int count = 0;  
      foreach (GameAttributeComplexItem item in mTheList)
      {
        foreach (GameAttributeItem attributeItem in item.AttributesValue)
        {
          if (attributeItem.IsChosenValue && attributeItem.IsAdvantageValue == aIsAdvantage)
          {
            ++count;
          }
        }
      }
      return count;
    }
    /// <summary>
    /// Builds the fixed catalogue: ten groups, each with one to three attributes, added in a fixed
    /// order. Every item and attribute is passed through AddItem, which stores a new object built
    /// from it, so reusing the item and attribute variables for the next entry does not change
    /// entries already added.
    /// </summary>
    public static GameAttributeComplexList BuildGameAttributes()
    {
      GameAttributeComplexList resultList = new GameAttributeComplexList();
      GameAttributeComplexItem item = new GameAttributeComplexItem(AirTechId, "Air Tech", new GameAttributeList(), false, true, true);

      GameAttributeItem attribute;

      attribute = new GameAttributeItem(START_JET_ID, "Jets", "Start with jet aircraft technology", HAS_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);

      attribute = new GameAttributeItem(START_ADV_AIR_ID, "Advanced Air", "Start with advanced aircraft technology and factory", HAS_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);

      attribute = new GameAttributeItem(START_AIRDULLARD_ID, START_AIRDULLARD_TITLE, START_AIRDULLARD_DESC, NO_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);

      resultList.AddItem(item);

      item = new GameAttributeComplexItem(GroundTechId, "Ground Tech", new GameAttributeList(), false, true, true);

      attribute = new GameAttributeItem(START_MONSTER_TANK_ID, "Monster Tanks", "Start with monster tank technology", HAS_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);

      attribute = new GameAttributeItem(START_ADV_TANK_ID, "Advanced Tanks", "Start with advanced tank technology and factory", HAS_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);

      attribute = new GameAttributeItem(START_GROUNDDULLARD_ID, START_GROUNDDULLARD_TITLE, START_GROUNDDULLARD_DESC, NO_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      resultList.AddItem(item);

      item = new GameAttributeComplexItem(NorwayId, "Norway", new GameAttributeList(), false, false, true);

      attribute = new GameAttributeItem(START_ALLIES_NORWAY_ID, "Allies in Norway", "Allies occupy Norway at start", NO_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      resultList.AddItem(item);

      item = new GameAttributeComplexItem(B29Id, "B-29's", new GameAttributeList(), false, false, true);

      attribute = new GameAttributeItem(START_ALLIES_B29_ID, "Allies use B-29's", "B-29 monster bombers arrive in 1944", NO_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      resultList.AddItem(item);

      item = new GameAttributeComplexItem(EarlyDdayId, "D-Day", new GameAttributeList(), false, false, true);

      attribute = new GameAttributeItem(START_EARLY_DDAY_ID, "Early D-Day", "D-Day happens in late 1943", NO_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      resultList.AddItem(item);

      // This group holds both an advantage (START_STRONG_ITALY_ID) and a disadvantage
      // (START_ITALIAN_DISASTER_ID).
      item = new GameAttributeComplexItem(StrongItalyId, "Italy", new GameAttributeList(), false, true, true);

      attribute = new GameAttributeItem(START_STRONG_ITALY_ID, "Strong Italy", "Italians start with factories and basic tanks", HAS_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      attribute = new GameAttributeItem(START_ITALIAN_DISASTER_ID, "Italian Disaster", "Germans start 2 areas back on Southern Front", NO_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      resultList.AddItem(item);

      // Proximity and Allied Blitz are built with different boolean constructor arguments from the
      // other advantage groups.
      item = new GameAttributeComplexItem(ProximityId, "Proximity", new GameAttributeList(), false, true, false);

      attribute = new GameAttributeItem(START_PROXIMITY_ID, "Proxmity Fuses", "AA is twice as effective", HAS_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      resultList.AddItem(item);


      item = new GameAttributeComplexItem(AlliedBlitzId, "Allied Blitz", new GameAttributeList(), false, true, false);

      attribute = new GameAttributeItem(START_NO_ALLIED_BLITZ_ID, "Mobile Defense", "No Allied Blitzkrieg", HAS_ADVANTAGE,NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      resultList.AddItem(item);


      // Economy, like Air Tech and Ground Tech, holds both an advantage and a disadvantage.
      item = new GameAttributeComplexItem(EconomyId, "Economy", new GameAttributeList(), false, true, true);

      attribute = new GameAttributeItem(START_THRIVING_ECONOMY_ID, "Thriving Economy", "Additional income per turn", HAS_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);

      attribute = new GameAttributeItem(START_SLUGGISH_ECONOMY_ID, "Sluggish Economy", "Reduced income per turn", NO_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      resultList.AddItem(item);

      item = new GameAttributeComplexItem(DisasterId, "Disaster", new GameAttributeList(), false, false, true);

      attribute = new GameAttributeItem(START_RUSSIAN_DISASTER_ID, "Russian Disaster", "Germans start 3 areas back on Eastern Front", NO_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      resultList.AddItem(item);
      
      item = new GameAttributeComplexItem(Bombing6Id, "Bombing", new GameAttributeList(), false, false, true);

      attribute = new GameAttributeItem(START_NIGHT_BOMBING_ID, "Night Bombing", "British bomb one target per turn", NO_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);

      attribute = new GameAttributeItem(START_ITALIAN_BOMBING_ID, "Bombers from Italy", "Additional raid on southern target per turn", NO_ADVANTAGE, NO_DISADVANTAGE);
      item.AttributesValue.AddItem(attribute);
      resultList.AddItem(item);

      return resultList;

    }

    /// <summary>
    /// Each group clears its own choices; what that resets is up to
    /// GameAttributeComplexItem.ClearChoices.
    /// </summary>
    public void ClearChoices()
    {
      foreach (GameAttributeComplexItem item in mTheList)
      {
        item.ClearChoices();
      }
    }

    /// <summary>
    /// Both out values are null unless found; on success they give the first group holding the
    /// attribute id and the attribute itself, taken through GetAttributeById rather than the GetId
    /// search used by AddAttribute.
    /// </summary>
    public bool GetComplexByAttributeId(int aId, out GameAttributeComplexItem aGaci, out GameAttributeItem aGai)
    {
      aGaci = null;
      aGai = null;
      foreach (GameAttributeComplexItem item in mTheList)
      {
        GameAttributeItem attribute = item.GetAttributeById(aId);
        if (attribute != null)
        {
          aGaci = item;
          aGai = attribute;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns the chosen flag of the first attribute with this id; an unknown id also returns
    /// false, so it looks the same as an unchosen attribute.
    /// </summary>
    public bool IsAttributeChosen(int aId)
    {
      foreach (GameAttributeComplexItem item in mTheList)
      {
        GameAttributeItem attribute = item.GetAttributeById(aId);
        if (attribute != null)
        {
          return attribute.IsChosenValue;

        }
      }
      return false;
    }
  }
}
