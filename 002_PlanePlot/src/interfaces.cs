/*
 * Declares a selection-change contract, an event plus FireSelectionChanged taking the selected
 * rectangle, along with the Tools enumeration and integer and float from/to ranges.
 */
using System;
using System.Drawing;
namespace PlanePlot
{
	/// <summary>
	/// Summary description for IMapviewLayers.
	/// </summary>
	public interface IMapViewLayers
	{
		event SelectionChanged selectionEvent;
		void FireSelectionChanged(RectangleF rect);
	}
	public delegate void SelectionChanged(RectangleF rect);

	public enum Tools
	{
		node = 0,
		synapse,
		axon,
		dendrite,
		core,
		unknown,
		nothing,
	};
	public struct RangeF
	{
		public float from;
		public float to;
	}
	public struct Range
	{
		public int from;
		public int to;
	}
}
