/*
 * About dialog with a fixed product label and a version line filled in after layout; its one OK
 * button is both accept and cancel button, so Enter and Escape each close it.
 */
using System;
using System.Windows.Forms;

namespace HtmlNavigator
{
	/// <summary>
	/// About dialog: program name, version and edition.
	/// </summary>
	public class WinFormDialogAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelProduct;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Button buttonOK;

		public WinFormDialogAbout()
		{
			this.InitializeComponent();

			// Needs InitializeComponent first, since the label only exists after it; the text
			// reads "Version <Version>, <Edition> Edition".
			this.labelVersion.Text = "Version " + ElementOptions.Version + ", " + ElementOptions.Edition.ToString() + " Edition";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelProduct = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelProduct
			// 
			this.labelProduct.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.labelProduct.Location = new System.Drawing.Point(8, 8);
			this.labelProduct.Name = "labelProduct";
			this.labelProduct.Size = new System.Drawing.Size(264, 24);
			this.labelProduct.TabIndex = 0;
			this.labelProduct.Text = "HtmlNavigator";
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(8, 36);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(264, 16);
			this.labelVersion.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(197, 64);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			// 
			// WinFormDialogAbout
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(280, 96);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelProduct);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WinFormDialogAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About HtmlNavigator";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
