namespace Crisis {
	partial class SiteUpgradeForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label titleLbl;
		private System.Windows.Forms.Label maxSpendLbl;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button updateButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label curCostLbl;
		private UpgradeControl largeUpgrade;
		private UpgradeControl mediumUpgrade;
		private UpgradeControl basFtrUpgrade;
		private UpgradeControl basPzUpgrade;
		private UpgradeControl intPzUpgrade;
		private UpgradeControl intFtrUpgrade;
		private UpgradeControl advFtrUpgrade;
		private UpgradeControl advPzUpgrade;
		private UpgradeControl monPzUpgrade;
		private UpgradeControl monFtrUpgrade;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.titleLbl = new System.Windows.Forms.Label();
			this.maxSpendLbl = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.updateButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.curCostLbl = new System.Windows.Forms.Label();
			this.largeUpgrade = new Crisis.UpgradeControl();
			this.mediumUpgrade = new Crisis.UpgradeControl();
			this.basFtrUpgrade = new Crisis.UpgradeControl();
			this.basPzUpgrade = new Crisis.UpgradeControl();
			this.intPzUpgrade = new Crisis.UpgradeControl();
			this.intFtrUpgrade = new Crisis.UpgradeControl();
			this.advFtrUpgrade = new Crisis.UpgradeControl();
			this.advPzUpgrade = new Crisis.UpgradeControl();
			this.monPzUpgrade = new Crisis.UpgradeControl();
			this.monFtrUpgrade = new Crisis.UpgradeControl();
			this.SuspendLayout();
			// 
			// titleLbl
			// 
			this.titleLbl.AutoSize = true;
			this.titleLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.titleLbl.Location = new System.Drawing.Point(386, 9);
			this.titleLbl.Name = "titleLbl";
			this.titleLbl.Size = new System.Drawing.Size(132, 20);
			this.titleLbl.TabIndex = 0;
			this.titleLbl.Text = "Upgrade Site X";
			// 
			// maxSpendLbl
			// 
			this.maxSpendLbl.AutoSize = true;
			this.maxSpendLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.maxSpendLbl.Location = new System.Drawing.Point(250, 537);
			this.maxSpendLbl.Name = "maxSpendLbl";
			this.maxSpendLbl.Size = new System.Drawing.Size(117, 20);
			this.maxSpendLbl.TabIndex = 5;
			this.maxSpendLbl.Text = "maxSpendLbl";
			// 
			// cancelButton
			// 
			this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cancelButton.Location = new System.Drawing.Point(39, 526);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(114, 36);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// updateButton
			// 
			this.updateButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.updateButton.Location = new System.Drawing.Point(867, 530);
			this.updateButton.Name = "updateButton";
			this.updateButton.Size = new System.Drawing.Size(114, 36);
			this.updateButton.TabIndex = 7;
			this.updateButton.Text = "Upgrade";
			this.updateButton.UseVisualStyleBackColor = true;
			this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(78, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(44, 20);
			this.label2.TabIndex = 16;
			this.label2.Text = "Size";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(599, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(68, 20);
			this.label3.TabIndex = 23;
			this.label3.Text = "Aircraft";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(603, 284);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(57, 20);
			this.label4.TabIndex = 32;
			this.label4.Text = "Tanks";
			// 
			// curCostLbl
			// 
			this.curCostLbl.AutoSize = true;
			this.curCostLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.curCostLbl.Location = new System.Drawing.Point(250, 512);
			this.curCostLbl.Name = "curCostLbl";
			this.curCostLbl.Size = new System.Drawing.Size(95, 20);
			this.curCostLbl.TabIndex = 34;
			this.curCostLbl.Text = "curCostLbl";
			// 
			// largeUpgrade
			// 
			this.largeUpgrade.BackColor = System.Drawing.Color.Gainsboro;
			this.largeUpgrade.Location = new System.Drawing.Point(21, 103);
			this.largeUpgrade.Margin = new System.Windows.Forms.Padding(0);
			this.largeUpgrade.Name = "largeUpgrade";
			this.largeUpgrade.Size = new System.Drawing.Size(162, 141);
			this.largeUpgrade.TabIndex = 47;
			// 
			// mediumUpgrade
			// 
			this.mediumUpgrade.BackColor = System.Drawing.Color.Gainsboro;
			this.mediumUpgrade.Location = new System.Drawing.Point(21, 316);
			this.mediumUpgrade.Margin = new System.Windows.Forms.Padding(0);
			this.mediumUpgrade.Name = "mediumUpgrade";
			this.mediumUpgrade.Size = new System.Drawing.Size(162, 141);
			this.mediumUpgrade.TabIndex = 48;
			// 
			// basFtrUpgrade
			// 
			this.basFtrUpgrade.BackColor = System.Drawing.Color.Gainsboro;
			this.basFtrUpgrade.Location = new System.Drawing.Point(281, 103);
			this.basFtrUpgrade.Margin = new System.Windows.Forms.Padding(0);
			this.basFtrUpgrade.Name = "basFtrUpgrade";
			this.basFtrUpgrade.Size = new System.Drawing.Size(162, 141);
			this.basFtrUpgrade.TabIndex = 50;
			// 
			// basPzUpgrade
			// 
			this.basPzUpgrade.BackColor = System.Drawing.Color.Gainsboro;
			this.basPzUpgrade.Location = new System.Drawing.Point(281, 316);
			this.basPzUpgrade.Margin = new System.Windows.Forms.Padding(0);
			this.basPzUpgrade.Name = "basPzUpgrade";
			this.basPzUpgrade.Size = new System.Drawing.Size(162, 141);
			this.basPzUpgrade.TabIndex = 51;
			// 
			// intPzUpgrade
			// 
			this.intPzUpgrade.BackColor = System.Drawing.Color.Gainsboro;
			this.intPzUpgrade.Location = new System.Drawing.Point(462, 316);
			this.intPzUpgrade.Margin = new System.Windows.Forms.Padding(0);
			this.intPzUpgrade.Name = "intPzUpgrade";
			this.intPzUpgrade.Size = new System.Drawing.Size(162, 141);
			this.intPzUpgrade.TabIndex = 52;
			// 
			// intFtrUpgrade
			// 
			this.intFtrUpgrade.BackColor = System.Drawing.Color.Gainsboro;
			this.intFtrUpgrade.Location = new System.Drawing.Point(462, 103);
			this.intFtrUpgrade.Margin = new System.Windows.Forms.Padding(0);
			this.intFtrUpgrade.Name = "intFtrUpgrade";
			this.intFtrUpgrade.Size = new System.Drawing.Size(162, 141);
			this.intFtrUpgrade.TabIndex = 53;
			// 
			// advFtrUpgrade
			// 
			this.advFtrUpgrade.BackColor = System.Drawing.Color.Gainsboro;
			this.advFtrUpgrade.Location = new System.Drawing.Point(646, 103);
			this.advFtrUpgrade.Margin = new System.Windows.Forms.Padding(0);
			this.advFtrUpgrade.Name = "advFtrUpgrade";
			this.advFtrUpgrade.Size = new System.Drawing.Size(162, 141);
			this.advFtrUpgrade.TabIndex = 54;
			// 
			// advPzUpgrade
			// 
			this.advPzUpgrade.BackColor = System.Drawing.Color.Gainsboro;
			this.advPzUpgrade.Location = new System.Drawing.Point(646, 316);
			this.advPzUpgrade.Margin = new System.Windows.Forms.Padding(0);
			this.advPzUpgrade.Name = "advPzUpgrade";
			this.advPzUpgrade.Size = new System.Drawing.Size(162, 141);
			this.advPzUpgrade.TabIndex = 55;
			// 
			// monPzUpgrade
			// 
			this.monPzUpgrade.BackColor = System.Drawing.Color.Gainsboro;
			this.monPzUpgrade.Location = new System.Drawing.Point(830, 316);
			this.monPzUpgrade.Margin = new System.Windows.Forms.Padding(0);
			this.monPzUpgrade.Name = "monPzUpgrade";
			this.monPzUpgrade.Size = new System.Drawing.Size(162, 141);
			this.monPzUpgrade.TabIndex = 57;
			// 
			// monFtrUpgrade
			// 
			this.monFtrUpgrade.BackColor = System.Drawing.Color.Gainsboro;
			this.monFtrUpgrade.Location = new System.Drawing.Point(830, 103);
			this.monFtrUpgrade.Margin = new System.Windows.Forms.Padding(0);
			this.monFtrUpgrade.Name = "monFtrUpgrade";
			this.monFtrUpgrade.Size = new System.Drawing.Size(162, 141);
			this.monFtrUpgrade.TabIndex = 56;
			// 
			// SiteUpgradeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Cornsilk;
			this.ClientSize = new System.Drawing.Size(1067, 590);
			this.Controls.Add(this.monPzUpgrade);
			this.Controls.Add(this.monFtrUpgrade);
			this.Controls.Add(this.advPzUpgrade);
			this.Controls.Add(this.advFtrUpgrade);
			this.Controls.Add(this.intFtrUpgrade);
			this.Controls.Add(this.intPzUpgrade);
			this.Controls.Add(this.basPzUpgrade);
			this.Controls.Add(this.basFtrUpgrade);
			this.Controls.Add(this.mediumUpgrade);
			this.Controls.Add(this.largeUpgrade);
			this.Controls.Add(this.curCostLbl);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.updateButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.maxSpendLbl);
			this.Controls.Add(this.titleLbl);
			this.Name = "SiteUpgradeForm";
			this.Text = "SiteUpgradeForm";
			this.Load += new System.EventHandler(this.SiteUpgradeForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
