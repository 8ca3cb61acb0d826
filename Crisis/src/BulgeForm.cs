/*
 * Builds a fixed-size dialog whose only output is its DialogResult: a long explanatory label above
 * three buttons, each of which closes the dialog with its own result when the form is shown
 * modally.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Crisis {
	/// <summary>
	/// The December 1944 counter-offensive choice. MapDrawController.StartTurn reads the result:
	/// Yes strikes on the Western front, No on the Eastern front, Cancel makes no offensive.
	/// </summary>
	public class BulgeForm : Form {
		public BulgeForm() {
			Label textLbl = new Label();
			textLbl.Text = "We can gather our last reserves for a winter counter-offensive."
				+ "\n\nEvery front gives up 13% of its ground forces and every fighter type 5% of its planes."
				+ " On the front we strike, the Allies are pushed back and up to two regions are regained,"
				+ " and there are no Allied air raids this month."
				+ "\n\nWhere do we strike?";
			textLbl.SetBounds( 15, 15, 470, 130 );
			this.Controls.Add( textLbl );
			AddButton( "Western Front", DialogResult.Yes, 15 );
			AddButton( "Eastern Front", DialogResult.No, 180 );
			AddButton( "No Offensive", DialogResult.Cancel, 345 );
			this.Text = "Counter-Offensive";
			this.ClientSize = new Size( 500, 200 );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// All buttons share row y 155 and are 140 wide. At x 15, 180 and 345 the last ends at 485,
		/// which leaves the same 15-pixel margin as the left edge in the 500-wide client area.
		/// </summary>
		private void AddButton( string aText, DialogResult aResult, int aX ) {
			Button btn = new Button();
			btn.Text = aText;
			btn.DialogResult = aResult;
			btn.SetBounds( aX, 155, 140, 30 );
			this.Controls.Add( btn );
		}
	}
}
