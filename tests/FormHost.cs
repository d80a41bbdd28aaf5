using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dropresize.Tests
{
    // Starts the real form as Program.Main does, in a new working folder, and reaches its parts by name.
    static class FormHost
    {
        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "dropresize-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static Dropresize Start(string workDir)
        {
            Directory.SetCurrentDirectory(workDir);
            Dropresize.windowHidden = false;
            LangUtil.Instance.LanguageFile = "";
            Dropresize form = new Dropresize();
            form.Show();
            Pump(500);
            return form;
        }

        public static void Stop(Dropresize form)
        {
            Dropresize.windowHidden = true;
            form.Close();
            form.Dispose();
        }

        public static ResizeSettings Folder(string watchPath, int width)
        {
            ResizeSettings o = new ResizeSettings();
            o.WatchPath = watchPath;
            o.Resize = true;
            o.SizeWidth = width;
            o.SizeHeight = 600;
            o.Prefix = o.Suffix = o.BackupPath = o.ExePath = o.ExeParams = "";
            o.JPEGQuality = 90;
            return o;
        }

        // Writes dropresize.xml with the form's own saveDirsToFile.
        public static void SaveFolders(string workDir, params ResizeSettings[] folders)
        {
            using (Dropresize form = new Dropresize())
            {
                Get<ListBox>(form, "lstFolders").Items.AddRange(folders);
                Call(form, "saveDirsToFile", Path.Combine(workDir, "dropresize.xml"));
            }
        }

        public static string Draw(string path, int width, int height, ImageFormat format, Color color)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(path, format);
            }
            return path;
        }

        // Draws an image elsewhere and copies it into the folder, as a user drops a file in.
        public static string Drop(string folder, string name, int width, int height, ImageFormat format, Color color)
        {
            string drawn = Draw(Path.Combine(NewFolder(), name), width, height, format, color);
            File.Copy(drawn, Path.Combine(folder, name));
            return Path.Combine(folder, name);
        }

        public static Size SizeOf(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            using (Image image = Image.FromStream(stream))
                return image.Size;
        }

        public static T Get<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static object Call(Form form, string method, params object[] args)
        {
            return form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        public static void Pump(int milliseconds)
        {
            WaitFor(() => false, milliseconds);
        }

        public static bool WaitFor(Func<bool> done, int milliseconds = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (Try(done))
                    return true;
                Thread.Sleep(50);
            }
            return Try(done);
        }

        // A file that is still being written reads as not done yet.
        static bool Try(Func<bool> done)
        {
            try
            {
                return done();
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
