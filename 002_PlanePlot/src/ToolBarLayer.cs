/*
 * Holds toolbar state for a drawing layer: its image, rectangle, column count and hidden flag. As
 * written, GetSelection always answers Hide and drawToolBar draws nothing.
 */
using System.Drawing;
namespace PlanePlot
{
	/// <summary>
	/// Summary description for ToolBarLayer.
	/// </summary>
	public class ToolBarLayer
	{
		public enum ToolBarLayerEnum
		{
			Hide = 0,
			help,
			enlarge,
			shrink
		}
		
		public bool AutoManage
		{
			set { bAutoManage = value; }
			get { return bAutoManage; }
		}
		public bool bAutoManage = true;

		public Image toolBarImage = null;
		public bool Hide = false;
		public RectangleF myRect;
		public int nCols;
		public ToolBarLayerEnum GetSelection(Point pt)
		{
			return ToolBarLayerEnum.Hide;
		}
		public void drawToolBar(Graphics g)
		{
		}
	}
}
