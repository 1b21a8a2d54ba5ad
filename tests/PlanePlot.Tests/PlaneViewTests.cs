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

				PlaneView opened = new PlaneView();
				opened.MdiParent = mainWnd;
				Assert.True(opened.LoadXmlData(path));

				Assert.Equal(2, opened.RootData.m_nodes.Count);
				Assert.Equal(100f, opened.RootData.m_nodes[1].m_posX);
				Assert.Equal(1, opened.RootData.m_nodes[0].m_connIDs[0].id);
				Assert.Equal(Color.Green.ToArgb(), opened.RootData.myUI.colorNode.ToArgb());
				Assert.Equal(path, opened.RootData.m_header.XmlFilePath);
			}
		}
	}
}
