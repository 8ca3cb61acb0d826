/*
 * Picks and arranges the pictures used on unit display screens. SelectUnitImages turns a unit's
 * type, side, strength, status and retreat flag into one bitmap from the project resources. Each
 * choice goes through SelectByCount, which picks one of three strength pictures or falls back to
 * the error box. GetTextSize measures a string against a control's drawing surface. DisplayAA
 * places a label under three picture boxes and shows none, one, two or all of them by AA level.
 * The class keeps no state of its own, so the methods can be called in any order, but DisplayAA
 * changes the controls it is given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crisis
{
    public static class FmCommon
    {
        /// <summary>
        /// タイトル文字列を表示するのに必要なサイズを計測
        /// </summary>
        public static SizeF GetTextSize(Control aParent, String aText, Font aFont)
        {
            // CreateGraphics gives a Graphics bound to this control's surface, so the measurement
            // follows that surface's resolution; the using block disposes it even though the
            // return leaves the block early.
            using (Graphics g = aParent.CreateGraphics())
            {
                // MeasureString returns a fractional SizeF in pixels and adds a little padding
                // around the glyphs, so the size is slightly larger than the drawn ink; callers
                // that need a Size must round it themselves.
                return g.MeasureString(aText, aFont);
            }
        }

        /// <summary>
        /// ユニット表示画面の画像を選択
        /// </summary>
        public static void SelectUnitImages(MilUnitItem.UnitType aType, Utility.Side aSide, int aCount, AirCounter.Status aStatus, out Bitmap pic1, bool aIsRetreating)
        {
            // Every branch assigns pic1 exactly once before its break. The compiler needs this for
            // an out parameter, so a new case must assign it on every path. Type picks the artwork
            // family, side picks the national set, and status picks live or Dead. Retreat only
            // matters for the ground units.
            switch (aType)
            {
                case MilUnitItem.UnitType.BASBMB:
                    // Any status other than Healthy takes the Dead set, so a new status value
                    // would be drawn as dead.
                    pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                        SelectByCount(aCount, Properties.Resources.basBmb1, Properties.Resources.basBmb2, Properties.Resources.basBmb3) :
                        SelectByCount(aCount, Properties.Resources.basBmb1Dead, Properties.Resources.basBmb2Dead, Properties.Resources.basBmb3Dead);
                    break;
                // All four bomber cases follow one pattern and differ only in resource set. Side
                // and aIsRetreating are never read for bombers, so a retreating bomber looks the
                // same as one that is not.
                case MilUnitItem.UnitType.INTBMB:
                    pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                        SelectByCount(aCount, Properties.Resources.intBmb1, Properties.Resources.intBmb2, Properties.Resources.intBmb3) :
                        SelectByCount(aCount, Properties.Resources.intBmb1Dead, Properties.Resources.intBmb2Dead, Properties.Resources.intBmb3Dead);
                    break;
                // For an advanced bomber with aStatus ALIVE and aCount 10, SelectByCount returns
                // advBmb3; the same bomber with any other status and count 10 returns advBmb3Dead.
                case MilUnitItem.UnitType.ADVBMB:
                    pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                        SelectByCount(aCount, Properties.Resources.advBmb1, Properties.Resources.advBmb2, Properties.Resources.advBmb3) :
                        SelectByCount(aCount, Properties.Resources.advBmb1Dead, Properties.Resources.advBmb2Dead, Properties.Resources.advBmb3Dead);
                    break;
                case MilUnitItem.UnitType.JETBMB:
                    pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                        SelectByCount(aCount, Properties.Resources.jetBmb1, Properties.Resources.jetBmb2, Properties.Resources.jetBmb3) :
                        SelectByCount(aCount, Properties.Resources.jetBmb1Dead, Properties.Resources.jetBmb2Dead, Properties.Resources.jetBmb3Dead);
                    break;
                case MilUnitItem.UnitType.BASFTR:
                    // Only the Ger side gets the Air pictures; every other side, Sov included,
                    // gets the Ftr set.
                    if (aSide == Utility.Side.AXIS)
                    {
                        // For an AXIS base fighter that is ALIVE with count 5, this branch yields
                        // basAir2.
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            SelectByCount(aCount, Properties.Resources.basAir1, Properties.Resources.basAir2, Properties.Resources.basAir3) :
                            SelectByCount(aCount, Properties.Resources.basAir1Dead, Properties.Resources.basAir2Dead, Properties.Resources.basAir3Dead);
                    }
                    else
                    {
                        // Every side other than AXIS lands here, so a new side value would also
                        // get the Ftr pictures without any change here.
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            SelectByCount(aCount, Properties.Resources.basFtr1, Properties.Resources.basFtr2, Properties.Resources.basFtr3) :
                            SelectByCount(aCount, Properties.Resources.basFtr1Dead, Properties.Resources.basFtr2Dead, Properties.Resources.basFtr3Dead);
                    }
                    break;
                // Each fighter tier repeats the same two-way split on AXIS, so a change to which
                // side gets which set must be made in all four fighter cases.
                case MilUnitItem.UnitType.INTFTR:
                    if (aSide == Utility.Side.AXIS)
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            SelectByCount(aCount, Properties.Resources.intAir1, Properties.Resources.intAir2, Properties.Resources.intAir3) :
                            SelectByCount(aCount, Properties.Resources.intAir1Dead, Properties.Resources.intAir2Dead, Properties.Resources.intAir3Dead);
                    }
                    else
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            SelectByCount(aCount, Properties.Resources.intFtr1, Properties.Resources.intFtr2, Properties.Resources.intFtr3) :
                            SelectByCount(aCount, Properties.Resources.intFtr1Dead, Properties.Resources.intFtr2Dead, Properties.Resources.intFtr3Dead);
                    }
                    break;
                case MilUnitItem.UnitType.ADVFTR:
                    if (aSide == Utility.Side.AXIS)
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            SelectByCount(aCount, Properties.Resources.advAir1, Properties.Resources.advAir2, Properties.Resources.advAir3) :
                            SelectByCount(aCount, Properties.Resources.advAir1Dead, Properties.Resources.advAir2Dead, Properties.Resources.advAir3Dead);
                    }
                    else
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            SelectByCount(aCount, Properties.Resources.advFtr1, Properties.Resources.advFtr2, Properties.Resources.advFtr3) :
                            SelectByCount(aCount, Properties.Resources.advFtr1Dead, Properties.Resources.advFtr2Dead, Properties.Resources.advFtr3Dead);
                    }
                    break;
                case MilUnitItem.UnitType.JETFTR:
                    if (aSide == Utility.Side.AXIS)
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            SelectByCount(aCount, Properties.Resources.jetAir1, Properties.Resources.jetAir2, Properties.Resources.jetAir3) :
                            SelectByCount(aCount, Properties.Resources.jetAir1Dead, Properties.Resources.jetAir2Dead, Properties.Resources.jetAir3Dead);
                    }
                    else
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            SelectByCount(aCount, Properties.Resources.jetFtr1, Properties.Resources.jetFtr2, Properties.Resources.jetFtr3) :
                            SelectByCount(aCount, Properties.Resources.jetFtr1Dead, Properties.Resources.jetFtr2Dead, Properties.Resources.jetFtr3Dead);
                    }
                    break;
                // For tanks, the retreat flag is only checked inside the ALIVE branch. A dead unit
                // shows its Dead picture whether or not it is retreating.
                case MilUnitItem.UnitType.BASTANK:
                    if (aSide == Utility.Side.AXIS)
                    {
                        // Ground units pass the same bitmap three times, so strength never changes
                        // their picture; only an unlisted count still turns it into the error box.
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            ((aIsRetreating)?
                            SelectByCount(aCount, Properties.Resources.basPz40Ret, Properties.Resources.basPz40Ret, Properties.Resources.basPz40Ret):
                            SelectByCount(aCount, Properties.Resources.basPz40, Properties.Resources.basPz40, Properties.Resources.basPz40)) :
                            SelectByCount(aCount, Properties.Resources.basPz40Dead, Properties.Resources.basPz40Dead, Properties.Resources.basPz40Dead);
                    }
                    else
                    {
                        // Every non-AXIS side, EASTALLY included, gets the Tank40 pictures for the
                        // base tier. Only the intermediate and advanced tiers have a separate
                        // EASTALLY set.
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?                            
                            ((aIsRetreating) ?
                            SelectByCount(aCount, Properties.Resources.basTank40Ret, Properties.Resources.basTank40Ret, Properties.Resources.basTank40Ret) :
                            SelectByCount(aCount, Properties.Resources.basTank40, Properties.Resources.basTank40, Properties.Resources.basTank40)) :
                            SelectByCount(aCount, Properties.Resources.basTank40Dead, Properties.Resources.basTank40Dead, Properties.Resources.basTank40Dead);
                    }
                    break;
                // INTTANK and ADVTANK split three ways: AXIS, EASTALLY, and all other sides.
                // BASTANK and MONSTERTANK split only two ways.
                case MilUnitItem.UnitType.INTTANK:
                    if (aSide == Utility.Side.AXIS)
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            ((aIsRetreating) ?
                            SelectByCount(aCount, Properties.Resources.intPz40Ret, Properties.Resources.intPz40Ret, Properties.Resources.intPz40Ret) :
                            SelectByCount(aCount, Properties.Resources.intPz40, Properties.Resources.intPz40, Properties.Resources.intPz40)) :
                            SelectByCount(aCount, Properties.Resources.intPz40Dead, Properties.Resources.intPz40Dead, Properties.Resources.intPz40Dead);
                    }
                    else if (aSide == Utility.Side.EASTALLY)
                    {
                        // For an EASTALLY unit that is ALIVE and retreating, this branch returns
                        // intSovTank40Ret at count 0, 1, 5 or 10, and the error box at any other
                        // count.
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            ((aIsRetreating) ?
                            SelectByCount(aCount, Properties.Resources.intSovTank40Ret, Properties.Resources.intSovTank40Ret, Properties.Resources.intSovTank40Ret) :
                            SelectByCount(aCount, Properties.Resources.intSovTank40, Properties.Resources.intSovTank40, Properties.Resources.intSovTank40)) :
                            SelectByCount(aCount, Properties.Resources.intSovTank40Dead, Properties.Resources.intSovTank40Dead, Properties.Resources.intSovTank40Dead);
                    }
                    else
                    {
                        // Any side that is neither AXIS nor EASTALLY falls through to the plain
                        // Tank40 set.
                        pic1 =  (aStatus == AirCounter.Status.ALIVE) ?
                            ((aIsRetreating) ?
                            SelectByCount(aCount, Properties.Resources.intTank40Ret, Properties.Resources.intTank40Ret, Properties.Resources.intTank40Ret) :
                            SelectByCount(aCount, Properties.Resources.intTank40, Properties.Resources.intTank40, Properties.Resources.intTank40)) :
                             SelectByCount(aCount, Properties.Resources.intTank40Dead, Properties.Resources.intTank40Dead, Properties.Resources.intTank40Dead);
                    }
                    break;
                case MilUnitItem.UnitType.ADVTANK:
                    if (aSide == Utility.Side.AXIS)
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            ((aIsRetreating) ?
                            SelectByCount(aCount, Properties.Resources.advPz40Ret, Properties.Resources.advPz40Ret, Properties.Resources.advPz40Ret) :
                            SelectByCount(aCount, Properties.Resources.advPz40, Properties.Resources.advPz40, Properties.Resources.advPz40)) :
                             SelectByCount(aCount, Properties.Resources.advPz40Dead, Properties.Resources.advPz40Dead, Properties.Resources.advPz40Dead);
                    }
                    else if (aSide == Utility.Side.EASTALLY)
                    {
                        // Like the intermediate tier, only EASTALLY reaches the SovTank set here;
                        // AXIS was taken by the branch above.
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            ((aIsRetreating) ?
                            SelectByCount(aCount, Properties.Resources.advSovTank40Ret, Properties.Resources.advSovTank40Ret, Properties.Resources.advSovTank40Ret) :
                            SelectByCount(aCount, Properties.Resources.advSovTank40, Properties.Resources.advSovTank40, Properties.Resources.advSovTank40)) :
                            SelectByCount(aCount, Properties.Resources.advSovTank40Dead, Properties.Resources.advSovTank40Dead, Properties.Resources.advSovTank40Dead);
                    }
                    else
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            ((aIsRetreating) ?
                            SelectByCount(aCount, Properties.Resources.advTank40Ret, Properties.Resources.advTank40Ret, Properties.Resources.advTank40Ret) :
                            SelectByCount(aCount, Properties.Resources.advTank40, Properties.Resources.advTank40, Properties.Resources.advTank40)) :
                            SelectByCount(aCount, Properties.Resources.advTank40Dead, Properties.Resources.advTank40Dead, Properties.Resources.advTank40Dead);
                    }
                    break;
                // MONSTERTANK has no EASTALLY branch, so an EASTALLY unit of this type shows the
                // monTank40 pictures.
                case MilUnitItem.UnitType.MONSTERTANK:
                    if (aSide == Utility.Side.AXIS)
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            ((aIsRetreating) ?
                            SelectByCount(aCount, Properties.Resources.monPz40Ret, Properties.Resources.monPz40Ret, Properties.Resources.monPz40Ret) :
                            SelectByCount(aCount, Properties.Resources.monPz40, Properties.Resources.monPz40, Properties.Resources.monPz40)) :
                            SelectByCount(aCount, Properties.Resources.monPz40Dead, Properties.Resources.monPz40Dead, Properties.Resources.monPz40Dead);
                    }
                    else
                    {
                        pic1 = (aStatus == AirCounter.Status.ALIVE) ?
                            ((aIsRetreating) ?
                            SelectByCount(aCount, Properties.Resources.monTank40Ret, Properties.Resources.monTank40Ret, Properties.Resources.monTank40Ret) :
                            SelectByCount(aCount, Properties.Resources.monTank40, Properties.Resources.monTank40, Properties.Resources.monTank40)) :
                            SelectByCount(aCount, Properties.Resources.monTank40Dead, Properties.Resources.monTank40Dead, Properties.Resources.monTank40Dead);
                    }
                    break;
                // These two types ignore side, strength, status and retreat and always show one
                // fixed picture.
                case MilUnitItem.UnitType.AA:
                    pic1 = Properties.Resources.aagun;
                    break;
                // As with AA, this case reads none of the other arguments, so a count that would
                // give the error box for other types still shows infl here.
                case MilUnitItem.UnitType.INFL:
                    pic1 = Properties.Resources.infl;
                    break;
                // Unknown types show the error box so the out parameter is always assigned and the
                // gap is visible on screen.
                default:
                    pic1 = Properties.Resources.ErrBox;
                    break;
            }
        }

        /// <summary>
        /// ユニット数に応じた画像を選択
        /// </summary>
        private static Bitmap SelectByCount(int aCount, Bitmap aPic1, Bitmap aPic5, Bitmap aPic10)
        {
            // Only counts 0, 1, 5 and 10 have pictures: 0 and 1 take the first bitmap, 5 the
            // second, 10 the third. Any other strength, such as 3 or 7, falls to the error box
            // rather than the nearest size, so new strength steps need a case here.
            switch (aCount)
            {
                // Zero shares the first picture with one, so a unit at strength 0 still shows its
                // smallest picture instead of the error box.
                case 0:
                case 1:
                    return aPic1;
                // For a live base bomber, count 5 returns aPic5, which the caller filled with
                // basBmb2.
                case 5:
                    return aPic5;
                case 10:
                    return aPic10;
                default:
                    // Negative counts also land here. So does any count above 10, e.g. 12, because
                    // the match is exact and not by range.
                    return Properties.Resources.ErrBox;
            }
        }

        /// <summary>
        /// AA画像を選択
        /// </summary>
        public static void DisplayAA(AirCombatTables.AaType aAALevel, PictureBox aPb1, PictureBox aPb2, PictureBox aPb3, Label aAaLbl)
        {
            // The label sits 40 pixels below the first box, so the boxes are taken to be about
            // that tall.
            aAaLbl.Location = new Point(aPb1.Location.X, aPb1.Location.Y + 40);
            // Width runs from the left edge of the first box to the right edge of the third, e.g.
            // boxes at X 10 and 90 with width 32 give 90 - 10 + 32 = 112.
            aAaLbl.Width = aPb3.Location.X - aPb1.Location.X + aPb3.Width;
            // Each case sets all three boxes' visibility plus the label's text, AutoSize and
            // alignment. A box shown by an earlier call is therefore hidden again when the level
            // drops.
            switch (aAALevel)
            {
                // Light shows only the middle box so a single marker stays centred under the
                // label.
                case AirCombatTables.AaType.LIGHT:
                    aPb1.Visible = false;
                    // Only the middle box is visible, so with the label spanning all three boxes,
                    // the single marker sits under the label's centre.
                    aPb2.Visible = true;
                    aPb3.Visible = false;
                    // The label text is a fixed English string, not a resource, so it does not
                    // change with the UI language.
                    aAaLbl.Text = @"Light AA";
                    // AutoSize is turned off so the width computed above stays in force. With it
                    // on, the label would shrink to fit its text, and MiddleCenter would have no
                    // spare width to centre within.
                    aAaLbl.AutoSize = false;
                    aAaLbl.TextAlign = ContentAlignment.MiddleCenter;
                    break;
                case AirCombatTables.AaType.MEDIUM:
                    // Medium shows the first two boxes and hides the third. Unlike Light, the pair
                    // sits to the left of the label's centre rather than under it.
                    aPb1.Visible = true;
                    aPb2.Visible = true;
                    aPb3.Visible = false;
                    aAaLbl.Text = @"Medium AA";
                    aAaLbl.AutoSize = false;
                    aAaLbl.TextAlign = ContentAlignment.MiddleCenter;
                    break;
                case AirCombatTables.AaType.HEAVY:
                    // Heavy is the only level that shows all three boxes, filling the full span
                    // the label width was computed from.
                    aPb1.Visible = true;
                    aPb2.Visible = true;
                    aPb3.Visible = true;
                    aAaLbl.Text = @"Heavy AA";
                    aAaLbl.AutoSize = false;
                    aAaLbl.TextAlign = ContentAlignment.MiddleCenter;
                    break;
                // Any level other than light, medium or heavy hides all three boxes and reads as
                // no AA.
                default:
                    // This branch also covers any AaType value added later, which would show as No
                    // AA until it gets its own case.
                    aPb1.Visible = false;
                    aPb2.Visible = false;
                    aPb3.Visible = false;
                    aAaLbl.Text = @"No AA";
                    aAaLbl.AutoSize = false;
                    // Centering is set again in every branch, even though it is the same value, so
                    // the label looks the same whichever level came before.
                    aAaLbl.TextAlign = ContentAlignment.MiddleCenter;
                    break;
            }
        }
    }
}
