/*
 * Tests a plane view on its own: its starting layer data, saving and loading XML, zooming and
 * centring the shown region, the XML code viewer and painting. Each test opens a main window and a
 * new layer view through the harness. It then calls the view's methods or its private buttons and
 * menu items. Files are written to the temp folder under fixed names and are overwritten on each
 * run.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PlanePlot.Tests
{
	public class PlaneViewTests
	{
		[Fact]
		public void NewLayerDataShowsItsTwoNodes()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);

				Assert.NotNull(view);
				Assert.Equal(2, view.RootData.m_nodes.Count);
				// Every starting node lies inside the region the view first shows.
				foreach (Node node in view.RootData.m_nodes)
					Assert.True(view.m_rect.Contains(node.m_posX, node.m_posY));
			}
		}

		[Fact]
		public void SaveAsThenOpenBringsBackNodesConnectionsAndColours()
		{
			string path = Path.Combine(Path.GetTempPath(), "planeplot-saved.xml");
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				view.RootData.m_nodes.connAtoB(view.RootData.m_nodes[0], view.RootData.m_nodes[1]);
				view.RootData.myUI.colorNode = Color.Green;
				Assert.True(view.SaveAsXmlData(path));

				// A separate view under the same main window loads the file, so only what was
				// written to disk can reach it.
				PlaneView opened = new PlaneView();
				opened.MdiParent = mainWnd;
				Assert.True(opened.LoadXmlData(path));

				Assert.Equal(2, opened.RootData.m_nodes.Count);
				// Node 1 of the starting data sits at x 100, and the link from 0 to 1 comes back
				// by ID.
				Assert.Equal(100f, opened.RootData.m_nodes[1].m_posX);
				Assert.Equal(1, opened.RootData.m_nodes[0].m_connIDs[0].id);
				Assert.Equal(Color.Green.ToArgb(), opened.RootData.myUI.colorNode.ToArgb());
				Assert.Equal(path, opened.RootData.m_header.XmlFilePath);

				// After a delete the IDs are no longer 0 to n-1; a link still names the node it was made to.
				Nodes nodes = opened.RootData.m_nodes;
				nodes.Add(new Node());
				nodes.connAtoB(nodes[1], nodes[2]);
				nodes.Remove(nodes[0]);
				Assert.True(opened.SaveAsXmlData(path));
				// LoadXmlData gives the view a new node list, so the local variable is read again
				// after the load.
				Assert.True(opened.LoadXmlData(path));
				nodes = opened.RootData.m_nodes;
				Assert.Equal(new[] { 1, 2 }, new[] { nodes[0].m_ID, nodes[1].m_ID });
				Assert.Same(nodes[1], nodes.GetWithID(nodes[0].m_connIDs[0].id));
			}
		}

		[Fact]
		public void ZoomButtonsAndShowAllNodesChangeTheRegion()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				RectangleF all = view.m_rect;

				// Shrink narrows the region to lie inside the old one, and two Enlarge clicks then
				// take it past the starting size.
				Harness.Raise(Harness.Get<Button>(view, "ShrinkBtn"), "OnClick", System.EventArgs.Empty);
				RectangleF shrunk = view.m_rect;
				Assert.True(shrunk.Width < all.Width && all.Contains(shrunk));

				Harness.Raise(Harness.Get<Button>(view, "EnLargeBtn"), "OnClick", System.EventArgs.Empty);
				Harness.Raise(Harness.Get<Button>(view, "EnLargeBtn"), "OnClick", System.EventArgs.Empty);
				Assert.True(view.m_rect.Contains(all) && view.m_rect.Width > all.Width);

				// Show all nodes returns the region exactly to the starting one.
				Harness.Get<MenuItem>(view, "menuShowNodes").PerformClick();
				Assert.Equal(all, view.m_rect);

				// Centring on a node frames it with three times the distance to its nearest node.
				Node first = view.RootData.m_nodes[0];
				view.RootData.m_nodes.Select(first);
				view.WiseDrawing(wiseDrawingMtd.center);
				Assert.Equal(first.m_posX, view.m_rect.X + view.m_rect.Width / 2, 3);
				Assert.Equal(first.m_posY, view.m_rect.Y + view.m_rect.Height / 2, 3);
				// The expected width takes the two starting nodes as 80 apart on each axis, a
				// distance of 80√2, and multiplies it by three.
				Assert.Equal(3 * 80 * System.Math.Sqrt(2), view.m_rect.Width, 2);

				// A node with no other node leaves the region as it is.
				RectangleF centred = view.m_rect;
				view.RootData.m_nodes.Remove(view.RootData.m_nodes[1]);
				view.WiseDrawing(wiseDrawingMtd.center);
				Assert.Equal(centred, view.m_rect);
			}
		}

		[Fact]
		public void ShowXmlCodeShowsTheSavedRootElement()
		{
			string path = Path.Combine(Path.GetTempPath(), "planeplot-xml.xml");
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				view.SaveAsXmlData(path);

				// The menu opens the viewer on the saved file, and DoEvents lets it fill its text
				// box.
				Harness.Get<MenuItem>(view, "menuXML_show").PerformClick();
				Application.DoEvents();

				XMLviewer viewer = Harness.Get<XMLviewer>(view, "myViewXml");
				string text = Harness.Get<TextBox>(viewer, "MyText").Text;
				Assert.StartsWith("<RootData", text);
				Assert.EndsWith("</RootData>", text);

				// A file that is not XML shows a message, and the file can be saved again.
				File.WriteAllText(path, "not xml");
				// The timer in CloseMessageBoxes closes the message box that InitText shows, so
				// the test does not wait on it.
				Harness.CloseMessageBoxes(() => viewer.InitText(path));
				Assert.True(view.SaveAsXmlData(path));
			}
		}

		[Fact]
		public void TheViewPaintsItsBackgroundColour()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				// Paints into a bitmap through OnPaint. The pixel checked sits at mid width, two
				// rows above the bottom edge, where the background colour is expected.
				view.RootData.myUI.BackGroundColor = Color.Yellow;
				Bitmap image = new Bitmap(view.ClientSize.Width, view.ClientSize.Height);
				using (Graphics g = Graphics.FromImage(image))
					Harness.Raise(view, "OnPaint", new PaintEventArgs(g, view.ClientRectangle));

				Assert.Equal(Color.Yellow.ToArgb(), image.GetPixel(image.Width / 2, image.Height - 3).ToArgb());
			}
		}
	}
}
