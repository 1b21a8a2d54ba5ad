using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace PlanePlot
{
	/// <summary>
	/// Summary description for XMLviewer.
	/// </summary>
	public class XMLviewer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox MyText;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public XMLviewer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.MyText = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// MyText
			// 
			this.MyText.AcceptsReturn = true;
			this.MyText.AcceptsTab = true;
			this.MyText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MyText.Multiline = true;
			this.MyText.Name = "MyText";
			this.MyText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.MyText.Size = new System.Drawing.Size(292, 266);
			this.MyText.TabIndex = 0;
			this.MyText.Text = "textBox1";
			this.MyText.WordWrap = false;
			// 
			// XMLviewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.MyText);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "XMLviewer";
			this.Text = "XMLviewer";
			this.ResumeLayout(false);

		}

		#endregion
		// init the text with an XML file
		public void InitText(string path)
		{
			// Any failure, such as a missing file, malformed XML or a locked file, ends up at the
			// one message below.
			System.IO.FileStream fileReader = null;
			try
			{
				fileReader = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				XmlTextReader textReader = new XmlTextReader(fileReader);
				// Clearing the resolver means no external DTDs or entities are fetched while
				// reading.
				textReader.XmlResolver = null;
				// Skips the declaration, comments and whitespace so that ReadOuterXml returns the
				// root element.
				textReader.MoveToContent();
				MyText.Text = textReader.ReadOuterXml();
				// !!! here if the xml reader is not closed
				// there will be problem when access the file again
				// Therefore we close it explicitly here, and in the catch when reading fails
				fileReader.Close();
			}
			catch
			{
				if(fileReader!=null)
					fileReader.Close();
				MessageBox.Show("Save file before you can view it in xml format");
			}
		}
	}
}
