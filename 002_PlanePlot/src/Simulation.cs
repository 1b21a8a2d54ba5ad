/*
 * Plots recursive walks over a node graph. Run clears dataPoints and walks from each selected
 * node, or only the last one, through BuildData; BuildImageFromData then renders the collected
 * points into myImage, which Simulation_Paint stretches over the area right of panelLeft. Each
 * point's x is its depth in the walk and its y is the node's m_posY. GetBound plus a margin gives
 * m_rect, which ToClientPos and ToRealPos share with imgSize to map between data and pixels.
 * m_data must be set, normally through LoadData, before Run or BuildImageFromData, since both read
 * its nodes and myUI.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace PlanePlot
{
	/// <summary>
	/// Summary description for Simulation.
	/// </summary>
	public partial class Simulation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.TextBox MyText;
		private System.Windows.Forms.Button ShowMenu;
		private System.Windows.Forms.ContextMenu myMenu;
		private System.Windows.Forms.MenuItem saveImage;
		private System.Windows.Forms.MenuItem openFile;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem updateMenu;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem runMultiSel;
		private System.Windows.Forms.MenuItem runLastSel;
		private System.Windows.Forms.MenuItem Style_strip;
		private System.Windows.Forms.MenuItem Style_line;
		/// <summary>
		/// Holds the last rendered plot, or an image loaded through the Open item; Paint draws it
		/// scaled to the plot area.
		/// </summary>
		private Image myImage;
		/// <summary>
		/// BuildImageFromData sets imgSize and m_rect together: the pixel size and the data-space
		/// bounds that ToClientPos and ToRealPos map between.
		/// </summary>
		private Size imgSize;
		private RectangleF m_rect;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RootData m_data = null;
		public enum drawMtd {linePoints, strip};
		/// <summary>
		/// One visit in a walk: step is the depth (0 at the selected node), height is the node's
		/// m_posY and id is its m_ID.
		/// </summary>
		public class dataPoint
		{
			public float height = 0;
			public int step = 0;
			public int id = 0;
		}
		private ArrayList dataPoints = new ArrayList();
		public drawMtd draw_method = drawMtd.linePoints;
		/// <summary>
		/// Deepest step BuildData records, so with 10 a walk yields points at steps 0 to 10 at
		/// most.
		/// </summary>
		private int maxStep = 10;

		public Simulation()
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
			this.panelLeft = new System.Windows.Forms.Panel();
			this.MyText = new System.Windows.Forms.TextBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.ShowMenu = new System.Windows.Forms.Button();
			this.myMenu = new System.Windows.Forms.ContextMenu();
			this.saveImage = new System.Windows.Forms.MenuItem();
			this.openFile = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.updateMenu = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.runMultiSel = new System.Windows.Forms.MenuItem();
			this.runLastSel = new System.Windows.Forms.MenuItem();
			this.Style_strip = new System.Windows.Forms.MenuItem();
			this.Style_line = new System.Windows.Forms.MenuItem();
			this.panelLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.ShowMenu);
			this.panelLeft.Controls.Add(this.MyText);
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(208, 358);
			this.panelLeft.TabIndex = 0;
			// 
			// MyText
			// 
			this.MyText.AcceptsReturn = true;
			this.MyText.AcceptsTab = true;
			this.MyText.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.MyText.Location = new System.Drawing.Point(8, 40);
			this.MyText.Multiline = true;
			this.MyText.Name = "MyText";
			this.MyText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.MyText.Size = new System.Drawing.Size(192, 312);
			this.MyText.TabIndex = 0;
			this.MyText.Text = "textBox1";
			// 
			// splitter1
			// 
			this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitter1.Location = new System.Drawing.Point(208, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 358);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// ShowMenu
			// 
			this.ShowMenu.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ShowMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ShowMenu.Location = new System.Drawing.Point(152, 8);
			this.ShowMenu.Name = "ShowMenu";
			this.ShowMenu.Size = new System.Drawing.Size(48, 24);
			this.ShowMenu.TabIndex = 1;
			this.ShowMenu.Text = ">>>";
			this.ShowMenu.Click += new System.EventHandler(this.ShowMenu_Click);
			// 
			// myMenu
			// 
			this.myMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.saveImage,
																				   this.openFile,
																				   this.menuItem3,
																				   this.updateMenu,
																				   this.menuItem5});
			// 
			// saveImage
			// 
			this.saveImage.Index = 0;
			this.saveImage.Text = "Save Image...";
			this.saveImage.Click += new System.EventHandler(this.saveImage_Click);
			// 
			// openFile
			// 
			this.openFile.Index = 1;
			this.openFile.Text = "Open";
			this.openFile.Click += new System.EventHandler(this.openFile_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// updateMenu
			// 
			this.updateMenu.Index = 3;
			this.updateMenu.Text = "update";
			this.updateMenu.Click += new System.EventHandler(this.updateMenu_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.runMultiSel,
																					  this.runLastSel,
																					  this.Style_strip,
																					  this.Style_line});
			this.menuItem5.Text = "recalculate";
			// 
			// runMultiSel
			// 
			this.runMultiSel.Index = 0;
			this.runMultiSel.Text = "Multiple Selection";
			this.runMultiSel.Click += new System.EventHandler(this.runMultiSel_Click);
			// 
			// runLastSel
			// 
			this.runLastSel.Index = 1;
			this.runLastSel.Text = "Last Selection";
			this.runLastSel.Click += new System.EventHandler(this.runLastSel_Click);
			// 
			// Style_strip
			// 
			this.Style_strip.Index = 2;
			this.Style_strip.Text = "Show as Strip";
			this.Style_strip.Click += new System.EventHandler(this.Style_strip_Click);
			// 
			// Style_line
			// 
			this.Style_line.Index = 3;
			this.Style_line.Text = "Show as Line";
			this.Style_line.Click += new System.EventHandler(this.Style_line_Click);
			// 
			// Simulation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(552, 358);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panelLeft);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Simulation";
			this.Text = "Simulation";
			this.Resize += new System.EventHandler(this.Simulation_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Simulation_Paint);
			this.panelLeft.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		
		#region Simulation Main
		public void LoadData(RootData data)
		{
			m_data = data;
			// successs loading
			Run(RunType._default);
		}
		public enum RunType {_default, simuLast, simSels};
		/// <summary>
		/// Both branches clear dataPoints first, so each run replaces the previous plot rather than
		/// adding to it.
		/// </summary>
		public void Run(RunType type)
		{
			switch(type)
			{
				case RunType._default:
				case RunType.simSels:
					MyText.Text = "Simulation for all selections\r\nNodes includes:\r\n";
					dataPoints.Clear();
					foreach(Node node in m_data.m_nodes.selections)
					{
						MyText.Text += "node ID = "+node.m_ID.ToString()+"\r\n";
						BuildData(0, node);
					}
					// Build image
					BuildImageFromData(draw_method);
					// redraw display
					Invalidate();
					break;
				case RunType.simuLast:
					MyText.Text = "Simulation for all selections\r\nNodes includes:\r\n";
					dataPoints.Clear();
					Node lastNode = m_data.m_nodes.GetLastSelection();
					// With no last selection nothing is rebuilt: dataPoints stays empty while
					// myImage still shows the previous plot.
					if(lastNode!=null)
					{
						MyText.Text += "node ID = "+lastNode.m_ID.ToString()+"\r\n";
						BuildData(0, lastNode);
						// Build image
						BuildImageFromData(draw_method);
						// redraw display
						Invalidate();
					}
					break;
			}
		}
		/// <summary>
		/// Depth-first walk that records the node at step, then recurses at step+1 into every valid
		/// connection in index order. A node reached over several paths is recorded once per path,
		/// so the list can hold the same id more than once.
		/// </summary>
		public void BuildData(int step, Node node)
		{
			MyText.Text += "-->n"+node.m_ID.ToString();
			// add a data point
			dataPoint newData = new dataPoint();
			newData.height = node.m_posY;
			newData.step = step;
			newData.id = node.m_ID;
			dataPoints.Add(newData);
			int nLength = node.GetLength();

			// A node with a valid connection is not an end of line; at maxStep the walk stops
			// going deeper, so a closed loop ends there.
			bool bEndline = true;
			for(int i=0; i<nLength; i++)
			{
				if(node.TestConnAt(i))
				{
					bEndline = false;
					// The check sits inside the loop, so a node at maxStep is still marked as not
					// end of line even though none of its children is visited.
					if(step>=maxStep)
						break;
					Node conNode = m_data.m_nodes.GetWithID(node.m_connIDs[i].id);
					if(conNode!=null)
						BuildData(step + 1, conNode);
					else 
						MyText.Text += "error connection at n" + node.m_ID.ToString()+"conn"+i.ToString()+"thread blocked\r\n";
				}
			}

			if(bEndline)
				MyText.Text += "-->n" + node.m_ID.ToString()+" end of line: total steps "+step.ToString()+"\r\n";
			else if(step>=maxStep)
				MyText.Text += " We will stop here, too many recursions. total steps"+step.ToString()+"\r\n";
		}
		/// <summary>
		/// Maps data coordinates to image pixels. For example, with m_rect X=-2, Width=14 and an
		/// image 350 pixels wide, step 5 lands at 350*(7/14)=175. Y is not flipped, so greater
		/// heights plot lower in the image.
		/// </summary>
		public System.Drawing.Point ToClientPos(float x, float y)
		{
			return new Point((int)(imgSize.Width*((x-m_rect.X)/m_rect.Width)),
				(int)((imgSize.Height)*((y-m_rect.Y)/m_rect.Height)));
		}
		/// <summary>
		/// Inverse of ToClientPos for the same m_rect and imgSize.
		/// </summary>
		public System.Drawing.PointF ToRealPos(int x, int y)
		{
			return new PointF(m_rect.X + m_rect.Width*((float)x/(float)imgSize.Width),
											m_rect.Y + m_rect.Height*((float)y/(float)imgSize.Height));
		}
		/// <summary>
		/// Returns the smallest rectangle that contains every point's (step, height). An empty list
		/// gives the fixed 0,0,300,300, and a single point gives a 10 by 10 box centred on it; with
		/// more points the box starts as a zero-size rectangle at the first point and grows.
		/// </summary>
		public RectangleF GetBound()
		{
			RectangleF rect = new RectangleF(0,0, 300, 300);
			if(dataPoints.Count>1)
			{
				rect.X = ((dataPoint)dataPoints[0]).step;
				rect.Y = ((dataPoint)dataPoints[0]).height;
				rect.Width = 0;
				rect.Height = 0;
			}
			else if(dataPoints.Count==1)
			{
				rect.X = ((dataPoint)dataPoints[0]).step-5;
				rect.Y = ((dataPoint)dataPoints[0]).height-5;
				rect.Width = 10;
				rect.Height = 10;
			}
			float right, bottom;
			foreach(dataPoint data in dataPoints)
			{
				// Right and bottom are read before X and Y move, because changing X of a
				// RectangleF keeps Width and so would shift Right.
				right = rect.Right;
				bottom = rect.Bottom;
				rect.X = Math.Min(data.step, rect.X);
				rect.Y = Math.Min(data.height, rect.Y);
				rect.Width = Math.Max(data.step, right)-rect.X;
				rect.Height = Math.Max(data.height, bottom)-rect.Y;
			}
			return rect;
		}
		/// <summary>
		/// Finds the point a line is drawn from by scanning back from dP to the nearest point one
		/// step lower, which in depth-first order is the node it was reached from. For steps
		/// [0,1,2,1,2], the last point yields index 3. A step-0 point returns itself, giving a
		/// zero-length line, and a point not in the list returns null.
		/// </summary>
		public dataPoint GetLastStepDP(dataPoint dP)
		{
			for(int i = dataPoints.IndexOf(dP); i>=0; i--)
			{
				int curStep = ((dataPoint)dataPoints[i]).step;
				if(curStep<=0) return (dataPoint)dataPoints[i];
				else if(curStep==dP.step-1) return (dataPoint)dataPoints[i];
			}
			return null;
		}
		/// <summary>
		/// Draws dataPoints into myImage, sized to the area right of panelLeft where
		/// Simulation_Paint shows it: the step runs along x and the height along y.
		/// </summary>
		public void BuildImageFromData(drawMtd mtd)
		{
			// The image matches the area Paint fills, so it is drawn unscaled until the form is
			// resized.
			imgSize = new Size(ClientSize.Width - panelLeft.Size.Width, ClientSize.Height);
			m_rect = GetBound();
			// A walk on one step or at one height has a bound of zero width or height, which
			// ToClientPos would divide by; the margin keeps such points inside the image.
			m_rect.Inflate(m_rect.Width/10 + 1, m_rect.Height/10 + 1);

			// Colours, pen widths and the node radius come from m_data.myUI; after the margin
			// above, a bound 10 units wide becomes 14.
			PlotUI ui = m_data.myUI;
			myImage = new Bitmap(imgSize.Width, imgSize.Height);
			Graphics g = Graphics.FromImage(myImage);
			g.Clear(ui.colorBk);
			Pen nodePen = new Pen(ui.colorNode, ui.widthNode);
			Pen linePen = new Pen(ui.colorArrow, ui.widthArrow);
			foreach(dataPoint dp in dataPoints)
			{
				Point p = ToClientPos(dp.step, dp.height);
				// Strip mode draws a vertical bar from the image bottom up to each point; line
				// mode joins each point to its parent and circles it with radius rectRadius.
				if(mtd == drawMtd.strip)
				{
					g.DrawLine(nodePen, p.X, imgSize.Height, p.X, p.Y);
				}
				else
				{
					dataPoint lastDP = GetLastStepDP(dp);
					g.DrawLine(linePen, ToClientPos(lastDP.step, lastDP.height), p);
					Rectangle rect = new Rectangle(p, new Size(0, 0));
					rect.Inflate(ui.rectRadius, ui.rectRadius);
					g.DrawEllipse(nodePen, rect);
				}
			}
			linePen.Dispose();
			nodePen.Dispose();
			g.Dispose();
		}
		#endregion

		private void Simulation_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			// draw image
			if(myImage!=null)
				g.DrawImage(myImage,
					new Rectangle(panelLeft.Size.Width,0,
					ClientSize.Width-panelLeft.Size.Width,
					ClientSize.Height));
		}

		/// <summary>
		/// Resizing only repaints, so the old image is stretched to the new area until the next Run
		/// rebuilds it at the new size.
		/// </summary>
		private void Simulation_Resize(object sender, System.EventArgs e)
		{
			Invalidate();
		}
		#region menu items
		private void saveImage_Click(object sender, System.EventArgs e)
		{
			// save image
			if(myImage!=null)
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = "Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF|All files (*.*)|*.*";
				if( dlg.ShowDialog() == DialogResult.OK )
				{
					myImage.Save(dlg.FileName);
				}
			}
		}

		/// <summary>
		/// Available only once an image exists; the loaded file then replaces the plot until the
		/// next Run.
		/// </summary>
		private void openFile_Click(object sender, System.EventArgs e)
		{
			// load image
			if(myImage!=null)
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = "Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF|All files (*.*)|*.*";
				if( dlg.ShowDialog() == DialogResult.OK )
				{
					// Image.FromFile keeps the file locked while the image is in use; the image it
					// replaces is released.
					Image oldImage = myImage;
					myImage = Image.FromFile(dlg.FileName);
					oldImage.Dispose();
				}
			}
		}

		private void updateMenu_Click(object sender, System.EventArgs e)
		{
			// redraw display
			Invalidate();
		}

		private void runMultiSel_Click(object sender, System.EventArgs e)
		{
			Run(RunType.simSels);
		}

		private void runLastSel_Click(object sender, System.EventArgs e)
		{
			Run(RunType.simuLast);
		}

		/// <summary>
		/// Only the style is stored; Invalidate repaints the existing myImage, so the new style
		/// shows after the next Run rebuilds it.
		/// </summary>
		private void Style_strip_Click(object sender, System.EventArgs e)
		{
			draw_method = drawMtd.strip;
			Invalidate();
		}

		private void Style_line_Click(object sender, System.EventArgs e)
		{
			draw_method = drawMtd.linePoints;
			Invalidate();
		}
		private void ShowMenu_Click(object sender, System.EventArgs e)
		{
			// Opens the menu at the button's bottom-right corner.
			myMenu.Show(this, new Point(ShowMenu.Right, ShowMenu.Bottom));
		}
		#endregion
	}
}
