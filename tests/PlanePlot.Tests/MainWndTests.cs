/*
 * Drives the main window's creation toolbar, edit buttons, menu items and property panel against a
 * plane view. The harness clicks buttons and raises mouse events the way the window system would.
 * Each test makes its own main window and, where needed, a new layer view that starts with two
 * nodes. It then checks the view's node list, its selections and the object the panel shows.
 */
using System.Windows.Forms;
using Xunit;

namespace PlanePlot.Tests
{
	public class MainWndTests
	{
		[Fact]
		public void EachCreationToolCreatesItsNodeTypeAndARightClickReleasesIt()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				// The buttons and tools are paired by index: the Line button chooses Tools.axon
				// and the Axon button chooses Tools.dendrite.
				string[] buttons = { "Core", "Node", "Line", "Axon", "Synapse" };
				Tools[] tools = { Tools.core, Tools.node, Tools.axon, Tools.dendrite, Tools.synapse };
				for (int i = 0; i < buttons.Length; i++)
				{
					Harness.Click(mainWnd, buttons[i]);
					Assert.Equal(tools[i], mainWnd.GetCreBarSelection());

					// Each left click lands 5 units lower than the one before, and the node
					// checked is the last one in the list.
					Harness.MouseUp(view, MouseButtons.Left, 50, 60 + i * 5);
					Node created = view.RootData.m_nodes[view.RootData.m_nodes.Count - 1];
					Assert.Equal(tools[i], created.m_type);
					Assert.Equal(50, created.m_posX, 0);
					Assert.Equal(60 + i * 5, created.m_posY, 0);

					// A right click releases the tool without adding a node. After five rounds the
					// view holds its two starting nodes plus five, seven in all.
					Harness.MouseUp(view, MouseButtons.Right, 50, 60);
					Assert.Equal(Tools.nothing, mainWnd.GetCreBarSelection());
				}
				Assert.Equal(7, view.RootData.m_nodes.Count);
			}
		}

		[Fact]
		public void PushingOneToolReleasesTheOthers()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				Harness.Click(mainWnd, "Core");
				Harness.Click(mainWnd, "Synapse");

				// Pushing one creation tool leaves only that tool pushed.
				Assert.False(Harness.Get<ToolBarButton>(mainWnd, "Core").Pushed);
				Assert.Equal(Tools.synapse, mainWnd.GetCreBarSelection());
			}
		}

		[Fact]
		public void AClickWithoutToolSelectsAndASecondDeselects()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				Node first = view.RootData.m_nodes[0];

				// With no tool chosen, the first click on a node selects it and a second click at
				// the same spot empties the selections.
				Harness.MouseUp(view, MouseButtons.Left, first.m_posX, first.m_posY);
				Assert.Same(first, view.RootData.m_nodes.GetLastSelection());

				Harness.MouseUp(view, MouseButtons.Left, first.m_posX, first.m_posY);
				Assert.Empty(view.RootData.m_nodes.selections);
			}
		}

		/// <summary>
		/// Adds default nodes to the new view's two until there are as many as asked, then selects
		/// them in list order. The order of the Select calls is the order in which ConnSelections
		/// links the nodes.
		/// </summary>
		static PlaneView ViewWithSelection(MainWnd mainWnd, int nodes)
		{
			PlaneView view = Harness.NewPlaneView(mainWnd);
			while (view.RootData.m_nodes.Count < nodes)
				view.RootData.m_nodes.Add(new Node());
			for (int i = 0; i < nodes; i++)
				view.RootData.m_nodes.Select(view.RootData.m_nodes[i]);
			return view;
		}

		[Fact]
		public void ConnSelectionsLinksInOrderAndConnSelectionsCClosesTheLoop()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				// ConnSelectionsC adds no link for two nodes. ConnSelections links node 0 to node
				// 1 only, so node 1 gets no link of its own.
				PlaneView view = ViewWithSelection(mainWnd, 2);
				Harness.Click(mainWnd, "ConnSelectionsC");
				Assert.Equal(0, view.RootData.m_nodes[0].GetLength());

				Harness.Click(mainWnd, "ConnSelections");
				Assert.Equal(1, view.RootData.m_nodes[0].Conn0_id);
				Assert.Equal(0, view.RootData.m_nodes[1].GetLength());
				view.Close();

				// With three selected nodes, ConnSelectionsC links 0 to 1 and 1 to 2, then closes
				// the loop from 2 back to 0.
				view = ViewWithSelection(mainWnd, 3);
				Harness.Click(mainWnd, "ConnSelectionsC");
				Assert.Equal(1, view.RootData.m_nodes[0].Conn0_id);
				Assert.Equal(2, view.RootData.m_nodes[1].Conn0_id);
				Assert.Equal(0, view.RootData.m_nodes[2].Conn0_id);
			}
		}

		[Fact]
		public void DeleteRemovesOneNodeALinkOrTwoUnlinkedNodes()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = ViewWithSelection(mainWnd, 2);
				// While the two selected nodes are linked, the first delete removes only the link.
				// The second delete finds no link and removes both selected nodes.
				Harness.Click(mainWnd, "ConnSelections");
				Harness.Click(mainWnd, "delete");
				Assert.Equal(2, view.RootData.m_nodes.Count);
				Assert.Equal(0, view.RootData.m_nodes[0].GetLength());

				Harness.Click(mainWnd, "delete");
				Assert.Equal(0, view.RootData.m_nodes.Count);
				view.Close();

				view = ViewWithSelection(mainWnd, 2);
				// With only node 1 selected, delete removes it alone, leaving the starting node at
				// x 20.
				view.RootData.m_nodes.Deselect(view.RootData.m_nodes[0]);
				Harness.Click(mainWnd, "delete");
				Assert.Equal(1, view.RootData.m_nodes.Count);
				Assert.Equal(20f, view.RootData.m_nodes[0].m_posX);
			}
		}

		[Fact]
		public void PropertyPanelShowsTheLastSelectionTheHeaderOrThePreferences()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PropertyWnd panel = Harness.Get<PropertyWnd>(mainWnd, "propertyWnd");
				PropertyGrid grid = Harness.Get<PropertyGrid>(panel, "propertyGrid");
				PlaneView view = Harness.NewPlaneView(mainWnd);
				RootData data = view.RootData;
				// Before anything is selected, a new view shows its header in the panel.
				Assert.Same(data.m_header, grid.SelectedObject);

				// Positions outside 0 to 100 are ordinary once the view is zoomed out.
				data.m_nodes[1].m_posX = 150;
				data.m_nodes[1].m_posY = -40;
				// The click selects node 0 and Select then adds node 1, which ShowObjectProperty
				// shows as the last selection.
				Harness.MouseUp(view, MouseButtons.Left, data.m_nodes[0].m_posX, data.m_nodes[0].m_posY);
				data.m_nodes.Select(data.m_nodes[1]);
				mainWnd.ShowObjectProperty();
				Assert.Same(data.m_nodes[1], grid.SelectedObject);
				// The numeric boxes accept 150 and -40, so their limits reach past 0 to 100.
				Assert.Equal(150m, Harness.Get<NumericUpDown>(panel, "CmmPosX").Value);
				Assert.Equal(-40m, Harness.Get<NumericUpDown>(panel, "CmmPosY").Value);

				Harness.Get<MenuItem>(mainWnd, "ShowHeaderInfo").PerformClick();
				Assert.Same(data.m_header, grid.SelectedObject);
				// After ShowHeaderInfo, the header's X range ends at 150, the x of the moved node.
				Assert.Equal(150f, data.m_header.X_range.to);

				Harness.Get<MenuItem>(mainWnd, "Pereferences").PerformClick();
				Assert.Same(data.m_setting, grid.SelectedObject);
			}
		}

		[Fact]
		public void ACommonTabEditMovesOnlyTheNodeThePanelShows()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				Node first = view.RootData.m_nodes[0], second = view.RootData.m_nodes[1];
				float firstX = first.m_posX;
				// Both clicks select, so the panel shows the second node, the last one selected.
				Harness.MouseUp(view, MouseButtons.Left, first.m_posX, first.m_posY);
				Harness.MouseUp(view, MouseButtons.Left, second.m_posX, second.m_posY);

				NumericUpDown posX = Harness.Get<NumericUpDown>(Harness.Get<PropertyWnd>(mainWnd, "propertyWnd"), "CmmPosX");
				posX.Value = 150;
				// The edit is applied on Validating, as when focus leaves the box. It moves the
				// shown node only, not every selected node.
				Harness.Raise(posX, "OnValidating", new System.ComponentModel.CancelEventArgs());

				Assert.Equal(150f, second.m_posX);
				Assert.Equal(firstX, first.m_posX);
			}
		}
	}
}
