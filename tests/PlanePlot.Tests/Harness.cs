using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Windows Forms under Mono keeps one message queue per thread: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PlanePlot.Tests
{
	/// <summary>Joins the windows as MainWnd joins them and reaches their private parts.</summary>
	static class Harness
	{
		const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static T Get<T>(object owner, string field)
		{
			return (T)owner.GetType().GetField(field, Members).GetValue(owner);
		}

		/// <summary>Raises a control event the way the window system does, through its On... method.</summary>
		public static void Raise(Control control, string onEvent, EventArgs e)
		{
			typeof(Control).GetMethod(onEvent, Members).Invoke(control, new object[] { e });
			Application.DoEvents();
		}

		public static MainWnd NewMainWnd()
		{
			MainWnd mainWnd = new MainWnd();
			mainWnd.Show();
			Application.DoEvents();
			return mainWnd;
		}

		/// <summary>The design guide's "New XML layer data", as a click on the tree selects it.</summary>
		public static PlaneView NewPlaneView(MainWnd mainWnd)
		{
			TreeView guideTree = Get<TreeView>(Get<GuideWnd>(mainWnd, "guideWnd"), "GuideTree");
			guideTree.SelectedNode = guideTree.Nodes[0].Nodes[2];
			Application.DoEvents();
			return mainWnd.GetActivePlaneView();
		}

		public static void Click(MainWnd mainWnd, string creationButton)
		{
			ToolBar creationBar = Get<ToolBar>(mainWnd, "creationBar");
			ToolBarButton button = Get<ToolBarButton>(mainWnd, creationButton);
			if (button.Style == ToolBarButtonStyle.ToggleButton)
				button.Pushed = !button.Pushed;
			typeof(ToolBar).GetMethod("OnButtonClick", Members).Invoke(creationBar, new object[] { new ToolBarButtonClickEventArgs(button) });
			Application.DoEvents();
		}

		/// <summary>Runs an action that shows a message box, and closes the box as a user would.</summary>
		public static void CloseMessageBoxes(Action action)
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form.GetType().Name == "MessageBoxForm")
					{
						form.Close();
						break;
					}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Dispose();
			}
		}

		public static void MouseUp(PlaneView view, MouseButtons button, float x, float y)
		{
			System.Drawing.Point p = view.ToClientPos(x, y);
			Raise(view, "OnMouseUp", new MouseEventArgs(button, 1, p.X, p.Y, 0));
		}
	}
}
