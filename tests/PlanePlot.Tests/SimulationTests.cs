/*
 * Tests the simulation window, which walks the links from a selected node and records one data
 * point per step. Chain builds a three-node RootData without any view. Run shows a Simulation and
 * loads the data, and the tests read its private point list, log text and image. An open chain
 * ends with an "end of line" entry in the log, while a closed loop runs until the step limit.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace PlanePlot.Tests
{
	public class SimulationTests
	{
		[Fact]
		public void StimulateSelectionOpensASimulationWithItsImage()
		{
			using (MainWnd mainWnd = Harness.NewMainWnd())
			{
				PlaneView view = Harness.NewPlaneView(mainWnd);
				view.RootData.m_nodes.Select(view.RootData.m_nodes[0]);

				// The menu item starts a simulation from the selected node, and the Simulation
				// then appears among the main window's MDI children.
				Harness.Get<MenuItem>(view, "StimulateSels").PerformClick();
				Application.DoEvents();

				Simulation sim = null;
				foreach (Form child in mainWnd.MdiChildren)
					if (child is Simulation)
						sim = (Simulation)child;
				Assert.NotNull(sim);
				Assert.NotNull(Harness.Get<Image>(sim, "myImage"));
			}
		}

		/// <summary>Nodes 0 -> 1 -> 2, and 2 -> 0 when closed; node 0 at height 10, the others higher.</summary>
		static RootData Chain(bool closed)
		{
			RootData data = new RootData();
			for (int i = 0; i < 3; i++)
			{
				Node node = new Node();
				node.m_posX = i * 10;
				// Nodes 0, 1 and 2 sit at x 0, 10 and 20 and at heights 10, 20 and 50.
				node.m_posY = 10 + i * i * 10;
				data.m_nodes.Add(node);
			}
			data.m_nodes.connAtoB(data.m_nodes[0], data.m_nodes[1]);
			data.m_nodes.connAtoB(data.m_nodes[1], data.m_nodes[2]);
			if (closed)
				data.m_nodes.connAtoB(data.m_nodes[2], data.m_nodes[0]);
			// Node 0 is selected so that the run starts from it.
			data.m_nodes.Select(data.m_nodes[0]);
			return data;
		}

		static Simulation Run(RootData data)
		{
			Simulation sim = new Simulation();
			sim.Show();
			sim.LoadData(data);
			return sim;
		}

		static int Count(string text, string part)
		{
			// Counts occurrences by splitting, since n occurrences give n+1 pieces. For example,
			// "ab ab" split on "ab" gives three pieces, a count of 2.
			return text.Split(new string[] { part }, System.StringSplitOptions.None).Length - 1;
		}

		[Fact]
		public void AChainIsWalkedToItsEnd()
		{
			using (Simulation sim = Run(Chain(false)))
			{
				ArrayList points = Harness.Get<ArrayList>(sim, "dataPoints");
				string log = Harness.Get<TextBox>(sim, "MyText").Text;

				// The three nodes give steps 0, 1 and 2, and the log names node 2 as the end after
				// two steps.
				Assert.Equal(new[] { 0, 1, 2 }, new[] { ((Simulation.dataPoint)points[0]).step, ((Simulation.dataPoint)points[1]).step, ((Simulation.dataPoint)points[2]).step });
				Assert.Equal(3, points.Count);
				Assert.Equal(1, Count(log, "end of line"));
				Assert.Contains("-->n2 end of line: total steps 2", log);
				Assert.DoesNotContain("too many recursions", log);
			}
		}

		[Fact]
		public void AClosedLoopStopsAtMaxStep()
		{
			using (Simulation sim = Run(Chain(true)))
			{
				string log = Harness.Get<TextBox>(sim, "MyText").Text;

				// The loop 0, 1, 2, 0 and so on is cut at step 10. Steps 0 to 10 make 11 points,
				// and the limit message appears once.
				Assert.Equal(11, Harness.Get<ArrayList>(sim, "dataPoints").Count);
				Assert.Equal(1, Count(log, "We will stop here, too many recursions. total steps10"));
				Assert.DoesNotContain("end of line", log);
			}
		}

		[Fact]
		public void LastSelectionRunWithoutSelectionKeepsTheImage()
		{
			RootData data = Chain(false);
			using (Simulation sim = Run(data))
			{
				Image built = Harness.Get<Image>(sim, "myImage");
				// With the selections cleared, simuLast has no node to start from, and the image
				// built earlier stays the same object.
				data.m_nodes.selections.Clear();

				sim.Run(Simulation.RunType.simuLast);

				Assert.Same(built, Harness.Get<Image>(sim, "myImage"));
			}
		}

		[Fact]
		public void StripAndLineStylesDrawDifferentImages()
		{
			RootData data = Chain(false);
			using (Simulation sim = Run(data))
			{
				Bitmap line = (Bitmap)Harness.Get<Image>(sim, "myImage");
				// Switching to the strip style and running again from the selection replaces the
				// image with one of the same size.
				sim.draw_method = Simulation.drawMtd.strip;
				sim.Run(Simulation.RunType.simSels);
				Bitmap strip = (Bitmap)Harness.Get<Image>(sim, "myImage");

				Assert.Equal(line.Size, strip.Size);
				// Step 2 with value 50 is node 2's point, and its pixel x picks the column the two
				// images are compared in.
				Point lastPoint = sim.ToClientPos(2, 50);
				// The strip of the last point reaches the image's bottom; the line style leaves it blank.
				int bottom = strip.Height - 2;
				Assert.Equal(data.myUI.colorNode.ToArgb(), strip.GetPixel(lastPoint.X, bottom).ToArgb());
				Assert.Equal(data.myUI.colorBk.ToArgb(), line.GetPixel(lastPoint.X, bottom).ToArgb());
			}
		}
	}
}
