/*
 * Draws a radio-button indicator from nested ellipses whose bounds all derive from one position
 * and size. SetCircles computes the four bounding rectangles once, at construction. Draw paints
 * the outer outline with BorderPen and a white ring just inside it. Only when IsSelected is true
 * does it add a white inner ring and a filled dot. The parameterless constructor leaves every
 * rectangle empty.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Crisis {
    public class RadioButtonDrawer : Drawer {
        public string Name { get; set; }
        public Rectangle OuterCircle { get; set; }
        public Rectangle OuterRing { get; set; }
        public Rectangle InnerCircle { get; set; }
        public Rectangle InnerRing { get; set; }
        public Brush BackgroundBrush { get; set; }
        public Pen BorderPen { get; set; }
        /// <summary>
        /// Controls whether the inner ring and dot are painted; the rectangles do not change with
        /// it.
        /// </summary>
        public bool IsSelected { get; set; }

        public RadioButtonDrawer() : base() {
            Name = "";
            OuterCircle = Rectangle.Empty;
            OuterRing = Rectangle.Empty;
            InnerCircle = Rectangle.Empty;
            InnerRing = Rectangle.Empty;
            IsSelected = false;
            BackgroundBrush = Brushes.Black;
            BorderPen = Pens.Black;
        }
        public RadioButtonDrawer(Control aParent,
                string aName, int aX, int aY)
                : base(aX, aY) {
            Name = aName;
            // Without a size argument the button is 60 by 60.
            SetCircles(aX, aY, new Size(60, 60));
            BackgroundBrush = Brushes.Black;
            BorderPen = Pens.Black;
            IsSelected = false;
        }
        public RadioButtonDrawer(Control aParent,
                string aName, int aX, int aY, Size aSize,
                bool aIsSelected, Brush aBackgroundBrush)
                : base(aX, aY) {
            Name = aName;
            SetCircles(aX, aY, aSize);
            BackgroundBrush = aBackgroundBrush;
            BorderPen = Pens.Black;
            IsSelected = aIsSelected;
        }
        public RadioButtonDrawer(Control aParent,
                string aName, int aX, int aY, Size aSize,
                bool aIsSelected,
                Brush aBackgroundBrush, Pen aBorderPen)
                : base(aX, aY) {
            Name = aName;
            SetCircles(aX, aY, aSize);
            BackgroundBrush = aBackgroundBrush;
            BorderPen = aBorderPen;
            IsSelected = aIsSelected;
        }
        /// <summary>
        /// Insets are integer fifths of the size; aX=100, aY=50 and 60x60 give OuterCircle
        /// (100,50,60,60), OuterRing (101,51,58,58), pX=pY=12, InnerRing (112,62,36,36) and
        /// InnerCircle (113,63,34,34).
        /// </summary>
        private void SetCircles(int aX, int aY, Size aSize) {
            OuterCircle = new Rectangle(aX, aY, aSize.Width, aSize.Height);
            OuterRing = new Rectangle(aX+1, aY+1, aSize.Width-2, aSize.Height-2);
            int pX = aSize.Width / 5;
            int pY = aSize.Height / 5;
            InnerRing = new Rectangle(
                aX + pX,
                aY + pY,
                aSize.Width - pX * 2,
                aSize.Height - pY * 2
                );
            InnerCircle = new Rectangle(InnerRing.X + 1, InnerRing.Y + 1,
                InnerRing.Width - 2, InnerRing.Height - 2);
        }
        public override bool Draw(Graphics g) {
            if (BorderPen != null) {
                g.DrawEllipse(BorderPen, OuterCircle);
            }
            // Pens.White is fixed here and for the inner ring; only the outer outline takes
            // BorderPen.
            g.DrawEllipse(Pens.White, OuterRing);
            if (IsSelected) {
                g.DrawEllipse(Pens.White, InnerRing);
            }
            // The dot needs both a brush and the selected state; with a null brush the inner ring
            // is still drawn.
            if (BackgroundBrush != null && IsSelected) {
                g.FillEllipse(BackgroundBrush, InnerCircle);
            }
            // Always true, since no step here depends on a value that may be missing.
            return true;
        }
        public override string ToString() {
            return "RadioB: Name='" + Name + "', X=" + X + ", Y=" + Y
                +" [X"+OuterCircle.X.ToString()
                +", Y"+OuterCircle.Y.ToString()
                +", W"+OuterCircle.Width.ToString()
                +", H"+OuterCircle.Height.ToString()+"]";
        }
    }
}
