using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using NLog;
namespace Crisis
{
	/// <summary>
	/// Saved as XML through the public read/write properties. Lists marked XmlIgnore and the four
	/// tank counts are not written, so after a load they come back as empty lists and zeros.
	/// </summary>
	[Serializable]
	public class FlankItem
	{
		public static string CLASS_NAME = typeof( FlankItem ).ToString();
		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
		public enum FlankSize
	    {
        	NONE = 0, SMALL, MEDIUM, LARGE, FULL
    	}

		private int mFlankId;
		private int mTargetSiteId;
		private FlankSize mFlankSize;

		public int FlankIdValue
		{
			get { return mFlankId; }
			set { mFlankId = value; }
		}

		public int TargetSiteIdValue
		{
			get { return mTargetSiteId; }
			set { mTargetSiteId = value; }
		}

		public FlankSize FlankSizeValue
		{
			get { return mFlankSize; }
			set { mFlankSize = value; }
		}

		// Gets or sets the Flank's name.
		public string FlankName { get; set; }

		private MilUnitList mAlliedAlive;

		public MilUnitList AlliedAliveValue
		{
			get { return mAlliedAlive; }
			set { mAlliedAlive = value; }
		}

		[XmlIgnore] public MilUnitList AlliedDeadValue { get; set; }
		[XmlIgnore] public MilUnitList AlliedRetreatingValue { get; set; }
		[XmlIgnore] public MilUnitList AlliedDeadPile { get; set; }
		[XmlIgnore] public MilUnitList AlliedRetreatPile { get; set; }
		private MilUnitList mAxisAlive;

		public MilUnitList AxisAliveValue
		{
			get { return mAxisAlive; }
			set { mAxisAlive = value; }
		}

		public MilUnitList AxisDeadPile { get; set; }
		[XmlIgnore] public MilUnitList AxisDeadValue { get; set; }
		[XmlIgnore] public MilUnitList AxisRetreatingValue { get; set; }
		[XmlIgnore] public int AxisBasCnt { get; set; }
		[XmlIgnore] public int AxisIntCnt { get; set; }
		[XmlIgnore] public int AxisAdvCnt { get; set; }
		[XmlIgnore] public int AxisMonsterCnt { get; set; }
		public int BombDamage { get; set; }

		/// <summary>
		/// XmlSerializer needs this public parameterless constructor. FromXML builds each object
		/// through it, so every XmlIgnore list starts out empty rather than null.
		/// </summary>
		public FlankItem()
		{
			Reset();
		}

		public FlankItem( int aFlankId, int aTargetSiteId, FlankSize aFlankSize, string aFlankName,
		                  MilUnitList aAlliedPlanes, MilUnitList aAxisPlanes )
		{
			Set( aFlankId, aTargetSiteId, aFlankSize, aFlankName, aAlliedPlanes, aAxisPlanes );
			LoadCountsFromTanks();
		}

		public FlankItem( FlankItem aItem )
		{
			Set( aItem );
		}

		// Resets this object to empty/default values.
		public void Reset()
		{
			mFlankId = -1;
			mTargetSiteId = -1;
			mFlankSize = FlankSize.SMALL;
			FlankName = "";

			mAlliedAlive = new MilUnitList();
			AlliedDeadValue = new MilUnitList();
			AlliedRetreatingValue = new MilUnitList();
			AlliedDeadPile = new MilUnitList();
			AlliedRetreatPile = new MilUnitList();
			mAxisAlive = new MilUnitList();
			AxisDeadValue = new MilUnitList();
			AxisDeadPile = new MilUnitList();
			AxisRetreatingValue = new MilUnitList();
			BombDamage = 0;
			AxisBasCnt = 0;
			AxisIntCnt = 0;
			AxisAdvCnt = 0;
			AxisMonsterCnt = 0;
		}

