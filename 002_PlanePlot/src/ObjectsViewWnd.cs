/*
 * Side panel that shows the current data both as a MapCtl overview and as a tree of node IDs,
 * driven through the parent MainWnd. RefreshList loads the map with the active PlaneView's
 * selection and rebuilds the tree. Picking a leaf selects that node and asks MainWnd to refresh. A
 * drag on the map is forwarded to the active PlaneView, while MapSelUpdate carries view changes
 * back. ParentForm must be a MainWnd.
 */
namespace PlanePlot
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class ObjectsViewWnd : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox SearchEdit;
		private System.Windows.Forms.Label label2;
		private MapCtl mapCtl;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.TreeView ObjectsTree;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ObjectsViewWnd()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ObjectsViewWnd));
			this.label1 = new System.Windows.Forms.Label();
			this.SearchEdit = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.mapCtl = new PlanePlot.MapCtl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.ObjectsTree = new System.Windows.Forms.TreeView();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Look for:";
			// 
			// SearchEdit
			// 
			this.SearchEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.SearchEdit.Location = new System.Drawing.Point(8, 24);
			this.SearchEdit.Name = "SearchEdit";
			this.SearchEdit.Size = new System.Drawing.Size(96, 21);
			this.SearchEdit.TabIndex = 1;
			this.SearchEdit.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Objects view";
			// 
			// mapCtl
			// 
			this.mapCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mapCtl.BackColor = System.Drawing.SystemColors.Window;
			this.mapCtl.Location = new System.Drawing.Point(8, 64);
			this.mapCtl.Name = "mapCtl";
			this.mapCtl.selRect = ((System.Drawing.RectangleF)(resources.GetObject("mapCtl.selRect")));
			this.mapCtl.Size = new System.Drawing.Size(136, 160);
			this.mapCtl.TabIndex = 4;
			this.mapCtl.working = true;
			this.mapCtl.selectionEvent += new PlanePlot.SelectionChanged(this.mapCtl_selectionEvent);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.SearchEdit);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.mapCtl);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(152, 232);
			this.panel1.TabIndex = 5;
			// 
			// splitter1
			// 
			this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 232);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(152, 3);
			this.splitter1.TabIndex = 6;
			this.splitter1.TabStop = false;
			// 
			// ObjectsTree
			// 
			this.ObjectsTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ObjectsTree.ImageIndex = -1;
			this.ObjectsTree.Location = new System.Drawing.Point(0, 235);
			this.ObjectsTree.Name = "ObjectsTree";
			this.ObjectsTree.SelectedImageIndex = -1;
			this.ObjectsTree.Size = new System.Drawing.Size(152, 157);
			this.ObjectsTree.TabIndex = 7;
			this.ObjectsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ObjectsTree_AfterSelect);
			// 
			// ObjectsViewWnd
			// 
			this.Controls.Add(this.ObjectsTree);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Name = "ObjectsViewWnd";
			this.Size = new System.Drawing.Size(152, 392);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public void RefreshList()
		{
			RootData data = ((MainWnd)(this.ParentForm)).GetCurrentData();
			PlaneView planeView = ((MainWnd)(this.ParentForm)).GetActivePlaneView();
			// Without data or an active view, the old tree and map stay as they were.
			if (data == null || planeView == null) return;

			mapCtl.SetMemLayer(data, planeView.m_rect);

			Cursor.Current = Cursors.WaitCursor;
			ObjectsTree.BeginUpdate();

			ObjectsTree.Nodes.Clear();
			TreeNode rootNode = new TreeNode("All nodes");
			ObjectsTree.Nodes.Add(rootNode);

			foreach (Node node in data.m_nodes)
			{
				rootNode.Nodes.Add(new TreeNode("Node ID=" + node.m_ID));
			}

			Cursor.Current = Cursors.Default;
			ObjectsTree.ExpandAll();
			ObjectsTree.EndUpdate();
		}

		private void ObjectsTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node.FirstNode == null)
			{
				string strID = e.Node.Text;
				// TrimStart strips any leading characters from that set rather than the exact
				// prefix; digits are not in it, so "Node ID=42" yields "42", and a childless root
				// "All nodes" fails to parse.
				strID = strID.TrimStart("Node ID=".ToCharArray());
				int nodeID;
				if (!Int32.TryParse(strID, out nodeID)) return;

				RootData data = ((MainWnd)(this.ParentForm)).GetCurrentData();
				if (data == null) return;

				if(data.m_nodes.Select(data.m_nodes.GetWithID(nodeID)))
					((MainWnd)(this.ParentForm)).RefreshMe(RefreshType.planeview | RefreshType.propertyWnd);


			}
		}


		public void MapSelUpdate(RectangleF rect)
		{
			// Sets selRect directly, so no selection event is raised back to the view.
			mapCtl.selRect = rect;
			mapCtl.Invalidate();
		}

		private void mapCtl_selectionEvent(System.Drawing.RectangleF rect)
		{
			if (((MainWnd)this.ParentForm).GetActivePlaneView() != null)
				((MainWnd)this.ParentForm).GetActivePlaneView().OnSelectionChanged(rect);
		}
	}
}
