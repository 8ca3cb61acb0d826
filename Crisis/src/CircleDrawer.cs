/*
 * Describes an ellipse by its bounding rectangle and paints it on a Graphics, either filled with a
 * brush or outlined with a pen. The centre-and-radius constructor turns a circle into that
 * rectangle, and the other constructor takes the rectangle directly. Draw only paints when the
 * size is positive and the tool that the Fill choice needs is present.
 */
#region ##### USING DIRECTIVES #####

using System.Drawing;
#endregion


namespace Crisis
{
    public class CircleDrawer : Drawer
    {
        #region ##### PROPERTIES #####
        public int Width { get; set; }

        public int Height { get; set; }

        public bool Fill { get; set; }

        public Brush ItemBrush { get; set; }

        public Pen ItemPen { get; set; }

        #endregion


        #region ##### CTORS #####
        public CircleDrawer()
        {
            Width = 0;
            Height = 0;
            Fill = false;
            ItemBrush = null;
            ItemPen = null;
        }

        public CircleDrawer(
            int aCenterX,
            int aCenterY,
            double aRadius,
            bool aDoFill,
            Brush aBrush,
            Pen aPen
        )
            : base(aCenterX, aCenterY)
        {
            // X and Y end up as the top-left corner of the bounding square. For example, centre
            // (100, 50) and radius 10.5 give X = (int)89.5 = 89, Y = 39 and Width = Height =
            // (int)21.0 = 21, because each cast truncates toward zero.
            X = (int)(aCenterX - aRadius);
            Y = (int)(aCenterY - aRadius);
            Width = (int)(2.0 * aRadius);
            Height = (int)(2.0 * aRadius);
            Fill = aDoFill;
            ItemBrush = aBrush;
            ItemPen = aPen;
        }

        /// <summary>
        /// The position goes only to the base constructor, and nothing here shifts it. aX and aY
        /// are the top-left corner of the ellipse's bounding box, not its centre.
        /// </summary>
        public CircleDrawer(
            int aX,
            int aY,
            int aWidth,
            int aHeight,
            bool aDoFill,
            Brush aBrush,
            Pen aPen
        )
            : base(aX, aY)
        {
            Width = aWidth;
            Height = aHeight;
            Fill = aDoFill;
            ItemBrush = aBrush;
            ItemPen = aPen;
        }
        #endregion


        #region ##### METHODS ####
        public override bool Draw(Graphics g)
        {
            // A fill needs ItemBrush and an outline needs ItemPen; without it the method returns
            // false.
            if ( ( Fill ? ItemBrush == null : ItemPen == null ) || Width < 1 || Height < 1 ) {
                return(false);
            }

            if ( Fill ) {
                g.FillEllipse(
                                ItemBrush,
                                new Rectangle(X, Y, Width, Height) );
            }
            else {
                g.DrawEllipse(
                                ItemPen,
                                new Rectangle(X, Y, Width, Height) );
            }

            return(true);
        } 
        #endregion
    }
}
