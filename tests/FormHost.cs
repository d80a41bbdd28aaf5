using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// One collection, run on one thread: the forms of all tests share one UI thread.
[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly, MaxParallelThreads = 1)]

namespace Dropresize.Tests
{
    // Starts the real form as Program.Main does, in a new working folder, and reaches its parts by name.
    static class FormHost
    {
        // each closed form leaves a worker of its own behind: start new ones at once
        static FormHost()
        {
            ThreadPool.SetMinThreads(64, 64);
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "dropresize-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static Dropresize Start(string workDir)
        {
            // Each test gets its own working folder, so the dropresize.xml that SaveFolders writes
            // there is the one the form reads.
            Directory.SetCurrentDirectory(workDir);
            Dropresize.windowHidden = false;
            // An empty language file means the built-in texts.
            LangUtil.Instance.LanguageFile = "";
            Dropresize form = new Dropresize();
            form.Show();
            // There is no Application.Run, so the form only loads while messages are pumped.
            Pump(500);
            // the tray worker allows Configure once it runs
            Assert.True(WaitFor(() => Get<bool>(form, "configureAllowed")), "the tray worker did not start");
            return form;
        }

        public static void Stop(Dropresize form)
        {
            Dropresize.windowHidden = true;
            form.Close();
            form.Dispose();
            // the form's tray worker runs until it meets a NullReferenceException, which it takes as its end
            ResizeQueue.Instance.ToRun = null;
            Pump(600);
            // A fresh empty job list lets the next test's queue run again.
            ResizeQueue.Instance.ToRun = new Dictionary<string, string>();
        }

        public static ResizeSettings Folder(string watchPath, int width)
        {
            ResizeSettings o = new ResizeSettings();
            o.WatchPath = watchPath;
            o.Resize = true;
            o.SizeWidth = width;
            o.SizeHeight = 600;
            // Empty strings rather than null, since resize reads Prefix.Length and Suffix.Length.
            o.Prefix = o.Suffix = o.BackupPath = o.ExePath = o.ExeParams = "";
            o.JPEGQuality = 90;
            return o;
        }

        // Writes dropresize.xml with the form's own saveDirsToFile.
        public static void SaveFolders(string workDir, params ResizeSettings[] folders)
        {
            // The form is never shown and is used only for its save method.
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

        // Draws an image elsewhere and moves it into the folder whole, as another program drops a file in.
        public static string Drop(string folder, string name, int width, int height, ImageFormat format, Color color)
        {
            string drawn = Draw(Path.Combine(NewFolder(), name), width, height, format, color);
            File.Move(drawn, Path.Combine(folder, name));
            return Path.Combine(folder, name);
        }

        public static Size SizeOf(string path)
        {
            return Read(path, image => image.Size);
        }

        // Reads the image only while the queue is idle, so never while it is half written.
        public static bool WaitForWidth(string path, int width)
        {
            return WaitFor(() => ResizeQueue.Instance.ItemsInProcess == 0 && SizeOf(path).Width == width);
        }

        public static T Read<T>(string path, Func<Bitmap, T> read)
        {
            // Reading through a stream that is closed at once keeps the file from staying locked
            // afterwards.
            using (FileStream stream = File.OpenRead(path))
            using (Bitmap image = new Bitmap(stream))
                return read(image);
        }

        public static T Get<T>(Form form, string name)
        {
            // A misspelt field name gives a null FieldInfo and a NullReferenceException here.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static object Call(Form form, string method, params object[] args)
        {
            return form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        public static void Pump(int milliseconds)
        {
            // The condition is never true, so messages are pumped for the whole time.
            WaitFor(() => false, milliseconds);
        }

        public static bool WaitFor(Func<bool> done, int milliseconds = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                // Tests run on the thread that owns the forms, without a message loop, so events
                // are handled only here.
                Application.DoEvents();
                if (Try(done))
                    return true;
                Thread.Sleep(50);
            }
            // One last check after the time is up.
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
