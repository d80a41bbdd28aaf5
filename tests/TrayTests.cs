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
            File.WriteAllText(script, "echo \"$@\" >> '" + log + "'\n");
            ResizeSettings folder = FormHost.Folder(running, 200);
            folder.RunExe = true;
            folder.ExePath = "/bin/sh";
            folder.ExeParams = script + " hello";
            FormHost.SaveFolders(work, folder, FormHost.Folder(plain, 200));
            Dropresize form = FormHost.Start(work);
            try
            {
                FormHost.Drop(running, "a.jpg", 640, 480, ImageFormat.Jpeg, Color.Blue);
                Assert.True(FormHost.WaitFor(() => File.Exists(log)));
                string other = FormHost.Drop(plain, "b.jpg", 640, 480, ImageFormat.Jpeg, Color.Blue);
                Assert.True(FormHost.WaitFor(() => FormHost.SizeOf(other).Width == 200));
                FormHost.Pump(1500);
                Assert.Equal(new[] { "hello" }, File.ReadAllLines(log));
            }
            finally
            {
                FormHost.Stop(form);
            }
        }
    }
}
