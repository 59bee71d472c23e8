/*
 * Gives inventory tab layouts shared helpers that turn grid cell indices into screen rectangles
 * and draw into them with IMGUI. vXPos and vYPos hold each column's and row's pixel origin, and so
 * supplies cell size and spacing. Each helper pads a span of cells by half the gap between cells,
 * so neighbouring blocks meet edge to edge. The helpers that tint change the global
 * GUI.backgroundColor and set it back to white before returning.
 */
using SeltaVel.Ui.HudSystem;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public abstract class AbstractInventoryUi : IInventoryUi
	{
		public abstract void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so);

		/// <summary>
		/// Draws one panel over columns xm to xM and rows 0 to yM, with a 30-pixel header strip
		/// above row 0.
		/// </summary>
		protected void PanelWithHeader(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so, int xm, int xM, int yM, string headerString, Color color)
		{
			int xPadding = (so.xSep - so.xSize) / 2;
			int yPadding = (so.ySep - so.ySize) / 2;
			// The top starts 30 pixels above row 0 and adds no yPadding there, while the bottom
			// adds one yPadding below the last row.
			Rect position = new Rect(vXPos[xm] - (float)xPadding, vYPos[0] - 30f, vXPos[xM] - vXPos[xm] + (float)so.xSize + (float)(2 * xPadding), vYPos[yM] - vYPos[0] + (float)so.ySize + 30f + (float)yPadding);
			GUI.backgroundColor = color;
			GUI.Label(position, headerString, so.STYLE_SectionWithHeader);
			GUI.backgroundColor = Color.white;
		}

		/// <summary>
		/// Fills the block of cells from (xm, ym) to (xM, yM), inclusive at both ends, with a
		/// colour whose alpha is scaled by alphaMultiply.
		/// </summary>
		protected void ColorCoding(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so, int xm, int xM, int ym, int yM, Color color, float alphaMultiply)
		{
			// Integer division drops any remainder, so with xSep 41 and xSize 32 the padding is 4,
			// not 4.5.
			int xPadding = (so.xSep - so.xSize) / 2;
			int yPadding = (so.ySep - so.ySize) / 2;
			// With xSep 40, xSize 32, vXPos[0] 10 and vXPos[3] 130, padding is 4, so x is 6 and
			// width is 130 - 10 + 32 + 8 = 160.
			Rect position = new Rect(vXPos[xm] - (float)xPadding, vYPos[ym] - (float)yPadding, vXPos[xM] - vXPos[xm] + (float)so.xSize + (float)(2 * xPadding), vYPos[yM] - vYPos[ym] + (float)so.ySize + (float)(2 * yPadding));
			GUI.backgroundColor = new Color(color.r, color.g, color.b, color.a * alphaMultiply);
			GUI.Label(position, "", so.STYLE_ColorCoord);
			// backgroundColor is global IMGUI state, so resetting it keeps later controls from
			// being tinted.
			GUI.backgroundColor = Color.white;
		}

		public void TextBlock(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so, string message, int xm, int xM, int ym, int yM)
		{
			int xPadding = (so.xSep - so.xSize) / 2;
			int yPadding = (so.ySep - so.ySize) / 2;
			Rect position = new Rect(vXPos[xm] - (float)xPadding, vYPos[ym] - (float)yPadding, vXPos[xM] - vXPos[xm] + (float)so.xSize + (float)(2 * xPadding), vYPos[yM] - vYPos[ym] + (float)so.ySize + (float)(2 * yPadding));
			// FindSize is given the block's final width and height before the label is drawn with
			// the same style.
			new FontSizeFinder(so.STYLE_InventoryText).FindSize(new GUIContent(message), position.width, position.height);
			GUI.Label(position, message, so.STYLE_InventoryText);
		}
	}
}
