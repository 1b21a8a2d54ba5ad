/*
 * Shows and edits a rectangular region of a node plane held in a RootData. m_rect is that region
 * in world coordinates, and ToClientPos and ToRealPos map between it and the client area, so
 * painting, hit-testing and zooming all depend on both m_rect and ClientSize. Mouse clicks are
 * read against the main window's creation-bar tool to select nodes, create nodes or open menus.
 * The Conn and Del methods change links among the selected nodes in selection order. Region
 * changes made here go to the main window through SetNewSelection, and OnSelectionChanged takes a
 * region back. Data is stored as an XML file plus a binary file beside it that holds the plot
 * style.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
namespace PlanePlot
{
	public class PlaneView : System.Windows.Forms.Form
	{
		System.ComponentModel.IContainer components;
		public int[] m_selections = null;
		/// <summary>
		/// World-coordinate rectangle mapped onto the whole client area; a node is drawn only if
		/// its position lies inside it.
		/// </summary>
		public System.Drawing.RectangleF m_rect; //this rect is the region selection of this plane
		private System.Windows.Forms.ContextMenu viewMenu;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuXML_show;
		private System.Windows.Forms.MenuItem menuUIpro_show;
		private System.Windows.Forms.MenuItem menuShowNodes;
		private System.Windows.Forms.ContextMenu selMenu;
		private System.Windows.Forms.MenuItem StimulateSels;
		private System.Windows.Forms.Button EnLargeBtn;
		private System.Windows.Forms.Button ShrinkBtn;
		private System.Windows.Forms.Button PopUpBtn;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem ShowIntegretor;



		RootData m_rootData = null;
		PlaneViewProperty myViewProperty = null;
		XMLviewer myViewXml = null;

		public PlaneView()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The property and XML windows are children of the MDI parent, not of this form, so
			// they are closed here by hand.
			if(myViewProperty != null && !myViewProperty.IsDisposed)myViewProperty.Close();
			if(myViewXml != null && !myViewXml.IsDisposed)myViewXml.Close();
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.viewMenu = new System.Windows.Forms.ContextMenu();
			this.menuXML_show = new System.Windows.Forms.MenuItem();
			this.menuUIpro_show = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuShowNodes = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.selMenu = new System.Windows.Forms.ContextMenu();
			this.StimulateSels = new System.Windows.Forms.MenuItem();
			this.EnLargeBtn = new System.Windows.Forms.Button();
			this.ShrinkBtn = new System.Windows.Forms.Button();
			this.PopUpBtn = new System.Windows.Forms.Button();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.ShowIntegretor = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// viewMenu
			// 
			this.viewMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuXML_show,
																					 this.menuUIpro_show,
																					 this.menuItem4,
																					 this.menuShowNodes,
																					 this.menuItem5,
																					 this.menuItem6,
																					 this.menuItem1,
																					 this.ShowIntegretor});
			// 
			// menuXML_show
			// 
			this.menuXML_show.Index = 0;
			this.menuXML_show.Text = "Show XML Code...";
			this.menuXML_show.Click += new System.EventHandler(this.menuXML_show_Click);
			// 
			// menuUIpro_show
			// 
			this.menuUIpro_show.Index = 1;
			this.menuUIpro_show.Text = "Show UI property...";
			this.menuUIpro_show.Click += new System.EventHandler(this.menuUIpro_show_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// menuShowNodes
			// 
			this.menuShowNodes.Index = 3;
			this.menuShowNodes.Text = "Show All nodes";
			this.menuShowNodes.Click += new System.EventHandler(this.menuShowNodes_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "Update header";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 5;
			this.menuItem6.Text = "Check error";
			// 
			// selMenu
			// 
			this.selMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.StimulateSels});
			// 
			// StimulateSels
			// 
			this.StimulateSels.Index = 0;
			this.StimulateSels.Text = "Stimulate seletion";
			this.StimulateSels.Click += new System.EventHandler(this.StimulateSels_Click);
			// 
			// EnLargeBtn
			// 
			this.EnLargeBtn.BackColor = System.Drawing.Color.Transparent;
			this.EnLargeBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.EnLargeBtn.ForeColor = System.Drawing.SystemColors.ControlText;
			this.EnLargeBtn.Location = new System.Drawing.Point(96, 0);
			this.EnLargeBtn.Name = "EnLargeBtn";
			this.EnLargeBtn.Size = new System.Drawing.Size(24, 23);
			this.EnLargeBtn.TabIndex = 0;
			this.EnLargeBtn.TabStop = false;
			this.EnLargeBtn.Text = "-";
			this.EnLargeBtn.Click += new System.EventHandler(this.EnLargeBtn_Click);
			// 
			// ShrinkBtn
			// 
			this.ShrinkBtn.BackColor = System.Drawing.Color.Transparent;
			this.ShrinkBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ShrinkBtn.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ShrinkBtn.Location = new System.Drawing.Point(120, 0);
			this.ShrinkBtn.Name = "ShrinkBtn";
			this.ShrinkBtn.Size = new System.Drawing.Size(24, 23);
			this.ShrinkBtn.TabIndex = 0;
			this.ShrinkBtn.TabStop = false;
			this.ShrinkBtn.Text = "+";
			this.ShrinkBtn.Click += new System.EventHandler(this.ShrinkBtn_Click);
			// 
			// PopUpBtn
			// 
			this.PopUpBtn.BackColor = System.Drawing.Color.Transparent;
			this.PopUpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.PopUpBtn.ForeColor = System.Drawing.SystemColors.ControlText;
			this.PopUpBtn.Location = new System.Drawing.Point(144, 0);
			this.PopUpBtn.Name = "PopUpBtn";
			this.PopUpBtn.Size = new System.Drawing.Size(32, 23);
			this.PopUpBtn.TabIndex = 0;
			this.PopUpBtn.TabStop = false;
			this.PopUpBtn.Text = ">>";
			this.PopUpBtn.Click += new System.EventHandler(this.PopUpBtn_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 6;
			this.menuItem1.Text = "-";
			// 
			// ShowIntegretor
			// 
			this.ShowIntegretor.Index = 7;
			this.ShowIntegretor.Text = "New Integretor ...";
			this.ShowIntegretor.Click += new System.EventHandler(this.ShowIntegretor_Click);
			// 
			// PlaneView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ShrinkBtn,
																		  this.EnLargeBtn,
																		  this.PopUpBtn});
			this.Name = "PlaneView";
			this.Text = "PlaneView";
			this.Resize += new System.EventHandler(this.PlaneView_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PlaneView_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PlaneView_Paint);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Picks a new visible region and always passes it to SetNewSelection, even when it is
		/// unchanged (recalculate), so the main window is told either way.
		/// </summary>
		public void WiseDrawing(wiseDrawingMtd mtd)
		{
			if(m_rootData==null)
				return;

			RectangleF newRect = m_rect;

			switch(mtd)
			{
				case wiseDrawingMtd.center:
					if(m_rootData.m_nodes.selections.Count>=1)
					{
						Node theNode = m_rootData.m_nodes.GetLastSelection();
						Node nearestNode = GetNearestNode(theNode);
						// With no other node there is no distance to frame, and the region stays.
						if(nearestNode==null)
							break;

						// Example: last selection at (50,50), nearest node at (53,54), r = 5, so
						// the region is a 15 x 15 square from (42.5,42.5), centred on the
						// selection.
						float r = (float)GetDistance(theNode.m_posX,theNode.m_posY,nearestNode.m_posX,nearestNode.m_posY);

						newRect.X = theNode.m_posX;
						newRect.Y = theNode.m_posY;
						newRect.Height = r * 3;
						newRect.Width = r * 3;
						newRect.Offset(-newRect.Width/2,-newRect.Height/2);
					}
					break;
				case wiseDrawingMtd.show_all:
					newRect = m_rootData.GetBound();
					// Inflate adds the margin to each side, so a bound 100 wide becomes 120 wide.
					EnlargeRect(ref newRect,newRect.Width/10,newRect.Height/10);
					break;
				case wiseDrawingMtd.recalculate:
					break;
			}
			
			SetNewSelection(newRect);
		}

		private void PlaneView_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(this.m_rootData==null)
				return;

			PlotUI ui = this.m_rootData.myUI;
			//draw all the nodes
			Graphics g = e.Graphics;
			// Nodes are filtered by m_rect but drawn through the float-to-pixel mapping, so a node
			// near the edge can be partly clipped.
			g.Clear(ui.colorBk);
			Pen pen = new Pen(ui.colorNode,ui.widthNode);
			foreach(Node node in m_rootData.m_nodes)
			{
				//centered point
				if(m_rect.Contains(node.m_posX,node.m_posY))
				{
					Point p;

					p = ToClientPos(node.m_posX,node.m_posY);

					Rectangle rect = new Rectangle(p,new System.Drawing.Size(0,0));
					rect.Inflate(ui.rectRadius,ui.rectRadius);
					// Each node type gets its own glyph inside the same square: a circle, a
					// square, a triangle, an X, or a half pie from 0 to 180 degrees; any other
					// type gets one diagonal.
					switch(node.m_type)
					{
						case Tools.node:
							g.DrawEllipse(pen,rect);
							break;
						case Tools.axon:
							g.DrawRectangle(pen,rect);
							break;
						case Tools.core:
							g.DrawLine(pen,rect.Left+rect.Width/2,rect.Top,rect.Right,rect.Bottom);
							g.DrawLine(pen,rect.Right,rect.Bottom,rect.Left,rect.Bottom);
							g.DrawLine(pen,rect.Left,rect.Bottom,rect.Left+rect.Width/2,rect.Top);
							break;
						case Tools.dendrite:
							g.DrawLine(pen,rect.Left,rect.Top,rect.Right,rect.Bottom);
							g.DrawLine(pen,rect.Right,rect.Top,rect.Left,rect.Bottom);
							break;
						case Tools.synapse:
							g.DrawPie(pen,rect,0,180);
							break;
						default:
							g.DrawLine(pen,rect.Left,rect.Top,rect.Right,rect.Bottom);
							break;
					}
				}
			}
			
			//draw all the connections
			{
				Pen aPen = new Pen(ui.ArrowColor,ui.ArrowWidth);
				aPen.EndCap = System.Drawing.Drawing2D.LineCap.DiamondAnchor;
				aPen.StartCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;

				foreach(Node node in m_rootData.m_nodes)
				{
					// Only the source node has to lie inside m_rect; a link to a target outside
					// the region is still drawn toward its off-screen pixel position.
					if(m_rect.Contains(node.m_posX,node.m_posY) && node.m_connIDs!=null)
					{
						for(int i=0;i<node.m_connIDs.Length;i++)
						{
							Node tarNode = m_rootData.m_nodes.GetWithID(node.m_connIDs[i].id);
							if(tarNode!=null)
							{
								Point p1 = ToClientPos(node.m_posX,node.m_posY);
								Point p2 = ToClientPos(tarNode.m_posX,tarNode.m_posY);
								g.DrawLine(aPen,p1,p2);
							}
						}
					}
				}
				//draw last selection
				pen.Color = ui.colorSel_old;
				pen.Width = ui.widthSel;

				System.Collections.ArrayList selections = this.m_rootData.m_nodes.selections;
				Font f = ui.fontSel;
				SolidBrush selFontBr = new SolidBrush(ui.fontColor);

				int radius = ui.selRadius;
				for(int i=0;i<selections.Count;i++)
				{
					Node node = (Node)selections[i];
					//centered point
					if(m_rect.Contains(node.m_posX,node.m_posY))
					{

						// The newest selection is the last entry; it alone gets the new-selection
						// colour and a pen one unit wider.
						if(i==selections.Count-1)
						{
							pen.Color = ui.colorSel_new;
							pen.Width += 1;
						}
						Point p;

						p = ToClientPos(node.m_posX,node.m_posY);

						Rectangle rect = new Rectangle(p,new System.Drawing.Size(0,0));
						rect.Inflate(radius,radius);
						g.DrawEllipse(pen,rect);

						// Selections are numbered from 1 in selection order, and each number is
						// drawn just below and to the right of its circle.
						rect.Offset(radius+3,radius+3);
						g.DrawString((i+1).ToString(),f,selFontBr,rect.Left,rect.Top);
					}
				}

				selFontBr.Dispose();
				aPen.Dispose();
				pen.Dispose();
			}
		}

		public double GetDistance(double x1,double y1,double x2,double y2)
		{
			return Math.Sqrt((x1-x2)*(x1-x2)+(y1-y2)*(y1-y2));
		}

		public Node GetNearestNode(Node node)
		{
			if(m_rootData==null)
				return null;

			// Starts at 100000, so a node only counts as nearest if it is closer than that; if no
			// other node qualifies the result is null. On ties the first node found is kept.
			double D = 100000;
			Node nearestNode = null;
			foreach(Node n in m_rootData.m_nodes)
			{
				if(n==node)
					continue;
				double D1 = GetDistance(n.m_posX,n.m_posY,node.m_posX,node.m_posY);
				if(D1<D ) //this one is nearer then the current one, select it!
				{
					D = D1;
					nearestNode = n;
				}
			}
			return nearestNode;
		}

		public void EnlargeRect(ref RectangleF rect,float mx,float my)
		{
			rect.Inflate(mx,my);
		}
		//coordian trans
		public Point ToClientPos(float x,float y)
		{
			Point p = new Point();
			// Example: m_rect (0,0,200,100) and a 400 x 200 client give node (50,25) at pixel
			// (100,50); ToRealPos maps (100,50) back to (50,25).
			p.X = (int) (this.ClientSize.Width * ( (x-m_rect.X) / m_rect.Width ));
			p.Y = (int) (this.ClientSize.Height * ( (y-m_rect.Y) / m_rect.Height ));

			return p;
		}
		public PointF ToRealPos(int x,int y)
		{
			PointF p = new PointF();
			p.X = m_rect.X + m_rect.Width * ((float) x / this.ClientSize.Width);
			p.Y = m_rect.Y + m_rect.Height * ((float) y / this.ClientSize.Height);

			return p;
		}

		private void PlaneView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(m_rootData==null)
				return;
			PlotUI ui = m_rootData.myUI;
			int radius = ui.nodeRectRadius;

			PointF p = this.ToRealPos(e.X,e.Y);

			RectangleF r = new RectangleF(p,new System.Drawing.Size(0,0));

			// Turns the pixel hit radius into world units for each axis: radius 5, region width
			// 200, client width 400 gives 2.5 units on each side.
			r.Inflate( radius * m_rect.Width / this.ClientSize.Width,radius * m_rect.Height / this.ClientSize.Height);

			Tools tool = ((MainWnd)ParentForm).GetCreBarSelection();
			// A right click with no creation tool opens the selection menu when it lands on the
			// last selection. Elsewhere it clears the selection, and with nothing selected it
			// opens the view menu. With a creation tool chosen, a right click only drops that
			// tool.
			if(e.Button==MouseButtons.Right) //deleting!
			{
				if(tool==Tools.nothing)
					{
						if(m_rootData.m_nodes.selections.Count > 0)
						{
							Node node = m_rootData.m_nodes.GetLastSelection();
							{
								if(r.Contains(node.m_posX,node.m_posY))
									this.selMenu.Show(this,new Point(e.X,e.Y));
								else
								{
									m_rootData.m_nodes.selections.Clear();
									((MainWnd)ParentForm).RefreshMe(RefreshType.planeview | RefreshType.propertyWnd);
								}
							}
						}
						else
							this.viewMenu.Show(this,new Point(e.X,e.Y));
					}
				else
				{
					((MainWnd)ParentForm).DeselectCreBar();
				}
			}
			else if(e.Button == MouseButtons.Left && e.Clicks == 1)
			{
				//create new components or select some components
				switch(tool)
				{
					case Tools.unknown:
						break;
					case Tools.nothing:
						// Every node inside the hit rectangle is toggled, so overlapping nodes
						// flip together, and the main window refreshes once per hit.
						foreach (Node node in m_rootData.m_nodes)
						{
							if(r.Contains(node.m_posX,node.m_posY))
							{
								m_rootData.m_nodes.ToggleSelect(node);
								((MainWnd)ParentForm).RefreshMe(RefreshType.planeview | RefreshType.propertyWnd);
							}

						}
						break;
					case Tools.node:
					case Tools.synapse:
					case Tools.axon:
					case Tools.dendrite:
					case Tools.core:
						//create new Node

						Node newNode = new Node();
						// The new node goes at the exact clicked world position, with the current
						// tool as its type.
						newNode.m_posX = p.X;
						newNode.m_posY = p.Y;
						newNode.m_type = tool;

						m_rootData.m_nodes.Add(newNode);

						((MainWnd)ParentForm).RefreshMe();
						break;
				}
			}
		}

		private void PlaneView_Resize(object sender, System.EventArgs e)
		{
			// The pixel mapping depends on ClientSize, so the whole view is repainted after any
			// resize.
			this.Invalidate();
		}
		//func
		public void ConnSelection()
		{
			if(m_rootData==null)
				return;
			System.Collections.ArrayList selections = m_rootData.m_nodes.selections;
			if(selections.Count<2)
				return;

			// Links the selected nodes as a chain in selection order: A, B, C gives A to B and B
			// to C.
			for(int i=0;i<selections.Count-1;i++)
				m_rootData.m_nodes.connAtoB((Node)selections[i],(Node)selections[i+1]);
		}
		public void ConnSelectionC()
		{
			if(m_rootData==null)
				return;
			System.Collections.ArrayList selections = m_rootData.m_nodes.selections;
			if(selections.Count<3)
				return;

			ConnSelection();

			// ConnSelectionC closes that chain into a ring by linking the last node back to the
			// first, so it needs at least three nodes.
			m_rootData.m_nodes.connAtoB((Node)selections[selections.Count-1],(Node)selections[0]);
		}
		public void DelSelections()
		{
			if(m_rootData==null)
				return;

			System.Collections.ArrayList selections = m_rootData.m_nodes.selections;
			// A single selected node is removed outright.
			if(selections.Count==1)//just one , delete all
			{
				m_rootData.m_nodes.Remove((Node)selections[0]);
				return;
			}
			//2 or above, as u see
			if(selections.Count==0)
				return;
			bool noneToDel = true;

			// Walks neighbouring pairs as a ring, with the last node paired to the first, and
			// removes links both ways. For A, B, C the pairs are (A,B), (B,C) and (C,A); for just
			// A and B the pair is tried twice.
			for(int i=0;i<selections.Count;i++)
			{
				int index1 = i;
				int index2;
				if(i+1 == selections.Count)
					index2 = 0;
				else
					index2 = i+1;

				int id1 = ((Node)selections[index1]).m_ID;
				int id2 = ((Node)selections[index2]).m_ID;
			
				if(((Node)selections[index1]).RemoveConn(id2))
					noneToDel = false;
				if(((Node)selections[index2]).RemoveConn(id1))
					noneToDel = false;
			}
	
			// Only when none of those links existed are the selected nodes themselves removed. The
			// loop ends only once removing a node also empties its entry from selections.
			if(noneToDel)
			{
				while(selections.Count>0)
				{
					m_rootData.m_nodes.Remove((Node)selections[0]);
				}
			}
		}

		public RootData RootData { get{return m_rootData;} set{m_rootData=value;}}
		public void NewXmlData()
		{
			m_rootData = new RootData();
			m_rootData.m_header.XmlFilePath="";

			Node node = new Node();
			node.m_posX = 20;
			node.m_posY = 20;

			Node node2 = new Node();
			node2.m_posX +=100;
			// The second node is moved 100 units on each axis from its default position, not
			// placed at an absolute point.
			node2.m_posY +=100;

			m_rootData.m_nodes.Add(node);
			m_rootData.m_nodes.Add(node2);
		}
		public bool LoadXmlData(string path)
		{
			FileStream fstm = null;
			try
			{
				fstm = new FileStream(path,FileMode.Open);

				if(fstm!=null)
				{
					XmlSerializer xDS = new XmlSerializer(typeof(RootData));
					// m_rootData is replaced before the style file is read, so if the binary file
					// fails to load the XML data stays loaded while the method reports false.
					m_rootData = (RootData)xDS.Deserialize(fstm);
					fstm.Close();
					
					fstm = new FileStream(path+".binary",FileMode.Open);

					BinaryFormatter bf = new BinaryFormatter();
					bf.Binder = new MapCtl.PlotUIBinder();
					this.RootData.myUI = (PlotUI) bf.Deserialize(fstm);

					fstm.Close();
					return true;
				}
				
			}
			catch 
			{
				if(fstm!=null)
					fstm.Close();
				MessageBox.Show("file type is not right");
			}  //must be the right type
			return false;
		}
		public bool SaveAsXmlData(string path)
		{
			FileStream fstm = new FileStream(path,FileMode.OpenOrCreate);
			if(fstm!=null)
			{
				// The header, including the file's own path, is updated before serializing so the
				// written XML records where it was saved.
				RootData.UpdateHearder();

				this.RootData.m_header.XmlFilePath = path;
				// The file is opened with OpenOrCreate, so it is truncated first; otherwise a
				// shorter save would leave old bytes at the end.
				fstm.SetLength( 0 );
				XmlSerializer xDS = new XmlSerializer(typeof(RootData));
				
				xDS.Serialize(fstm,m_rootData);
				
				fstm.Close();

				// The plot style goes to a separate file named path plus ".binary", which
				// LoadXmlData reads back.
				fstm = new FileStream(path+".binary",FileMode.OpenOrCreate);

				fstm.SetLength( 0 );					
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fstm,this.RootData.myUI);
				fstm.Close();

				return true;
			}
			return false;
		}
		public bool SaveXmlData() { return SaveAsXmlData(m_rootData.m_header.XmlFilePath);}
		//help
		public void ResetToolBarCursor()
		{
			Tools tool = ((MainWnd)ParentForm).GetCreBarSelection();
			switch(tool)
			{
				case Tools.node:
				case Tools.synapse:
				case Tools.axon:
				case Tools.dendrite:
				case Tools.core:
					this.Cursor = System.Windows.Forms.Cursors.Cross;
					break;
				default:
					this.Cursor = Cursors.Default;						
					break;
			}
		}
		public void ShowProperty()
		{
			// One property window is kept and reused; a new one is made only after the previous
			// one has been closed and disposed.
			if(this.myViewProperty==null || this.myViewProperty.IsDisposed)
			{
				this.myViewProperty = new PlaneViewProperty();
				this.myViewProperty.MdiParent = this.ParentForm;
				myViewProperty.SetSelection(this);
				this.myViewProperty.Show();
			}
			else
				myViewProperty.Activate();
		}
		public void ShowXML()
		{
			if(this.myViewXml==null || this.myViewXml.IsDisposed)
			{
				this.myViewXml = new XMLviewer();
				this.myViewXml.MdiParent = this.ParentForm;
				myViewXml.InitText(m_rootData.m_header.XmlFilePath);
				this.myViewXml.Show();
			}
			else
				myViewXml.Activate();
		}

		private void menuXML_show_Click(object sender, System.EventArgs e)
		{
			ShowXML();
		}

		private void menuUIpro_show_Click(object sender, System.EventArgs e)
		{
			ShowProperty();
		}

		private void menuShowNodes_Click(object sender, System.EventArgs e)
		{
			WiseDrawing(wiseDrawingMtd.show_all);
			this.Invalidate();
		}

		private void StimulateSels_Click(object sender, System.EventArgs e)
		{
			Simulation sim = new Simulation();
			sim.MdiParent = this.ParentForm;
			sim.Show();
			// The window is shown before it gets data, and it gets the whole RootData, not just
			// the selected nodes.
			sim.LoadData(m_rootData);
		}

		public void OnSelectionChanged(RectangleF rect)
		{
			// Stores the region and repaints without notifying the main window, unlike
			// SetNewSelection.
			m_rect = rect;
			this.Invalidate();
		}

		public void SetNewSelection(RectangleF rect)
		{
			m_rect = rect;
			((MainWnd)ParentForm).RefreshMe(RefreshType.map_sel_changed);
		}

		private void EnLargeBtn_Click(object sender, System.EventArgs e)
		{
			int step = 2;
			RectangleF newRect = m_rect;
			// Grows the region by 2 pixels' worth on each side: width 200 in a 400-pixel client
			// gives dx 1, so the width becomes 202.
			float dx = step * m_rect.Width / this.ClientSize.Width;
			float dy = step * m_rect.Height / this.ClientSize.Height;
			newRect.Inflate(dx,dy);
			SetNewSelection(newRect);
			this.Invalidate();
		}

		private void ShrinkBtn_Click(object sender, System.EventArgs e)
		{
			int step = 2;
			RectangleF newRect = m_rect;
			float dx = step * m_rect.Width / this.ClientSize.Width;
			float dy = step * m_rect.Height / this.ClientSize.Height;
			// Same step as EnLargeBtn_Click but negative, so the region gets smaller by 2 pixels'
			// worth on each side.
			newRect.Inflate(-dx,-dy);
			SetNewSelection(newRect);
			this.Invalidate();
		}

		private void PopUpBtn_Click(object sender, System.EventArgs e)
		{
			if(m_rootData.m_nodes.GetLastSelection()!=null)
			{
				// With a selection, the popup holds copies of both menus, because a MenuItem can
				// belong to only one menu at a time.
				ContextMenu popMenu = new ContextMenu();
				foreach(MenuItem item in viewMenu.MenuItems)
					popMenu.MenuItems.Add(item.CloneMenu());
				foreach(MenuItem item in selMenu.MenuItems)
					popMenu.MenuItems.Add(item.CloneMenu());
				popMenu.Show(this,new Point(PopUpBtn.Right,PopUpBtn.Bottom));
			}
			else
				viewMenu.Show(this,new Point(PopUpBtn.Right,PopUpBtn.Bottom));
		}

		private void ShowIntegretor_Click(object sender, System.EventArgs e)
		{
			((MainWnd)ParentForm).NewIntegrator_Click(null,null);
		}
	}
}
