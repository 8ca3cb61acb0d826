/*
 * Holds a string, font and brush and draws the string with its top-left corner at X and Y. One
 * constructor instead takes a centre point and a Control. It measures the string on a Graphics
 * made from that control, keeps the size, and works out the top-left corner from the centre.
 * ResetCenter moves a text to a new centre using that stored size. The static helpers add two or
 * three offset copies of one string to a list of drawers, giving a shadowed or outlined look.
 */
#region ##### USING DIRECTIVES #####
using System.Collections.Generic;

using System.Drawing;

using System.Windows.Forms;

using System.Diagnostics;  //for Debug via C#
#endregion


namespace Crisis
{
    public class TextDrawer : Drawer
    {
        #region ##### PROPERTIES #####
        public string Text { get; set; }

        /// <summary>
        /// Size is only measured by the Control constructor. The other constructors leave it empty.
        /// </summary>
        public SizeF Size { get; set; }

        //Set true CenterX and CenterY by the Parent Control of RichTextBox.
        public int CenterX { get; set; }

        /// <summary>
        /// CenterX and CenterY are −1 when no centre was given, which the two non-centring
        /// constructors set.
        /// </summary>
        public int CenterY { get; set; }

        public Font ItemFont { get; set; }

        public Brush ItemBrush { get; set; }
        #endregion


        #region ##### CTORS #####
        public TextDrawer()
        {
            X = 0;
            Y = 0;
            Text = "";
            ItemFont = null;
            ItemBrush = null;

            Size = SizeF.Empty;
            CenterX = -1;  //pix
            CenterY = -1;  //pix
        }

        public TextDrawer(
            int aX,
            int aY,
            string aText,
            Font aFont,
            Brush aBrush
        )
            : base(aX, aY)
        {
            Text = aText;
            ItemFont = aFont;
            ItemBrush = aBrush;

            Size = SizeF.Empty;
            CenterX = -1;  //pix
            CenterY = -1;  //pix
        }

        /// <summary> A constructor designed for EditMngDrawer of Mng#Help CaptionedEditor.
        /// **CAUTION** The instance of Graphics, which calculates the textSize, is newly produced within this constructor at runtime.
        /// If you construct TextDrawer many times, the execution time will be bedeviled. So, you should avoid using this in such *loop* and use the static method directly. </summary>
        /// <param name="aCenterX">In pixcel</param>
        /// <param name="aCenterY">In pixcel</param>
        public TextDrawer(
            int aCenterX,
            int aCenterY,
            string aText,
            Font aFont,
            Brush aBrush,
            Control aParent
        )
            : base(aCenterX, aCenterY)
        {
            Text = aText;
            ItemFont = aFont;
            ItemBrush = aBrush;
            CenterX = aCenterX;
            CenterY = aCenterY;

            using (var g = aParent.CreateGraphics()) {
                Size = g.MeasureString(aText, aFont);
            }
            // The corner is the centre minus half the measured size, truncated. For example,
            // centre (100, 40) and size 50.4 × 18 give X = (int)74.8 = 74 and Y = 31.
            X = (int)(CenterX - Size.Width / 2.0);
            Y = (int)(CenterY - Size.Height / 2.0);
        }
        #endregion


        #region ##### COMMON METHODS #####
        /// <summary> CenterX, CenterY, X, Y are calculated at a time.
        /// </summary>
        /// <param name="textCenX"></param>
        /// <param name="textCenY"></param>
        public void ResetCenter(int textCenX, int textCenY)
        {
            CenterX = textCenX;
            CenterY = textCenY;

            // This depends on Size. After a constructor that left Size empty, X and Y simply
            // become the new centre.
            X = (int)(textCenX - Size.Width / 2.0);
            Y = (int)(textCenY - Size.Height / 2.0);
        }

        public override bool Draw(Graphics g)
        {
            // A missing text, font or brush paints nothing and returns false, while an empty
            // string still counts as drawn.
            if ( Text == null || ItemFont == null || ItemBrush == null ) {
                return(false);
            }

            g.DrawString(
                            Text,
                            ItemFont,
                            ItemBrush,
                            new PointF( X, Y) );

            return(true);
        }
        #endregion
        
        
        #region ##### METHODS FOR CLIENT #####
        public static void AddDoubleText(
                            List<Drawer> aDrawL,
                            int textLeft,
                            int textTop,
                            string numStr,
                            Font unitFont,
                            Brush aForeBrush,
                            Brush aBackBrush )
        {
            // The back-brush copy is added first, at (+3, +2), so when the list is drawn in order
            // the front copy at (+1, +1) lands on top and the back copy shows as a shadow down and
            // to the right.
            aDrawL.Add(new TextDrawer(textLeft + 3, textTop + 2, numStr, unitFont, aBackBrush));
            aDrawL.Add(new TextDrawer(textLeft + 1, textTop + 1, numStr, unitFont, aForeBrush));
        }

        public static void AddDoubleText(
                            List<Drawer> aDrawL,
                            int textLeft,
                            int textTop,
                            string numStr,
                            Font unitFont,
                            Brush aForeBrush,
                            Brush aBackBrush,
                            Control aParent )
        {
            // This overload goes through the centring constructor, so textLeft and textTop end up
            // as the centre of each copy, not its corner. Each copy also measures the string on a
            // new Graphics.
            aDrawL.Add(new TextDrawer(textLeft + 3, textTop + 2, numStr, unitFont, aBackBrush, aParent));
            aDrawL.Add(new TextDrawer(textLeft + 1, textTop + 1, numStr, unitFont, aForeBrush, aParent));
        }

        public static void AddTripleText(
                            List<Drawer> aDrawL,
                            int textLeft,
                            int textTop,
                            string numStr,
                            Font unitFont,
                            Brush aForeBrush,
                            Brush aBackBrush )
        {
            // A second back copy at (−1, 0) is added before the usual pair, so the shadow shows on
            // both the left and the lower right, and the front copy is still drawn last.
            aDrawL.Add(new TextDrawer(textLeft - 1, textTop, numStr, unitFont, aBackBrush));
            aDrawL.Add(new TextDrawer(textLeft + 3, textTop + 2, numStr, unitFont, aBackBrush));
            aDrawL.Add(new TextDrawer(textLeft + 1, textTop + 1, numStr, unitFont, aForeBrush));
        }
        #endregion
    }
}
