namespace PlanePlot
{
    /** A property panel (shown under the tree panel)*/
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Xml.Serialization;

	/** Easy model of a property panel (under the tree panel)*/
    public class PropertyWnd : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;

        private System.Windows.Forms.TabControl Properties;
        private System.Windows.Forms.TabPage CommonPage;
        private System.Windows.Forms.TabPage Data;
        private System.Windows.Forms.ListView DataList;
        private System.Windows.Forms.ColumnHeader Type;
        private System.Windows.Forms.ColumnHeader Value;

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.NumericUpDown CmmHeight;
        private System.Windows.Forms.NumericUpDown CmmPosX;
        private System.Windows.Forms.NumericUpDown CmmPosY;
        private System.Windows.Forms.ListBox CmmConnIDs;
        private System.Windows.Forms.Button update;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;

        private System.ComponentModel.Container components = null;

        public PropertyWnd()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PropertyWnd));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Weight1", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)))) }, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Weight2", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)))) }, -1);
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.CmmHeight = new System.Windows.Forms.NumericUpDown();
            this.CmmPosX = new System.Windows.Forms.NumericUpDown();
            this.CmmPosY = new System.Windows.Forms.NumericUpDown();
            this.Properties = new System.Windows.Forms.TabControl();
            this.CommonPage = new System.Windows.Forms.TabPage();
            this.update = new System.Windows.Forms.Button();
            this.CmmConnIDs = new System.Windows.Forms.ListBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.Data = new System.Windows.Forms.TabPage();
            this.DataList = new System.Windows.Forms.ListView();
            this.Type = new System.Windows.Forms.ColumnHeader();
            this.Value = new System.Windows.Forms.ColumnHeader();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.CmmHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CmmPosX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CmmPosY)).BeginInit();
            this.Properties.SuspendLayout();
            this.CommonPage.SuspendLayout();
            this.Data.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Height";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(48, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 16);
            this.label2.TabIndex = 0;
            this.label2.Text = "PosX";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(48, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 16);
            this.label3.TabIndex = 0;
            this.label3.Text = "PosY";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(32, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 16);
            this.label4.TabIndex = 0;
            this.label4.Text = "Related ID";
            // 
            // CmmHeight
            // 
            this.CmmHeight.Location = new System.Drawing.Point(72, 8);
            this.CmmHeight.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.CmmHeight.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.CmmHeight.Name = "CmmHeight";
            this.CmmHeight.Size = new System.Drawing.Size(72, 21);
            this.CmmHeight.TabIndex = 1;
            // 
            // CmmPosX
            // 
            this.CmmPosX.Location = new System.Drawing.Point(96, 32);
            this.CmmPosX.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.CmmPosX.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.CmmPosX.Name = "CmmPosX";
            this.CmmPosX.Size = new System.Drawing.Size(72, 21);
            this.CmmPosX.TabIndex = 2;
            // 
            // CmmPosY
            // 
            this.CmmPosY.Location = new System.Drawing.Point(96, 56);
            this.CmmPosY.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.CmmPosY.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.CmmPosY.Name = "CmmPosY";
            this.CmmPosY.Size = new System.Drawing.Size(72, 21);
            this.CmmPosY.TabIndex = 3;
            // 
            // Properties
            // 
            this.Properties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Properties.Controls.Add(this.CommonPage);
            this.Properties.Controls.Add(this.Data);
            this.Properties.Location = new System.Drawing.Point(0, 144);
            this.Properties.Name = "Properties";
            this.Properties.SelectedIndex = 0;
            this.Properties.Size = new System.Drawing.Size(184, 160);
            this.Properties.TabIndex = 5;
            // 
            // CommonPage
            // 
            this.CommonPage.Controls.Add(this.update);
            this.CommonPage.Controls.Add(this.CmmConnIDs);
            this.CommonPage.Controls.Add(this.pictureBox2);
            this.CommonPage.Controls.Add(this.pictureBox1);
            this.CommonPage.Controls.Add(this.label3);
            this.CommonPage.Controls.Add(this.label2);
            this.CommonPage.Controls.Add(this.CmmPosX);
            this.CommonPage.Controls.Add(this.label4);
            this.CommonPage.Controls.Add(this.CmmHeight);
            this.CommonPage.Controls.Add(this.label1);
            this.CommonPage.Controls.Add(this.CmmPosY);
            this.CommonPage.Location = new System.Drawing.Point(4, 21);
            this.CommonPage.Name = "CommonPage";
            this.CommonPage.Size = new System.Drawing.Size(176, 135);
            this.CommonPage.TabIndex = 0;
            this.CommonPage.Text = "Common";
            // 
            // update
            // 
            this.update.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.update.Location = new System.Drawing.Point(8, 112);
            this.update.Name = "update";
            this.update.Size = new System.Drawing.Size(56, 16);
            this.update.TabIndex = 8;
            this.update.Text = "update";
            this.update.Click += new System.EventHandler(this.CmmChanged);
            // 
            // CmmConnIDs
            // 
            this.CmmConnIDs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CmmConnIDs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CmmConnIDs.ItemHeight = 12;
            this.CmmConnIDs.Location = new System.Drawing.Point(96, 80);
            this.CmmConnIDs.Name = "CmmConnIDs";
            this.CmmConnIDs.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.CmmConnIDs.Size = new System.Drawing.Size(72, 50);
            this.CmmConnIDs.TabIndex = 7;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox2.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(8, 80);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.TabIndex = 6;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // Data
            // 
            this.Data.Controls.Add(this.DataList);
            this.Data.Location = new System.Drawing.Point(4, 21);
            this.Data.Name = "Data";
            this.Data.Size = new System.Drawing.Size(176, 135);
            this.Data.TabIndex = 1;
            this.Data.Text = "Data";
            // 
            // DataList
            // 
            this.DataList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DataList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Type,
            this.Value});
            this.DataList.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.DataList.LabelEdit = true;
            this.DataList.Location = new System.Drawing.Point(8, 8);
            this.DataList.Name = "DataList";
            this.DataList.Size = new System.Drawing.Size(160, 120);
            this.DataList.TabIndex = 0;
            this.DataList.View = System.Windows.Forms.View.Details;
            // 
            // Type
            // 
            this.Type.Text = "Type";
            // 
            // Value
            // 
            this.Value.Text = "Value";
            // 
            // propertyGrid
            // 
            this.propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGrid.CommandsVisibleIfAvailable = true;
            this.propertyGrid.LargeButtons = false;
            this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid.Location = new System.Drawing.Point(0, 312);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(184, 136);
            this.propertyGrid.TabIndex = 6;
            this.propertyGrid.Text = "propertyGrid1";
            this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(136, 16);
            this.label5.TabIndex = 7;
            this.label5.Text = "CopyRight reserved";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(136, 16);
            this.label6.TabIndex = 7;
            this.label6.Text = "Written by Sam Example";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(40, 56);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(136, 16);
            this.label7.TabIndex = 7;
            this.label7.Text = "ZU campus 2002 summer";
            // 
            // PropertyWnd
            // 
            this.Controls.Add(this.label5);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.Properties);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Name = "PropertyWnd";
            this.Size = new System.Drawing.Size(184, 456);
            ((System.ComponentModel.ISupportInitialize)(this.CmmHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CmmPosX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CmmPosY)).EndInit();
            this.Properties.ResumeLayout(false);
            this.CommonPage.ResumeLayout(false);
            this.Data.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Show properties of an object.
        /// </summary>
        /// <param name="obj">The object</param>
        public void ShowProperty(object obj)
        {
            // Old bindings are removed first. Otherwise each call would stack another binding on
            // the same Value property and keep the previous object bound.
            // Mono leaves a cleared binding on the box's Validating event, still writing into its old
            // object: the old bindings are set to write nothing first, on either runtime.
            foreach (Control box in new Control[] { CmmHeight, CmmPosX, CmmPosY })
                foreach (Binding old in box.DataBindings)
                    old.DataSourceUpdateMode = DataSourceUpdateMode.Never;
            CmmHeight.DataBindings.Clear();
            CmmPosX.DataBindings.Clear();
            CmmPosY.DataBindings.Clear();

            if (obj == null)
            {
                // With nothing selected, the spin boxes are reset to zero and the grid is cleared
                // through the null SelectedObject below.
                CmmHeight.Value = 0;
                CmmPosX.Value = 0;
                CmmPosY.Value = 0;
            }
            else if (obj.GetType().Equals(typeof(Node)))
            {// if it is a node, fill the tab value
                CmmHeight.DataBindings.Add("Value", obj, "Height");
                CmmPosX.DataBindings.Add("Value", obj, "PositionX");
                CmmPosY.DataBindings.Add("Value", obj, "PositionY");
            }
            propertyGrid.SelectedObject = obj;
        }

        /// <summary>Any property panel changes in the grid , should refresh properties and refresh the planview
        /// @param
        ///		s: sender object
        ///		e: event parameter
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            ((MainWnd)this.ParentForm).RefreshMe(RefreshType.planeview);
        }

        private void CmmChanged(object sender, System.EventArgs e)
        {
            ((MainWnd)this.ParentForm).RefreshMe(RefreshType.planeview);
        }
    }

	/** class for header info */
    public class HeaderInfo
    {
        /// <summary>
        ///  String for data description, use can fill this with data description
        /// </summary>
        [XmlIgnore, Description("")]
        public string dataDesciption { get { return dataDesc; } set { dataDesc = value; } }
        /// <summary>
        ///  String for xml file path, this is needed when the user chooses to see the Xml file;
        /// </summary>
        [XmlIgnore, Description("")]
        public string XmlFilePath { get { return XmlPath; } set { XmlPath = value; } }
        /// <summary>
        ///  int for number of nodes in this Xml file; should NEVER be externally changed by the user.
        /// </summary>
        [XmlIgnore, Description("")]
        public int NodeNum { get { return numofNodes; } set { numofNodes = value; } }

        /// <summary>
        ///  Range range for the ID number of the nodes in this file; should NEVER be externally changed by the user.
        /// </summary>
        [XmlIgnore, Description("")]
        public Range ID__range { get { return ID_range; } set { ID_range = value; } }
        /// <summary>
        ///  String for the NodeKinds
        /// </summary>
        [XmlIgnore, Description("")]
        public string NodesTypeSupportted { get { return SupporttedNodesType; } set { SupporttedNodesType = value; } }
        /// <summary>
        ///  Range range for the X-axis of ALL nodes in this Xml file; should NEVER be externally changed by the user.
        /// </summary>
        [XmlIgnore, Description("")]
        public RangeF X__range { get { return X_range; } set { X_range = value; } }
        /// <summary>
        ///  Range range for the Y-axis of ALL nodes in this Xml file; should NEVER be externally changed by the user.
        /// </summary>
        [XmlIgnore, Description("")]
        public RangeF Y__range { get { return Y_range; } set { Y_range = value; } }
        /// <summary>
        ///  Range range for the Z-axis elevation of ALL nodes in this Xml file; should NEVER be externally changed by the user.
        /// </summary>
        [XmlIgnore, Description("")]
        public RangeF H__range { get { return H_range; } set { H_range = value; } }

		/** description of this document data 	*/
		public string dataDesc;
		/** root data path for all the nodes in current iteration */
		public string XmlPath;

		/** number of nodes in this Xml file 	*/
		public int numofNodes;

		/** range for the ID number of the nodes in this file 	*/
		public Range ID_range;

		/** NodeKind supported 	*/
		public string SupporttedNodesType;

		/** range for the X-axis of ALL the nodes in this Xml file 	*/
		public RangeF X_range;
		/** range for the Y-axis of ALL the nodes in this Xml file 	*/
		public RangeF Y_range;
		/** range for the elevational facet of ALL the nodes in this Xml file 	*/
		public RangeF H_range;
    }

	/** class for root data file */
    public class RootData
    {
		/** header information data structure  */
		public HeaderInfo m_header = new HeaderInfo();

		/** plot plane/graph plane setting */
		[XmlIgnore]
		public Settings m_setting = new Settings();

		/** user interface setting */
		[XmlIgnore]
		public PlotUI myUI = new PlotUI();

		/** all nodes in this root file */
		public Nodes m_nodes = new Nodes();

		public RootData() 
        {
        }

		/** updates header data structure according to current data  */
		public void UpdateHearder()
		{
			// Only the node count, the supported type names and the X/Y ranges are refreshed here;
			// call this before saving so the header matches m_nodes.
			m_header.numofNodes = m_nodes.Count;
			m_header.SupporttedNodesType = String.Join(",", Enum.GetNames(typeof(Tools)));
			RectangleF boundingRect = GetBound();
			m_header.X_range.from = boundingRect.Left;
			m_header.X_range.to = boundingRect.Right;
			// In RectangleF, Top is the smaller Y and Bottom the larger, so from is less than or
			// equal to to on both axes.
			m_header.Y_range.from = boundingRect.Top;
			m_header.Y_range.to = boundingRect.Bottom;
		}

		/** get  bound rectangle of all nodes in this root data */
		public RectangleF GetBound()
		{
			// With no nodes, this default 300 by 300 box at the origin is returned unchanged.
			RectangleF boundingRect = new RectangleF(0, 0, 300, 300);

			// With several nodes, the box starts as a zero-size point at the first node, so the
			// loop grows it to exactly fit all positions.
			if (m_nodes.Count > 1)
			{
				boundingRect.X = m_nodes[0].m_posX;
				boundingRect.Y = m_nodes[0].m_posY;
				boundingRect.Width = 0;
				boundingRect.Height = 0;
			}
			else if (m_nodes.Count == 1)
			{
				// A single node gets a 10 by 10 box centred on it, so the bound never has zero
				// width or height. Example: a node at (20, 30) gives X 15 to 25 and Y 25 to 35.
				// The loop below leaves this box unchanged.
				boundingRect.X = m_nodes[0].m_posX - 5;
				boundingRect.Y = m_nodes[0].m_posY - 5;
				boundingRect.Width = 10;
				boundingRect.Height = 10;
			}
			float preMaxX, preMaxY;
			foreach (Node nd in m_nodes)
			{
				// Right and Bottom are read before X and Y move, because they are computed from X
				// and Y. After the move, the width is rebuilt from the old far edge.
				preMaxX = boundingRect.Right;
				preMaxY = boundingRect.Bottom;
				boundingRect.X = Math.Min(nd.m_posX, boundingRect.X);
				boundingRect.Y = Math.Min(nd.m_posY, boundingRect.Y);
				// Example: box X 0, width 10 (right edge 10) and a node at x = -4 give X = -4 and
				// width = max(-4, 10) - (-4) = 14.
				boundingRect.Width = Math.Max(nd.m_posX, preMaxX) - boundingRect.X;
				boundingRect.Height = Math.Max(nd.m_posY, preMaxY) - boundingRect.Y;
			}
			return boundingRect;
		}
    }

	/** class for list of nodes. */
	public class Nodes : System.Collections.ICollection
	{
		/** internal array for nodes. */
		private System.Collections.ArrayList empArray = new System.Collections.ArrayList();
		/** current selected nodes. */
		private System.Collections.ArrayList m_selections = new System.Collections.ArrayList();

		public Nodes()
		{

		}

		/** copy to another array */
		public void CopyTo(Array array, int index)
		{
			empArray.CopyTo(array, index);
		}

		/** is this object synchronized. */
		public bool IsSynchronized
		{
			get {
				return false;
			}
		}

		/** number of nodes. */
		public int Count
		{
			get 
			{
				return empArray.Count;
			}
		}				
		
		/** get sync handle. */
		public object SyncRoot
		{
			get
			{
				// The collection itself is the lock object, and IsSynchronized reports false, so
				// callers must lock around any shared use.
				return this; // reference to self
			}
		}

		/** get enumerator */
		public System.Collections.IEnumerator GetEnumerator()
		{
			return empArray.GetEnumerator();		
		}
			
		/** add a new node, it keeps an ID no other node holds, else its ID is automatically generated */
		public void Add(Node Object)
		{
			// The new node is appended first, so it is counted in t_count but skipped by the scan
			// below, which stops at t_count - 1.
			empArray.Add(Object);
			// A node whose ID no other node holds keeps it, so the connections read from a file
			// still name the right nodes.
			if (GetWithID(Object.m_ID) == Object)
				return;
			int t_count = empArray.Count;
			// One flag per possible ID 0..t_count-1. The other t_count - 1 nodes can block at most
			// t_count - 1 of these, so at least one stays free and the new node always gets an ID.
			bool[] idIsAvailable = new bool[t_count];
			for (int i = 0; i < t_count; i++)
			{// We assume all ID's are avaliable
				idIsAvailable[i] = true;
			}
			for (int j = 0; j < t_count - 1; j++)
			{// For all nodes, we exclude the unavailable ID from our array avaliable ID's.
				int id = ((Node)empArray[j]).m_ID;
				// IDs outside 0..t_count-1 cannot collide with any candidate, so they are skipped
				// rather than indexed.
				if (id < t_count && id >= 0)
				{
					idIsAvailable[id] = false;
				}
			}
			// This picks the smallest free ID. Example: existing IDs 0, 2, 7 give t_count = 4; 0
			// and 2 are blocked and 7 is out of range, so the new node gets 1.
			for (int k = 0; k < t_count; k++)
			{// now that we have our available ID's, we choose the smallest and set the new node to that ID.
				if (idIsAvailable[k])
				{
					Object.m_ID = k;
					break;
				}
			}
		}

		/** get/set by index  */
		public Node this[int index]
		{
			get
			{
				return (Node)empArray[index];
			}
			set
			{
			}
		}

		/** remove the item with this node from the object container. */
		public void Remove(Node node)
		{
			empArray.Remove(node);
			// The node also leaves the selection, so a removed node is never returned as a
			// selection.
			if (m_selections.Contains(node))
			{
				m_selections.Remove(node);
			}
		}

		/** remove the item with this ID from the object container. */
		public void RemoveFromID(int nID)
		{
			// Only the first node with this ID is removed. The loop stops straight after RemoveAt,
			// so the shifted indices are never used.
			for (int i = empArray.Count, j = 0; j < i; j++)
				if (((Node)empArray[j]).m_ID == nID)
				{
					if (m_selections.Contains(empArray[j]))
					{
						m_selections.Remove(empArray[j]);
					}
					empArray.RemoveAt(j);
					break;
				}
		}

		/** get the item with this ID from the object. */
		public Node GetWithID(int nID)
		{
			for (int i = empArray.Count, j = 0; j < i; j++)
				if (((Node)empArray[j]).m_ID == nID)
				{
					return (Node)empArray[j];
				}
			return null;
		}

		/** get last added selection */
		public Node GetLastSelection()
		{
			if (m_selections.Count >= 1)
			{
				// The last entry is the most recent selection. Returns null when nothing is
				// selected.
				return (Node)m_selections[m_selections.Count - 1];
			}
			return null;
		}


		/** deselect a node. */
		public bool Deselect(Node node)
		{
			if (m_selections.Contains(node))
			{
				m_selections.Remove(node);
				return true;
			}
			else
				return false;
		}


		/** select a node. */
		public bool Select(Node node)
		{
			// Null and nodes not in this collection are refused, so the selection list only holds
			// members.
			if (node == null) return false;
			if (empArray.Contains(node))
			{
				// A node that is already selected is moved to the end, so GetLastSelection always
				// returns the most recently selected node.
				if (m_selections.Contains(node))
				{
					m_selections.Remove(node);
				}
				m_selections.Add(node);
				return true;
			}
			else
				return false;
		}

        /// <summary>
        /// Toggle the selection of a node
        /// </summary>
        /// <param name="node">The node to toggle</param>
        /// <returns>boolean true if the node was deselected or selected, false if the node can't be found</returns>
		public bool ToggleSelect(Node node)
		{
            // if not been selected, add it to the last selection list.
            if (m_selections.Contains(node))
				return Deselect(node);
			else
				return Select(node);
		}

		/** get all selected nodes */
		public System.Collections.ArrayList selections
		{
			get
			{
				return m_selections;
			}
			
		}

		/** connect node a to node b , which means make one directional link. */
		public void connAtoB(Node a, Node b)
		{
			// New links always start with weight 0. AddConn ignores the call if a is already
			// linked to b's ID.
			a.AddConn(new Conn(b.m_ID,0));
		}

		/** rebuild connid indexer for node a     */
		public void RebuildConnIDsFor(Node a)
		{
			a.VerifyConn();
		}
	}

	/** a single connecton item.  */
	public struct Conn
	{
		/** node ID for this connection.     */
		public int id;
		/** weight of this connection. */
		public int weight;

		/** constructor from id and weight. */
		public Conn(int _id, int _weight)
		{
			id = _id;
			weight = _weight;
		}
	}

	/** node class. */
	public class Node
	{
		private enum NoteType
		{
			Node, core, synapse
		};
		/** node tools, only tools considered.     */
		public Tools m_type;
		/** height of this node z-value. */
		public float m_height;		
		/** x position */
		public float m_posX;
		/** y position */
		public float m_posY;
		/** node ID */
		public int m_ID;
		/** index to another node, it makes one directional link. */
		public Conn[] m_connIDs;

		/** construction.     */
		public Node()
		{
			m_height = 0;
			m_posX = 0;
			m_posY = 0;
			m_ID = 0;
		}

		/** node type */
		[Description("specify which type the node belongs to"), XmlIgnore]
		public Tools NodeType
		{
			get { return m_type; }
			set { m_type = value; }
		}

		/** Unique ID */
		[Description("Universal ID for this node, used as reference"), XmlIgnore]
		public int NodeID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}

		/** node height */
		[Description("height of this node, this is useful only in 3D concartination"), XmlIgnore,Category("Common setting")]
		public float Height
		{
			get { return m_height; }
			set { m_height = value; }
		}

		/** node pos x */
		[Description("Position in the plane, x coordinate"), XmlIgnore,Category("Common setting")]
		public float PositionX
		{
			get { return m_posX; }
			set { m_posX = value; }
		}

		/** node pos y */
		[Description("Position in the plane, y coordinate"), XmlIgnore,Category("Common setting")]
		public float PositionY
		{
			get { return m_posY; }
			set { m_posY = value; }
		}

		// Conn_0
		// Connection 0
		[Description("specified by ID, which node this one is connected to"), XmlIgnore,Category("Conn_0")]
		public int Conn0_id
		{
			get
			{
				// An unused slot reads as ID -1 and weight 0.
				if(TestConnAt(0)==true)
					return m_connIDs[0].id;
				return -1;
			}
			set
			{
				// If slot 0 holds no valid connection, the new connection is appended at the end
				// of the array. It lands in slot 0 only when the array is empty or null.
				if(TestConnAt(0)==true)
					m_connIDs[0].id=value;
				else
					AddConn(new Conn(value, Conn0_weight));
			}
		}

		[Description("weight of the connection"), XmlIgnore,Category("Conn_0")]
		public int Conn0_weight
		{
			get
			{
				if(TestConnAt(0)==true)
					return m_connIDs[0].weight;
				return 0;
			}
			set
			{
				// Setting a weight on an empty slot does nothing. Set the ID first so that the
				// slot exists.
				if(TestConnAt(0)==true)
					m_connIDs[0].weight=value;
			}
		}

		[Description("specified by ID, which node this one is connected to"), XmlIgnore,Category("Conn_1")]
		public int Conn1_id
		{
			get
			{
				if(TestConnAt(1)==true)
					return m_connIDs[1].id;
				return -1;
			}
			set
			{
				if(TestConnAt(1)==true)
					m_connIDs[1].id=value;
				else
					AddConn(new Conn(value, Conn1_weight));
			}
		}

		[Description("weight of the connection"), XmlIgnore,Category("Conn_1")]
		public int Conn1_weight
		{
			get
			{
				if(TestConnAt(1)==true)
					return m_connIDs[1].weight;
				return 0;
			}
			set
			{
				if(TestConnAt(1)==true)
					m_connIDs[1].weight=value;
			}
		}

		[Description("specified by ID, which node this one is connected to"), XmlIgnore,Category("Conn_2")]
		public int Conn2_id
		{
			get
			{
				if(TestConnAt(2)==true)
					return m_connIDs[2].id;
				return -1;
			}
			set
			{
				if(TestConnAt(2)==true)
					m_connIDs[2].id=value;
				else
					AddConn(new Conn(value, Conn2_weight));
			}
		}

		[Description("weight of the connection"), XmlIgnore,Category("Conn_2")]
		public int Conn2_weight
		{
			get
			{
				if(TestConnAt(2)==true)
					return m_connIDs[2].weight;
				return 0;
			}
			set
			{
				if(TestConnAt(2)==true)
					m_connIDs[2].weight=value;
			}
		}

		/** add a connection to array and verify that it is not a double one. */
		public void AddConn(Conn conn)
		{
			Conn[] connTemp;
			if (m_connIDs == null)
			{
				connTemp = new Conn[1];
				connTemp[connTemp.Length - 1] = conn;
			}
			else
			{
				// Duplicates are detected by target ID only. A second Conn to the same ID with a
				// different weight is dropped, and the first weight is kept.
				foreach (Conn tConn in m_connIDs)
				{//Make sure that we don't double conn.
					if (tConn.id == conn.id) { return; };
				}
				// The array is copied into a new one that is one longer, so a reference taken
				// earlier still shows the old connections.
				connTemp = new Conn[m_connIDs.Length + 1];
				m_connIDs.CopyTo(connTemp, 0);
				connTemp[connTemp.Length - 1] = conn;
			}
			m_connIDs = connTemp;
		}

		/** Verify that no element in m_connIDs is -1 */
		public void VerifyConn()
		{
			if(m_connIDs == null) return;

			int j = 0;
			// Entries with a negative ID are dropped and the order of the rest is kept. If none
			// remain, the array becomes null rather than empty, so callers must test for null.
			Conn[] temp = new Conn[m_connIDs.Length];
			for(int i =0; i < m_connIDs.Length; i++)
			{
				if(m_connIDs[i].id >= 0)
				{
					temp[j]=m_connIDs[i];
					j++;
				}
			}
			if(j==0)
				m_connIDs=null;
			else
			{
				m_connIDs = new Conn[j];
				for(int i = 0; i < j; i++)
				{
					m_connIDs[i] = temp[i];
				}
			}
		}
		
		/** test if connID[@p index] has a valid ID.     */
		public bool TestConnAt(int index)
		{
			// True only when the slot exists and holds a non-negative ID.
			if (m_connIDs != null)
				if ((m_connIDs.Length) > index)
					if (m_connIDs[index].id >= 0)
						return true;
			return false;
		}

		/** remove the Conn from list with the given ID.     */
		public bool RemoveConn(int id)
		{
			if (m_connIDs != null)
			{
				for (int i = 0; i < m_connIDs.Length; i++)
				{
					if (m_connIDs[i].id == id)
					{
						// The entry is marked as -1 and then compacted out, so the indices of
						// later connections shift down by one.
						m_connIDs[i].id = -1;//invalidate this one
						VerifyConn();
						return true;
					};
				}
			}
			return false;
		}

		/** get number of connection ID's.     */
		public int GetLength()
		{
			// A null array counts as no connections.
			if (m_connIDs == null) return 0;
			return m_connIDs.Length;
		}
	}
}
