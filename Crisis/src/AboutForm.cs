using System.Drawing;
using System.Windows.Forms;

namespace Crisis {
	/// <summary>
	/// Help > About: the program's title, as the main window shows it, and an OK button.
	/// </summary>
	public class AboutForm : Form {
		public AboutForm() {
			Label titleLbl = new Label();
			titleLbl.Text = ( Application.OpenForms.Count > 0 ) ? Application.OpenForms[0].Text : "";
			titleLbl.Font = new Font( "Arial", 16, FontStyle.Bold );
			titleLbl.TextAlign = ContentAlignment.MiddleCenter;
			titleLbl.SetBounds( 10, 20, 380, 40 );
			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.SetBounds( 160, 80, 80, 30 );
			this.Text = "About";
			this.ClientSize = new Size( 400, 130 );
			this.Controls.Add( titleLbl );
			this.Controls.Add( okButton );
			this.AcceptButton = okButton;
			this.StartPosition = FormStartPosition.CenterParent;
		}
	}
}
