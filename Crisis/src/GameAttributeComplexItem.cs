/*
 * Holds one group of game attributes: an id, an area name, a GameAttributeList and three flags
 * (chosen, has advantage, has disadvantage). Constructors and both Set overloads fill every field,
 * and they build a new GameAttributeList from the one passed in rather than keeping it. Logit
 * passes through LogitDetailToString, which checks the logger level first and then renders one
 * line or a nested, depth-controlled report. ToXML and FromXML use XmlSerializer; WriteFile and
 * ReadFile wrap them, catch every failure and return false. AddAttributesOfType lets a caller
 * gather the advantage or disadvantage attributes of a complex that has not yet been chosen.
 */
using System;
using static Crisis.IdLibrary;
using System.Collections.Generic;
using System.Xml.Serialization;           // for XmlSerializer, XmlElement, ...
using System.IO;                          // for StreamWriter,StringWriter, ...
//--------------------------------
using System.Text;

namespace Crisis
{
  /// <summary>
  /// XmlSerializer needs the public parameterless constructor and writes only public read/write
  /// properties, so the XML elements are named IdValue, AreaValue and so on, never the private
  /// m-fields.
  /// </summary>
  [Serializable] 
  public class GameAttributeComplexItem
  {
    /// <summary>
    /// typeof(...).ToString() yields the namespace-qualified name,
    /// "Crisis.GameAttributeComplexItem".
    /// </summary>
    public static string CLASS_NAME = typeof(GameAttributeComplexItem).ToString();

    //Get a Logger instance that is named the same as
    //the current class.
    static private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    // note: we name the class members with 'm' prefix so that the actual accessors
    // can be given the given name

    private int mId;
    public int IdValue
    {
      get { return mId; }
      set { mId = value;}
    }

    private string mArea;
    public string AreaValue
    {
      get { return mArea; }
      set { mArea = value;}
    }

    private GameAttributeList mAttributes;
    public GameAttributeList AttributesValue
    {
      // The setter stores the list reference it is given, whereas Set builds a new list, so a list
      // assigned here stays shared with the caller.
      get { return mAttributes; }
      set { mAttributes = value;}
    }

    private bool mIsChosen;
    public bool IsChosenValue
    {
      get { return mIsChosen; }
      set { mIsChosen = value;}
    }

    private bool mHasAdvantage;
    public bool HasAdvantageValue
    {
      get { return mHasAdvantage; }
      set { mHasAdvantage = value;}
    }

    private bool mHasDisadvantage;
    public bool HasDisadvantageValue
    {
      get { return mHasDisadvantage; }
      set { mHasDisadvantage = value;}
    }


    //--------------
    // Constructors
    //--------------

    public GameAttributeComplexItem()
    {
      // Also used by XmlSerializer when it deserializes, so elements missing from the XML keep
      // these Reset values.
      Reset();
    }

    public GameAttributeComplexItem(int aId, 
                                    string aArea,
                                    GameAttributeList aAttributes,
                                    bool aIsChosen,
                                    bool aHasAdvantage,
                                    bool aHasDisadvantage)
    {
      Set(aId, aArea, aAttributes, aIsChosen, aHasAdvantage, aHasDisadvantage);
    }

    public GameAttributeComplexItem(GameAttributeComplexItem aItem)
    {
      Set(aItem);
    }


    //---------
    // Methods
    //---------

    public void Reset()
    {
      // -1 and "unused" are the same values BuildSample returns for a sample number it does not
      // recognise.
      mId = -1;
      mArea = "unused";
      mAttributes = new GameAttributeList();
      mIsChosen = false;
      mHasAdvantage = false;
      mHasDisadvantage = false;
    }

    public void Set(int aId,
                    string aArea,
                    GameAttributeList aAttributes,
                    bool aIsChosen,
                    bool aHasAdvantage,
                    bool aHasDisadvantage)
    {
      mId = aId;
      mArea = aArea;
      // A new GameAttributeList is built from the argument instead of keeping the caller's list
      // reference.
      mAttributes = new GameAttributeList(aAttributes);
      mIsChosen = aIsChosen;
      mHasAdvantage = aHasAdvantage;
      mHasDisadvantage = aHasDisadvantage;
    }

