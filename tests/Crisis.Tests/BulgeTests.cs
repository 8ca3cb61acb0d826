/*
 * Plays a random game forward to the turn that offers the counter-offensive dialog, then checks
 * each of its three answers against the game state. The checks cover which front is recorded, the
 * result text, the chosen front's region index, and whether the month's raids remain.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Crisis;
using Xunit;

namespace Crisis.Tests
{
    public class BulgeTests
    {
        /// <summary>Plays a new game's turns up to November 1944, then starts December's with aChoice.</summary>
        private static Game StartDecember1944(DialogResult aChoice, string aFront, out int aIdxBefore)
        {
            var g = new Game();
            g.StartRandomGame(GameAttributeComplexList.GameLevel.MEDIUM);
            // Each INC_TURN entry advances one turn, and the harness answers OK to any dialog that
            // appears along the way.
            while (Utility.Work.CurrentTurn < new DateTime(1944, 11, 1))
            {
                Utility.Gsl.EnterState(GameStateItem.StateName.INC_TURN, GameStateItem.StateName.INC_TURN);
            }
            Assert.DoesNotContain(g.Seen, f => f is BulgeForm);
            // Cleared so that the later Contains check only sees dialogs from the one turn under
            // test.
            g.Seen.Clear();
            aIdxBefore = Utility.Work.Fronts.GetFrontByName(aFront).RegionsValue.CurIdxValue;
            // Only the counter-offensive dialog gets the chosen result; every other dialog still
            // gets OK.
            g.Answer = f => f is BulgeForm ? aChoice : DialogResult.OK;
            Utility.Gsl.EnterState(GameStateItem.StateName.INC_TURN, GameStateItem.StateName.INC_TURN);
            Assert.Contains(g.Seen, f => f is BulgeForm);
            return g;
        }

        [Theory]
        [InlineData(DialogResult.Yes, "Western")]
        [InlineData(DialogResult.No, "Eastern")]
        public void CounterOffensivePushesBackTheChosenFront(DialogResult aChoice, string aFront)
        {
            using (var g = StartDecember1944(aChoice, aFront, out int idxBefore))
            {
                Assert.Equal(aFront, Utility.Work.BulgeFront);
                Assert.Contains(g.ResultLines(), l => l.Contains("Pushed back Allies on " + aFront + " Front"));
                Assert.True(Utility.Work.Fronts.GetFrontByName(aFront).RegionsValue.CurIdxValue > idxBefore);
                Assert.Equal(0, Utility.Work.Raids.GetCount());
                // The month's raids are gone, yet the first previous raid has id 999 and records
                // Axis plane losses.
                Assert.Equal(999, Utility.Work.PreviousRaids[0].RaidIdValue);
                Assert.True(Utility.Work.PreviousRaids[0].AxisPlanesValue.GetTotalLosses() > 0);
            }
        }

        [Fact]
        public void NoOffensiveKeepsTheFrontsAndTheRaids()
        {
            using (var g = StartDecember1944(DialogResult.Cancel, "Western", out int idxBefore))
            {
                // With no offensive, the recorded front stays empty.
                Assert.Equal("", Utility.Work.BulgeFront);
                Assert.DoesNotContain(g.ResultLines(), l => l.Contains("Pushed back"));
                Assert.Equal(idxBefore, Utility.Work.Fronts.GetFrontByName("Western").RegionsValue.CurIdxValue);
                Assert.True(Utility.Work.Raids.GetCount() > 0);
            }
        }
    }
}
