namespace Crisis {
    partial class Form1 {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.titleLbl = new System.Windows.Forms.Label();
            this.endTurnButton = new System.Windows.Forms.Button();
            this.basPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.intPanel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.advPanel = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.monsterPanel = new System.Windows.Forms.Panel();
            this.influenceLbl = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.newGameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadGameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveGameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CommandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showRangesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showFrontsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showAaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frontToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.situationMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.currentTurnGroundSituationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.airToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prevTurnAirCombatResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.currentAirSituationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reichToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prevTurnIndustrialResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scoreBoardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.purchaseReichItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.researchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.instructionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label5 = new System.Windows.Forms.Label();
            this.reich3Pb = new System.Windows.Forms.PictureBox();
            this.reich2Pb = new System.Windows.Forms.PictureBox();
            this.reich1Pb = new System.Windows.Forms.PictureBox();
            this.reich0Pb = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.mapDrawControl1 = new Crisis.MapDrawControl();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reich3Pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reich2Pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reich1Pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reich0Pb)).BeginInit();
            this.SuspendLayout();
            // 
            // titleLbl
            // 
            this.titleLbl.AutoSize = true;
            this.titleLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLbl.ForeColor = System.Drawing.Color.DarkRed;
            this.titleLbl.Location = new System.Drawing.Point(564, 9);
            this.titleLbl.Name = "titleLbl";
            this.titleLbl.Size = new System.Drawing.Size(206, 24);
            this.titleLbl.TabIndex = 27;
            this.titleLbl.Text = "Crisis of the Luftwaffe";
            // 
            // endTurnButton
            // 
            this.endTurnButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.endTurnButton.Location = new System.Drawing.Point(1386, 780);
            this.endTurnButton.Name = "endTurnButton";
            this.endTurnButton.Size = new System.Drawing.Size(128, 30);
            this.endTurnButton.TabIndex = 31;
            this.endTurnButton.Text = "End Turn";
            this.endTurnButton.UseVisualStyleBackColor = true;
            this.endTurnButton.Click += new System.EventHandler(this.endTurnButton_Click);
            // 
            // basPanel
            // 
            this.basPanel.BackColor = System.Drawing.Color.Maroon;
            this.basPanel.Location = new System.Drawing.Point(25, 779);
            this.basPanel.Name = "basPanel";
            this.basPanel.Size = new System.Drawing.Size(42, 31);
            this.basPanel.TabIndex = 32;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(80, 787);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 33;
            this.label1.Text = "Basic";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(187, 787);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 35;
            this.label2.Text = "Intermediate";
            // 
            // intPanel
            // 
            this.intPanel.BackColor = System.Drawing.Color.Maroon;
            this.intPanel.Location = new System.Drawing.Point(132, 779);
            this.intPanel.Name = "intPanel";
            this.intPanel.Size = new System.Drawing.Size(42, 31);
            this.intPanel.TabIndex = 34;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(331, 787);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 37;
            this.label3.Text = "Advanced";
            // 
            // advPanel
            // 
            this.advPanel.BackColor = System.Drawing.Color.Maroon;
            this.advPanel.Location = new System.Drawing.Point(276, 779);
            this.advPanel.Name = "advPanel";
            this.advPanel.Size = new System.Drawing.Size(42, 31);
            this.advPanel.TabIndex = 36;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(483, 787);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 13);
            this.label4.TabIndex = 39;
            this.label4.Text = "Monster";
            // 
            // monsterPanel
            // 
            this.monsterPanel.BackColor = System.Drawing.Color.Maroon;
            this.monsterPanel.Location = new System.Drawing.Point(428, 779);
            this.monsterPanel.Name = "monsterPanel";
            this.monsterPanel.Size = new System.Drawing.Size(42, 31);
            this.monsterPanel.TabIndex = 38;
            // 
            // influenceLbl
            // 
            this.influenceLbl.AutoSize = true;
            this.influenceLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.influenceLbl.Location = new System.Drawing.Point(563, 786);
            this.influenceLbl.Name = "influenceLbl";
            this.influenceLbl.Size = new System.Drawing.Size(79, 16);
            this.influenceLbl.TabIndex = 40;
            this.influenceLbl.Text = "influenceLbl";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.CommandToolStripMenuItem,
            this.frontToolStripMenuItem2,
            this.airToolStripMenuItem,
            this.reichToolStripMenuItem,
            this.researchToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1534, 24);
            this.menuStrip1.TabIndex = 45;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newGameToolStripMenuItem,
            this.loadGameToolStripMenuItem,
            this.saveGameToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(37, 20);
            this.toolStripMenuItem1.Text = "File";
            // 
            // newGameToolStripMenuItem
            // 
            this.newGameToolStripMenuItem.Name = "newGameToolStripMenuItem";
            this.newGameToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.newGameToolStripMenuItem.Text = "New Game";
            this.newGameToolStripMenuItem.Click += new System.EventHandler(this.newGameToolStripMenuItem_Click);
            // 
            // loadGameToolStripMenuItem
            // 
            this.loadGameToolStripMenuItem.Name = "loadGameToolStripMenuItem";
            this.loadGameToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.loadGameToolStripMenuItem.Text = "Load Game";
            this.loadGameToolStripMenuItem.Click += new System.EventHandler(this.loadGameToolStripMenuItem_Click);
            // 
            // saveGameToolStripMenuItem
            // 
            this.saveGameToolStripMenuItem.Name = "saveGameToolStripMenuItem";
            this.saveGameToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.saveGameToolStripMenuItem.Text = "Save Game";
            this.saveGameToolStripMenuItem.Click += new System.EventHandler(this.saveGameToolStripMenuItem_Click);
            // 
            // CommandToolStripMenuItem
            // 
            this.CommandToolStripMenuItem.Checked = true;
            this.CommandToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CommandToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showRangesToolStripMenuItem,
            this.showFrontsToolStripMenuItem,
            this.showAaToolStripMenuItem});
            this.CommandToolStripMenuItem.Name = "CommandToolStripMenuItem";
            this.CommandToolStripMenuItem.Size = new System.Drawing.Size(76, 20);
            this.CommandToolStripMenuItem.Text = "Command";
            // 
            // showRangesToolStripMenuItem
            // 
            this.showRangesToolStripMenuItem.CheckOnClick = true;
            this.showRangesToolStripMenuItem.Name = "showRangesToolStripMenuItem";
            this.showRangesToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.showRangesToolStripMenuItem.Text = "Show Ranges";
            this.showRangesToolStripMenuItem.Click += new System.EventHandler(this.showRangesToolStripMenuItem_Click);
            // 
            // showFrontsToolStripMenuItem
            // 
            this.showFrontsToolStripMenuItem.CheckOnClick = true;
            this.showFrontsToolStripMenuItem.Name = "showFrontsToolStripMenuItem";
            this.showFrontsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.showFrontsToolStripMenuItem.Text = "Show Front Letters";
            this.showFrontsToolStripMenuItem.Click += new System.EventHandler(this.showFrontsToolStripMenuItem_Click);
            // 
            // showAaToolStripMenuItem
            // 
            this.showAaToolStripMenuItem.CheckOnClick = true;
            this.showAaToolStripMenuItem.Name = "showAaToolStripMenuItem";
            this.showAaToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.showAaToolStripMenuItem.Text = "Show AA";
            this.showAaToolStripMenuItem.Click += new System.EventHandler(this.showAaToolStripMenuItem_Click);
            // 
            // frontToolStripMenuItem2
            // 
            this.frontToolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.situationMapToolStripMenuItem,
            this.currentTurnGroundSituationToolStripMenuItem});
            this.frontToolStripMenuItem2.Name = "frontToolStripMenuItem2";
            this.frontToolStripMenuItem2.Size = new System.Drawing.Size(59, 20);
            this.frontToolStripMenuItem2.Text = "Ground";
            // 
            // situationMapToolStripMenuItem
            // 
            this.situationMapToolStripMenuItem.Name = "situationMapToolStripMenuItem";
            this.situationMapToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.situationMapToolStripMenuItem.Text = "Previous Turn Combat Results";
            this.situationMapToolStripMenuItem.Click += new System.EventHandler(this.prevGroundSituationToolStripMenuItem_Click);
            // 
            // currentTurnGroundSituationToolStripMenuItem
            // 
            this.currentTurnGroundSituationToolStripMenuItem.Name = "currentTurnGroundSituationToolStripMenuItem";
            this.currentTurnGroundSituationToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.currentTurnGroundSituationToolStripMenuItem.Text = "Current Turn Ground Situation";
            this.currentTurnGroundSituationToolStripMenuItem.Click += new System.EventHandler(this.curGroundSituationToolStripMenuItem_Click);
            // 
            // airToolStripMenuItem
            // 
            this.airToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.prevTurnAirCombatResultsToolStripMenuItem,
            this.currentAirSituationToolStripMenuItem});
            this.airToolStripMenuItem.Name = "airToolStripMenuItem";
            this.airToolStripMenuItem.Size = new System.Drawing.Size(34, 20);
            this.airToolStripMenuItem.Text = "Air";
            // 
            // prevTurnAirCombatResultsToolStripMenuItem
            // 
            this.prevTurnAirCombatResultsToolStripMenuItem.Name = "prevTurnAirCombatResultsToolStripMenuItem";
            this.prevTurnAirCombatResultsToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.prevTurnAirCombatResultsToolStripMenuItem.Text = "Prev Turn Air Combat Results";
            this.prevTurnAirCombatResultsToolStripMenuItem.Click += new System.EventHandler(this.prevTurnAirCombatResultsToolStripMenuItem_Click);
            // 
            // currentAirSituationToolStripMenuItem
            // 
            this.currentAirSituationToolStripMenuItem.Name = "currentAirSituationToolStripMenuItem";
            this.currentAirSituationToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.currentAirSituationToolStripMenuItem.Text = "Current Air Situation";
            this.currentAirSituationToolStripMenuItem.Click += new System.EventHandler(this.currentAirSituationToolStripMenuItem_Click);
            // 
            // reichToolStripMenuItem
            // 
            this.reichToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.prevTurnIndustrialResultsToolStripMenuItem,
            this.scoreBoardMenuItem,
            this.purchaseReichItemsToolStripMenuItem});
            this.reichToolStripMenuItem.Name = "reichToolStripMenuItem";
            this.reichToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.reichToolStripMenuItem.Text = "Reich";
            // 
            // prevTurnIndustrialResultsToolStripMenuItem
            // 
            this.prevTurnIndustrialResultsToolStripMenuItem.Name = "prevTurnIndustrialResultsToolStripMenuItem";
            this.prevTurnIndustrialResultsToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.prevTurnIndustrialResultsToolStripMenuItem.Text = "Production Report";
            this.prevTurnIndustrialResultsToolStripMenuItem.Click += new System.EventHandler(this.ProductionReportToolStripMenuItem_Click);
            // 
            // scoreBoardMenuItem
            // 
            this.scoreBoardMenuItem.Name = "scoreBoardMenuItem";
            this.scoreBoardMenuItem.Size = new System.Drawing.Size(186, 22);
            this.scoreBoardMenuItem.Text = "Score Board";
            this.scoreBoardMenuItem.Click += new System.EventHandler(this.scoreBoardMenuItem_Click);
            // 
            // purchaseReichItemsToolStripMenuItem
            // 
            this.purchaseReichItemsToolStripMenuItem.Name = "purchaseReichItemsToolStripMenuItem";
            this.purchaseReichItemsToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.purchaseReichItemsToolStripMenuItem.Text = "Purchase Reich Items";
            this.purchaseReichItemsToolStripMenuItem.Click += new System.EventHandler(this.purchaseReichItemsToolStripMenuItem_Click);
            // 
            // researchToolStripMenuItem
            // 
            this.researchToolStripMenuItem.Name = "researchToolStripMenuItem";
            this.researchToolStripMenuItem.Size = new System.Drawing.Size(66, 20);
            this.researchToolStripMenuItem.Text = "Research";
            this.researchToolStripMenuItem.Click += new System.EventHandler(this.researchToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem1,
            this.instructionsToolStripMenuItem});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.aboutToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.aboutToolStripMenuItem1.Text = "About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // instructionsToolStripMenuItem
            // 
            this.instructionsToolStripMenuItem.Name = "instructionsToolStripMenuItem";
            this.instructionsToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.instructionsToolStripMenuItem.Text = "Instructions";
            this.instructionsToolStripMenuItem.Click += new System.EventHandler(this.instructionsToolStripMenuItem_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(743, 771);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 16);
            this.label5.TabIndex = 46;
            this.label5.Text = "Reich Items";
            // 
            // reich3Pb
            // 
            this.reich3Pb.Location = new System.Drawing.Point(905, 769);
            this.reich3Pb.Name = "reich3Pb";
            this.reich3Pb.Size = new System.Drawing.Size(20, 20);
            this.reich3Pb.TabIndex = 50;
            this.reich3Pb.TabStop = false;
            this.reich3Pb.Click += new System.EventHandler(this.reichPb_Click);
            // 
            // reich2Pb
            // 
            this.reich2Pb.Location = new System.Drawing.Point(879, 769);
            this.reich2Pb.Name = "reich2Pb";
            this.reich2Pb.Size = new System.Drawing.Size(20, 20);
            this.reich2Pb.TabIndex = 49;
            this.reich2Pb.TabStop = false;
            this.reich2Pb.Click += new System.EventHandler(this.reichPb_Click);
            // 
            // reich1Pb
            // 
            this.reich1Pb.Location = new System.Drawing.Point(853, 769);
            this.reich1Pb.Name = "reich1Pb";
            this.reich1Pb.Size = new System.Drawing.Size(20, 20);
            this.reich1Pb.TabIndex = 48;
            this.reich1Pb.TabStop = false;
            this.reich1Pb.Click += new System.EventHandler(this.reichPb_Click);
            // 
            // reich0Pb
            // 
            this.reich0Pb.Location = new System.Drawing.Point(827, 769);
            this.reich0Pb.Name = "reich0Pb";
            this.reich0Pb.Size = new System.Drawing.Size(20, 20);
            this.reich0Pb.TabIndex = 47;
            this.reich0Pb.TabStop = false;
            this.reich0Pb.Click += new System.EventHandler(this.reichPb_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // mapDrawControl1
            // 
            this.mapDrawControl1.Location = new System.Drawing.Point(25, 37);
            this.mapDrawControl1.Name = "mapDrawControl1";
            this.mapDrawControl1.Size = new System.Drawing.Size(1490, 720);
            this.mapDrawControl1.TabIndex = 51;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(1534, 822);
            this.Controls.Add(this.mapDrawControl1);
            this.Controls.Add(this.reich3Pb);
            this.Controls.Add(this.reich2Pb);
            this.Controls.Add(this.reich1Pb);
            this.Controls.Add(this.reich0Pb);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.influenceLbl);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.monsterPanel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.advPanel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.intPanel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.basPanel);
            this.Controls.Add(this.endTurnButton);
            this.Controls.Add(this.titleLbl);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Crisis of the Luftwaffe";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reich3Pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reich2Pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reich1Pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reich0Pb)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label titleLbl;
        private System.Windows.Forms.Button endTurnButton;
        private System.Windows.Forms.Panel basPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel intPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel advPanel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel monsterPanel;
        private System.Windows.Forms.Label influenceLbl;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem reichToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem researchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox reich0Pb;
        private System.Windows.Forms.PictureBox reich1Pb;
        private System.Windows.Forms.PictureBox reich3Pb;
        private System.Windows.Forms.PictureBox reich2Pb;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem newGameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadGameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveGameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem CommandToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showRangesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showFrontsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem instructionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem situationMapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem currentTurnGroundSituationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem airToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prevTurnAirCombatResultsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem currentAirSituationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prevTurnIndustrialResultsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem purchaseReichItemsToolStripMenuItem;
        private MapDrawControl mapDrawControl1;
        private System.Windows.Forms.ToolStripMenuItem scoreBoardMenuItem;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripMenuItem showAaToolStripMenuItem;
    }
}
