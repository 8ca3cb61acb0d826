namespace Crisis {
    partial class UpgradeControl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label symbolLbl;
        private System.Windows.Forms.Button symbolBtn;
        private System.Windows.Forms.Label symbol2Lbl;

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
            this.symbolLbl = new System.Windows.Forms.Label();
            this.symbolBtn = new System.Windows.Forms.Button();
            this.symbol2Lbl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // symbolLbl
            // 
            this.symbolLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.symbolLbl.Location = new System.Drawing.Point(7, 70);
            this.symbolLbl.Name = "symbolLbl";
            this.symbolLbl.Size = new System.Drawing.Size(152, 26);
            this.symbolLbl.TabIndex = 37;
            this.symbolLbl.Text = "symbolLbl";
            this.symbolLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.symbolLbl.Click += new System.EventHandler(this.Mouse_Click);
            // 
            // symbolBtn
            // 
            this.symbolBtn.BackColor = System.Drawing.Color.ForestGreen;
            this.symbolBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.symbolBtn.Image = global::Crisis.Properties.Resources.tankfac;
            this.symbolBtn.Location = new System.Drawing.Point(21, 11);
            this.symbolBtn.Margin = new System.Windows.Forms.Padding(4);
            this.symbolBtn.Name = "symbolBtn";
            this.symbolBtn.Size = new System.Drawing.Size(120, 60);
            this.symbolBtn.TabIndex = 36;
            this.symbolBtn.UseVisualStyleBackColor = false;
            this.symbolBtn.Click += new System.EventHandler(this.Mouse_Click);
            // 
            // symbol2Lbl
            // 
            this.symbol2Lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.symbol2Lbl.Location = new System.Drawing.Point(3, 97);
            this.symbol2Lbl.Name = "symbol2Lbl";
            this.symbol2Lbl.Size = new System.Drawing.Size(156, 26);
            this.symbol2Lbl.TabIndex = 38;
            this.symbol2Lbl.Text = "symbol2Lbl";
            this.symbol2Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.symbol2Lbl.Click += new System.EventHandler(this.Mouse_Click);
            // 
            // UpgradeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.symbol2Lbl);
            this.Controls.Add(this.symbolLbl);
            this.Controls.Add(this.symbolBtn);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UpgradeControl";
            this.Size = new System.Drawing.Size(162, 141);
            this.Click += new System.EventHandler(this.Mouse_Click);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
