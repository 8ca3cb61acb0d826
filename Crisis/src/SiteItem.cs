/*
 * Holds one map site's identity, owner, type, facility size, hit points, AA level, screen position
 * and minimum bomber/fighter types, and builds the game's per-site decisions from them. The three
 * scoring methods return -1 to exclude a site and otherwise a priority made of fixed bonuses plus
 * a draw from Utility.rnd. Production maps the site type to a unit type and an amount from
 * GetProdAmt, then adds that stock to the caller's MilUnitList. Upgrade pricing runs through the
 * static GetUpgradeCostFromCurrent and UpTypeCost, which return negative sentinels instead of a
 * cost when no upgrade applies. Raid status is looked up by site id in the shared
 * Utility.Work.Raids, and XML persistence round-trips the public properties through XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Collections;		// ArrayList
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Drawing;

using NLog;

using Crisis;

namespace Crisis {
	/// <summary>
	/// Marked serializable, but the XML methods below use XmlSerializer, which needs the public
	/// parameterless constructor and writes the public read/write properties such as IdValue, X and
	/// ProdAmt rather than the private m-fields.
	/// </summary>
	[Serializable]
	public class SiteItem {
		public static String CLASS_NAME = typeof(SiteItem).ToString();
		/// <summary>
		/// A single static logger shared by every instance; LogitDetailToString checks its level
		/// before building any text.
		/// </summary>
		private static Logger logger = LogManager.GetCurrentClassLogger();

		#region members

		// Source data
		private String mFront;
		private int mRegionNum;
		private String mSector;
		private int mId;
		private Utility.Side mOwner;
		private SType mType;
		private String mName;
		private int mMaxHp;
		private int mHp;
		// Run-time data
		private int mHpAfterCombat;
		private FacSize mFacSize;
		private AirCombatTables.AaType mAALevel;
		private bool mIsUnbombable;
		// Map113Fac_for_Gui coordinates
		private int mX;
		private int mY;
		// Bomber and Fighter targeting parameters
		private MilUnitItem.UnitType mMinBomberType;
		private MilUnitItem.UnitType mMinFighterType;
		private MilUnitItem.UnitType mMinItalBomberType;
		private MilUnitItem.UnitType mMinItalFighterType;
		/// <summary>
		///  Dynamic variable for daily production
		/// </summary>
		public int ProdAmt {
			// Set by DoAirProduction and DoGroundProduction, copied by Set(SiteItem), and zeroed
			// by Reset; the full-element Set leaves it unchanged, so a site built with the long
			// constructor starts at 0.
			get; set;
		}
		public const int BASIC_ARMY_PROD = 4;
		/// <summary>
		/// NOT_AVAIL and CURRENT are negative sentinels returned by the upgrade-cost methods;
		/// UpTypeCost passes any negative base straight through, so callers must test for them
		/// before treating a result as a price.
		/// </summary>
		public const int NOT_AVAIL = -1;
		public const int CURRENT = -2;
		/// <summary>
		/// The step added per tier of type upgrade and the base for a size upgrade; BAS_SMLFACCOST
		/// is the base when a GENERAL site is turned into a factory.
		/// </summary>
		public const int BAS_UPTYPECOST = 10;
		public const int BAS_SMLFACCOST = 35;
		public const int BAS_LRGFACCOST = BAS_SMLFACCOST + 15;
		public enum FacSize { SML, MED, LRG }
		/// <summary>
		/// Enum values are numbered by declaration order. LARGE_FAC and MEDIUM_FAC come after NONE,
		/// so the earlier members keep their numbers.
		/// </summary>
		public enum SType {
			// The sequence of elements here must match the Java code else the DB & GUIs will get confused
			ARMY, AIRBAS, AIRINT, AIRADV, AIRJET, SPECIAL1, SPECIAL2, INVASION, UBOAT, GENERAL, PZBAS, PZINT, PZADV, PZMONSTER, NONE,
			// Size tiles of the upgrade dialog, turned into FacSize by SiteUpgradeForm
			LARGE_FAC, MEDIUM_FAC
		}
		public enum SiteButtonType { SITE, HAIR, FULL }

		#endregion members
		#region accessors

		public String FrontValue {
			get { return mFront; }
			set { mFront = value; }
		}
		public int RegionNumValue {
			get { return mRegionNum; }
			set { mRegionNum = value; }
		}
		public String SectorValue {
			get { return mSector; }
			set { mSector = value; }
		}
		public int IdValue {
			get { return mId; }
			set { mId = value; }
		}
		public Utility.Side OwnerValue {
			get { return mOwner; }
			set { mOwner = value; }
		}
		public SType TypeValue {
			get { return mType; }
			set { mType = value; }
		}
		public String NameValue {
			get { return mName; }
			set { mName = value; }
		}
		public int MaxHpValue {
			get { return mMaxHp; }
			set { mMaxHp = value; }
		}
		public int HpValue {
			get { return mHp; }
			set { mHp = value; }
		}

		/// <summary>
		/// The full-element Set starts this at the same value as HpValue. Reset puts it at -1, and
		/// Set(SiteItem) copies it.
		/// </summary>
		public int HpAfterCombatValue {
			get { return mHpAfterCombat; }
			set { mHpAfterCombat = value; }
		}
		public FacSize FacSizeValue {
			get { return mFacSize; }
			set { mFacSize = value; }
		}
		/// <summary>
		/// X and Y are the top-left corner of the site's box; FindSiteRect hit-tests mouse clicks
		/// against a fixed-size rectangle placed here.
		/// </summary>
		public int X {
			get { return mX; }
			set { mX = value; }
		}
		public int Y {
			get { return mY; }
			set { mY = value; }
		}
		public AirCombatTables.AaType AALevel {
			get { return mAALevel; }
			set { mAALevel = value; }
		}
		/// <summary>
		/// IsInRange compares against MinBomberType for ordinary raids and against
		/// MinItalBomberType when the raid type is ITALY; the fighter minimums are stored and
		/// logged here but not read by this class's scoring.
		/// </summary>
		public MilUnitItem.UnitType MinBomberType {
			get { return mMinBomberType; }
			set { mMinBomberType = value; }
		}

		public MilUnitItem.UnitType MinFighterType {
			get { return mMinFighterType; }
			set { mMinFighterType = value; }
		}
		public MilUnitItem.UnitType MinItalBomberType {
			get { return mMinItalBomberType; }
			set { mMinItalBomberType = value; }
		}
		public MilUnitItem.UnitType MinItalFighterType {
			get { return mMinItalFighterType; }
			set { mMinItalFighterType = value; }
		}
		public bool IsUnbombableValue {
			get { return mIsUnbombable; }
			set { mIsUnbombable = value; }
		}
		#endregion accessors
		#region constructors

		// Default ctor
		public SiteItem() {
			// XmlSerializer also calls this constructor, so any property missing from the XML
			// keeps the defaults from Reset.
			Reset();
		}
		// Copy ctor
		public SiteItem(SiteItem aItem) {
			// Copies every field including ProdAmt via Set(SiteItem); passing null makes Set throw
			// on the first field access.
			Set(aItem);
		}
		// Optimized full-elements ctor
		public SiteItem( // SiteItem
			String aFront,
			int aRegionNum,
			String aSector,
			int aId,
			Utility.Side aOwner,
			SType aType,
			String aName,
			int aMaxHp,
			int aHp,
			FacSize aLevel,
			int aX,
			int aY,
			AirCombatTables.AaType aAaLevel,
			MilUnitItem.UnitType aMinBomberType,
			MilUnitItem.UnitType aMinFighterType,
			MilUnitItem.UnitType aMinItalBomberType,
			MilUnitItem.UnitType aMinItalFighterType,
			bool aIsUnbombable
			) {
			// ProdAmt is not among the arguments, so it keeps the auto-property default of 0.
			Set(aFront, aRegionNum, aSector, aId, aOwner, aType, aName,
				aMaxHp, aHp, aLevel, aX, aY, aAaLevel, aMinBomberType, aMinFighterType,
				aMinItalBomberType, aMinItalFighterType, aIsUnbombable
				);
		}
		#endregion constructors
		#region methods

		/// <summary>
		/// Sets -1 on ids, region and hit points and empty strings on text, so an unfilled site can
		/// be told apart. With HpValue at -1, RaidScore and RepairScore exclude it and the
		/// production methods return without adding stock.
		/// </summary>
		public void Reset() {
			mFront = "";
			mRegionNum = -1;
			mSector = "";
			mId = -1;
			mOwner = Utility.Side.UNKNOWN;
			mType = SType.GENERAL;
			mName = "";
			mMaxHp = -1;
			mHp = -1;
			mHpAfterCombat = -1;
			mFacSize = FacSize.MED;
			mX = 0;
			mY = 0;
			mAALevel = AirCombatTables.AaType.NONE;
			mMinBomberType = MilUnitItem.UnitType.UNKNOWN;
			mMinFighterType = MilUnitItem.UnitType.UNKNOWN;
			mMinItalBomberType = MilUnitItem.UnitType.UNKNOWN;
			mMinItalFighterType = MilUnitItem.UnitType.UNKNOWN;
			mIsUnbombable = false;
			ProdAmt = 0;
		}
		// Full-element setter
		public void Set(	// SiteItem
			String aFront,
			int aRegionNum,
			String aSector,
			int aId,
			Utility.Side aOwner,
			SType aType,
			String aName,
			int aMaxHp,
			int aHp,
			FacSize aLevel,
			int aX,
			int aY,
			AirCombatTables.AaType aAALevel,
			MilUnitItem.UnitType aMinBomberType,
			MilUnitItem.UnitType aMinFighterType,
			MilUnitItem.UnitType aMinItalBomberType,
			MilUnitItem.UnitType aMinItalFighterType,
			bool aIsUnbombable
			) {
			mFront = aFront;
			mRegionNum = aRegionNum;
			mSector = aSector;
			mId = aId;
			mOwner = aOwner;
			mType = aType;
			mName = aName;
			mMaxHp = aMaxHp;
			mHp = aHp;
			// The post-combat HP starts equal to the current HP each time the full setter runs.
			mHpAfterCombat = aHp;
			mFacSize = aLevel;
			mX = aX;
			mY = aY;
			mAALevel = aAALevel;
			mMinBomberType = aMinBomberType;
			mMinFighterType = aMinFighterType;
			mMinItalBomberType = aMinItalBomberType;
			mMinItalFighterType = aMinItalFighterType;
			mIsUnbombable = aIsUnbombable;
		}
		/// <summary>
		/// Copies field by field into this instance rather than replacing the reference, which is
		/// how ReadFile loads data into an existing object.
		/// </summary>
		public void Set(SiteItem aFrom) {
			mFront = aFrom.mFront;
			mRegionNum = aFrom.mRegionNum;
			mSector = aFrom.mSector;
			mId = aFrom.mId;
			mOwner = aFrom.mOwner;
			mType = aFrom.mType;
			mName = aFrom.mName;
			mMaxHp = aFrom.mMaxHp;
			mHp = aFrom.mHp;
			mHpAfterCombat = aFrom.mHpAfterCombat;
			mFacSize = aFrom.mFacSize;
			mX = aFrom.mX;
			mY = aFrom.mY;
			mAALevel = aFrom.mAALevel;
			mMinBomberType = aFrom.MinBomberType;
			mMinFighterType = aFrom.MinFighterType;
			mMinItalBomberType = aFrom.MinItalBomberType;
			mMinItalFighterType = aFrom.MinItalFighterType;
			mIsUnbombable = aFrom.mIsUnbombable;
			ProdAmt = aFrom.ProdAmt;
		}
		/// <summary>
		/// Convert object to debug string (test for null first)
		/// </summary>
		public static String ToStringP(SiteItem aValue) {
			if (aValue == null) {
				return "null";
			}
			return aValue.ToString();
		}
		// Convert object to presentation string (i.e., 'implicit string cast()')
		public override String ToString() {
			return "mId=" + mId
				+ ", mOwner= " + mOwner
				+ ", mName= '" + mName + "', mType='" + mType + "'"
                + ", mLevel=" + mFacSize
				+ ", AALevel=" + mAALevel
				+ ", mHp=" + mHp
				;
		}
		public void Logit(LogLevel aLevel, String aIndent, String aHeader, IdLibrary.LogDocDepth aDepth) {
			logger.Log(aLevel, this.LogitDetailToString(aLevel, aIndent, aHeader, aDepth));
		}
		public String LogitDetailToString(LogLevel aLevel, String aIndent, String aHeader, IdLibrary.LogDocDepth aDepth) {
			// When the logger would drop this level, no string is built and "" is returned; Logit
			// then passes that empty string to the logger.
			if (!IdLibrary.WithinLoggerLevel(logger, aLevel)) {
				return "";
			}

			StringBuilder sb = new StringBuilder();
			// MINIMUM depth gives one line made from ToString; any other depth gives a multi-line
			// block that also shows max HP, the unbombable flag and the four minimum unit types.
			if (aDepth == IdLibrary.LogDocDepth.MINIMUM) {
				sb.Append(aIndent + aHeader + " " + this.ToString());
				return sb.ToString();
			}

			sb.AppendLine(aIndent + aHeader + " SiteItem (" + aDepth + "):");
			sb.AppendLine(aIndent + "    mId=" + mId);
			sb.AppendLine(aIndent + "    mOwner='" + mOwner.ToString() + "', Name='" + mName + "', Unbombable=" + mIsUnbombable.ToString());
			sb.AppendLine(aIndent + "    mType='" + mType + "', mMaxHp=" + mMaxHp + ", mHp=" + mHp + ", mLevel=" + mFacSize);
			sb.AppendLine(aIndent + "    mMinBomber='" + mMinBomberType + "', mMinFighter=" + mMinFighterType + ", mMinItalBomber=" + mMinItalBomberType
				+ ", mMinItalFighter=" + mMinItalFighterType);
			sb.AppendLine(aIndent + "    End of SiteItem");

			return sb.ToString();
		}
		/// <summary>
		/// The site name is used when it is non-empty, otherwise "Site #" plus the id; for example
		/// id 7 with an empty name outside Germany gives "Site #7 (Occupied Europe)".
		/// </summary>
		public String GetSiteLocation() {
			String rc = "Site #" + mId;
			if (NameValue != null && NameValue.Length > 0) {
				rc = NameValue;
			}
			return rc + " " + (IsInGermany() ? "(Germany)" : "(Occupied Europe)");
		}
		public String ToXML() {
			try {
				// Initialize the XmlSerializer.
				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(SiteItem));
				// The text is built in memory; any serializer failure is logged, then rethrown
				// wrapped in a new Exception whose message is "ToXML".
				using (System.IO.StringWriter tw = new IdLibrary.Utf8StringWriter()) {
					// Serialize this instance of the List class.
					ser.Serialize(tw, this);
					return tw.ToString();
				}
			} catch (Exception e) {
				logger.Error("ToXML: Exception '" + e + "'");
				throw new Exception("ToXML", e);
			}
		}
		/// <summary>
		/// Returns a new object and does not change this one; a null or empty string gives null
		/// with no exception.
		/// </summary>
		public SiteItem FromXML(String xml) {
			SiteItem rc = null;
			if (xml != null && xml.Length > 0) {
				try {
					var ser = new System.Xml.Serialization.XmlSerializer(typeof(SiteItem));
					XmlReaderSettings settings = new XmlReaderSettings();
					// A document that contains a DTD makes the reader throw; that exception is
					// logged and rethrown wrapped as "FromXML".
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings)) {
						rc = (SiteItem)ser.Deserialize(reader);
					}
				} catch (Exception e) {
					SiteItem.logger.Error("FromXML: Got exception '" + e + "'");
					throw new Exception("FromXML", e);
				}
			}
			return rc;
		}
		/// <summary>
		/// Overwrites the file with ToXML output. Any failure, including one rethrown by ToXML, is
		/// logged at Info level and reported only as a false return.
		/// </summary>
		public bool WriteFile(String fileName) {
			try {
				using (StreamWriter sw = new StreamWriter(fileName)) {
					sw.Write(ToXML());
				}
			} catch (Exception e) {
				SiteItem.logger.Info("WriteFile: Got exception '" + e + "'");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Reads the whole file and copies the parsed site into this instance. An empty file makes
		/// FromXML return null, Set(null) then throws, and the catch turns that into false.
		/// </summary>
		public bool ReadFile(String fileName) {
			try {
				using (StreamReader sr = new StreamReader(fileName)) {
					String rawXml = sr.ReadToEnd();
					this.Set(FromXML(rawXml));
				}
			} catch (Exception e) {
				SiteItem.logger.Info("ReadFile: Got exception '" + e + "'");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Runs three stages in order: constructors, logging, then a write/read round trip through
		/// testSite.xml in the working directory. It returns false at the first stage that fails
		/// and true only when all pass.
		/// </summary>
		public static bool Tester() {
			String testFile = "testSite.xml";

			logger.Info("");
			logger.Info("Tester:1:");

			SiteItem s1;
			SiteItem s2;
			SiteItem s3;
			try {
				// s1 starts at the Reset defaults so the later ReadFile visibly overwrites it. s3
				// is a copy of s2 whose id is then changed to 2.
				s1 = new SiteItem();
				s2 = SiteItem.BuildSample(1);
				s3 = new SiteItem(s2);
				s3.IdValue = 2;
			} catch (Exception e) {
				logger.Error("Tester: Constructor test got ex: " + e);
				return false;
			}

			try {
				logger.Info("Tester: ToStringP(fi2)=[" + ToStringP(s2) + "]");
				logger.Info("");
				s2.Logit(LogLevel.Info, "", "Tester: Logit without indent:", IdLibrary.LogDocDepth.MAX);
				s3.Logit(LogLevel.Info, "   ", "Tester: Logit with indent:", IdLibrary.LogDocDepth.MINIMUM);
			} catch (Exception e) {
				logger.Error("Tester: Logit test got ex: " + e);
				return false;
			}


			// Test read/write
			try {
				logger.Info("");
				// s2 is written and read back into s1, so the final log shows whether every
				// serialized property survived the round trip.
				if (!s2.WriteFile(testFile)) {
					logger.Info("Tester: WriteFile(" + testFile + ") failed, returning false");
					return false;
				}
				if (!s1.ReadFile(testFile)) {
					logger.Info("Tester: Read " + testFile + " failed, returning false");
					return false;
				}
				s1.Logit(LogLevel.Info, "", "Tester: Read " + testFile + ":", IdLibrary.LogDocDepth.MAX);
			} catch (Exception e) {
				logger.Error("Tester: Read/Write test got ex: " + e);
				return false;
			}

			logger.Info("Tester: tests completed successfully");
			return true;
		}

		/// <summary>
		/// Values 1, 2 and 3 give an AXIS AIRADV, a WESTALLY AIRINT and an EASTALLY AIRBAS site,
		/// each with id and HP equal to the value. Any other value gives a Reset default site. The
		/// Italian minimums reuse the ordinary bomber and fighter types.
		/// </summary>
		public static SiteItem BuildSample(int aValue) {
			logger.Info("BuildSample: aValue='" + aValue + "'");

			int id;
			Utility.Side owner;
			SType type;
			String name, front, sector;
			int maxHp, hp, regionNum;
			FacSize level = FacSize.MED;

			name = "name";
			front = "w";
			regionNum = 71;
			sector = "a";
			SiteItem rc;
			AirCombatTables.AaType aaLevel = AirCombatTables.AaType.LIGHT;
			MilUnitItem.UnitType minBomberType = MilUnitItem.UnitType.ADVBMB;
			MilUnitItem.UnitType minFighterType = MilUnitItem.UnitType.ADVFTR;
			bool isUnbombable = true;
			if (aValue == 1) {
				id = 1;
				owner = Utility.Side.AXIS;
				type = SType.AIRADV;
				maxHp = 1;
				hp = 1;
				rc = new SiteItem(front, regionNum, sector, id, owner, type, name, maxHp, hp, level, 0, 0, aaLevel, minBomberType, minFighterType, minBomberType, minFighterType, isUnbombable);
			} else if (aValue == 2) {
				id = 2;
				owner = Utility.Side.WESTALLY;
				type = SType.AIRINT;
				maxHp = 2;
				hp = 2;
				rc = new SiteItem(front, regionNum, sector, id, owner, type, name, maxHp, hp, level, 0, 0, aaLevel, minBomberType, minFighterType, minBomberType, minFighterType, isUnbombable);
			} else if (aValue == 3) {
				id = 3;
				owner = Utility.Side.EASTALLY;
				type = SType.AIRBAS;
				maxHp = 3;
				hp = 3;
				rc = new SiteItem(front, regionNum, sector, id, owner, type, name, maxHp, hp, level, 0, 0, aaLevel, minBomberType, minFighterType, minBomberType, minFighterType, isUnbombable);
			} else {
				rc = new SiteItem();
			}
			return rc;
		}
		public bool UpdateSample() {
			logger.Info("UpdateSample:1: mId = 2");

			mId = 2;
			return true;
		}
		// Calculate production for this target
		public int GetProdAmt() {
			// SPECIAL1 and SPECIAL2 give fixed amounts. Factories give more when large, ranked
			// basic above intermediate above the rest. For example a large AIRBAS makes 5, and a
			// small or medium AIRADV or AIRJET makes 2. Types that are not factories make 0.
			if (this.TypeValue == SType.SPECIAL1) {
				return 5;					// Synthetic Factory: 5 fuel
			} else if (this.TypeValue == SType.SPECIAL2) {
				return 10;		// Shipyard (non-industrial): create uboats
			} else if (IsAirFactory(TypeValue)) {
				// SML and MED share the smaller figures; only LRG raises output.
				if (mFacSize == FacSize.LRG) {
					if (TypeValue == SType.AIRBAS) {
						return 5;
					} else if (TypeValue == SType.AIRINT) {
						return 4;
					} else {
						return 3;
					}
				} else {		// Small/medium sites
					if (TypeValue == SType.AIRBAS) {
						return 3;
					} else if (TypeValue == SType.AIRINT) {
						return 3;
					} else {
						return 2;
					}
				}
			} else if (IsArmyFactory(TypeValue)) {
				if (mFacSize == FacSize.LRG) {
					if (TypeValue == SType.PZBAS) {
						return 5;
					} else if (TypeValue == SType.PZINT) {
						return 4;
					} else {
						return 3;
					}
				} else {		// Small/medium sites
					if (TypeValue == SType.PZBAS) {
						return 3;
					} else if (TypeValue == SType.PZINT) {
						return 3;
					} else {
						return 2;
					}
				}
			}
			return 0;
		}
		public int RaidScore(MilUnitList aUnitL, MilUnitItem.UnitType minBomberType, RaidItem.RaidType aRType) {
			// Each exclusion returns -1: a site already under raid, a site named Nordhausen or
			// with HP below 1, a site out of range, or one that is not a factory, special,
			// INVASION or UBOAT target. Range uses the Italian minimum when aRType is ITALY.
			if (this.IsBeingRaided()) {
				return -1;
			}

			// Filter out sites that don't exist
			if (NameValue == "Nordhausen" || HpValue < 1) {
				return -1;
			}

			// Exclude sites that are out—of—range
			if (!IsInRange(minBomberType, aRType == RaidItem.RaidType.ITALY)) {
				return -1;
			}

			// Exclude sites we shouldn't be targeting
			if (	!IsArmyFactory(TypeValue)
				&&	!IsAirFactory(TypeValue)
				&&	!IsSpecialTarget(TypeValue)
				&&	TypeValue != SType.INVASION
				&&	TypeValue != SType.UBOAT ) {
				return -1;
			}

			// If there's a low-fuel plane near this site we should strike it
			bool hasFuelTarget = aUnitL.LowFuelTypes(IdValue, aRType).Count > 0;
			// The score is 3 plus a random draw, minus 3 when aUnitL reports a low-fuel unit type
			// for this site. For example a draw of 5 with a low-fuel unit gives 5, and an AIRJET
			// site then adds 2 for 7.
			int rc = 3 + Utility.rnd.Next(12) - (hasFuelTarget ? 3 : 0);

			// Jets under assault are more important
			if (	TypeValue == SType.AIRJET
				||	TypeValue == SType.AIRADV) {
				rc += 2;
			}
			return rc;
		}
		/// <summary>
		/// Returns -1 for a site at or above full HP or with HP below 1, so only damaged but
		/// standing sites compete.
		/// </summary>
		public int RepairScore() {
			// Exclude healthy site
			if (MaxHpValue <= HpValue || HpValue < 1) {
				return -1;
			}

			// Score based on relative hp
			int rc = (MaxHpValue - HpValue) * 10;
			// The gap term is capped at 4; a gap of 1 HP already gives 10, which the cap cuts to
			// 4. With max 5 and HP 3, the score is 4, plus 20 for HP below 4, plus 20 for a
			// factory, then plus the random draw, so 44 plus the draw.
			if (rc > 4) {
				rc = 4;
			}

			// Score based on overall damage
			if (HpValue < 4) {
				rc += 20;
			}

			// Score based on type
			if (IsAirFactory(this.TypeValue) || IsArmyFactory(this.TypeValue)) {
				rc += 20;
			}

			rc += Utility.rnd.Next(7);
			return rc;
		}
		/// <summary>
		/// Returns -1 at HEAVY, since IncrementAA cannot raise it further, and for the site named
		/// Nordhausen.
		/// </summary>
		public int AaScore() {
			// Exclude sites that we can't improve
			if (AALevel == AirCombatTables.AaType.HEAVY) {
				return -1;
			}
			if (NameValue == "Nordhausen") {
				return -1;
			}

			// Score based on existing AA level
			int rc;
			// Lower AA starts higher: NONE 30, LIGHT 20, MEDIUM 10. Any other AaType value returns
			// -1.
			switch (AALevel) {
			case AirCombatTables.AaType.MEDIUM:
				rc = 10;
				break;
			case AirCombatTables.AaType.LIGHT:
				rc = 20;
				break;
			case AirCombatTables.AaType.NONE:
				rc = 30;
				break;
			default:
				return -1;
			}

			// AA under attack
			if (IsAirFactory(TypeValue) || IsArmyFactory(TypeValue)) {
				rc += 25;
			}
			if (	this.TypeValue == SType.AIRADV
				||	this.TypeValue == SType.AIRJET) {
				rc += 5;
			}
			// Together, for example NONE AA at an AIRJET factory under raid gives 30+25+5+30 = 90
			// before the random draw.
			if (this.IsBeingRaided()) {
				rc += 30;
			}

			rc += Utility.rnd.Next(7);
			return rc;
		}
		/// <summary>
		/// Looks the id up in the shared Utility.Work.Fronts and returns whatever GetSiteById
		/// gives.
		/// </summary>
		public static SiteItem GetSiteFromId(int aSiteId) {
			return Utility.Work.Fronts.GetSiteById(aSiteId);
		}
		// Give back description line for drop-down box at screen bottom
		public static String GetDescLine(SType sType) {
			// SPECIAL1 and SPECIAL2 share one label here, while GetShortDescLine tells them apart
			// as "Small" and "Large".
			switch (sType) {
							case SType.AIRADV:
					return "Advanced Aircraft";
				case SType.AIRBAS:
					return "Basic Aircraft";
				case SType.AIRINT:
					return "Intermed Aircraft";
				case SType.AIRJET:
					return "Jet Aircraft";
				case SType.PZADV:
					return "Advanced Panzer";
				case SType.PZBAS:
					return "Basic Panzer";
				case SType.PZINT:
					return "Intermed Panzer";
				case SType.PZMONSTER:
					return "Monster Panzer";
				case SType.ARMY:
					return "Army Factory";
				case SType.INVASION:
					return "Invasion Target";
				case SType.UBOAT:
					return "U-Boat Target";
				case SType.SPECIAL1:
				case SType.SPECIAL2:
					return "Special Target";
				case SType.GENERAL:
					return "City";
				default:
					return "Unknown";
			}
		}
		/// <summary>
		/// Return a concise description line for main screen site popup
		/// </summary>
		public static String GetShortDescLine(SType sType) {
			switch (sType) {
				case SType.AIRADV:
					return "Advanced";
				case SType.AIRBAS:
					return "Basic";
				case SType.AIRINT:
					return "Intermed";
				case SType.AIRJET:
					return "Jet";
				case SType.PZADV:
					return "Advanced";
				case SType.PZBAS:
					return "Basic";
				case SType.PZINT:
					return "Intermed";
				case SType.PZMONSTER:
					return "Monster";
				case SType.ARMY:
					return "Army Factory";
				case SType.INVASION:
					return "Invasion Target";
				case SType.UBOAT:
					return "U-Boat Target";
				case SType.SPECIAL1:
					return "Small";
				case SType.SPECIAL2:
					return "Large";
				case SType.GENERAL:
					return "City";
				default:
					return "Unknown";
			}
		}
		public static SiteItem FindSiteRect(SiteList aSiteL, int mouseX, int mouseY) {
			foreach (SiteItem site in aSiteL) {
				// Returns the first site in list order whose box holds the point, so overlapping
				// boxes resolve to the earlier site. Rectangle.Contains includes the left and top
				// edges but not the right and bottom ones.
				Rectangle rect = new Rectangle(site.X, site.Y, Utility.NORMAL_BOX_WIDTH, Utility.NORMAL_BOX_HEIGHT);
				if (rect.Contains(mouseX, mouseY)) {
					return site;
				}
			}
			return null;
		}
		/// <summary>
		/// Same as VB version
		/// </summary>
		public void DoAirProduction(MilUnitList gerAirUnits, List<ResultLine> mesgs) {
			// Sanity checks
			if (mHp < 1) {
				return;
			}

			// Come up with production 
			if (IsAirFactory(mType)) {
				// Only the four air factory types reach this switch. Each maps to the matching
				// fighter type; the amount comes from GetProdAmt and is also kept in ProdAmt.
				MilUnitItem.UnitType tType;
				switch (this.mType) {
					case SType.AIRJET:
						tType = MilUnitItem.UnitType.JETFTR;
						break;
					case SType.AIRADV:
						tType = MilUnitItem.UnitType.ADVFTR;
						break;
					case SType.AIRINT:
						tType = MilUnitItem.UnitType.INTFTR;
						break;
					case SType.AIRBAS:
					default:
						tType = MilUnitItem.UnitType.BASFTR;
						break;
				}
				// A site with HP below 1, or one that is not an air factory, leaves ProdAmt at its
				// previous value and adds nothing.
				ProdAmt = GetProdAmt();
				gerAirUnits.AddToStock(new MilUnitItem(tType, ProdAmt));
				return;
			}
		}
		/// <summary>
		/// Same as VB version
		/// </summary>
		public void DoGroundProduction(MilUnitList gerGroundUnits, List<ResultLine> mesgs) {
			// Sanity checks
			if (mHp < 1) {
				// Sites with HP below 1 produce nothing. Only the four panzer types pass
				// IsArmyFactory, so an ARMY site adds no stock here.
				return;
			}

			// Come up with production 

			if (IsArmyFactory(mType)) {         // Army types have common production (as of 3/2013)
				MilUnitItem.UnitType tType;
				switch (mType) {
					case SType.ARMY:
						tType = MilUnitItem.UnitType.INTTANK;
						break;
					case SType.PZMONSTER:
						tType = MilUnitItem.UnitType.MONSTERTANK;
						break;
					case SType.PZADV:
						tType = MilUnitItem.UnitType.ADVTANK;
						break;
					case SType.PZINT:
						tType = MilUnitItem.UnitType.INTTANK;
						break;
					case SType.PZBAS:
						tType = MilUnitItem.UnitType.BASTANK;
						break;
					default:
						tType = MilUnitItem.UnitType.MONSTERTANK;
						break;
				}
				ProdAmt = GetProdAmt();
				gerGroundUnits.AddToStock(new MilUnitItem(tType, ProdAmt));
				return;		// ('Else leave values at default)
			}
			return;
		}
		/// <summary>
		/// A pure mapping with no side effects. It mirrors the production switches and adds INFL
		/// for special targets and AA for every type not listed.
		/// </summary>
		public MilUnitItem.UnitType GetProductionType() {
			MilUnitItem.UnitType rc;
			switch (mType) {
				case SType.AIRJET:
					rc = MilUnitItem.UnitType.JETFTR;
					break;
				case SType.AIRADV:
					rc = MilUnitItem.UnitType.ADVFTR;
					break;
				case SType.AIRINT:
					rc = MilUnitItem.UnitType.INTFTR;
					break;
				case SType.AIRBAS:
					rc = MilUnitItem.UnitType.BASFTR;
					break;
				case SType.ARMY:
					rc = MilUnitItem.UnitType.INTTANK;
					break;
				case SType.PZMONSTER:
					rc = MilUnitItem.UnitType.MONSTERTANK;
					break;
				case SType.PZADV:
					rc = MilUnitItem.UnitType.ADVTANK;
					break;
				case SType.PZINT:
					rc = MilUnitItem.UnitType.INTTANK;
					break;
				case SType.PZBAS:
					rc = MilUnitItem.UnitType.BASTANK;
					break;
				case SType.SPECIAL1:
				case SType.SPECIAL2:
					rc = MilUnitItem.UnitType.INFL;
					break;
				default:
					rc = MilUnitItem.UnitType.AA;
					break;
			}
			return rc;
		}
		/// <summary>
		/// Always 4 units for the four panzer types, independent of size and of GetProdAmt. Every
		/// other type, ARMY included, returns null, so callers must check for it.
		/// </summary>
		public MilUnitItem GetArmyProduction() {
			switch (mType) {
				case SType.PZMONSTER:
					return new MilUnitItem(MilUnitItem.UnitType.MONSTERTANK, 4);
				case SType.PZADV:
					return new MilUnitItem(MilUnitItem.UnitType.ADVTANK, 4);
				case SType.PZINT:
					return new MilUnitItem(MilUnitItem.UnitType.INTTANK, 4);
				case SType.PZBAS:
					return new MilUnitItem(MilUnitItem.UnitType.BASTANK, 4);
				default:
					return null;
			}
		}
		/// <summary>
		/// The same set that RaidScore accepts as targets.
		/// </summary>
		public static bool IsTarget(SType aType) {
			return IsAirFactory(aType) || IsArmyFactory(aType) || aType == SType.INVASION || aType == SType.UBOAT || IsSpecialTarget(aType);
		}
		/// <summary>
		/// Is an industry site
		/// </summary>
		public bool IsIndustrialTarget() {
			return IsIndustrialTarget(mType);
		}
		// Enables us to hide the typeValue
		public bool IsFactory() {
			return
				(	IsAirFactory(mType)
				|| IsArmyFactory(mType)
				);
		}
		/// <summary>
		/// Is an industry site
		/// </summary>
		public static bool IsIndustrialTarget(SType aType) {
			return IsAirFactory(aType) || IsArmyFactory(aType) || IsSpecialTarget(aType);
		}
		public bool IsLargeTarget() {
			return IsLargeTarget(mFacSize);
		}
		public static bool IsLargeTarget(FacSize aFacSize) {
			return aFacSize == FacSize.LRG;
		}
		public static bool IsAirFactory(SType aType) {
			return aType == SType.AIRJET || aType == SType.AIRADV || aType == SType.AIRINT || aType == SType.AIRBAS;
		}
		public bool IsArmyFactory() {
			return IsArmyFactory(mType);
		}
		public static bool IsArmyFactory(SType aType) {
			return aType == SType.PZMONSTER || aType == SType.PZADV || aType == SType.PZINT || aType == SType.PZBAS;
		}
		public bool IsSpecialTarget() {
			return IsSpecialTarget(mType);
		}
		public static bool IsSpecialTarget(SType aType) {
			return aType == SType.SPECIAL1 || aType == SType.SPECIAL2;
		}
		public bool IsInterceptedRaid() {
			RaidItem raid = Utility.Work.Raids.GetTargetSiteId(IdValue);
			if (raid == null) {
				return false;
			}
			return raid.AxisPlanesValue.GetTotalCount() > 0;
		}
		public bool IsBeingRaided() {
			return Utility.Work.Raids.GetTargetSiteId(IdValue) != null;
		}
		public RaidItem GetIncomingRaid() {
			return Utility.Work.Raids.GetTargetSiteId(IdValue);
		}
		/// <summary>
		/// Clamps only at MaxHp; a negative amount can take HP below zero, and HP below 1 then
		/// blocks production and repair scoring.
		/// </summary>
		public void IncrementHp(int aAmount) {
			mHp += aAmount;
			if (mHp > mMaxHp) {
				mHp = mMaxHp;
			}
		}
		/**
		 * Decrement defensive strength after an air battle.
		 */
		public void DecrementAA() {
			// Steps down one level; NONE matches no case and stays NONE.
			switch(mAALevel) {
			case AirCombatTables.AaType.HEAVY:
				mAALevel = AirCombatTables.AaType.MEDIUM;
				break;
			case AirCombatTables.AaType.MEDIUM:
				mAALevel = AirCombatTables.AaType.LIGHT;
				break;
			case AirCombatTables.AaType.LIGHT:
				mAALevel = AirCombatTables.AaType.NONE;
				break;
			}
		}
		/// <summary>
		/// The site is in range when MilUnitItem.AirLtEqual holds between the site's stored minimum
		/// and the offered bomber type, with the Italian minimum used for Italian raids.
		/// </summary>
		public bool IsInRange(MilUnitItem.UnitType aMinBomber, bool aUseItalianRange) {
			if (aUseItalianRange) {
				return MilUnitItem.AirLtEqual(mMinItalBomberType, aMinBomber);
			}
			return MilUnitItem.AirLtEqual(mMinBomberType, aMinBomber);
		}
		public void IncrementAA() {
			// Steps up one level; HEAVY matches no case and stays HEAVY.
			switch (mAALevel) {
				case AirCombatTables.AaType.NONE:
					mAALevel = AirCombatTables.AaType.LIGHT;
					break;
				case AirCombatTables.AaType.LIGHT:
					mAALevel = AirCombatTables.AaType.MEDIUM;
					break;
				case AirCombatTables.AaType.MEDIUM:
					mAALevel = AirCombatTables.AaType.HEAVY;
					break;
			}
		}
		/// <summary>
		/// Orders tiers only within one family: air BAS&lt;INT&lt;ADV&lt;JET, panzer
		/// BAS&lt;INT&lt;ADV&lt;MONSTER, and GENERAL&lt;SPECIAL1&lt;SPECIAL2. Pairs from different
		/// families, or an equal pair, give false.
		/// </summary>
		public static bool IsTypeLessThan(SType aFirst, SType aSecond) {
			switch (aSecond) {
				case SType.AIRJET:
					return aFirst == SType.AIRBAS || aFirst == SType.AIRINT || aFirst == SType.AIRADV;
				case SType.AIRADV:
					return aFirst == SType.AIRBAS || aFirst == SType.AIRINT;
				case SType.AIRINT:
					return aFirst == SType.AIRBAS;
				case SType.PZMONSTER:
					return aFirst == SType.PZBAS || aFirst == SType.PZINT || aFirst == SType.PZADV;
				case SType.PZADV:
					return aFirst == SType.PZBAS || aFirst == SType.PZINT;
				case SType.PZINT:
					return aFirst == SType.PZBAS;
				case SType.SPECIAL2:
					return aFirst == SType.GENERAL || aFirst == SType.SPECIAL1;
				case SType.SPECIAL1:
					return aFirst == SType.GENERAL;
				default:
					return false;
			}
		}
		/// <summary>
		/// Basic factories, GENERAL and NONE can always upgrade. Intermediate and advanced types
		/// need research of a higher tier in their own family. Every other type, specials and ARMY
		/// included, returns false.
		/// </summary>
		public bool CanUpgrade() {
			switch (mType) {
				case SType.AIRBAS:
					return true;
				case SType.AIRINT:
					return ResearchItem.IsResearched("Advanced Prop Fighters") || ResearchItem.IsResearched("Jet Fighters");
				case SType.AIRADV:
					return ResearchItem.IsResearched("Jet Fighters");
				case SType.PZBAS:
					return true;
				case SType.PZINT:
					return ResearchItem.IsResearched("Advanced Panzers") || ResearchItem.IsResearched("Monster Panzers");
				case SType.PZADV:
					return ResearchItem.IsResearched("Monster Panzers");
				case SType.GENERAL:
					return true;
				case SType.NONE:
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// Return upgrade cost, CURRENT or NOT_AVAIL
		/// </summary>
		public int GetUpgradeCostFromCurrent(SType aToType, FacSize aToSize) {
			// Prices a move from this site's current type and size.
			return GetUpgradeCostFromCurrent(this.mType, this.mFacSize, aToType, aToSize);
		}
		/// <summary>
		/// Return upgrade cost, CURRENT or NOT_AVAIL
		/// </summary>
		public static int GetUpgradeCostFromCurrent(SType aFromType, FacSize aFromSize, SType aToType, FacSize aToSize) {
			// Same type means only a size change: SML to MED costs 10, SML to LRG costs 30, and
			// MED to LRG costs 20. Any shrink returns NOT_AVAIL, and the same size returns
			// CURRENT.
			if (aToType == aFromType) {
				switch (aFromSize) {
					case FacSize.SML:
						if (aToSize == FacSize.SML) {
							return CURRENT;
						}
						if (aToSize == FacSize.MED) {
							return BAS_UPTYPECOST;
						}
						if (aToSize == FacSize.LRG) {
							return BAS_UPTYPECOST + 20;
						}
						return NOT_AVAIL;
					case FacSize.MED:
						if (aToSize == FacSize.SML) {
							return NOT_AVAIL;
						}
						if (aToSize == FacSize.MED) {
							return CURRENT;
						}
						if (aToSize == FacSize.LRG) {
							return BAS_UPTYPECOST + 10;
						}
						return NOT_AVAIL;
					case FacSize.LRG:
						if (aToSize == FacSize.SML) {
							return NOT_AVAIL;
						}
						if (aToSize == FacSize.MED) {
							return NOT_AVAIL;
						}
						if (aToSize == FacSize.LRG) {
							return CURRENT;
						}
						return NOT_AVAIL;
					default:
						return NOT_AVAIL;
				}
			}
			// A type change is allowed only when the target type is researched. The price is then
			// a base plus a tier step, plus 15 more when the target size is LRG.
			if (!ResearchItem.IsResearched(aToType)) {
				return NOT_AVAIL;
			}
			// Only upward moves within the same family are priced. A change from AIRBAS to AIRJET
			// at LRG costs 10 + 20 + 15 = 45, and from AIRINT to AIRADV at MED costs 10 + 10 = 20.
			switch (aFromType) {
				case SType.AIRBAS:
					if (aToType == SType.AIRBAS) {
						return UpTypeCost(0, CURRENT, aToSize);
					}
					if (aToType == SType.AIRINT) {
						return UpTypeCost(BAS_UPTYPECOST, BAS_UPTYPECOST, aToSize);
					}
					if (aToType == SType.AIRADV) {
						return UpTypeCost(BAS_UPTYPECOST + 10, BAS_UPTYPECOST, aToSize);
					}
					if (aToType == SType.AIRJET) {
						return UpTypeCost(BAS_UPTYPECOST + 20, BAS_UPTYPECOST, aToSize);
					}
					return NOT_AVAIL;
				case SType.AIRINT:
					if (aToType == SType.AIRINT) {
						return UpTypeCost(0, CURRENT, aToSize);
					}
					if (aToType == SType.AIRADV) {
						return UpTypeCost(BAS_UPTYPECOST, BAS_UPTYPECOST, aToSize);
					}
					if (aToType == SType.AIRJET) {
						return UpTypeCost(BAS_UPTYPECOST + 10, BAS_UPTYPECOST, aToSize);
					}
					return NOT_AVAIL;
				case SType.AIRADV:
					if (aToType == SType.AIRADV) {
						return UpTypeCost(0, CURRENT, aToSize);
					}
					if (aToType == SType.AIRJET) {
						return UpTypeCost(BAS_UPTYPECOST, BAS_UPTYPECOST, aToSize);
					}
					return NOT_AVAIL;
				case SType.AIRJET:
					if (aToType == SType.AIRJET) {
						return UpTypeCost(0, CURRENT, aToSize);
					}
					return NOT_AVAIL;
				case SType.PZBAS:
					if (aToType == SType.PZBAS) {
						return UpTypeCost(0, CURRENT, aToSize);
					}
					if (aToType == SType.PZINT) {
						return UpTypeCost(BAS_UPTYPECOST, BAS_UPTYPECOST, aToSize);
					}
					if (aToType == SType.PZADV) {
						return UpTypeCost(BAS_UPTYPECOST + 10, BAS_UPTYPECOST, aToSize);
					}
					if (aToType == SType.PZMONSTER) {
						return UpTypeCost(BAS_UPTYPECOST + 20, BAS_UPTYPECOST, aToSize);
					}
					return NOT_AVAIL;
				case SType.PZINT:
					if (aToType == SType.PZINT) {
						return UpTypeCost(0, CURRENT, aToSize);
					}
					if (aToType == SType.PZADV) {
						return UpTypeCost(BAS_UPTYPECOST, BAS_UPTYPECOST, aToSize);
					}
					if (aToType == SType.PZMONSTER) {
						return UpTypeCost(BAS_UPTYPECOST + 10, BAS_UPTYPECOST, aToSize);
					}
					return NOT_AVAIL;
				case SType.PZADV:
					if (aToType == SType.PZADV) {
						return UpTypeCost(0, CURRENT, aToSize);
					}
					if (aToType == SType.PZMONSTER) {
						return UpTypeCost(BAS_UPTYPECOST, BAS_UPTYPECOST, aToSize);
					}
					return NOT_AVAIL;
				case SType.PZMONSTER:
					if (aToType == SType.PZMONSTER) {
						return UpTypeCost(0, CURRENT, aToSize);
					}
					return NOT_AVAIL;
				// A GENERAL site can become any air or panzer factory on the 35 base: GENERAL to
				// PZINT at MED costs 35 + 10 = 45, and at LRG 60.
				case SType.GENERAL:
					if (aToType == SType.PZBAS) {
						return UpTypeCost(0, BAS_SMLFACCOST, aToSize);
					}
					if (aToType == SType.PZINT) {
						return UpTypeCost(BAS_UPTYPECOST, BAS_SMLFACCOST, aToSize);
					}
					if (aToType == SType.PZADV) {
						return UpTypeCost(BAS_UPTYPECOST + 10, BAS_SMLFACCOST, aToSize);
					}
					if (aToType == SType.PZMONSTER) {
						return UpTypeCost(BAS_UPTYPECOST + 20, BAS_SMLFACCOST, aToSize);
					}
					if (aToType == SType.AIRBAS) {
						return UpTypeCost(0, BAS_SMLFACCOST, aToSize);
					}
					if (aToType == SType.AIRINT) {
						return UpTypeCost(BAS_UPTYPECOST, BAS_SMLFACCOST, aToSize);
					}
					if (aToType == SType.AIRADV) {
						return UpTypeCost(BAS_UPTYPECOST + 10, BAS_SMLFACCOST, aToSize);
					}
					if (aToType == SType.AIRJET) {
						return UpTypeCost(BAS_UPTYPECOST + 20, BAS_SMLFACCOST, aToSize);
					}
					return NOT_AVAIL;
				default:
					return NOT_AVAIL;
			}
		}
		/// <summary>
		/// Negative bases such as CURRENT are returned unchanged. Otherwise the result is base plus
		/// the added cost plus the large bonus; for example base 10 with added 20 at LRG gives 45.
		/// </summary>
		private static int UpTypeCost(int aAddCost, int aBaseCost, FacSize facSizeValue) {
			if (aBaseCost < 0) {		// Doesn't make sense to add large bonus for these
				return aBaseCost;
			}
			int largeBonus = facSizeValue == FacSize.LRG ? 15 : 0;
			return aBaseCost + aAddCost + largeBonus;
		}
		/// <summary>
		/// Decided by region number alone through RegionItem; GetSiteLocation turns the answer into
		/// its "(Germany)" or "(Occupied Europe)" suffix.
		/// </summary>
		public bool IsInGermany() {
			return RegionItem.IsInGermany(mRegionNum);
		}
		#endregion methods
	}
}
