/*
 * A tool window that keeps a list of XML layer files as rows of a "Layers" table, shows that table
 * in a grid, and draws the shown layers in a MapCtl. New builds an empty table, Open replaces the
 * set from a file carrying an inline schema, and Save as writes the set back with its schema. Add
 * appends a row for a chosen file and Delete removes the current row. Update copies the paths of
 * rows marked Show into the map control's file list and redraws it. Most handlers return while no
 * set exists, so New or Open comes first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Text;
using System.IO;
using System.Data;
using System.Xml;

namespace PlanePlot
{
	/// <summary>
	/// Summary description for IntegratorWnd.
	/// </summary>
	public class IntegratorWnd : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel2;
		private MapCtl mapViewCtl;
		private System.Windows.Forms.Button UpdateBtn;
		private System.Windows.Forms.Button SaveBtn;
		private System.Windows.Forms.DataGrid dataGridLayer;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem NewLayers;
		private System.Windows.Forms.MenuItem LoadLayers;
		private System.Windows.Forms.MenuItem saveasLayers;
		private System.Windows.Forms.MenuItem saveLayers;
		private System.Windows.Forms.Button HideLayerBtn;
		private System.Windows.Forms.Button DeleteLayer;
		private System.Windows.Forms.Button AddLayer;
		
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Stays null until New or Open. Every handler reads it, and the grid is bound to its
		/// Layers table.
		/// </summary>
		private System.Data.DataSet m_LayerDS = null;

		public IntegratorWnd()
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.dataGridLayer = new System.Windows.Forms.DataGrid();
			this.AddLayer = new System.Windows.Forms.Button();
			this.HideLayerBtn = new System.Windows.Forms.Button();
			this.DeleteLayer = new System.Windows.Forms.Button();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.mapViewCtl = new PlanePlot.MapCtl();
			this.UpdateBtn = new System.Windows.Forms.Button();
			this.SaveBtn = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.NewLayers = new System.Windows.Forms.MenuItem();
			this.LoadLayers = new System.Windows.Forms.MenuItem();
			this.saveasLayers = new System.Windows.Forms.MenuItem();
			this.saveLayers = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridLayer)).BeginInit();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.dataGridLayer);
			this.panel1.Controls.Add(this.AddLayer);
			this.panel1.Controls.Add(this.HideLayerBtn);
			this.panel1.Controls.Add(this.DeleteLayer);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(464, 160);
			this.panel1.TabIndex = 4;
			// 
			// dataGridLayer
			// 
			this.dataGridLayer.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.dataGridLayer.DataMember = "";
			this.dataGridLayer.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridLayer.Location = new System.Drawing.Point(8, 8);
			this.dataGridLayer.Name = "dataGridLayer";
			this.dataGridLayer.Size = new System.Drawing.Size(440, 112);
			this.dataGridLayer.TabIndex = 2;
			// 
			// AddLayer
			// 
			this.AddLayer.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.AddLayer.Location = new System.Drawing.Point(8, 128);
			this.AddLayer.Name = "AddLayer";
			this.AddLayer.Size = new System.Drawing.Size(112, 24);
			this.AddLayer.TabIndex = 1;
			this.AddLayer.Text = "Add layer...";
			this.AddLayer.Click += new System.EventHandler(this.AddLayer_Click);
			// 
			// HideLayerBtn
			// 
			this.HideLayerBtn.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.HideLayerBtn.Location = new System.Drawing.Point(352, 128);
			this.HideLayerBtn.Name = "HideLayerBtn";
			this.HideLayerBtn.Size = new System.Drawing.Size(96, 24);
			this.HideLayerBtn.TabIndex = 1;
			this.HideLayerBtn.Text = "Hide/Unhide";
			// 
			// DeleteLayer
			// 
			this.DeleteLayer.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.DeleteLayer.Location = new System.Drawing.Point(128, 128);
			this.DeleteLayer.Name = "DeleteLayer";
			this.DeleteLayer.Size = new System.Drawing.Size(112, 24);
			this.DeleteLayer.TabIndex = 1;
			this.DeleteLayer.Text = "Delete layer";
			this.DeleteLayer.Click += new System.EventHandler(this.DeleteLayer_Click);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 160);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(464, 3);
			this.splitter1.TabIndex = 5;
			this.splitter1.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.mapViewCtl);
			this.panel2.Controls.Add(this.UpdateBtn);
			this.panel2.Controls.Add(this.SaveBtn);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 163);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(464, 195);
			this.panel2.TabIndex = 6;
			// 
			// mapViewCtl
			// 
			this.mapViewCtl.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.mapViewCtl.Location = new System.Drawing.Point(8, 8);
			this.mapViewCtl.Name = "mapViewCtl";
			this.mapViewCtl.Size = new System.Drawing.Size(344, 176);
			this.mapViewCtl.TabIndex = 0;
			// 
			// UpdateBtn
			// 
			this.UpdateBtn.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.UpdateBtn.Location = new System.Drawing.Point(360, 8);
			this.UpdateBtn.Name = "UpdateBtn";
			this.UpdateBtn.Size = new System.Drawing.Size(96, 24);
			this.UpdateBtn.TabIndex = 1;
			this.UpdateBtn.Text = "Update";
			this.UpdateBtn.Click += new System.EventHandler(this.UpdateBtn_Click);
			// 
			// SaveBtn
			// 
			this.SaveBtn.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.SaveBtn.Location = new System.Drawing.Point(360, 48);
			this.SaveBtn.Name = "SaveBtn";
			this.SaveBtn.Size = new System.Drawing.Size(96, 24);
			this.SaveBtn.TabIndex = 1;
			this.SaveBtn.Text = "Save to...";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.NewLayers,
																					  this.LoadLayers,
																					  this.saveasLayers,
																					  this.saveLayers});
			this.menuItem1.Text = "File";
			// 
			// NewLayers
			// 
			this.NewLayers.Index = 0;
			this.NewLayers.Text = "New";
			this.NewLayers.Click += new System.EventHandler(this.NewLayers_Click);
			// 
			// LoadLayers
			// 
			this.LoadLayers.Index = 1;
			this.LoadLayers.Text = "Open...";
			this.LoadLayers.Click += new System.EventHandler(this.LoadLayers_Click);
			// 
			// saveasLayers
			// 
			this.saveasLayers.Index = 2;
			this.saveasLayers.Text = "Save as";
			this.saveasLayers.Click += new System.EventHandler(this.saveasLayers_Click);
			// 
			// saveLayers
			// 
			this.saveLayers.Index = 3;
			this.saveLayers.Text = "Save";
			// 
			// IntegratorWnd
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(464, 358);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Menu = this.mainMenu1;
			this.Name = "IntegratorWnd";
			this.Text = "IntegratorWnd";
			this.TopMost = true;
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridLayer)).EndInit();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void AddLayer_Click(object sender, System.EventArgs e)
		{
			// AddFileLayer needs the Layers table, so nothing happens before New or Open.
			if(m_LayerDS==null)
				return;

			OpenFileDialog fd = new OpenFileDialog();
			fd.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
			fd.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*" ;

			if (fd.ShowDialog()== DialogResult.OK)
			{
				this.AddFileLayer(fd.FileName);
			}
		}

		private void DeleteLayer_Click(object sender, System.EventArgs e)
		{
			// Like Add, this needs the Layers table that New or Open creates.
			if(m_LayerDS==null)
				return;

			// The grid shows the table through its default view, so the current row index points
			// into that view; on the grid's empty new row there is nothing to delete.
			DataTable tbl = m_LayerDS.Tables["Layers"];
			int row = dataGridLayer.CurrentRowIndex;
			if(row >= 0 && row < tbl.DefaultView.Count)
				tbl.Rows.Remove(tbl.DefaultView[row].Row);
		}
		
		#region DataSet initialize Section
		public void NewDataSet()
		{
			// Replaces any earlier set. The grid keeps showing the old table until BindDataSet
			// runs, which is why NewLayers_Click calls it right after.
			m_LayerDS = new DataSet("LayerDataSet"); // create the DataSet object
			DataTable dtb = new DataTable("Layers");
			dtb.Columns.Add("ID", System.Type.GetType("System.Int32"));
			dtb.Columns.Add("Show", System.Type.GetType("System.Boolean"));
			dtb.Columns.Add("XmlFilePath", System.Type.GetType("System.String"));
			// Column names, spaces included, are used literally by AddFileLayer and
			// UpdateBtn_Click.
			dtb.Columns.Add("height offset", System.Type.GetType("System.Single"));
			dtb.Columns.Add("id offset", System.Type.GetType("System.Int32"));	
			m_LayerDS.Tables.Add(dtb);
		}

		public void NewLayers_Click(object sender, System.EventArgs e)
		{
			this.NewDataSet();
			this.BindDataSet();
		}

		private void LoadLayers_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
			fd.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*" ;

			if (fd.ShowDialog()== DialogResult.OK)
			{
				try
				{
					// The file is read into a new DataSet, which replaces the old one only when it
					// holds the Layers table; a file that fails leaves the old list in place.
					DataSet layerDS = new DataSet();
					XmlReaderSettings settings = new XmlReaderSettings();
					// A DOCTYPE in the file raises an exception, which the catch below reports.
					// With no resolver, no outside resource is fetched.
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					using(XmlReader reader = XmlReader.Create(fd.FileName, settings))
					{
						// ReadSchema takes table and column types from the schema inside the file,
						// as written by Save as with WriteSchema.
						layerDS.ReadXml(reader,XmlReadMode.ReadSchema);
					}
					if(layerDS.Tables["Layers"]==null)
						throw new DataException("no Layers table");
					m_LayerDS = layerDS;
					this.BindDataSet();
					// Update ignores its arguments, so passing nulls is enough to show the loaded
					// layers at once.
					this.UpdateBtn_Click(null,null);
				}
				catch
				{
					// This message covers unreadable files, bad XML, a missing Layers table, and
					// also any exception thrown while updating the map after the new set has been
					// taken.
					MessageBox.Show("invalid data type for layers information");
				}
			}
		}

		private void saveasLayers_Click(object sender, System.EventArgs e)
		{
			if(m_LayerDS==null)
				return;

			SaveFileDialog sd = new SaveFileDialog();
			sd.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";

			if (sd.ShowDialog()== DialogResult.OK)
			{
				// The embedded schema lets Open rebuild the column types exactly.
				m_LayerDS.WriteXml(sd.FileName,XmlWriteMode.WriteSchema);
			}
		}

		public void BindDataSet()
		{
			// Needs m_LayerDS set. The empty member binds the table itself.
			this.dataGridLayer.SetDataBinding(m_LayerDS.Tables["Layers"],"");
		}
		#endregion

		#region control events
		public void UpdateBtn_Click(object sender, System.EventArgs e)
		{	
			if(m_LayerDS==null)
				return;

			DataTable tbl = m_LayerDS.Tables["Layers"];
			// The list is rebuilt from scratch each time, so hidden or deleted rows drop out.
			this.mapViewCtl.fileList.Clear();
			foreach(DataRow drow in tbl.Rows)
			{
				try
				{
					// A Show value of DBNull, such as from a row added in the grid and left empty,
					// fails the cast, and that row is skipped by the empty catch.
					if((bool)drow["Show"]==true)
						this.mapViewCtl.fileList.Add(drow["XmlFilePath"].ToString());
				}
				catch
				{ 
				}
			}
			
			// The image is rebuilt from the new list before a repaint is requested.
			this.mapViewCtl.rebuildImage();
			this.mapViewCtl.Invalidate();
		}
		public void AddFileLayer(string xmlFilePath)
		{
			DataTable tbl = m_LayerDS.Tables["Layers"];
			DataRow drow = tbl.NewRow();
			// ID is the row count before adding. With rows 0 and 1 present, the new row gets 2.
			drow["ID"] = tbl.Rows.Count;
			drow["Show"] = true;
			drow["XmlFilePath"]=xmlFilePath;
			drow["height offset"]=0;
			drow["id offset"]=0;
			tbl.Rows.Add(drow);
		}
		#endregion
	}
}
