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
			mOrigSize = SiteItem.FacSize.SML;
			mCurSize = mOrigSize;
			mOrigType = SiteItem.SType.NONE;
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
			// A city (GENERAL) has no type control, so keeping it would leave no active type and every
			// click would be rejected. A medium basic-fighter factory is preselected instead.
			if (mOrigType == SiteItem.SType.GENERAL) {
				mCurSize = SiteItem.FacSize.MED;
				mCurType = SiteItem.SType.AIRBAS;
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
			SiteItem.SType monFtrType = SiteItem.SType.AIRJET;
			monFtrUpgrade.Init(DoUpdateClick);
			monFtrUpgrade.SetConst(monFtrType, SiteItem.GetShortDescLine(monFtrType));
			mTypeControls.Add(monFtrUpgrade);

			SiteItem.SType advFtrType = SiteItem.SType.AIRADV;
			advFtrUpgrade.Init(DoUpdateClick);
			advFtrUpgrade.SetConst(advFtrType, SiteItem.GetShortDescLine(advFtrType));
			mTypeControls.Add(advFtrUpgrade);

			SiteItem.SType intFtrType = SiteItem.SType.AIRINT;
			intFtrUpgrade.Init(DoUpdateClick);
			intFtrUpgrade.SetConst(intFtrType, SiteItem.GetShortDescLine(intFtrType));
			mTypeControls.Add(intFtrUpgrade);

			SiteItem.SType basFtrType = SiteItem.SType.AIRBAS;
			basFtrUpgrade.Init(DoUpdateClick);
			basFtrUpgrade.SetConst(basFtrType, SiteItem.GetShortDescLine(basFtrType));
			mTypeControls.Add(basFtrUpgrade);

			SiteItem.SType monPzType = SiteItem.SType.PZMONSTER;
			monPzUpgrade.Init(DoUpdateClick);
			monPzUpgrade.SetConst(monPzType, SiteItem.GetShortDescLine(monPzType));
			mTypeControls.Add(monPzUpgrade);

			SiteItem.SType advPzType = SiteItem.SType.PZADV;
			advPzUpgrade.Init(DoUpdateClick);
			advPzUpgrade.SetConst(advPzType, SiteItem.GetShortDescLine(advPzType));
			mTypeControls.Add(advPzUpgrade);

			SiteItem.SType intPzType = SiteItem.SType.PZINT;
			intPzUpgrade.Init(DoUpdateClick);
			intPzUpgrade.SetConst(intPzType, SiteItem.GetShortDescLine(intPzType));
			mTypeControls.Add(intPzUpgrade);

			SiteItem.SType basPzType = SiteItem.SType.PZBAS;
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
			if (cost == SiteItem.CURRENT) {
				cost = 0;
			}

			if (cost < 0) {
				ResultBox.ShowError("Invalid Upgrade");
				this.DialogResult = DialogResult.No;
				Close();
				return;
			}

			if (cost == 0) {
				ResultBox.ShowError("No Upgrade");
				this.DialogResult = DialogResult.No;
				Close();
				return;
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
				case SiteItem.SType.AIRBAS:
				case SiteItem.SType.AIRINT:
				case SiteItem.SType.AIRADV:
				case SiteItem.SType.AIRJET:
				case SiteItem.SType.PZBAS:
				case SiteItem.SType.PZINT:
				case SiteItem.SType.PZADV:
				case SiteItem.SType.PZMONSTER:
					newType = checkType;
					break;

				// Cases that change mCurSize from the size buttons
				case SiteItem.SType.LARGE_FAC:
					newSize = SiteItem.FacSize.LRG;
					break;

				case SiteItem.SType.MEDIUM_FAC:
					newSize = SiteItem.FacSize.MED;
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
				if (cost == SiteItem.NOT_AVAIL) {
					state = UpgradeControl.TriState.INACTIVE;
				} else {
					state = (uc.GetTheType() == aType) ? UpgradeControl.TriState.ACTIVE : UpgradeControl.TriState.POSSIBLE;
					if (uc.GetTheType() == mOrigType) {
						// The original type shows "(cur)" instead of a number; the same applies to
						// the original size below.
						cost = SiteItem.CURRENT;
					}
				}
				if (state == UpgradeControl.TriState.ACTIVE) activeType = true;
				uc.SetCostState(state, cost);
			}

			foreach (UpgradeControl uc in mSizeControls) {
				SiteItem.FacSize size = TypeToSize(uc.GetTheType());
				cost = mSite.GetUpgradeCostFromCurrent(aType, size);
				if (cost == SiteItem.NOT_AVAIL) {
					state = UpgradeControl.TriState.INACTIVE;
				} else {
					state = (size == aSize) ? UpgradeControl.TriState.ACTIVE : UpgradeControl.TriState.POSSIBLE;
					if (size == mOrigSize) {
						cost = SiteItem.CURRENT;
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
				return SiteItem.CURRENT;
			}

			// Can't make this smaller or type, and must be researched.
			if ((SiteItem.IsTypeLessThan(aType, mOrigType)) || (aSize < mOrigSize)) {
				return SiteItem.NOT_AVAIL;
			}

			if (!IsResearched(aType)) {
				return SiteItem.NOT_AVAIL;
			}

			return mSite.GetUpgradeCostFromCurrent(aType, aSize);
		}

		private SiteItem.SType SizeToType(SiteItem.FacSize aSize) {
			switch (aSize) {
				case SiteItem.FacSize.MED:
					return SiteItem.SType.MEDIUM_FAC;
				case SiteItem.FacSize.LRG:
					return SiteItem.SType.LARGE_FAC;
				default:
					return SiteItem.SType.ARMY;
			}
		}

		/// <summary>
		/// Any type that is not a size choice maps to SIMPLE.
		/// </summary>
		private SiteItem.FacSize TypeToSize(SiteItem.SType curType) {
			switch(curType) {
				case SiteItem.SType.MEDIUM_FAC:
					return SiteItem.FacSize.MED;
				case SiteItem.SType.LARGE_FAC:
					return SiteItem.FacSize.LRG;
				default:
					return SiteItem.FacSize.SML;
			}
		}

		// Returns the size of any general as SIMPLE, MEDIUM or LARGE, irrespective of age.
		public SiteItem.FacSize GetGeneralAsSmall(SiteItem aSite) {
			if (aSite.IsFactory()) {
				return aSite.FacSizeValue;
			}

			// General types can only start small (for our purposes).
			return SiteItem.FacSize.SML;
		}

		/// <summary>
		/// Basic and intermediate lines need no research.
		/// </summary>
		public bool IsResearched(SiteItem.SType aType) {
			switch (aType) {
				case SiteItem.SType.PZADV:
					return ResearchItem.IsResearched("Advanced Panzers");
				case SiteItem.SType.PZMONSTER:
					return ResearchItem.IsResearched("Monster Panzers");
				case SiteItem.SType.AIRADV:
					return ResearchItem.IsResearched("Advanced Prop Fighters");
				case SiteItem.SType.AIRJET:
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
			if (cost == SiteItem.CURRENT) {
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
