/*
 * Tests the objects window beside the main window. Its minimap moves a plane view's shown region
 * on a click or a drag, and its object tree selects a node when one of its entries is chosen.
 * Mouse events are raised on the minimap in client pixels. The expected regions are worked out by
 * scaling those pixels to the map's bound rectangle.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace PlanePlot.Tests
{
	public class ObjectsViewTests
	{
		[Fact]
		public void ClickAndDragOnTheMinimapMoveTheViewRegion()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				MapCtl map = Harness.Get<MapCtl>(Harness.Get<ObjectsViewWnd>(mainWnd, "objectsViewWnd"), "mapCtl");
				RectangleF shown = view.m_rect;

				// A click centres the region on the clicked point, clipped to the map's bound.
				int x = map.ClientSize.Width * 3 / 4, y = map.ClientSize.Height * 3 / 4;
				// A down and an up at the same point count as a click. At three quarters across,
				// the region's left edge lands where centring puts it, but its right edge is held
				// at the bound's right edge.
				Harness.Raise(map, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
				Harness.Raise(map, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
				RectangleF bound = map.GetBoundRect(view.RootData);
				Assert.Equal(bound.X + bound.Width * x / map.ClientSize.Width - shown.Width / 2, view.m_rect.X, 3);
				Assert.Equal(bound.Right, view.m_rect.Right, 3);

				// A drag from right-bottom to left-top takes the dragged rectangle.
				Harness.Raise(map, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 60, 70, 0));
				Harness.Raise(map, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 20, 30, 0));
				Harness.Raise(map, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 20, 30, 0));
				Assert.Equal(bound.X + bound.Width * 20 / map.ClientSize.Width, view.m_rect.X, 3);
				// The drag from (60, 70) to (20, 30) spans 40 pixels each way, scaled by the
				// bound's size over the client size.
				Assert.Equal(bound.Width * 40 / map.ClientSize.Width, view.m_rect.Width, 3);
				Assert.Equal(bound.Height * 40 / map.ClientSize.Height, view.m_rect.Height, 3);

				// A null layer draws nothing.
				map.SetMemLayer(null, shown);
				Assert.Null(map.GetMemData());
			}
		}

		[Fact]
		public void ChoosingANodeInTheObjectsListSelectsIt()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				TreeView tree = Harness.Get<TreeView>(Harness.Get<ObjectsViewWnd>(mainWnd, "objectsViewWnd"), "ObjectsTree");

				// Entry 1 under the root lists the node with ID 1, and choosing it makes that node
				// the last selection.
				tree.SelectedNode = tree.Nodes[0].Nodes[1];
				Application.DoEvents();

				Assert.Equal("Node ID=1", tree.Nodes[0].Nodes[1].Text);
				Assert.Same(view.RootData.m_nodes.GetWithID(1), view.RootData.m_nodes.GetLastSelection());
			}
		}
	}
}
