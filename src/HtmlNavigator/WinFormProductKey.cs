/*
 * Modal dialog with one text box for a product key. ShowDialogDirect creates it, shows it, copies
 * the text out only when the result is OK, and disposes it. The text is passed on as typed, with
 * no check against the XXXX-XXXX-XXXX layout in the label.
 */
using System;
using System.Windows.Forms;

namespace HtmlNavigator
{
	/// <summary>
	/// Modal dialog in which the user types the product key.
	/// </summary>
	public class WinFormProductKey : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelProductKey;
		private System.Windows.Forms.TextBox textBoxProductKey;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public WinFormProductKey()
		{
			this.InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelProductKey = new System.Windows.Forms.Label();
			this.textBoxProductKey = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelProductKey
			// 
			this.labelProductKey.Location = new System.Drawing.Point(8, 8);
			this.labelProductKey.Name = "labelProductKey";
			this.labelProductKey.Size = new System.Drawing.Size(280, 16);
			this.labelProductKey.TabIndex = 0;
			this.labelProductKey.Text = "Product Key (XXXX-XXXX-XXXX):";
			// 
			// textBoxProductKey
			// 
			this.textBoxProductKey.Location = new System.Drawing.Point(8, 28);
			this.textBoxProductKey.Name = "textBoxProductKey";
			this.textBoxProductKey.Size = new System.Drawing.Size(280, 20);
			this.textBoxProductKey.TabIndex = 1;
			this.textBoxProductKey.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(132, 60);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(213, 60);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// WinFormProductKey
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(296, 92);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxProductKey);
			this.Controls.Add(this.labelProductKey);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WinFormProductKey";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "HtmlNavigator Product Key";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// OK gives the typed key; Cancel or closing the dialog gives "".
		/// </summary>
		public static void ShowDialogDirect(out string productKey)
		{
			WinFormProductKey winFormProductKey = new WinFormProductKey();
			// Set before the dialog opens so the out value is assigned on every path, Cancel
			// included.
			productKey = "";
			if (winFormProductKey.ShowDialog() == DialogResult.OK)
			{
				productKey = winFormProductKey.textBoxProductKey.Text;
			}
			winFormProductKey.Dispose();
		}
	}
}
