/*
 * A tree of command labels that runs file commands on plane views held in the parent MDI form.
 * Choosing a leaf node records its text in m_txtCurrentSel and sends it to the command that
 * matches. New and Load each create a PlaneView as a child of the form that hosts this control,
 * fill it, draw everything and show it. The save commands act on the active view that MainWnd
 * returns, so the parent form must be a MainWnd.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Text;
using System.IO;

namespace PlanePlot
{
	/// <summary>
	/// Summary description for GuideWnd.
	/// </summary>
	public class GuideWnd : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TreeView GuideTree;
		
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Text of the last leaf node selected. It is set even for leaves that run no command;
		/// selecting a branch node leaves it unchanged.
		/// </summary>
		public string	m_txtCurrentSel;

		public GuideWnd()
		{
			InitializeComponent();
			// Runs after InitializeComponent so that the nodes exist; every branch starts open.
			GuideTree.ExpandAll();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
			
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.GuideTree = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Design guide";
			// 
			// GuideTree
			// 
			this.GuideTree.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.GuideTree.ImageIndex = -1;
			this.GuideTree.Location = new System.Drawing.Point(0, 32);
			this.GuideTree.Name = "GuideTree";
			this.GuideTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				  new System.Windows.Forms.TreeNode("File Manager", new System.Windows.Forms.TreeNode[] {
																																											new System.Windows.Forms.TreeNode("Load XML layer data"),
																																											new System.Windows.Forms.TreeNode("Save As XML layer data"),
																																											new System.Windows.Forms.TreeNode("New XML layer data")}),
																				  new System.Windows.Forms.TreeNode("Design", new System.Windows.Forms.TreeNode[] {
																																									   new System.Windows.Forms.TreeNode("Add node"),
																																									   new System.Windows.Forms.TreeNode("Delete node"),
																																									   new System.Windows.Forms.TreeNode("View/Edit mode", new System.Windows.Forms.TreeNode[] {
																																																																   new System.Windows.Forms.TreeNode("Wise Edit mode"),
																																																																   new System.Windows.Forms.TreeNode("3D browsing mode")}),
																																									   new System.Windows.Forms.TreeNode("Verification", new System.Windows.Forms.TreeNode[] {
																																																															  new System.Windows.Forms.TreeNode("Chech errors"),
																																																															  new System.Windows.Forms.TreeNode("Auto-mending")})}),
																				  new System.Windows.Forms.TreeNode("Applications", new System.Windows.Forms.TreeNode[] {
																																											new System.Windows.Forms.TreeNode("Water Pipe", new System.Windows.Forms.TreeNode[] {
																																																																   new System.Windows.Forms.TreeNode("Auto Calculate"),
																																																																   new System.Windows.Forms.TreeNode("Regional calculation"),
																																																																   new System.Windows.Forms.TreeNode("Checking errors")})})});
			this.GuideTree.SelectedImageIndex = -1;
			this.GuideTree.Size = new System.Drawing.Size(136, 304);
			this.GuideTree.TabIndex = 1;
			this.GuideTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.GuideTree_AfterSelect);
			// 
			// GuideWnd
			// 
			this.Controls.Add(this.GuideTree);
			this.Controls.Add(this.label1);
			this.Name = "GuideWnd";
			this.Size = new System.Drawing.Size(144, 344);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region processing for New, Load, Save xmldata
		public void NewXmlData()
		{
			PlaneView pv = new PlaneView();
			// The view is attached to the form hosting this control before it is filled, drawn
			// with show_all and shown.
			pv.MdiParent = this.ParentForm;		
			pv.NewXmlData();
			pv.WiseDrawing(wiseDrawingMtd.show_all);
			pv.Show();
		}

		public void LoadXmlData()
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
			fd.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*" ;

			if (fd.ShowDialog()== DialogResult.OK)
			{
				if( fd.CheckFileExists )
				{
					PlaneView pv = new PlaneView();
					pv.MdiParent = this.ParentForm;
					// A failed load disposes the view before it is ever shown, so no empty window
					// is left behind.
					if( !pv.LoadXmlData(fd.FileName) )
					{
						pv.Dispose();
						return;
					}
					pv.WiseDrawing(wiseDrawingMtd.show_all);
					pv.Show();
				}
			}
		}
			
		public void SaveAsXmlData()
		{
			// With no active view, the method returns without showing a dialog.
			if( ((MainWnd)this.ParentForm).GetActivePlaneView()==null)
				return;
			
			SaveFileDialog sd = new SaveFileDialog();
			sd.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";

			if (sd.ShowDialog()== DialogResult.OK)
				((MainWnd)this.ParentForm).GetActivePlaneView().SaveAsXmlData(sd.FileName);
		}

		public void SaveXmlData()
		{
			if( ((MainWnd)this.ParentForm).GetActivePlaneView()==null)
				return;
			
			try
			{
				((MainWnd)this.ParentForm).GetActivePlaneView().SaveXmlData();
			}
			catch
			{
				// Any exception from the plain save, whatever its cause, falls back to asking for
				// a file name through Save As.
				this.SaveAsXmlData();
			}
		}
		#endregion

		#region Tree Control events
		private void GuideTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Only leaf nodes act. Selecting a branch returns here.
			if(e.Node.FirstNode==null)
				m_txtCurrentSel = e.Node.Text;
			else
				return;

			// Cases match the node's displayed text, so renaming a node in InitializeComponent
			// needs the same change here.
			switch(e.Node.Text)
			{
				case "New XML layer data":
					this.NewXmlData();
					break;
				case "Load XML layer data":
					this.LoadXmlData();
					break;
				case "Save As XML layer data":
					this.SaveAsXmlData();
					break;
				case "command":
					break;
				case "status":
				case "Wise Edit mode":
				// "status", "Wise Edit mode" and every leaf without a case return here, and the
				// leaf stays selected.
				default:
					return;
			}

			// Moving the selection to the parent lets the same leaf be chosen again and fire
			// AfterSelect. The AfterSelect this raises for the parent stops at the leaf check
			// above.
			GuideTree.SelectedNode = e.Node.Parent;
		}
		#endregion

	}
}
