/*
 * Runs the form on saved watch folders and checks what reaches the disk after files or whole
 * folders are moved in: resizing in each image's own format, subfolders only where a folder
 * includes them, no work for a removed folder, and the backup after a cancelled options page. It
 * also calls the private path checks used when adding a folder, the wait on a file that stays
 * locked, and the Open Folder button with a shell script named explorer.exe put first on PATH.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Dropresize.Tests
{
    public class WatchFolderTests
    {
        /// <summary>
        /// Saves one watch folder with backup on and starts the form on it in a fresh working
        /// folder.
        /// </summary>
        static Dropresize StartWithBackup(string watch, int width, string backup)
        {
            string work = FormHost.NewFolder();
            ResizeSettings folder = FormHost.Folder(watch, width);
            folder.UsingBackup = true;
            folder.BackupPath = backup;
            FormHost.SaveFolders(work, folder);
            return FormHost.Start(work);
        }

        [Fact]
        public void AddRefusesSameOrInnerWatchFolderAndBackupSubfolder()
        {
            string watch = FormHost.NewFolder(), backup = FormHost.NewFolder();
            Dropresize form = StartWithBackup(watch, 800, backup);
            try
            {
                // sibling starts with the watch folder's path as text without being inside it; the
                // test expects every check below to return false for it, so a shared text prefix
                // alone does not count.
                string inner = Path.Combine(watch, "inner"), sibling = watch + "-sibling";
                Assert.True((bool)FormHost.Call(form, "isSameAsWatchFolder", watch));
                Assert.True((bool)FormHost.Call(form, "isInsideWatchFolder", inner));
                Assert.True((bool)FormHost.Call(form, "isInsideOrSameAsWatchFolder", inner));
                Assert.True((bool)FormHost.Call(form, "isInsideOrSameAsBackupFolder", Path.Combine(backup, "inner")));
                foreach (string check in new[] { "isSameAsWatchFolder", "isInsideWatchFolder", "isInsideOrSameAsBackupFolder" })
                    Assert.False((bool)FormHost.Call(form, check, sibling));
            }
            finally
            {
                FormHost.Stop(form);
            }
        }

        [Fact]
        public void RemovedFolderIsNoLongerWatched()
        {
            string work = FormHost.NewFolder(), removed = FormHost.NewFolder(), kept = FormHost.NewFolder();
            FormHost.SaveFolders(work, FormHost.Folder(removed, 120), FormHost.Folder(kept, 200));
            Dropresize form = FormHost.Start(work);
            try
            {
                FormHost.Call(form, "showOptions");
                FormHost.Get<ListBox>(form, "lstFolders").SelectedIndex = 0;
                // Removing index 0 drops the width-120 folder; after OK its watcher must no longer
                // act.
                FormHost.Get<Button>(form, "butRemove").PerformClick();
                FormHost.Get<Button>(form, "butOK").PerformClick();

                string ignored = FormHost.Drop(removed, "a.jpg", 640, 480, ImageFormat.Jpeg, Color.Blue);
                string resized = FormHost.Drop(kept, "b.jpg", 640, 480, ImageFormat.Jpeg, Color.Blue);
                Assert.True(FormHost.WaitForWidth(resized, 200));
                // The kept folder's resize shows the watchers run; the extra second gives the
                // removed folder the time it would need to act.
                FormHost.Pump(1000);
                Assert.Equal(new Size(640, 480), FormHost.SizeOf(ignored));

                // no folder selected: there are no options to show
                FormHost.Call(form, "showOptions");
                FormHost.Get<ListBox>(form, "lstFolders").SelectedIndex = -1;
            }
            finally
            {
                FormHost.Stop(form);
            }
        }

        [Fact]
        public void CancelKeepsOneWatcherSoTheBackupHoldsTheOriginal()
        {
            string watch = FormHost.NewFolder(), backup = FormHost.NewFolder();
            Dropresize form = StartWithBackup(watch, 200, backup);
            try
            {
                FormHost.Call(form, "showOptions");
                FormHost.Get<Button>(form, "butCancel").PerformClick();
                Assert.False(form.Visible);

                string image = FormHost.Drop(watch, "a.jpg", 640, 480, ImageFormat.Jpeg, Color.Blue);
                Assert.True(FormHost.WaitForWidth(image, 200));
                // After one resize to width 200, this pause and the idle wait let any further pass
                // finish before the backup is checked to still hold the 640 by 480 original.
                FormHost.Pump(2000);
                Assert.True(FormHost.WaitFor(() => ResizeQueue.Instance.ItemsInProcess == 0));
                Assert.Equal(new Size(640, 480), FormHost.SizeOf(Path.Combine(backup, "a.jpg")));
            }
            finally
            {
                FormHost.Stop(form);
            }
        }

        [Fact]
        public void ImagesDroppedInAHiddenWatchFolderAreResizedInTheirOwnFormat()
        {
            string work = FormHost.NewFolder(), watch = FormHost.NewFolder();
            ResizeSettings folder = FormHost.Folder(watch, 100);
            folder.Greyscale = true;
            FormHost.SaveFolders(work, folder);
            Dropresize form = FormHost.Start(work);
            try
            {
                // With a folder saved, the form starts hidden, unlike the start with no folders in
                // StartTests.
                Assert.False(form.Visible);
                ImageFormat[] formats = { ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Bmp, ImageFormat.Tiff };
                string[] names = { "a.jpg", "b.png", "c.bmp", "d.tif" };
                for (int i = 0; i < names.Length; i++)
                    FormHost.Drop(watch, names[i], 400, 200, formats[i], Color.Red);
                for (int i = 0; i < names.Length; i++)
                {
                    string image = Path.Combine(watch, names[i]);
                    Assert.True(FormHost.WaitForWidth(image, 100), names[i]);
                    // 400 by 200 at width 100 gives height 200 × 100 / 400 = 50.
                    Assert.Equal(new Size(100, 50), FormHost.SizeOf(image));
                    Assert.True(FormHost.Read(image, bitmap => bitmap.RawFormat.Equals(formats[i])), names[i]);
                    // The centre pixel of the red image must come out grey, its channels within 10
                    // of each other, a margin that allows for JPEG rounding.
                    Color pixel = FormHost.Read(image, bitmap => bitmap.GetPixel(50, 25));
                    Assert.True(Math.Abs(pixel.R - pixel.G) < 10 && Math.Abs(pixel.G - pixel.B) < 10, names[i] + " " + pixel);
                }
            }
            finally
            {
                FormHost.Stop(form);
            }
        }

        [Fact]
        public void FolderDroppedWithSubfoldersIncludedIsResizedWhole()
        {
            string work = FormHost.NewFolder(), watch = FormHost.NewFolder(), set = FormHost.NewFolder();
            string flat = FormHost.NewFolder(), other = FormHost.NewFolder();
            // set holds a.jpg and inner/b.png before the form starts, so only moving the whole
            // folder in brings the images to the watcher.
            Directory.CreateDirectory(Path.Combine(set, "inner"));
            FormHost.Draw(Path.Combine(set, "a.jpg"), 400, 200, ImageFormat.Jpeg, Color.Blue);
            FormHost.Draw(Path.Combine(set, "inner", "b.png"), 400, 200, ImageFormat.Png, Color.Blue);
            FormHost.Draw(Path.Combine(other, "c.jpg"), 400, 200, ImageFormat.Jpeg, Color.Blue);
            ResizeSettings folder = FormHost.Folder(watch, 100);
            folder.IncludeSubdirs = true;
            FormHost.SaveFolders(work, folder, FormHost.Folder(flat, 100));
            Dropresize form = FormHost.Start(work);
            try
            {
                // Both folders arrive with their images already inside.
                Directory.Move(set, Path.Combine(watch, "set"));
                Directory.Move(other, Path.Combine(flat, "other"));
                Assert.True(FormHost.WaitForWidth(Path.Combine(watch, "set", "a.jpg"), 100));
                Assert.True(FormHost.WaitForWidth(Path.Combine(watch, "set", "inner", "b.png"), 100));
                // the second folder keeps its own setting: subfolders left out
                FormHost.Pump(1000);
                Assert.Equal(400, FormHost.SizeOf(Path.Combine(flat, "other", "c.jpg")).Width);
            }
            finally
            {
                FormHost.Stop(form);
            }
        }

        [Fact]
        public void AFileThatNeverOpensIsGivenUp()
        {
            string image = FormHost.Draw(Path.Combine(FormHost.NewFolder(), "held.jpg"), 40, 30, ImageFormat.Jpeg, Color.Blue);
            // FileShare.None keeps the file locked for the whole check, so isValidFile can never
            // open it.
            using (new FileStream(image, FileMode.Open, FileAccess.Read, FileShare.None))
            using (Dropresize form = new Dropresize())
            {
                bool valid = true;
                // isValidFile runs on its own thread so a wait that never ends fails the 90-second
                // Join instead of hanging the run; the form is never shown.
                Thread check = new Thread(() => valid = (bool)FormHost.Call(form, "isValidFile", image));
                check.IsBackground = true;
                check.Start();
                Assert.True(check.Join(90000));
                // A file that stays locked must be reported invalid within that time.
                Assert.False(valid);
            }
        }

        [Fact]
        public void OpenFolderStartsExplorerWithTheSelectedFolder()
        {
            string work = FormHost.NewFolder(), watch = FormHost.NewFolder(), bin = FormHost.NewFolder();
            string explorer = Path.Combine(bin, "explorer.exe"), opened = Path.Combine(bin, "opened.txt");
            // The script writes its arguments to opened.txt, so the test sees the path the form
            // passes on.
            File.WriteAllText(explorer, "#!/bin/sh\necho \"$*\" > '" + opened + "'\n");
            // Marks the script executable so it can run as a program.
            Process.Start("chmod", "+x " + explorer).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting bin first on PATH makes the name explorer.exe resolve to this script; the
            // old PATH is put back in finally.
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            FormHost.SaveFolders(work, FormHost.Folder(watch, 100));
            Dropresize form = FormHost.Start(work);
            try
            {
                FormHost.Call(form, "showOptions");
                FormHost.Get<ListBox>(form, "lstFolders").SelectedIndex = 0;
                FormHost.Get<Button>(form, "butOpenFolder").PerformClick();
                // Trim drops the newline echo adds before the path is compared.
                Assert.True(FormHost.WaitFor(() => File.ReadAllText(opened).Trim() == watch));
                // a double-click with no folder selected opens nothing
                FormHost.Get<ListBox>(form, "lstFolders").SelectedIndex = -1;
                FormHost.Call(form, "lstFolders_DoubleClick", form, EventArgs.Empty);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                FormHost.Stop(form);
            }
        }
    }
}