    /// <summary>
    /// Copies field by field from aFrom; a null aFrom throws on its first line before any field
    /// changes, which ReadFile relies on to leave this object untouched.
    /// </summary>
    public void Set(GameAttributeComplexItem aFrom)
    {
      mId = aFrom.mId;
      mArea = aFrom.mArea;
      mAttributes = new GameAttributeList(aFrom.mAttributes);
      mIsChosen = aFrom.mIsChosen;
      mHasAdvantage = aFrom.mHasAdvantage;
      mHasDisadvantage = aFrom.mHasDisadvantage;
    }



    /// <summary>
    /// Null-safe wrapper around ToString, so callers can log a reference that might be null.
    /// </summary>
    public static string ToStringP(GameAttributeComplexItem aValue)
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

    public override string ToString()
    {
      // Shows only the attribute count. For example, id 1, area "aaa" and all flags set give
      // "mId=1, mArea='aaa', mAttributes= (Cnt=N), mIsChosen=True, mHasAdvantage=True,
      // mHasDisadvantage=True".
      return  "mId=" + mId +
              ", mArea='" + mArea + "'" +
              ", mAttributes= " + (mAttributes==null?"null":"(Cnt=" + mAttributes.GetCount() + ")") +
              ", mIsChosen=" + mIsChosen +
              ", mHasAdvantage=" + mHasAdvantage +
              ", mHasDisadvantage=" + mHasDisadvantage;
    }
    
