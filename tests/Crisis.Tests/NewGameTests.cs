/*
 * Exercises the new-game flow from the title screen. One path starts a random game at a chosen
 * level; the other starts a selected game, where options in NewGameForm are checked before OK.
 * StartSelected presses the level and start buttons that raise the dialog. PickAndOk builds the
 * Answer callback that checks options by their text, queues the OK click and records whether a
 * refusal left the dialog open. Each test then checks the state, the difficulty, or the units,
 * research or regions the chosen option changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crisis;
using Xunit;

namespace Crisis.Tests
{
    public class NewGameTests
    {
        private static void StartSelected(Game g, GameAttributeComplexList.GameLevel aLevel)
        {
            // The button name is packed from "gametype", "selected" and the level's enum name, so
            // the level clicked here is the one the dialog judges the picks against.
            g.Click(Utility.PackButtonNameGeneral("gametype", "selected", aLevel.ToString()));
            g.Click("start");
        }

        /// <summary>Checks the dialog's option whose text starts with aShortName.</summary>
        private static void Pick(Control aParent, string aShortName)
        {
            // Nested controls are searched recursively, so options inside containers are found.
            // Every radio button whose text starts with the short name followed by " (" gets
            // checked, so "Jets" cannot match an option whose text only begins with "Jets" and
            // then continues with other words.
            foreach (Control c in aParent.Controls)
            {
                if (c is RadioButton rb && rb.Text.StartsWith(aShortName + " ("))
                {
                    rb.Checked = true;
                }
                Pick(c, aShortName);
            }
        }

        [Fact]
        public void RandomGameAtExpertSuitsTheLevel()
        {
            using (var g = new Game())
            {
                g.StartRandomGame(GameAttributeComplexList.GameLevel.EXPERT);
                // A random game never shows the dialog and lands on the start-of-turn summary.
                Assert.Equal(GameStateItem.StateName.STARTT_SUMMARY, g.State);
                Assert.Equal(GameAttributeComplexList.GameLevel.EXPERT, Utility.Work.DifficultyLevel);
                string errmsg;
                // errmsg is passed as the failure message, so a range failure reports its reason.
                Assert.True(Utility.Work.GameAttributes.IsInDifficultyRange(GameAttributeComplexList.GameLevel.EXPERT, out errmsg), errmsg);
                Assert.DoesNotContain(g.Seen, f => f is NewGameForm);
                Assert.Contains(g.Seen, f => f.Text == "Turn Summary");
                g.Click("nextBtn");
                Assert.Equal(GameStateItem.StateName.INDUSTRY, g.State);
                // The industry screen's title must end with the opening turn's date.
                Assert.EndsWith("December 1, 1943", g.Control<Label>("titleLbl").Text);
            }
        }

        /// <summary>
        /// Answers the new game dialog: checks the options, then clicks OK once, outside the
        /// harness's timer tick so that a refusal's ResultBox gets answered too. A dialog still
        /// open after a refusal is cancelled; aOpenAfterRefusal tells whether it was.
        /// </summary>
        private static Func<Form, DialogResult?> PickAndOk(Game g, List<bool> aOpenAfterRefusal, params string[] aShortNames)
        {
            // clicked is captured by the lambda, so the options are checked and OK is queued only
            // on the first call, however often the callback runs for this dialog.
            bool clicked = false;
            return f =>
            {
                // Any dialog other than NewGameForm, including a ResultBox, is closed with OK.
                if (!(f is NewGameForm ngf)) return DialogResult.OK;
                // Once a ResultBox has been seen, OK was refused. The dialog's state is recorded,
                // and then it is cancelled so the test can finish.
                if (g.Seen.OfType<ResultBox>().Any())
                {
                    // Records true when the dialog was still visible with no result set, meaning
                    // the refusal left it open.
                    aOpenAfterRefusal.Add(ngf.Visible && ngf.DialogResult == DialogResult.None);
                    return DialogResult.Cancel;
                }
                if (!clicked)
                {
                    clicked = true;
                    // Options are checked before the click is queued, so OK sees them selected.
                    foreach (string name in aShortNames) Pick(ngf, name);
                    ngf.BeginInvoke(new Action(() => Game.Get<Button>(ngf, "okBtn").PerformClick()));
                }
                // Returning null gives no result, leaving the dialog open until the queued click
                // or a later call settles it.
                return null;
            };
        }

        [Fact]
        public void SelectedGameRefusesPicksThatDoNotSuitTheLevel()
        {
            using (var g = new Game())
            {
                var openAfterRefusal = new List<bool>();
                // A single advantage at HARD is refused; the messages below state the required
                // balance and what was picked.
                g.Answer = PickAndOk(g, openAfterRefusal, "Jets");
                StartSelected(g, GameAttributeComplexList.GameLevel.HARD);
                string lines = string.Join("|", g.ResultLines());
                Assert.Contains("Error: A HARD game has 1 more disadvantage than advantages.", lines);
                Assert.Contains("You have selected 1 advantage and 0 disadvantages.", lines);
                // Exactly one refusal was seen, and the dialog was still open at that moment.
                Assert.Equal(new[] { true }, openAfterRefusal);
                // After the cancel the game stays on the title screen.
                Assert.Equal(GameStateItem.StateName.TITLE, g.State);
            }
        }

        [Fact]
        public void SelectedGameStartsWithJets()
        {
            using (var g = new Game())
            {
                var openAfterRefusal = new List<bool>();
                g.Answer = PickAndOk(g, openAfterRefusal, "Jets");
                StartSelected(g, GameAttributeComplexList.GameLevel.EASY);
                // No refusal happened, so EASY accepts one advantage on its own.
                Assert.Empty(openAfterRefusal);
                Assert.Equal(GameStateItem.StateName.STARTT_SUMMARY, g.State);
                Assert.True(Utility.Work.Research.GetResearch(ResearchItem.JETAIR_NAME).IsResearched());
                // The Jets option completes jet research, gives three JETFTR and records
                // START_JET_ID as chosen.
                Assert.Equal(3, Utility.Work.AxisPlanes.GetType(MilUnitItem.UnitType.JETFTR).CountValue);
                Assert.True(Utility.Work.GameAttributes.IsAttributeChosen(GameAttributeComplexList.START_JET_ID));
                Assert.Equal(GameAttributeComplexList.GameLevel.EASY, Utility.Work.DifficultyLevel);
            }
        }

        [Fact]
        public void RussianDisasterStartsTheEasternFrontThreeRegionsBack()
        {
            using (var g = new Game())
            {
                g.Answer = PickAndOk(g, new List<bool>(), "Russian Disaster");
                StartSelected(g, GameAttributeComplexList.GameLevel.HARD);
                Assert.Equal(GameStateItem.StateName.STARTT_SUMMARY, g.State);
                int axis, allied;
                Utility.Work.Fronts.GetFrontByName("Eastern").RegionsValue.CountRegionsPerSide(out axis, out allied);
                // The counts are compared as arrays, so a failure shows the Axis and Allied
                // numbers together.
                Assert.Equal(new[] { 9, 4 }, new[] { axis, allied });
            }
        }

        [Fact]
        public void AdvancedTanksJoinCentralsOneEntry()
        {
            using (var g = new Game())
            {
                g.Answer = PickAndOk(g, new List<bool>(), "Advanced Tanks");
                StartSelected(g, GameAttributeComplexList.GameLevel.EASY);
                Assert.Equal(GameStateItem.StateName.STARTT_SUMMARY, g.State);
                MilUnitList central = Utility.GetFrontByName("Central").AxisArmiesValue;
                // All ADVTANK entries on Central are collected; one entry of 12 shows the added
                // tanks were merged rather than listed separately.
                var advTanks = Enumerable.Range(0, central.GetCount()).Select(central.GetItem)
                    .Where(u => u.TypeValue == MilUnitItem.UnitType.ADVTANK).Select(u => u.CountValue);
                Assert.Equal(new[] { 12 }, advTanks);
            }
        }

        [Fact]
        public void CancelReturnsToTitle()
        {
            using (var g = new Game())
            {
                // The new-game dialog gets Cancel, and any other dialog would get OK.
                g.Answer = f => f is NewGameForm ? DialogResult.Cancel : DialogResult.OK;
                StartSelected(g, GameAttributeComplexList.GameLevel.MEDIUM);
                // Only the new-game dialog was ever shown; nothing followed the cancel.
                Assert.Single(g.Seen);
                Assert.Equal(GameStateItem.StateName.TITLE, g.State);
            }
        }
    }
}
