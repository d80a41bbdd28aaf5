/*
 * Hands one ticket straight to the shared resize queue, with no form running, and expects the
 * image resized to width 100 under a name of prefix, stem and suffix, with the original moved
 * whole into the backup folder.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Dropresize.Tests
{
    public class ResizeQueueTests
    {
        [Fact]
        public void ResizeRenamesInPlaceAndBacksUpTheOriginal()
        {
            string dir = FormHost.NewFolder(), backup = FormHost.NewFolder();
            string image = FormHost.Draw(Path.Combine(dir, "a.jpg"), 400, 300, ImageFormat.Jpeg, Color.Blue);
            ResizeSettings settings = FormHost.Folder(dir, 100);
            settings.Prefix = "pre_";
            settings.Suffix = "_s";
            settings.UsingBackup = true;
            settings.BackupPath = backup;
            ResizeTicket ticket = new ResizeTicket();
            ticket.FilePath = image;
            ticket.ResizeSettings = settings;

            ResizeQueue.Instance.addResizeJob(ticket);

            string renamed = Path.Combine(dir, "pre_a_s.jpg");
            Assert.True(FormHost.WaitFor(() => File.Exists(renamed) && ResizeQueue.Instance.ItemsInProcess == 0));
            // The ratio is kept: 400 by 300 at width 100 gives height 300 × 100 / 400 = 75.
            Assert.Equal(new Size(100, 75), FormHost.SizeOf(renamed));
            Assert.False(File.Exists(image));
            Assert.Equal(new Size(400, 300), FormHost.SizeOf(Path.Combine(backup, "a.jpg")));
        }
    }
}