    //log the entire contents...
    public void Logit(NLog.LogLevel aLevel,
                      string aIndent,
                      string aHeader, 
                      LogDocDepth aDepth)
    {
      // The level check happens inside LogitDetailToString, so nothing is built when aLevel is
      // disabled.
      logger.Log(aLevel, LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
    }

    //return a string that is the requested contents...
    public string LogitDetailToString(NLog.LogLevel aLevel,
                                      string aIndent,
                                      string aHeader, 
                                      LogDocDepth aDepth)
    {
      StringBuilder sb = new StringBuilder();
      //check to see if we should even bother
      if (IdLibrary.WithinLoggerLevel(logger, aLevel) == false) return "";
      
      // MINIMUM gives a single line with no trailing newline; every other depth gives the
      // multi-line report ending with the "End of" line.
      if (aDepth == LogDocDepth.MINIMUM)
      {
        sb.Append(aIndent + aHeader + " " + ToString()); 
      }
      else
      {
        sb.AppendLine(aIndent + aHeader + 
                      " GameAttributeComplexItem (" + aDepth + "):");
        sb.AppendLine(aIndent + "    mId=" + mId +
                        ", mArea='" + mArea + "'");
        sb.AppendLine(aIndent + "    mIsChosen=" + mIsChosen +
                        ", mHasAdvantage=" + mHasAdvantage +
                        ", mHasDisadvantage=" + mHasDisadvantage);
        sb.AppendLine();

        // Both a null list and a list with zero entries take this branch, so GetCount is never
        // called on null.
        if (mAttributes == null || mAttributes.GetCount() < 1)
        {
          sb.Append(aIndent + "    mAttributes is null or empty");
        }
        else
        {
          sb.AppendLine(aIndent + "    mAttributes (Count=" + mAttributes.GetCount() + "):");
          for (int i = 0; i < mAttributes.GetCount(); i++) 
          {
            string str;
            // Each attribute is logged one level shallower than this item: MAX stays MAX, FULL
            // becomes MODERATE, and MODERATE becomes MINIMUM. Any other depth that reaches here
            // prints "unknown" for every attribute.
            switch (aDepth) 
            {
              case LogDocDepth.MAX:
                str = mAttributes[i].LogitDetailToString(aLevel,
                                                         aIndent + "    ", 
                                                         "[" + i + "]:", 
                                                         aDepth);
                break;
              case LogDocDepth.FULL:
                str = mAttributes[i].LogitDetailToString(aLevel,
                                                         aIndent + "    ", 
                                                         "[" + i + "]:", 
                                                         LogDocDepth.MODERATE);
                break;
              case LogDocDepth.MODERATE:
                str = mAttributes[i].LogitDetailToString(aLevel,
                                                         aIndent + "    ", 
                                                         "[" + i + "]:", 
                                                         LogDocDepth.MINIMUM);
                break;
              default:
                str = "unknown";
                break;
            }
            sb.AppendLine(str);
          }
        }
        sb.AppendLine(aIndent + "    End of GameAttributeComplexItem");
      }
      return sb.ToString();
    }


    //---------
    // Read
    //      Write
    //             methods to/from file
    //---------

    //---------
    // turn the current contents into an xml string
    //---------
    public string ToXML()
    {
      try
      {
        // Serializes the whole object, including the attribute list, through the public
        // properties.
        XmlSerializer ser = new XmlSerializer(typeof(GameAttributeComplexItem));
        using (StringWriter textWriter = new Utf8StringWriter())
        {
          ser.Serialize(textWriter, this);
          return textWriter.ToString();
        }
      }
      catch (Exception ex)
      {
        logger.Error("ToXML: Exception '" + ex + "'");
        // The original exception is logged and then kept as the inner exception, so callers can
        // still see the cause.
        throw new Exception("ToXML", ex);
      }
    }
    
    //---------
    // read the object's contents from the xml string
    //---------
    public GameAttributeComplexItem FromXML(string xml)
    {
      // Returns a new object and leaves this one unchanged; a null or empty string returns null
      // without raising an exception.
      GameAttributeComplexItem rtn = null;
      if (xml != null && xml.Length > 0)
      {
        try 
        {
          XmlSerializer deserializer = new XmlSerializer(typeof(GameAttributeComplexItem));
          rtn = (GameAttributeComplexItem)deserializer.Deserialize(new StringReader(xml));
        }
        catch (Exception ex)
        {
          logger.Error("FromXML: Got exception '" + ex + "'");
          throw new Exception("FromXML", ex);
        }
      }
      return rtn;
    }
    
    //-------------------
    // write the contents to the specified file, return true if it could
    //-------------------
    public bool WriteFile(string fileName)
    {
      try
      {
        // The XML is produced before the file is opened, so a failure leaves the file as it was.
        string xml = this.ToXML();
        // StreamWriter with a path creates the file or overwrites an existing one.
        using (StreamWriter sw = new StreamWriter(fileName))
        {
          sw.Write(xml);
        }
      }
      catch (Exception ex)
      {
        // Failures are logged at Info level and reported only through the false return value.
        logger.Info("WriteFile: Got exception '" + ex + "'");
        return false;
      }
      return true;
    }
    
    //-------------------
    // read contents from the specified file. Return true if successful.
    //-------------------
    public bool ReadFile(string fileName)
    {
      try
      {
        StreamReader sr = new StreamReader(fileName);
        // The whole file is read as one string before parsing.
        string xml = sr.ReadToEnd();
        sr.Close();
        // FromXML returns a separate object that Set copies into this one. If parsing throws, or
        // an empty file makes FromXML return null and Set throw, this object keeps its earlier
        // contents and the method returns false.
        this.Set(FromXML(xml));
      }
      catch (Exception ex)
      {
        logger.Info("ReadFile: Got exception '" + ex + "'");
        return false;
      }
      return true;
    }
    
    //-------------------
    // test code
    //-------------------
    public static bool Tester()
    {
      // A relative path, so the test file is written to the current working directory.
      string fileName = "testGameAttributeComplex.xml";
      logger.Info("");
      logger.Info("Tester:1:");
      GameAttributeComplexItem readItem, sampleItem, copyItem;

      try
      {
        readItem = new GameAttributeComplexItem();
        // Sample 1 sets all three flags, which makes the flag values easy to spot in the log.
        sampleItem = BuildSample(1);
        copyItem = new GameAttributeComplexItem(sampleItem);
        // copyItem differs from sampleItem only in id, so the two log outputs can be compared.
        copyItem.IdValue = 2;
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
        // Logs the two items at opposite depths (MAX and MINIMUM) so both output formats appear in
        // one test run.
        sampleItem.Logit(NLog.LogLevel.Info, "",    "Tester: Logit without indent:", LogDocDepth.MAX);
        copyItem.Logit(NLog.LogLevel.Info, "   ", "Tester: Logit with indent:", LogDocDepth.MINIMUM);
      }
      catch (Exception ex)
      {
        logger.Error("Tester: Logit test got ex: " + ex);
        return false;
      }

      try
      {
        logger.Info("");
        // Writes and then reads the same file, a full round trip through XmlSerializer.
        if (sampleItem.WriteFile(fileName) == false)
		    {
		      logger.Info("Tester: WriteFile(" + fileName + ") failed, returning false");
		      return false;
		    }
        
        // readItem starts in the reset state, so after reading it should log the same contents that
        // sampleItem wrote.
        if (readItem.ReadFile(fileName) == false)
	      {
		      logger.Info("Tester: Read " + fileName + " failed, returning false");
		      return false;
	      }
        readItem.Logit(NLog.LogLevel.Info, "", "Tester: Read " + fileName + ":", LogDocDepth.MAX);
      }
      catch (Exception ex)
      {
        logger.Error("Tester: Read/Write test got ex: " + ex);
        return false;
      }
      logger.Info("Tester: tests completed successfully");
      return true;
    }
    
    //---------
    // create a sample item based on the requested value.
    //---------
    public static GameAttributeComplexItem BuildSample(int aValue)
    {
      // Sample numbers 1, 2 and 3 each give a fixed id, area and flags; any other number falls
      // through to the same defaults that Reset sets.
      logger.Info("BuildSample: aValue='" + aValue + "'");
      string area;
      GameAttributeList attributes;
      bool isChosen, hasAdvantage, hasDisadvantage;

      if (aValue == 1)
      {
        int id = 1;
        area = "aaa";
        // The sample list from GameAttributeList.BuildSample is wrapped in a new list here, and
        // the constructor's Set builds yet another one from it.
        attributes = new GameAttributeList(GameAttributeList.BuildSample(aValue));
        isChosen = true;
        hasAdvantage = true;
        hasDisadvantage = true;
        return new GameAttributeComplexItem(id, area, attributes,
                                            isChosen, hasAdvantage, hasDisadvantage);
      }
      
      if (aValue == 2)
      {
        int id = 2;
        area = "bbb";
        attributes = new GameAttributeList(GameAttributeList.BuildSample(aValue));
        isChosen = false;
        hasAdvantage = false;
        hasDisadvantage = false;
        return new GameAttributeComplexItem(id, area, attributes,
                                            isChosen, hasAdvantage, hasDisadvantage);
      }
      if (aValue == 3)
      {
        int id = 3;
        area = "ccc";
        attributes = new GameAttributeList(GameAttributeList.BuildSample(aValue));
        isChosen = false;
        hasAdvantage = false;
        hasDisadvantage = false;
        return new GameAttributeComplexItem(id, area, attributes,
                                            isChosen, hasAdvantage, hasDisadvantage);
      }
      
      return new GameAttributeComplexItem(-1, "unused", new GameAttributeList(), 
                                          false, false, false);
    }

    // just change IdValue...
    public bool UpdateSample()
    {
      logger.Info("UpdateSample:1: mId = 2");
      // Changes only the id, through the property; the area, attributes and flags stay as they
      // were.
      IdValue = 2;
      return true;
    }

    //-------------------
    // Get methods
    //-------------------
    public GameAttributeItem GetAttributeById(int aId)
    {
      // Lookup is delegated entirely to GameAttributeList.GetId, so what happens when the id is
      // missing depends on that method.
      return this.AttributesValue.GetId(aId);
    }
    
    //-------------------
    // utility method...
    //-------------------
    public void ClearChoices()
    {
      // Clears the complex's own choice and then each attribute's choice, so the whole group can
      // be chosen again.
      IsChosenValue = false;
      
      foreach (GameAttributeItem at in AttributesValue.TheListValue)
      {
        at.IsChosenValue = false;
      }
    }
    
    // put all the advantage, or the disadvantages, for this complex...
    public void AddAttributesOfType(List<GameAttributeItem> aUnalloc,
                                    bool aIsAdvantage)
    {
      // A complex that is already chosen contributes nothing to aUnalloc.
      if (IsChosenValue == true) return; // nothing can be done...
      
      //make sure this complex has some of those attributes....
      if ((aIsAdvantage==true && HasAdvantageValue==false) ||
          (aIsAdvantage==false && HasDisadvantageValue==false))
      {
        return;
      }
      //walk through the list of attributes, and add the ones to aUnalloc
      foreach (GameAttributeItem att in mAttributes)
      {
        // Adds each attribute whose IsAdvantageValue matches the request. There is no duplicate
        // check, so calling this twice with the same list adds the same attributes twice.
        if (att.IsAdvantageValue == aIsAdvantage)
        {
          aUnalloc.Add(att);
        }
      }
    }


  }//end of class GameAttributeComplexItem

}//namespace
