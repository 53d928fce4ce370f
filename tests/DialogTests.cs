/*
 * Drives the dialog forms modally through Gui.ShowDialog, whose steps run one at a time from
 * inside the form's message loop. A step that clicks a button opening a message box or file dialog
 * is followed by a step that finds that box with Gui.Other and answers it. The tests check what
 * each form shows, the DialogResult it ends with, and the text it hands back through
 * _ReceiveString or writes to a file.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ElsaNo.DialogForms;
using Xunit;

namespace Tests
{
    public class DialogTests
    {
        static string[] Lines(Form form)
        {
            // Returns the lines of the first RichTextBox found in the form's control tree.
            return Gui.Find<RichTextBox>(form).Lines;
        }

        /// <summary>Answers the message box on top of the given form and gives back its text.</summary>
        static string AnswerMessageBox(Form under)
        {
            Form box = Gui.Other(under);
            // The topmost other form must be a message box type. Its text is read by reflection
            // from the non-public msgbox_text field.
            Assert.Contains("MessageBox", box.GetType().FullName);
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
            box.Close();
            return text;
        }

        [Fact]
        public void DisplayMsgShowsLinesAndSavesThemToAFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            var form = new FrmDisplayMsg("Log", new[] { "first", "second" });
            DialogResult result = Gui.ShowDialog(form,
                () => Assert.Equal("Log", form.Text),
                () => Gui.Button(form, "CmdSave").PerformClick(),
                () =>
                {
                    Form save = Gui.Other(form);
                    // Setting the save dialog's editable combo box to the temporary path and
                    // pressing Save writes the lines there.
                    Gui.Find<ComboBox>(save, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    Gui.Find<Button>(save, b => b.Text == "Save").PerformClick();
                },
                () => Gui.Button(form, "CmdClose").PerformClick());
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(new[] { "first", "second" }, File.ReadAllLines(file));
            File.Delete(file);
        }

        [Fact]
        public void DisplayMsgFillsItsLinesFromEachConstructor()
        {
            // Text containing \n splits into lines, and an ArrayList is taken item by item. The
            // two-array form puts the first array's lines before the second's. An ArrayList item
            // that is not a string fails the cast.
            Assert.Equal(new[] { "a", "b" }, Lines(new FrmDisplayMsg("t", "a\nb")));
            Assert.Equal(new[] { "x", "y" }, Lines(new FrmDisplayMsg("t", new ArrayList { "x", "y" })));
            Assert.Equal(new[] { "h1", "h2", "m1" }, Lines(new FrmDisplayMsg("t", new[] { "h1", "h2" }, new[] { "m1" })));
            Assert.Throws<InvalidCastException>(() => new FrmDisplayMsg("t", new ArrayList { 1 }));

            var form = new FrmDisplayMsg("Escape", new[] { "line" });
            // Escape reaches the form through PreProcessMessage and closes it as Cancel.
            Assert.Equal(DialogResult.Cancel, Gui.ShowDialog(form, () => Gui.PressKey(form, Keys.Escape)));
        }

        [Fact]
        public void ReceiveStrRefusesBlankAndGivesTheTrimmedText()
        {
            var form = new FrmReceiveStr("Module", "Enter the module");
            string refusal = null;
            bool stayedOpen = false;
            // Blank text is refused with a message box while the form stays open. The padded text
            // entered next is trimmed on OK.
            DialogResult result = Gui.ShowDialog(form,
                () => { Gui.Find<TextBox>(form).Text = "   "; Gui.Button(form, "CmdOK").PerformClick(); },
                () => refusal = AnswerMessageBox(form),
                () => stayedOpen = form.Visible,
                () => { Gui.Find<TextBox>(form).Text = "  Orders  "; Gui.Button(form, "CmdOK").PerformClick(); });
            Assert.Equal("点击确定前,请先填写内容", refusal);
            Assert.True(stayedOpen);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("Orders", form._ReceiveString);

            var cancelled = new FrmReceiveStr("Module", "Enter the module", "default", true);
            Assert.Equal(DialogResult.Cancel, Gui.ShowDialog(cancelled, () => Gui.Button(cancelled, "CmdCancel").PerformClick()));
            // Cancelling gives an empty string, not the default passed in.
            Assert.Equal("", cancelled._ReceiveString);
        }

        [Fact]
        public void ReceiveStrWithoutCancelRefusesToClose()
        {
            var form = new FrmReceiveStr("Module", "Enter the module", "kept default", false);
            string refusal = null;
            bool cancelVisible = true, stayedOpen = false;
            // With cancel disallowed, the Cancel button is hidden and even Close is refused with a
            // message. The form then ends only through OK, which keeps its default text.
            DialogResult result = Gui.ShowDialog(form,
                () => { cancelVisible = Gui.Button(form, "CmdCancel").Visible; form.Close(); },
                () => refusal = AnswerMessageBox(form),
                () => { stayedOpen = form.Visible; Gui.Button(form, "CmdOK").PerformClick(); });
            Assert.False(cancelVisible);
            Assert.Equal("不允许取消!", refusal);
            Assert.True(stayedOpen);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("kept default", form._ReceiveString);
        }

        [Fact]
        public void ShowMsgYncReturnsTheChosenButton()
        {
            foreach (var choice in new[] { Tuple.Create("btnY", DialogResult.Yes), Tuple.Create("btnN", DialogResult.No), Tuple.Create("btnC", DialogResult.Cancel) })
            {
                // A fresh form is built for each choice because each run ends with the form
                // closed. The three buttons map to Yes, No and Cancel.
                var form = new FrmShowMsgYNC("Save?", "Save the changes?", "Save", "Discard", "Back");
                string[] shown = null;
                DialogResult result = Gui.ShowDialog(form,
                    () => shown = new[] { form.Text, Gui.Find<Label>(form).Text, Gui.Button(form, "btnY").Text, Gui.Button(form, "btnN").Text, Gui.Button(form, "btnC").Text },
                    () => Gui.Button(form, choice.Item1).PerformClick());
                Assert.Equal(new[] { "Save?", "Save the changes?", "Save", "Discard", "Back" }, shown);
                Assert.Equal(choice.Item2, result);
            }
        }
    }
}
