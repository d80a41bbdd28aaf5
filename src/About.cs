/*
 * Shows the application's product name and version in a fixed-size dialog whose OK button, also
 * triggered by Enter, returns DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace Dropresize {
	public class About : System.Windows.Forms.Form {
		
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Button butOK;
		
		public About() {
			InitializeComponent();
			// Must follow InitializeComponent, which creates the label.
			this.lblProduct.Text = Application.ProductName + " " + Application.ProductVersion;
		}
		
		#region Windows Form Designer generated code
		
		private void InitializeComponent() {
			this.lblProduct = new System.Windows.Forms.Label();
			this.butOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.Location = new System.Drawing.Point(12, 20);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(260, 23);
			this.lblProduct.TabIndex = 0;
			this.lblProduct.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// butOK
			// 
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOK.Location = new System.Drawing.Point(105, 60);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 23);
			this.butOK.TabIndex = 1;
			this.butOK.Text = "OK";
			this.butOK.UseVisualStyleBackColor = true;
			// 
			// About
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 95);
			this.Controls.Add(this.lblProduct);
			this.Controls.Add(this.butOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
		
		#endregion
		
	}
}
