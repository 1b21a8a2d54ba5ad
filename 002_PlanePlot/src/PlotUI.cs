/*
 * Serializable drawing style for a layer: colours, pen widths, radii and font for nodes,
 * selection, arrows and background. Each field has a property carrying Category and Description
 * attributes, which a property grid uses to group and explain it. The fields themselves are what
 * binary serialization stores in a layer's ".binary" file. MapCtl's binder accepts only PlotUI,
 * Color, Font, FontStyle and GraphicsUnit there, so a field of another non-primitive type would
 * need adding to that list.
 */
namespace PlanePlot
{
	using System;
	using System.Drawing;
	using System.ComponentModel;

	[Serializable()]
	public class PlotUI
	{
		public Color colorNode = Color.Red;
		/// <summary>
		/// MapCtl uses this both as the node pen width and as half the side of the node square, so
		/// 3 gives a 6 px square.
		/// </summary>
		public int widthNode = 3;
		public int rectRadius = 7;

		public Color colorSel_old = Color.Blue;
		public Color colorSel_new = Color.BurlyWood;
		public int selRadius = 12;

		public Font fontSel = new Font("Arial", 16);
		public Color fontColor = Color.Black;
		public int widthSel = 2;

		public Color colorArrow = Color.Brown;
		public int widthArrow = 2;

		public Color colorBk = Color.White;
		/// <summary>
		/// The properties only forward to the public fields, so setting either form changes the
		/// same value.
		/// </summary>
		[Description("Color of the node")]
		[Category("Node pen")]
		public Color nodecolor
		{
			get
			{
				return colorNode;
			}
			set
			{
				colorNode = value;
			}
		}

		[Category("Node pen")]
		[Description("width of the pen drawing node")]
		public int width
		{
			get
			{
				return widthNode;
			}
			set
			{
				widthNode = value;
			}
		}

		[Description("the rect in which to draw the node")]
		[Category("Node pen")]
		public int nodeRectRadius
		{
			get
			{
				return rectRadius;
			}
			set
			{
				rectRadius = value;
			}
		}

		[Category("Selection pen")]
		[Description("color of the pen to draw selection-- secondary color")]
		public Color OldSelColor
		{
			get
			{
				return colorSel_old;
			}
			set
			{
				colorSel_old = value;
			}
		}

		[Category("Selection pen")]
		[Description("color of the pen to draw selection-- main color")]
		public Color NewSelColor
		{
			get
			{
				return colorSel_new;
			}
			set
			{
				colorSel_new = value;
			}
		}

		[Description("the radius of the selection circle in pixles")]
		[Category("Selection pen")]
		public int SelectionRadius
		{
			get
			{
				return selRadius;
			}
			set
			{
				selRadius = value;
			}
		}

		[Category("Selection pen")]
		[Description("Font used in displaying text")]
		public Font font
		{
			get
			{
				return fontSel;
			}
			set
			{
				fontSel = value;
			}
		}

		[Description("Font Color used in displaying text")]
		[Category("Selection pen")]
		public Color ColorOfFont
		{
			get
			{
				return fontColor;
			}
			set
			{
				fontColor = value;
			}
		}

		[Description("width of the pen used to draw selection")]
		[Category("Selection pen")]
		public int SelectionWidth
		{
			get
			{
				return widthSel;
			}
			set
			{
				widthSel = value;
			}
		}

		[Category("Arrow pen")]
		[Description("color of the pen to draw arrow")]
		public Color ArrowColor
		{
			get
			{
				return colorArrow;
			}
			set
			{
				colorArrow = value;
			}
		}

		[Description("width of the pen to draw arrow")]
		[Category("Arrow pen")]
		public int ArrowWidth
		{
			get
			{
				return widthArrow;
			}
			set
			{
				widthArrow = value;
			}
		}

		/// <summary>
		/// Has no Category attribute, so a property grid lists it under its default group rather
		/// than with the pens.
		/// </summary>
		[Description("BackGround Color used in the plane View window")]
		public Color BackGroundColor
		{
			get
			{
				return colorBk;
			}
			set
			{
				colorBk = value;
			}
		}
	}
}
