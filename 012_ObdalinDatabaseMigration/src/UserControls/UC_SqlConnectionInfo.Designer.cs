namespace Obdalin.Database.Migration.UserControls
{
    partial class UC_SqlConnectionInfo
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.Panel = new System.Windows.Forms.TableLayoutPanel();
            this.ButtonSearchServer = new System.Windows.Forms.Button();
            this.TextBoxServer = new System.Windows.Forms.TextBox();
            this.TextBoxPassword = new System.Windows.Forms.TextBox();
            this.TextBoxUser = new System.Windows.Forms.TextBox();
            this.ComboBoxAuthType = new System.Windows.Forms.ComboBox();
            this.LabelPassword = new System.Windows.Forms.Label();
            this.LabelUser = new System.Windows.Forms.Label();
            this.LabelAuthType = new System.Windows.Forms.Label();
            this.LabelServer = new System.Windows.Forms.Label();
            this.LblInformation = new System.Windows.Forms.Label();
            this.BtnTestSql = new System.Windows.Forms.Button();
            this.Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel
            // 
            this.Panel.BackColor = System.Drawing.Color.White;
            this.Panel.ColumnCount = 3;
            this.Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 215F));
            this.Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 117F));
            this.Panel.Controls.Add(this.ButtonSearchServer, 2, 1);
            this.Panel.Controls.Add(this.TextBoxServer, 1, 1);
            this.Panel.Controls.Add(this.TextBoxPassword, 1, 4);
            this.Panel.Controls.Add(this.TextBoxUser, 1, 3);
            this.Panel.Controls.Add(this.ComboBoxAuthType, 1, 2);
            this.Panel.Controls.Add(this.LabelPassword, 0, 4);
            this.Panel.Controls.Add(this.LabelUser, 0, 3);
            this.Panel.Controls.Add(this.LabelAuthType, 0, 2);
            this.Panel.Controls.Add(this.LabelServer, 0, 1);
            this.Panel.Controls.Add(this.LblInformation, 0, 0);
            this.Panel.Controls.Add(this.BtnTestSql, 2, 2);
            this.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel.Location = new System.Drawing.Point(0, 0);
            this.Panel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Panel.Name = "Panel";
            this.Panel.RowCount = 5;
            this.Panel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.Panel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.Panel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.Panel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.Panel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.Panel.Size = new System.Drawing.Size(817, 415);
            this.Panel.TabIndex = 0;
            // 
            // ButtonSearchServer
            // 
            this.ButtonSearchServer.BackColor = System.Drawing.Color.White;
            this.ButtonSearchServer.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.ButtonSearchServer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonSearchServer.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ButtonSearchServer.Location = new System.Drawing.Point(712, 209);
            this.ButtonSearchServer.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
            this.ButtonSearchServer.Name = "ButtonSearchServer";
            this.ButtonSearchServer.Size = new System.Drawing.Size(31, 22);
            this.ButtonSearchServer.TabIndex = 12;
            this.ButtonSearchServer.TabStop = false;
            this.ButtonSearchServer.Text = "...";
            this.ButtonSearchServer.UseVisualStyleBackColor = false;
            this.ButtonSearchServer.Click += new System.EventHandler(this.ButtonSearchServer_Click);
            // 
            // TextBoxServer
            // 
            this.TextBoxServer.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.TextBoxServer.Location = new System.Drawing.Point(227, 209);
            this.TextBoxServer.Margin = new System.Windows.Forms.Padding(12, 9, 12, 12);
            this.TextBoxServer.Name = "TextBoxServer";
            this.TextBoxServer.Size = new System.Drawing.Size(443, 25);
            this.TextBoxServer.TabIndex = 11;
            this.TextBoxServer.Leave += new System.EventHandler(this.TextBoxServer_Leave);
            // 
            // TextBoxPassword
            // 
            this.TextBoxPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TextBoxPassword.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.TextBoxPassword.Location = new System.Drawing.Point(227, 329);
            this.TextBoxPassword.Margin = new System.Windows.Forms.Padding(12, 9, 12, 3);
            this.TextBoxPassword.Name = "TextBoxPassword";
            this.TextBoxPassword.PasswordChar = '*';
            this.TextBoxPassword.Size = new System.Drawing.Size(461, 25);
            this.TextBoxPassword.TabIndex = 7;
            this.TextBoxPassword.Leave += new System.EventHandler(this.TextBoxPassword_Leave);
            // 
            // TextBoxUser
            // 
            this.TextBoxUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TextBoxUser.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.TextBoxUser.Location = new System.Drawing.Point(227, 289);
            this.TextBoxUser.Margin = new System.Windows.Forms.Padding(12, 9, 12, 12);
            this.TextBoxUser.Name = "TextBoxUser";
            this.TextBoxUser.Size = new System.Drawing.Size(461, 25);
            this.TextBoxUser.TabIndex = 5;
            this.TextBoxUser.Leave += new System.EventHandler(this.TextBoxUser_Leave);
            // 
            // ComboBoxAuthType
            // 
            this.ComboBoxAuthType.BackColor = System.Drawing.Color.White;
            this.ComboBoxAuthType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ComboBoxAuthType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxAuthType.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ComboBoxAuthType.FormattingEnabled = true;
            this.ComboBoxAuthType.Items.AddRange(new object[] {
            "Windows Authentication",
            "SQL Server Authentication"});
            this.ComboBoxAuthType.Location = new System.Drawing.Point(227, 249);
            this.ComboBoxAuthType.Margin = new System.Windows.Forms.Padding(12, 9, 12, 3);
            this.ComboBoxAuthType.Name = "ComboBoxAuthType";
            this.ComboBoxAuthType.Size = new System.Drawing.Size(461, 25);
            this.ComboBoxAuthType.TabIndex = 8;
            this.ComboBoxAuthType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAuthType_SelectedIndexChanged);
            // 
            // LabelPassword
            // 
            this.LabelPassword.AutoSize = true;
            this.LabelPassword.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.LabelPassword.Location = new System.Drawing.Point(12, 332);
            this.LabelPassword.Margin = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.LabelPassword.Name = "LabelPassword";
            this.LabelPassword.Size = new System.Drawing.Size(67, 17);
            this.LabelPassword.TabIndex = 6;
            this.LabelPassword.Text = "Password";
            // 
            // LabelUser
            // 
            this.LabelUser.AutoSize = true;
            this.LabelUser.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.LabelUser.Location = new System.Drawing.Point(12, 292);
            this.LabelUser.Margin = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.LabelUser.Name = "LabelUser";
            this.LabelUser.Size = new System.Drawing.Size(36, 16);
            this.LabelUser.TabIndex = 4;
            this.LabelUser.Text = "User";
            // 
            // LabelAuthType
            // 
            this.LabelAuthType.AutoSize = true;
            this.LabelAuthType.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.LabelAuthType.Location = new System.Drawing.Point(12, 252);
            this.LabelAuthType.Margin = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.LabelAuthType.Name = "LabelAuthType";
            this.LabelAuthType.Size = new System.Drawing.Size(100, 16);
            this.LabelAuthType.TabIndex = 2;
            this.LabelAuthType.Text = "Authentication";
            // 
            // LabelServer
            // 
            this.LabelServer.AutoSize = true;
            this.LabelServer.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.LabelServer.Location = new System.Drawing.Point(12, 212);
            this.LabelServer.Margin = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.LabelServer.Name = "LabelServer";
            this.LabelServer.Size = new System.Drawing.Size(85, 16);
            this.LabelServer.TabIndex = 0;
            this.LabelServer.Text = "Server name";
            // 
            // LblInformation
            // 
            this.LblInformation.AutoSize = true;
            this.Panel.SetColumnSpan(this.LblInformation, 3);
            this.LblInformation.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.LblInformation.Location = new System.Drawing.Point(12, 12);
            this.LblInformation.Margin = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.LblInformation.Name = "LblInformation";
            this.LblInformation.Size = new System.Drawing.Size(42, 17);
            this.LblInformation.TabIndex = 13;
            this.LblInformation.Text = "label1";
            // BtnTestSql
            //
            this.BtnTestSql.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.BtnTestSql.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnTestSql.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.BtnTestSql.Location = new System.Drawing.Point(712, 249);
            this.BtnTestSql.Margin = new System.Windows.Forms.Padding(12, 9, 12, 3);
            this.BtnTestSql.Name = "BtnTestSql";
            this.BtnTestSql.Size = new System.Drawing.Size(93, 28);
            this.BtnTestSql.TabIndex = 14;
            this.BtnTestSql.Text = "Tester";
            this.BtnTestSql.UseVisualStyleBackColor = true;
            this.BtnTestSql.Click += new System.EventHandler(BtnTestSql_Click);
            // 
            // UC_SqlConnectionInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Panel);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "UC_SqlConnectionInfo";
            this.Size = new System.Drawing.Size(817, 415);
            this.Panel.ResumeLayout(false);
            this.Panel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel Panel;
        private System.Windows.Forms.Label LabelPassword;
        private System.Windows.Forms.TextBox TextBoxUser;
        private System.Windows.Forms.Label LabelUser;
        private System.Windows.Forms.Label LabelAuthType;
        private System.Windows.Forms.Label LabelServer;
        private System.Windows.Forms.ComboBox ComboBoxAuthType;
        private System.Windows.Forms.TextBox TextBoxPassword;
        private System.Windows.Forms.Button ButtonSearchServer;
        private System.Windows.Forms.TextBox TextBoxServer;
        private System.Windows.Forms.Label LblInformation;
        private System.Windows.Forms.Button BtnTestSql;
    }
}
