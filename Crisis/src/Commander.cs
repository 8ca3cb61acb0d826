/*
 * Keeps one front commander's three portraits, resolve level and cached combat power figures, and
 * turns them into drawer and button entries for a parent control. SetCombatPower looks up the
 * front by mFrontName in Utility.Work.Fronts and stores the scaled power values; Setup only reads
 * those cached fields, so SetCombatPower must run first for current numbers. AdjustForces shifts
 * tank units between the Central front and another front in proportion to each tank type's share,
 * charging Influence for repeated moves back to Central. AdjustResolve cycles Resolve through the
 * three RESOLVE constants, and Setup picks the portrait to match.
 */
using NLog;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace Crisis
{
	public class Commander
	{
        /// <summary>
        /// Resolve values checked by Setup and AdjustResolve. The default of 25 set in Reset
        /// matches none of them, so it shows the normal face, and the first AdjustResolve call
        /// turns it into RESOLVE_MANEUVER.
        /// </summary>
        public const int RESOLVE_HOLD = 15;
        public const int RESOLVE_MANEUVER = 30;
        public const int RESOLVE_WITHDRAW = 60;

        private Bitmap mFace;
        private Bitmap mYellowFace;
        private Bitmap mRedFace;
        /// <summary>
        /// Used as the lookup key for the front in SetCombatPower, and compared with "Central" to
        /// switch the air display and arrow buttons.
        /// </summary>
        public string mFrontName { get; set; }
        public int Resolve { get; set; }
        public int RetreatChance { get; set; }
        private int mFriendlyCP;
        private int mEnemyCP;
        private int mFriendlyAirCP;
        /// <summary>
        /// Setup draws nothing while this is false; every constructor sets it to true.
        /// </summary>
        private bool mShowDisplay;

        // constructor with default values
        public Commander()
        {
            Reset();
        }

        // constructor with values
        public Commander(Bitmap aFace, Bitmap aYFace, Bitmap aRFace, string aName, int aResolve) 
        {
            SetCommanderPictures(aFace, aYFace, aRFace);
            mFrontName = aName;
            Resolve = aResolve;

            mFriendlyCP = 0;
            mEnemyCP = 0;
            mFriendlyAirCP = 0;
            mShowDisplay = true;
            RetreatChance = 0;
        }

        // copy constructor
        public Commander(Commander aCommander)
        {
            // A null source falls back to the same defaults as the parameterless constructor.
            if (aCommander == null)
            {
                Reset();
                return;
            }
            // The bitmaps are shared by reference, since SetCommanderPictures only assigns fields.
            // The display flag is not copied but reset to true.
            SetCommanderPictures(aCommander.mFace, aCommander.mYellowFace, aCommander.mRedFace);
            mFrontName = aCommander.mFrontName;
            Resolve = aCommander.Resolve;

            mFriendlyCP = aCommander.mFriendlyCP;
            mEnemyCP = aCommander.mEnemyCP;
            mFriendlyAirCP = aCommander.mFriendlyAirCP;
            mShowDisplay = true;
            RetreatChance = aCommander.RetreatChance;
        }

        private void Reset()
        {
            // All three portraits get the same error image, so every Resolve value shows it.
            SetCommanderPictures(Utility.ErrorImage, Utility.ErrorImage, Utility.ErrorImage);
            mFrontName = "";
            Resolve = 25;

            mFriendlyCP = 0;
            mEnemyCP = 0;
            mFriendlyAirCP = 0;
            mShowDisplay = true;
            RetreatChance = 0;
        }

        /// <summary>
        /// Images are reported only by their size or "null"; the air combat power and the display
        /// flag are left out.
        /// </summary>
        public override string ToString()
        {
            string sFace = "null";
            if (mFace != null)
            {
                sFace = "(" + mFace.Width + "," + mFace.Height + ")";
            }
            string sYFace = "null";
            if (mYellowFace != null)
            {
                sYFace = "(" + mYellowFace.Width + "," + mYellowFace.Height + ")";
            }
            string sRFace = "null";
            if (mRedFace != null)
            {
                sRFace = "(" + mRedFace.Width + "," + mRedFace.Height + ")";
            }
            return "Face=" + sFace
                + ", YFace=" + sYFace
                + ", RFace=" + sRFace
                + ", FrontName='" + mFrontName +
                "', Resolve=" + Resolve
                + ", Retreat%=" + RetreatChance
                + ", FriendCP=" + mFriendlyCP
                + ", EnemyCP=" + mEnemyCP;
        }

        // sets new images
        public void SetCommanderPictures(Bitmap aPic, Bitmap aPicY, Bitmap aPicR)
        {
            mFace = aPic;
            mYellowFace = aPicY;
            mRedFace = aPicR;
        }

        // sets current displayed CPs
        public void SetCombatPower()
        {
            // Zeroed first, so a front name that is not found leaves all three figures at 0.
            mFriendlyCP = 0;
            mFriendlyAirCP = 0;
            mEnemyCP = 0;

            FrontItem fItem = Utility.Work.Fronts.GetFrontByName(mFrontName);
            if (fItem == null) { return; }
            // Integer division truncates at each step. For example, an Axis combat power of 21000
            // gives 21000 / 3500 = 6, and halving gives 3.
            mFriendlyCP = fItem.AxisArmiesValue.GetCombatPower(true, 100) / 3500;
            mFriendlyCP /= 2;
            // Enemy power uses the front's AlliedEfficiency, while the friendly side always passes
            // 100.
            mEnemyCP = fItem.AlliedArmiesValue.GetCombatPower(false, fItem.AlliedEfficiency) / 3500;
            if (mFrontName == "Central")
            {
                mFriendlyAirCP = Utility.Work.AxisPlanes.GetCombatPower(true, 100) / 3500;
            }
        }

        // Only draws the portrait of the front commander
        public void DrawFace(List<Drawer> aDrawL,
          int aCenterX, int aCenterY, Control aParent)
        {
            // Always centers the normal portrait, whatever the current Resolve.
            int x = aCenterX - mFace.Width / 2;
            int y = aCenterY - mFace.Height / 2;
            aDrawL.Add(new ImageDrawer(x, y, "facepic", mFace));
        }

        // Claim space and display commander portrait and resolve level
        public void Setup(List<Drawer> aDrawL,
          int aCenterX, int aCenterY, Control aParent)
        {
            if (!mShowDisplay) { return; }
            Font f1 = new Font("Arial", 12, FontStyle.Bold);
            Font f2 = new Font("Arial", 10, FontStyle.Bold);
            Font f3 = new Font("Arial", 20, FontStyle.Bold);
            // does this front include the air forces?
            bool isCentral = (mFrontName == "Central");
            // HOLD shows the red face and WITHDRAW the yellow one; MANEUVER and any other value
            // show the normal face.
            Bitmap face;
            switch (Resolve)
            {
                case RESOLVE_HOLD:
                    face = mRedFace;
                    break;
                case RESOLVE_WITHDRAW:
                    face = mYellowFace;
                    break;
                default:
                    face = mFace;
                    break;
            }
            int x = aCenterX - face.Width / 2;
            int y = aCenterY - face.Height / 2;
            // Button names combine the front name with a role ("face", "up", "down"), so buttons
            // on different fronts get distinct names.
            string nameFace = Utility.PackButtonNameGeneral("commanderBtn", mFrontName, "face");
            aDrawL.Add(new ImageButtonDrawer(aParent, nameFace, x, y, face));
            // The Central front gets no arrow buttons. On other fronts the 40x20 arrows sit 15 px
            // beyond the top and bottom edges of mFace. For example, with a 100 px face centered
            // at y=200, the up button's reference y is 200-50-15=135, so its rectangle runs from
            // 125 to 145.
            if (!isCentral)
            {
                int refX = aCenterX;
                int refY = aCenterY - mFace.Height / 2 - 5 - 10;
                nameFace = Utility.PackButtonNameGeneral("commanderBtn", mFrontName, "up");
                aDrawL.Add(new TextButtonDrawer(aParent, nameFace, new Rectangle(refX - 20, refY - 10, 40, 40 / 2),
                    Brushes.Gray, Pens.Black, "^", f1, Brushes.Black));

                refX = aCenterX;
                refY = aCenterY + mFace.Height / 2 + 5 + 10;
                nameFace = Utility.PackButtonNameGeneral("commanderBtn", mFrontName, "down");
                aDrawL.Add(new TextButtonDrawer(aParent, nameFace, new Rectangle(refX - 20, refY - 10, 40, 40 / 2),
                    Brushes.Gray, Pens.Black, "v", f2, Brushes.Black));
            }
            // Friendly power is drawn 40 px left of center. The right side shows enemy power in
            // red, or air power in blue on the Central front.
            x = aCenterX - 40;
            y = aCenterY;
            DoubleTextDraw(aDrawL, x, y, mFriendlyCP.ToString(), f3,
                Brushes.Black, Brushes.White, aParent);
            x = aCenterX + 40;
            y = aCenterY;
            if (!isCentral)
            {
                DoubleTextDraw(aDrawL, x, y, mEnemyCP.ToString(), f3,
                    Brushes.Red, Brushes.White, aParent);
            }
            else
            {
                DoubleTextDraw(aDrawL, x, y, mFriendlyAirCP.ToString(), f3,
                    Brushes.Blue, Brushes.White, aParent);
            }
        }

        public void FlipDisplay(bool isOn)
        {
            mShowDisplay = isOn;
        }

		// draws background with one string and foreground with another
		public static int DoubleTextDraw(List<Drawer> aDrawL,
			int centerX, int centerY, string aText, Font f,
				Brush aForeBrush, Brush aBackBrush, Control aParent)
		{
			// The background copy is shifted one pixel right and down and added first, so the
			// foreground text added after it sits on top and gives a shadow.
			int offsetX = 1;
			int offsetY = 1;
			int x = centerX + offsetX;
			int y = centerY + offsetY;
			TextDrawer td = new TextDrawer(x, y, aText, f, aBackBrush, aParent);
			aDrawL.Add(td);
			x = centerX;
			y = centerY;
			td = new TextDrawer(x, y, aText, f, aForeBrush, aParent);
			aDrawL.Add(td);
			// Returns the width of the foreground text.
			return (int)td.Size.Width;
		}

        public bool AdjustForces(FrontItem aActiveFront, int adj)
        {
            FrontItem central = Utility.GetFrontByName("Central");
            if (central == null)
            {
                ResultBox.ShowError("Central front could not be found", null,
                    ResultBox.CenterState.CENTER, MessageBoxButtons.OK);
                return false;
            }

            // A positive adj pulls units from Central into the active front. A negative adj sends
            // them back to Central and is made positive so it can be used as an amount.
            FrontItem from = adj > 0 ? central : aActiveFront;
            FrontItem to = adj > 0 ? aActiveFront : central;
            if (adj < 0) { adj *= -1; }

            MilUnitItem muiMonster;
            int cntMonster;
            MilUnitItem muiAdv;
            int cntAdv;
            MilUnitItem muiInt;
            int cntInt;
            MilUnitItem muiBas;
            int cntBas;
            // Counts include losses and retreats (aRemoveLosses is false). A source front with no
            // tanks cancels the move.
            int cnt = CountsByType(from.AxisArmiesValue, out muiMonster, out cntMonster,
                out muiAdv, out cntAdv, out muiInt, out cntInt, out muiBas, out cntBas, false);
            if (cnt < 1) { return false; }

            // The first move into Central is free, because HomeMove only rises after a successful
            // move there. Each later one needs confirmation and costs 5 Influence. It is refused
            // only when Influence is already negative, so a balance of 0 can drop to -5.
            if (to.NameValue == "Central" && central.HomeMove > 0)
            {
                if (Utility.Work.InfluencePoints < 0)
                {
                    List<string> tL = new List<string>()
                    {
                        "Railroad capacity going home exceeded.",
                        "", "Not enough influence to get more. Move cancelled."
                    };
                    ResultBox.ShowError(tL, null, ResultBox.CenterState.CENTER, MessageBoxButtons.OK);
                    return false;
                }
                List<string> mL = new List<string>()
                {
                    "Railroad capacity going home exceeded.",
                    "", "Move will cost 5 Influence. Do it anyway?"
                };
                DialogResult b = ResultBox.Show("Warning", mL, null, true,
                    ResultBox.CenterState.CENTER, MessageBoxButtons.YesNo);
                if (b == DialogResult.Yes) 
                { 
                    Utility.Work.InfluencePoints -= 5; 
                }
                else { return false; }
            }

            // Each tank type is moved by its own proportional share of adj, in the order monster,
            // advanced, intermediate, basic.
            if (!MovePerc(cntMonster, cnt, adj, MilUnitItem.UnitType.MONSTERTANK, from.AxisArmiesValue,
                to.AxisArmiesValue))
            {
                return false;
            }
            if (!MovePerc(cntAdv, cnt, adj, MilUnitItem.UnitType.ADVTANK, from.AxisArmiesValue,
                to.AxisArmiesValue))
            {
                return false;
            }
            if (!MovePerc(cntInt, cnt, adj, MilUnitItem.UnitType.INTTANK, from.AxisArmiesValue,
                to.AxisArmiesValue))
            {
                return false;
            }
            if (!MovePerc(cntBas, cnt, adj, MilUnitItem.UnitType.BASTANK, from.AxisArmiesValue,
                to.AxisArmiesValue))
            {
                return false;
            }
            // Counted only for moves into Central; moves out of Central never lower it.
            if (to.NameValue == "Central") { central.HomeMove++; }
            return true;
        }

        /// <summary>
        /// Returns the item and count for each of the four tank types, plus their total. With
        /// aRemoveLosses, each count drops by that type's losses and retreats.
        /// </summary>
        public static int CountsByType(MilUnitList aArmies, out MilUnitItem muiMonster, out int countMonster,
            out MilUnitItem muiAdv, out int countAdv, out MilUnitItem muiInt, out int countInt,
            out MilUnitItem muiBas, out int countBas, bool aRemoveLosses)
        {
            muiMonster = aArmies.GetType(MilUnitItem.UnitType.MONSTERTANK);
            countMonster = aRemoveLosses ? 
                MilUnitItem.GetCount(muiMonster)
                    - MilUnitItem.GetLossCount(muiMonster) - MilUnitItem.GetRetreatCount(muiMonster) :
                MilUnitItem.GetCount(muiMonster);

            muiAdv = aArmies.GetType(MilUnitItem.UnitType.ADVTANK);
            countAdv = aRemoveLosses ?
                MilUnitItem.GetCount(muiAdv)
                    - MilUnitItem.GetLossCount(muiAdv) - MilUnitItem.GetRetreatCount(muiAdv) :
                MilUnitItem.GetCount(muiAdv);

            muiInt = aArmies.GetType(MilUnitItem.UnitType.INTTANK);
            countInt = aRemoveLosses ?
                MilUnitItem.GetCount(muiInt)
                    - MilUnitItem.GetLossCount(muiInt) - MilUnitItem.GetRetreatCount(muiInt) :
                MilUnitItem.GetCount(muiInt);

            muiBas = aArmies.GetType(MilUnitItem.UnitType.BASTANK);
            countBas = aRemoveLosses ?
                MilUnitItem.GetCount(muiBas)
                    - MilUnitItem.GetLossCount(muiBas) - MilUnitItem.GetRetreatCount(muiBas) :
                MilUnitItem.GetCount(muiBas);

            return countMonster + countAdv + countInt + countBas;
        }

        private bool MovePerc(int aUnitCount, int aTotalUnitCnt,
            int aAmtToMove, MilUnitItem.UnitType aType,
            MilUnitList aFrom, MilUnitList aTo)
        {
            // A type with no units moves nothing and does not stop the remaining types.
            if (aUnitCount < 1) { return true; }
            // This amount is the type's share of the total times the requested amount, plus one,
            // truncated and then capped at the type's stock. For example, with 6 of 20 units and
            // adj 10: 6/20*10 = 3, plus 1 gives 4, so 4 units move. Every type that has units
            // moves at least one.
            int amt = (int)((aUnitCount * 1.0 / aTotalUnitCnt * aAmtToMove) + 1.0);
            if (amt > aUnitCount) { amt = aUnitCount; }
            // The same new item is deducted from the source list and added to the target list, so
            // the moved amount matches on both sides.
            MilUnitItem mui = new MilUnitItem(aType, amt);
            aFrom.DeductFromStock(mui);
            aTo.AddToStock(mui);
            return true;
        }

        public void AdjustResolve()
        {
            // The cycle runs MANEUVER to WITHDRAW to HOLD, then back to MANEUVER; any value
            // outside the three constants also becomes MANEUVER.
            switch (Resolve)
            {
                case RESOLVE_MANEUVER:
                    Resolve = RESOLVE_WITHDRAW;
                    break;
                case RESOLVE_WITHDRAW:
                    Resolve = RESOLVE_HOLD;
                    break;
                default:
                    Resolve = RESOLVE_MANEUVER;
                    break;
            }
        }
    }
}
