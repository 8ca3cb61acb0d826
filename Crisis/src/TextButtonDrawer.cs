#region ##### USING DIRECTIVES #####

using System.Drawing;

using System.Windows.Forms;
#endregion


namespace Crisis
{
    /// <summary> Represents pushing button drawed with Text.
    /// Note that this kind of button you create doesn't have interactivity.
    /// So, you can't call something for clients' processes yet.
    /// </summary>
    public class TextButtonDrawer : Drawer
    {
        #region ##### PROPERTIES #####
        /// <summary> Represents button width. In pixel </summary>
        public int Width { get; set; }

        /// <summary> Represents button height. In pixel </summary>
        public int Height { get; set; }

        /// <summary>
        /// Set only in the constructors, so changing X, Y, Width or Height afterwards leaves Rect
        /// stale.
        /// </summary>
        public Rectangle Rect { get; set; }

        /// <summary> Key also equals this. Duplication is not permitted. </summary>
        public string Name { get; set; }

        public int TextOffsetX { get; set; }

        public int TextOffsetY { get; set; }

        public Brush ItemBrush { get; set; }

        public Pen ItemPen { get; set; }

        /// <summary> Note that, this property packed with "Text___", not exsisted with dot. </summary>
        public Font TextFont { get; set; }

        public Brush TextBrush { get; set; }

        /// <summary> Without "CureMark" </summary>
        public string Text { get; set; }
        #endregion


        #region ##### CTORS #####
        public TextButtonDrawer()
        {
            Width = 0;
            Height = 0;
            Name = "";
            ItemBrush = null;
            ItemPen = null;

            TextBrush = null;
            TextFont = null;
            Text = "";
            TextOffsetX = 0;
            TextOffsetY = 0;

            // Width and Height are 0 here, so Rect is an empty rectangle at the origin.
            Rect = new Rectangle(0, 0, Width, Height);
        }

        /// <param name="aParent">Just for getting Graphics to measure textSize.
        /// You don't need to save this, because this is instance of the class of the object where the instance is to be sent. So you can safely can use like "this" here.
        /// But when you set the value, reference suited name even if you use "this". Like as follows.
        /// ex) TextButtonDrawer aBut = new TextButtonDrawer(canvas, "NameValueHere", 0, 0, 120, 20, Brushes.YellowGreen, MyUtl.ciPenGeneral, "text value", MyUtl.ciFontUnitNormal, Brushes.Black);
        /// Or if you use ex aBut.TextBrush = MyUtl.cardinalColorList[ColorInd]("NameValueHere");
        /// </param> 
        public TextButtonDrawer(
                            Control aParent,
                            string aName,
                            int aX,
                            int aY,
                            int aWidth,
                            int aHeight,
                            Brush aButtonBrush,
                            Pen aButtonPen,
                            string aText,
                            Font aTextFont,
                            Brush aTextBrush )
            : base(aX, aY)
        {
            Width = aWidth;
            Height = aHeight;
            ItemBrush = aButtonBrush;
            ItemPen = aButtonPen;
            Name = aName;
            Rect = new Rectangle(X, Y, Width, Height);

            Text = aText;
            TextFont = aTextFont;
            TextBrush = aTextBrush;
            
            //struct SizeF
            var textSize = FmCommon.GetTextSize(aParent, aText, TextFont);
            // Centres the text in the button; text wider than the button gives a negative offset,
            // so it overhangs the left edge.
            TextOffsetX = (int)((Width - textSize.Width) / 2f);
            TextOffsetY = (int)((Height - textSize.Height) / 2f);
        }

        public TextButtonDrawer(
                            Control aParent,
                            string aName,
                            Rectangle aRect,
                            Brush aButtonBrush,
                            Pen aButtonPen,
                            string aText,
                            Font aTextFont,
                            Brush aTextBrush )
            : base(aRect.X, aRect.Y)
        {
            Width = aRect.Width;
            Height = aRect.Height;
            ItemBrush = aButtonBrush;
            ItemPen = aButtonPen;
            Name = aName;
            // X and Y were already set from aRect by the base constructor, so Rect equals aRect.
            Rect = new Rectangle(X, Y, Width, Height);

            Text = aText;
            TextFont = aTextFont;
            TextBrush = aTextBrush;

            //struct SizeF
            var textSize = FmCommon.GetTextSize(aParent, aText, TextFont);
            TextOffsetX = (int)((Width - textSize.Width) / 2f);
            TextOffsetY = (int)((Height - textSize.Height) / 2f);
        }
        #endregion


        #region ##### METHODS #####
        public override bool Draw(Graphics g)
        {
            // Only ItemBrush is checked; ItemPen, Text, TextFont and TextBrush are passed on
            // unchecked.
            if ( ItemBrush == null || Width < 1 || Height < 1 ) {
                return(false);
            }

            // Fill first, then the border, then the text, so the outline and label stay on top of
            // the fill.
            g.FillRectangle(
                                ItemBrush, 
                                new Rectangle(X, Y, Width, Height)  );
            g.DrawRectangle(
                                ItemPen,
                                new Rectangle(X, Y, Width, Height)  );
            g.DrawString(
                                Text,
                                TextFont,
                                TextBrush,
                                new PointF(X + TextOffsetX, Y + TextOffsetY) );

            return(true);
        }

        public override string ToString()
        {
            return ("TextB: Name='" + Name + "', " + Rect.ToString() + ", '" + Text + "'");
        }
        #endregion
    }
}
