namespace ObveTix
{
    partial class frmSettings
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
            this.lbVideoDeviecs = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbResolution = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.bOk = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.bAdvanced = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbVideoDeviecs
            // 
            this.lbVideoDeviecs.FormattingEnabled = true;
            this.lbVideoDeviecs.Location = new System.Drawing.Point(34, 35);
            this.lbVideoDeviecs.Name = "lbVideoDeviecs";
            this.lbVideoDeviecs.Size = new System.Drawing.Size(326, 121);
            this.lbVideoDeviecs.TabIndex = 0;
            this.lbVideoDeviecs.SelectedIndexChanged += new System.EventHandler(this.lbVideoDeviecs_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(34, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Video Devices:";
            // 
            // lbResolution
            // 
            this.lbResolution.Enabled = false;
            this.lbResolution.FormattingEnabled = true;
            this.lbResolution.Location = new System.Drawing.Point(33, 193);
            this.lbResolution.Name = "lbResolution";
            this.lbResolution.Size = new System.Drawing.Size(326, 121);
            this.lbResolution.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(34, 177);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Resolution:";
            // 
            // bOk
            // 
            this.bOk.Enabled = false;
            this.bOk.Location = new System.Drawing.Point(317, 337);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 23);
            this.bOk.TabIndex = 4;
            this.bOk.Text = "OK";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(236, 337);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 5;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bAdvanced
            // 
            this.bAdvanced.Location = new System.Drawing.Point(34, 337);
            this.bAdvanced.Name = "bAdvanced";
            this.bAdvanced.Size = new System.Drawing.Size(79, 23);
            this.bAdvanced.TabIndex = 6;
            this.bAdvanced.Text = "Advanced >>";
            this.bAdvanced.UseVisualStyleBackColor = true;
            this.bAdvanced.Click += new System.EventHandler(this.bAdvanced_Click);
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 372);
            this.Controls.Add(this.bAdvanced);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbResolution);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbVideoDeviecs);
            this.Name = "frmSettings";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox lbVideoDeviecs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lbResolution;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bAdvanced;
    }
}
