/*
 * Presents the new-game menu: "random" and "selected" columns, each with radio buttons for four
 * difficulty levels, plus a Start button. The current choice is kept as a packed button name in
 * mCurrentPack, and starts as random at MEDIUM. Every Draw rebuilds all radios unselected and then
 * marks the one whose name equals mCurrentPack, so the choice survives redraws. Clicking a radio
 * repacks and redraws, and Start hands the packed string to the callback from the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using NLog;

namespace Crisis
{
    public class TitleScreen
    {

        // FIELDS
        // ======
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This type prefix is shared by every radio name and by mCurrentPack, so the two can be
        /// compared as plain strings.
        /// </summary>
        private const string BUTTONTYPE_GAMETYPE = "gametype";
        private const string BUTTONTYPE_START = "start";

        private MapDrawControl mDrawControl;
        /// <summary>
        /// A 3-pixel black border used by every radio; it is created once in the constructor.
        /// </summary>
        Pen BorderPen;
        /// <summary>
        /// Uses the same packed format as the radio names; MouseClick rebuilds it from the clicked
        /// radio's parts.
        /// </summary>
        string mCurrentPack;
        Action<string> mTitleGame;

        public int CurrentIdx = -1;

        public TitleScreen()
        {
            // Throws on every call; use the constructor that takes the drawing control and start
            // callback.
            throw new Exception("TitleScreen constructor unimplemented");
        }

        // This constructor is used in the top level window
        public TitleScreen(MapDrawControl aDrawControl, Action<string> aTitleGame)
        {
            mDrawControl = aDrawControl;
            BorderPen = new Pen(Brushes.Black, 3);
            mCurrentPack = Utility.PackButtonNameGeneral(BUTTONTYPE_GAMETYPE, "random", GameAttributeComplexList.GameLevel.MEDIUM.ToString());
            mTitleGame = aTitleGame;
        }

        /// <summary>
        /// Adds the title image, the heading, both sections and the Start button. All radios are
        /// added unselected; Draw applies the selection afterwards. Exceptions are logged and the
        /// partial list is kept.
        /// </summary>
        public void TitleSetup(List<Drawer> aDrawL,
                                      Control aParent)
        {
            Font phaseFont = new Font("Arial", 12);
            Font headerFont = new Font("Arial", 22, FontStyle.Bold);
            Font largeHeaderFont = new Font("Arial", 36, FontStyle.Bold);
            try
            {
                aDrawL.Add(new ImageDrawer(0, 0, "titlepic", Properties.Resources.titlepic));
                TextDrawer.AddDoubleText(aDrawL, 745, 40, "Start New Game", largeHeaderFont, Brushes.DarkBlue, Brushes.White, mDrawControl);

                // FillOutSection takes y before x, so these calls put both sections at y=90, one
                // at x=140 and the other at x=760.
                FillOutSection(largeHeaderFont, 90, 140, "Random Games", aDrawL, "random");
                FillOutSection(largeHeaderFont, 90, 760, "Selected Games", aDrawL, "selected");

                // The Start button uses the bare BUTTONTYPE_START constant as its name, not a
                // packed name.
                aDrawL.Add(new TextButtonDrawer(mDrawControl, BUTTONTYPE_START, new Rectangle(685, 550, 120, 60), Brushes.White, Pens.Black, "Start", headerFont, Brushes.Black));
            }
            catch (Exception ex)
            {
                logger.Error("TitleSetup: got ex: " + ex);
            }
        }

        /// <summary>
        /// Rows are spaced 60 pixels apart. With aY=90, the title sits at 90 and Easy, Medium, Hard
        /// and Expert at 150, 210, 270 and 330. aButtonName is the group part of each radio's
        /// packed name.
        /// </summary>
        private void FillOutSection(Font aHdrFont, int aY, int aX, string aTitle, List<Drawer> aDrawL, string aButtonName)
        {
            int y = aY;
            int dy = 60;
            // Title
            TextDrawer.AddDoubleText(aDrawL, aX, y, aTitle, aHdrFont, Brushes.DarkBlue, Brushes.LightGray);
            y += dy;

            AddRadioText(aX, y, aDrawL, aHdrFont, Brushes.Gray, aButtonName, GameAttributeComplexList.GameLevel.EASY.ToString(), "Easy", Brushes.Blue, Brushes.Black, false);
            y += dy;
            AddRadioText(aX, y, aDrawL, aHdrFont, Brushes.Gray, aButtonName, GameAttributeComplexList.GameLevel.MEDIUM.ToString(), "Medium", Brushes.Blue, Brushes.Black, false);
            y += dy;
            AddRadioText(aX, y, aDrawL, aHdrFont, Brushes.Gray, aButtonName, GameAttributeComplexList.GameLevel.HARD.ToString(), "Hard", Brushes.Blue, Brushes.Black, false);
            y += dy;
            AddRadioText(aX, y, aDrawL, aHdrFont, Brushes.Gray, aButtonName, GameAttributeComplexList.GameLevel.EXPERT.ToString(), "Expert", Brushes.Blue, Brushes.Black, false);
        }

        /// <summary>
        /// The radio is a 40x40 box at (aX+15, aY+7), and the label starts at aX+60. The packed
        /// name joins the game-type prefix, the group and the level.
        /// </summary>
        private void AddRadioText(int aX, int aY, List<Drawer> aDrawL, Font aHdrFont, Brush aRadioColor, string aButtonName, string aLevel, string aText, Brush aText1Color, Brush aText2Color, bool aIsSelected)
        {
            string name = Utility.PackButtonNameGeneral(BUTTONTYPE_GAMETYPE, aButtonName, aLevel);
            aDrawL.Add(new RadioButtonDrawer(mDrawControl, name, aX + 15, aY + 7, new Size(40, 40), 
                                             aIsSelected, aRadioColor, BorderPen));

            TextDrawer.AddDoubleText(aDrawL, aX + 60, aY, aText, aHdrFont, aText1Color, aText2Color);
        }

        public void Draw(MapDrawControl aDrawControl, List<Drawer> aJunkL, Point aMouseLoc)
        {
            List<Drawer> drawList = new List<Drawer>();
            TitleSetup(drawList, mDrawControl);

            // Finds the first radio whose name matches the stored choice. If none matches, nothing
            // is marked selected.
            List<RadioButtonDrawer> rbl = drawList.OfType<RadioButtonDrawer>().ToList();

            RadioButtonDrawer rb = rbl.Find(x => x.Name == mCurrentPack);
            if (rb != null)
            {
                rb.IsSelected = true;
            }
            mDrawControl.Draw(drawList);

        }

        /// <summary>
        /// Handles radio and Start clicks and ignores any other button type.
        /// </summary>
        public void MouseClick(string aButtonName, Point aMouseLoc)
        {
            string buttonType, buttonName, questionType;
            Utility.UnPackButtonNameGeneral(aButtonName, out buttonType, out buttonName, out questionType);

            switch (buttonType)
            {
                case BUTTONTYPE_GAMETYPE:
                    // Repacking from the unpacked parts gives the same string the radio was named
                    // with, so the next Draw can find and select it.
                    mCurrentPack = Utility.PackButtonNameGeneral(BUTTONTYPE_GAMETYPE, buttonName, questionType);
                    Draw(mDrawControl, null, Point.Empty);
                    return;

                case BUTTONTYPE_START:
                    // The callback receives the full packed string, carrying group and level, not
                    // separate values.
                    mTitleGame(mCurrentPack);
                    return;

            }
        }

        /// <summary>
        /// No setup is done on entering this state.
        /// </summary>
        public void EnterState(object obj)
        {
        }

        /// <summary>
        /// Nothing is released on leaving this state.
        /// </summary>
        public void LeaveState(string obj)
        {
        }
    }
}
