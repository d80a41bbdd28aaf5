using System;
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
                if (done())
                    return true;
                Thread.Sleep(50);
            }
            return done();
        }
    }
}