		// Sets this object from the given parameters.
		// Parameters:
		//   aFlankId      : is the Flank's identifier.
		//   aTargetSiteId : is the target site's identifier.
		//   aFlankSize    : is the Flank's size.
		//   aFlankName    : is the Flank's name.
		//   aAlliedAlive  : is copied into the allied alive list.
		//   aAxisAlive    : is copied into the axis alive list.
		//   aBombDamage   : is the bomb damage.
		public void Set( int aFlankId, int aTargetSiteId, FlankSize aFlankSize, string aFlankName, 
		                 MilUnitList aAlliedAlive, MilUnitList aAxisAlive,
		                 int aBombDamage = 0)
		{
			mFlankId = aFlankId;
			mTargetSiteId = aTargetSiteId;
			mFlankSize = aFlankSize;
			FlankName = aFlankName;

			mAlliedAlive = new MilUnitList( aAlliedAlive );
			AlliedDeadValue = new MilUnitList();
			AlliedRetreatingValue = new MilUnitList();
			AlliedDeadPile = new MilUnitList();
			AlliedRetreatPile = new MilUnitList();

			mAxisAlive = new MilUnitList( aAxisAlive );
			AxisDeadValue = new MilUnitList();
			AxisDeadPile = new MilUnitList();
			AxisRetreatingValue = new MilUnitList();
			BombDamage = aBombDamage;

			AxisBasCnt = 0;
			AxisIntCnt = 0;
			AxisAdvCnt = 0;
			AxisMonsterCnt = 0;
		}

		// Sets this object from the given parameters.
		// Parameters:
		//   aFrom  : another FlankItem to copy.
		public void Set( FlankItem aFrom )
		{
			mFlankId = aFrom.mFlankId;
			mTargetSiteId = aFrom.mTargetSiteId;
			mFlankSize = aFrom.mFlankSize;
			FlankName = aFrom.FlankName;

			mAlliedAlive = new MilUnitList( aFrom.mAlliedAlive );
			AlliedDeadValue = new MilUnitList( aFrom.AlliedDeadValue );
			AlliedRetreatingValue = new MilUnitList( aFrom.AlliedRetreatingValue );
			AlliedDeadPile = new MilUnitList( aFrom.AlliedDeadPile );
			AlliedRetreatPile = new MilUnitList( aFrom.AlliedRetreatPile );

			mAxisAlive = new MilUnitList( aFrom.mAxisAlive );
			AxisDeadValue = new MilUnitList( aFrom.AxisDeadValue );
			AxisDeadPile = new MilUnitList( aFrom.AxisDeadPile );
			AxisRetreatingValue = new MilUnitList( aFrom.AxisRetreatingValue );
			BombDamage = aFrom.BombDamage;
			AxisBasCnt = aFrom.AxisBasCnt;
			AxisIntCnt = aFrom.AxisIntCnt;
			AxisAdvCnt = aFrom.AxisAdvCnt;
			AxisMonsterCnt = aFrom.AxisMonsterCnt;
		}

		public static string ToStringP( FlankItem aValue )
		{
			if ( aValue == null )
			{
				return "null";
			}

			return aValue.ToString();
		}

		public override string ToString()
		{
			return ( "mFlankId=" + mFlankId + ", mTargetSiteId=" + mTargetSiteId + ", mFlankSize=" + mFlankSize +
			         ", mAlliedPlanes= " + ( mAlliedAlive == null ? "null" : "(Cnt=" + mAlliedAlive.GetCount() + ")" ) + 
			         ", mAxisPlanes= " + 
			         ( mAxisAlive == null ? "null" : "(Cnt=" + mAxisAlive.GetCount() + "), BDamage=" + BombDamage )
			           );
		}

		// Writes entire struct to the nlog file, based on the given log level and detail level.
		public void Logit( LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth )
		{
			string lines = LogitDetailToString( aLevel, aIndent, aHeader, aDepth );
			logger.Log( aLevel, lines );
		}

