using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Xunit;

namespace PlanePlot.Tests
{
	public class SimpleViewerTests
	{
		[Fact]
		public void ConvertReadsAPlanePlotFileWithItsNodeIDsAndLinks()
		{
			string path = Path.Combine(Path.GetTempPath(), "planeplot-convert.xml");
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				// Nodes 1 and 2 linked, as left after node 0 is deleted.
				PlaneView view = Harness.NewPlaneView(mainWnd);
				Nodes nodes = view.RootData.m_nodes;
				nodes.Add(new Node());
				nodes.connAtoB(nodes[1], nodes[2]);
				nodes.Remove(nodes[0]);
				view.SaveAsXmlData(path);
			}

			// Read as the Simple Viewer's Convert button reads the file it writes to ".sv".
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			testOpengl.RootData data;
			using (XmlReader reader = XmlReader.Create(path, settings))
				data = (testOpengl.RootData)new XmlSerializer(typeof(testOpengl.RootData)).Deserialize(reader);

			Assert.Equal(new[] { 1, 2 }, new[] { data.m_nodes[0].m_ID, data.m_nodes[1].m_ID });
			Assert.Same(data.m_nodes[1], data.m_nodes.GetWithID(data.m_nodes[0].m_connIDs[0].id));
		}
	}
}
