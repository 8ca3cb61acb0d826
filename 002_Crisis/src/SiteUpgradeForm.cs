using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Crisis {
	public partial class SiteUpgradeForm : Form {
		public const String ARMY_FAC = "Army Factory";
		public const String AIRBAS_FAC = "Basic Aircraft Factory";
		public const String AIRINT_FAC = "Intermediate Aircraft Factory";
		public const String AIRADV_FAC = "Advanced Aircraft Factory";
		public const String AIRJET_FAC = "Jet Aircraft Factory";
		public const String PZBAS_FAC = "Basic Panzer Factory";
		public const String PZINT_FAC = "Intermediate Panzer Factory";
		public const String PZADV_FAC = "Advanced Panzer Factory";
		public const String PZMONSTER_FAC = "Monster Panzer Factory";
		public const String UBOAT_PEN = "U-Boat Pen";

		/// <summary>
		/// Influence may go this far below zero. With 10 points in hand the player may spend up to
		/// 25, leaving -15.
		/// </summary>
		public const int MAX_DEFICIT = 15;
		
		// Can only reference the site - does not own it
		private SiteItem mSite;

		/// <summary>
		/// This baseline is captured in EnterControl. Downgrade checks and the "(cur)" markers
		/// compare against it, so it must not change while the dialog is open.
		/// </summary>
		private SiteItem.FacSize mOrigSize;
		private SiteItem.SType mOrigType;
		
		/// <summary>
		/// The pending selection, updated only when SetToCurrent accepts the candidate combination.
		/// </summary>
		private SiteItem.FacSize mCurSize;
		private SiteItem.SType mCurType;

		private List<UpgradeControl> mTypeControls;
		private List<UpgradeControl> mSizeControls;

		public SiteUpgradeForm() {
			InitializeComponent();

			// Null it and run once to avoid resetting this object many times.
			mSite = null;
			mOrigSize = SiteItem.FacSize.SIMPLE;
			mCurSize = mOrigSize;
			mOrigType = SiteItem.SType.NOT_SET;
			mCurType = mOrigType;
			mTypeControls = new List<UpgradeControl>();
			mSizeControls = new List<UpgradeControl>();
		}

		/// <summary>
		/// Must be called before the form is shown, because Load dereferences mSite.
		/// </summary>
		internal void Init(SiteItem aSite) {
			mSite = aSite;
		}

		private void SiteUpgradeForm_Load(object sender, EventArgs e) {
			EnterControl();
		}

		// Prepares the data for the first time after being shown.
		public void EnterControl() {
			// Initial values.
			titleLbl.Text = "Update " + mSite.NameValue + " Installation ("+ Utility.Work.InfluencePoints + " Infl)";
			mOrigSize = GetGeneralAsSmall(mSite);
			mOrigType = mSite.TypeValue;
			// ARMYFAC_IP has no type control, so keeping it would leave no active type and every
			// click would be rejected. A medium basic-fighter factory is preselected instead.
			if (mOrigType == SiteItem.SType.ARMYFAC_IP) {
				mCurSize = SiteItem.FacSize.MEDIUM;
				mCurType = SiteItem.SType.BASFIGHTER_IP;
			} else {
				mCurSize = mOrigSize;
				mCurType = mOrigType;
			}

			// The types and sizes will be set in the upgrade controls.
			InitUpgrades();

			SetToCurrent(mCurType, mCurSize);
			SetCurrentCostLabel();
		}

		/// <summary>
		/// Must run before SetToCurrent, which walks the two lists filled here. Clearing first lets
		/// EnterControl run again without adding each control twice.
		/// </summary>
		private void InitUpgrades() {
			mTypeControls.Clear();
			mSizeControls.Clear();

			// Add the sizes.
			largeUpgrade.Init(DoUpdateClick);
			largeUpgrade.SetConst(SiteItem.SType.LARGE_FAC, "Lrg Factory");
			mSizeControls.Add(largeUpgrade);

			mediumUpgrade.Init(DoUpdateClick);
			mediumUpgrade.SetConst(SiteItem.SType.MEDIUM_FAC, "Med Factory");
			mSizeControls.Add(mediumUpgrade);

			// Now the implemented weapons.
			SiteItem.SType monFtrType = SiteItem.SType.MONFIGHTER_IP;
			monFtrUpgrade.Init(DoUpdateClick);
			monFtrUpgrade.SetConst(monFtrType, SiteItem.GetShortDescLine(monFtrType));
			mTypeControls.Add(monFtrUpgrade);

			SiteItem.SType advFtrType = SiteItem.SType.ADVFIGHTER_IP;
			advFtrUpgrade.Init(DoUpdateClick);
			advFtrUpgrade.SetConst(advFtrType, SiteItem.GetShortDescLine(advFtrType));
			mTypeControls.Add(advFtrUpgrade);

			SiteItem.SType intFtrType = SiteItem.SType.INTFIGHTER_IP;
			intFtrUpgrade.Init(DoUpdateClick);
			intFtrUpgrade.SetConst(intFtrType, SiteItem.GetShortDescLine(intFtrType));
			mTypeControls.Add(intFtrUpgrade);

			SiteItem.SType basFtrType = SiteItem.SType.BASFIGHTER_IP;
			basFtrUpgrade.Init(DoUpdateClick);
			basFtrUpgrade.SetConst(basFtrType, SiteItem.GetShortDescLine(basFtrType));
			mTypeControls.Add(basFtrUpgrade);

			SiteItem.SType monPzType = SiteItem.SType.MONTANK_IP;
			monPzUpgrade.Init(DoUpdateClick);
			monPzUpgrade.SetConst(monPzType, SiteItem.GetShortDescLine(monPzType));
			mTypeControls.Add(monPzUpgrade);

			SiteItem.SType advPzType = SiteItem.SType.ADVTANK_IP;
			advPzUpgrade.Init(DoUpdateClick);
			advPzUpgrade.SetConst(advPzType, SiteItem.GetShortDescLine(advPzType));
			mTypeControls.Add(advPzUpgrade);

			SiteItem.SType intPzType = SiteItem.SType.INTTANK_IP;
			intPzUpgrade.Init(DoUpdateClick);
			intPzUpgrade.SetConst(intPzType, SiteItem.GetShortDescLine(intPzType));
			mTypeControls.Add(intPzUpgrade);

			SiteItem.SType basPzType = SiteItem.SType.BASTANK_IP;
			basPzUpgrade.Init(DoUpdateClick);
			basPzUpgrade.SetConst(basPzType, SiteItem.GetShortDescLine(basPzType));
			mTypeControls.Add(basPzUpgrade);
		}

		private void cancelButton_Click(object sender, EventArgs e) {
			// Done with the form.
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void updateButton_Click(object sender, EventArgs e) {
			// Get the new upgrade.
			int cost = DetermineCost(mCurType, mCurSize);

			// Map the unchanged marker to zero so it falls into the "No Upgrade" branch.
			if (cost == Utility.UP_CUR_EQUIV) {
				cost = 0;
			}

			if (cost < 0) {
				ResultBox.ShowError("Invalid Upgrade");
				this.DialogResult = DialogResult.No;
				Close();
			}

			if (cost == 0) {
				ResultBox.ShowError("No Upgrade");
				this.DialogResult = DialogResult.No;
				Close();
			}

			// Set the new type and size.
			mSite.TypeValue = mCurType;
			mSite.FacSizeValue = mCurSize;

			// Relies on FacSize values increasing with size. Hit points grow only when the size
			// grows, not for a type change alone.
			if (mOrigSize < mCurSize) {
				mSite.MaxHpValue += 4;
				mSite.HpValue += 4;
			}

			// All set - remove the spending and return.
			Utility.Work.InfluencePoints -= cost;
			this.DialogResult = DialogResult.Yes;
			Close();
		}

		// Some true testing of the values.
		private void DoUpdateClick(UpgradeControl uc) {
			// Copy the current.
			SiteItem.SType newType = mCurType;
			SiteItem.FacSize newSize = mCurSize;

			// Change to the requested value.
			SiteItem.SType checkType = uc.GetTheType();
			// Types outside these cases leave both the type and the size unchanged.
			switch (checkType) {
				// Cases that change mCurType
				case SiteItem.SType.BASFIGHTER_IP:
				case SiteItem.SType.INTFIGHTER_IP:
				case SiteItem.SType.ADVFIGHTER_IP:
				case SiteItem.SType.MONFIGHTER_IP:
				case SiteItem.SType.BASTANK_IP:
				case SiteItem.SType.INTTANK_IP:
				case SiteItem.SType.ADVTANK_IP:
				case SiteItem.SType.MONTANK_IP:
					newType = checkType;
					break;

				// Cases that change mCurSize from the size buttons
				case SiteItem.SType.LARGE_FAC:
					newSize = SiteItem.FacSize.LARGE;
					break;

				case SiteItem.SType.MEDIUM_FAC:
					newSize = SiteItem.FacSize.MEDIUM;
					break;
			}

			// SetToCurrent repaints every control for the candidate, so a rejected candidate must
			// be painted back over with the previous values.
			bool valid = SetToCurrent(newType, newSize);

			// Save new values.
			if (valid) {
				mCurType = newType;
				mCurSize = newSize;
			}
			else {
				// Set to original values.
				SetToCurrent(mCurType, mCurSize);
			}

			// Either way, update the labels.
			SetCurrentCostLabel();
		}

		/// <summary>
		/// Paints each control for the given candidate. Type controls are costed at aSize and size
		/// controls at aType. Returns true only when both the chosen type and the chosen size are
		/// reachable.
		/// </summary>
		private bool SetToCurrent(SiteItem.SType aType, SiteItem.FacSize aSize) {
			bool activeType = false;
			bool activeSize = false;

			int maxSpending = GetMaxSpending();

			int cost;
			UpgradeControl.TriState state;
			foreach (UpgradeControl uc in mTypeControls) {
				cost = mSite.GetUpgradeCostFromCurrent(uc.GetTheType(), aSize);
				if (cost == Utility.UP_NOT_VALID) {
					state = UpgradeControl.TriState.INACTIVE;
				} else {
					state = (uc.GetTheType() == aType) ? UpgradeControl.TriState.ACTIVE : UpgradeControl.TriState.POSSIBLE;
					if (uc.GetTheType() == mOrigType) {
						// The original type shows "(cur)" instead of a number; the same applies to
						// the original size below.
						cost = Utility.UP_CUR_EQUIV;
					}
				}
				if (state == UpgradeControl.TriState.ACTIVE) activeType = true;
				uc.SetCostState(state, cost);
			}

			foreach (UpgradeControl uc in mSizeControls) {
				SiteItem.FacSize size = TypeToSize(uc.GetTheType());
				cost = mSite.GetUpgradeCostFromCurrent(aType, size);
				if (cost == Utility.UP_NOT_VALID) {
					state = UpgradeControl.TriState.INACTIVE;
				} else {
					state = (size == aSize) ? UpgradeControl.TriState.ACTIVE : UpgradeControl.TriState.POSSIBLE;
					if (size == mOrigSize) {
						cost = Utility.UP_CUR_EQUIV;
					}
				}

				if (state == UpgradeControl.TriState.ACTIVE) activeSize = true;
				uc.SetCostState(state, cost);
			}

			return (activeSize && activeType);
		}

		// Returns -1 if the value is impossible.
		private int DetermineCost(SiteItem.SType aType, SiteItem.FacSize aSize) {
			// Unchanged selection; callers map this marker to a zero cost.
			if ((aType == mOrigType) && (aSize == mOrigSize)) {
				return Utility.UP_CUR_EQUIV;
			}

			// Can't make this smaller or type, and must be researched.
			if ((SiteItem.IsTypeLessThan(aType, mOrigType)) || (aSize < mOrigSize)) {
				return Utility.UP_NOT_VALID;
			}

			if (!IsResearched(aType)) {
				return Utility.UP_NOT_VALID;
			}

			return mSite.GetUpgradeCostFromCurrent(aType, aSize);
		}

		private SiteItem.SType SizeToType(SiteItem.FacSize aSize) {
			switch (aSize) {
				case SiteItem.FacSize.MEDIUM:
					return SiteItem.SType.MEDIUM_FAC;
				case SiteItem.FacSize.LARGE:
					return SiteItem.SType.LARGE_FAC;
				default:
					return SiteItem.SType.ARMYFAC_IP;
			}
		}

		/// <summary>
		/// Any type that is not a size choice maps to SIMPLE.
		/// </summary>
		private SiteItem.FacSize TypeToSize(SiteItem.SType curType) {
			switch(curType) {
				case SiteItem.SType.MEDIUM_FAC:
					return SiteItem.FacSize.MEDIUM;
				case SiteItem.SType.LARGE_FAC:
					return SiteItem.FacSize.LARGE;
				default:
					return SiteItem.FacSize.SIMPLE;
			}
		}

		// Returns the size of any general as SIMPLE, MEDIUM or LARGE, irrespective of age.
		public SiteItem.FacSize GetGeneralAsSmall(SiteItem aSite) {
			if (aSite.IsFactory()) {
				return aSite.FacSizeValue;
			}

			// General types can only start small (for our purposes).
			return SiteItem.FacSize.SIMPLE;
		}

		/// <summary>
		/// Basic and intermediate lines need no research.
		/// </summary>
		public bool IsResearched(SiteItem.SType aType) {
			switch (aType) {
				case SiteItem.SType.ADVTANK_IP:
					return ResearchItem.IsResearched("Advanced Panzers");
				case SiteItem.SType.MONTANK_IP:
					return ResearchItem.IsResearched("Monster Panzers");
				case SiteItem.SType.ADVFIGHTER_IP:
					return ResearchItem.IsResearched("Advanced Prop Fighters");
				case SiteItem.SType.MONFIGHTER_IP:
					return ResearchItem.IsResearched("Jet Fighters");
				default:
					return true;
			}
		}

		private void SetCurrentCostLabel() {
			// Sets the text and enabled value of updateButton.
			int curSpending = GetMaxSpending();
			int cost = DetermineCost(mCurType, mCurSize);

			// If this is just the same as the original value, set it to 0.
			if (cost == Utility.UP_CUR_EQUIV) {
				cost = 0;
			}

			// Prepare the label.
			if (cost > 0) {
				this.curCostLbl.Text = "Current Upgrade Cost:   " + cost + " Influence";
			} else if (cost == 0) {
					this.curCostLbl.Text = "Current Upgrade Cost:   None";
			} else {
				this.curCostLbl.Text = "Current Upgrade Cost:   NOT AVAILABLE";
			}

			this.maxSpendLbl.Text = "Max spending with Deficit:   " + curSpending;
			// A zero or negative cost keeps the button disabled. With 10 influence, a cost of up
			// to 25 is allowed.
			updateButton.Enabled = ((cost > 0) && (cost <= curSpending));
		}

		public static int GetMaxSpending() {
			return Utility.Work.InfluencePoints + MAX_DEFICIT;
		}
	}
}