		// Logs entire struct to the nlog file, based on the given log level and detail level.
		public string LogitDetailToString( LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth )
		{
			// Skips building the text when aLevel would be filtered out. The caller then gets an
			// empty string.
			if ( !IdLibrary.WithinLoggerLevel( logger, aLevel ) )
			{
				return "";
			}

			StringBuilder sb = new StringBuilder();

			// MINIMUM is a single line with no trailing newline.
			if ( aDepth == IdLibrary.LogDocDepth.MINIMUM )
			{
				sb.Append( aIndent + aHeader + " " + ToString() );
				return sb.ToString();
			}

			const string cStub = "    ";
			sb.AppendLine( aIndent + aHeader + " FlankItem (" + aDepth + "):" );
			sb.AppendLine( aIndent + cStub

			               + "mFlankId=" + mFlankId + ", mTargetSiteId=" + mTargetSiteId + ", mFlankSize=" +
			               mFlankSize + ", FlankName=" + FlankName

				);

			sb.AppendLine();

			if ( mAlliedAlive == null || ( mAlliedAlive.GetCount() < 1 ) )
			{
				sb.Append( aIndent + cStub + "mAlliedAlive is null or empty" );
			}
			else
			{
				sb.AppendLine( aIndent + cStub + "mAlliedAlive (Count=" + mAlliedAlive.GetCount() + "):" );
				for ( int i = 0 ; i < mAlliedAlive.GetCount() ; i++ )
				{
					string str;
					// Each unit is logged one detail level below this flank: FULL becomes MODERATE
					// and MODERATE becomes MINIMUM. MAX passes unchanged. Any other depth prints
					// "unknown".
					switch ( aDepth )
					{
						case IdLibrary.LogDocDepth.MAX:
							str = mAlliedAlive[i].LogitDetailToString( aLevel, aIndent + cStub, "[" + i + "]:", aDepth );
							break;
						case IdLibrary.LogDocDepth.FULL:
							str = mAlliedAlive[i].LogitDetailToString( aLevel, aIndent + cStub, "[" + i + "]:",
							                                           IdLibrary.LogDocDepth.MODERATE );
							break;
						case IdLibrary.LogDocDepth.MODERATE:
							str = mAlliedAlive[i].LogitDetailToString( aLevel, aIndent + cStub, "[" + i + "]:",
							                                           IdLibrary.LogDocDepth.MINIMUM );
							break;
						default:
							str = "unknown";
							break;
					}
					sb.AppendLine( str );
				}
			}
			sb.AppendLine();

			if ( mAxisAlive == null || ( mAxisAlive.GetCount() < 1 ) )
			{
				sb.Append( aIndent + cStub + "mAxisAlive is null or empty" );
			}
			else
			{
				sb.AppendLine( aIndent + cStub + "mAxisAlive (Count=" + mAxisAlive.GetCount() + "):" );
				for ( int i = 0 ; i < mAxisAlive.GetCount() ; i++ )
				{
					string str;
					switch ( aDepth )
					{
						case IdLibrary.LogDocDepth.MAX:
							str = mAxisAlive[i].LogitDetailToString( aLevel, aIndent + cStub, "[" + i + "]:", aDepth );
							break;
						case IdLibrary.LogDocDepth.FULL:
							str = mAxisAlive[i].LogitDetailToString( aLevel, aIndent + cStub, "[" + i + "]:",
							                                         IdLibrary.LogDocDepth.MODERATE );
							break;
						case IdLibrary.LogDocDepth.MODERATE:
							str = mAxisAlive[i].LogitDetailToString( aLevel, aIndent + cStub, "[" + i + "]:",
							                                         IdLibrary.LogDocDepth.MINIMUM );
							break;
						default:
							str = "unknown";
							break;
					}
					sb.AppendLine( str );
				}
			}
			sb.AppendLine( aIndent + cStub + "End of FlankItem" );

			return sb.ToString();
		}

		// Serializes this object into an xml string and returns it.
		public string ToXML()
		{
			try
			{
				XmlSerializer xmlSerializer = new XmlSerializer( typeof ( FlankItem ) );

				// Switch to Utf8 encoding, to support any player-entered name characters.
				using ( StringWriter output = new IdLibrary.Utf8StringWriter() )
				{
					xmlSerializer.Serialize( output, this );

					return output.ToString();
				}
			}
			catch ( Exception ex )
			{
				logger.Error( "ToXML: Exception '" + ex + "'" );
				// Logs at Error and rethrows wrapped. WriteFile catches it, logs at Info and
				// returns false.
				throw new Exception( "ToXML", ex );
			}
		}

