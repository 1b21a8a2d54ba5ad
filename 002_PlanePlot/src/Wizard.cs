/*
 * Declares view-setting choices and RefreshType flags. Each flag is a distinct bit so several can
 * be OR-ed, and all is a single bit, not their union.
 */
using System;
using System.Windows.Forms;

namespace PlanePlot
{
	/// <summary>
	/// how to set the view
	/// </summary>
	public enum wiseDrawingMtd
	{
		recalculate = 0,
		center,
		show_all
	}

	[FlagsAttribute]
	public enum RefreshType
	{
		all = 0x02,
		planeview = 0x04,
		objectsWnd = 0x08,
		propertyWnd = 0x10,
		AllPlaneViews = 0x20,
		map_sel_changed = 0x40,
		activeplaneview = 0x80,
		
	}
}
