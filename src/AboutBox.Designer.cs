namespace BigPrint
{
    partial class AboutBox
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
            this.label1 = new System.Windows.Forms.Label();
            this.AboutOk = new System.Windows.Forms.Button();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.Label4 = new System.Windows.Forms.Label();
            this.LicenseeName = new System.Windows.Forms.Label();
            this.LicenseeEmail = new System.Windows.Forms.Label();
            this.LicenseeAddress = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "Bigprint";
            // 
            // AboutOk
            // 
            this.AboutOk.Location = new System.Drawing.Point(197, 145);
            this.AboutOk.Name = "AboutOk";
            this.AboutOk.Size = new System.Drawing.Size(79, 24);
            this.AboutOk.TabIndex = 1;
            this.AboutOk.Text = "OK";
            this.AboutOk.UseVisualStyleBackColor = true;
            this.AboutOk.Click += new System.EventHandler(this.AboutOk_Click);
            // 
            // VersionLabel
            // 
            this.VersionLabel.AutoSize = true;
            this.VersionLabel.Location = new System.Drawing.Point(60, 34);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(31, 13);
            this.VersionLabel.TabIndex = 2;
            this.VersionLabel.Text = "X.XX";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 130);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(164, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Copyright 2014  Jordan Fielding";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(12, 146);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(105, 13);
            this.linkLabel1.TabIndex = 4;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "http://shopsite.example";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.Location = new System.Drawing.Point(12, 56);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(65, 13);
            this.Label4.TabIndex = 5;
            this.Label4.Text = "Licensed to:";
            // 
            // LicenseeName
            // 
            this.LicenseeName.AutoSize = true;
            this.LicenseeName.Location = new System.Drawing.Point(12, 78);
            this.LicenseeName.Name = "LicenseeName";
            this.LicenseeName.Size = new System.Drawing.Size(12, 13);
            this.LicenseeName.TabIndex = 6;
            this.LicenseeName.Text = "x";
            // 
            // LicenseeEmail
            // 
            this.LicenseeEmail.AutoSize = true;
            this.LicenseeEmail.Location = new System.Drawing.Point(12, 92);
            this.LicenseeEmail.Name = "LicenseeEmail";
            this.LicenseeEmail.Size = new System.Drawing.Size(12, 13);
            this.LicenseeEmail.TabIndex = 6;
            this.LicenseeEmail.Text = "x";
            // 
            // LicenseeAddress
            // 
            this.LicenseeAddress.AutoSize = true;
            this.LicenseeAddress.Location = new System.Drawing.Point(12, 106);
            this.LicenseeAddress.Name = "LicenseeAddress";
            this.LicenseeAddress.Size = new System.Drawing.Size(12, 13);
            this.LicenseeAddress.TabIndex = 6;
            this.LicenseeAddress.Text = "x";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Version";
            // 
            // AboutBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 181);
            this.Controls.Add(this.LicenseeAddress);
            this.Controls.Add(this.LicenseeEmail);
            this.Controls.Add(this.LicenseeName);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.AboutOk);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AboutBox";
            this.Text = "About BigPrint";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button AboutOk;
        private System.Windows.Forms.Label VersionLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label Label4;
        private System.Windows.Forms.Label LicenseeName;
        private System.Windows.Forms.Label LicenseeEmail;
        private System.Windows.Forms.Label LicenseeAddress;
        private System.Windows.Forms.Label label2;

    }
}
