namespace CLFDIP
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mapPictureBox = new System.Windows.Forms.PictureBox();
            this.paramLabel = new System.Windows.Forms.Label();
            this.paramTextBox = new System.Windows.Forms.TextBox();
            this.tfSizeLabel = new System.Windows.Forms.Label();
            this.tfSizeUpDown = new System.Windows.Forms.NumericUpDown();
            this.generateButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.mapPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tfSizeUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // mapPictureBox
            // 
            this.mapPictureBox.BackColor = System.Drawing.Color.White;
            this.mapPictureBox.Location = new System.Drawing.Point(12, 12);
            this.mapPictureBox.Name = "mapPictureBox";
            this.mapPictureBox.Size = new System.Drawing.Size(1200, 800);
            this.mapPictureBox.TabIndex = 0;
            this.mapPictureBox.TabStop = false;
            this.mapPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.mapPictureBox_Paint);
            this.mapPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mapPictureBox_MouseClick);
            this.mapPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mapPictureBox_MouseMove);
            // 
            // paramLabel
            // 
            this.paramLabel.AutoSize = true;
            this.paramLabel.Location = new System.Drawing.Point(1224, 12);
            this.paramLabel.Name = "paramLabel";
            this.paramLabel.Size = new System.Drawing.Size(140, 13);
            this.paramLabel.TabIndex = 1;
            this.paramLabel.Text = "Parameters (name = value):";
            // 
            // paramTextBox
            // 
            this.paramTextBox.Location = new System.Drawing.Point(1224, 32);
            this.paramTextBox.Multiline = true;
            this.paramTextBox.Name = "paramTextBox";
            this.paramTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.paramTextBox.Size = new System.Drawing.Size(300, 640);
            this.paramTextBox.TabIndex = 2;
            this.paramTextBox.WordWrap = false;
            // 
            // tfSizeLabel
            // 
            this.tfSizeLabel.AutoSize = true;
            this.tfSizeLabel.Location = new System.Drawing.Point(1224, 686);
            this.tfSizeLabel.Name = "tfSizeLabel";
            this.tfSizeLabel.Size = new System.Drawing.Size(200, 13);
            this.tfSizeLabel.TabIndex = 3;
            this.tfSizeLabel.Text = "TF size (left click opens a TF, right click a PF):";
            // 
            // tfSizeUpDown
            // 
            this.tfSizeUpDown.Location = new System.Drawing.Point(1224, 706);
            this.tfSizeUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.tfSizeUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tfSizeUpDown.Name = "tfSizeUpDown";
            this.tfSizeUpDown.Size = new System.Drawing.Size(300, 20);
            this.tfSizeUpDown.TabIndex = 4;
            this.tfSizeUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // generateButton
            // 
            this.generateButton.Location = new System.Drawing.Point(1224, 740);
            this.generateButton.Name = "generateButton";
            this.generateButton.Size = new System.Drawing.Size(300, 30);
            this.generateButton.TabIndex = 5;
            this.generateButton.Text = "Generate";
            this.generateButton.UseVisualStyleBackColor = true;
            this.generateButton.Click += new System.EventHandler(this.generateButton_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 824);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(1512, 36);
            this.statusLabel.TabIndex = 6;
            this.statusLabel.Text = "Press Generate to make a map.";
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1536, 870);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.generateButton);
            this.Controls.Add(this.tfSizeUpDown);
            this.Controls.Add(this.tfSizeLabel);
            this.Controls.Add(this.paramTextBox);
            this.Controls.Add(this.paramLabel);
            this.Controls.Add(this.mapPictureBox);
            this.Name = "Form1";
            this.Text = "CLFDIP";
            ((System.ComponentModel.ISupportInitialize)(this.mapPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tfSizeUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.PictureBox mapPictureBox;
        private System.Windows.Forms.Label paramLabel;
        internal System.Windows.Forms.TextBox paramTextBox;
        private System.Windows.Forms.Label tfSizeLabel;
        internal System.Windows.Forms.NumericUpDown tfSizeUpDown;
        internal System.Windows.Forms.Button generateButton;
        internal System.Windows.Forms.Label statusLabel;
    }
}
