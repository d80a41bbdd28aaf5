using System.IO;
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
    }
}
