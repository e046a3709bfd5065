using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvalkitSoftware.View;
using HelperLibrary;
using Xunit;

namespace EvalkitSoftware.Tests
{
    /// <summary>Drives windows that run on their own threads, as a user would, and waits for what they show.</summary>
    internal static class Gui
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true)[0];
        }

        public static T On<T>(Control control, Func<T> read)
        {
            return (T)control.Invoke(read);
        }

        public static void Do(Control control, Action action)
        {
            control.Invoke(action);
        }

        public static void WaitFor(Func<bool> condition, string what, int milliseconds = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    {
                    var names = new List<string>();
                    foreach (Form f in Application.OpenForms) names.Add(f.GetType().FullName + ":" + f.Visible + ":" + f.Text + (f.GetType().Name == "MessageBoxForm" ? Field<string>(f, "msgbox_text") : ""));
                    Assert.Fail("Timed out waiting for " + what + string.Join(" | ", names));
                }
                Thread.Sleep(50);
            }
        }

        public static List<Form> OpenForms(string typeName)
        {
            var forms = new List<Form>();
            lock (Application.OpenForms)
                foreach (Form form in Application.OpenForms)
                    if (form.GetType().Name == typeName)
                        forms.Add(form);
            return forms;
        }

        /// <summary>Waits for a form of the given type to be shown.</summary>
        public static Form Shown(string typeName)
        {
            WaitFor(() => OpenForms(typeName).Exists(f => f.Visible), "a " + typeName);
            return OpenForms(typeName).Find(f => f.Visible);
        }

        /// <summary>Waits for a message box, answers it and returns its text.</summary>
        public static string AnswerMessageBox(DialogResult answer = DialogResult.OK)
        {
            Form box = Shown("MessageBoxForm");
            string text = Field<string>(box, "msgbox_text");
            // A click before the buttons are placed is lost, so it is repeated until the box closes.
            WaitFor(() =>
            {
                foreach (Button button in Field<Button[]>(box, "buttons"))
                    if (button != null && button.Text == answer.ToString())
                        box.BeginInvoke(new Action(button.PerformClick));
                Thread.Sleep(200);
                return !box.Visible;
            }, "the message box to close");
            return text;
        }
    }

    /// <summary>Answers a file dialog with a file name, as a user types it and presses Save or Open.</summary>
    internal static class FileDialogs
    {
        public static void Answer(string fileName)
        {
            Form dialog = Gui.Shown("DialogForm");
            Gui.Do(dialog, () =>
            {
                Button accept = null;
                foreach (Control c in dialog.Controls)
                {
                    if (c is ComboBox && ((ComboBox)c).DropDownStyle != ComboBoxStyle.DropDownList)
                        c.Text = fileName;
                    if (c is Button && (c.Text == "Save" || c.Text == "Open"))
                        accept = (Button)c;
                }
                accept.PerformClick();
            });
        }
    }

    /// <summary>The program started once for all its tests, in a folder of its own with its data files.</summary>
    public class ProgramFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ProgramFixture()
        {
            Directory.CreateDirectory(Folder + "/DaughterBoardConfigs");
            foreach (string file in Directory.GetFiles(Bench.Configs))
                File.Copy(file, Folder + "/DaughterBoardConfigs/" + Path.GetFileName(file));
            File.WriteAllText(Folder + "/old.tmp", "");
            Environment.CurrentDirectory = Folder;
            Bench.Devices("6001:PGAPP001");
            Manager = Singleton<ApplicationManager>.Instance;
            Gui.WaitFor(() => Windows.Count == 1 && Windows[0].IsHandleCreated && Gui.On(Windows[0], () => Windows[0].Visible), "the main window");
            Gui.WaitFor(() => Programmers(Main).Length == 1, "the programmer list");
            StartList = Programmers(Main);
            // Mono's X11 driver is not safe for several threads that each run windows: a window on one thread can
            // wait forever for an event that another thread has taken. The log window is seen and then closed, so
            // the other tests run with the main window's thread alone.
            Form log = Gui.Shown("LogWindow");
            LogWindowShown = log.Visible;
            Gui.Do(log, () => log.Close());
        }

        /// <summary>Whether the log window was open after the start.</summary>
        internal readonly bool LogWindowShown;

        /// <summary>The programmer list as the program showed it after its start.</summary>
        internal readonly string[] StartList;

        internal ApplicationManager Manager { get; private set; }

        internal List<MainWindow> Windows
        {
            get { return Gui.Field<List<MainWindow>>(Manager, "mMainWindows"); }
        }

        internal MainWindow Main
        {
            get { return Windows[0]; }
        }

        internal string[] Programmers(MainWindow window)
        {
            return Gui.On(window, () =>
            {
                var list = Gui.Find<ListBox>(window, "lbProgrammer");
                var names = new string[list.Items.Count];
                list.Items.CopyTo(names, 0);
                return names;
            });
        }

        internal void Click(MainWindow window, string button, string programmer = null)
        {
            Gui.Do(window, () =>
            {
                if (programmer != null)
                    Gui.Find<ListBox>(window, "lbProgrammer").SelectedItem = programmer;
                Gui.Find<Button>(window, button).PerformClick();
            });
        }

        /// <summary>Puts the given boxes on the bus and asks for a search, as the refresh button does.</summary>
        internal void Refresh(string devices)
        {
            Bench.Devices(devices);
            MethodInfo handler = typeof(ApplicationManager).GetMethod("GuiProgrammerChangedEventHandler", BindingFlags.NonPublic | BindingFlags.Instance);
            Gui.Do(Main, () => handler.Invoke(Manager, new object[] { Main, new Events.GuiProgrammerChangedEventArgs(null, true) }));
        }

        /// <summary>Connects a listed box in the given window and waits until its firmware runs.</summary>
        internal void Connect(MainWindow window, string programmer)
        {
            Click(window, "bConnectProg", programmer);
            Gui.WaitFor(() => Gui.OpenForms("ProgressWindow").Exists(f => f.Visible) == false
                              && Gui.Field<ProgrammerModule.Programmer>(Windows[Windows.Count - 1], "mProgrammer") != null
                              && Gui.Field<ProgrammerModule.Programmer>(Windows[Windows.Count - 1], "mProgrammer").FirmwareStarted, "the firmware");
        }

        /// <summary>Connects a box and chooses a sensor in the main window, as the user does.</summary>
        internal void ChooseSensor(string serial, string sensor)
        {
            Refresh("6001:" + serial);
            Connect(Main, "PGSISI2: " + serial);
            Gui.Do(Main, () => Gui.Find<ComboBox>(Main, "cbSensors").SelectedItem = sensor);
        }

        /// <summary>Disconnects a box connected in the main window.</summary>
        internal void Disconnect(string serial)
        {
            Click(Main, "bDiscProgrammer", "->PGSISI2: " + serial);
            Gui.WaitFor(() => Gui.Field<ProgrammerModule.Programmer>(Main, "mProgrammer") == null, "the disconnect");
        }

        public void Dispose()
        {
            foreach (MainWindow window in Windows.ToArray())
                if (window.IsHandleCreated)
                    Gui.Do(window, () => window.Close());
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
