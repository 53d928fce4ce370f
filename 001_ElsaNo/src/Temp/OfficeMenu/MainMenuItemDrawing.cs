/*
 * Paints owner-drawn top-level menu items. DrawMenuItem first chooses a background from the item's
 * draw state, then draws the item's text centered over it. Colors and the font come from Globals.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElsaNo.Temp.OfficeMenu
{
	public class MainMenuItemDrawing
	{
		/// <summary>
		/// Hot-light is checked before Selected, so a hovered item gets the hover look even if it
		/// is also selected. When neither flag is set, the item gets a flat MainColor fill with a
		/// border in the same color.
		/// </summary>
		public static void DrawMenuItem(DrawItemEventArgs e, MenuItem mi)
		{	
			
			Rectangle r;
			if ((e.State & DrawItemState.HotLight)==DrawItemState.HotLight) 
			{
				// When hovering over the menu...	
				DrawHoverRect(e, mi);				
			}
			else 
				if ((e.State & DrawItemState.Selected)==DrawItemState.Selected) 
				{
					// When a menu item is dropped-down...
					DrawSelectionRect(e, mi);
				}
				else
				{
					//Draw rectangle around each menu segment
					r = new Rectangle(e.Bounds.X, 
						e.Bounds.Y, 
						e.Bounds.Width, 
						e.Bounds.Height-1);
			
					using (SolidBrush b = new SolidBrush(Globals.MainColor)) e.Graphics.FillRectangle(b, r);
					using (Pen p = new Pen(Globals.MainColor)) e.Graphics.DrawRectangle(p, r);
				}
					
			// The text is drawn last in every state, so it always sits on top of whichever
			// background was painted.
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Center;
					
			using (SolidBrush textBrush = new SolidBrush(Globals.TextColor))
				e.Graphics.DrawString(mi.Text, Globals.menuFont, textBrush, e.Bounds, sf);
			sf.Dispose();
				
		}
		/// <summary>
		/// The rectangle is inset one pixel at the top and bottom: bounds (0,0,60,20) give
		/// (0,1,60,18).
		/// </summary>
		private static void DrawHoverRect(DrawItemEventArgs e, MenuItem mi)
		{
			//Draw the selection rectangle
			Rectangle r = new Rectangle(e.Bounds.X, 
				e.Bounds.Y+1, 
				e.Bounds.Width, 
				e.Bounds.Height-2);

			// The 90-degree angle runs the gradient from white at the top to CheckBoxColor at the
			// bottom.
			using (Brush b = new LinearGradientBrush(r,Color.White,Globals.CheckBoxColor,90,false))
				e.Graphics.FillRectangle(b, r);
			e.Graphics.DrawRectangle(Pens.Black, r);					
		}
		private static void DrawSelectionRect(DrawItemEventArgs e, MenuItem mi)
		{
			//Draw the selection rectangle
			Rectangle r = new Rectangle(e.Bounds.X, 
				e.Bounds.Y+1, 
				e.Bounds.Width, 
				e.Bounds.Height-2);

			// The shape matches the hover rectangle, but the gradient runs from MenuBgColor to
			// MenuDarkColor2.
			using (Brush b = new LinearGradientBrush(r,Globals.MenuBgColor,Globals.MenuDarkColor2,90,false))
				e.Graphics.FillRectangle(b, r);
			e.Graphics.DrawRectangle(Pens.Black, r);			
		}
	}
}
