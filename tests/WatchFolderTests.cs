using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Dropresize.Tests
{
    public class WatchFolderTests
    {
        [Fact]
        public void AddRefusesSameOrInnerWatchFolderAndBackupSubfolder()
        {
            string work = FormHost.NewFolder(), watch = FormHost.NewFolder(), backup = FormHost.NewFolder();
            ResizeSettings folder = FormHost.Folder(watch, 800);
            folder.UsingBackup = true;
            folder.BackupPath = backup;
            FormHost.SaveFolders(work, folder);
            Dropresize form = FormHost.Start(work);
            try
            {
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
                FormHost.Get<Button>(form, "butRemove").PerformClick();
                FormHost.Get<Button>(form, "butOK").PerformClick();

                string ignored = FormHost.Drop(removed, "a.jpg", 640, 480, ImageFormat.Jpeg, Color.Blue);
                string resized = FormHost.Drop(kept, "b.jpg", 640, 480, ImageFormat.Jpeg, Color.Blue);
                Assert.True(FormHost.WaitFor(() => FormHost.SizeOf(resized).Width == 200));
                FormHost.Pump(1000);
                Assert.Equal(new Size(640, 480), FormHost.SizeOf(ignored));
            }
            finally
            {
                FormHost.Stop(form);
            }
        }

        [Fact]
        public void CancelKeepsOneWatcherSoTheBackupHoldsTheOriginal()
        {
            string work = FormHost.NewFolder(), watch = FormHost.NewFolder(), backup = FormHost.NewFolder();
            ResizeSettings folder = FormHost.Folder(watch, 200);
            folder.UsingBackup = true;
            folder.BackupPath = backup;
            FormHost.SaveFolders(work, folder);
            Dropresize form = FormHost.Start(work);
            try
            {
                FormHost.Call(form, "showOptions");
                FormHost.Get<Button>(form, "butCancel").PerformClick();
                Assert.False(form.Visible);

                string image = FormHost.Drop(watch, "a.jpg", 640, 480, ImageFormat.Jpeg, Color.Blue);
                Assert.True(FormHost.WaitFor(() => FormHost.SizeOf(image).Width == 200));
                FormHost.Pump(2000);
                Assert.True(FormHost.WaitFor(() => ResizeQueue.Instance.ItemsInProcess == 0));
                Assert.Equal(new Size(640, 480), FormHost.SizeOf(Path.Combine(backup, "a.jpg")));
            }
            finally
            {
                FormHost.Stop(form);
            }
        }
    }
}
