namespace Obdalin.Database.Migration
{
    partial class MigrationForm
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MigrationForm));
            buttonPrev = new System.Windows.Forms.Button();
            buttonNext = new System.Windows.Forms.Button();
            buttonFinish = new System.Windows.Forms.Button();
            comboLanguage = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            // 
            // buttonPrev
            // 
            buttonPrev.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            buttonPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonPrev.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            buttonPrev.Location = new System.Drawing.Point(548, 374);
            buttonPrev.Margin = new System.Windows.Forms.Padding(2);
            buttonPrev.Name = "buttonPrev";
            buttonPrev.Size = new System.Drawing.Size(85, 28);
            buttonPrev.TabIndex = 1;
            buttonPrev.Text = "Prev";
            buttonPrev.UseVisualStyleBackColor = true;
            buttonPrev.Click += btnPrevious_Click;
            // 
            // buttonNext
            // 
            buttonNext.BackColor = System.Drawing.Color.FromArgb(6, 80, 208);
            buttonNext.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            buttonNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonNext.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            buttonNext.ForeColor = System.Drawing.Color.White;
            buttonNext.Location = new System.Drawing.Point(637, 374);
            buttonNext.Margin = new System.Windows.Forms.Padding(2);
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new System.Drawing.Size(85, 28);
            buttonNext.TabIndex = 2;
            buttonNext.Text = "Next";
            buttonNext.UseVisualStyleBackColor = false;
            buttonNext.Click += btnNext_Click;
            // 
            // buttonFinish
            // 
            buttonFinish.BackColor = System.Drawing.Color.FromArgb(6, 80, 208);
            buttonFinish.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            buttonFinish.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonFinish.Font = new System.Drawing.Font("Apax", 9.749998F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            buttonFinish.ForeColor = System.Drawing.Color.White;
            buttonFinish.Location = new System.Drawing.Point(8, 371);
            buttonFinish.Margin = new System.Windows.Forms.Padding(2);
            buttonFinish.Name = "buttonFinish";
            buttonFinish.Size = new System.Drawing.Size(85, 28);
            buttonFinish.TabIndex = 3;
            buttonFinish.Text = "Finish";
            buttonFinish.UseVisualStyleBackColor = false;
            buttonFinish.Visible = false;
            buttonFinish.Click += btnFinish_Click;
            // 
            // comboLanguage
            // 
            comboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboLanguage.Location = new System.Drawing.Point(8, 374);
            comboLanguage.Name = "comboLanguage";
            comboLanguage.Size = new System.Drawing.Size(85, 21);
            comboLanguage.TabIndex = 4;
            comboLanguage.TabStop = false;
            comboLanguage.SelectedIndexChanged += comboLanguage_SelectedIndexChanged;
            // 
            // MigrationForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(725, 416);
            Controls.Add(comboLanguage);
            Controls.Add(buttonFinish);
            Controls.Add(buttonNext);
            Controls.Add(buttonPrev);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(2);
            MaximizeBox = false;
            Name = "MigrationForm";
            Text = "Obdalin Classic DBF to SQL Migration Tool";
            Load += MigrationForm_Load;
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button buttonPrev;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonFinish;
        private System.Windows.Forms.ComboBox comboLanguage;
    }
}
