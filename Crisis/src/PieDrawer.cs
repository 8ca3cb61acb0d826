/*
 * Describes a pie slice of an ellipse by its bounding rectangle, a start angle and a sweep in
 * degrees, and paints it on a Graphics, filled with a brush or outlined with a pen. Both full
 * constructors treat the given start angle as the middle direction of the slice and move it back
 * by half the sweep. The centre-and-radius form also turns the circle into its bounding square.
 * Draw only paints when the size is positive and the tool that the Fill choice needs is present.
 */
#region ##### USING DIRECTIVES #####

using System.Drawing;
#endregion


namespace Crisis
{
    public class PieDrawer : Drawer
    {
        #region ##### PROPERTIES #####
        public int Width { get; set; }

        public int Height { get; set; }

        public bool Fill { get; set; }

        public Brush ItemBrush { get; set; }

        public Pen ItemPen { get; set; }

        public float StartDegree { get; set; }

        public float SweepDegree { get; set; }
        #endregion


        #region ##### CTORS #####
        /// <summary>
        /// Width and Height stay 0, so Draw returns false until a size is set.
        /// </summary>
        public PieDrawer()
        {
            Width = 0;
            Height = 0;
            Fill = false;
            ItemBrush = null;
            ItemPen = null;
            StartDegree = 0;
            SweepDegree = 0;
        }

        public PieDrawer(
            int aCenterX,
            int aCenterY,
            double aRadius,
            bool aDoFill,
            Brush aBrush,
            Pen aPen,
            float aStartDegree,
            float aSweepDegree
        )
            : base(aCenterX, aCenterY)
        {
            // aStartDegree is the slice's middle. With a start of 90 and a sweep of 60 the stored
            // start is 60, so the slice covers 60° to 120°, measured clockwise from the x axis as
            // FillPie and DrawPie do.
            float startDegree = aStartDegree - aSweepDegree / 2;

            // X and Y end up as the top-left corner of the bounding square. The casts truncate, so
            // centre 50 with radius 7.5 gives X = (int)42.5 = 42 and Width = 15.
            X = (int)(aCenterX - aRadius);
            Y = (int)(aCenterY - aRadius);
            Width = (int)(2.0 * aRadius);
            Height = (int)(2.0 * aRadius);
            Fill = aDoFill;
            ItemBrush = aBrush;
            ItemPen = aPen;
            StartDegree = startDegree;
            SweepDegree = aSweepDegree;
        }
        /// <summary>
        /// The position goes only to the base constructor as the corner of the bounding box, while
        /// the angles get the same half-sweep shift as the other form.
        /// </summary>
        public PieDrawer(
            int aX,
            int aY,
            int aWidth,
            int aHeight,
            bool aDoFill,
            Brush aBrush,
            Pen aPen,
            float aStartDegree,
            float aSweepDegree
        )
            : base(aX, aY)
        {
            float startDegree = aStartDegree - aSweepDegree / 2;

            Width = aWidth;
            Height = aHeight;
            Fill = aDoFill;
            ItemBrush = aBrush;
            ItemPen = aPen;
            StartDegree = startDegree;
            SweepDegree = aSweepDegree;
        }
        #endregion


        #region ##### METHODS #####
        public override bool Draw(Graphics g)
        {
            // A fill needs ItemBrush and an outline needs ItemPen; without it the slice returns
            // false and paints nothing.
            if ((Fill ? ItemBrush == null : ItemPen == null) || Width < 1 || Height < 1)
            {
                return false;
            }

            if (Fill)
            {
                g.FillPie(
                    ItemBrush,
                    new Rectangle(X, Y, Width, Height),
                    StartDegree,
                    SweepDegree
                );
            }
            else
            {
                g.DrawPie(
                    ItemPen,
                    new Rectangle(X, Y, Width, Height),
                    StartDegree,
                    SweepDegree
                );
            }
            return (true);
        } 
        #endregion
    }
}
