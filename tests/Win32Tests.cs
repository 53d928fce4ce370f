/*
 * Tests SingleInstance and ExitWindows through P/Invoke. The single-instance test shows a real
 * form and checks that it is found by title and activated. The exit test reads back the flags from
 * each ExitWindowsEx call through an extra user32 export declared here.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ElsaNo.WindowsOP;
using ElsaNo.WinForm;
using Xunit;

namespace Tests
{
    public class Win32Tests
    {
        /// <summary>The flags that the Win32 stand-in's ExitWindowsEx last recorded.</summary>
        [DllImport("user32.dll")]
        static extern int StandInLastExitWindowsFlags();

        [Fact]
        public void SingleInstanceFindsTheShownWindowAndRaisesIt()
        {
            // The Guid makes the title unique, so only this form can match it.
            var form = new Form { Text = "TelvoNex instance " + Guid.NewGuid() };
            bool single = true, noWindow = false;
            Form activeBefore = form, activeAfter = null;
            // The first callback runs while the form is shown but no form is active yet. The
            // second runs afterwards, to see the effect of RaiseOtherProcess and to close the
            // form.
            Gui.ShowDialog(form,
                () =>
                {
                    var instance = new SingleInstance(form.Text);
                    single = instance.IsSingleInstance;
                    noWindow = new SingleInstance("no window has this title").IsSingleInstance;
                    activeBefore = Form.ActiveForm;
                    instance.RaiseOtherProcess();
                },
                () => { activeAfter = Form.ActiveForm; form.Close(); });
            // A window with the same title already exists, so the instance is not single, while
            // the unused title reports single.
            Assert.False(single);
            Assert.True(noWindow);
            Assert.Null(activeBefore);
            Assert.Same(form, activeAfter);
        }

        [Fact]
        public void ExitWindowsAsksForRebootShutdownAndLogoff()
        {
            var exit = new ExitWindows();
            exit.Reboot();
            // Only the last call's flags are kept, so each value is checked right after its call.
            Assert.Equal(0x06, StandInLastExitWindowsFlags());
            exit.Shutdown();
            Assert.Equal(0x0C, StandInLastExitWindowsFlags());
            exit.Logout();
            Assert.Equal(0x04, StandInLastExitWindowsFlags());
        }
    }
}
