/*
 * Starts the form with saved folders, drops files in by moving them whole, and watches the tray
 * worker's effect on disk. One test checks that a folder's external program runs after a
 * successful resize in that folder only, by counting the lines a shell script appends to a log.
 * The other checks that the options open only while the queue is idle, that a file dropped while
 * they are open is left alone, and that hiding them starts resizing again.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Dropresize.Tests
{
    public class TrayTests
    {
        [Fact]
        public void ProgramRunsOnceAfterItsFolderResizesAndNotForOtherFolders()
        {
            string work = FormHost.NewFolder(), running = FormHost.NewFolder(), plain = FormHost.NewFolder();
            string script = Path.Combine(work, "after.sh"), log = Path.Combine(work, "ran.txt");
            // The script appends its arguments as one line, so the log holds one line per run.
            File.WriteAllText(script, "echo \"$@\" >> '" + log + "'\n");
            ResizeSettings folder = FormHost.Folder(running, 32);
            folder.RunExe = true;
            folder.ExePath = "/bin/sh";
            folder.ExeParams = script + " hello";
            // Only the first folder runs the program; the second resizes to the same width without
            // it.
            FormHost.SaveFolders(work, folder, FormHost.Folder(plain, 32));
            Dropresize form = FormHost.Start(work);
            try
            {
                // a file that is no image is not resized, so the program does not run for it
                string broken = Path.Combine(FormHost.NewFolder(), "broken.jpg");
                File.WriteAllText(broken, "no image");
                File.Move(broken, Path.Combine(running, "broken.jpg"));
                // The first pump lets the watcher pick up the file before an idle queue is taken
                // as done; the second gives a late program run time to show up.
                FormHost.Pump(1500);
                Assert.True(FormHost.WaitFor(() => ResizeQueue.Instance.ItemsInProcess == 0));
                FormHost.Pump(1000);
                Assert.False(File.Exists(log));
                FormHost.Drop(running, "a.jpg", 64, 48, ImageFormat.Jpeg, Color.Blue);
                Assert.True(FormHost.WaitFor(() => File.Exists(log)));
                string other = FormHost.Drop(plain, "b.jpg", 64, 48, ImageFormat.Jpeg, Color.Blue);
                Assert.True(FormHost.WaitForWidth(other, 32));
                FormHost.Pump(1500);
                // Exactly one line with "hello": one run for the image in the first folder, none
                // for the broken file or the second folder's image.
                Assert.Equal(new[] { "hello" }, File.ReadAllLines(log));
            }
            finally
            {
                FormHost.Stop(form);
            }
        }

        [Fact]
        public void ConfigureOpensOnlyWhileIdleAndHidingResumesResizing()
        {
            string work = FormHost.NewFolder(), watch = FormHost.NewFolder();
            FormHost.SaveFolders(work, FormHost.Folder(watch, 100));
            Dropresize form = FormHost.Start(work);
            try
            {
                // 6000 by 4000 keeps the queue busy long enough to catch configureAllowed as
                // false.
                FormHost.Drop(watch, "big.jpg", 6000, 4000, ImageFormat.Jpeg, Color.Blue);
                Assert.True(FormHost.WaitFor(() => ResizeQueue.Instance.ItemsInProcess > 0 && !FormHost.Get<bool>(form, "configureAllowed")));
                FormHost.Call(form, "showOptions");
                Assert.False(form.Visible);

                Assert.True(FormHost.WaitFor(() => FormHost.Get<bool>(form, "configureAllowed")));
                FormHost.Call(form, "showOptions");
                Assert.True(form.Visible);
                string held = FormHost.Drop(watch, "held.jpg", 400, 200, ImageFormat.Jpeg, Color.Blue);
                FormHost.Pump(1000);
                Assert.Equal(400, FormHost.SizeOf(held).Width);

                FormHost.Call(form, "hideOptions");
                Assert.False(form.Visible);
                string resized = FormHost.Drop(watch, "after.jpg", 400, 200, ImageFormat.Jpeg, Color.Blue);
                Assert.True(FormHost.WaitForWidth(resized, 100));
            }
            finally
            {
                FormHost.Stop(form);
            }
        }
    }
}
