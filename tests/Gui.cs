using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>Shows a form modally and plays a user's steps on it, one per timer tick, from inside its message loop.</summary>
    public static class Gui
    {
        public static DialogResult ShowDialog(Form form, params Action[] steps)
        {
            var queue = new Queue<Action>(steps);
            int idle = 0;
            Exception failure = null;
            using (var timer = new Timer { Interval = 150 })
            {
                timer.Tick += (s, e) =>
                {
                    if (queue.Count > 0)
                    {
                        // Run from the message loop, not inside Tick: Mono's timer stays silent while
                        // its handler waits in the loop of a box that the step opens.
                        Action step = queue.Dequeue();
                        form.BeginInvoke((Action)(() =>
                        {
                            try { step(); }
                            catch (Exception ex) { failure = failure ?? ex; }
                        }));
                    }
                    else if (++idle > 20)
                    {
                        // The steps are done and the form is still open: end it rather than hang.
                        failure = failure ?? new InvalidOperationException("The form stayed open after the last step.");
                        foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToList()) open.Close();
                    }
                };
                timer.Start();
                DialogResult result = form.ShowDialog();
                timer.Stop();
                if (failure != null) throw failure;
                return result;
            }
        }

        /// <summary>The open form other than the given ones, such as a message box or a file dialog.</summary>
        public static Form Other(params Form[] known)
        {
            return Application.OpenForms.Cast<Form>().Last(f => !known.Contains(f));
        }

        public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t && (match == null || match(t))) return t;
                T inner = Find(c, match);
                if (inner != null) return inner;
            }
            return null;
        }

        /// <summary>
        /// A key press as the message loop hands it on. Under Xvfb without a window manager no
        /// form gets the X input focus, so SendKeys would reach nothing.
        /// </summary>
        public static void PressKey(Form form, Keys key)
        {
            Control target = form.ActiveControl ?? form;
            Message down = Message.Create(target.Handle, 0x0100, (IntPtr)key, IntPtr.Zero);
            target.PreProcessMessage(ref down);
        }

        public static Button Button(Control parent, string name)
        {
            return Find<Button>(parent, b => b.Name == name);
        }
    }
}
