using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Crisis {
	/// <summary>
	/// Class for managing writing directions to a individual line
	/// </summary>
	public class ResultLine {
		/// <summary>
		/// Determines where on the X axis this linestarts
		/// </summary>
		public int StartX { get; set; }
		/// <summary>
		/// Determines where the text is centered
		/// </summary>
		public ResultBox.CenterState Center { get; set; }
		/// <summary>
		/// Holds the text for this line
		/// </summary>
		public string Text { get; set; }
		/// <summary>
		/// Hodls the height in pixels for the font
		/// </summary>
		public int PixelHeight { get; set; }
		/// <summary>
		/// Holds the Width in pixels for the font
		/// </summary>
		public int PixelWidth { get; set; }
		/// <summary>
		/// Holds the Line color
		/// </summary>
		public Brush LineBrush { get; set; }
		/// <summary>
		/// Triggers for a skadow vefore the text using <see cref="DoubleTextBrush"/>
		/// </summary>
		public bool UseDoubleText { get; set; }
		/// <summary>
		/// Holds the Brush for the shadow if <see cref="UseDoubleText"/> is turned on
		/// </summary>
		public Brush DoubleTextBrush { get; set; }

		/// <summary>
		/// Empty Constructor
		/// </summary>
		public ResultLine() {
			// PixelWidth and PixelHeight stay 0 until SetLineDimension runs, so centred and
			// right-aligned positions are worked out from a width of zero until then.
			StartX = 0;
			PixelHeight = 0;
			PixelWidth = 0;
			// Text starts empty rather than null, because SetLineDimension calls Text.Replace and
			// would throw on null.
			Text = "";
			Center = ResultBox.CenterState.LEFT;
			LineBrush = Brushes.Black;
			UseDoubleText = false;
			DoubleTextBrush = Brushes.Black;
		}
		/// <summary>
		/// Constructor with <see cref="Text"/> and <see cref="Center"/>
		/// </summary>
		/// <param name="aText">Test for the line</param>
		/// <param name="aCenter">alignment for the text</param>
		public ResultLine(string aText, ResultBox.CenterState aCenter = ResultBox.CenterState.LEFT) {
			StartX = 0;
			PixelHeight = 0;
			PixelWidth = 0;
			// A null aText is stored as given and later makes SetLineDimension throw.
			Text = aText;
			Center = aCenter;
			LineBrush = Brushes.Black;
			UseDoubleText = false;
			DoubleTextBrush = Brushes.Black;
		}
		/// <summary>
		/// Constructor with <see cref="Text"/>, <see cref="LineBrush"/> and <see cref="Center"/>
		/// </summary>
		/// <param name="aText">Text for the line</param>
		/// <param name="aColor">Brush for the text</param>
		/// <param name="aCenter">alignment for the text</param>
		public ResultLine(string aText, Brush aColor, ResultBox.CenterState aCenter = ResultBox.CenterState.LEFT) {
			StartX = 0;
			PixelHeight = 0;
			PixelWidth = 0;
			Text = aText;
			Center = aCenter;
			LineBrush = aColor;
			UseDoubleText = false;
			DoubleTextBrush = Brushes.Black;
		}
		/// <summary>
		/// Constructor with <see cref="Text"/>, <see cref="LineBrush"/>, <see cref="DoubleTextBrush"/> and <see cref="Center"/>
		/// </summary>
		/// <param name="aText">Text for the line</param>
		/// <param name="aColor">Brush for the text</param>
		/// <param name="aDoubleTextBrush">Brush for the shadow text</param>
		/// <param name="aCenter">alignment for the text</param>
		public ResultLine(string aText, Brush aColor, Brush aDoubleTextBrush, ResultBox.CenterState aCenter = ResultBox.CenterState.LEFT) {
			StartX = 0;
			PixelHeight = 0;
			PixelWidth = 0;
			Text = aText;
			Center = aCenter;
			LineBrush = aColor;
			// Passing a shadow brush switches the shadow on. The constructors without one leave it
			// off and set a black brush that is only used if UseDoubleText is set to true later.
			UseDoubleText = true;
			DoubleTextBrush = aDoubleTextBrush;
		}
		/// <summary>
		/// Constructor with <see cref="StartX"/>, <see cref="Text"/>, <see cref="PixelHeight"/> and <see cref="PixelWidth"/>
		/// </summary>
		/// <param name="aStartX">Starting pixel on X</param>
		/// <param name="aText">Text for the line</param>
		/// <param name="aHeight">Height of the text</param>
		/// <param name="aWidth">Width of the text</param>
		public ResultLine(int aStartX, string aText, int aHeight, int aWidth) {
			// The height and width are taken as given. SetLineDimension will overwrite them if it
			// is called later.
			StartX = aStartX;
			Text = aText;
			PixelHeight = aHeight;
			PixelWidth = aWidth;
			Center = ResultBox.CenterState.LEFT;
			LineBrush = Brushes.Black;
			UseDoubleText = false;
			DoubleTextBrush = Brushes.Black;
		}
		/// <summary>
		/// Constructor with <see cref="StartX"/>, <see cref="Text"/>, <see cref="PixelHeight"/>, <see cref="PixelWidth"/>, <see cref="Center"/> and <see cref="LineBrush"/>
		/// </summary>
		/// <param name="aStartX">Starting pixel on X</param>
		/// <param name="aText">Text for the line</param>
		/// <param name="aHeight">Height of the text</param>
		/// <param name="aWidth">Width of the text</param>
		/// <param name="aCenter">alignment for the text</param>
		/// <param name="aLineColor">Brush for the text</param>
		public ResultLine(int aStartX, string aText, int aHeight, int aWidth, ResultBox.CenterState aCenter, Brush aLineColor) {
			StartX = aStartX;
			Text = aText;
			PixelHeight = aHeight;
			PixelWidth = aWidth;
			Center = aCenter;
			LineBrush = aLineColor;
			UseDoubleText = false;
			DoubleTextBrush = Brushes.Black;
		}
		/// <summary>
		/// Constructor with <see cref="StartX"/>, <see cref="Text"/>, <see cref="PixelHeight"/>, <see cref="PixelWidth"/>, <see cref="Center"/>, <see cref="LineBrush"/> and <see cref="DoubleTextBrush"/>
		/// </summary>
		/// <param name="aStartX">Starting pixel on X</param>
		/// <param name="aText">Text for the line</param>
		/// <param name="aHeight">Height of the text</param>
		/// <param name="aWidth">Width of the text</param>
		/// <param name="aCenter">alignment for the text</param>
		/// <param name="aLineColor">Brush for the text</param>
		/// <param name="aDoubleTextColor">Brush for the shadow text</param>
		public ResultLine(int aStartX, string aText, int aHeight, int aWidth, ResultBox.CenterState aCenter, Brush aLineColor, Brush aDoubleTextColor) {
			StartX = aStartX;
			Text = aText;
			PixelHeight = aHeight;
			PixelWidth = aWidth;
			Center = aCenter;
			LineBrush = aLineColor;
			// As with the shorter shadow constructor, giving a shadow brush turns the shadow on.
			UseDoubleText = true;
			DoubleTextBrush = aDoubleTextColor;
		}

		/// <summary>
		/// Initiates <see cref="PixelWidth"/> and <see cref="PixelHeight"/> based on the current <paramref name="g"/> and <paramref name="f"/>
		/// </summary>
		/// <param name="g">Graphics element</param>
		/// <param name="f">Font used</param>
		public void SetLineDimension(Graphics g, Font f) {
			SizeF sf;
			// Spaces become underscores so the measured width counts them as full glyphs, since
			// MeasureString can drop trailing spaces from the width. The drawn text is still the
			// original Text.
			string deText = Text.Replace(' ', '_');
			// An empty line is measured as a single underscore, so it still gets a non-zero height
			// and keeps its row in the layout.
			if (Text == "") {
				sf = g.MeasureString("_", f);
			} else {
				sf = g.MeasureString(deText, f);
			}
			// The size is cut down to whole pixels rather than rounded, so 57.8 becomes 57.
			PixelWidth = (int)sf.Width;
			PixelHeight = (int)sf.Height;
		}

		/// <summary>
		/// Called to make the graphic
		/// </summary>
		/// <param name="g">Graphics element</param>
		/// <param name="textFont">the Font to be used</param>
		/// <param name="pbWidth">Box Width</param>
		/// <param name="currentY">YaxisSetting</param>
		internal void DoPaint(Graphics g, Font textFont, int pbWidth, int currentY) {
			// get start postion to draw from
			int startPos = GetStartPos(pbWidth, Center);

			// offset the font by one to the right and down for a shadow effect
			if (UseDoubleText) {
				// The shadow is drawn first and one pixel right and down, so the main text painted
				// afterwards covers it except along that offset.
				g.DrawString(this.Text, textFont, DoubleTextBrush, new Point(startPos + 1, currentY + 1));
			}

			// write text normally over the shadow
			g.DrawString(this.Text, textFont, LineBrush, new Point(startPos, currentY));
		}

		/// <summary>
		/// Retrieves the correct starting point to start paining from
		/// </summary>
		/// <param name="pbWidth">Width of the Picturebox</param>
		/// <param name="aCenterState">Enum state for where the text is supposed to be drawn to</param>
		/// <returns>final point in pixels for where to draw</returns>
		private int GetStartPos(int pbWidth, ResultBox.CenterState aCenterState) {
			int pos;
			switch (aCenterState) {
				case ResultBox.CenterState.CENTER:
					// Half the free space is put on the left. For example, a box 300 wide and a
					// line 101 wide gives (300 - 101) / 2.0 = 99.5, which is cut to 99. If the
					// line is wider than the box the result is negative and the text starts left
					// of the edge.
					pos = (int)((pbWidth - this.PixelWidth) / 2.0);
					break;

				case ResultBox.CenterState.RIGHT:
					// The line ends flush with the right edge. For example, 300 - 120 = 180.
					// PixelWidth comes from the underscore measurement, so it should match the
					// drawn text once SetLineDimension has run.
					pos = pbWidth - this.PixelWidth;
					break;

				// LEFT and any other value start StartX pixels from the box's left edge.
				default:
					pos = StartX;
					break;
			}
			return pos;
		}

		/// <summary>
		/// Retrieves the <see cref="PixelHeight"/> from a list of <see cref="ResultLine"/>
		/// </summary>
		/// <param name="aLines">List for the calc</param>
		/// <returns>AVG value</returns>
		public static int GetAverageHeight(List<ResultLine> aLines) {
			// A null or empty list gives 0 instead of dividing by zero.
			if (aLines == null || aLines.Count < 1) {
				return 0;
			}
			// The sum is an int, so a very large count of tall lines could overflow before the
			// division.
			int iHeight = 0;
			foreach (ResultLine rl in aLines) {
				iHeight += rl.PixelHeight;
			}
			// Integer division drops the remainder. For example, heights 13, 13 and 14 sum to 40,
			// and 40 / 3 = 13.
			return iHeight / aLines.Count;
		}

		/// <summary>
		/// Retrieves the greater <see cref="PixelWidth"/> from a list of <see cref="ResultLine"/>
		/// </summary>
		/// <param name="aLines">List to get the max value</param>
		/// <returns>greates value</returns>
		public static int GetGreatestWidth(List<ResultLine> aLines) {
			// The result is -1 when the list is empty, since no width is greater than this start
			// value. A null list is not checked and makes the foreach throw.
			int hWidth = -1;
			foreach (ResultLine rl in aLines) {
				if (rl.PixelWidth > hWidth) {
					hWidth = rl.PixelWidth;
				}
			}
			return hWidth;
		}
	}
}
