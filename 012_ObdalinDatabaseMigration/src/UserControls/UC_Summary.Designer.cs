using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Obdalin.Database.Migration.UserControls {
	partial class UC_Summary {
		private IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.lblInformation = new Label();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.lblInformation, 0, 0);
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new Size(700, 360);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// lblInformation
			// 
			this.lblInformation.AutoSize = true;
			this.lblInformation.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblInformation.Location = new Point(10, 10);
			this.lblInformation.Margin = new Padding(10);
			this.lblInformation.Name = "lblInformation";
			this.lblInformation.Size = new Size(42, 17);
			this.lblInformation.TabIndex = 0;
			this.lblInformation.Text = "label1";
			// 
			// UC_Summary
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "UC_Summary";
			this.Size = new Size(700, 360);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		private TableLayoutPanel tableLayoutPanel1;
		private Label lblInformation;
	}
}
