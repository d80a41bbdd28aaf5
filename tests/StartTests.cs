/*
 * Starts the form in an empty working folder and checks what it loads: the tray icon as the window
 * icon, the English default texts, the item counts of both combo boxes, and that it stays visible
 * with no folders saved. The second test opens the About box and reads its product label from a
 * timer tick while lnkAbout_LinkClicked is still running, then clicks OK to let that call return.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Dropresize.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsIconTextsAndChoicesAndStaysOpenWithoutFolders()
        {
            Dropresize form = FormHost.Start(FormHost.NewFolder());
            try
            {
                Assert.NotNull(form.Icon);
                Assert.Equal(FormHost.Get<Icon>(form, "icoSysTray_a"), form.Icon);
                Assert.Equal(LangUtil.Instance.getString("butAdd"), FormHost.Get<Button>(form, "butAdd").Text);
                // "Add" is butAdd's default English text, which holds because the language tests
                // reset the file name to empty.
                Assert.Equal("Add", FormHost.Get<Button>(form, "butAdd").Text);
                Assert.Equal(4, FormHost.Get<ComboBox>(form, "cmbResizeType").Items.Count);
                Assert.Equal(3, FormHost.Get<ComboBox>(form, "cmbResizeMethod").Items.Count);
                Assert.True(form.Visible);
            }
            finally
            {
                FormHost.Stop(form);
            }
        }

        [Fact]
        public void AboutShowsNameAndVersionUntilOK()
        {
            Dropresize form = FormHost.Start(FormHost.NewFolder());
            string shown = null;
            // A Windows Forms timer ticks on the UI thread, so it still fires while the About box
            // runs its own message loop.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open is About)
                    {
                        timer.Stop();
                        shown = FormHost.Get<Label>(open, "lblProduct").Text;
                        FormHost.Get<Button>(open, "butOK").PerformClick();
                        return;
                    }
                }
            };
            try
            {
                timer.Start();
                FormHost.Call(form, "lnkAbout_LinkClicked", null, null);
                // Application.ProductName and ProductVersion of the program's assembly, not of the test host
                Assembly program = typeof(About).Assembly;
                Assert.Equal(program.GetCustomAttribute<AssemblyProductAttribute>().Product + " " + program.GetName().Version, shown);
            }
            finally
            {
                timer.Dispose();
                FormHost.Stop(form);
            }
        }
    }
}
