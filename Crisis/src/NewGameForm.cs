using System;
using System.Drawing;
using System.Windows.Forms;
using NLog;

namespace Crisis {
	/// <summary>
	/// The new game's start options: one group per area, with "None" and each of the area's
	/// options. Form1 sets mDifficultyLevel before ShowDialog and reads Gacl and mDifficultyLevel
	/// afterwards; OK closes only when the picks suit the level, Cancel aborts the new game. A
	/// random game is built through BuildRandomGame without showing the dialog.
	/// </summary>
	public class NewGameForm : Form {
		private static Logger logger = LogManager.GetCurrentClassLogger();

		public GameAttributeComplexList Gacl { get; private set; }
		public GameAttributeComplexList.GameLevel mDifficultyLevel;

		private Label goalLbl = new Label();
		private Button okBtn = new Button();
		private Button cancelBtn = new Button();

		public NewGameForm() {
			Gacl = GameAttributeComplexList.BuildGameAttributes();
			int x = 15, y = 15;
			foreach ( GameAttributeComplexItem area in Gacl.TheListValue ) {
				GroupBox box = new GroupBox();
				box.Text = area.AreaValue;
				AddChoice( box, area, null, "None" );
				foreach ( GameAttributeItem att in area.AttributesValue.TheListValue ) {
					AddChoice( box, area, att, att.ShortNameValue + ( att.IsAdvantageValue ? " (advantage): " : " (disadvantage): " ) + att.DescriptionValue );
				}
				int height = 26 + 22 * box.Controls.Count;
				if ( y + height > 560 ) {
					x += 525;
					y = 15;
				}
				box.SetBounds( x, y, 510, height );
				this.Controls.Add( box );
				y += height + 8;
			}
			goalLbl.SetBounds( 15, 575, 735, 40 );
			this.Controls.Add( goalLbl );
			okBtn.Text = "OK";
			okBtn.SetBounds( 800, 580, 100, 30 );
			okBtn.Click += OkBtn_Click;
			this.Controls.Add( okBtn );
			cancelBtn.Text = "Cancel";
			cancelBtn.DialogResult = DialogResult.Cancel;
			cancelBtn.SetBounds( 920, 580, 100, 30 );
			this.Controls.Add( cancelBtn );
			this.AcceptButton = okBtn;
			this.CancelButton = cancelBtn;
			this.Text = "New Game";
			this.ClientSize = new Size( 1050, 625 );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			// mDifficultyLevel is set by the caller after construction.
			this.Load += ( s, e ) => ShowCounts();
		}

		private void AddChoice( GroupBox aBox, GameAttributeComplexItem aArea, GameAttributeItem aAttribute, string aText ) {
			RadioButton rb = new RadioButton();
			rb.Text = aText;
			rb.Checked = ( aAttribute == null );
			rb.SetBounds( 10, 20 + 22 * aBox.Controls.Count, 490, 22 );
			rb.CheckedChanged += ( s, e ) => {
				if ( !rb.Checked ) {
					return;
				}
				// One choice per area, flagged on both the area and the attribute as AddAttribute does.
				aArea.ClearChoices();
				if ( aAttribute != null ) {
					aArea.IsChosenValue = true;
					aAttribute.IsChosenValue = true;
				}
				ShowCounts();
			};
			aBox.Controls.Add( rb );
		}

		private void ShowCounts() {
			goalLbl.Text = "A " + mDifficultyLevel + " game has " + GameAttributeComplexList.DifficultyLevelSummary( mDifficultyLevel ) + "."
				+ "\nSelected: " + Gacl.GetChosenCount( GameAttributeComplexList.HAS_ADVANTAGE ) + " advantages, "
				+ Gacl.GetChosenCount( GameAttributeComplexList.NO_ADVANTAGE ) + " disadvantages.";
		}

		private void OkBtn_Click( object sender, EventArgs e ) {
			string errmsg;
			if ( Gacl.IsInDifficultyRange( mDifficultyLevel, out errmsg ) ) {
				this.DialogResult = DialogResult.OK;
				return;
			}
			logger.Info( "OkBtn_Click: picks refused for " + mDifficultyLevel );
			ResultBox.ShowError( errmsg, this );
		}

		/// <summary>
		/// The random start: picks that suit aLevel, with no dialog shown.
		/// </summary>
		public void BuildRandomGame( GameAttributeComplexList.GameLevel aLevel ) {
			Gacl.ClearChoices();
			Gacl.BuildRandomGame( aLevel );
			mDifficultyLevel = aLevel;
		}
	}
}
