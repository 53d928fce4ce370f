/*
 * Draws menu items into bitmaps and compares sampled pixels against the Globals colours for each
 * DrawItemState. It also checks how FormList keeps MDI children: one per title, with a duplicate
 * swapped for the stored one, and the entry forgotten once it is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElsaNo.Temp.OfficeMenu;
using ElsaNo.WinForm;
using Xunit;

namespace Tests
{
    public class WindowTests
    {
        static Bitmap Draw(string text, DrawItemState state)
        {
            var bitmap = new Bitmap(80, 24);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Magenta marks every pixel that DrawMenuItem leaves unpainted.
                g.Clear(Color.Magenta);
                MainMenuItemDrawing.DrawMenuItem(new DrawItemEventArgs(g, Globals.menuFont, new Rectangle(0, 0, 80, 24), 0, state), new MenuItem(text));
            }
            return bitmap;
        }

        static void Near(Color expected, Color actual)
        {
            // The sum of the channel differences must stay under 60. For example, white against
            // (240, 240, 240) gives 15 × 3 = 45 and passes, which tolerates shading and blending.
            Assert.True(Math.Abs(expected.R - actual.R) + Math.Abs(expected.G - actual.G) + Math.Abs(expected.B - actual.B) < 60,
                "expected about " + expected + ", drawn " + actual);
        }

        /// <summary>
        /// Walks every pixel of the first bitmap, so both bitmaps must be the same size.
        /// </summary>
        static int Differing(Bitmap a, Bitmap b)
        {
            int n = 0;
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) n++;
            return n;
        }

        [Fact]
        public void MenuItemIsDrawnInItsStateWithItsText()
        {
            using (Bitmap plain = Draw("File", DrawItemState.None), blank = Draw("", DrawItemState.None))
            {
                Assert.Equal(Globals.MainColor.ToArgb(), plain.GetPixel(3, 12).ToArgb());
                // More than ten pixels must change between "File" and an empty caption for the
                // text to count as drawn.
                Assert.True(Differing(plain, blank) > 10, "the item's text is drawn");
            }
            using (Bitmap hot = Draw("", DrawItemState.HotLight))
            {
                // In the hot state, column 0 is black, and rows 2 and 21 near the top and bottom
                // edges take different colours.
                Assert.Equal(Color.Black.ToArgb(), hot.GetPixel(0, 12).ToArgb());
                Near(Color.White, hot.GetPixel(3, 2));
                Near(Globals.CheckBoxColor, hot.GetPixel(3, 21));
            }
            using (Bitmap selected = Draw("", DrawItemState.Selected))
            {
                Near(Globals.MenuBgColor, selected.GetPixel(3, 2));
                Near(Globals.MenuDarkColor2, selected.GetPixel(3, 21));
            }
        }

        [Fact]
        public void FormListShowsAChildOnceAndForgetsItOnClose()
        {
            using (var parent = new Form { IsMdiContainer = true, Text = "Main" })
            {
                parent.Show();
                var list = new FormList();
                var orders = new Forms(parent, new Form { Text = "Orders" });
                Assert.Same(parent, orders.ChileForm.MdiParent);
                Forms stored = orders;
                list.ShowForm(ref orders);
                Assert.True(orders.ChileForm.Visible);

                var customers = new Forms(parent, new Form { Text = "Customers" });
                list.ShowForm(ref customers);
                // DoEvents lets activation messages run before ActiveMdiChild is read.
                Application.DoEvents();
                Assert.Same(customers.ChileForm, parent.ActiveMdiChild);

                var ordersAgain = new Forms(parent, new Form { Text = "Orders" });
                Form unused = ordersAgain.ChileForm;
                // A second Forms with the same title is swapped for the stored one. Its own form
                // is never shown, and the stored child is activated instead.
                list.ShowForm(ref ordersAgain);
                Application.DoEvents();
                Assert.Same(stored, ordersAgain);
                Assert.False(unused.Visible);
                Assert.Same(stored.ChileForm, parent.ActiveMdiChild);

                // Close finds the entry by title, not by instance. After that, a new Forms with
                // the same title is kept and shown.
                list.Close(new Forms(parent, new Form { Text = "Orders" }));
                var ordersNew = new Forms(parent, new Form { Text = "Orders" });
                list.ShowForm(ref ordersNew);
                Assert.NotSame(stored, ordersNew);
                Assert.True(ordersNew.ChileForm.Visible);
            }
        }
    }
}