		// Gets and returns the sum of combat points for the this Flank.
		public int GetCombatPoints()
		{
			return mAlliedAlive.oldGetCombatPoints();
		}

		// Deserializes the xml file into a FlankItem object, which is returned.
		public FlankItem FromXML( string xml )
		{
			FlankItem newFlank = null;

			if ( xml != null && xml.Length > 0 )
			{
				try
				{
					XmlSerializer xmlSerializer = new XmlSerializer( typeof ( FlankItem ) );

					newFlank = (FlankItem)xmlSerializer.Deserialize( new StringReader( xml ) );
				}
				catch ( Exception ex )
				{
					logger.Error( "FromXML: Got exception '" + ex + "'" );
					throw new Exception( "FromXML", ex );
				}
			}
			return newFlank;
		}

		// Writes the ToXML serialized version of this object to the given file.
		// If successful (no exception is thrown), returns true, else returns false.
		public bool WriteFile( string fileName )
		{
			try
			{
				// Overwrites any file already at fileName. StreamWriter writes UTF-8 by default,
				// which matches the writer used in ToXML.
				string xml = ToXML();
				using ( StreamWriter file = new StreamWriter( fileName ) )
				{
					file.Write( xml );
				}
			}
			catch ( Exception ex )
			{
				logger.Info( "WriteFile: Got exception '" + ex + "'" );

				return false;
			}

			return true;
		}

