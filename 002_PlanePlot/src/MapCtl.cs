/*
 * Draws node layers as small squares scaled into the control and lets the user pick a rectangular
 * region of them. rebuildImage renders the layers into the cached bitmap myImage. It uses the
 * in-memory layers in dataList, or, when that list is empty, the layers read from each path in
 * fileList. Paint stretches that bitmap over the client area and, while working, draws the
 * selection m_rect over it. The mouse handlers map pixels to data coordinates through
 * GetBoundRect, update m_rect and raise the selection event. MouseDown copies myImage, so
 * rebuildImage, as SetMemLayer calls it, must have run first.
 */
namespace PlanePlot
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.IO;
	using System.Runtime.Serialization.Formatters.Binary;

	public partial class MapCtl : System.Windows.Forms.UserControl, IMapViewLayers
	{
		private System.Drawing.Image myImage;
		private System.ComponentModel.Container components;
		private Pen penDash = new Pen(Color.Blue);
		public ArrayList dataList = new ArrayList();
		public ArrayList fileList = new ArrayList();
		private bool bWorking;
		SelectionChanged selectionChanged = null;
		/// <summary>
		/// Selection in data coordinates, not pixels; selRect reads and writes this same field.
		/// </summary>
		public RectangleF m_rect;
	
		/// <summary>
		/// Drag rectangle in pixels. MouseDown resets it to zero size, and MouseUp treats a size
		/// that small as a click.
		/// </summary>
		private Rectangle tmpRect = new Rectangle();
		Point downPt = new Point();
		/// <summary>
		/// Copy of myImage taken at MouseDown, used as the clean background the rubber band is
		/// redrawn over.
		/// </summary>
		Image tempImg = null;

		public MapCtl()
		{
			InitializeComponent();
		}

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
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Name = "MapCtl";
			this.Size = new System.Drawing.Size(168, 152);
			this.Resize += new System.EventHandler(this.MapCtl_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MapCtl_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MapCtl_Paint);
			this.DoubleClick += new EventHandler(this.MapCtl_DoubleClick);
			this.MouseMove += new MouseEventHandler(this.MapCtl_MouseMove);
			this.MouseDown += new MouseEventHandler(this.MapCtl_MouseDown);

		}

		public void rebuildImage()
		{
			if (myImage != null)
				myImage.Dispose();
			myImage = new Bitmap(ClientSize.Width, ClientSize.Height);
			Graphics g = Graphics.FromImage(myImage);
			g.Clear(Color.White);

			// dataList takes precedence; fileList is read only when there is no in-memory layer.
			if (dataList.Count >= 1)
			{
				foreach (RootData data in dataList)
				{
					drawFromData(g, data);
				}
			}
			else if (fileList.Count >= 1)
			{
				foreach (string file_name in fileList)
				{
					FileStream file = null;
					try
					{
						file = new FileStream(file_name, System.IO.FileMode.Open);
						XmlSerializer serializer = new XmlSerializer(typeof(RootData));
						RootData data = (RootData)serializer.Deserialize(file);
						file.Close();

						// Each layer needs two files: the XML data at the path and its PlotUI
						// style at the same path plus ".binary". A failure in either, including a
						// type PlotUIBinder rejects, skips that layer with a message.
						file = new FileStream(file_name + ".binary", System.IO.FileMode.Open);
						BinaryFormatter formatter = new BinaryFormatter();
						formatter.Binder = new PlotUIBinder();
						data.myUI = (PlotUI)formatter.Deserialize(file);
						file.Close();
						drawFromData(g, data);
					}
					catch
					{
						if (file != null)
							file.Close();
						MessageBox.Show("file:" + file_name + " is not valid, this layer will not be draw");
					}
				}
			}
			g.Dispose();
		}
	
		/// <summary>
		/// Pen colour and width come from the layer's own PlotUI, so data.myUI must be set.
		/// </summary>
		public void drawFromData(Graphics g, RootData data)
		{
			if (data == null)
				return;

			RectangleF bound_rect = GetBoundRect(data);

			PlotUI ui = data.myUI;

			Pen penOfDot = new Pen(ui.colorNode,ui.widthNode);

			foreach(Node node in data.m_nodes)
			{
				// Maps data to pixels linearly: with bound X=-10, Width=120 and a 240 px client,
				// m_posX 50 lands at 240*(60/120)=120 px; Y grows downward as on screen.
				Rectangle rectangle = new Rectangle(new Point((int)((ClientSize.Width * ((node.m_posX - bound_rect.X) / bound_rect.Width))), (int)((ClientSize.Height * (((node.m_posY - bound_rect.Y) / bound_rect.Height))))), new Size(0,0));
				// Growing a zero-size rectangle by the pen width gives a square of side
				// 2*widthNode centred on the node.
				rectangle.Inflate((int)penOfDot.Width, (int)penOfDot.Width);
				g.DrawRectangle(penOfDot, rectangle);
			}

			penOfDot.Dispose();
		}
		
		private void MapCtl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (myImage != null)
			{
				g.DrawImage(myImage, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height));

				if (working)
				{
					RootData selectedLayer = GetMemData();
					if (selectedLayer != null)
						DrawLayer(g, selectedLayer, m_rect);
				}
			}
		}

		private void MapCtl_Resize(object sender, System.EventArgs e)
		{
			// Only repaints; the bitmap built at the old size is stretched to the new client area
			// until rebuildImage runs again.
			Invalidate();
		}

		public void SetMemLayer(RootData data, RectangleF rect)
		{
			m_rect = rect;
			dataList.Clear();
			fileList.Clear();
			dataList.Add(data);
			rebuildImage();
			Invalidate();
		}

		public bool working
		{
			get { return bWorking; } 
			set { bWorking = value; }
		}

		/// <summary>
		/// Handlers are combined into selectionChanged, and FireSelectionChanged invokes them.
		/// </summary>
		public event SelectionChanged selectionEvent
		{
			add { selectionChanged += value; }
			remove { selectionChanged -= value; }
		}

		public void FireSelectionChanged(RectangleF rect)
		{
			if (selectionChanged != null)
			{
				selectionChanged(rect);
			}
		}

		public RectangleF selRect
		{
			get { return m_rect; }
			set {m_rect = value; }
		}

		public RootData GetMemData()
		{
			if (dataList.Count >= 1)
				return (RootData)dataList[0];
			else
				return null;
		}

		public RectangleF GetBoundRect(RootData data)
		{
			RectangleF rect = data.GetBound();
			// Pads each side by a tenth, so a bound {0,0,100,50} becomes {-10,-5,120,60} and edge
			// nodes stay off the border.
			rect.Inflate(rect.Width/10, rect.Height/10);
			return rect;
		}

		public void DrawLayer(Graphics g, RootData data, RectangleF selRect)
		{
			if (data == null)
				return;

			RectangleF bound_rect = GetBoundRect(data);
			// Inverse of the node mapping: a 20-wide selection in a 120-wide bound on a 240 px
			// client is drawn 40 px wide.
			Rectangle rect = new Rectangle((int)(ClientSize.Width * ((selRect.Left - bound_rect.X) / bound_rect.Width)), 
				(int)(ClientSize.Height * ((selRect.Top - bound_rect.Y) / bound_rect.Height)), 
				(int)(selRect.Width * ClientSize.Width / bound_rect.Width), 
				(int)(selRect.Height * ClientSize.Height / bound_rect.Height));

			g.DrawRectangle(penDash, rect);
		}


		private void MapCtl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (working)
				{
					RootData data = GetMemData();
					if (data != null)
					{
						RectangleF bound_rect = GetBoundRect(data);
						// Drags under 3 px in either direction count as a click.
						int sensitivity = 3;
						if (tmpRect.Width < sensitivity || tmpRect.Height < sensitivity)
						{
							// A click keeps the selection size and centres it on the point: bound
							// {-10,-5,120,60} on 240x120 px, click (120,60) gives centre (50,25),
							// so a 20x10 selection starts at (40,20); Intersect then clips it to
							// the bound.
							m_rect.X = bound_rect.X + bound_rect.Width * ((float)(e.X) / (float)ClientSize.Width);
							m_rect.Y = bound_rect.Y + bound_rect.Height * ((float)(e.Y) / (float)ClientSize.Height);
							m_rect.Offset(-m_rect.Width / 2, -m_rect.Height / 2);
							m_rect.Intersect(bound_rect);
						}
						else
						{
							m_rect.X = bound_rect.X + bound_rect.Width * ((float)(tmpRect.X) / (float)ClientSize.Width);
							m_rect.Y = bound_rect.Y + bound_rect.Height * ((float)(tmpRect.Y) / (float)ClientSize.Height);
							m_rect.Width = bound_rect.Width * ((float)(tmpRect.Width) / (float)ClientSize.Width);
							m_rect.Height = bound_rect.Height * ((float)(tmpRect.Height) / (float)ClientSize.Height);
						}
						Invalidate();
						FireSelectionChanged(m_rect);
					}
				}
			}
		}

		private void MapCtl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (working)
			{
				RootData data = GetMemData();
				if (data == null)
					return;

				if (e.Button == MouseButtons.Left)
				{
					downPt.X = e.X;
					downPt.Y = e.Y;
					tmpRect.Location = downPt;
					tmpRect.Size = new Size(0, 0);
					// The previous snapshot is released before a fresh copy of the current bitmap
					// is taken.
					if (tempImg != null)
						tempImg.Dispose();
					tempImg = (Image)myImage.Clone();
				}
			}
		}

		/// <summary>
		/// While the left button drags, shows the rubber band: the image taken at MouseDown with
		/// the rectangle between the down point and the pointer drawn on it.
		/// </summary>
		private void MapCtl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (working && e.Button == MouseButtons.Left && tempImg != null)
			{
				// Min and Abs normalize any drag direction: down (50,40) and pointer (20,60) give
				// {20,40,30,20}.
				tmpRect = new Rectangle(Math.Min(downPt.X, e.X), Math.Min(downPt.Y, e.Y),
					Math.Abs(e.X - downPt.X), Math.Abs(e.Y - downPt.Y));
				// Drawn straight to the screen instead of invalidating, so the next Paint replaces
				// the band with the stored m_rect.
				Graphics g = CreateGraphics();
				g.DrawImage(tempImg, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height));
				g.DrawRectangle(penDash, tmpRect);
				g.Dispose();
			}
		}

		private void MapCtl_DoubleClick(object sender, EventArgs e)
		{
			if (working)
			{
				RootData data = GetMemData();
				if (data != null)
				{
					m_rect = GetBoundRect(data);
					Invalidate();
					FireSelectionChanged(m_rect);
				}
			}
		}

		/// <summary>
		/// Resolves type names during binary deserialization of PlotUI and accepts only the listed
		/// types.
		/// </summary>
		internal sealed class PlotUIBinder : System.Runtime.Serialization.SerializationBinder
		{
			private static readonly Type[] plotUITypes = { typeof(PlotUI), typeof(Color), typeof(Font), typeof(FontStyle), typeof(GraphicsUnit) };

			public override Type BindToType(string assemblyName, string typeName)
			{
				// Only the simple assembly name is compared, so version, culture and key token in
				// the stream are ignored.
				string simpleName = new System.Reflection.AssemblyName(assemblyName).Name;
				foreach (Type t in plotUITypes)
				{
					if (t.FullName == typeName && t.Assembly.GetName().Name == simpleName)
						return t;
				}
				// Any other type throws, and rebuildImage catches that as an invalid file.
				throw new System.Runtime.Serialization.SerializationException("Unexpected type " + typeName);
			}
		}
	}
}
