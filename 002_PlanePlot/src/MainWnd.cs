/*
 * Main MDI window that hosts a guide panel, a property panel, an objects list, two toolbars and
 * PlaneView child windows. Toolbar clicks are dispatched by button position, and file commands are
 * passed on to guideWnd. Creation-bar positions 2 to 6 form a group where only one toggle stays
 * pushed, and GetCreBarSelection reads that group back as a Tools value. RefreshMe takes a set of
 * RefreshType flags and updates the objects list, the property panel and the plane views. The
 * active PlaneView comes from ActiveMdiChild, and GetCurrentData is derived from it, so the
 * data-dependent commands do nothing when no PlaneView is active.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PlanePlot 
{
	public class MainWnd : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ImageList toolbar;
		private System.Windows.Forms.StatusBar statusBar1;
		private PlanePlot.GuideWnd guideWnd;
		private PlanePlot.PropertyWnd propertyWnd; 
		private System.Windows.Forms.ToolBar mainBar;
		/// <summary>
		/// Button handlers and GetCreBarSelection use positions in this bar's Buttons collection,
		/// so reordering the AddRange list in InitializeComponent changes which actions fire.
		/// </summary>
		private System.Windows.Forms.ToolBar creationBar;
		private PlanePlot.ObjectsViewWnd objectsViewWnd;		
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem New;
		private System.Windows.Forms.MenuItem SaveFile;
		private System.Windows.Forms.MenuItem Exit;
		private System.Windows.Forms.MenuItem OpenFile;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem AboutMe;
		private System.Windows.Forms.ToolBarButton FileNew;
		private System.Windows.Forms.ToolBarButton FileOpen;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton FileSave;
		private System.Windows.Forms.ToolBarButton Help;
		private System.Windows.Forms.ToolBarButton Separator1;
		private System.Windows.Forms.ToolBarButton Separator;
		private System.Windows.Forms.ToolBarButton OpenDb;
		private System.Windows.Forms.ToolBarButton Core;
		private System.Windows.Forms.ToolBarButton Node;
		private System.Windows.Forms.ToolBarButton Line;
		private System.Windows.Forms.ToolBarButton Axon;
		private System.Windows.Forms.ToolBarButton Synapse;
		private System.Windows.Forms.ToolBarButton sep;
		private System.Windows.Forms.ContextMenu creation;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem CreateCore;
		private System.Windows.Forms.MenuItem CreateNode;
		private System.Windows.Forms.ToolBarButton DropDown;
		private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.ToolBarButton ConnSelections;
        private System.Windows.Forms.ToolBarButton ConnSelectionsC;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton delete;
		private System.Windows.Forms.MenuItem showViewProperty;
		private System.Windows.Forms.MenuItem ShowHeaderInfo;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem Pereferences;
        private System.Windows.Forms.MenuItem SaveAs;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.MenuItem NewPlaneView;
        private System.Windows.Forms.MenuItem NewIntegrator;
		private System.ComponentModel.IContainer components;

		public MainWnd()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released on an explicit dispose; the base class runs on
			// both paths.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainWnd));
			this.toolbar = new System.Windows.Forms.ImageList(this.components);
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.guideWnd = new PlanePlot.GuideWnd();
			this.propertyWnd = new PlanePlot.PropertyWnd();
			this.mainBar = new System.Windows.Forms.ToolBar();
			this.FileNew = new System.Windows.Forms.ToolBarButton();
			this.FileOpen = new System.Windows.Forms.ToolBarButton();
			this.FileSave = new System.Windows.Forms.ToolBarButton();
			this.Separator1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.Separator = new System.Windows.Forms.ToolBarButton();
			this.Help = new System.Windows.Forms.ToolBarButton();
			this.creationBar = new System.Windows.Forms.ToolBar();
			this.OpenDb = new System.Windows.Forms.ToolBarButton();
			this.sep = new System.Windows.Forms.ToolBarButton();
			this.Core = new System.Windows.Forms.ToolBarButton();
			this.Node = new System.Windows.Forms.ToolBarButton();
			this.Line = new System.Windows.Forms.ToolBarButton();
			this.Axon = new System.Windows.Forms.ToolBarButton();
			this.Synapse = new System.Windows.Forms.ToolBarButton();
			this.DropDown = new System.Windows.Forms.ToolBarButton();
			this.creation = new System.Windows.Forms.ContextMenu();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.CreateCore = new System.Windows.Forms.MenuItem();
			this.CreateNode = new System.Windows.Forms.MenuItem();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.ConnSelections = new System.Windows.Forms.ToolBarButton();
			this.ConnSelectionsC = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.delete = new System.Windows.Forms.ToolBarButton();
			this.objectsViewWnd = new PlanePlot.ObjectsViewWnd();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.New = new System.Windows.Forms.MenuItem();
			this.NewPlaneView = new System.Windows.Forms.MenuItem();
			this.NewIntegrator = new System.Windows.Forms.MenuItem();
			this.OpenFile = new System.Windows.Forms.MenuItem();
			this.SaveAs = new System.Windows.Forms.MenuItem();
			this.SaveFile = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.Exit = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.showViewProperty = new System.Windows.Forms.MenuItem();
			this.ShowHeaderInfo = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.Pereferences = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.AboutMe = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.SuspendLayout();
			// 
			// toolbar
			// 
			this.toolbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.toolbar.ImageSize = new System.Drawing.Size(16, 16);
			this.toolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbar.ImageStream")));
			this.toolbar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 451);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(704, 22);
			this.statusBar1.TabIndex = 0;
			this.statusBar1.Text = "statusBar1";
			// 
			// guideWnd
			// 
			this.guideWnd.Dock = System.Windows.Forms.DockStyle.Left;
			this.guideWnd.Name = "guideWnd";
			this.guideWnd.Size = new System.Drawing.Size(192, 451);
			this.guideWnd.TabIndex = 1;
            // 
            // propertyWnd
            // 
            this.propertyWnd.Dock = System.Windows.Forms.DockStyle.Right;
			this.propertyWnd.Location = new System.Drawing.Point(520, 0);
			this.propertyWnd.Name = "propertyWnd";
			this.propertyWnd.Size = new System.Drawing.Size(184, 451);
			this.propertyWnd.TabIndex = 2;
			// 
			// mainBar
			// 
			this.mainBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.mainBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.FileNew,
																					   this.FileOpen,
																					   this.FileSave,
																					   this.Separator1,
																					   this.toolBarButton3,
																					   this.toolBarButton4,
																					   this.toolBarButton5,
																					   this.Separator,
																					   this.Help});
			this.mainBar.DropDownArrows = true;
			this.mainBar.ImageList = this.toolbar;
			this.mainBar.Location = new System.Drawing.Point(192, 0);
			this.mainBar.Name = "mainBar";
			this.mainBar.ShowToolTips = true;
			this.mainBar.Size = new System.Drawing.Size(328, 25);
			this.mainBar.TabIndex = 3;
			this.mainBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.mainBar_ButtonClick);
			// 
			// FileNew
			// 
			this.FileNew.ImageIndex = 0;
			// 
			// FileOpen
			// 
			this.FileOpen.ImageIndex = 1;
			// 
			// FileSave
			// 
			this.FileSave.ImageIndex = 7;
			// 
			// Separator1
			// 
			this.Separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.ImageIndex = 2;
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.ImageIndex = 4;
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.ImageIndex = 3;
			// 
			// Separator
			// 
			this.Separator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Help
			// 
			this.Help.ImageIndex = 5;
			// 
			// creationBar
			// 
			this.creationBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.creationBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.OpenDb,
																						   this.sep,
																						   this.Core,
																						   this.Node,
																						   this.Line,
																						   this.Axon,
																						   this.Synapse,
																						   this.DropDown,
																						   this.toolBarButton1,
																						   this.ConnSelections,
																						   this.ConnSelectionsC,
																						   this.toolBarButton2,
																						   this.delete});
			this.creationBar.DropDownArrows = true;
			this.creationBar.ImageList = this.toolbar;
			this.creationBar.Location = new System.Drawing.Point(192, 25);
			this.creationBar.Name = "creationBar";
			this.creationBar.ShowToolTips = true;
			this.creationBar.Size = new System.Drawing.Size(328, 25);
			this.creationBar.TabIndex = 4;
			this.creationBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.creationBar_ButtonClick);
			// 
			// OpenDb
			// 
			this.OpenDb.ImageIndex = 1;
			this.OpenDb.ToolTipText = "Open Database from file";
			// 
			// sep
			// 
			this.sep.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Core
			// 
			this.Core.ImageIndex = 6;
			this.Core.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// Node
			// 
			this.Node.ImageIndex = 8;
			this.Node.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// Line
			// 
			this.Line.ImageIndex = 11;
			this.Line.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// Axon
			// 
			this.Axon.ImageIndex = 12;
			this.Axon.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// Synapse
			// 
			this.Synapse.ImageIndex = 10;
			this.Synapse.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// DropDown
			// 
			this.DropDown.DropDownMenu = this.creation;
			this.DropDown.ImageIndex = 1;
			this.DropDown.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			// 
			// creation
			// 
			this.creation.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItem8,
																					 this.CreateCore,
																					 this.CreateNode});
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 0;
			this.menuItem8.Text = "Open DB";
			// 
			// CreateCore
			// 
			this.CreateCore.Index = 1;
			this.CreateCore.Text = "Create Core";
			// 
			// CreateNode
			// 
			this.CreateNode.Index = 2;
			this.CreateNode.Text = "Create Node";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// ConnSelections
			// 
			this.ConnSelections.ImageIndex = 13;
			// 
			// ConnSelectionsC
			// 
			this.ConnSelectionsC.ImageIndex = 14;
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// delete
			// 
			this.delete.ImageIndex = 15;
			// 
			// objectsViewWnd
			// 
			this.objectsViewWnd.Dock = System.Windows.Forms.DockStyle.Right;
			this.objectsViewWnd.Location = new System.Drawing.Point(370, 50);
			this.objectsViewWnd.Name = "objectsViewWnd";
			this.objectsViewWnd.Size = new System.Drawing.Size(150, 401);
			this.objectsViewWnd.TabIndex = 5;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem2,
																					  this.menuItem6,
																					  this.menuItem9});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.New,
																					  this.OpenFile,
																					  this.SaveAs,
																					  this.SaveFile,
																					  this.menuItem7,
																					  this.Exit});
			this.menuItem1.Text = "File";
			// 
			// New
			// 
			this.New.Index = 0;
			this.New.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				this.NewPlaneView,
																				this.NewIntegrator});
			this.New.Text = "New";
			// 
			// NewPlaneView
			// 
			this.NewPlaneView.Index = 0;
			this.NewPlaneView.Text = "New PlaneView";
			this.NewPlaneView.Click += new System.EventHandler(this.New_Click);
			// 
			// NewIntegrator
			// 
			this.NewIntegrator.Index = 1;
			this.NewIntegrator.Text = "New Integrator";
			this.NewIntegrator.Click += new System.EventHandler(this.NewIntegrator_Click);
			// 
			// OpenFile
			// 
			this.OpenFile.Index = 1;
			this.OpenFile.Text = "Open";
			this.OpenFile.Click += new System.EventHandler(this.OpenFile_Click);
			// 
			// SaveAs
			// 
			this.SaveAs.Index = 2;
			this.SaveAs.Text = "Save as ...";
			this.SaveAs.Click += new System.EventHandler(this.SaveAs_Click);
			// 
			// SaveFile
			// 
			this.SaveFile.Index = 3;
			this.SaveFile.Text = "Save";
			this.SaveFile.Click += new System.EventHandler(this.SaveFile_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 4;
			this.menuItem7.Text = "-";
			// 
			// Exit
			// 
			this.Exit.Index = 5;
			this.Exit.Text = "Exit";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem3,
																					  this.menuItem11,
																					  this.showViewProperty,
																					  this.ShowHeaderInfo,
																					  this.menuItem10,
																					  this.Pereferences});
			this.menuItem2.Text = "View";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 0;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem4,
																					  this.menuItem5});
			this.menuItem3.Text = "Show Style";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			this.menuItem4.Text = "Style1";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "Style2";
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 1;
			this.menuItem11.Text = "-";
			// 
			// showViewProperty
			// 
			this.showViewProperty.Index = 2;
			this.showViewProperty.Text = "Show View Property";
			this.showViewProperty.Click += new System.EventHandler(this.showViewProperty_Click);
			// 
			// ShowHeaderInfo
			// 
			this.ShowHeaderInfo.Index = 3;
			this.ShowHeaderInfo.Text = "Show header Information";
			this.ShowHeaderInfo.Click += new System.EventHandler(this.ShowHeaderInfo_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 4;
			this.menuItem10.Text = "-";
			// 
			// Pereferences
			// 
			this.Pereferences.Index = 5;
			this.Pereferences.Text = "Show pereference...";
			this.Pereferences.Click += new System.EventHandler(this.Pereferences_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.AboutMe});
			this.menuItem6.Text = "Help";
			// 
			// AboutMe
			// 
			this.AboutMe.Index = 0;
			this.AboutMe.Text = "About...";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 3;
			this.menuItem9.MdiList = true;
			this.menuItem9.Text = "Windows";
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.Control;
			this.splitter1.Location = new System.Drawing.Point(192, 50);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 401);
			this.splitter1.TabIndex = 7;
			this.splitter1.TabStop = false;
			// 
			// splitter2
			// 
			this.splitter2.BackColor = System.Drawing.SystemColors.Control;
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter2.Location = new System.Drawing.Point(367, 50);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 401);
			this.splitter2.TabIndex = 11;
			this.splitter2.TabStop = false;
			// 
			// MainWnd
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(704, 473);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.splitter2,
																		  this.splitter1,
																		  this.objectsViewWnd,
																		  this.creationBar,
																		  this.mainBar,
																		  this.propertyWnd,
																		  this.guideWnd,
																		  this.statusBar1});
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu1;
			this.Name = "MainWnd";
			this.Text = "PlanePlot";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.MdiChildActivate += new System.EventHandler(this.MainWnd_MdiChildActivate);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainWnd_Paint);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// STAThread on Main is required for Windows Forms; Run blocks until this form closes.
			Application.Run(new MainWnd());
		}

		private void MainWnd_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Pen bluePen;
			// A new pen is created on each paint and disposed at the end, so no GDI handle
			// outlives the call.
			bluePen = new Pen(Color.Blue,10);
			bluePen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
			bluePen.StartCap= System.Drawing.Drawing2D.LineCap.Round;
			Graphics g =e.Graphics; 
			g.DrawLine(bluePen,10, 10, 200,200);
			bluePen.Dispose();
		}

		private void mainBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separators count as positions, so Help is index 8: FileNew 0, FileOpen 1, FileSave
			// 2, separator 3, three buttons 4 to 6, separator 7, Help 8. Positions 3 to 7 fall to
			// the default and do nothing.
			int p = mainBar.Buttons.IndexOf(e.Button);
			switch(p)
			{
				case 0:
					//New
					guideWnd.NewXmlData();
					break;

				case 1:
					//Open
					guideWnd.LoadXmlData();
					break;

				case 2:
					//Save
					guideWnd.SaveAsXmlData();
					break;

				case 8:
					//Help
					HelpWnd helpwnd = new HelpWnd();
					// MdiParent is set before Show so the help window opens inside this container;
					// ResetData runs only after the window is shown.
					helpwnd.MdiParent = this;
					helpwnd.Show();
					helpwnd.ResetData();
					break;

				default:
					break;
			}
		}


		private void New_Click(object sender, System.EventArgs e)
		{
			guideWnd.NewXmlData();
		}

		private void OpenFile_Click(object sender, System.EventArgs e)
		{
			guideWnd.LoadXmlData();
		}

		private void SaveFile_Click(object sender, System.EventArgs e)
		{
			guideWnd.SaveXmlData();
		}

		private void SaveAs_Click(object sender, System.EventArgs e)
		{
			guideWnd.SaveAsXmlData();
		}

        private void creationBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
			int i;	
			// Positions: OpenDb 0, separator 1, the five toggles 2 to 6, DropDown 7, separator 8,
			// ConnSelections 9, ConnSelectionsC 10, separator 11, delete 12.
			int n = creationBar.Buttons.IndexOf(e.Button);
			switch(n)
			{
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
				// The toolbar has already flipped the clicked toggle's Pushed state; this loop
				// clears the other four. Clicking a pushed toggle again leaves none pushed, so
				// GetCreBarSelection returns Tools.nothing.
				for(i=2;i<7;i++)
				{
					if(i != n)
						creationBar.Buttons[i].Pushed = false; 
					else if(GetActivePlaneView() != null)
						GetActivePlaneView().ResetToolBarCursor();
				}
				break;

			case 9:
				if(GetActivePlaneView()!=null)
				{
					GetActivePlaneView().ConnSelection();
					// Connecting only changes the drawing, so only plane views are invalidated.
					RefreshMe(RefreshType.planeview);
				}
				break;

			case 10:
				if(GetActivePlaneView()!=null)
				{
					GetActivePlaneView().ConnSelectionC();
					RefreshMe(RefreshType.planeview);
				}
				break;

			case 12:
				if(GetActivePlaneView() != null)
				{
					GetActivePlaneView().DelSelections();
					// Deleting may affect the list, the property panel and every view, so a full
					// refresh is run.
					RefreshMe();
				}
				break;

			default:
				break;
			}
		}

		public Tools GetCreBarSelection()
		{
			int i;	
			// The lowest pushed position wins. If none is pushed, the loop ends with i = 7 and the
			// default case is taken.
			for(i=2;i<7;i++)
			{
				if( creationBar.Buttons[i].Pushed )
					break;
			}
			// The mapping goes by button position, not by button name: position 2 is Core and
			// position 3 is Node.
			switch(i)
			{
			case 2:
				return Tools.core;

			case 3:
				return Tools.node;

			case 4:
				return Tools.axon;

			case 5:
				return Tools.dendrite;

			case 6:
				return Tools.synapse;

			default:
				return Tools.nothing;
			}
		}

		/// <summary>
		/// Clears all five creation toggles without raising ButtonClick, then resets the active
		/// view's cursor.
		/// </summary>
		public void DeselectCreBar()
		{
			int i;
			for(i=2;i<7;i++)
			{
				creationBar.Buttons[i].Pushed = false; 
			}
			if(GetActivePlaneView() != null)
				GetActivePlaneView().ResetToolBarCursor();
		}

		public void RefreshMe(RefreshType type)
		{
			// Each test passes only when every bit of that flag is present in type. A combined
			// value such as objectsWnd|propertyWnd runs both of those branches.
			if((type & RefreshType.all) == RefreshType.all)
			{
				objectsViewWnd.RefreshList();
				ShowObjectProperty();
				foreach( Form mdiChild in this.MdiChildren )
				{
					// The exact type is compared, so a subclass of PlaneView would not be
					// repainted.
					if(typeof(PlaneView).Equals(mdiChild.GetType()))
						mdiChild.Invalidate();
				}
			}
			if((type & RefreshType.objectsWnd) == RefreshType.objectsWnd)
			{
				objectsViewWnd.RefreshList();
			}
			if((type & RefreshType.planeview) == RefreshType.planeview)
			{
				foreach( Form mdiChild in this.MdiChildren )
				{
					if(typeof(PlaneView).Equals(mdiChild.GetType()))
						mdiChild.Invalidate();
				}
			}
			if((type & RefreshType.activeplaneview) == RefreshType.activeplaneview)
			{
				if(GetActivePlaneView() != null)
					GetActivePlaneView().Invalidate();
			}
			if((type & RefreshType.propertyWnd) == RefreshType.propertyWnd)
			{
				this.ShowObjectProperty();
			}
			if((type & RefreshType.map_sel_changed) == RefreshType.map_sel_changed)
			{
				// Passes the active view's m_rect so the objects window can show the visible area.
				if(GetActivePlaneView() != null)
					objectsViewWnd.MapSelUpdate(GetActivePlaneView().m_rect);
			}
		}

		public void RefreshMe()
		{
			RefreshMe(RefreshType.all);
		}

		public void ShowObjectProperty()
		{
			// Precedence: with no active data the panel is cleared; with no last selection the
			// header is shown after UpdateHearder; otherwise the last selected node is shown.
			if(GetCurrentData() == null)
			{
				propertyWnd.ShowProperty(null);
				return;
			}
			if(GetCurrentData().m_nodes.GetLastSelection() == null)
			{
				GetCurrentData().UpdateHearder();
				propertyWnd.ShowProperty(GetCurrentData().m_header);
			}
			else
			{
				propertyWnd.ShowProperty(GetCurrentData().m_nodes.GetLastSelection());
			}
			return;
		}

		public PlaneView GetActivePlaneView()
		{
			// The exact runtime type must be PlaneView. Help and integrator windows, or a
			// subclass, give null.
			if(this.ActiveMdiChild != null && 
				(this.ActiveMdiChild.GetType()).Equals(typeof(PlaneView)))
				return (PlaneView)this.ActiveMdiChild;
			else 
				return null;
		}

		public RootData GetCurrentData()
		{
			if(GetActivePlaneView() == null)
				return null;
			return GetActivePlaneView().RootData;
		}

		private void MainWnd_MdiChildActivate(object sender, System.EventArgs e)
		{
			// Switching children changes the current data, so the list and property panel are
			// rebuilt, and the new view's cursor is reset to match the creation bar.
			RefreshMe(RefreshType.objectsWnd|RefreshType.propertyWnd);
			if(GetActivePlaneView() != null)
				GetActivePlaneView().ResetToolBarCursor();
		}

		private void showViewProperty_Click(object sender, System.EventArgs e)
		{
			if(GetActivePlaneView() != null)
				GetActivePlaneView().ShowProperty();
		}

		private void ShowHeaderInfo_Click(object sender, System.EventArgs e)
		{
			if(GetCurrentData() == null)
				return;
			GetCurrentData().UpdateHearder();
			propertyWnd.ShowProperty(GetCurrentData().m_header);
		}

		/// <summary>
		/// Does nothing when no PlaneView is active.
		/// </summary>
		private void Pereferences_Click(object sender, System.EventArgs e)
        {
			if(GetCurrentData() != null)
				propertyWnd.ShowProperty(GetCurrentData().m_setting);
		}

        public void NewIntegrator_Click(object sender, System.EventArgs e)
		{
            IntegratorWnd intwnd = new IntegratorWnd();
            // IntegratorWnd is an owned window, not an MDI child, so GetActivePlaneView never
            // returns it.
            intwnd.Owner = this;
            // Layers are reset first, then every open PlaneView's file path is added as a layer.
            // Show and UpdateBtn_Click run only after the list is complete.
            intwnd.NewLayers_Click(null, null);
            foreach( Form mdiChild in MdiChildren )
            {
                if(typeof(PlaneView).Equals(mdiChild.GetType()))
                    intwnd.AddFileLayer(((PlaneView)mdiChild).RootData.m_header.XmlFilePath);
            }
            intwnd.Show();
			intwnd.UpdateBtn_Click(null, null);
        }
    }
}