		// Inverse of WriteFile, where given filename is read and deserialized into
		// this object.
		public bool ReadFile( string fileName )
		{
			try
			{
				StreamReader file = new StreamReader( fileName );
				string xml = file.ReadToEnd();
				file.Close();

				// For an empty file FromXML returns null, so Set throws and ReadFile returns
				// false. Tank counts are not reloaded here and stay zero.
				FlankItem newFlank = FromXML( xml );
				Set( newFlank );
			}
			catch ( Exception ex )
			{
				logger.Info( "ReadFile: Got exception '" + ex + "'" );

				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes testFlank.xml to the current directory, reads it back into emptyFlank, and
		/// logs it. Returns false on the first failing step.
		/// </summary>
		public static bool Tester()
		{
			string fileName = "testFlank.xml";

			logger.Info( "" );
			logger.Info( "Tester:1:" );

			FlankItem emptyFlank, sampleFlank, copiedFlank;
			try
			{
				emptyFlank = new FlankItem();
				sampleFlank = BuildSample( 1 );
				copiedFlank = new FlankItem( sampleFlank );
				copiedFlank.FlankIdValue = 2;
			}
			catch ( Exception ex )
			{
				logger.Error( "Tester: Constructor test got ex: " + ex );
				return false;
			}
			try
			{
				logger.Info( "Tester: ToStringP(fi2)=[" + ToStringP( sampleFlank ) + "]" );

				logger.Info( "" );
				sampleFlank.Logit( LogLevel.Info, "", "Tester: Logit without indent:", IdLibrary.LogDocDepth.MAX );

				copiedFlank.Logit( LogLevel.Info, "   ", "Tester: Logit with indent:", IdLibrary.LogDocDepth.MINIMUM );
			}
			catch ( Exception ex )
			{
				logger.Error( "Tester: Logit test got ex: " + ex );
				return false;
			}

			try
			{
				logger.Info( "" );
				if ( !sampleFlank.WriteFile( fileName ) )
				{
					logger.Info( "Tester: WriteFile(" + fileName + ") failed, returning false" );
					return false;
				}

				if ( !emptyFlank.ReadFile( fileName ) )
				{
					logger.Info( "Tester: Read " + fileName + " failed, returning false" );
					return false;
				}
				emptyFlank.Logit( LogLevel.Info, "", "Tester: Read " + fileName + ":", IdLibrary.LogDocDepth.MAX );
			}
			catch ( Exception ex )
			{
				logger.Error( "Tester: Read/Write test got ex: " + ex );
				return false;
			}
			logger.Info( "Tester: tests completed successfully" );
			return true;
		}


		// Builds and returns a sample FlankItem based on the given
		// value.
		public static FlankItem BuildSample( int aValue )
		{
			logger.Info( "BuildSample: aValue='" + aValue + "'" );

			FlankItem sampleFlank = null;
			if ( aValue == 1 )
			{
				int newFlankId = 1;
				int newTargetSiteId = 1;
				FlankSize newFlankSize = FlankSize.SMALL;
				string newFlankName = "name";

				MilUnitList newAlliedPlanes = new MilUnitList( MilUnitList.BuildSample( aValue )  );
				MilUnitList newAxisPlanes = new MilUnitList( MilUnitList.BuildSample( aValue )  );

				sampleFlank = new FlankItem( newFlankId, newTargetSiteId, newFlankSize, newFlankName, newAlliedPlanes,
				                             newAxisPlanes );
			}
			else if ( aValue == 2 )
			{
				int newFlankId = 2;
				int newTargetSiteId = 2;
				FlankSize newFlankSize = FlankSize.MEDIUM;
				string newFlankName = "name";

				MilUnitList newAlliedPlanes = new MilUnitList( MilUnitList.BuildSample( aValue )  );
				MilUnitList newAxisPlanes = new MilUnitList( MilUnitList.BuildSample( aValue )  );

				sampleFlank = new FlankItem( newFlankId, newTargetSiteId, newFlankSize, newFlankName, newAlliedPlanes,
				                             newAxisPlanes );
			}
			else if ( aValue == 3 )
			{
				int newFlankId = 3;
				int newTargetSiteId = 3;
				FlankSize newFlankSize = FlankSize.LARGE;
				string newFlankName = "name";

				MilUnitList newAlliedPlanes = new MilUnitList( MilUnitList.BuildSample( aValue )  );
				MilUnitList newAxisPlanes = new MilUnitList( MilUnitList.BuildSample( aValue )  );

				sampleFlank = new FlankItem( newFlankId, newTargetSiteId, newFlankSize, newFlankName, newAlliedPlanes,
				                             newAxisPlanes );
			}
			else
			{
				sampleFlank = new FlankItem();
			}
			return sampleFlank;
		}
		
		// Updates the sample item. Required method for each new class.
		// Used when sample object in memory can be updated and still retain
		// same sample object identities, not requiring unit tests to be updated.
		// Parameters: None
		// Returns: true when successful, false if exception.
		public bool UpdateSample()
		{
			logger.Info( "UpdateSample:1: " + "mFlankId = 2" );
			// Only the id changes, so sample identities stay the same.
			mFlankId = 2; // Only change first item, but can change more than one.

			return true;
		}


		// Loads the UI counters based on the tank counts in the 
		// axis reserves list. Assumes that list has only 4 tank units.
		private void LoadCountsFromTanks()
		{
			MilUnitList mul = AxisAliveValue;
			MilUnitItem tank = mul.GetType( MilUnitItem.UnitType.BASTANK );
			AxisBasCnt = tank == null ? 0 : tank.CountValue;
			tank = mul.GetType( MilUnitItem.UnitType.INTTANK );
			AxisIntCnt = tank == null ? 0 : tank.CountValue;
			tank = mul.GetType( MilUnitItem.UnitType.ADVTANK );
			AxisAdvCnt = tank == null ? 0 : tank.CountValue;
			tank = mul.GetType( MilUnitItem.UnitType.MONSTERTANK );
			AxisMonsterCnt = tank == null ? 0 : tank.CountValue;
		}

		// Takes the given percentage of the original reserve list and extracts that force
		// from the reserve list into the given alive list. The alive list is reset first,
		// so its original contents are replaced.
		internal void DistributeForce( MilUnitList aAlive, MilUnitList aReserves, MilUnitList aOriginalReserves, double aPerc )
		{
			// The share is taken from the original reserves, not the current ones. Repeated calls
			// with the same aPerc therefore ask for equal slices, and that slice is then pulled
			// out of the current reserves.
			MilUnitList hitForceExtraction = aOriginalReserves.GetPerc( aOriginalReserves, aPerc );
			aAlive.Reset();
			aAlive.AddToStock( aReserves.ExtractForce( hitForceExtraction ) );
		}

		/// <summary>
		/// Gives back aPerc percent of each dead-pile entry to the reserves, cut down to a whole
		/// number. With 7 units at 50 percent, 3.5 becomes 3. The dead pile itself is not changed.
		/// </summary>
		internal void AddPercentage( MilUnitList alliedReservesValue, int aPerc )
		{
			foreach ( MilUnitItem mui in AlliedDeadPile )
			{
				alliedReservesValue.AddToStock(
					new MilUnitItem( mui.TypeValue, (int)( ( mui.CountValue * aPerc ) / 100.0 ) )
					);
			}
		}

		// Fires each side at the other and resolves deaths and retreats.
		internal void ResolveCombat( FrontItem fi )
		{
			MilUnitList alliedAliveL, axisAliveL;
			alliedAliveL = new MilUnitList();
			axisAliveL = new MilUnitList();

			int pulseLen = 30; // In seconds
			// Both sides fire before any dead are pulled out, so units killed this round still
			// shoot back. The argument lists differ: axis fire gets 100 then AlliedEfficiency and
			// pulseLen, allied fire gets AlliedEfficiency then 100 and the commander's Resolve.
			AxisAliveValue.TargetFire( ref Crisis.Utility.rnd,
			                           AlliedAliveValue, true, 100, fi.AlliedEfficiency, pulseLen );

			AlliedAliveValue.TargetFire( ref Crisis.Utility.rnd,
			                             AxisAliveValue, false, fi.AlliedEfficiency, 100, fi.CommanderValue.Resolve );

			// Replace axis alive list with the remaining alive units.
			// Extract the dead units into the dead list.
			foreach ( MilUnitItem mui in AxisAliveValue )
			{
				mui.ExtractDeadAndRetreating( AxisDeadValue, AxisRetreatingValue, axisAliveL );
			}
			// From here the axis alive list is the list built in the loop. The previous list
			// object is dropped.
			AxisAliveValue = axisAliveL;

			// Replace allied alive list with the remaining alive units.
			// Extract the dead units into the dead list.
			foreach ( MilUnitItem mui in AlliedAliveValue )
			{
				mui.ExtractDeadAndRetreating( AlliedDeadValue, AlliedRetreatingValue, alliedAliveL );
			}
			AlliedAliveValue = alliedAliveL;

		}

		public void SetAxisCountByLevel( MilUnitItem mui )
		{
			// Levels outside 1 to 4 leave all counts unchanged.
			switch ( mui.GetUnitLevel() )
			{
				case 1:
					AxisBasCnt = mui.CountValue;
					break;
				case 2:
					AxisIntCnt = mui.CountValue;
					break;
				case 3:
					AxisAdvCnt = mui.CountValue;
					break;
				case 4:
					AxisMonsterCnt = mui.CountValue;
					break;
			}
		}

		// Called at end of combat cycle to put back any retreated or dead units from passing frontlines.
		internal void FinalDisplayForces()
		{
			AxisAliveValue.AddToStock( AxisRetreatingValue );
			AxisRetreatingValue.Reset();

			AxisDeadValue.AddToStock( AxisDeadPile );
			AxisDeadValue.SetAllToLoss();
			AxisDeadPile.Reset();

			AlliedAliveValue.AddToStock( AlliedRetreatingValue );
			AlliedRetreatingValue.Reset();
			AlliedAliveValue.AddToStock( AlliedRetreatPile );
			AlliedRetreatPile.Reset();

			AlliedDeadValue.AddToStock( AlliedDeadPile );
			AlliedDeadValue.SetAllToLoss();
			AlliedDeadPile.Reset();
		}
	}
}
