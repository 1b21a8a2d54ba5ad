/*
 * Checks the integrator window, which combines saved plane-view layers into one map.
 * OpenIntegrator saves two plane views to the temp folder and then opens the integrator from the
 * main window. Layer 0 has an extra node and layer 1 draws its nodes green. The tests read the
 * integrator's layer table, its map control and the map's bitmap through the harness's reflection
 * helpers. Counting pixels in each node colour shows which layers the map drew.
 */
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PlanePlot.Tests
{
	public class IntegratorTests
	{
		/// <summary>
		/// Two saved plane views, then File > New > New Integrator. Each layer fills the map, so the
		/// second one's green nodes cover the corners and the first one's third node stays red.
		/// </summary>
		static IntegratorWnd OpenIntegrator(MainWnd mainWnd)
		{
			// Layer 0 keeps its node colour and gets a third node at (60, 20), which the green
			// layer does not cover. Layer 1 keeps its two nodes and draws them green, so the two
			// layers can be told apart on the map.
			for (int i = 0; i < 2; i++)
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				if (i == 1)
					view.RootData.myUI.colorNode = Color.Green;
				else
					view.RootData.m_nodes.Add(new Node { m_posX = 60, m_posY = 20 });
				// The file names end in the layer index, and the tests match table rows by these
				// endings. Each run overwrites the same two files.
				view.SaveAsXmlData(Path.Combine(Path.GetTempPath(), "planeplot-layer" + i + ".xml"));
			}
			mainWnd.NewIntegrator_Click(null, null);
			Application.DoEvents();
			// The integrator is taken as the first form the main window owns, so the cast holds
			// only if it is the first owned form.
			return (IntegratorWnd)mainWnd.OwnedForms[0];
		}

		/// <summary>Number of pixels the map draws in a layer's node colour.</summary>
		static int Pixels(IntegratorWnd integrator, Color colour)
		{
			// Reads the map control's private image and counts only exact ARGB matches, so blended
			// edge pixels in other shades are left out.
			Bitmap image = (Bitmap)Harness.Get<Image>(Harness.Get<MapCtl>(integrator, "mapViewCtl"), "myImage");
			int count = 0;
			for (int x = 0; x < image.Width; x++)
				for (int y = 0; y < image.Height; y++)
					if (image.GetPixel(x, y).ToArgb() == colour.ToArgb())
						count++;
			return count;
		}

		[Fact]
		public void OpenViewsBecomeShownLayersAndTheMapDrawsThem()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				IntegratorWnd integrator = OpenIntegrator(mainWnd);
				DataTable layers = (DataTable)Harness.Get<DataGrid>(integrator, "dataGridLayer").DataSource;
				MapCtl map = Harness.Get<MapCtl>(integrator, "mapViewCtl");

				// There is one row per saved view, in the order the views were saved, so row 1 is
				// the green layer.
				Assert.Equal(2, layers.Rows.Count);
				Assert.True((bool)layers.Rows[1]["Show"]);
				Assert.EndsWith("planeplot-layer1.xml", (string)layers.Rows[1]["XmlFilePath"]);
				Assert.Equal(2, map.fileList.Count);
				Assert.True(Pixels(integrator, Color.Red) > 0 && Pixels(integrator, Color.Green) > 0);

				// Unticking Show changes only the table. The map's file list is rebuilt by the
				// update button, which leaves layer 0 alone, with no green drawn.
				layers.Rows[1]["Show"] = false;
				integrator.UpdateBtn_Click(null, null);
				Assert.Equal(1, map.fileList.Count);
				Assert.Equal(0, Pixels(integrator, Color.Green));
			}
		}

		[Fact]
		public void DeleteLayerRemovesTheCurrentRow()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				IntegratorWnd integrator = OpenIntegrator(mainWnd);
				DataGrid grid = Harness.Get<DataGrid>(integrator, "dataGridLayer");
				DataTable layers = (DataTable)grid.DataSource;
				// Makes the second row current, so the delete button must remove layer1 and leave
				// layer0 as the only row.
				grid.CurrentRowIndex = 1;

				Harness.Raise(Harness.Get<Button>(integrator, "DeleteLayer"), "OnClick", System.EventArgs.Empty);

				Assert.Equal(1, layers.Rows.Count);
				Assert.EndsWith("planeplot-layer0.xml", (string)layers.Rows[0]["XmlFilePath"]);
			}
		}
	}
}
