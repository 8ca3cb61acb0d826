/*
 * Shows one map site, or only its region when there is none, and offers the actions that can
 * change the site: upgrade, repair, adding or moving AA, and an air raid. Init stores the region
 * and site. Load then fills the labels and enables each action button from the site's HP and AA
 * level, the spending limit and the shared state in Utility.Work. Each action changes that state
 * or the site and closes the form. Only the raid and a finished upgrade set a result for the
 * caller.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Crisis {
	/// <summary>
	/// Dialog for one map site. Call Init before showing it, because Load reads the region and site
	/// set there.
	/// </summary>
	public class SiteForm : Form {
		public const int UPGRADE_COST = 70;
		public const int REPAIR_COST = 20;

		public SiteForm() {
			InitializeComponent();
			CenterToScreen();
		}

		/// <summary>
		/// aSite may be null; in that case the AA pictures are left as built and Load shows the
		/// no-site layout.
		/// </summary>
		public void Init( RegionItem aRegion, SiteItem aSite ) {
			mRegion = aRegion;
			mSite = aSite;
			if ( mSite != null ) {
				FmCommon.DisplayAA( mSite.AALevel, aaPb1, aaPb2, aaPb3, aaLabel );
			}
		}

		private RegionItem mRegion = null;
		private SiteItem mSite = null;

		/// <summary>
		/// It is static and is given the label to fill, so it can be called without a SiteForm
		/// instance.
		/// </summary>
		public static void SetInfluenceLbl( Label aInfluenceLbl ) {
			aInfluenceLbl.Text = "Influence: " + Utility.Work.InfluencePoints;
		}

		private void SiteForm_Load( object sender, EventArgs e ) {
			// The ownership percent is shown only when the owner side is NEW.
			ownerLbl.Text = ( ( mRegion.OwnerValue == Utility.Side.AXIS ) ? Utility.OwnerNameFromSide( mRegion.OwnerValue ) + " " + mRegion.PercentOwned + "%" : Utility.OwnerNameFromSide( mRegion.OwnerValue ) );

			// It is read before the branch because both the no-site heading and the site heading
			// use it.
			bool isGermany = mRegion.IsInGermany();
			// With no site, hide the site controls and return before any step that reads the site.
			if ( mSite == null ) {
				nameLbl.Text = "Region #" + mRegion.IdValue + ( isGermany ? " (Germany) " : " " ) + " --- No Sites";
				site0DescLbl.Visible = false;
				site0DescLbl.Text = ""; 
				site0HpLbl.Visible = false;
				site0HpLbl.Text = "";
				site0Btn.Visible = false;
				site0Btn.BackColor = Utility.GetBackColorForSide( mRegion.OwnerValue );
				return;
			}

			// These helpers all read mSite, so they must stay after the null check above.
			SetUpgradeButton();
			SetRepairButton();
			SetAAButtons();

			nameLbl.Text = FrontItem.ToFrontName( mRegion.FrontValue ) + " Front: Region #" + mSite.RegionNumValue + ( isGermany ? " (Germany) " : " " ) + " --- " + mSite.NameValue;
			site0DescLbl.Visible = true;
			site0DescLbl.Text = SiteItem.GetDescLine( mSite.TypeValue );
			site0HpLbl.Visible = true;
			site0HpLbl.Text = "(" + mSite.HpValue + "/" + mSite.MaxHpValue + ")";
			bool damaged;
			site0Btn.Image = ExtendedSiteItem.FillButtonImage( mSite.OwnerValue, mSite.TypeValue, mSite.FacSizeValue, mSite.HpValue, mSite.RegionNumValue, out damaged, Utility.Rii, false );
			site0Btn.Visible = true;
			site0Btn.BackColor = Utility.GetBackColor( mSite.TypeValue );

			// The raid button is shown only when some raid targets this site and that raid is not
			// a ground attack.
			RaidItem targetRaid = Utility.Work.Raids.GetTargetSiteId( mSite.IdValue );
			if ( targetRaid != null && targetRaid.RType == RaidItem.RaidType.GROUND_ATTACK ) {
				targetRaid = null;
			}
			raidBtn.Visible = ( targetRaid != null );

			SetInfluenceLbl( influenceLbl );
		}

		private void SetUpgradeButton() {
			bool enabled = true;
			upgradeButton.Text = "Upgrade";
			int maxSpend = SiteUpgradeForm.GetMaxSpending();
			// For example, a cheapest upgrade of 70 with a spending limit of 50 leaves the button
			// disabled.
			int cheapest = GetCheapestUpgrade();
			// Disabled when the site has 0 HP, when the cheapest upgrade costs more than the
			// spending limit, or when no upgrade exists (cheapest is 0).
			if ( mSite.HpValue == 0 || (cheapest > maxSpend || cheapest < 1) ) {
				enabled = false;
			}
			upgradeButton.Enabled = enabled;
		}

		/// <summary>
		/// Tries every type in the list against both sizes, 16 calls in all, and keeps the smallest
		/// positive cost. For costs of 0, 120 and 85 the result is 85. If every call returns 0 or
		/// less, the marker is never replaced and 0 is returned.
		/// </summary>
		private int GetCheapestUpgrade() {
			// 9999 marks that no positive cost was found. Such a result is returned as 0.
			int cheapest = 9999;
			List<SiteItem.FacSize> facs = new List<SiteItem.FacSize>();
			facs.Add( SiteItem.FacSize.LRG );
			facs.Add( SiteItem.FacSize.MED );
			foreach ( SiteItem.FacSize f in facs ) {
				List<SiteItem.SType> newOptimalTypes = new List<SiteItem.SType>();
				newOptimalTypes.Add( SiteItem.SType.AIRBAS );
				newOptimalTypes.Add( SiteItem.SType.AIRINT );
				newOptimalTypes.Add( SiteItem.SType.AIRADV );
				newOptimalTypes.Add( SiteItem.SType.AIRJET );
				newOptimalTypes.Add( SiteItem.SType.PZBAS );
				newOptimalTypes.Add( SiteItem.SType.PZINT );
				newOptimalTypes.Add( SiteItem.SType.PZADV );
				newOptimalTypes.Add( SiteItem.SType.PZMONSTER );
				foreach ( SiteItem.SType t in newOptimalTypes ) {
					// Only costs above zero count, so a type and size with no upgrade path never
					// sets the minimum.
					int cost = mSite.GetUpgradeCostFromCurrent( t, f );
					if ( cost > 0 && cost < cheapest ) {
						cheapest = cost;
					}
				}
			}
			if ( cheapest < 1 || cheapest == 9999 ) {
				return 0;
			}
			return cheapest;
		}

		private void SetRepairButton() {
			// Starts from IsRepairAvailable, and the check below can only turn it off. For
			// example, a site at 3 of 5 HP can be repaired, but one at 5 of 5 or 0 of 5 cannot.
			bool enabled = Utility.Work.Data.IsRepairAvailable();
			// Repair needs some damage and a site that is not at 0 HP.
			if ( mSite.HpValue >= mSite.MaxHpValue || mSite.HpValue == 0 ) {
				enabled = false;
			}
			repairButton.Enabled = enabled;
		}

		private void SetAAButtons() {
			bool enabled = Utility.Work.Data.IsAddAAAvailable();
			// No AA can be added once the site is at AA50.
			if ( mSite.AALevel == AirCombatTables.AaType.HEAVY || mSite.HpValue == 0 ) {
				enabled = false;
			}
			addAAButton.Enabled = enabled;

			// The move button does not use the add-AA availability. It depends only on the AA
			// level and on a spending limit of zero or more.
			int maxSpend = SiteUpgradeForm.GetMaxSpending();
			// Moving needs at least one AA level to take away.
			enabled = ( mSite.AALevel != AirCombatTables.AaType.NONE && maxSpend >= 0 );
			moveAABtn.Enabled = enabled;
		}

		private void raidBtn_Click( object sender, EventArgs e ) {
			// Ignore is the result this form sets only for the raid choice.
			DialogResult = DialogResult.Ignore;
			Close();
		}

		private void upgradeButton_Click( object sender, EventArgs e ) {
			using ( SiteUpgradeForm siteUpgradeForm = new SiteUpgradeForm() ) {
				siteUpgradeForm.Init( mSite );
				siteUpgradeForm.ShowDialog( this );
				// ShowDialog returns once the upgrade dialog closes, and the using block disposes
				// it after its result has been read.
				DialogResult dr = siteUpgradeForm.DialogResult;
				// A cancelled upgrade leaves this dialog open. Any other result is passed on and
				// this dialog closes.
				if ( dr == DialogResult.Cancel ) {
					return;
				}
				// Setting this form's DialogResult hands the upgrade result on to whoever showed
				// this form.
				DialogResult = dr;
				Utility.mBuildSound.Play();
				Close();
			}
		}

		private void repairButton_Click( object sender, EventArgs e ) {
			// Takes one "repairItem" from the shared items, then adds 4 HP to the site.
			Utility.Work.Data.RemoveItem( "repairItem" );
			mSite.IncrementHp( 4 );
			Utility.mBuildSound.Play();
			Close();
		}

		private void addAAButton_Click( object sender, EventArgs e ) {
			// Works like repair: one "aaItem" is taken and the site gains one AA level.
			Utility.Work.Data.RemoveItem( "aaItem" );
			mSite.IncrementAA();
			Utility.mBuildSound.Play();
			Close();
		}

		private void moveAABtn_Click( object sender, EventArgs e ) {
			// Costs 5 influence, matching the button text. The removed AA goes back into the items
			// as an "aaItem".
			Utility.Work.InfluencePoints -= 5;
			mSite.DecrementAA();
			Utility.Work.Data.mItems.Add( "aaItem" );
			Utility.mCashSound.Play();
			Close();
		}

		private IContainer components = null;
		private Label nameLbl;
		private Label ownerLbl;
		private Label site0HpLbl;
		private Label site0DescLbl;
		private Button site0Btn;
		private Button raidBtn;
		private Button groundAttackButton;
		private Button upgradeButton;
		private Button repairButton;
		private Label influenceLbl;
		private PictureBox aaPb3;
		private PictureBox aaPb2;
		private PictureBox aaPb1;
		private Label aaLabel;
		private Button addAAButton;
		private Button moveAABtn;

		protected override void Dispose( bool disposing ) {
			if ( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds and places every control and attaches the Click and Load handlers, so the
		/// constructor calls it before anything else touches the controls.
		/// </summary>
		private void InitializeComponent() {
			this.nameLbl = new Label();
			this.ownerLbl = new Label();
			this.site0HpLbl = new Label();
			this.site0DescLbl = new Label();
			this.site0Btn = new Button();
			this.raidBtn = new Button();
			this.groundAttackButton = new Button();
			this.upgradeButton = new Button();
			this.repairButton = new Button();
			this.influenceLbl = new Label();
			this.aaPb3 = new PictureBox();
			this.aaPb2 = new PictureBox();
			this.aaPb1 = new PictureBox();
			this.aaLabel = new Label();
			this.addAAButton = new Button();
			this.moveAABtn = new Button();
			( (ISupportInitialize)( this.aaPb3 ) ).BeginInit();
			( (ISupportInitialize)( this.aaPb2 ) ).BeginInit();
			( (ISupportInitialize)( this.aaPb1 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// nameLbl
			// 
			this.nameLbl.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right ) ) );
			this.nameLbl.Font = new Font( "Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.nameLbl.ForeColor = Color.DarkRed;
			this.nameLbl.Location = new Point( 32, 21 );
			this.nameLbl.Margin = new Padding( 4, 0, 4, 0 );
			this.nameLbl.Name = "nameLbl";
			this.nameLbl.Size = new Size( 564, 20 );
			this.nameLbl.TabIndex = 4;
			this.nameLbl.Text = "Name of Region";
			this.nameLbl.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// ownerLbl
			// 
			this.ownerLbl.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right ) ) );
			this.ownerLbl.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.ownerLbl.Location = new Point( 32, 59 );
			this.ownerLbl.Margin = new Padding( 4, 0, 4, 0 );
			this.ownerLbl.Name = "ownerLbl";
			this.ownerLbl.Size = new Size( 564, 16 );
			this.ownerLbl.TabIndex = 5;
			this.ownerLbl.Text = "ownerLbl";
			this.ownerLbl.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// site0HpLbl
			// 
			this.site0HpLbl.AutoSize = true;
			this.site0HpLbl.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.site0HpLbl.Location = new Point( 397, 162 );
			this.site0HpLbl.Margin = new Padding( 4, 0, 4, 0 );
			this.site0HpLbl.Name = "site0HpLbl";
			this.site0HpLbl.Size = new Size( 82, 16 );
			this.site0HpLbl.TabIndex = 15;
			this.site0HpLbl.Text = "site0HpLbl";
			// 
			// site0DescLbl
			// 
			this.site0DescLbl.AutoSize = true;
			this.site0DescLbl.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.site0DescLbl.Location = new Point( 397, 139 );
			this.site0DescLbl.Margin = new Padding( 4, 0, 4, 0 );
			this.site0DescLbl.Name = "site0DescLbl";
			this.site0DescLbl.Size = new Size( 98, 16 );
			this.site0DescLbl.TabIndex = 14;
			this.site0DescLbl.Text = "site0DescLbl";
			// 
			// site0Btn
			// 
			this.site0Btn.BackColor = Color.Cornsilk;
			this.site0Btn.Font = new Font( "Microsoft Sans Serif", 12F, ( (FontStyle)( ( FontStyle.Bold | FontStyle.Italic ) ) ), GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.site0Btn.Location = new Point( 234, 127 );
			this.site0Btn.Margin = new Padding( 4 );
			this.site0Btn.Name = "site0Btn";
			this.site0Btn.Size = new Size( 120, 60 );
			this.site0Btn.TabIndex = 13;
			this.site0Btn.UseVisualStyleBackColor = false;
			// 
			// raidBtn
			// 
			this.raidBtn.Font = new Font( "Microsoft Sans Serif", 12F, ( (FontStyle)( ( FontStyle.Bold | FontStyle.Italic ) ) ), GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.raidBtn.Location = new Point( 32, 280 );
			this.raidBtn.Margin = new Padding( 4 );
			this.raidBtn.Name = "raidBtn";
			this.raidBtn.Size = new Size( 95, 83 );
			this.raidBtn.TabIndex = 16;
			this.raidBtn.Text = "Air Raid";
			this.raidBtn.UseVisualStyleBackColor = true;
			this.raidBtn.Click += new EventHandler( this.raidBtn_Click );
			// 
			// groundAttackButton
			// 
			this.groundAttackButton.Enabled = false;
			this.groundAttackButton.Font = new Font( "Microsoft Sans Serif", 12F, ( (FontStyle)( ( FontStyle.Bold | FontStyle.Italic ) ) ), GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groundAttackButton.Location = new Point( 501, 280 );
			this.groundAttackButton.Margin = new Padding( 4 );
			this.groundAttackButton.Name = "groundAttackButton";
			this.groundAttackButton.Size = new Size( 95, 83 );
			this.groundAttackButton.TabIndex = 17;
			this.groundAttackButton.Text = "Ground Attack";
			this.groundAttackButton.UseVisualStyleBackColor = true;
			// 
			// upgradeButton
			// 
			this.upgradeButton.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.upgradeButton.Location = new Point( 162, 280 );
			this.upgradeButton.Name = "upgradeButton";
			this.upgradeButton.Size = new Size( 120, 30 );
			this.upgradeButton.TabIndex = 18;
			this.upgradeButton.Text = "Upgrade";
			this.upgradeButton.UseVisualStyleBackColor = true;
			this.upgradeButton.Click += new EventHandler( this.upgradeButton_Click );
			// 
			// repairButton
			// 
			this.repairButton.BackgroundImageLayout = ImageLayout.None;
			this.repairButton.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.repairButton.Image = global::Crisis.Properties.Resources.greenwrench;
			this.repairButton.ImageAlign = ContentAlignment.MiddleRight;
			this.repairButton.Location = new Point( 325, 280 );
			this.repairButton.Name = "repairButton";
			this.repairButton.Padding = new Padding( 0, 0, 6, 0 );
			this.repairButton.Size = new Size( 116, 33 );
			this.repairButton.TabIndex = 19;
			this.repairButton.Text = "Repair";
			this.repairButton.TextAlign = ContentAlignment.MiddleLeft;
			this.repairButton.UseVisualStyleBackColor = true;
			this.repairButton.Click += new EventHandler( this.repairButton_Click );
			// 
			// influenceLbl
			// 
			this.influenceLbl.AutoSize = true;
			this.influenceLbl.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.influenceLbl.Location = new Point( 256, 372 );
			this.influenceLbl.Name = "influenceLbl";
			this.influenceLbl.Size = new Size( 79, 16 );
			this.influenceLbl.TabIndex = 41;
			this.influenceLbl.Text = "influenceLbl";
			// 
			// aaPb3
			// 
			this.aaPb3.BackgroundImage = global::Crisis.Properties.Resources.aagun;
			this.aaPb3.Location = new Point( 149, 143 );
			this.aaPb3.Name = "aaPb3";
			this.aaPb3.Size = new Size( 32, 32 );
			this.aaPb3.TabIndex = 58;
			this.aaPb3.TabStop = false;
			// 
			// aaPb2
			// 
			this.aaPb2.BackgroundImage = global::Crisis.Properties.Resources.aagun;
			this.aaPb2.Location = new Point( 95, 143 );
			this.aaPb2.Name = "aaPb2";
			this.aaPb2.Size = new Size( 32, 32 );
			this.aaPb2.TabIndex = 57;
			this.aaPb2.TabStop = false;
			// 
			// aaPb1
			// 
			this.aaPb1.BackgroundImage = global::Crisis.Properties.Resources.aagun;
			this.aaPb1.Location = new Point( 40, 143 );
			this.aaPb1.Name = "aaPb1";
			this.aaPb1.Size = new Size( 32, 32 );
			this.aaPb1.TabIndex = 56;
			this.aaPb1.TabStop = false;
			// 
			// aaLabel
			// 
			this.aaLabel.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.aaLabel.Location = new Point( 40, 180 );
			this.aaLabel.Margin = new Padding( 4, 0, 4, 0 );
			this.aaLabel.Name = "aaLabel";
			this.aaLabel.Size = new Size( 141, 27 );
			this.aaLabel.TabIndex = 59;
			this.aaLabel.Text = "aaLabel";
			this.aaLabel.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// addAAButton
			// 
			this.addAAButton.BackgroundImageLayout = ImageLayout.None;
			this.addAAButton.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.addAAButton.Image = global::Crisis.Properties.Resources.aagun20;
			this.addAAButton.ImageAlign = ContentAlignment.MiddleRight;
			this.addAAButton.Location = new Point( 325, 319 );
			this.addAAButton.Name = "addAAButton";
			this.addAAButton.Padding = new Padding( 0, 0, 6, 0 );
			this.addAAButton.Size = new Size( 116, 33 );
			this.addAAButton.TabIndex = 60;
			this.addAAButton.Text = "Add AA";
			this.addAAButton.TextAlign = ContentAlignment.MiddleLeft;
			this.addAAButton.UseVisualStyleBackColor = true;
			this.addAAButton.Click += new EventHandler( this.addAAButton_Click );
			// 
			// moveAABtn
			// 
			this.moveAABtn.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.moveAABtn.Location = new Point( 162, 322 );
			this.moveAABtn.Name = "moveAABtn";
			this.moveAABtn.Size = new Size( 120, 30 );
			this.moveAABtn.TabIndex = 61;
			this.moveAABtn.Text = "Move AA (5)";
			this.moveAABtn.UseVisualStyleBackColor = true;
			this.moveAABtn.Click += new EventHandler( this.moveAABtn_Click );
			// 
			// SiteForm
			// 
			this.AutoScaleDimensions = new SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 625, 401 );
			this.Controls.Add( this.moveAABtn );
			this.Controls.Add( this.addAAButton );
			this.Controls.Add( this.aaLabel );
			this.Controls.Add( this.aaPb3 );
			this.Controls.Add( this.aaPb2 );
			this.Controls.Add( this.aaPb1 );
			this.Controls.Add( this.influenceLbl );
			this.Controls.Add( this.repairButton );
			this.Controls.Add( this.upgradeButton );
			this.Controls.Add( this.groundAttackButton );
			this.Controls.Add( this.raidBtn );
			this.Controls.Add( this.site0HpLbl );
			this.Controls.Add( this.site0DescLbl );
			this.Controls.Add( this.site0Btn );
			this.Controls.Add( this.ownerLbl );
			this.Controls.Add( this.nameLbl );
			this.Name = "SiteForm";
			this.Text = "SiteForm";
			this.Load += new EventHandler( this.SiteForm_Load );
			( (ISupportInitialize)( this.aaPb3 ) ).EndInit();
			( (ISupportInitialize)( this.aaPb2 ) ).EndInit();
			( (ISupportInitialize)( this.aaPb1 ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
