/*
 * Checks the Reich items: buying AA or a rocket fighter in ReichForm, and spending the four item
 * boxes on the main window, whose PictureBox tags name the item each holds. Buy drives the form
 * from the Answer callback and records the button's Enabled state around the press. Boxes reads
 * the tags of the visible boxes. ClickBox calls the private reichPb_Click handler by reflection,
 * as a click on a box would. Sites lists the sites from ToSiteIndexes(true) that the items act on;
 * the last test also uses it to check that each new raid hits a distinct, reachable target.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crisis;
using Xunit;

namespace Crisis.Tests
{
    public class ReichTests
    {
        /// <summary>
        /// Opens Reich > Purchase Reich Items and presses the named button when aPress is set;
        /// returns whether the button was on before and after (asserting in the timer would hang).
        /// </summary>
        private static bool[] Buy(Game g, string aButton, bool aPress = true)
        {
            // enabled[0] holds the state before the press and enabled[1] the state after; both
            // stay false if no ReichForm appears.
            bool[] enabled = new bool[2];
            g.Answer = f =>
            {
                if (f is ReichForm)
                {
                    Button b = Game.Get<Button>(f, aButton);
                    enabled[0] = b.Enabled;
                    if (aPress) b.PerformClick();
                    enabled[1] = b.Enabled;
                }
                return DialogResult.OK;
            };
            g.Menu("purchaseReichItemsToolStripMenuItem");
            Assert.Contains(g.Seen, f => f is ReichForm);
            return enabled;
        }

        private static void ClickBox(Game g, string aBox)
        {
            // reichPb_Click is private, so reflection calls it with the box as sender and empty
            // event arguments.
            typeof(Form1).GetMethod("reichPb_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(g.Main, new object[] { g.Control<PictureBox>(aBox), EventArgs.Empty });
        }

        private static string[] Boxes(Game g)
        {
            return new[] { "reich0Pb", "reich1Pb", "reich2Pb", "reich3Pb" }
                .Select(n => g.Control<PictureBox>(n)).Select(p => p.Visible ? p.Tag as string : null).ToArray();
        }

        private static SiteItem[] Sites()
        {
            return Utility.Work.Fronts.ToSiteIndexes(true).Select(s => s.Site).ToArray();
        }

        [Fact]
        public void PurchasedAAFillsABoxAndCostsInfluence()
        {
            using (var g = Game.AtIndustry())
            {
                int infl = Utility.Work.InfluencePoints;
                // A game at industry starts with an AA item and a repair item in the first two
                // boxes.
                Assert.Equal(new[] { "aaItem", "repairItem", null, null }, Boxes(g));
                // The buy button is enabled before the press and disabled after it.
                Assert.Equal(new[] { true, false }, Buy(g, "buyAABtn"));
                // The bought AA fills the first empty slot, the third box.
                Assert.Equal(new[] { "aaItem", "repairItem", "aaItem", null }, Boxes(g));
                Assert.Equal(infl - ReichForm.AA_COST, Utility.Work.InfluencePoints);
                Assert.Equal("Influence: " + (infl - ReichForm.AA_COST), g.Control<Label>("influenceLbl").Text);
            }
        }

        [Fact]
        public void RocketFighterOfferedOnlyOnceResearched()
        {
            using (var g = Game.AtIndustry())
            {
                // Without rocket research the button is disabled, and it is not pressed.
                Assert.Equal(new[] { false, false }, Buy(g, "buyRocketFtrBtn", false));

                ResearchItem rocket = Utility.Work.Research.GetResearch(ResearchItem.ROCKET_NAME);
                // Points at their maximum complete the research, and StartTurn is called before
                // the form is opened again.
                rocket.CurrentPointsValue = rocket.MaxPointsValue;
                Utility.Work.Data.StartTurn(g.Main.SetPictureRBox);
                // A missing jet type counts as zero.
                Func<int> jets = () => Utility.Work.AxisPlanes.GetType(MilUnitItem.UnitType.JETFTR)?.CountValue ?? 0;
                int before = jets();
                Assert.Equal(new[] { true, false }, Buy(g, "buyRocketFtrBtn"));
                // The rocket fighter is counted as one more JETFTR.
                Assert.Equal(before + 1, jets());
            }
        }

        [Fact]
        public void AABoxRaisesAAOnThePickedSiteAndEmpties()
        {
            using (var g = Game.AtIndustry())
            {
                var before = Sites().ToDictionary(s => s, s => s.AALevel);
                ClickBox(g, "reich0Pb");
                // Exactly one site's AA changed; Assert.Single returns that site so its new level
                // can be checked.
                SiteItem changed = Assert.Single(Sites(), s => s.AALevel != before[s]);
                Assert.Equal(before[changed] + 1, changed.AALevel);
                Assert.Contains("Upgrade: Upgrading AA for Site '" + changed.NameValue + "' to " + changed.AALevel, g.ResultLines());
                // Using the AA item empties its box, and the repair item moves to the first box.
                Assert.Equal(new[] { "repairItem", null, null, null }, Boxes(g));
            }
        }

        [Fact]
        public void RepairBoxRepairsTheDamagedSiteOrKeepsTheItemWhenNothingIsDamaged()
        {
            using (var g = Game.AtIndustry())
            {
                foreach (SiteItem s in Sites())
                {
                    // Every site is put at full HP, so the repair item has nothing to act on.
                    s.HpValue = s.MaxHpValue;
                }
                ClickBox(g, "reich1Pb");
                Assert.Contains("Reich Items: Nothing to repair", g.ResultLines());
                // An unused repair item stays in its box.
                Assert.Equal(new[] { "aaItem", "repairItem", null, null }, Boxes(g));

                // A site with more than 5 max HP is chosen, so a repair that ends at 5 is told
                // apart from a full repair.
                SiteItem damaged = Sites().First(s => s.MaxHpValue > 5);
                damaged.HpValue = 1;
                ClickBox(g, "reich1Pb");
                Assert.Equal(5, damaged.HpValue);
                Assert.Contains("Repair: Repairing Site '" + damaged.NameValue + "'", g.ResultLines());
                // After the repair is spent, only the AA item is left, in the first box.
                Assert.Equal(new[] { "aaItem", null, null, null }, Boxes(g));
            }
        }

        [Fact]
        public void NewTurnRaidsTargetDistinctReachableAxisSites()
        {
            using (var g = Game.AtIndustry())
            {
                RaidItem[] raids = Utility.Work.Raids.TheListValue.ToArray();
                Assert.NotEmpty(raids);
                // As many distinct target ids as raids means no two raids share a site.
                Assert.Equal(raids.Length, raids.Select(r => r.TargetSiteIdValue).Distinct().Count());
                foreach (RaidItem r in raids)
                {
                    SiteItem s = Assert.Single(Sites(), x => x.IdValue == r.TargetSiteIdValue);
                    // Every target has at least 1 HP and is not Nordhausen.
                    Assert.True(s.HpValue >= 1 && s.NameValue != "Nordhausen");
                    // Reach is checked against the bomber type that GetMinBomberType returns, with
                    // the flag set only for ITALY raids.
                    Assert.True(s.IsInRange(r.AlliedPlanesValue.GetMinBomberType(), r.RType == RaidItem.RaidType.ITALY));
                }
            }
        }
    }
}
