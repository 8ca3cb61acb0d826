/*
 * Shows one upgrade option, either a site type or a factory size, as a tile with an image, a
 * colour, a description and a cost marker, and passes clicks back to its owner. The owner calls
 * Init with a click callback and SetConst with the type and text, then calls SetCostState whenever
 * the selection changes. The state sets the tile colour and whether the button is enabled, and the
 * cost picks the marker shown under the description.
 */
using System;
using System.Windows.Forms;

namespace Crisis {
    public partial class UpgradeControl : UserControl {
        /// <summary>
        /// ACTIVE marks the chosen option (white), POSSIBLE a selectable alternative (coral), and
        /// INACTIVE an unavailable one (dark grey, with the button disabled).
        /// </summary>
        public enum TriState {
            ACTIVE,
            POSSIBLE,
            INACTIVE
        }

        private TriState mState;
        private String mDesc;
        private int mCost;
        private SiteItem.SType mType;
        /// <summary>
        /// Neither constructor sets this, so Init must run before any click reaches Mouse_Click.
        /// </summary>
        private Action<UpgradeControl> mDoUpdateClick;

        public UpgradeControl() {
            InitializeComponent();
            mState = TriState.INACTIVE;
            mDesc = "";
            mCost = 0;
            mType = SiteItem.SType.NONE;
        }

        /// <summary>
        /// Sets type, description, state and cost in one step through SetAll; the click callback
        /// still has to be supplied by Init.
        /// </summary>
        public UpgradeControl(SiteItem.SType aType, TriState aState, String aDesc, int aCost) {
            InitializeComponent();
            SetAll(aType, aState, aDesc, aCost);
        }

        public void Init(Action<UpgradeControl> doUpdateClick) {
            mDoUpdateClick = doUpdateClick;
        }

        /// <summary>
        /// The button, both labels and the tile background all share this handler, so a click
        /// anywhere on the tile passes the tile itself to the owner, which reads GetTheType to
        /// learn what was picked.
        /// </summary>
        private void Mouse_Click(object sender, EventArgs e) {
            mDoUpdateClick(this);
        }

        // Public access +MISC
        public void SetAll(SiteItem.SType aType, TriState aState, String aDesc, int aCost) {
            SetConst(aType, aDesc);
            SetCostState(aState, aCost);
        }

        public void SetCostState(TriState aState, int aCost) {
            SetCost(aCost);
            SetState(aState);
        }

        /// <summary>
        /// The type chooses the image and button colour through InitImage, but the description only
        /// reaches the label when SetCost runs ShowCost, so the text stays stale until a cost is
        /// set.
        /// </summary>
        public void SetConst(SiteItem.SType aType, String aDesc) {
            mType = aType;
            mDesc = aDesc;
            InitImage();
        }

        /// <summary>
        /// Aircraft types get the air image and tank types the tank image, coloured by tier; both
        /// size options are gold; any other type, including NONE, gets the city image on silver.
        /// </summary>
        private void InitImage() {
            switch (mType) {
                case SiteItem.SType.AIRJET:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.airfac;
                    this.symbolBtn.BackColor = Utility.MonsterColor;
                    break;
                case SiteItem.SType.AIRADV:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.airfac;
                    this.symbolBtn.BackColor = Utility.AdvColor;
                    break;
                case SiteItem.SType.AIRINT:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.airfac;
                    this.symbolBtn.BackColor = Utility.IntColor;
                    break;
                case SiteItem.SType.AIRBAS:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.airfac;
                    this.symbolBtn.BackColor = Utility.BasColor;
                    break;

                case SiteItem.SType.PZMONSTER:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.tankfac;
                    this.symbolBtn.BackColor = Utility.MonsterColor;
                    break;
                case SiteItem.SType.PZADV:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.tankfac;
                    this.symbolBtn.BackColor = Utility.AdvColor;
                    break;
                case SiteItem.SType.PZINT:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.tankfac;
                    this.symbolBtn.BackColor = Utility.IntColor;
                    break;
                case SiteItem.SType.PZBAS:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.tankfac;
                    this.symbolBtn.BackColor = Utility.BasColor;
                    break;
                case SiteItem.SType.LARGE_FAC:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.fac;
                    this.symbolBtn.BackColor = System.Drawing.Color.Gold;
                    break;
                case SiteItem.SType.MEDIUM_FAC:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.sfac;
                    this.symbolBtn.BackColor = System.Drawing.Color.Gold;
                    break;
                default:
                    this.symbolBtn.Image = global::Crisis.Properties.Resources.cityfull;
                    this.symbolBtn.BackColor = System.Drawing.Color.Silver;
                    break;
            }
        }
        public bool IsType(SiteItem.SType aType) {
            return (mType == aType);
        }

        public SiteItem.SType GetTheType() {
            return mType;
        }
        

        /// <summary>
        /// Only the two sentinel costs produce a marker, "(-)" for NOT_AVAIL and "(cur)" for
        /// CURRENT; a real positive cost leaves the second label empty, so the tile never shows a
        /// number.
        /// </summary>
        private void ShowCost() {
            String costString;
            if (mCost == SiteItem.NOT_AVAIL) {
                costString = "(-)";
            } else if (mCost == SiteItem.CURRENT) {
                costString = "(cur)";
            } else {
                costString = "";
            }


            this.symbolLbl.Text = mDesc;
            this.symbol2Lbl.Text = costString;
        }

        public void SetState(TriState aState) {
            this.mState = aState;

            // Only the button is disabled; a click on a label or the tile background still reaches
            // the callback when the tile is INACTIVE.
            this.symbolBtn.Enabled = (aState != TriState.INACTIVE);

            switch (mState) {
                case TriState.ACTIVE:
                    this.BackColor = System.Drawing.Color.White;
                    break;
                case TriState.INACTIVE:
                    this.BackColor = System.Drawing.Color.DarkGray;
                    break;
                default:
                    this.BackColor = System.Drawing.Color.Coral;
                    break;
            }
        }

        public void SetCost(int aCost) {
            // Sets the cost and description accordingly.
            this.mCost = aCost;
            ShowCost();
        }
    }
}
