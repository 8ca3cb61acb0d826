using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crisis {
	/// <summary>
	/// Reich > Purchase Reich Items: offers what Utility.Work.Data still allows this turn, one more
	/// AA item while mAALeft is above 0 and a rocket fighter while mRocketFtrLeft is above 0 (only
	/// once Rocket Fighters is researched). Form1 refreshes the influence and the item boxes after.
	/// </summary>
	public class ReichForm : Form {
		/// <summary>
		/// No price is defined for either item. An AA item costs what SiteForm's Move AA charges to
		/// turn a site's AA back into an "aaItem", within SiteUpgradeForm.GetMaxSpending as any
		/// spending. Nothing prices the rocket fighter, which ReichData grants once researched, so
		/// it is free.
		/// </summary>
		public const int AA_COST = 5;

		private Label influenceLbl = new Label();
		private Button buyAABtn = new Button();
		private Button buyRocketFtrBtn = new Button();

		public ReichForm() {
			influenceLbl.SetBounds( 15, 15, 330, 25 );
			buyAABtn.SetBounds( 15, 45, 330, 30 );
			buyAABtn.Click += new EventHandler( this.buyAABtn_Click );
			buyRocketFtrBtn.SetBounds( 15, 85, 330, 30 );
			buyRocketFtrBtn.Click += new EventHandler( this.buyRocketFtrBtn_Click );
			Button doneBtn = new Button();
			doneBtn.Text = "Done";
			doneBtn.DialogResult = DialogResult.OK;
			doneBtn.SetBounds( 135, 130, 90, 30 );
			this.Controls.AddRange( new Control[] { influenceLbl, buyAABtn, buyRocketFtrBtn, doneBtn } );
			this.AcceptButton = doneBtn;
			this.Text = "Purchase Reich Items";
			this.ClientSize = new Size( 360, 175 );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			SetButtons();
		}

		private void SetButtons() {
			ReichData data = Utility.Work.Data;
			SiteForm.SetInfluenceLbl( influenceLbl );
			buyAABtn.Text = "Buy AA Item (" + AA_COST + " Influence): " + data.mAALeft + " left this turn";
			buyAABtn.Enabled = ( data.mAALeft > 0 && AA_COST <= SiteUpgradeForm.GetMaxSpending() );
			buyRocketFtrBtn.Text = "Buy Rocket Fighter: " + data.mRocketFtrLeft + " left this turn";
			buyRocketFtrBtn.Enabled = ( data.mRocketFtrLeft > 0 );
		}

		private void buyAABtn_Click( object sender, EventArgs e ) {
			Utility.Work.InfluencePoints -= AA_COST;
			Utility.Work.Data.BuyAA();
			Utility.mCashSound.Play();
			SetButtons();
		}

		private void buyRocketFtrBtn_Click( object sender, EventArgs e ) {
			Utility.Work.Data.BuyRocketFtr();
			Utility.mBuildSound.Play();
			SetButtons();
		}
	}
}
