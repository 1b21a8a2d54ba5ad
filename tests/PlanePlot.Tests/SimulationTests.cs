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
	}
}
