namespace Obdalin.Database.Migration.UserControls
{
    partial class UC_MigrationStart
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblEnd = new System.Windows.Forms.Label();
            this.btnBrowseORG = new System.Windows.Forms.Button();
            this.textORGFile = new System.Windows.Forms.TextBox();
            this.lblORGPath = new System.Windows.Forms.Label();
            this.btnBrowseDBF = new System.Windows.Forms.Button();
            this.textBoxUserFile = new System.Windows.Forms.TextBox();
            this.lblDBFPath = new System.Windows.Forms.Label();
            this.textBoxLicense = new System.Windows.Forms.TextBox();
            this.lblIntroduction = new System.Windows.Forms.Label();
            this.lblLicense = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(0, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(100, 23);
            this.lblInfo.TabIndex = 21;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 348F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.Controls.Add(this.lblEnd, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnBrowseORG, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.textORGFile, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblORGPath, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnBrowseDBF, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxUserFile, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblDBFPath, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLicense, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblIntroduction, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblLicense, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(700, 360);
            this.tableLayoutPanel1.TabIndex = 22;
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblEnd, 3);
            this.lblEnd.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEnd.Location = new System.Drawing.Point(10, 280);
            this.lblEnd.Margin = new System.Windows.Forms.Padding(10);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(298, 51);
            this.lblEnd.TabIndex = 41;
            this.lblEnd.Text = "Si vous souhaitez continuer afin de convertir\r\ncertains dossier ou votre liste de dossier/users,\r\ncliquez SUIVANT.";
            // 
            // btnBrowseORG
            // 
            this.btnBrowseORG.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseORG.Location = new System.Drawing.Point(660, 238);
            this.btnBrowseORG.Margin = new System.Windows.Forms.Padding(10, 8, 10, 8);
            this.btnBrowseORG.Name = "btnBrowseORG";
            this.btnBrowseORG.Size = new System.Drawing.Size(27, 24);
            this.btnBrowseORG.TabIndex = 40;
            this.btnBrowseORG.Text = "...";
            this.btnBrowseORG.UseVisualStyleBackColor = true;
            this.btnBrowseORG.Click += new System.EventHandler(this.btnBrowseORG_Click);
            // 
            // textORGFile
            // 
            this.textORGFile.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textORGFile.Location = new System.Drawing.Point(312, 238);
            this.textORGFile.Margin = new System.Windows.Forms.Padding(10, 8, 10, 10);
            this.textORGFile.Name = "textORGFile";
            this.textORGFile.Size = new System.Drawing.Size(328, 25);
            this.textORGFile.TabIndex = 39;
            this.textORGFile.Leave += new System.EventHandler(this.textORGFile_Leave);
            // 
            // lblORGPath
            // 
            this.lblORGPath.AutoSize = true;
            this.lblORGPath.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblORGPath.Location = new System.Drawing.Point(10, 240);
            this.lblORGPath.Margin = new System.Windows.Forms.Padding(10);
            this.lblORGPath.Name = "lblORGPath";
            this.lblORGPath.Size = new System.Drawing.Size(104, 17);
            this.lblORGPath.TabIndex = 38;
            this.lblORGPath.Text = "Path users DBF:";
            // 
            // btnBrowseDBF
            // 
            this.btnBrowseDBF.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseDBF.Location = new System.Drawing.Point(660, 198);
            this.btnBrowseDBF.Margin = new System.Windows.Forms.Padding(10, 8, 10, 8);
            this.btnBrowseDBF.Name = "btnBrowseDBF";
            this.btnBrowseDBF.Size = new System.Drawing.Size(27, 24);
            this.btnBrowseDBF.TabIndex = 37;
            this.btnBrowseDBF.Text = "...";
            this.btnBrowseDBF.UseVisualStyleBackColor = true;
            this.btnBrowseDBF.Click += new System.EventHandler(this.btnBrowseDBF_Click_2);
            // 
            // textBoxUserFile
            // 
            this.textBoxUserFile.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxUserFile.Location = new System.Drawing.Point(312, 198);
            this.textBoxUserFile.Margin = new System.Windows.Forms.Padding(10, 8, 10, 10);
            this.textBoxUserFile.Name = "textBoxUserFile";
            this.textBoxUserFile.Size = new System.Drawing.Size(328, 25);
            this.textBoxUserFile.TabIndex = 36;
            this.textBoxUserFile.Leave += new System.EventHandler(this.textBoxUserFile_Leave);
            // 
            // lblDBFPath
            // 
            this.lblDBFPath.AutoSize = true;
            this.lblDBFPath.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDBFPath.Location = new System.Drawing.Point(10, 200);
            this.lblDBFPath.Margin = new System.Windows.Forms.Padding(10);
            this.lblDBFPath.Name = "lblDBFPath";
            this.lblDBFPath.Size = new System.Drawing.Size(104, 17);
            this.lblDBFPath.TabIndex = 35;
            this.lblDBFPath.Text = "Path users DBF:";
            // 
            // textBoxLicense
            // 
            this.textBoxLicense.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxLicense.Location = new System.Drawing.Point(312, 158);
            this.textBoxLicense.Margin = new System.Windows.Forms.Padding(10, 8, 10, 10);
            this.textBoxLicense.Name = "textBoxLicense";
            this.textBoxLicense.Size = new System.Drawing.Size(328, 25);
            this.textBoxLicense.TabIndex = 34;
            this.textBoxLicense.Leave += new System.EventHandler(this.textBoxLicense_Leave);
            // 
            // lblIntroduction
            // 
            this.lblIntroduction.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblIntroduction, 3);
            this.lblIntroduction.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIntroduction.Location = new System.Drawing.Point(10, 10);
            this.lblIntroduction.Margin = new System.Windows.Forms.Padding(10);
            this.lblIntroduction.Name = "lblIntroduction";
            this.lblIntroduction.Size = new System.Drawing.Size(120, 17);
            this.lblIntroduction.TabIndex = 32;
            this.lblIntroduction.Text = "Lable Introduction";
            // 
            // lblLicense
            // 
            this.lblLicense.AutoSize = true;
            this.lblLicense.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLicense.Location = new System.Drawing.Point(10, 160);
            this.lblLicense.Margin = new System.Windows.Forms.Padding(10);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(181, 17);
            this.lblLicense.TabIndex = 33;
            this.lblLicense.Text = "Vos informations de license:";
            // 
            // UC_MigrationStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lblInfo);
            this.Name = "UC_MigrationStart";
            this.Size = new System.Drawing.Size(700, 360);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblIntroduction;
        private System.Windows.Forms.Label lblLicense;
        private System.Windows.Forms.TextBox textBoxLicense;
        private System.Windows.Forms.Label lblDBFPath;
        private System.Windows.Forms.TextBox textBoxUserFile;
        private System.Windows.Forms.Button btnBrowseDBF;
        private System.Windows.Forms.Label lblORGPath;
        private System.Windows.Forms.TextBox textORGFile;
        private System.Windows.Forms.Button btnBrowseORG;
        private System.Windows.Forms.Label lblEnd;
    }
}
