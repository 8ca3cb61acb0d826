/*
 * Runs the game's turn sequence as a state machine keyed on Utility.Gsl's current state item.
 * Clicks, entry, exit and drawing for nine screen states are sent to one of nine screen objects.
 * Entering the other states runs turn logic here and chains on through Utility.Gsl.EnterState or
 * EnterDrawState: end of turn, raid resolution, the front-by-front offense search, battle rounds,
 * turn increment, StartTurn, and then CheckGameStatus, which leads either to the game-over report
 * or to the start-of-turn summary. Game data is shared through Utility.Work: fronts, flanks,
 * raids, production and research. The static helpers lay out flags, unit counters, their count
 * text and plus/minus buttons into Drawer lists, with button names packed as base:type:kind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Crisis
{
	public class MapDrawController
	{
		/// <summary>
		/// The control every screen draws on; it is also the parent for popup result boxes and the
		/// surface used to measure text.
		/// </summary>
		private MapDrawControl mDrawControl;

		/// <summary>
		/// One screen object per drawable state, built once in the constructor and reused on every
		/// visit; the four dispatch methods pick among them by the current state.
		/// </summary>
		public CurAirScreen mCurAirScreen;
		public PrevAirScreen mPrevAirScreen;
		public FrontBattleScreen mFrontBattleScreen;
		public ProductionScreen mProductionScreen;
		public PrevGroundScreen mPrevGroundScreen;
		public CurGroundScreen mCurGroundScreen;
		public MiscScreen mMiscScreen;
		public TitleScreen mTitleScreen;
		public MainIndustryScreen mMainIndustryScreen;

		private Action mStartCommanderTimer;
		/// <summary>
		/// Callbacks into the host form: the title label is set on each StartTurn, the picture
		/// callback is passed to Data.StartTurn, and the influence label is refreshed just before
		/// the start-of-turn summary is entered.
		/// </summary>
		private Action<string> mSetTitleLbl;
		private Action<int, string> mSetPictureRBox;
		private Action mSetInfluenceLbl;

		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Host callbacks are handed on to the screens that need them: CurAirScreen and
		/// MainIndustryScreen get the picture callback, MainIndustryScreen also gets the influence
		/// label, and aRandomGame goes only to TitleScreen without being kept here.
		/// </summary>
		public MapDrawController(MapDrawControl aDrawControl, Action aSetInfluenceLbl, Action aStartCommanderTimer,
			Action<string> aSetTitleLbl, Action<int, string> aSetPictureRBox, Action<string> aRandomGame)
		{
			mDrawControl = aDrawControl;

			mCurAirScreen = new CurAirScreen(mDrawControl, aSetPictureRBox);
			mStartCommanderTimer = aStartCommanderTimer;
			mPrevAirScreen = new PrevAirScreen(mDrawControl);
			mFrontBattleScreen = new FrontBattleScreen(mDrawControl);
			mProductionScreen = new ProductionScreen(mDrawControl);
			mPrevGroundScreen = new PrevGroundScreen(mDrawControl);
			mCurGroundScreen = new CurGroundScreen(mDrawControl);
			mTitleScreen = new TitleScreen(mDrawControl, aRandomGame);
			mMiscScreen = new MiscScreen(mDrawControl);
			mMainIndustryScreen = new MainIndustryScreen(mDrawControl, aSetPictureRBox, aSetInfluenceLbl);
			mSetTitleLbl = aSetTitleLbl;
			mSetPictureRBox = aSetPictureRBox;
			mSetInfluenceLbl = aSetInfluenceLbl;
		}

		/// <summary>
		/// Asks the state list to draw with a null argument; the result is true on every call, so
		/// callers learn nothing from it.
		/// </summary>
		public bool DrawControl()
		{
			Utility.Gsl.Draw(null);
			return true;
		}

		public const string TYPE_COMMANDER = "commanderBtn";
		/// <summary>
		/// Joins the parts with ':' so UnPackButtonName can split them back, e.g. "raid", BASBMB,
		/// "plus" gives "raid:BASBMB:plus"; a base name that itself holds ':' would shift the
		/// tokens when unpacked.
		/// </summary>
		public static string PackButtonName(string aBaseName, MilUnitItem.UnitType type, string aBtnType)
		{
			return aBaseName + ":" + type.ToString() + ":" + aBtnType;
		}

		/// <summary>
		/// Missing tokens come back as "", and tokens past the third are dropped; e.g. "raid"
		/// unpacks to base "raid" with empty type and button kind.
		/// </summary>
		public static void UnPackButtonName(string aBtnName, out string aBaseName, out string aType, out string aBtnType)
		{
			string[] tokens = aBtnName.Split(':');

			aBaseName = (tokens.Length > 0 ? tokens[0] : "");
			aType = (tokens.Length > 1 ? tokens[1] : "");
			aBtnType = (tokens.Length > 2 ? tokens[2] : "");
		}

		/// <summary>
		/// Builds one ExtendedSiteItem per site on the current or previous fronts, grading each
		/// site's repair need and incoming raid size. With aShowOnlyRaids set, sites without a
		/// visible raid are left out. When aShowNight is false, a night raid is treated as no raid
		/// at all, so such sites also drop out of a raids-only list.
		/// </summary>
		public static List<ExtendedSiteItem> LoadMapSiteList(bool aShowOnlyRaids, bool aUsePrevious, bool aShowNight)
		{
			List<ExtendedSiteItem> retL = new List<ExtendedSiteItem>();

			int raidMax, raidMin;
			// The distribution range is fetched once and used to grade every site's raid.
			Utility.Work.Raids.GetDistributionRange(out raidMin, out raidMax);

			List<SiteIndexes> siteL;
			if (aUsePrevious)
			{
				siteL = Utility.Work.PreviousFronts.ToSiteIndexes(false);
			}
			else
			{
				siteL = Utility.Work.Fronts.ToSiteIndexes(false);
			}

			foreach (SiteIndexes si in siteL)
			{
				SiteItem siteI = si.Site;

				ExtendedSiteItem.RepairNeed repairState = ExtendedSiteItem.RepairNeed.NONE;
				// Repair state is set by overrides, in order; each later test wins. Example: MaxHp
				// 9, Hp 5 gives MINOR from the gap of 4, then MODERATE because
				// 9*0.66=5.94 >= 5.
				if ((siteI.MaxHpValue - siteI.HpValue) >= 3)
				{
					repairState = ExtendedSiteItem.RepairNeed.MINOR;
				}
				// A site at 0 HP or below skips the damage grading and keeps MINOR, or
				// NONE when its max is under 3.
				if (siteI.HpValue > 0)
				{
					// Any live site at 1 or 2 HP falls into both tests and ends as CRITICAL,
					// whatever its max.
					if ((siteI.MaxHpValue) * 0.66 >= siteI.HpValue || siteI.HpValue <= 2)
					{
						repairState = ExtendedSiteItem.RepairNeed.MODERATE;
					}
					// Example: MaxHp 9 gives 9*0.33=2.97, so Hp 2 is CRITICAL and Hp 3 stays
					// MODERATE.
					if ((siteI.MaxHpValue) * 0.33 >= siteI.HpValue || siteI.HpValue <= 2)
					{
						repairState = ExtendedSiteItem.RepairNeed.CRITICAL;
					}
				}

				RaidItem nextRaid = siteI.GetIncomingRaid();
				// Hiding the night raid here also forces hasPlanes false and raid size NONE below.
				if (nextRaid != null && nextRaid.RType == RaidItem.RaidType.NIGHT && !aShowNight)
				{
					nextRaid = null;
				}
				// True only when a visible raid has a nonzero total in its recorded axis planes.
				bool hasPlanes = (nextRaid != null && nextRaid.AxisPlanesValue.GetTotalCount() > 0);
				ExtendedSiteItem.RaidSz raidState = ExtendedSiteItem.RaidSz.NONE;
				if (nextRaid != null)
				{
					int size = nextRaid.GetCombatPoints();
					// Raid size is graded against the current distribution range; both bounds are
					// inclusive for MEDIUM. Example: min 10, max 20 gives 9 SMALL, 10 to 20
					// MEDIUM, 21 LARGE.
					if (size < raidMin)
					{
						raidState = ExtendedSiteItem.RaidSz.SMALL;
					}
					else if (size > raidMax)
					{
						raidState = ExtendedSiteItem.RaidSz.LARGE;
					}
					else
					{
						raidState = ExtendedSiteItem.RaidSz.MEDIUM;
					}
				}

				// Sites without a visible raid are kept unless only raids are wanted.
				if (!aShowOnlyRaids || nextRaid != null)
				{
					ExtendedSiteItem extendedSite = new ExtendedSiteItem(siteI, raidState, hasPlanes, repairState);

					// The SHOW_NIGHT flag is passed only in night view; otherwise 0 is passed.
					extendedSite.Cluster = new SiteImageCluster(extendedSite, Utility.Rii, true, null, (aShowNight ? SiteImageCluster.SHOW_NIGHT : 0));
					retL.Add(extendedSite);
				}
			}

			return retL;
		}

		/// <summary>
		/// Sends the click to the screen of the current state. FRONTBATTLE_ORDERS and ROUND_RESULTS
		/// both go to the front battle screen; clicks in any unlisted state are ignored. With no
		/// current state an error box is shown.
		/// </summary>
		public void MouseClickState(string aButtonName, Point aMouseLoc)
		{
			GameStateItem current = Utility.Gsl.GetCurrentItem();
			if (current == null)
			{
				ResultBox.ShowError("MapDrawController.MoveState: no current state for buttonName='" + aButtonName + "'",
					null, ResultBox.CenterState.CENTER, MessageBoxButtons.OK);
				return;
			}

			switch (current.CurStateValue)
			{
			case GameStateItem.StateName.FRONTBATTLE_ORDERS:
				mFrontBattleScreen.MouseClick(aButtonName, aMouseLoc);
				break;

			case GameStateItem.StateName.ROUND_RESULTS:
				mFrontBattleScreen.MouseClick(aButtonName, aMouseLoc);
				break;

			case GameStateItem.StateName.PRODUCTION:
				mProductionScreen.MouseClick(aButtonName, aMouseLoc);
				break;

			case GameStateItem.StateName.PREVGROUND_RESULTS:
				mPrevGroundScreen.MouseClick(aButtonName, aMouseLoc);
				break;

			case GameStateItem.StateName.CURGROUND_ORDERS:
				mCurGroundScreen.MouseClick(aButtonName, aMouseLoc);
				break;

			case GameStateItem.StateName.PREVAIR_RESULTS:
				mPrevAirScreen.MouseClick(aButtonName, aMouseLoc);
				break;

			case GameStateItem.StateName.TITLE:
				mTitleScreen.MouseClick(aButtonName, aMouseLoc);
				break;

			case GameStateItem.StateName.CURAIR_ORDERS:
				mCurAirScreen.MouseClick(aButtonName, aMouseLoc);
				break;

			case GameStateItem.StateName.STARTT_SUMMARY:
				mMiscScreen.MouseClick(aButtonName, aMouseLoc);
				break;

			case GameStateItem.StateName.INDUSTRY:
				mMainIndustryScreen.MouseClick(aButtonName, aMouseLoc);
				break;
			}
		}

		/// <summary>
		/// Handles two kinds of state. Screen states forward aArg1 to their screen. The turn-logic
		/// states do their work here and then enter the next state, so one user action can run
		/// through several states in a row. ROUND_RESULTS is routed to the battle screen for clicks
		/// but runs round logic here.
		/// </summary>
		public void EnterState(object aArg1)
		{
			GameStateItem current = Utility.Gsl.GetCurrentItem();
			if (current == null)
			{
				ResultBox.ShowError("MapDrawController.EnterState: no current GameStateItem",
					null, ResultBox.CenterState.CENTER, MessageBoxButtons.OK);
				return;
			}

			switch (current.CurStateValue)
			{
			case GameStateItem.StateName.FRONTBATTLE_ORDERS:
				// The 'as' cast hands the battle screen null for any argument that is not a
				// FrontBattleEnterArgs.
				mFrontBattleScreen.EnterState(aArg1 as FrontBattleEnterArgs);
				break;

			case GameStateItem.StateName.PRODUCTION:
				mProductionScreen.EnterState(aArg1);
				break;

			case GameStateItem.StateName.PREVGROUND_RESULTS:
				mPrevGroundScreen.EnterState(aArg1);
				break;

			case GameStateItem.StateName.CURGROUND_ORDERS:
				mCurGroundScreen.EnterState(aArg1);
				break;

			case GameStateItem.StateName.PREVAIR_RESULTS:
				mPrevAirScreen.EnterState(aArg1);
				break;

			case GameStateItem.StateName.TITLE:
				mTitleScreen.EnterState(aArg1);
				break;

			case GameStateItem.StateName.CURAIR_ORDERS:
				// The air orders screen takes an int, so the argument goes through
				// Utility.NullIntToMinus first.
				mCurAirScreen.EnterState(Utility.NullIntToMinus(aArg1));
				break;

			case GameStateItem.StateName.STARTT_SUMMARY:
				mMiscScreen.EnterState(aArg1);
				break;

			case GameStateItem.StateName.INDUSTRY:
				mMainIndustryScreen.EnterState(aArg1);
				break;

			// END_TURN has no screen of its own and moves straight on to raid resolution.
			case GameStateItem.StateName.END_TURN:
				Utility.Gsl.EnterState(GameStateItem.StateName.RESOLVE_AIR,
					GameStateItem.StateName.RESOLVE_AIR);
				break;

			case GameStateItem.StateName.RESOLVE_AIR:
				{
					// The siren plays only when at least one raid is queued.
					if (Utility.Work.Raids.GetCount() > 0)
					{
						Utility.mSirenSound.Play();
					}

					List<ResultLine> mesgs = new List<ResultLine>();
					ResolveRaids(mesgs);

					// Resets the front cursor so the offense search that follows PREVAIR_RESULTS
					// starts at the first front.
					Utility.Work.Fronts.CurIdxValue = 0;
					Utility.Gsl.EnterDrawState(GameStateItem.StateName.PREVAIR_RESULTS,
						GameStateItem.StateName.FIND_NEXT_OFFENSE);
					break;
				}

			case GameStateItem.StateName.FIND_NEXT_OFFENSE:
				{
					// Each entry checks fronts from the saved cursor onward, and FindNextOffense
					// moves the cursor past the chosen front. Repeated visits therefore consider
					// each front at most once per turn, until -1 ends the search with INC_TURN.
					int currentIdx = FindNextOffense();
					if (currentIdx >= 0)
					{
						// The front's name travels as the state argument; START_OFFENSE reads it
						// back with an 'as string' cast.
						Utility.Gsl.EnterState(GameStateItem.StateName.START_OFFENSE, Utility.Work.Fronts[currentIdx].NameValue);
					}
					else
					{
						Utility.Gsl.EnterState(GameStateItem.StateName.INC_TURN, GameStateItem.StateName.INC_TURN);
					}

					break;
				}

			case GameStateItem.StateName.START_OFFENSE:
				{
					string frontName = aArg1 as string;

					// This replaces Utility.Work.Flanks, which NEXT_ROUND, ROUND_RESULTS and
					// END_OFFENSE then work on. A null round is passed below so the round set here
					// is kept.
					Utility.Work.Flanks = FlankList.SetupFlankList(frontName, FlankList.Distribution.EVEN, 0);
					FrontBattleOrders(GameStateItem.StateName.NEXT_ROUND, null, frontName);
					break;
				}

			case GameStateItem.StateName.NEXT_ROUND:
				{
					// Combat is resolved before the battle screen is shown, so ROUND_RESULTS
					// displays this round's outcome.
					Utility.Work.Flanks.ResolveRound();
					FrontBattleOrders(GameStateItem.StateName.ROUND_RESULTS, null, Utility.Work.Flanks.FrontName);
					break;
				}

			case GameStateItem.StateName.ROUND_RESULTS:
				{
					// Losses are cleared and reserves are spread evenly before the next round.
					Utility.Work.Flanks.ClearLosses();
					Utility.Work.Flanks.CurrentRound++;

					Utility.Work.Flanks.DistributeReserves(Utility.Work.Flanks.FrontName, true, FlankList.Distribution.EVEN);

					// Battle runs while the round is 1 or 2 (with the first offense round at 0,
					// that is three day/night cycles). Once past 2, front forces are restored, the
					// round is set to 999, and the end of the offensive is shown before control
					// goes back to the offense check for the next front.
					if (Utility.Work.Flanks.CurrentRound > 2)
					{
						Utility.Work.Flanks.RestoreFrontForces();
						// Passing 999 moves the flank list's round far past the battle limit
						// before the battle screen shows the end of the offensive.
						FrontBattleOrders(GameStateItem.StateName.END_OFFENSE, 999, Utility.Work.Flanks.FrontName);
					}
					else
					{
						FrontBattleOrders(GameStateItem.StateName.NEXT_ROUND, null, Utility.Work.Flanks.FrontName);
					}
					break;
				}

			case GameStateItem.StateName.END_OFFENSE:
				{
					// The front cursor already points past the front that just attacked, so the
					// search resumes with the next front.
					Utility.Gsl.EnterState(GameStateItem.StateName.FIND_NEXT_OFFENSE, GameStateItem.StateName.FIND_NEXT_OFFENSE);
					break;
				}

			case GameStateItem.StateName.INC_TURN:
				{
					// The turn's ground combat is over: each front keeps its armies, territories and
					// the turn's date for the previous turn's ground screen.
					foreach (FrontItem fi in Utility.Work.Fronts)
					{
						fi.PrevAxisArmiesValue = new MilUnitList(fi.AxisArmiesValue);
						fi.PrevAlliedArmiesValue = new MilUnitList(fi.AlliedArmiesValue);
						int axisCount, alliedCount;
						fi.RegionsValue.CountRegionsPerSide(out axisCount, out alliedCount);
						fi.PrevAxisTerritoriesValue = axisCount;
						fi.PrevAlliedTerritoriesValue = alliedCount;
						fi.PrevReportDateValue = Utility.FormatWordTime(Utility.Work.CurrentTurn);
					}
					// The snapshot above is taken before the turn advances, so the stored report
					// date is that of the turn just finished.
					Utility.Work.IncrementTurn();

					List<ResultLine> mesgs = new List<ResultLine>();
					// StartTurn also ends by calling CheckGameStatus, which decides the next
					// state.
					StartTurn(mesgs);

					break;
				}
			}
		}

		/// <summary>
		/// A non-null round overrides the flank list's round. The battle screen is then entered
		/// with the front name and the state to enter after it; the screen gets both through the
		/// FRONTBATTLE_ORDERS branch of EnterState.
		/// </summary>
		private void FrontBattleOrders(GameStateItem.StateName aNextState, int? aRound, string aFrontName)
		{
			if (aRound != null)
			{
				Utility.Work.Flanks.CurrentRound = (int)aRound;
			}

			FrontBattleEnterArgs args = new FrontBattleEnterArgs()
			{
				FrontName = aFrontName,
				NextState = aNextState
			};

			Utility.Gsl.EnterDrawState(GameStateItem.StateName.FRONTBATTLE_ORDERS, args);
		}

		/// <summary>
		/// Scans fronts from the saved cursor and skips those whose commander resolve is
		/// RESOLVE_MANEUVER. A roll of 0 to 99 is compared against 100 for RESOLVE_HOLD and 30
		/// otherwise, plus 20 for the front named "Western", so a HOLD front attacks on every roll.
		/// Example from cursor 0: front 0 is MANEUVER and skipped; front 1 rolls 42 against 30 and
		/// fails; front 2 is Western, rolls 42 against 50 and is returned, leaving the cursor at 3.
		/// </summary>
		private int FindNextOffense()
		{
			int curIdx = Utility.Work.Fronts.CurIdxValue;
			for (; curIdx < Utility.Work.Fronts.GetCount(); ++curIdx)
			{
				int normOff = Utility.Work.Fronts[curIdx].CommanderValue.Resolve;
				if (normOff == Commander.RESOLVE_MANEUVER)
				{
					continue;
				}

				int roll = Utility.rnd.Next(100);
				int target = (normOff == Commander.RESOLVE_HOLD) ? 100 : 30;
				if (Utility.Work.Fronts[curIdx].NameValue == "Western")
				{
					target += 20;
				}

				if (roll < target)
				{
					Utility.Work.Fronts.CurIdxValue = curIdx + 1;
					// The movement sound alternates by the front's index parity.
					if (curIdx % 2 == 1)
					{
						Utility.mTkMoveSound1.Play();
					}
					else
					{
						Utility.mTkMoveSound2.Play();
					}

					return curIdx;
				}
			}

			// With no attacker found the cursor stays at the front count, so later calls return -1
			// at once until the cursor is reset.
			Utility.Work.Fronts.CurIdxValue = curIdx;
			return -1;
		}

		/// <summary>
		/// Screens are always given "" whatever aArg1 holds. Turn-logic states and an absent state
		/// item need no cleanup beyond the error box.
		/// </summary>
		public void LeaveState(object aArg1)
		{
			GameStateItem current = Utility.Gsl.GetCurrentItem();
			if (current == null)
			{
				ResultBox.ShowError("MapDrawController.LeaveState: no current GameStateItem",
					null, ResultBox.CenterState.CENTER, MessageBoxButtons.OK);
				return;
			}

			switch (current.CurStateValue)
			{
			case GameStateItem.StateName.FRONTBATTLE_ORDERS:
				mFrontBattleScreen.LeaveState("");
				break;

			case GameStateItem.StateName.PRODUCTION:
				mProductionScreen.LeaveState("");
				break;

			case GameStateItem.StateName.PREVGROUND_RESULTS:
				mPrevGroundScreen.LeaveState("");
				break;

			case GameStateItem.StateName.CURGROUND_ORDERS:
				mCurGroundScreen.LeaveState("");
				break;

			case GameStateItem.StateName.PREVAIR_RESULTS:
				mPrevAirScreen.LeaveState("");
				break;

			case GameStateItem.StateName.TITLE:
				mTitleScreen.LeaveState("");
				break;

			case GameStateItem.StateName.CURAIR_ORDERS:
				mCurAirScreen.LeaveState("");
				break;

			case GameStateItem.StateName.STARTT_SUMMARY:
				mMiscScreen.LeaveState("");
				break;

			case GameStateItem.StateName.INDUSTRY:
				mMainIndustryScreen.LeaveState("");
				break;
			}
		}

		/// <summary>
		/// Each screen appends its drawers to aJunkL for the current frame and gets the mouse
		/// location for hover effects.
		/// </summary>
		public void DrawState(List<Drawer> aJunkL, Point aMouseLoc)
		{
			GameStateItem current = Utility.Gsl.GetCurrentItem();
			if (current == null)
			{
				ResultBox.ShowError("MapDrawController.DrawState: no current GameStateItem",
					null, ResultBox.CenterState.CENTER, MessageBoxButtons.OK);
				return;
			}

			switch (current.CurStateValue)
			{
			case GameStateItem.StateName.FRONTBATTLE_ORDERS:
				mFrontBattleScreen.Draw(mDrawControl, aJunkL, aMouseLoc);
				break;

			case GameStateItem.StateName.PRODUCTION:
				mProductionScreen.Draw(mDrawControl, aJunkL, aMouseLoc);
				break;

			case GameStateItem.StateName.PREVGROUND_RESULTS:
				mPrevGroundScreen.Draw(mDrawControl, aJunkL, aMouseLoc);
				break;

			case GameStateItem.StateName.CURGROUND_ORDERS:
				mCurGroundScreen.Draw(mDrawControl, aJunkL, aMouseLoc);
				break;

			case GameStateItem.StateName.PREVAIR_RESULTS:
				mPrevAirScreen.Draw(mDrawControl, aJunkL, aMouseLoc);
				break;

			case GameStateItem.StateName.TITLE:
				mTitleScreen.Draw(mDrawControl, aJunkL, aMouseLoc);
				break;

			case GameStateItem.StateName.CURAIR_ORDERS:
				mCurAirScreen.Draw(mDrawControl, aJunkL, aMouseLoc);
				break;

			case GameStateItem.StateName.STARTT_SUMMARY:
				mMiscScreen.Draw(mDrawControl, aJunkL, aMouseLoc);
				break;

			case GameStateItem.StateName.INDUSTRY:
				mMainIndustryScreen.Draw(mDrawControl, aJunkL, aMouseLoc);
				break;
			}
		}

		/// <summary>
		/// Steps run in a fixed order: title, the December 1944 choice, cleared production lists
		/// and chances, events, attack timers, commanders, replacements and production. Research,
		/// status, turn data and the summary box run only while the game is not lost.
		/// CheckGameStatus runs on every path, so a loss is still reported.
		/// </summary>
		public void StartTurn(List<ResultLine> mesgs)
		{
			mSetTitleLbl("Crisis of the Luftwaffe --- " + Utility.FormatWordTime(Utility.Work.CurrentTurn));

			if (Utility.Work.CurrentTurn.Month == 12)
			{
				if (Utility.Work.CurrentTurn.Year == 1944)
				{
					// Yes pushes on the Western front and No on the Eastern front. Any other
					// dialog result leaves BulgeFront as it was, and no news is added.
					BulgeForm form = new BulgeForm();
					DialogResult dr = form.ShowDialog();
					form.Dispose();
					switch (dr)
					{
					case DialogResult.Yes:
						LossPushBackNews("Western", mesgs);
						break;

					case DialogResult.No:
						LossPushBackNews("Eastern", mesgs);
						break;
					}
				}
			}

			Utility.Work.Fronts.ClearRetreatChance();
			Utility.Work.AlliedAirProduction = new MilUnitList();
			Utility.Work.AlliedGroundProduction = new MilUnitList();
			Utility.Work.AxisAirProduction = new MilUnitList();
			Utility.Work.AxisGroundProduction = new MilUnitList();

			Utility.Work.Fronts.ResetOffenseChance();

			Utility.Work.Events.ProcessEvents(Utility.Work.CurrentTurn, mesgs);

			// Attack timers pause only in December 1944 once a bulge front has been chosen.
			if (Utility.Work.CurrentTurn.Month != 12 || Utility.Work.CurrentTurn.Year != 1944 ||
				String.IsNullOrEmpty(Utility.Work.BulgeFront))
			{
				Utility.Work.Fronts.DecrementAttackTime();
			}

			Utility.Work.Fronts.SetCommanderEyes(mesgs);
			Utility.Work.DoAlliedReplacements(mesgs);
			Utility.Work.DoProduction(mesgs);

			if (!Utility.IsGameLoss())
			{
				DoResearches(mesgs);
				Utility.Work.AddStatus(mesgs);
				Utility.Work.Data.StartTurn(mSetPictureRBox);

				Utility.Work.AlliedAirProduction.SortTechLevel();
				Utility.Work.AlliedGroundProduction.SortTechLevel();

				// The summary box opens only when some step added lines; the font is disposed
				// after the box closes.
				if (mesgs.Count > 0)
				{
					using (Font summaryFont = new Font("Lucida Sans Typewriter", 16.0f))
					{
						ResultBox.ShowFormatted("Turn Summary", false, 1400, 850, summaryFont, mDrawControl, mesgs, MessageBoxButtons.OK);
					}
				}
			}

			CheckGameStatus(true);
		}

		/// <summary>
		/// The tank and aircraft counts returned by the two subtractions are reported under a News
		/// header, after the push-back itself.
		/// </summary>
		private void LossPushBackNews(string aFront, List<ResultLine> mesgs)
		{
			int tankLoss = Utility.Work.Fronts.SubtractBulgeLosses(13);
			int airLoss = Utility.Work.SubtractAirLosses(5);

			PushBackAllies(aFront);

			mesgs.Add(new ResultLine("News", Brushes.Blue, ResultBox.CenterState.CENTER));
			mesgs.Add(new ResultLine("", ResultBox.CenterState.LEFT));
			mesgs.Add(new ResultLine("Pushed back Allies on " + aFront + " Front at a loss of", Brushes.Green, ResultBox.CenterState.CENTER));
			mesgs.Add(new ResultLine(tankLoss + " tanks and " + airLoss + " aircraft.", Brushes.Green, ResultBox.CenterState.CENTER));
		}

		/// <summary>
		/// Records the bulge front and rebuilds the flank list for it. It then adds 100 to the
		/// front's defended region and calls Gain1Region each time that region's share exceeds
		/// FrontItem.HP_PER_REGION, at most twice. Gain1Region takes the region by ref and may
		/// replace it or set it to null, hence the null check before the second try.
		/// </summary>
		private void PushBackAllies(string aFrontName)
		{
			Utility.mFireSound1.Play();

			Utility.Work.BulgeFront = aFrontName;

			FrontItem front = Utility.Work.Fronts.GetFrontByName(aFrontName);

			Utility.Work.Flanks = FlankList.SetupFlankList(aFrontName, FlankList.Distribution.EVEN, 0);

			RegionItem toPush = front.GetDefendedRegion();
			if (toPush == null)
			{
				return;
			}
			toPush.PercentOwned += 100;
			if (toPush.PercentOwned > FrontItem.HP_PER_REGION)
			{
				Utility.Work.Flanks.Gain1Region(ref toPush, front);
			}

			if (toPush != null && toPush.PercentOwned > FrontItem.HP_PER_REGION)
			{
				Utility.Work.Flanks.Gain1Region(ref toPush, front);
			}
		}

		public void CheckGameStatus(bool aSetupRaid)
		{
			// The opening music stops in every case before the game-over check.
			Utility.mPanzerliedOpen.Stop();
			if (Utility.IsGameOver())
			{
				// On game over, queued raids are cleared and the map redrawn before the result
				// popup, and the industry screen follows instead of the summary.
				Utility.Work.Raids.Reset();
				DrawControl();

				ReportVictory();
				Utility.Gsl.EnterDrawState(GameStateItem.StateName.INDUSTRY);
			}
			else
			{
				ContinueToMisc(aSetupRaid);
			}
		}

		/// <summary>
		/// Adds a Research header to the turn messages, asks the form for a research direction when
		/// nothing is under way, and spends this turn's points. A positive leftover, meaning the
		/// current project finished, gets 10 more points. After a popup and a new direction, the
		/// leftover goes into the next project; e.g. a leftover of 4 puts 14 points on it. The
		/// second DoResearch's return is not used, so only one carry-over happens per turn.
		/// </summary>
		public void DoResearches(List<ResultLine> mesgs)
		{
			mesgs.Add(new ResultLine());
			mesgs.Add(new ResultLine("Research", Utility.HeaderBrush, ResultBox.CenterState.CENTER));
			mesgs.Add(new ResultLine());

			if (!Utility.Work.Research.IsSomethingBeingResearched())
			{
				Form1.SetResearchDirection();
			}

			int researchPts = Utility.Work.Research.DetermineResearchPoints();
			int moreResearch = Utility.Work.Research.DoResearch(mesgs, researchPts);
			if (moreResearch > 0)
			{
				moreResearch += 10;
				ResearchItem nowDone = Utility.Work.Research.GetCurrentResearch();

				List<ResultLine> buildL = new List<ResultLine>();
				buildL.Add(new ResultLine(nowDone.NameValue + " Research completed.", ResultBox.CenterState.CENTER));
				buildL.Add(new ResultLine(" You have " + moreResearch + " research points", ResultBox.CenterState.CENTER));

				ResultBox.ShowFormatted("Completed", buildL, Brushes.Black, MessageBoxButtons.OK);

				Form1.SetResearchDirection();
				Utility.Work.Research.DoResearch(mesgs, moreResearch);
			}
		}

		/// <summary>
		/// A loss is checked first; otherwise the victory text and sound follow the difficulty
		/// level, with every level other than EXPERT, HARD and MEDIUM falling to the default. The
		/// sound starts before the modal box and stops once it is closed.
		/// </summary>
		private void ReportVictory()
		{
			List<string> details = new List<string>();
			string popupHeader;
			if (Utility.IsGameLoss())
			{
				popupHeader = "DEFEAT";

				details = new List<string>()
					{
						"      Our defenses have been breached!",
						"      Allied Armies have overrun the country.",
						(""),
						"      We have signed the document of unconditional surrender.",
						"      No doubt we have many years of recovery ahead of us.",
						(""),
						"      The Third Reich has fallen!",
						(""),
						"      Game Over"
					};

				Utility.mDefeatSound.Play();
				ResultBox.Show(popupHeader, true, ResultBox.CenterState.CENTER, 1200, 600,
					new Font("Arial", 24), mDrawControl, details, MessageBoxButtons.OK);
				Utility.mDefeatSound.Stop();
			}
			else  // is victory
			{
				System.Media.SoundPlayer playSnd;

				switch (Utility.Work.DifficultyLevel)
				{
				case GameAttributeComplexList.GameLevel.EXPERT:
					playSnd = Utility.mPanzerliedWin;
					popupHeader = "DECISIVE VICTORY";
					details = new List<string>()
						{
							"      Central Germany has been held against",
							"      incredible odds.",
							(""),
							"      The Allies have begged for peace!",
							"      We keep all remaining territory, and",
							"      require them to make payments.",
							(""),
							"      We are victorious!",
							(""),
							"      Game Over"
					};
					break;

				case GameAttributeComplexList.GameLevel.HARD:
					playSnd = Utility.mPanzerliedWin;
					popupHeader = "VICTORY";
					details = new List<string>()
						{
							"      Central Germany has been held.",
							(""),
							"      The Allies have sued for peace!",
							"      We are able to keep all remaining territory.",
							(""),
							"      We are victorious!",
							(""),
							"      Game Over"
					};
					break;

				case GameAttributeComplexList.GameLevel.MEDIUM:
					playSnd = Utility.mModVictorySound;
					popupHeader = "MODERATE SUCCESS";
					details = new List<string>()
						{
							"      Central Germany has been held.",
							(""),
							"      As part of the peace terms, we must withdraw",
							"      to our 1939 borders, but unconditional surrender",
							"      has been avoided.",
							(""),
							"      The nation is grateful.",
							(""),
							"      We hope to push the Allies harder next time.",
							(""),
							"      Game Over"
					};
					break;

				default:
					playSnd = Utility.mDefeatSound;
					popupHeader = "PUT OFF DEFEAT";
					details = new List<string>()
						{
							"      Central Germany has been held for now.",
							(""),
							"      Unfortunately, this only delays our surrender",
							"      for a few months.",
							(""),
							"      Any reprieve is welcome.",
							(""),
							"      We hope to push the Allies harder next time.",
							(""),
							"      Game Over"
					};
					break;
				}

				playSnd.Play();
				ResultBox.Show(popupHeader, false, ResultBox.CenterState.CENTER, 1200, 600,
					new Font("Arial", 24), mDrawControl, details, MessageBoxButtons.OK);
				playSnd.Stop();
			}
		}

		/// <summary>
		/// Raid setup runs only when asked for. If it fails, a message is shown and the method
		/// returns without refreshing the influence label or entering the summary state.
		/// </summary>
		private void ContinueToMisc(bool aSetupRaid)
		{
			if (aSetupRaid && !Utility.Work.DoRaidSetup())
			{
				MessageBox.Show("Unable to setup raids");
				return;
			}

			mSetInfluenceLbl();

			Utility.Gsl.EnterDrawState(GameStateItem.StateName.STARTT_SUMMARY);
		}

		/// <summary>
		/// Centres the flag on (aX, aY) and places the count beside it in direction aDir through
		/// the string-based SetTextOffset, with no room for buttons. The count is drawn with
		/// AddTripleText in sky blue on black.
		/// </summary>
		public static void AddTerritoryCenteredAt(MapDrawControl aDrawControl, List<Drawer> aDrawL, int aX, int aY, Bitmap aFlag, int aTerritoryCount, Font territoryFont, HeadDir aDir)
		{
			int textLeft;
			int textTop;

			string tString = aTerritoryCount.ToString();

			AddImageCenteredAt(aDrawL, aX, aY, "flag", aFlag);

			SizeF stringSize, plusSize;
			SetTextOffset(aDrawControl, aX, aY, tString, territoryFont, aFlag, aDir, out textLeft, out textTop, out stringSize, out plusSize, false);

			TextDrawer.AddTripleText(aDrawL, textLeft, textTop, tString, territoryFont, Brushes.SkyBlue, Brushes.Black);
		}

		/// <summary>
		/// Places counters one after another starting at (aX, aY). AddUnitCenteredAt advances the
		/// shared position by ref, so each counter lands one step further in aDir.
		/// </summary>
		public static void AddUnitsCenteredAt(string aBaseName, int aX, int aY, HeadDir aDir, List<AirCounter> aUnits, Utility.Side aSide,
			Font unitFont, HeadDir aTextDir, Control aParent, bool aAddPlusMinus, List<Drawer> aUnitDrawL, Brush aStatusBrush,
			int aBaseSize = 10, bool aIsRetreating = false)
		{
			int curImageX = aX;
			int curImageY = aY;

			foreach (AirCounter ac in aUnits)
			{
				AddUnitCenteredAt(aBaseName, ref curImageX, ref curImageY, aDir, ac, aSide, unitFont, aTextDir, aParent,
					aAddPlusMinus, aUnitDrawL, aStatusBrush, aBaseSize, aIsRetreating);
			}
		}

		/// <summary>
		/// An empty counter gets image size 0 and is drawn only when plus/minus buttons are wanted,
		/// so the player can still add to it; otherwise it is skipped and the position does not
		/// move. Dead counters show their count in red. Two black copies offset by (-1,-1) and
		/// (+2,+1) are added before the count text itself.
		/// </summary>
		public static void AddUnitCenteredAt(string aBaseName, ref int cenImageX, ref int cenImageY, HeadDir aDir, AirCounter ac,
			Utility.Side aSide, Font unitFont, HeadDir aTextDir, Control aParent, bool aAddPlusMinus, List<Drawer> outputDrawL,
			Brush aStatusBrush, int aBaseSize, bool aIsRetreating)
		{
			int size = aBaseSize;
			if (ac.Count < 1)
			{
				size = 0;
			}

			if (aAddPlusMinus || size > 0)
			{
				Bitmap bm;
				FmCommon.SelectUnitImages(ac.Type, aSide, size, ac.Health, out bm, aIsRetreating);

				AddImageCenteredAt(outputDrawL, cenImageX, cenImageY, ac.Type + " unit", bm);
				string numStr = ac.Count.ToString();
				Brush considerStatus = aStatusBrush;
				if (ac.Health == AirCounter.Status.DEAD)
				{
					considerStatus = Brushes.Red;
				}

				TextDrawer textD = new TextDrawer(
					cenImageX, cenImageY, numStr,
					unitFont, considerStatus, aParent);

				SizeF plusSize;
				SetTextOffset(aParent, cenImageX, cenImageY, textD, bm, aTextDir, out plusSize, aAddPlusMinus);

				if (aAddPlusMinus)
				{
					AddButtonInDirection(aParent, outputDrawL, ac, textD, aTextDir, aBaseName, 20, 20);
				}

				outputDrawL.Add(new TextDrawer(textD.X - 1, textD.Y - 1, textD.Text, textD.ItemFont, Brushes.Black));
				outputDrawL.Add(new TextDrawer(textD.X + 2, textD.Y + 1, textD.Text, textD.ItemFont, Brushes.Black));
				outputDrawL.Add(textD);

				// The step to the next counter is image height plus 5 vertically; horizontally it
				// is width plus 15, or height plus 55 with buttons to leave room for them.
				// Example, for a 40x30 image moving right: 55 without buttons and 85 with them.
				switch (aDir)
				{
				case HeadDir.DOWN:
					cenImageY += bm.Height + 5;
					break;

				case HeadDir.UP:
					cenImageY -= bm.Height + 5;
					break;

				case HeadDir.RIGHT:
					if (aAddPlusMinus)
					{
						cenImageX += bm.Height + 55;
					}
					else
					{
						cenImageX += bm.Width + 15;
					}
					break;

				case HeadDir.LEFT:
					if (aAddPlusMinus)
					{
						cenImageX -= bm.Height + 55;
					}
					else
					{
						cenImageX -= bm.Width + 15;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Puts a minus button 5 px left of the count text and a plus button 5 px right of its
		/// measured width, with names packed so a click handler can recover the unit type. Example:
		/// text at X 100, 16 wide, with 20x20 buttons gives the minus at x 75 and the plus at x
		/// 121. Vertical centring uses the text's CenterY for LEFT and RIGHT, and its Y plus half
		/// its height minus half the button plus 1 for UP and DOWN.
		/// </summary>
		private static void AddButtonInDirection(Control aParent, List<Drawer> outputDrawL, AirCounter ac,
			TextDrawer aTextD, HeadDir aTextDir, string aButtonBaseName, int aBtnWidth, int aBtnHeight)
		{
			string buttonName;

			switch (aTextDir)
			{
			case HeadDir.LEFT:
			case HeadDir.RIGHT:
				{
					// Subtract from left + add to right
					int topBtn = aTextD.CenterY - (aBtnHeight / 2);

					buttonName = PackButtonName(aButtonBaseName, ac.Type, "minus");
					outputDrawL.Add(new TextButtonDrawer(aParent, buttonName,
						new Rectangle(aTextD.X - 5 - aBtnWidth, topBtn, aBtnWidth, aBtnHeight),
						Brushes.White, Pens.BlueViolet, "-",
						aTextD.ItemFont, Brushes.Black));

					buttonName = PackButtonName(aButtonBaseName, ac.Type, "plus");
					outputDrawL.Add(new TextButtonDrawer(aParent, buttonName,
						new Rectangle((int)(aTextD.X + 5 + aTextD.Size.Width), topBtn, aBtnWidth, aBtnHeight),
						Brushes.White, Pens.BlueViolet, "+",
						aTextD.ItemFont, Brushes.Black));
					break;
				}


			case HeadDir.UP:
			case HeadDir.DOWN:
				{
					// Subtract from left + add to right
					int topBtn = aTextD.Y + (int)(aTextD.Size.Height / 2f - (aBtnHeight / 2)) + 1;

					buttonName = PackButtonName(aButtonBaseName, ac.Type, "minus");
					outputDrawL.Add(new TextButtonDrawer(aParent, buttonName,
						new Rectangle(aTextD.X - 5 - aBtnWidth, topBtn, aBtnWidth, aBtnHeight),
						Brushes.White, Pens.BlueViolet, "-",
						aTextD.ItemFont, Brushes.Black));

					buttonName = PackButtonName(aButtonBaseName, ac.Type, "plus");
					outputDrawL.Add(new TextButtonDrawer(aParent, buttonName,
						new Rectangle((int)(aTextD.X + 5 + aTextD.Size.Width), topBtn, aBtnWidth, aBtnHeight),
						Brushes.White, Pens.BlueViolet, "+",
						aTextD.ItemFont, Brushes.Black));
					break;
				}

			}
		}

		/// <summary>
		/// Integer halves set the top-left corner; e.g. a 41x30 image at (100,100) starts at
		/// (80,85).
		/// </summary>
		public static void AddImageCenteredAt(List<Drawer> drawL, int aX, int aY, string aImageName, Bitmap aImage)
		{
			int imageLeft = aX - aImage.Width / 2;
			int imageTop = aY - aImage.Height / 2;

			drawL.Add(new ImageDrawer(imageLeft, imageTop, aImageName, aImage));
		}

		/// <summary>
		/// Moves the text's centre beside the image with a 5 px gap, measuring "+" in a fresh
		/// Graphics from the parent. For LEFT and RIGHT with buttons, the text moves a further "+"
		/// width plus 5 so the inner button fits between. Example, RIGHT: centre X 100, image 40
		/// wide, text 16 wide gives 100+20+5+8 = 133, or 148 when "+" measures 10. UP and DOWN only
		/// shift the text vertically.
		/// </summary>
		public static void SetTextOffset(Control aParent, int cenImageX, int cenImageY, TextDrawer aTextD, Bitmap bm, HeadDir aTextDir,
			out SizeF plusSize, bool aAddPlusMinus)
		{
			plusSize = new SizeF();
			using (Graphics g = aParent.CreateGraphics())
			{
				plusSize = g.MeasureString("+", aTextD.ItemFont);
			}

			switch (aTextDir)
			{
			case HeadDir.DOWN:
				{
					int centerX = cenImageX;
					int centerY = (int)(cenImageY + bm.Height / 2 + 5 + (aTextD.Size.Height / 2f));
					aTextD.ResetCenter(centerX, centerY);
					break;
				}

			case HeadDir.UP:
				{
					int centerX = cenImageX;
					int centerY = (int)(cenImageY - bm.Height / 2 - 5 - (aTextD.Size.Height / 2f));
					aTextD.ResetCenter(centerX, centerY);
					break;
				}

			case HeadDir.RIGHT:
				{
					int centerX = (int)(cenImageX + bm.Width / 2 + 5 + (aTextD.Size.Width / 2f));
					if (aAddPlusMinus)
					{
						centerX += (int)(plusSize.Width + 5);
					}

					int centerY = cenImageY;
					aTextD.ResetCenter(centerX, centerY);
					break;
				}

			case HeadDir.LEFT:
				{
					int centerX = (int)(cenImageX - bm.Width / 2 - 5 - (aTextD.Size.Width / 2f));
					if (aAddPlusMinus)
					{
						centerX -= (int)(plusSize.Width + 5);
					}
					int centerY = cenImageY;
					aTextD.ResetCenter(centerX, centerY);
					break;
				}
			}
		}

		/// <summary>
		/// Gives the text's top-left corner rather than its centre, measuring the string itself.
		/// For LEFT, the full string width is subtracted so the text ends 5 px before the image
		/// edge; e.g. centre 100, image 40, text 16 gives left 59.
		/// </summary>
		public static void SetTextOffset(MapDrawControl aDrawControl, int cenX, int cenY, string numStr, Font unitFont,
			Bitmap bm, HeadDir aTextDir, out int textLeft, out int textTop, out SizeF stringSize, out SizeF plusSize,
			bool aAddPlusMinus)
		{
			stringSize = new SizeF();
			plusSize = new SizeF();
			textLeft = 0;
			textTop = 0;
			using (Graphics g = aDrawControl.CreateGraphics())
			{
				stringSize = g.MeasureString(numStr, unitFont);
				plusSize = g.MeasureString("+", unitFont);
			}

			switch (aTextDir)
			{
			case HeadDir.DOWN:
				{
					int centerX = cenX;
					int centerY = (int)(cenY + bm.Height / 2 + 5 + (stringSize.Height / 2f));
					textLeft = (int)(centerX - (stringSize.Width / 2f));
					textTop = (int)(centerY - (stringSize.Height / 2f));
					break;
				}

			case HeadDir.UP:
				{
					int centerX = cenX;
					int centerY = (int)(cenY - bm.Height / 2 - 5 - (stringSize.Height / 2f));
					textLeft = (int)(centerX - (stringSize.Width / 2f));
					textTop = (int)(centerY - (stringSize.Height / 2f));
					break;
				}

			case HeadDir.RIGHT:
				{
					textLeft = cenX + bm.Width / 2 + 5;
					if (aAddPlusMinus)
					{
						textLeft += (int)(plusSize.Width + 5);
					}
					textTop = (int)(cenY - (stringSize.Height / 2f));
					break;
				}

			case HeadDir.LEFT:
				{
					textLeft = (int)(cenX - bm.Width / 2 - 5 - stringSize.Width);
					if (aAddPlusMinus)
					{
						textLeft -= (int)(plusSize.Width + 5);
					}
					textTop = (int)(cenY - (stringSize.Height / 2f));
					break;
				}
			}
		}

		/// <summary>
		/// Used both for the direction counters stack in and for the side of the image their text
		/// sits on.
		/// </summary>
		public enum HeadDir
		{
			LEFT,
			RIGHT,
			UP,
			DOWN
		}

		/// <summary>
		/// Adds the raid report header only when raids exist, then resolves each raid. After each
		/// raid the target site's remaining HP is stored as its after-combat HP on both the current
		/// and the previous fronts. A site missing from the previous fronts shows an error box, and
		/// the loop carries on.
		/// </summary>
		private void ResolveRaids(List<ResultLine> mesgs)
		{
			bool use1 = true;

			if (Utility.Work.Raids.GetCount() > 0)
			{
				mesgs.Add(new ResultLine("Air Raids", Utility.HeaderBrush, ResultBox.CenterState.CENTER));
				mesgs.Add(new ResultLine());
				mesgs.Add(RaidReportLine("LOCATION", "OPPOSED", "DAMAGE", Utility.HeaderBrush));
			}

			for (int i = 0; i < Utility.Work.Raids.GetCount(); ++i)
			{
				RaidItem ri = Utility.Work.Raids[i];
				ResolveRaid(ri, ref use1, mesgs);

				SiteItem fSite = Utility.Work.Fronts.GetSiteById(ri.TargetSiteIdValue);
				fSite.HpAfterCombatValue = fSite.HpValue;

				SiteItem pSite = Utility.Work.PreviousFronts.GetSiteById(ri.TargetSiteIdValue);

				if (pSite == null)
				{
					ResultBox.ShowError("Could not find Site " + ri.TargetSiteIdValue + " for prev turn",
						null, ResultBox.CenterState.CENTER, MessageBoxButtons.OK);
				}
				else
				{
					pSite.HpAfterCombatValue = fSite.HpValue;
				}
			}

			// The previous-turn raid list is built after every raid is resolved, so it includes
			// bomb damage and plane records. The small map moves to the previous slot and the
			// current one is cleared.
			Utility.Work.PreviousRaids = new RaidList(Utility.Work.Raids);
			Utility.Work.PreviousSmallMap = Utility.Work.SmallMap;
			Utility.Work.SmallMap = null;

			Utility.Work.Fronts.CurIdxValue = 0;
		}

		/// <summary>
		/// Gets the four plane groups, detail messages and damage from the raid. Surviving bombers
		/// are total minus losses, and bomb damage is rolled only when the site still has HP and
		/// some bombers survive. A raid counts as opposed when any axis interceptors flew or the
		/// site has AA cover.
		/// </summary>
		private void ResolveRaid(RaidItem ri, ref bool use1, List<ResultLine> mesgs)
		{
			string opposed = "";
			string damage = "";

			MilUnitList alliedBmb, alliedMtFtr, axisFtrInt, axisFtrMtInt;

			SiteItem si = Utility.Work.Fronts.GetSiteById(ri.TargetSiteIdValue);
			string sitename = (si != null ? si.GetSiteLocation() : "Site #" + ri.TargetSiteIdValue);

			use1 = !use1;
			int targetDamage;
			List<Kvp> addResults = new List<Kvp>();
			List<string> raidMesgL = ri.RaidResults(out alliedBmb, out alliedMtFtr, out axisFtrInt, out axisFtrMtInt, out targetDamage, addResults);

			int bmbLeft = alliedBmb.GetTotalCount() - alliedBmb.GetTotalLosses();

			// Cleared first so a raid that does no damage reports 0.
			ri.BombDamage = 0;

			Brush brsh = Brushes.Black;

			string destroyedMesg = "";
			raidMesgL.Add("");
			bool aaOpposed = Utility.Work.IsAaOpposed(si);

			bool isOpposed = (axisFtrInt.GetTotalCount() > 0 | aaOpposed);
			opposed = (isOpposed ? "Opposed" : "Unopposed");
			string raidMesg = "    Raid is " + (isOpposed ? "opposed (-2 Column bombing)" : "unopposed");

			if (si.HpValue > 0 && bmbLeft > 0)
			{
				int newDmg;
				BomberDamage(si, bmbLeft, isOpposed, alliedBmb, out newDmg, ref damage, ref brsh, ref raidMesg, ref destroyedMesg);
				ri.BombDamage = newDmg;
			}
			else
			{
				brsh = Utility.HappyBrush;
				damage = "No damage";
				raidMesg += " - No damage done to target";
			}

			ReportAirResults(mesgs, raidMesgL, raidMesg, destroyedMesg, sitename, opposed, damage, brsh);

			// The raid's record holds, per type, the planes that flew and all of their losses. It is
			// taken before ReloadAirStock takes the losses off the counts, and as AddToStock keeps
			// an existing entry's Loss, the second group's losses are added to it here.
			foreach (MilUnitItem af in axisFtrInt)
			{
				ri.AxisPlanesValue.AddToStock(af);
			}
			foreach (MilUnitItem af in axisFtrMtInt)
			{
				MilUnitItem recorded = ri.AxisPlanesValue.GetType(af.TypeValue);
				ri.AxisPlanesValue.AddToStock(af);
				if (recorded != null)
				{
					recorded.Loss += af.Loss;
				}
			}

			// Survivors of a night raid are not returned to the axis plane stock here.
			if (ri.RType != RaidItem.RaidType.NIGHT)
			{
				ReloadAirStock(Utility.Work.AxisPlanes, axisFtrInt, axisFtrMtInt);
			}

			ri.AlliedPlanesValue.AddToStock(alliedBmb);
			ri.AlliedPlanesValue.AddToStock(alliedMtFtr);
		}

		/// <summary>
		/// The one-line summary goes to the turn messages, and the raid and destruction lines go to
		/// the list that ri.RaidResults returned.
		/// </summary>
		private void ReportAirResults(List<ResultLine> mesgs, List<string> raidMesgs, string raidMesg, string destroyedMesg,
			string sitename, string opposedPart, string damagePart, Brush brsh)
		{
			mesgs.Add(RaidReportLine(sitename, opposedPart, damagePart, brsh));
			raidMesgs.Add(raidMesg);

			if (destroyedMesg.Length > 0)
			{
				raidMesgs.Add(destroyedMesg);
			}
		}

		/// <summary>
		/// Returns only survivors to stock, changing each item's count in place: count 5 with loss
		/// 2 becomes 3 and is added, while count 2 with loss 2 is not added at all.
		/// </summary>
		private void ReloadAirStock(MilUnitList planes, MilUnitList axisBmbInt, MilUnitList axisFtrInt)
		{
			foreach (MilUnitItem af in axisBmbInt)
			{
				if (af.CountValue > af.Loss)
				{
					af.CountValue -= af.Loss;
					planes.AddToStock(af);
				}
			}
			foreach (MilUnitItem af in axisFtrInt)
			{
				if (af.CountValue > af.Loss)
				{
					af.CountValue -= af.Loss;
					planes.AddToStock(af);
				}
			}
		}

		/// <summary>
		/// Sets modifiers from the opposed flag alone, with night, two-column and quarter-bomber
		/// options off. It then rolls damage from the weighted bomb count with a full result of 2.
		/// Damage is clamped to the site's HP, so HP 3 and a roll of 5 give 3 damage and HP 0, and
		/// the site is reported destroyed. The "Destroyed" damage label is set only for army
		/// factories; other sites keep the incoming label. Zero damage turns the brush happy.
		/// </summary>
		private void BomberDamage(SiteItem si, int bmbLeft, bool isOpposed, MilUnitList alliedBombers, out int bombDamage,
			ref string damagePart, ref Brush brsh, ref string raidMesg, ref string destroyedMesg)
		{
			bool twoColMods = false;
			bool isNight = false;
			bool quarterBombers = false;

			int axisModifier, alliedModifier;
			AirCombatTables.SetModifiers(isOpposed, twoColMods, isNight, quarterBombers,
				out alliedModifier, out axisModifier);

			int fullCr = 2;
			int bombs = GetBombs(alliedBombers);
			bombDamage = Utility.Acts.RollCombatResult(ref Utility.rnd, bombs, fullCr,
				alliedModifier, axisModifier);

			if (bombDamage > si.HpValue)
			{
				bombDamage = si.HpValue;
			}
			si.HpValue -= bombDamage;

			if (si.HpValue <= 0)
			{
				if (si.IsArmyFactory())
				{
					damagePart = "*** Destroyed ***";
				}
				brsh = Utility.UnhappyBrush;
				raidMesg += " *** destroyed *** ";
				destroyedMesg = "    *** Installation at " + si.NameValue + " destroyed ***";
			}
			else
			{
				if (bombDamage < 1)
				{
					brsh = Utility.HappyBrush;
				}

				damagePart = bombDamage + " pts damage";
				raidMesg += " - " + bombDamage + " pts damage ";
			}
		}

		/// <summary>
		/// Weights surviving bombers by type, truncating each product separately. For example 7
		/// BASBMB with 2 lost give 10, and 3 INTBMB give 4 from 4.5. Types outside these four add
		/// nothing.
		/// </summary>
		private int GetBombs(MilUnitList alliedBombers)
		{
			int bombs = 0;
			foreach (MilUnitItem bm in alliedBombers)
			{
				switch (bm.TypeValue)
				{
				case MilUnitItem.UnitType.BASBMB:
					bombs += (int)((bm.CountValue - bm.Loss) * 2.00);
					break;

				case MilUnitItem.UnitType.INTBMB:
					bombs += (int)((bm.CountValue - bm.Loss) * 1.50);
					break;

				case MilUnitItem.UnitType.ADVBMB:
					bombs += (int)((bm.CountValue - bm.Loss) * 1.25);
					break;

				case MilUnitItem.UnitType.JETBMB:
					bombs += (int)((bm.CountValue - bm.Loss) * 1.00);
					break;
				}
			}
			return bombs;
		}

		private ResultLine RaidReportLine(string aLoc, string aOpposed, string aDamage, Brush aBrush)
		{
			// Columns are left-aligned and padded to 36, 12 and 32 characters; longer values are
			// not cut and push the later columns to the right.
			string rLine = string.Format("{0,-36} {1,-12} {2,-32}", aLoc, aOpposed, aDamage);

			return new ResultLine(rLine, aBrush, ResultBox.CenterState.CENTER);
		}
	}
}
