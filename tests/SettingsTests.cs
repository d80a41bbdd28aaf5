/*
 * Starts the real form with folders saved beforehand in dropresize.xml, drives the options page
 * through its private controls, and checks what Apply and OK write and what a new start reads
 * back. The first test edits every option of one folder, reorders the list, stops the form and
 * starts a second one on the same working folder to compare. The other two check which size boxes
 * each resize type enables, and that the prefix and suffix boxes refuse characters not allowed in
 * file names.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Dropresize.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Each path becomes a saved folder of width 800; with no paths the dropresize.xml already
        /// in the working folder is kept, which the second half of the first test depends on.
        /// showOptions must then leave the form visible.
        /// </summary>
        static Dropresize Configure(string work, params string[] folders)
        {
            if (folders.Length > 0)
                FormHost.SaveFolders(work, folders.Select(folder => FormHost.Folder(folder, 800)).ToArray());
            Dropresize form = FormHost.Start(work);
            FormHost.Call(form, "showOptions");
            Assert.True(form.Visible);
            return form;
        }

        [Fact]
        public void ApplyAndOkSaveEveryFolderInOrderWithItsOptions()
        {
            string work = FormHost.NewFolder(), a = FormHost.NewFolder(), b = FormHost.NewFolder(), c = FormHost.NewFolder();
            string backup = FormHost.NewFolder();
            Dropresize form = Configure(work, a, b, c);
            try
            {
                // The edits land on the first folder in the list, as the Width read back after
                // Apply shows.
                FormHost.Get<ComboBox>(form, "cmbResizeType").SelectedIndex = 3;
                FormHost.Get<NumericUpDown>(form, "numWidth").Value = 321;
                FormHost.Get<NumericUpDown>(form, "numHeight").Value = 123;
                FormHost.Get<ComboBox>(form, "cmbResizeMethod").SelectedIndex = 2;
                FormHost.Get<CheckBox>(form, "chkAllowEnlarge").Checked = true;
                FormHost.Get<TextBox>(form, "txtPrefix").Text = "p_";
                FormHost.Get<TextBox>(form, "txtSuffix").Text = "_s";
                FormHost.Get<CheckBox>(form, "chkGreyscale").Checked = true;
                FormHost.Get<CheckBox>(form, "chkIncludeSubdirs").Checked = false;
                FormHost.Get<TextBox>(form, "txtBackup").Text = backup;
                FormHost.Get<CheckBox>(form, "chkBackup").Checked = true;
                FormHost.Get<TextBox>(form, "txtRunExternalProgram").Text = "/bin/sh";
                FormHost.Get<CheckBox>(form, "chkRunExternalProgram").Checked = true;
                FormHost.Get<TextBox>(form, "txtExeParams").Text = "-c true";
                FormHost.Get<NumericUpDown>(form, "numQuality").Value = 55;
                FormHost.Get<CheckBox>(form, "chkIncludeExif").Checked = false;
                // Apply saves without hiding the form, so editing can go on.
                FormHost.Get<Button>(form, "butApply").PerformClick();
                Assert.True(form.Visible);
                // The root's first element in dropresize.xml stands for the first folder in the
                // list.
                Assert.Equal("321", XDocument.Load(Path.Combine(work, "dropresize.xml")).Root.Elements().First().Attribute("Width").Value);

                // Order trace: a, b, c with a selected; moving a down gives b, a, c.
                FormHost.Get<Button>(form, "butMoveDown").PerformClick();
                FormHost.Get<ListBox>(form, "lstFolders").SelectedIndex = 2;
                // Selecting c at index 2 and moving it up gives b, c, a, with c still selected at
                // index 1.
                FormHost.Get<Button>(form, "butMoveUp").PerformClick();
                // an edit is kept when another folder is selected before OK
                FormHost.Get<NumericUpDown>(form, "numWidth").Value = 222;
                FormHost.Get<ListBox>(form, "lstFolders").SelectedIndex = 0;
                // OK saves b, c, a with c at width 222 and hides the form.
                FormHost.Get<Button>(form, "butOK").PerformClick();
                Assert.False(form.Visible);
            }
            finally
            {
                FormHost.Stop(form);
            }

            // a saved folder gone from the disk is left out, and the ones after it are kept
            Directory.Delete(b);
            // No paths: the file written by OK is read again, and with b deleted the list expected
            // is c, a.
            form = Configure(work);
            try
            {
                ListBox list = FormHost.Get<ListBox>(form, "lstFolders");
                Assert.Equal(new[] { c, a }, list.Items.Cast<ResizeSettings>().Select(folder => folder.WatchPath));
                // A new settings object for c at width 800 is found at index 0 though the loaded c
                // has width 222, so the test expects list lookups to match a folder without
                // comparing its width.
                Assert.Equal(0, list.Items.IndexOf(FormHost.Folder(c, 800)));
                Assert.Equal(222, ((ResizeSettings)list.Items[0]).SizeWidth);
                // Index 1 is a, the folder that got every option before Apply, now read back from
                // the file.
                list.SelectedIndex = 1;
                Assert.Equal(3, FormHost.Get<ComboBox>(form, "cmbResizeType").SelectedIndex);
                Assert.Equal(321, FormHost.Get<NumericUpDown>(form, "numWidth").Value);
                Assert.Equal(123, FormHost.Get<NumericUpDown>(form, "numHeight").Value);
                Assert.Equal(2, FormHost.Get<ComboBox>(form, "cmbResizeMethod").SelectedIndex);
                Assert.True(FormHost.Get<CheckBox>(form, "chkAllowEnlarge").Checked);
                // The preview joins prefix, a sample stem and suffix: "p_" + "Sample" + "_s" +
                // ".jpg".
                Assert.Equal("p_Sample_s.jpg", FormHost.Get<TextBox>(form, "txtPreview").Text);
                Assert.True(FormHost.Get<CheckBox>(form, "chkGreyscale").Checked);
                Assert.False(FormHost.Get<CheckBox>(form, "chkIncludeSubdirs").Checked);
                Assert.True(FormHost.Get<CheckBox>(form, "chkBackup").Checked);
                Assert.Equal(backup, FormHost.Get<TextBox>(form, "txtBackup").Text);
                Assert.True(FormHost.Get<CheckBox>(form, "chkRunExternalProgram").Checked);
                Assert.Equal("/bin/sh", FormHost.Get<TextBox>(form, "txtRunExternalProgram").Text);
                Assert.Equal("-c true", FormHost.Get<TextBox>(form, "txtExeParams").Text);
                Assert.Equal(55, FormHost.Get<NumericUpDown>(form, "numQuality").Value);
                Assert.False(FormHost.Get<CheckBox>(form, "chkIncludeExif").Checked);
            }
            finally
            {
                FormHost.Stop(form);
            }
        }

        [Fact]
        public void ResizeTypeAndChangeSizeEnableTheSizeBoxes()
        {
            string work = FormHost.NewFolder();
            Dropresize form = Configure(work, FormHost.NewFolder());
            try
            {
                ComboBox type = FormHost.Get<ComboBox>(form, "cmbResizeType");
                NumericUpDown width = FormHost.Get<NumericUpDown>(form, "numWidth"), height = FormHost.Get<NumericUpDown>(form, "numHeight");
                // Rows are resize types 0 to 3, each giving whether width and height are enabled:
                // types 0 and 1 use only the width box, type 2 only the height box, type 3 both.
                bool[][] enabled = { new[] { true, false }, new[] { true, false }, new[] { false, true }, new[] { true, true } };
                for (int i = 0; i < enabled.Length; i++)
                {
                    type.SelectedIndex = i;
                    Assert.Equal(enabled[i], new[] { width.Enabled, height.Enabled });
                }
                // With type 3 selected, turning change size off must still disable both boxes and
                // the type list.
                FormHost.Get<CheckBox>(form, "chkResize").Checked = false;
                Assert.False(width.Enabled || height.Enabled || type.Enabled);
            }
            finally
            {
                FormHost.Stop(form);
            }
        }

        [Fact]
        public void PrefixAndSuffixRefuseFileNameCharactersAndShowInThePreview()
        {
            string work = FormHost.NewFolder();
            Dropresize form = Configure(work, FormHost.NewFolder());
            try
            {
                ErrorProvider error = FormHost.Get<ErrorProvider>(form, "erpError");
                foreach (string box in new[] { "txtPrefix", "txtSuffix" })
                {
                    TextBox text = FormHost.Get<TextBox>(form, box);
                    // Each character Windows does not allow in file names must be marked handled
                    // and set the error text taken from the language file.
                    foreach (char refused in "\\/:*?\"<>|")
                    {
                        KeyPressEventArgs key = new KeyPressEventArgs(refused);
                        FormHost.Call(form, box + "_KeyPress", text, key);
                        Assert.True(key.Handled, box + " " + refused);
                        Assert.Equal(LangUtil.Instance.getString("error.invalid.chars"), error.GetError(text));
                    }
                    // A valid key must clear the error left by the refused keys before it.
                    KeyPressEventArgs valid = new KeyPressEventArgs('a');
                    FormHost.Call(form, box + "_KeyPress", text, valid);
                    Assert.False(valid.Handled);
                    Assert.Equal("", error.GetError(text));
                }
                // Setting Text directly, with no key press, is enough to refresh the preview.
                FormHost.Get<TextBox>(form, "txtPrefix").Text = "p_";
                FormHost.Get<TextBox>(form, "txtSuffix").Text = "_s";
                Assert.Equal("p_Sample_s.jpg", FormHost.Get<TextBox>(form, "txtPreview").Text);
            }
            finally
            {
                FormHost.Stop(form);
            }
        }
    }
}
