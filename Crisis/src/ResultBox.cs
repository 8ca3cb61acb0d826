/*
 * Shows a modal, message-box style dialog that draws ResultLine rows into a picture box, with a
 * vertical scroll bar and one or two buttons. The static Show, ShowError and ShowFormatted helpers
 * build the form and return the result of ShowDialog. Each sized constructor runs
 * InitializeComponent, then SetButtonTypes, then ConstructionDetails, because sizing reads the
 * right button's type. ConstructionDetails measures every row, sizes the form either from a given
 * width and height or from the rows themselves, and only then sets scroll values, since those
 * depend on the final picture box height. Scrolling stores the first visible row in mCurIdx and
 * repaints, and the Paint handler draws downward from that row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using System.Windows.Forms;


using NLog;
using System.Runtime.Remoting.Activation;
using Crisis;

namespace Crisis
{
    public partial class ResultBox : Form
    {
        /// <summary>
        /// Upper limit on rows used when the box sizes itself from its lines; rows beyond this have
        /// to be scrolled to.
        /// </summary>
        public const int LINES_IN_BOX = 22;

        /// <summary>
        /// Alignment handed to each ResultLine built from plain strings.
        /// </summary>
        public enum CenterState { LEFT, CENTER, RIGHT };

        /// <summary>
        /// UNUSED marks a right button that is hidden; BtnTypeToDialogResult maps it to Cancel.
        /// </summary>
        public enum ButtonType { OK, CANCEL, YES, NO, UNUSED};

        private Font mTextFont;
        private Boolean mBoldBackground;
        /// <summary>
        /// Rows to display; paint, sizing and scroll values all read this list, so it must be
        /// assigned before any of them run.
        /// </summary>
        private List<ResultLine> mLines;
        /// <summary>
        /// Set by SetFormColors; the string-based constructors hand it to every new ResultLine, so
        /// colors must be chosen before the rows are built.
        /// </summary>
        private Brush mForeColorBrush;

        /// <summary>
        /// Index of the first row drawn; written by the scroll handler, read by the paint handler,
        /// and 0 until the user scrolls.
        /// </summary>
        private int mCurIdx;

        private MessageBoxButtons mMessageButtons;
        /// <summary>
        /// The two button types decide the DialogResult each click returns and whether the right
        /// button is shown.
        /// </summary>
        private ButtonType mLeftBtnType;
        private ButtonType mRightBtnType;

        public ResultBox()
        {
            InitializeComponent();

            CenterToScreen();

            mTextFont = new  Font("Microsoft Sans Serif", 12, FontStyle.Bold);
            mBoldBackground = false;
            SetFormColors();
            SetButtonTypes(MessageBoxButtons.OK);

            mLines = new List<ResultLine>();

            // With no lines the scroll bar always ends up hidden: Count is 0, so any computed row
            // count is either below 1 or at least Count.
            SetScrollValues();

        }

        /// <summary>
        /// Maps the MessageBoxButtons choice onto the two buttons; any value other than OKCancel or
        /// YesNo, such as YesNoCancel, falls back to a single OK button with the right one unused.
        /// </summary>
        private void SetButtonTypes(MessageBoxButtons aMbb)
        {
            mMessageButtons = aMbb;

            switch (aMbb)
            {
                case MessageBoxButtons.OKCancel:
                    mLeftBtnType =  ButtonType.OK;
                    leftBtn.Text = "OK";
                    mRightBtnType = ButtonType.CANCEL;
                    rightBtn.Text = "CANCEL";
                    break;

                case MessageBoxButtons.YesNo:
                    mLeftBtnType = ButtonType.YES;
                    leftBtn.Text = "YES";
                    mRightBtnType = ButtonType.NO;
                    rightBtn.Text = "NO";
                    break;

                default:
                    mLeftBtnType = ButtonType.OK;
                    leftBtn.Text = "OK";
                    mRightBtnType = ButtonType.UNUSED; 
                    rightBtn.Text = "";
                    break;
            }


     }

        /// <summary>
        /// If this form is given known width and height when constructed, we'll go with those
        /// sizes. 
        /// </summary>
        public ResultBox(String aCaption, Boolean aBoldBackground, CenterState aCs, int aWidth, int aHeight, Font aFont, String aLine, MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {
            
            InitializeComponent();

            mBoldBackground = aBoldBackground;
            // Colors are chosen here, ahead of StringToResults, so the new rows get the brush that
            // matches the chosen background; ConstructionDetails sets them again afterwards.
            SetFormColors();
            SetButtonTypes(aMbb);

            // Wraps the single line in a list so the list-based path can be reused unchanged.
            List<String> temps = new List<String>();
            temps.Add(aLine);

            ConstructionDetails(aCaption, aBoldBackground, aWidth,aHeight, aFont, StringToResults(temps, aCs, mForeColorBrush));

            

        }


        /// <summary>
        /// If this form is given known width and height when constructed, we'll go with those
        /// sizes.
        /// </summary>
        public ResultBox(String aCaption, Boolean aBoldBackground, CenterState aCs, int aWidth, int aHeight, Font aFont, List<String> aLines, MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {
            InitializeComponent();

            mBoldBackground = aBoldBackground;
            SetFormColors();
            SetButtonTypes(aMbb);

            ConstructionDetails(aCaption, aBoldBackground, aWidth, aHeight, aFont, StringToResults(aLines, aCs, mForeColorBrush));
        }


        /// <summary>
        /// Takes ready-made rows that carry their own brushes, so colors are only set inside
        /// ConstructionDetails.
        /// </summary>
        public ResultBox(String aCaption, Boolean aBoldBackground, int aWidth, int aHeight, Font aFont, List<ResultLine> aLines, MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {
            InitializeComponent();

            SetButtonTypes(aMbb);

            ConstructionDetails(aCaption, aBoldBackground, aWidth, aHeight, aFont, aLines);
        }



        /// <summary>
        /// Shared tail of the sized constructors. A positive aWidth means a fixed size; anything
        /// else, such as the -1 the Show helpers pass, sizes the box from its rows, and aHeight is
        /// then ignored.
        /// </summary>
        private void ConstructionDetails(String aCaption, Boolean aBoldBackground, int aWidth, int aHeight, Font aFont, List<ResultLine> aLines)
        {
            Text = aCaption;

            mTextFont = aFont;
            mBoldBackground = aBoldBackground;
            SetFormColors();

            // Get the lines we were given for the box
            mLines = aLines;

            // We have to go through and set the dimensions for each line before
            // we start building the box
            using (var gfx = CreateGraphics())
            {
                foreach (ResultLine rl in aLines)
                {
                    // Each row measures itself with the chosen font; the build methods and
                    // SetScrollValues read those measured sizes.
                    rl.SetLineDimension(gfx, mTextFont);
                }
            }

            // If we were given a height/width, we're required to build
            // the box from the edges, to check if everything will fit.
            // Otherwise we can use the number of lines and their sizes
            // to get a capity size.
            if (aWidth > 0)
            {
                BuildOutsideIn(aWidth, aHeight);
            }
            else
            {
                BuildInsideOut();
            }

            // Must follow the build step, because the number of visible rows comes from the final
            // picture box height.
            SetScrollValues();

            // Centered last so the final form size is used.
            CenterToScreen();
        }

        /// <summary>
        /// Returns a list of "ResultLine" in the given alignment mode.
        /// </summary>
        public static List<ResultLine> StringToResults(List<String> aLines, CenterState aCs, Brush aBrush)
        {
            // An empty input list gives an empty result list.
            List<ResultLine> lns = new List<ResultLine>();

            foreach (String line in aLines)
            {
                lns.Add(new ResultLine(0,line, 0, 0, aCs,  aBrush));
            }


            return lns;
            
        }

        /// <summary>
        /// This is our "sizing" function. We'll construct a box based on the lines
        /// we've been given and their sizes.
        /// </summary>
        private void BuildInsideOut()
        {
            // make the longest line the width of the box, 
            // make the height of the line the average of all lines
            // make the height of the box
            int widthOfBox = ResultLine.GetGreatestWidth(mLines);
            int heightOfLines = ResultLine.GetAverageHeight(mLines);
            int numLines = mLines.Count;
            // The self-sized box is at least one row and at most LINES_IN_BOX rows high; for
            // example, 30 rows averaging 20 px give 22 * 20 + 10 = 450 px.
            if (numLines > LINES_IN_BOX)
            {
                numLines = LINES_IN_BOX;
            }else if ( numLines < 1)
            {
                numLines = 1;
            }


            // Adds 10 px of padding to the picture box in each direction.
            int newWidth = widthOfBox + 10;
            int newHeight = (numLines * heightOfLines) + 10;


            Width = newWidth + 60; // For the scroll bar and border
            // Two-button dialogs are widened to at least 300 px so both buttons fit, and the
            // picture box grows to fill, leaving 50 px when the row count reaches LINES_IN_BOX and
            // 30 px otherwise. Example: longest row 150 px, five rows of 20 px: newWidth 160,
            // Width 220, raised to 300 with newWidth 270 for OK/Cancel; Height is 110 + 100 = 210.
            if (Width < 300 && mRightBtnType != ButtonType.UNUSED)
            {
                Width = 300;

                if (mLines.Count >= LINES_IN_BOX)
                {
                    newWidth = Width - 50;
                }
                else
                {
                    newWidth = Width - 30;
                }
            }
            Height = newHeight + 100; // for the window caption and for the system buttons


            // Pretty simple sizing. Location is always the same.
            pictureBox1.Location = new Point(10,10);
            pictureBox1.Width = newWidth;
            pictureBox1.Height = newHeight;

            vScrollBar1.Width = 20;
            // The scroll bar sits 25 px in from the right side of the form's outer width.
            vScrollBar1.Location = new Point(Width - vScrollBar1.Width - 25, 10);
            vScrollBar1.Height = pictureBox1.Height;

            // Buttons are placed from the outer form size, so this must come after Width and
            // Height are set.
            SetButtonLocations(Width, Height);

        }

        /// <summary>
        /// Fixed-size layout: the picture box takes what the scroll bar and buttons leave. Example:
        /// 500 by 400 puts the scroll bar at x 455 and gives a 440 by 306 picture box with the
        /// designer's 34 px button height.
        /// </summary>
        private void BuildOutsideIn(int aWidth, int aHeight)
        {

            Width = aWidth;
            Height = aHeight;

            pictureBox1.Location = new Point(10, 10);

            vScrollBar1.Width = 20;
            vScrollBar1.Location = new Point(aWidth - vScrollBar1.Width - 25, 10);
            pictureBox1.Width = aWidth - 40 - vScrollBar1.Width;

            SetButtonLocations(aWidth, aHeight);

            // Leaves room below the picture box for the button row plus a 60 px margin.
            pictureBox1.Height = aHeight - leftBtn.Height - 60;
            vScrollBar1.Height = pictureBox1.Height;

        }
        
        private void SetButtonLocations(int aWidth, int aHeight)
        {
            // Example with aWidth 300: the centered x is 100, so the left button sits at 45 and
            // the right at 155, a 10 px gap between two 100 px buttons. Both use leftBtn.Width,
            // which equals rightBtn's designer width of 100; y is aHeight minus button height
            // minus 45.
            if (mRightBtnType != ButtonType.UNUSED)
            {
                leftBtn.Location = new Point(((aWidth - leftBtn.Width) / 2) - 55, aHeight - leftBtn.Height - 45);
                rightBtn.Location = new Point(((aWidth - leftBtn.Width) / 2) + 55, aHeight - leftBtn.Height - 45);
                rightBtn.Visible = true;
            }
            else
            {
                leftBtn.Location = new Point(((aWidth - leftBtn.Width) / 2), aHeight - leftBtn.Height - 45);
                // The hidden right button is parked at the origin.
                rightBtn.Location = new Point(0,0);
                rightBtn.Visible = false;
            }
        }


        /// <summary>
        /// Maximum is the last row index and LargeChange the number of rows that fit. A WinForms
        /// scroll bar only lets the user reach Maximum - LargeChange + 1, so with 30 rows and 10
        /// fitting the top index stops at 20 and rows 20 to 29 show last.
        /// </summary>
        private void SetScrollValues()
        {

            vScrollBar1.Minimum = 0;
            vScrollBar1.Maximum = mLines.Count - 1;

            if(vScrollBar1.Maximum < 0)
            {
                vScrollBar1.Maximum = 0;
            }

            vScrollBar1.SmallChange = 1;

            int avgHeight = ResultLine.GetAverageHeight(mLines);
            int lines = 0;

            if (avgHeight > 0)
            {
                lines = pictureBox1.Height / avgHeight;
            }
            // When no row fits (including an average height of 0) or every row already fits, the
            // bar is hidden and LargeChange is left at 1.
            if (lines < 1 || lines >= mLines.Count)
            {
                lines = 1;
                vScrollBar1.Visible = false;
            }
            else
            {
                vScrollBar1.Visible = true;
            }

            vScrollBar1.LargeChange = lines;
        }

        /// <summary>
        /// UNUSED returns Cancel, and OK reaches the default branch.
        /// </summary>
        public static DialogResult BtnTypeToDialogResult(ButtonType aType)
        {
            switch(aType)
            {
                case ButtonType.CANCEL:
                    return DialogResult.Cancel;

                case ButtonType.NO:
                    return DialogResult.No;

                case ButtonType.YES:
                    return DialogResult.Yes;

                case ButtonType.UNUSED:
                    return DialogResult.Cancel;

                default:
                    return DialogResult.OK;
            }
        }


        private void SetFormColors()
        {
            // Reads mBoldBackground, so that field must be set before this call.
            if (mBoldBackground)
            {
                SetBoldBackground();
            } else
            {
                SetNormalBackground();
            }
        }




        /// <summary>
        /// Sets the text brush, form background and left button colors; the right button keeps its
        /// designer styling.
        /// </summary>
        public void SetNormalBackground()
        {
            mForeColorBrush = Brushes.Black;
            BackColor = Color.WhiteSmoke;
            leftBtn.BackColor = Color.Gainsboro;
            leftBtn.ForeColor = Color.Black;
        }


        /// <summary>
        /// Dark red text on light gray; ShowError always uses this palette.
        /// </summary>
        public void SetBoldBackground()
        {
            mForeColorBrush = Brushes.DarkRed;
            BackColor = Color.LightGray;
            leftBtn.BackColor = Color.Gray;
            leftBtn.ForeColor = Color.DarkRed;
        }




        // ---------------------------------- The "Show()" Methods Here
        public static DialogResult Show(string aCaption, string errmsg, 
            Control aParent = null, 
            Boolean aBoldBackground = false , 
            CenterState aCs = ResultBox.CenterState.LEFT, 
            MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {
            // A single message defaults to LEFT alignment, while the list overloads default to
            // CENTER.
            List<String> lines = new List<string>();
            lines.Add(errmsg);
             

            Font f = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);

            // Create the form
            ResultBox msgBox = new ResultBox(aCaption, aBoldBackground, aCs, -1, -1, f, lines, aMbb);

            return msgBox.ShowDialog(aParent);
        }


        public static DialogResult Show(string aCaption, List<String> errmsgs,
            Control aParent = null,
            Boolean aBoldBackground = false ,
            CenterState aCs = ResultBox.CenterState.CENTER,
            MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {

            Font f = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);

            ResultBox msgBox = new ResultBox(aCaption, aBoldBackground, aCs, -1, -1, f, errmsgs, aMbb);

            return msgBox.ShowDialog(aParent);
        }

        // ---------------------------------- The "ShowError()" Methods Here
        public static DialogResult ShowError(String errmsg, Control aParent = null, CenterState aCs = CenterState.CENTER, MessageBoxButtons aMbb = MessageBoxButtons.OK  )
        {

            // ShowError fixes the caption and the bold palette, and sizes the box from its text.
            string caption = "Error";
            Boolean boldBackground = true;
            List<String> errmsgs = new List<string>();
            errmsgs.Add(errmsg);

            Font font = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);


            ResultBox msgBox = new ResultBox(caption, boldBackground, aCs, -1, -1, font, errmsgs,aMbb);

            return msgBox.ShowDialog(aParent);
        }


        public static DialogResult ShowError(List<String> errmsgs, Control aParent = null, CenterState aCs = CenterState.CENTER , MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {

            string caption = "Error";
            Boolean boldBackground = true;

            Font font = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);


            ResultBox msgBox = new ResultBox(caption, boldBackground, aCs, -1, -1, font, errmsgs, aMbb);

            return msgBox.ShowDialog(aParent);
        }


        // ---------------------------------- The Formated "ShowFormated()" Methods Here
        public static DialogResult ShowFormatted(String aCaption, String aText, 
            Brush aColor,CenterState aCs = CenterState.LEFT, MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {
            List<ResultLine> resultLines = new List<ResultLine>();
            // One row with its own brush and alignment, drawn in Arial; ShowDialog gets no owner
            // here.
            resultLines.Add(new ResultLine(aText, aColor, aCs));

            ResultBox msgBox = new ResultBox(aCaption,
                false,-1,-1,new Font("Arial", 12, FontStyle.Bold),resultLines, aMbb);

            return msgBox.ShowDialog();
        }


        public static DialogResult ShowFormatted(String aCaption, List<ResultLine> errmsgs,
    Brush aColor, MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {
            // The rows are used as given, keeping the brushes they already hold.
            ResultBox msgBox = new ResultBox(aCaption,
                false, -1, -1, new Font("Arial", 12, FontStyle.Bold), errmsgs, aMbb);

            return msgBox.ShowDialog();
        }

        public static DialogResult ShowFormatted(String aCaption, Boolean aBoldBackground, int aWidth, int aHeight, Font aFont, Control aParent, List<ResultLine> errmsgs, MessageBoxButtons aMbb = MessageBoxButtons.OK )
        {

            // A positive aWidth gives a fixed layout through BuildOutsideIn; otherwise the box
            // sizes itself.
            ResultBox msgBox = new ResultBox(aCaption,
                aBoldBackground, aWidth, aHeight, aFont, errmsgs, aMbb);

            return msgBox.ShowDialog(aParent);
        } 





        public static DialogResult Show(string aCaption, Boolean aBoldBackground, CenterState aCs, Control aParent, string errmsg, MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {
            List<String> lines = new List<string>();
            lines.Add(errmsg);


            Font f = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);

            // Create the form
            ResultBox msgBox = new ResultBox(aCaption, aBoldBackground, aCs, -1, -1, f, lines, aMbb);

            return msgBox.ShowDialog(aParent);
        }

        public static DialogResult Show(string aCaption, Boolean aBoldBackground, CenterState aCs, Control aParent, string[] errmsgs, MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {
            // Converted to a list so the list-based constructor can take it.
            List<String> list = errmsgs.ToList();

            Font f = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);

            ResultBox msgBox = new ResultBox(aCaption, aBoldBackground, aCs, -1, -1, f, list, aMbb);

            return msgBox.ShowDialog(aParent);
        }

        public static DialogResult Show(string aCaption, Boolean aBoldBackground, CenterState aCs, Control aParent, List<String> errmsgs, MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {

            Font f = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);

            ResultBox msgBox = new ResultBox(aCaption, aBoldBackground, aCs, -1, -1, f, errmsgs, aMbb);

            return msgBox.ShowDialog(aParent);
        }


        public static DialogResult Show(string aCaption, Boolean aBoldBackground, CenterState aCs, int aWidth, int aHeight, Font aFont, Control aParent, string errmsg, MessageBoxButtons aMbb = MessageBoxButtons.OK  )
        {
            List<String> lines = new List<string>();
            lines.Add(errmsg);


            // Create the form
            ResultBox msgBox = new ResultBox(aCaption, aBoldBackground, aCs, aWidth, aHeight, aFont, lines, aMbb);

            return msgBox.ShowDialog(aParent);

        }

        public static DialogResult Show(string aCaption, Boolean aBoldBackground, CenterState aCs, int aWidth, int aHeight, Font aFont, Control aParent, List<String> errmsgs, MessageBoxButtons aMbb = MessageBoxButtons.OK  )
        {

            // Create the form
            ResultBox msgBox = new ResultBox(aCaption, aBoldBackground, aCs, aWidth, aHeight, aFont, errmsgs, aMbb);

            return msgBox.ShowDialog(aParent);

        }

        public static DialogResult Show(string aCaption, Boolean aBoldBackground, CenterState aCs, int aWidth, int aHeight, Font aFont, Control aParent, string[] errmsgs, MessageBoxButtons aMbb = MessageBoxButtons.OK)
        {
            List<String> list = errmsgs.ToList();

            ResultBox msgBox = new ResultBox(aCaption, aBoldBackground, aCs, aWidth, aHeight, aFont, list, aMbb);

            return msgBox.ShowDialog(aParent);



        }

        // ---------------------------------- The non-static methods
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;
            int i;


            // Rows are stacked from y 5 downward, each moving the next y by its PixelHeight. The
            // loop ends once y passes Location.Y plus the box height, or after the last row is
            // painted, so the mCurIdx + Count bound is never reached. Example: mCurIdx 20 with 30
            // rows paints rows 20 to 29 unless space runs out first; with no rows and mCurIdx 0
            // nothing is painted.
            int location = 5;
            for (i = mCurIdx; i < (mCurIdx + mLines.Count); ++i)
            {
                mLines[i].DoPaint(gfx, mTextFont, pictureBox1.Width, location);

                location += mLines[i].PixelHeight;
                if (location > (pictureBox1.Location.Y + pictureBox1.Height) )
                {
                    // This is a "just in case". 
                    break; // we're already looking at the last area we have to paint
                } else if (i >= (mLines.Count - 1))
                {
                    // Redundant. Keeps us from accesing parts of List that don't exist
                    break;
                }
            }

        }

        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            // The new scroll value becomes the first drawn row; Invalidate makes the Paint handler
            // redraw from it.
            mCurIdx = e.NewValue;
            pictureBox1.Invalidate();
        }

        private void leftBtn_Click(object sender, EventArgs e)
        {
            // On a modal form, setting DialogResult already ends ShowDialog, and this value is
            // what the static helper returns.
            DialogResult = BtnTypeToDialogResult(mLeftBtnType);
            Close();
        }

        private void rightBtn_Click(object sender, EventArgs e)
        {
            DialogResult = BtnTypeToDialogResult(mRightBtnType);
            Close();
        }
    }
}
