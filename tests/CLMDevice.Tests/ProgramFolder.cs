using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CLMDevice.Interfaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CLMDevice.Tests
{
    /// <summary>
    /// Starts a test as Program.Main starts the program. The test host runs from the SDK's folder,
    /// so the program's CLMData files are copied there, where ConfigReader and Localization look.
    /// </summary>
    internal static class ProgramFolder
    {
        public static ConfigReader Start()
        {
            var source = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ProgramFolder).Assembly.CodeBase).LocalPath), "CLMData");
            var target = Path.Combine(Application.StartupPath, "CLMData");
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            Thread.CurrentThread.CurrentCulture = new CultureInfo("DE-De");
            var configReader = new ConfigReader();
            configReader.ReadConfigFile();
            return configReader;
        }

        /// <summary>
        /// Shows a device's view in a window, as MainForm does, so its lists have their windows.
        /// </summary>
        public static Form Show(Device device)
        {
            var form = new Form();
            device.DeviceControl.Dock = DockStyle.Fill;
            form.Controls.Add(device.DeviceControl);
            form.Show();
            return form;
        }

        /// <summary>
        /// Lets the window work until the condition holds, for at most ten seconds.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Runs the action on another thread, as a device's readings arrive, with cross-thread
        /// calls to the window checked, and lets the window work until it is done.
        /// </summary>
        public static void OffTheWindowThread(Action action)
        {
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                var task = System.Threading.Tasks.Task.Run(action);
                WaitFor(() => task.IsCompleted);
                task.GetAwaiter().GetResult();
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }

        public static string TempFile(string name)
        {
            var folder = Path.Combine(Path.GetTempPath(), "clmtests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static string[] Row(ListView list, int index)
        {
            var item = list.Items[index];
            var texts = new string[item.SubItems.Count];
            for (int i = 0; i < texts.Length; i++)
                texts[i] = item.SubItems[i].Text;
            return texts;
        }
    }

    /// <summary>
    /// Stands where MainForm hands the devices its language event.
    /// </summary>
    internal class LanguageSource : ILanguageChangeSource
    {
        public event EventHandler LanguageChangedEvent;
    }
}
