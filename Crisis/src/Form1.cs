/*
 * Main game window. The constructor builds a map controller that reports back through this form's
 * setter methods, and the Load handler then fills the global state list, in which every state
 * routes mouse, draw, enter and leave calls to that controller. Menu items and buttons either move
 * the state list to a display state or open modal dialogs, most of them through Utility's logging
 * wrappers. New and loaded games both pass through StartUpGame, which rebuilds the global
 * parameters, key sites and combat tables. A new game then applies its chosen unusual-start
 * options before the first turn starts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using static Crisis.IdLibrary;
using NLog;

using System.Media; // used for SoundPlayer class

using System.Windows.Forms;

namespace Crisis
{
    public partial class Form1 : Form
    {
        public enum TimerType { COMBATPHASE, COMMANDER }
        /// <summary>
        /// The one save file name used by both save and load; the result messages spell the same
        /// name out in literal strings.
        /// </summary>
        private const string saveGameName = "gamesav.xml";

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Built once in the constructor. Every state in the state list holds delegates bound to
        /// this instance, so it must exist before SetupStates runs.
        /// </summary>
        MapDrawController mController;

        /// <summary>
        /// Replaced with a new empty list each time End Turn is pressed, before any of that
        /// action's checks run.
        /// </summary>
        private List<ResultLine> savedMesgs;



        /// <summary>
        /// Order matters here: InitializeComponent creates the panels and the map control that Init
        /// and the controller use. Images and sounds go into Utility before the controller is
        /// built, and the sounds must be ready before the Load handler plays one.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            // Centres the window on screen before it is first shown.
            CenterToScreen();

            // Recolours the legend panels, replacing the Maroon set by the designer.
            this.Init();

            this.BuildResourceImages();
            BuildSounds();

            // The controller draws into mapDrawControl1 and calls back through five delegates.
            // They refresh the influence label, start the commander timer, reset the title, set
            // one Reich item box, and handle title-screen buttons.
            this.mController = new MapDrawController(
                mapDrawControl1, new Action(this.SetInfluenceLbl),
                new Action(StartCommanderTimer),
                new Action<string>(this.SetTitleLbl),
                new Action<int, string>(this.SetPictureRBox),
                new Action<string>(TitleGameAction)
                );

        }


        /// <summary>
        /// The four legend panels sit beside the Basic, Intermediate, Advanced and Monster labels
        /// and take the matching colours from Utility.
        /// </summary>
        private void Init()
        {
            this.basPanel.BackColor = Utility.BasColor;
            this.intPanel.BackColor = Utility.IntColor;
            this.advPanel.BackColor = Utility.AdvColor;
            this.monsterPanel.BackColor = Utility.MonsterColor;

            // A shared fallback picture kept in Utility for other code to use.
            Utility.ErrorImage = global::Crisis.Properties.Resources.ErrBox;
        }

        /// <summary>
        /// Collects the embedded bitmaps into one ResourceImages object stored in Utility.Rii. Each
        /// call replaces the previous object.
        /// </summary>
        public void BuildResourceImages()
        {
            Utility.Rii = new ResourceImages
            {
                Crosshairs = global::Crisis.Properties.Resources.crosshairs,
                CrosshairsHeavy = global::Crisis.Properties.Resources.crosshairsHeavy,
                CrosshairsLight = global::Crisis.Properties.Resources.crosshairsLight,
                Aa1 = global::Crisis.Properties.Resources.aagun12x1,
                Aa2 = global::Crisis.Properties.Resources.aagun12x2,
                Aa3 = global::Crisis.Properties.Resources.aagun12x3,
                LArrows = global::Crisis.Properties.Resources.larrows,
                RArrows = global::Crisis.Properties.Resources.rarrows,
                Plane = global::Crisis.Properties.Resources.plane,
                Redwrench = global::Crisis.Properties.Resources.redwrench,
                Yellowwrench = global::Crisis.Properties.Resources.yellowwrench,
                Orangewrench = global::Crisis.Properties.Resources.orangewrench,
                MedFacOutline = global::Crisis.Properties.Resources.medFacOutline,
                LrgFacOutline = global::Crisis.Properties.Resources.lrgFacOutline,
                Sairfac = global::Crisis.Properties.Resources.sairfac,
                Lairfac = global::Crisis.Properties.Resources.lairfac,
                Stankfac = global::Crisis.Properties.Resources.stankfac,
                Ltankfac = global::Crisis.Properties.Resources.ltankfac,
                Sinvasion = global::Crisis.Properties.Resources.sinvasion,
                Uboat = global::Crisis.Properties.Resources.uboat,
                Sinfluence = global::Crisis.Properties.Resources.sinfluence,
                Sinfluence2 = global::Crisis.Properties.Resources.sinfluence2,
                Farm = global::Crisis.Properties.Resources.farm,
                Scity = global::Crisis.Properties.Resources.scity,
                Crater1b = global::Crisis.Properties.Resources.crater1b,
                Crater2 = global::Crisis.Properties.Resources.crater2,
                Ussrflag = global::Crisis.Properties.Resources.ussrflag,
                Usbflag = global::Crisis.Properties.Resources.usbflag,
                Naziflag = global::Crisis.Properties.Resources.naziflag
            };
        }

        /// <summary>
        /// Creates one SoundPlayer per embedded sound and stores it in a static Utility field. Each
        /// call replaces the earlier players. FormLoadAction and newGameToolStripMenuItem_Click
        /// call Play on these fields, so this must run before either.
        /// </summary>
        public static void BuildSounds()
        {
            Utility.mModVictorySound = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.haydn);
            Utility.mSirenSound = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.sirenlow);
            Utility.mPanzerliedWin = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.panzerliedwin);
            Utility.mPanzerliedOpen = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.panzerliedopen);
            Utility.mBuildSound = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.BUILD);
            Utility.mFireSound1 = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.gerfire);
            Utility.mFireSound2 = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.usfire);
            Utility.mTkoffSound = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.tkoff);
            Utility.mCashSound = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.CashRegister);
            Utility.mTypeKeySound = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.typekey);
            Utility.mTkMoveSound1 = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.TKMOVE1);
            Utility.mTkMoveSound2 = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.TKMOVE2);
            Utility.mDefeatSound = new System.Media.SoundPlayer(global::Crisis.Properties.Resources.DEFEAT1);
        }

        private void instructionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passes a relative path to Process.Start. On the .NET Framework this opens the page
            // with the shell's default handler, and the path is resolved against the current
            // working directory.
            System.Diagnostics.Process.Start("Web\\instructions.htm");
        }

        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Runs AboutAction through Utility's wrapper, which gets this handler's name and a
            // short label for its log.
            Utility.ButtonActionExceptionLogging(new Utility.ButtonAction(this.AboutAction), "aboutToolStripMenuItem1_Click", "About Button");
        }

        private void AboutAction()
        {
            // Shown as a modal fixed-size dialog with no minimise or maximise buttons; control
            // returns here only after it closes.
            AboutForm af = new AboutForm();
            af.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            af.MaximizeBox = false;
            af.MinimizeBox = false;
            af.ShowDialog();
            return;
        }


        private void researchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utility.ButtonActionExceptionLogging(new Utility.ButtonAction(this.ResearchAction), "researchBtn_Click", "Research Button");
        }

        private void ResearchAction()
        {
            // Opens the research dialog, then refreshes the influence label after the dialog
            // closes.
            Form1.SetResearchDirection();
            this.SetInfluenceLbl();
            return;
        }

        /// <summary>
        /// Static so that AdjustStart can also call it. It applies three checks in order. For
        /// example, if the user cancels while nothing was in progress, the first two checks do
        /// nothing and the last one sets Ongoing Commercial Application.
        /// </summary>
        public static void SetResearchDirection()
        {
            ResearchForm rf = new ResearchForm();
            DialogResult dr = rf.ShowDialog();
            // A cancel or any other non-OK result puts back the item that was being researched
            // when the dialog opened.
            if ((dr != DialogResult.OK) && (rf.OriginalResearch != null))
            {
                // user canceled, but research was in progress so restore the research item
                Utility.Work.Research.SetCurrentItem (rf.OriginalResearch.NameValue);
            }
            if (dr == DialogResult.OK)
            {
                ResearchItem ri = rf.SelectedResearch;
                // No selection, or a selection that is already researched, is replaced by Ongoing
                // Commercial Application.
                if ((ri == null) || ri.IsResearched())
                {
                    // user did not select an item or selected one already done, force OCA
                    Utility.Work.Research.SetCurrentItem("Ongoing Commercial Application");
                }
            }
            // Catches every path that leaves nothing being researched, including a cancel when no
            // research was in progress.
            if (!Utility.Work.Research.IsSomethingBeingResearched())
            {
                // nothing still being researched, force OCA
                Utility.Work.Research.SetCurrentItem("Ongoing Commercial Application");
            }
            return;

        }

        private void ProductionReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Switches the map to the PRODUCTION screen and passes INDUSTRY as the second argument
            // to EnterDrawState.
            Utility.Gsl.EnterDrawState(GameStateItem.StateName.PRODUCTION, GameStateItem.StateName.INDUSTRY);
        }

        private void scoreBoardMenuItem_Click(object sender, EventArgs e)
        {
            // Only the state name is passed here; no second argument is given.
            Utility.Gsl.EnterDrawState(GameStateItem.StateName.STARTT_SUMMARY);
        }

        private void purchaseReichItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs ReichAction through the logging wrapper.
            Utility.ButtonActionExceptionLogging(new Utility.ButtonAction(this.ReichAction), "purchaseReichItemsToolStripMenuItem_Click", "Reich Button");
        }

        private void ReichAction()
        {
            // Modal. Everything after this line runs only after the Reich dialog closes.
            ReichForm rf = new ReichForm();
            rf.ShowDialog();
            this.SetInfluenceLbl(); // in case influence was spent
            // Rebuilds the four Reich item boxes through SetPictureRBox, so items bought in the
            // dialog show up at once.
            Utility.Work.Data.LoadReichPbs(new Action<int, string>(this.SetPictureRBox));
            // Redraws the main industry screen after the purchase.
            Utility.Gsl.EnterDrawState(GameStateItem.StateName.INDUSTRY);
            return;
        }

        private void newGameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only switches to the title screen with music. The game itself is set up when a title
            // button reaches TitleGameAction through the controller.
            Utility.mPanzerliedOpen.Play();
            Utility.Gsl.EnterDrawState(GameStateItem.StateName.TITLE, GameStateItem.StateName.TITLE);
        }

        /// <summary>
        /// Called by the controller with a packed button string. It is split into name, action and
        /// difficulty. A "random" action builds the game attributes without showing any dialog; any
        /// other action opens the new-game dialog through NewGameAction.
        /// </summary>
        private void TitleGameAction(string aPacked)
        {
            // the new game buttons are handled in the title state
            NewGameForm newGameFm = new NewGameForm();

            string sName, sAction, sDiff;
            // Splits the packed string into three parts; sName is not used below.
            Utility.UnPackButtonNameGeneral(aPacked, out sName, out sAction, out sDiff);

            GameAttributeComplexList.GameLevel gLev;
            // Enum.TryParse without the ignore-case flag needs the exact casing of a GameLevel
            // member name; a numeric string would also parse. On failure an error is shown and the
            // current game is left as it is.
            if (!System.Enum.TryParse(sDiff, out gLev))
            {
                ResultBox.ShowError("TitleGameAction() unable to parse difficulty level '" + sDiff + "'", null);
                return;
            }

            if (sAction == "random")
            {
                // Fills newGameFm's attributes and difficulty without showing the form, so the
                // steps below read the generated values.
                newGameFm.BuildRandomGame(gLev); // generate vals to new form and initialize the gac
                // now go straight to start up
            }
            else       
            {
                // Returns here because NewGameAction performs its own copy of the start-up steps
                // below.
                this.NewGameAction(gLev);
                return;     
            }

            this.EnableBottomParts(true);

            // A null argument makes StartUpGame create a new Utility.Work and the starting armies.
            // The steps after it write into that new object.
            this.StartUpGame(null); // null means create new one

            // Must follow StartUpGame, because the adjustments edit the newly created
            // Utility.Work.
            this.AdjustStart(newGameFm); // peel off changes for unusual starts

            // Assigned after StartUpGame, because that call replaced Utility.Work and any earlier
            // values would be lost.
            Utility.Work.GameAttributes = newGameFm.Gacl; // save these attributes in working values
            Utility.Work.DifficultyLevel = newGameFm.mDifficultyLevel; // save difficulty level setting

            List<ResultLine> l = new List<ResultLine>();
            // Starts the first turn with an empty result list.
            this.mController.StartTurn(l);

        }

        /// <summary>
        /// Same start-up sequence as the random path in TitleGameAction, but the dialog is shown
        /// first. Only a Cancel result stops it and leaves the running game untouched.
        /// </summary>
        private void NewGameAction(GameAttributeComplexList.GameLevel aLevel)
        {
            // deal with the events of starting a new game
            NewGameForm newGameFm = new NewGameForm();
            // The level from the title button is set before the dialog opens. What is stored
            // afterwards is whatever the form holds when it closes.
            newGameFm.mDifficultyLevel = aLevel; // set what this game was started at

            DialogResult choice = newGameFm.ShowDialog();
            if (choice == DialogResult.Cancel)
            {
                return;
            }

            this.EnableBottomParts(true);

            this.StartUpGame(null); // null means create new one

            this.AdjustStart(newGameFm); // peel off changes for unusual starts

            Utility.Work.GameAttributes = newGameFm.Gacl; // save whese attributes in working values
            Utility.Work.DifficultyLevel = newGameFm.mDifficultyLevel; // save difficulty level setting

            List<ResultLine> l = new List<ResultLine>();
            this.mController.StartTurn(l);

        }

        private void loadGameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs LoadGameAction through the logging wrapper, so exceptions raised while reading
            // are logged.
            Utility.ButtonActionExceptionLogging(new Utility.ButtonAction(this.LoadGameAction), "loadGameToolStripMenuItem_Click", "Load Game MenuItem");
        }

        /// <summary>
        /// Loading always reads the single fixed save file into fresh WorkingValues, which replace
        /// the running game only when the read succeeds.
        /// </summary>
        private void LoadGameAction()
        {
            WorkingValues loaded = new WorkingValues();
            if (!loaded.ReadFile(saveGameName))
            {
                ResultBox.ShowError("Failed to load game from 'gamesav.xml'", null);
                return;
            }
            Utility.Work = loaded;
            
            // Given the same two bitmaps that a new game gets from StartUpGame.
            Utility.Work.Data.LoadImages(Properties.Resources.aagun20, Properties.Resources.greenwrench);
            EnableBottomParts(true);
            // Passes the loaded values. StartUpGame works on Utility.Work, so the assignment above
            // must come first.
            StartUpGame(Utility.Work);
            ResultBox.Show("Read Game", "Game loaded successfully from 'gamesav.xml'", null);

            // now need to do a bunch of things
            List<ResultLine> l = new List<ResultLine>();
            // Recomputes each commander's eyes; the result lines gathered in l are not shown.
            Utility.Work.Fronts.SetCommanderEyes(l);
            Utility.Work.Data.LoadReichPbs(new Action<int, string>(this.SetPictureRBox));
            // The false argument is passed to the controller's status check after load.
            this.mController.CheckGameStatus(false);
            // The argument is ignored by SetTitleLbl; the title is rebuilt from the loaded current
            // turn.
            this.SetTitleLbl("");
        }

        private void saveGameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utility.ButtonActionExceptionLogging(new Utility.ButtonAction(this.SaveGameAction), "saveGameToolStripMenuItem_Click", "Save Game MenuItem");
        }

        /// <summary>
        /// Writes the whole Utility.Work to the fixed file. The menu item is hidden until a game
        /// starts; this method is also called from the closing handler.
        /// </summary>
        private void SaveGameAction()
        {
            // WriteFile's boolean result decides which message box is shown.
            if (Utility.Work.WriteFile(saveGameName))
            {
                ResultBox.Show("Save Game", "Game saved successfully to 'gamesav.xml'", null);
            }
            else
            {
                ResultBox.ShowError("Failed to save game to 'gamesav.xml'", null);
            }
        }

        private void showRangesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // These items are CheckOnClick, so Checked already holds the new state when Click
            // fires. Only the INDUSTRY screen is redrawn at once.
            Utility.ShowRanges = showRangesToolStripMenuItem.Checked;
            // The flag is stored even when no state is current, so the next INDUSTRY draw uses it.
            GameStateItem gsi = Utility.Gsl.GetCurrentItem();
            if (gsi != null)
            {
                if (gsi.CurStateValue == GameStateItem.StateName.INDUSTRY)
                {
                    // Passing null and an empty point asks the current state to redraw itself.
                    gsi.DrawRtn(null, Point.Empty); // cause redraw
                }
            }
        }

        private void showFrontsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same pattern as Show Ranges, but for the front-letter flag.
            Utility.ShowFronts = showFrontsToolStripMenuItem.Checked;
            GameStateItem gsi = Utility.Gsl.GetCurrentItem();
            if (gsi != null)
            {
                if (gsi.CurStateValue == GameStateItem.StateName.INDUSTRY)
                {
                    gsi.DrawRtn(null, Point.Empty); // cause redraw
                }
            }
        }


        private void showAaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same pattern as Show Ranges, but for the anti-aircraft display flag.
            Utility.ShowAa = showAaToolStripMenuItem.Checked;
            GameStateItem gsi = Utility.Gsl.GetCurrentItem();
            if (gsi != null)
            {
                if (gsi.CurStateValue == GameStateItem.StateName.INDUSTRY)
                {
                    gsi.DrawRtn(null, Point.Empty); // cause redraw
                }
            }
        }

        private void prevGroundSituationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utility.ButtonActionExceptionLogging(new Utility.ButtonAction(this.PreviousGroundAction), "prevGroundSituationToolStripMenuItem_Click", "Previous Ground Menu");
        }

        private void PreviousGroundAction()
        {
            // Shows the previous turn's ground results, passing INDUSTRY as the second argument.
            Utility.Gsl.EnterDrawState(GameStateItem.StateName.PREVGROUND_RESULTS, GameStateItem.StateName.INDUSTRY);
        }

        private void curGroundSituationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utility.ButtonActionExceptionLogging(new Utility.ButtonAction(this.CurrentGroundAction), "curGroundSituationToolStripMenuItem_Click", "Current Ground Menu");
        }

        private void CurrentGroundAction()
        {
            // Shows the current ground orders, passing INDUSTRY as the second argument.
            Utility.Gsl.EnterDrawState(GameStateItem.StateName.CURGROUND_ORDERS, GameStateItem.StateName.INDUSTRY);
        }

        private void prevTurnAirCombatResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the previous air results. Unlike its neighbours it is called directly, without
            // the logging wrapper.
            Utility.Gsl.EnterDrawState(GameStateItem.StateName.PREVAIR_RESULTS, GameStateItem.StateName.INDUSTRY);
        }

        private void currentAirSituationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utility.ButtonActionExceptionLogging(new Utility.ButtonAction(this.CurrentAirAction), "currentAirSituationToolStripMenuItem_Click", "Current Air Menu");
        }

        /// <summary>
        /// Opens the current air screen for the first raid's site.
        /// </summary>
        private void CurrentAirAction()
        {
            // Null covers two cases: no raids at all, or a first raid whose site cannot be found.
            // Both end in the "No raids today." message, and the second case also shows an error
            // first.
            SiteItem si = this.GetFirstRaidTarget();
            if (si == null)
            {
                ResultBox.Show("Relief", "No raids today.", null);
                return;
            }
            // The site's id is passed to CURAIR_ORDERS as its argument.
            Utility.Gsl.EnterDrawState(GameStateItem.StateName.CURAIR_ORDERS, si.IdValue);
        }

        /// <summary>
        /// Looks only at the raid at index 0. For example, with three raids queued, only Raids[0]'s
        /// site is returned, found through its raid id.
        /// </summary>
        private SiteItem GetFirstRaidTarget()
        {
            // Returns null with no message when there are no raids.
            if (Utility.Work.Raids.GetCount() < 1)
            {
                return null;
            }
            // for current raid situation show first raid target
            SiteItem si;
            RaidItem ri = Utility.Work.Raids[0];
            if ((si = Utility.Work.Raids.GetSiteByRaidId(ri.RaidIdValue)) == null)
            {
                ResultBox.ShowError("Unable to find site for raidId '" + ri.RaidIdValue + "'", null);
                return null;
            }
            return si;
        }


        private void Form1_Load(object sender, EventArgs e)
        {
            Utility.ButtonActionExceptionLogging(new Utility.ButtonAction(this.FormLoadAction), "Form1_Load", "FormLoad");
        }

        private void FormLoadAction()
        {
            // Plays when the window first loads, separate from the New Game menu item.
            Utility.mPanzerliedOpen.Play();
            // Runs here rather than in the constructor. The constructor has already built
            // mController, which every state delegate is bound to.
            this.SetupStates(); // set up all the different 'screens' available from MapDraw
            // Hides the game controls until a game is started or loaded.
            EnableBottomParts(false); // not ready to play
            // The first draw shows TITLE, because SetupStates leaves index 0 as the current state.
            this.mController.DrawControl();
        }

        /// <summary>
        /// Shows or hides the legend, influence label, Reich label, End Turn button and the
        /// Command, Reich, Research and Save menu items. The four Reich item boxes are not changed
        /// here; SetPictureRBox controls them.
        /// </summary>
        private void EnableBottomParts(bool aShow)
        {
            basPanel.Visible = aShow;
            label1.Visible = aShow;
            intPanel.Visible = aShow;
            label2.Visible = aShow;
            advPanel.Visible = aShow;
            label3.Visible = aShow;
            monsterPanel.Visible = aShow;
            label4.Visible = aShow;
            influenceLbl.Visible = aShow;
            label5.Visible = aShow;
            endTurnButton.Visible = aShow;

            CommandToolStripMenuItem.Visible = aShow;
            reichToolStripMenuItem.Visible = aShow;
            researchToolStripMenuItem.Visible = aShow;
            saveGameToolStripMenuItem.Visible = aShow;

        }


        private void endTurnButton_Click(object sender, EventArgs e)
        {
            // Runs EndTurnAction through the logging wrapper.
            Utility.ButtonActionExceptionLogging(new Utility.ButtonAction(this.EndTurnAction), "endTurnButton_Click", "End Turn Button");
        }

        /// <summary>
        /// End Turn works only from the INDUSTRY screen of a game that is not over. It snapshots
        /// the fronts, clears last turn's losses and hands control to the END_TURN state.
        /// </summary>
        private void EndTurnAction()
        {
            savedMesgs = new List<ResultLine>();
            // A finished game blocks further turns until a new game starts.
            if (Utility.IsGameOver())
            {
                MessageBox.Show("Game is over. Start new game");
                return;
            }
            GameStateItem gsi = Utility.Gsl.GetCurrentItem();
            // Any other current screen, or no current state at all, is refused with an error.
            if ((gsi == null) || (gsi.CurStateValue != GameStateItem.StateName.INDUSTRY))
            {
                ResultBox.ShowError("End turn only available from Main Industry screen", null);
                return;
            }
            // Built from the fronts as they are at the start of the turn, before the loss counters
            // below are reset.
            Utility.Work.PreviousFronts = new FrontList(Utility.Work.Fronts); // store entry state

            // Losses are cleared here, so the results shown later hold only this turn's combat.
            Utility.Work.Fronts.ClearGroundLosses(); // needed to show ground combat results
            Utility.Work.Raids.ClearLosses();
            // Moves straight into END_TURN, passing END_TURN as the second argument.
            Utility.Gsl.EnterState(GameStateItem.StateName.END_TURN, GameStateItem.StateName.END_TURN);
        }

        private void StartCombatTimer()
        {
        }

        private void reichPb_Click(object sender, EventArgs e)
        {
            // The clicked box is passed on as the argument, so one handler serves all four Reich
            // item boxes.
            Utility.Arg1ExceptionLogging(new Utility.Arg1Action(this.ReichPbClickAction), sender, "reichPb_Click", "reichPb Click");
        }

        private void ReichPbClickAction(object aSender)
        {
            // expand on meaning: which pic was clicked and what is the purpose?
            PictureBox pbClicked = aSender as PictureBox;
            // Ignores any sender that is not a PictureBox.
            if (pbClicked == null)
            {
                return;
            }
            // The Tag holds the item name set by SetPictureRBox. A box with any other tag does
            // nothing when clicked.
            string sPpPurpose = pbClicked.Tag as string;
            string sPpName = pbClicked.Name;

            SiteItem si;
            // ScoreItem.DoScoring picks the target site. A null result means no site qualifies;
            // the second argument is the text for that case, and the item is kept.
            if (sPpPurpose == "aaItem")
            {
                // upgrade AA
                if ((si = ScoreItem.DoScoring(ScoreItem.ScoreByAaRelevance, "Nowhere to emplace AA")) == null)
                {
                    return;
                }
                // Removed only after a site was found, so a failed pick never uses up the item.
                Utility.Work.Data.RemoveItem("aaItem");
                // for now will assume only player picks, so no need to chec friend or foe.
                si.IncrementAA();
                Utility.mBuildSound.Play();                
                ResultBox.Show("Upgrade", "Upgrading AA for Site '" + si.NameValue + "' to " + si.AALevel.ToString(), null);
                // Reloading the boxes hides the used item. The controller then redraws the map to
                // show the new AA level.
                Utility.Work.Data.LoadReichPbs(new Action<int, string>(this.SetPictureRBox));
                this.mController.DrawControl();
                return;
            }

            if (sPpPurpose == "repairItem")
            {
                // The same flow as the AA item, but it scores by repair need.
                if ((si = ScoreItem.DoScoring(ScoreItem.ScoreByRepairRelevance, "Nothing to repair")) == null)
                {
                    return;
                }
                Utility.Work.Data.RemoveItem("repairItem");
                // Adds 4 to the chosen site's hit points.
                si.IncrementHp(4);
                Utility.mBuildSound.Play();
                ResultBox.Show("Repair", "Repairing Site '" + si.NameValue + "'", null);
                Utility.Work.Data.LoadReichPbs(new Action<int, string>(this.SetPictureRBox));
                this.mController.DrawControl();
                return;
            }

        }

        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared start-up for new and loaded games. A null argument means a new game. Otherwise
        /// the method works on Utility.Work, not on the argument, so a loader must set Utility.Work
        /// first.
        /// </summary>
        private void StartUpGame(WorkingValues aWv)
        {
            bool isNew = (aWv == null);
            // Parameters are rebuilt on every start, loaded or new.
            Utility.Parms = new ParmsItem(); // start by initializing our globals

            if (isNew)
            {
                // On this path aWv is always null.
                Utility.Work = new WorkingValues(aWv); // create necessary working values struct
                // Gives the fronts their pictures: three states each (plain, yellow, red) for
                // three commanders, plus one single picture.
                Utility.Work.SetUpFronts(Properties.Resources.rundstedt, Properties.Resources.rundstedtyellow, Properties.Resources.rundstedtred, Properties.Resources.manstein, Properties.Resources.mansteinyellow, Properties.Resources.mansteinred, Properties.Resources.kesselring, Properties.Resources.kesselringyellow, Properties.Resources.kesselringred, Properties.Resources.speer);

            }
            else
            {
                // fix the pictures of each front
                foreach (FrontItem fi in Utility.Work.Fronts)
                {
                    Bitmap bm, bmy, bmr;
                    // Pictures are matched by front name and reattached to each front of the
                    // loaded game. Unknown names fall back to ErrBox.
                    this.GetFacePic(fi.NameValue, out bm, out bmy, out bmr);
                    fi.SetFacePic(bm, bmy, bmr, Properties.Resources.ErrBox);
                }
            }

            // Runs for both new and loaded games.
            Utility.Work.SetKeySites();


            if (isNew)
            {
                // distribute initial army units based on starting sites
                MilUnitList startCount = Utility.Work.Fronts.GetArmyFactoryTroopCount();
                
                // Only a new game gets starting armies, sized from the troop counts of the army
                // factories.
                Utility.Work.Fronts.DistributeStartingArmies(startCount);

                Utility.Work.Data.LoadImages(Properties.Resources.aagun20, Properties.Resources.greenwrench);
            }
            // Both combat tables are rebuilt on every start.
            Utility.Acts = new AirCombatTables(); // build the structures needed for combat
            Utility.Gcts = new GroundCombatTables();


        }

        /// <summary>
        /// All three outputs start as ErrBox. For example, "Northern" matches no case and returns
        /// ErrBox three times. "Central" uses one picture for all three states.
        /// </summary>
        private void GetFacePic(string aFrontName, out Bitmap facePic, out Bitmap facePicY, out Bitmap facePicR)
        {
            facePic = Properties.Resources.ErrBox;
            facePicY = Properties.Resources.ErrBox;
            facePicR = Properties.Resources.ErrBox;
            switch (aFrontName)
            {
                case "Western":
                    facePic = Properties.Resources.rundstedt;
                    facePicY = Properties.Resources.rundstedtyellow;
                    facePicR = Properties.Resources.rundstedtred;
                    return;
                case "Eastern":
                    facePic = Properties.Resources.manstein;
                    facePicY = Properties.Resources.mansteinyellow;
                    facePicR = Properties.Resources.mansteinred;
                    return;
                case "Southern":
                    facePic = Properties.Resources.kesselring;
                    facePicY = Properties.Resources.kesselringyellow;
                    facePicR = Properties.Resources.kesselringred;
                    return;
                case "Central":
                    facePic = Properties.Resources.speer;
                    facePicY = Properties.Resources.speer;
                    facePicR = Properties.Resources.speer;
                    return;
            }
            return;
        }

        public void SetTitleLbl(string aValue)
        {
            // Called from the controller too. When called off the UI thread it re-invokes itself
            // on the UI thread before touching the label.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(this.SetTitleLbl), aValue);
                return;
            }
            // aValue is not used; the text always comes from Utility.Work.CurrentTurn.
            titleLbl.Text = "Crisis of the Luftwaffe --- " + Utility.FormatWordTime(Utility.Work.CurrentTurn);
        }


        /// <summary>
        /// Indexes 0 to 2 pick their own box; any other index, including negative ones, goes to
        /// reich3Pb. For example, aIdx 7 updates reich3Pb.
        /// </summary>
        public void SetPictureRBox(int aIdx, string aValue)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<int, string>(this.SetPictureRBox), aIdx, aValue);
                return;
            }
            PictureBox pb;
            switch (aIdx)
            {
                case 0: pb = reich0Pb; break;
                case 1: pb = reich1Pb; break;
                case 2: pb = reich2Pb; break;
                default: pb = reich3Pb; break;
            }
            pb.Visible = true;
            // Only "aaItem" and "repairItem" get a picture. Any other value hides the box and
            // clears its image.
            if (aValue == "aaItem")
            {
                pb.BackgroundImage = Properties.Resources.aagun20;
            }
            else if (aValue == "repairItem")
            {
                pb.BackgroundImage = Properties.Resources.greenwrench;
            }
            else
            {
                pb.Visible = false;
                pb.BackgroundImage = null;
            }
            // Stored for every value, so ReichPbClickAction can later tell which item a click
            // means.
            pb.Tag = aValue; // purpose of pb
        }


        /// <summary>
        /// Items are indexed in the order they are added. TITLE must be added first because
        /// CurIdxValue is then set to 0. Every state's callbacks point at mController, so this must
        /// run after the constructor has built it.
        /// </summary>
        public void SetupStates()
        {
            // The state list gets a callback that shows or hides the End Turn button.
            Utility.Gsl = new GameStateList(
                new System.Action<bool>(this.SetEndTurnVisible)
                );

            // add a state item for things other than operational game play
            GameStateItem gsi = this.CreateWithStandardControllers(GameStateItem.StateName.TITLE);

            // Index 0 is the TITLE item added on this line, so the game opens in the title
            // state.
            Utility.Gsl.AddItem(gsi); Utility.Gsl.CurIdxValue = 0; // we will start in the startup state

            // The order of AddItem calls fixes each state's index in the list.
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.STARTT_SUMMARY));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.INDUSTRY));
            
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.PRODUCTION));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.PREVGROUND_RESULTS));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.PREVAIR_RESULTS));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.CURGROUND_ORDERS));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.CURAIR_ORDERS));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.FRONTBATTLE_ORDERS));

            // GetPlayerOrders is a special one, drawing it may cause an auto advance to next state
            gsi = new GameStateItem(
                GameStateItem.StateName.END_TURN,
                new Action<string, Point>(this.mController.MouseClickState),
                new Action<List<Drawer>, Point>(this.mController.DrawState),
                new Action<string>(this.mController.LeaveState),
                new Action<object>(this.mController.EnterState)
                );
            // END_TURN is built explicitly with the same four controller callbacks that
            // CreateWithStandardControllers uses.
            Utility.Gsl.AddItem(gsi);

            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.FLASH_TARGETS));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.RESOLVE_AIR));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.FIND_NEXT_OFFENSE));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.START_OFFENSE));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.NEXT_ROUND));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.ROUND_RESULTS));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.END_OFFENSE));
            Utility.Gsl.AddItem(this.CreateWithStandardControllers(GameStateItem.StateName.INC_TURN));

            // Logs the finished state list in full at Info level.
            Utility.Gsl.Logit(NLog.LogLevel.Info, "", "SetupStates:", LogDocDepth.FULL);
        }

        /// <summary>
        /// The four delegates are bound to the mController instance that exists when this runs. A
        /// controller assigned later would not reach these states.
        /// </summary>
        private GameStateItem CreateWithStandardControllers(GameStateItem.StateName aState)
        {
            return new GameStateItem(
                aState,
                new Action<string, Point>(this.mController.MouseClickState),
                new Action<List<Drawer>, Point>(this.mController.DrawState),
                new Action<string>(this.mController.LeaveState),
                new Action<object>(this.mController.EnterState));
        }

        public void SetEndTurnVisible(bool aValue)
        {
            // Marshals to the UI thread when needed, because the state list may call it from
            // elsewhere.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(this.SetEndTurnVisible), aValue);
                return;
            }
            endTurnButton.Visible = aValue;
            return;
        }


        public void SetInfluenceLbl()
        {
            // Marshals to the UI thread when needed, like the other setters the controller calls.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(this.SetInfluenceLbl));
                return;
            }
            // Shows the current influence points, for example "Influence: 12".
            influenceLbl.Text = "Influence: " + Utility.Work.InfluencePoints;
        }
        /*
         * AdjustStart - perform the adjustments for unusual starts found on NewGameForm NewGameAttributes
         */
        private void AdjustStart(NewGameForm ngf)
        {
            // Each chosen start option is applied in turn. A failed step shows an error and
            // returns, so any later options are not applied.
            bool isResearch = false;
            string sErr = null;
            // Three research items are made unworkable. Each call reports its reason through sErr.
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_AIRDULLARD_ID))
            {
                if (!Utility.Work.Research.MakeUnworkableResearch(ResearchItem.ADVAIR_NAME, out sErr))
                {
                    ResultBox.ShowError("Unable to delete Adv Air tech: " + sErr, null);
                    return;
                }
                if (!Utility.Work.Research.MakeUnworkableResearch(ResearchItem.JETAIR_NAME, out sErr))
                {
                    ResultBox.ShowError("Unable to delete Jet Air tech: " + sErr, null);
                    return;
                }
                if (!Utility.Work.Research.MakeUnworkableResearch(ResearchItem.ROCKET_NAME, out sErr))
                {
                    ResultBox.ShowError("Unable to delete Rocket Air tech: " + sErr, null);
                    return;
                }
            }
            // Two tank research items are made unworkable, reporting through sErr in the same way.
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_GROUNDDULLARD_ID))
            {
                if (!Utility.Work.Research.MakeUnworkableResearch(ResearchItem.ADVPZ_NAME, out sErr))
                {
                    ResultBox.ShowError("Unable to delete Adv Pz tech: " + sErr, null);
                    return;
                }
                if (!Utility.Work.Research.MakeUnworkableResearch(ResearchItem.MONSTERPZ_NAME, out sErr))
                {
                    ResultBox.ShowError("Unable to delete Monster Pz tech: " + sErr, null);
                    return;
                }
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_JET_ID))
            {
                // research Jets
                if (!Utility.Work.Research.CompleteResearch(2, ref sErr))
                {
                    ResultBox.ShowError("Unable to research Jet tech: " + sErr, null);
                    return;
                }
                // Adds three jet fighters to the Axis planes.
                Utility.Work.AxisPlanes.AddItem(new MilUnitItem(MilUnitItem.UnitType.JETFTR, 3)); // add 3 jets to squadron item on Axis front
                isResearch = true;
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_ADV_AIR_ID))
            {
                // research Adv Air
                if (!Utility.Work.Research.CompleteResearch(0, ref sErr))
                {
                    ResultBox.ShowError("Unable to research Adv Air tech: " + sErr, null);
                    return;
                }
                SiteItem si = Utility.Work.Fronts.GetSiteByName("Nordhausen");
                if (si == null)
                {
                    ResultBox.ShowError("Unable to find Nordhausen to update", null);
                    return;
                }
                // Besides completing the research, the start changes Nordhausen's site type and
                // adds three advanced fighters.
                si.TypeValue = SiteItem.SType.AIRADV;
                Utility.Work.AxisPlanes.AddItem(new MilUnitItem(MilUnitItem.UnitType.ADVFTR, 3)); // add 3 morts to squadron item on Axis front
                isResearch = true;
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_MONSTER_TANK_ID))
            {
                // research Monster Tanks
                if (!Utility.Work.Research.CompleteResearch(4, ref sErr))
                {
                    ResultBox.ShowError("Unable to research monster tank tech: " + sErr, null);
                    return;
                }
                FrontItem centralFront = Utility.GetFrontByName("Central"); // only one with Tiger Fac
                if (centralFront == null)
                {
                    ResultBox.ShowError("Unable to find Central front", null);
                    return;
                }
                // The Central front's Axis armies get three monster tanks through AddItem.
                centralFront.AxisArmiesValue.AddItem(new MilUnitItem(MilUnitItem.UnitType.MONSTERTANK, 3));
                isResearch = true;
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_ADV_TANK_ID))
            {
                // research Adv Tanks
                if (!Utility.Work.Research.CompleteResearch(3, ref sErr))
                {
                    ResultBox.ShowError("Unable to research Adv Tank tech: " + sErr, null);
                    return;
                }
                SiteItem si = Utility.Work.Fronts.GetSiteByName("Munich");
                if (si == null)
                {
                    ResultBox.ShowError("Unable to find Munich to update", null);
                    return;
                }
                // Munich's site type is changed, and three advanced tanks go to the Central
                // front's stock through AddToStock.
                si.TypeValue = SiteItem.SType.PZADV;
                FrontItem centralFront = Utility.GetFrontByName("Central");
                if (centralFront == null)
                {
                    ResultBox.ShowError("Unable to find Central front", null);
                    return;
                }
                centralFront.AxisArmiesValue.AddToStock(new MilUnitItem(MilUnitItem.UnitType.ADVTANK, 3));
                isResearch = true;
            }
            // The research dialog opens once, however many research starts were applied, because
            // the completed items may have changed what is being researched.
            if (isResearch)
            {
                SetResearchDirection();
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_ALLIES_B29_ID))
            {
                // Sets the flag for B-29s.
                Utility.Work.UseB29s = true;
            }
            List<ResultLine> rl;
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_ALLIES_NORWAY_ID))
            {
                FrontItem nf = Utility.Work.Fronts.GetFrontByName("Northern");
                rl = new List<ResultLine>();
                int killed = 0, exceeds = 0, dazed = 0, demorale = 0;
                // Each Northern region is cleared of its conquered contents first and only then
                // given to the Allies. DestroyConqueredArea's counters are not used here.
                foreach (RegionItem ri in nf.RegionsValue)
                {
                    // Clears each Northern region's conquered contents before it is handed to the
                    // Allies. The counters and result lines are not used.
                    GroundCombatTable.DestroyConqueredArea("Northern", ri.IdValue, rl,
                        out killed, out exceeds, out dazed, out demorale);
                    GroundCombatTable.SetAlliedOwner("Northern", ri.IdValue, rl);
                }
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_EARLY_DDAY_ID))
            {
                // An error here returns before the extra Western events are added, and before all
                // later options.
                EventItem ei = Utility.Work.Events.GetEType(EventItem.EType.ADVANCE);
                if (ei == null)
                {
                    ResultBox.ShowError("Unable to find D-Day event", null);
                    return;
                }
                // Moved to the first of January of the year after the start turn's year.
                ei.TurnValue = new DateTime(Utility.Parms.StartTurn.Year + 1, 1, 1); // trigger the event
                // don't make the front regions owned. Dday will do that, just add 2 troop divs to stock

                // add two extra in case he bought one to bring him to 3
                Utility.Work.Events.AddItem(new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
                            false, new DateTime(Utility.Parms.StartTurn.Year+1, 2, 1), FrontItem.WESTERN_FRONT, 
                            MilUnitItem.UnitType.BASTANK.ToString(), 18, "Allied reinforcements have arrived in the west."));            
                // The extra events fall on the first of February, April and May of that same year:
                // two reinforcements of 18 units each and two offensives with value 120.
                Utility.Work.Events.AddItem(new EventItem(EventItem.EType.WESTOFFENSE, Utility.Side.WESTALLY,
                            false, new DateTime(Utility.Parms.StartTurn.Year+1, 2, 1), FrontItem.WESTERN_FRONT, "", 120,
                            "Allies are preparing for an western offensive."));
                Utility.Work.Events.AddItem(new EventItem(EventItem.EType.ADDALLIED, Utility.Side.WESTALLY,
                            false, new DateTime(Utility.Parms.StartTurn.Year+1, 4, 1), FrontItem.WESTERN_FRONT, 
                            MilUnitItem.UnitType.INTTANK.ToString(), 18, "Allied reinforcements have arrived in the west."));            
                Utility.Work.Events.AddItem(new EventItem(EventItem.EType.WESTOFFENSE, Utility.Side.WESTALLY,
                            false, new DateTime(Utility.Parms.StartTurn.Year+1, 5, 1), FrontItem.WESTERN_FRONT, "", 120,
                            "Allies are preparing for an western offensive."));            
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_STRONG_ITALY_ID))
            {
                // Venice and Milan both become medium factories with 8 of 8 hit points. Venice is
                // set to PZADV and Milan to PZBAS.
                SiteItem si = Utility.Work.Fronts.GetSiteByName("Venice");
                if (si == null)
                {
                    ResultBox.ShowError("Unable to find Venice to update", null);
                    return;
                }
                si.TypeValue = SiteItem.SType.PZADV; // build a level 1 adv tank fac at Venice
                si.FacSizeValue = SiteItem.FacSize.MED;
                si.HpValue = 8;
                si.MaxHpValue = 8;
                FrontItem southernFront = Utility.GetFrontByName("Southern");
                if (southernFront == null)
                {
                    ResultBox.ShowError("Unable to find Southern front", null);
                    return;
                }
                // Adds 30 basic tanks to the Southern front's Axis stock.
                southernFront.AxisArmiesValue.AddToStock(new MilUnitItem(MilUnitItem.UnitType.BASTANK, 30)); // extra sherman divisions

                si = Utility.Work.Fronts.GetSiteByName("Milan");
                if (si == null)
                {
                    ResultBox.ShowError("Unable to find Milan to update", null);
                    return;
                }
                si.TypeValue = SiteItem.SType.PZBAS; // bump Milan up by 1 factory level
                si.FacSizeValue = SiteItem.FacSize.MED;
                si.HpValue = 8;
                si.MaxHpValue = 8;
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_THRIVING_ECONOMY_ID))
            {
                // Adds 10 to off-map influence. If both economy options are chosen, +10 and -10
                // cancel out.
                Utility.Work.OffmapInfl += 10;
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_SLUGGISH_ECONOMY_ID))
            {
                Utility.Work.OffmapInfl -= 10;
            }
            // Hands the current Eastern region and the three before it to the Soviets, moving the
            // cursor back once between each, so the Germans start 3 areas back. For example, a
            // cursor at 7 makes regions 7, 6, 5 and 4 Soviet and leaves the cursor at 4. This needs
            // CurIdxValue to be at least 3.
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_RUSSIAN_DISASTER_ID))
            {
                FrontItem ef = Utility.Work.Fronts.GetFrontByName("Eastern");
                // The Eastern front is used without a null check.
                ef.RegionsValue[ef.RegionsValue.CurIdxValue].SetOwner(Utility.Side.EASTALLY);
                ef.RegionsValue.CurIdxValue--;
                ef.RegionsValue[ef.RegionsValue.CurIdxValue].SetOwner(Utility.Side.EASTALLY);
                ef.RegionsValue.CurIdxValue--;
                ef.RegionsValue[ef.RegionsValue.CurIdxValue].SetOwner(Utility.Side.EASTALLY);
                ef.RegionsValue.CurIdxValue--;
                ef.RegionsValue[ef.RegionsValue.CurIdxValue].SetOwner(Utility.Side.EASTALLY);
            }
            // The same stepping as the Eastern case, but over three regions for the Western
            // Allies. For example, a cursor at 5 makes regions 5, 4 and 3 Allied and leaves it at
            // 3; this needs CurIdxValue to be at least 2.
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_ITALIAN_DISASTER_ID))
            {
                FrontItem southernFront = Utility.Work.Fronts.GetFrontByName(FrontItem.SOUTHERN_FRONT);
                southernFront.RegionsValue[southernFront.RegionsValue.CurIdxValue].SetOwner(Utility.Side.WESTALLY);
                southernFront.RegionsValue.CurIdxValue--;
                southernFront.RegionsValue[southernFront.RegionsValue.CurIdxValue].SetOwner(Utility.Side.WESTALLY);
                southernFront.RegionsValue.CurIdxValue--;
                southernFront.RegionsValue[southernFront.RegionsValue.CurIdxValue].SetOwner(Utility.Side.WESTALLY);
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_NIGHT_BOMBING_ID))
            {
                // Sets the flag for night bombers.
                Utility.Work.UseNightBombers = true;
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_ITALIAN_BOMBING_ID))
            {
                // Sets the flag for Italian bombers.
                Utility.Work.UseItalianBombers = true;
            }
            if (ngf.Gacl.IsAttributeChosen(GameAttributeComplexList.START_PROXIMITY_ID))
            {
                // Sets the flag for proximity AA.
                Utility.Work.UseProximityAa = true;
            }
            return;
        }

        /// <summary>
        /// Turns each front's commander display on or off, skipping fronts whose Allies are
        /// resting.
        /// </summary>
        private void FlipCommanders(bool isOn)
        {
            foreach (FrontItem fi in Utility.Work.Fronts)
            {
                if (fi.AlliesResting == false)
                {
                    fi.CommanderValue.FlipDisplay(isOn);
                }
            }
        }

        private void StartCommanderTimer()
        {
            // Ticks every 200 milliseconds into timer1_Tick once enabled. The controller starts
            // the timer through this method.
            this.timer1.Interval = 200;
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Cancel keeps the form open. Yes saves and then closes even if the save fails; with no
        /// game running it closes without saving, like No. No closes without saving.
        /// </summary>
        private void Form1_FormClosing(Object sender, FormClosingEventArgs e)
        {
            DialogResult dr = MessageBox.Show("Save before exit?\r\n\r\nCancel returns to game.",
                "Confirm Exit", MessageBoxButtons.YesNoCancel);
            if (dr == DialogResult.Cancel)
            {
                e.Cancel = true; // cancel Closing event causing us to go back in.
                return;
            }
                  
            // The save goes through the same method as the menu, so its success or error box
            // appears before the window closes.
            if (dr == DialogResult.Yes && Utility.Work != null)
            {
                this.SaveGameAction(); // else if no, using the cancel=> FALSE will cause pgm to end          
            }
        }
    }
}
