/*
 * Checks how research is chosen and advanced. Research can be picked from the menu, gains points
 * each turn until done, and can be completed or barred by start options. It must also survive a
 * save and load, and a failed load must leave the running game intact. Choose sets an Answer
 * callback that clicks a radio button in ResearchForm and closes it with a given result. EndTurn
 * enters INC_TURN and presses Next, Asked counts how often the dialog has appeared, and
 * AdjustStart calls Form1's private StartUpGame and AdjustStart by reflection with a NewGameForm
 * whose options are marked chosen.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crisis;
using Xunit;

namespace Crisis.Tests
{
    public class ResearchTests
    {
        private static TechResearch Research { get { return Utility.Work.Research; } }

        private static string Current { get { return Research.GetCurrentResearch().NameValue; } }

        private static RadioButton Radio(ResearchForm aForm, string aName)
        {
            // First throws when no radio button has that name, so a misspelled name fails at once.
            return aForm.Controls.OfType<RadioButton>().First(r => r.Name == aName);
        }

        /// <summary>The research dialog clicks aName (if any) and closes with aResult; other dialogs get OK.</summary>
        private static void Choose(Game g, string aName, DialogResult aResult = DialogResult.OK)
        {
            g.Answer = f =>
            {
                if (!(f is ResearchForm rf)) return DialogResult.OK;
                // A null name closes the dialog without changing the selection.
                if (aName != null) Radio(rf, aName).PerformClick();
                return aResult;
            };
        }

        /// <summary>The new turn as the end of a turn's chain enters it, then on to the industry map.</summary>
        private static void EndTurn(Game g)
        {
            // The state is set straight to INC_TURN, skipping the screens that normally come
            // before it.
            Utility.Gsl.EnterState(GameStateItem.StateName.INC_TURN, GameStateItem.StateName.INC_TURN);
            g.Click("nextBtn");
        }

        private static int Asked(Game g)
        {
            return g.Seen.OfType<ResearchForm>().Count();
        }

        [Fact]
        public void MenuChoosesOnOkAndRestoresOnCancel()
        {
            using (var g = Game.AtIndustry())
            {
                Choose(g, ResearchItem.FAUST_NAME);
                g.Menu("researchToolStripMenuItem");
                ResearchForm rf = g.Seen.OfType<ResearchForm>().Last();
                // Before anything is chosen, the dialog's original research is NOTHING_NAME.
                Assert.Equal(ResearchItem.NOTHING_NAME, rf.OriginalResearch.NameValue);
                // Eight radio buttons match the eight research items, and the chosen item shows 0
                // of 20 points.
                Assert.Equal(8, rf.Controls.OfType<RadioButton>().Count());
                Assert.Contains(rf.Controls.OfType<Label>(), l => l.Text == "0 / 20");
                Assert.Equal(ResearchItem.FAUST_NAME, Current);

                Choose(g, ResearchItem.INCINFL_NAME, DialogResult.Cancel);
                g.Menu("researchToolStripMenuItem");
                // Cancel restores the earlier choice even though INCINFL was clicked.
                Assert.Equal(ResearchItem.FAUST_NAME, Current);
            }
        }

        [Fact]
        public void TurnsAddPointsUntilCompletedThenAskForTheNext()
        {
            using (var g = Game.AtIndustry())
            {
                Choose(g, ResearchItem.INCINFL_NAME);
                g.Menu("researchToolStripMenuItem");
                int asked = Asked(g);
                // Four turns at 5 points take Extended Influence from 0 to 20: the summary shows
                // 15 / 20 after the third turn and completion after the fourth.
                for (int i = 0; i < 4; i++)
                {
                    EndTurn(g);
                }
                Assert.Contains("Turn Summary: Extended Influence: 5 points, 15 / 20", g.ResultLines());
                Assert.Contains("Turn Summary: Extended Influence Research completed.", g.ResultLines());
                // The dialog count is unchanged after these four turns.
                Assert.Equal(asked, Asked(g));

                Choose(g, ResearchItem.FAUST_NAME);
                EndTurn(g);
                ResearchForm rf = g.Seen.OfType<ResearchForm>().Last();
                Assert.Equal(asked + 1, Asked(g));
                // A dialog opened by the turn, not the menu, has no original research.
                Assert.Null(rf.OriginalResearch);
                // A completed tech can no longer be chosen.
                Assert.False(Radio(rf, ResearchItem.INCINFL_NAME).Enabled);
                Assert.True(Research.GetResearch(ResearchItem.FAUST_NAME).IsResearched());
            }
        }

        /// <summary>A new game's start (Form1.StartUpGame then AdjustStart) with the options aIds chosen.</summary>
        private static void AdjustStart(Game g, params int[] aIds)
        {
            NewGameForm ngf = new NewGameForm();
            foreach (int id in aIds)
            {
                // Both the complex and the attribute inside it are set as chosen.
                ngf.Gacl.GetComplexByAttributeId(id, out GameAttributeComplexItem gaci, out GameAttributeItem gai);
                gaci.IsChosenValue = true;
                gai.IsChosenValue = true;
            }
            // StartUpGame gets a null argument and must run before AdjustStart, which reads the
            // options from ngf.
            typeof(Form1).GetMethod("StartUpGame", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g.Main, new object[] { null });
            typeof(Form1).GetMethod("AdjustStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g.Main, new object[] { ngf });
        }

        [Fact]
        public void StartOptionsCompleteOrRemoveTechs()
        {
            using (var g = Game.AtIndustry())
            {
                int asked = Asked(g);
                AdjustStart(g, GameAttributeComplexList.START_JET_ID, GameAttributeComplexList.START_ADV_AIR_ID,
                    GameAttributeComplexList.START_MONSTER_TANK_ID, GameAttributeComplexList.START_ADV_TANK_ID);
                // Applying the start options opens the research dialog once.
                Assert.Equal(asked + 1, Asked(g));
                // The order follows Research.ItemsValue; the four options leave four of the eight
                // items researched.
                Assert.Equal(new[] { true, false, true, true, true, false, false, false }, Research.ItemsValue.Select(r => r.IsResearched()));
                Assert.False(Radio(g.Seen.OfType<ResearchForm>().Last(), ResearchItem.JETAIR_NAME).Enabled);
                // The advanced air and tank options also change the types of the Nordhausen and
                // Munich sites.
                Assert.Equal(SiteItem.SType.AIRADV, Utility.Work.Fronts.GetSiteByName("Nordhausen").TypeValue);
                Assert.Equal(SiteItem.SType.PZADV, Utility.Work.Fronts.GetSiteByName("Munich").TypeValue);

                AdjustStart(g, GameAttributeComplexList.START_AIRDULLARD_ID, GameAttributeComplexList.START_GROUNDDULLARD_ID);
                // The second adjustment opens no further dialog.
                Assert.Equal(asked + 1, Asked(g));
                g.Menu("researchToolStripMenuItem");
                ResearchForm rf = g.Seen.OfType<ResearchForm>().Last();
                // With both dullard options, only the last three items can still be chosen, and
                // five labels are shown in red.
                Assert.Equal(new[] { false, false, false, false, false, true, true, true }, rf.Controls.OfType<RadioButton>().Select(r => r.Enabled));
                Assert.Equal(5, rf.Controls.OfType<Label>().Count(l => l.ForeColor == System.Drawing.Color.Red));
            }
        }

        [Fact]
        public void SaveThenLoadBringsTheResearchBack()
        {
            using (var g = Game.AtIndustry())
            {
                Choose(g, ResearchItem.INCINFL_NAME);
                g.Menu("researchToolStripMenuItem");
                EndTurn(g);
                // The research items are compared through their joined string form, which serves
                // as one value for the whole research state.
                string research = string.Join(";", Research.ItemsValue);
                var date = Utility.Work.CurrentTurn;
                int influence = Utility.Work.InfluencePoints;
                string fronts = Utility.Work.Fronts.ToXML();
                // The save goes to gamesav.xml, which the load below reads back.
                g.Menu("saveGameToolStripMenuItem");

                Choose(g, ResearchItem.FAUST_NAME);
                g.Menu("researchToolStripMenuItem");
                EndTurn(g);
                // The state must differ before loading, so matching values afterwards show the
                // load restored them.
                Assert.NotEqual(research, string.Join(";", Research.ItemsValue));

                g.Menu("loadGameToolStripMenuItem");
                Assert.Contains("Read Game: Game loaded successfully from 'gamesav.xml'", g.ResultLines());
                Assert.Equal(research, string.Join(";", Research.ItemsValue));
                Assert.Equal(ResearchItem.INCINFL_NAME, Current);
                Assert.Equal(date, Utility.Work.CurrentTurn);
                Assert.Equal(influence, Utility.Work.InfluencePoints);
                Assert.Equal(fronts, Utility.Work.Fronts.ToXML());
            }
        }

        [Fact]
        public void FailedLoadLeavesTheRunningGame()
        {
            using (var g = Game.AtIndustry())
            {
                // Deleting the save file makes the load fail.
                System.IO.File.Delete("gamesav.xml");
                var date = Utility.Work.CurrentTurn;
                g.Menu("loadGameToolStripMenuItem");
                Assert.Contains(g.ResultLines(), l => l.EndsWith("Failed to load game from 'gamesav.xml'"));
                Assert.Equal(date, Utility.Work.CurrentTurn);

                g.Control<Button>("endTurnButton").PerformClick();
                // The game still runs: ending the turn reaches the air results screen.
                Assert.Equal(GameStateItem.StateName.PREVAIR_RESULTS, g.State);
                g.Menu("saveGameToolStripMenuItem");
                WorkingValues saved = new WorkingValues();
                Assert.True(saved.ReadFile("gamesav.xml"));
                // The save written after the failed load keeps the turn read before it, so the
                // running game was kept.
                Assert.Equal(date, saved.CurrentTurn);
            }
        }
    }
}
