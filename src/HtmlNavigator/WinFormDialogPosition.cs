/*
 * Modal dialog that asks whether a dragged page goes Before, Into or After the target page. The
 * three choice buttons share one click handler that stores the choice in a field and closes the
 * dialog with OK. ShowDialogDirect creates the dialog, shows it, reads that field, disposes the
 * dialog and returns the choice.
 */
using System;
using System.Windows.Forms;

namespace HtmlNavigator
{
	/// <summary>
	/// Asks where a dragged page goes relative to the page it was dropped on.
	/// </summary>
	public class WinFormDialogPosition : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelPosition;
		private System.Windows.Forms.Button buttonBefore;
		private System.Windows.Forms.Button buttonInto;
		private System.Windows.Forms.Button buttonAfter;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// Stays None unless a choice button is clicked, and that None is what Cancel and closing
		/// the window return.
		/// </summary>
		private Position position = Position.None;

		public WinFormDialogPosition()
		{
			this.InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelPosition = new System.Windows.Forms.Label();
			this.buttonBefore = new System.Windows.Forms.Button();
			this.buttonInto = new System.Windows.Forms.Button();
			this.buttonAfter = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelPosition
			// 
			this.labelPosition.Location = new System.Drawing.Point(8, 8);
			this.labelPosition.Name = "labelPosition";
			this.labelPosition.Size = new System.Drawing.Size(320, 16);
			this.labelPosition.TabIndex = 0;
			this.labelPosition.Text = "Move the page before, into or after the target page?";
			// 
			// buttonBefore
			// 
			this.buttonBefore.Location = new System.Drawing.Point(8, 36);
			this.buttonBefore.Name = "buttonBefore";
			this.buttonBefore.TabIndex = 1;
			this.buttonBefore.Text = "Before";
			this.buttonBefore.Click += new System.EventHandler(this.buttonPosition_Click);
			// 
			// buttonInto
			// 
			this.buttonInto.Location = new System.Drawing.Point(89, 36);
			this.buttonInto.Name = "buttonInto";
			this.buttonInto.TabIndex = 2;
			this.buttonInto.Text = "Into";
			this.buttonInto.Click += new System.EventHandler(this.buttonPosition_Click);
			// 
			// buttonAfter
			// 
			this.buttonAfter.Location = new System.Drawing.Point(170, 36);
			this.buttonAfter.Name = "buttonAfter";
			this.buttonAfter.TabIndex = 3;
			this.buttonAfter.Text = "After";
			this.buttonAfter.Click += new System.EventHandler(this.buttonPosition_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(251, 36);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// WinFormDialogPosition
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(336, 68);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonAfter);
			this.Controls.Add(this.buttonInto);
			this.Controls.Add(this.buttonBefore);
			this.Controls.Add(this.labelPosition);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WinFormDialogPosition";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Position";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// One handler for all three choice buttons; it tells them apart by comparing the sender
		/// with each button field.
		/// </summary>
		private void buttonPosition_Click(object sender, System.EventArgs e)
		{
			if (sender == this.buttonBefore) {this.position = Position.Before;}
			if (sender == this.buttonInto)   {this.position = Position.Into;}
			if (sender == this.buttonAfter)  {this.position = Position.After;}
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Before, Into and After give that position; Cancel or closing gives Position.None.
		/// </summary>
		public static Position ShowDialogDirect()
		{
			WinFormDialogPosition winFormDialogPosition = new WinFormDialogPosition();
			winFormDialogPosition.ShowDialog();
			// The field is read, not ShowDialog's result, so Cancel gives None only because the
			// field was never set.
			Position position = winFormDialogPosition.position;
			winFormDialogPosition.Dispose();
			return position;
		}
	}
}
