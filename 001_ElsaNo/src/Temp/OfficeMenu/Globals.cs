using System.Drawing;
using System.Windows.Forms;

namespace ElsaNo.Temp.OfficeMenu
{
	/// <summary>
	/// Colours and font that MainMenuItemDrawing paints the Office-style menu with.
	/// </summary>
	public class Globals
	{
		public static Color MainColor = SystemColors.Control;
		public static Color TextColor = SystemColors.MenuText;
		public static Color CheckBoxColor = Color.FromArgb(255, 192, 111);
		public static Color MenuBgColor = Color.FromArgb(255, 244, 204);
		public static Color MenuDarkColor2 = Color.FromArgb(255, 214, 154);
		public static Font menuFont = SystemInformation.MenuFont;
	}
}
