/*
 * Draws a string bent around a circle, one glyph path at a time, either reading around the outside
 * or running along the inside. The constructor stores the circle centre, the radius to the text
 * baseline and the angle of the text's middle, converting that angle from degrees to radians. Draw
 * picks one of the two private routines. Each routine measures every character with
 * GetCharacterWidths, turns the text's total width into an angular span, starts half that span
 * ahead of the middle angle, and steps back by each pair of neighbouring half-widths. Each glyph
 * is rotated to its own angle and filled in black.
 */
#region ##### USING DIRECTIVES #####
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Drawing.Drawing2D;
#endregion


namespace Crisis
{
    public class CurvedTextDrawer : Drawer
    {
        #region ##### PROPERTIES #####
        /// <summary>
        /// 表示する文字列
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// テキストが始まる位置を、円の中心からの距離で表した値
        /// </summary>
        public float DistFromBase { get; set; }
        public float RadiansToCentre { get; set; }
        /// <summary>
        /// 文字が外向きか？
        /// </summary>
        private bool IsOutwards { get; set; }
        private Font TextFont { get; set; }
        #endregion


        #region ##### CTORS ####
        /// <summary>
        /// どこからテキストを開始するか、文字を下向き(右回り)に表示するか内向きに表示するかを指定する。
        /// </summary>
        public CurvedTextDrawer(
            int aCenterX,
            int aCenterY,
            Font aFont,
            string aText,
            float aDistFromBase,
            float aDegreesToCentre,
            bool aIsOutwards
        )
            : base()
        {
            // 90 is subtracted before the conversion, so aDegreesToCentre = 90 gives 0 radians,
            // and 180 gives π/2.
            float radiansToCentre = (float)((aDegreesToCentre - 90) * Math.PI / 180.0);

            X = aCenterX;
            Y = aCenterY;
            Text = aText;
            DistFromBase = aDistFromBase;
            RadiansToCentre = radiansToCentre;
            IsOutwards = aIsOutwards;
            TextFont = aFont;
        }
        #endregion


        #region ##### METHODS #### 
        public override bool Draw(System.Drawing.Graphics g)
        {
            if (IsOutwards)  //If data text is to be OUTSIDE dial.
            {
                // The outward form is given RadiansToCentre scaled by 0.98, not the stored value
                // itself. Both forms always fill with Brushes.Black, and Draw always reports
                // success.
                DrawCurvedTextOutwards(g,
                                        Text,
                                        new Point(X, Y),
                                        DistFromBase,
                                        (float)(RadiansToCentre * 0.98),
                                        TextFont,
                                        Brushes.Black);
            }
            else //If data text is to be INSIDE dial.
            {
                DrawCurvedTextInwards(g,
                                        Text,
                                        new Point(X, Y),
                                        DistFromBase,
                                        RadiansToCentre,
                                        TextFont,
                                        Brushes.Black);
            }

            return (true);
        }

