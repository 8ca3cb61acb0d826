using System;
using System.Drawing;
using System.Windows.Forms;
using NLog;

namespace Crisis {
	/// <summary>
	/// Chooses the research direction. Each item of Utility.Work.Research shows its name, progress
	/// (coloured by GetProgressColor) and description; researched and unworkable items cannot be
	/// chosen. A click makes the item current at once, so Form1.SetResearchDirection restores
	/// OriginalResearch when the dialog is not closed with OK.
	/// </summary>
	public class ResearchForm : Form {
		private static Logger logger = LogManager.GetCurrentClassLogger();

		public ResearchItem OriginalResearch { get; private set; }
		public ResearchItem SelectedResearch { get; private set; }

		private Button okBtn = new Button();
		private Button cancelBtn = new Button();

		public ResearchForm() {
			TechResearch research = Utility.Work.Research;
			OriginalResearch = research.IsSomethingBeingResearched() ? research.GetCurrentResearch() : null;
			SelectedResearch = OriginalResearch;

			Label pointsLbl = new Label();
			pointsLbl.Text = "Research points per turn: " + research.DetermineResearchPoints();
			pointsLbl.SetBounds( 15, 10, 400, 25 );
			this.Controls.Add( pointsLbl );

			int y = 40;
			foreach ( ResearchItem ri in research.ItemsValue ) {
				RadioButton rb = new RadioButton();
				rb.Name = ri.NameValue;
				rb.Text = ri.NameValue;
				rb.Tag = ri;
				rb.Checked = ( ri == OriginalResearch );
				// Researched items and those taken out of play cannot be chosen.
				rb.Enabled = !ri.IsResearched() && ri.MaxPointsValue < TechResearch.UNWORKABLE_POINTS;
				rb.CheckedChanged += new EventHandler( this.ChoiceChanged );
				rb.SetBounds( 15, y, 260, 25 );
				Label progressLbl = new Label();
				progressLbl.Text = ri.ProgressString();
				progressLbl.ForeColor = ri.GetProgressColor();
				progressLbl.SetBounds( 280, y + 4, 110, 21 );
				Label descLbl = new Label();
				descLbl.Text = ri.DescriptionValue;
				descLbl.SetBounds( 395, y + 4, 480, 21 );
				this.Controls.AddRange( new Control[] { rb, progressLbl, descLbl } );
				y += 30;
			}

			okBtn.Text = "OK";
			okBtn.DialogResult = DialogResult.OK;
			okBtn.SetBounds( 330, y + 15, 100, 30 );
			cancelBtn.Text = "Cancel";
			cancelBtn.DialogResult = DialogResult.Cancel;
			cancelBtn.SetBounds( 460, y + 15, 100, 30 );
			this.Controls.Add( okBtn );
			this.Controls.Add( cancelBtn );
			this.AcceptButton = okBtn;
			this.CancelButton = cancelBtn;
			// A radio button that takes the focus when the dialog opens would check itself.
			this.ActiveControl = okBtn;

			this.Text = "Research";
			this.ClientSize = new Size( 890, y + 60 );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		private void ChoiceChanged( object sender, EventArgs e ) {
			RadioButton rb = (RadioButton)sender;
			if ( !rb.Checked ) {
				return;
			}
			SelectedResearch = (ResearchItem)rb.Tag;
			Utility.Work.Research.SetCurrentItem( SelectedResearch.NameValue );
			logger.Info( "ChoiceChanged: " + SelectedResearch.NameValue );
		}
	}
}
