/*
 * A sizable tool-window form with no child controls. Construction only sets its size, border and
 * caption, and ResetData has an empty body, so calling it changes nothing.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Text;

namespace PlanePlot
{
	/// <summary>
	/// Summary description for HelpWnd.
	/// </summary>
	public class HelpWnd : System.Windows.Forms.Form
	{

		private System.ComponentModel.Container components = null;		

		public HelpWnd()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
			
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(344, 318);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "HelpWnd";
			this.Text = "HelpWnd";

		}
		#endregion

		public void ResetData()
		{
		}
	}
}