        private void DrawCurvedTextOutwards(
            Graphics graphics,
            string text,
            Point centre,
            float distanceFromCentreToBaseOfText,
            float radiansToTextCentre,
            Font font,
            Brush brush)
        {
            // totalArc is the circumference at the baseline radius. Dividing a width in pixels by
            // it gives the fraction of a full turn that the width covers.
            var totalArc = 2 * Math.PI * distanceFromCentreToBaseOfText;
            var characterWidths = GetCharacterWidths(graphics, text, font).ToArray();

            // The height of the whole string is measured once and used to lift every glyph, so all
            // glyphs share one offset instead of each using its own height.
            var textHeight = graphics.MeasureString(text, font).Height;

            var arcForText = characterWidths.Sum() / totalArc;

            // Adding π times the fraction, which is half of the text's 2π·fraction span, puts the
            // first glyph half the span past the middle angle. For example, radius 100 gives a
            // circumference of about 628.3, so 62.83 px of text is a fraction of 0.1 and the start
            // is the middle angle plus 0.1π, or 18°.
            var radians = radiansToTextCentre + (float)(Math.PI * arcForText);

            // The loop runs from the last character to the first, so the first glyph placed is the
            // final character.
            for (var i = text.Length - 1; i >= 0; i--)
            {
                var character = text[i];

                // In the outward form the glyph's base point is at (−r·sinθ, r·cosθ) from the
                // centre, the mirror of the inward form's (r·sinθ, −r·cosθ).
                var xDist = -(float)(distanceFromCentreToBaseOfText * Math.Sin(radians));
                var yDist = (float)(distanceFromCentreToBaseOfText * Math.Cos(radians));

                using (var path = new GraphicsPath())
                {
                    // Each character becomes its own GraphicsPath in the font's family, style and
                    // size. It is built at the origin so that the matrix below can place and
                    // rotate it.
                    path.AddString(character.ToString(), font.FontFamily, (int)font.Style, font.Size, Point.Empty, StringFormat.GenericTypographic);

                    var characterBounds = path.GetBounds();

                    var matrix = new Matrix();

                    // The matrix moves the glyph to its spot on the circle and then turns it by θ
                    // in degrees minus 180. The last translation runs in the rotated frame, so it
                    // centres the glyph on that spot by half its width and raises it by the text
                    // height.
                    matrix.Translate(centre.X + xDist, centre.Y + yDist);

                    var angle = radians * 180 / (float)Math.PI - 180;

                    matrix.Rotate(angle);
                    matrix.Translate(-characterBounds.Width / 2, -textHeight);
                    path.Transform(matrix);
                    matrix.Dispose();

                    graphics.FillPath(brush, path);
                }

                if (i != 0)
                {
                    // The step between neighbours is half of each of the two widths, taken as a
                    // fraction of the circumference. Two 10 px glyphs on a radius of 100 are
                    // 10/628.3 of a turn apart, or 0.1 radians.
                    var arc = (characterWidths[i] + characterWidths[i - 1]) / 2 / totalArc;
                    radians -= (float)(arc * 2 * Math.PI);
                }
            }

        }

        private void DrawCurvedTextInwards(
            Graphics graphics,
            string text,
            Point centre,
            float distanceFromCentreToBaseOfText,
            float radiansToTextCentre,
            Font font,
            Brush brush)
        {
            var totalArc = 2 * Math.PI * distanceFromCentreToBaseOfText;
            var characterWidths = GetCharacterWidths(graphics, text, font).ToArray();

            var textHeight = graphics.MeasureString(text, font).Height;

            var arcForText = characterWidths.Sum() / totalArc;

            var radians = radiansToTextCentre + (float)(Math.PI * arcForText);

            // The inward form walks the characters from first to last, pairing each one with the
            // next. The step is skipped after the last character, so the index never runs past the
            // end.
            for (var i = 0; i < text.Length; i++)
            {
                var character = text[i];

                var xDist = (float)(distanceFromCentreToBaseOfText * Math.Sin(radians));
                var yDist = -(float)(distanceFromCentreToBaseOfText * Math.Cos(radians));

                using (var path = new GraphicsPath())
                {
                    path.AddString(character.ToString(), font.FontFamily, (int)font.Style, font.Size, Point.Empty, StringFormat.GenericTypographic);

                    var characterBounds = path.GetBounds();

                    var matrix = new Matrix();

                    matrix.Translate(centre.X + xDist, centre.Y + yDist);

                    var angle = radians * 180 / (float)Math.PI - 180;

                    matrix.Rotate(angle);
                    matrix.Translate(-characterBounds.Width / 2, -textHeight);
                    path.Transform(matrix);
                    matrix.Dispose();

                    graphics.FillPath(brush, path);
                }

                if (i != text.Length - 1)
                {
                    var arc = (characterWidths[i] + characterWidths[i + 1]) / 2 / totalArc;
                    radians -= (float)(arc * 2 * Math.PI);
                }
            }
        }

        private IEnumerable<float> GetCharacterWidths(
            Graphics graphics,
            string text,
            Font font)
        {
            // A space takes its width from one measurement with the default format, made once.
            // Every other character is measured alone with the typographic format, the same format
            // the glyph paths are built with.
            var spaceLength = graphics.MeasureString(" ", font, Point.Empty, StringFormat.GenericDefault).Width;

            // The result is a lazy sequence. Both callers turn it into an array at once so that
            // the widths can be indexed and summed.
            return text.Select(c => c != ' ' ? graphics.MeasureString(c.ToString(), font, Point.Empty, StringFormat.GenericTypographic).Width : spaceLength);
        } 
        #endregion
    }
}
