using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AForge.Controls;
using AForge.Video.DirectShow;
using ObveTix.Properties;

namespace ObveTix.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: through their controls, answering the dialogs
    /// and message boxes it opens from a timer on the same thread.
    /// </summary>
    static class Ui
    {
#if PART002
        public const string Part = "002";
        public const string Title = "JalroZo v0.0.9";
        public const string DefaultFolderName = "Lanvetia";
        public const string LogName = "LanvetiaLog";
#else
        public const string Part = "001";
        public const string Title = "Selnoren Medical Scope Viewer v1.0.0";
        public const string DefaultFolderName = "SelnorenMedical";
        public const string LogName = "SelnorenMed";
#endif
        public const string Cameras = "Scope=320x240,160x120;Webcam=480x270,240x135";
        public static readonly string StallFile = Path.Combine(Path.GetTempPath(), "standin-camera.stall");
        public static readonly string LostFile = Path.Combine(Path.GetTempPath(), "standin-camera.lost");

        /// <summary>This test's study folder, ending with a separator.</summary>
        public static string Folder;
        /// <summary>The text of each message box shown since the test began; each is closed.</summary>
        public static List<string> Messages = new List<string>();

        private static string _root;
        private static readonly List<System.Windows.Forms.Timer> _timers = new List<System.Windows.Forms.Timer>();

        public static void Setup()
        {
            Environment.SetEnvironmentVariable("STANDIN_CAMERAS", Cameras);
            File.Delete(StallFile);
            File.Delete(LostFile);
            _root = Path.Combine(Path.GetTempPath(), "obvetix-tests", Guid.NewGuid().ToString("N"));
            Folder = Path.Combine(_root, "study") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Folder);

            // remote capture is off for every camera unless a test turns it on ("" sets no variable: ";" lists no camera)
            Settings.Default.VideoDeviceName = "";
            Settings.Default.VideoWidth = 0;
            Settings.Default.VideoHeight = 0;
            Settings.Default.FileLoc = Folder;
            Settings.Default.StudyName = "Study";
            Settings.Default.CamMonikerExclusions = string.Join(",", Monikers()) + ",";
            Settings.Default["DebugLogging"] = false;
            Settings.Default.Save();

            Messages.Clear();
            Answer(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                Messages.Add(text == null ? f.Text : (string)text.GetValue(f));
                f.Close();
            }, true);
        }

        public static void Teardown()
        {
            File.Delete(StallFile);
            File.Delete(LostFile);
            // lets a picture's notification and list refresh finish in the form that took it
            Pump(500);
            foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
            {
                form.Close();
                form.Dispose();
            }
            foreach (System.Windows.Forms.Timer timer in _timers)
            {
                timer.Dispose();
            }
            _timers.Clear();
            Pump(100);
            try
            {
                Directory.Delete(_root, true);
            }
            catch (IOException)
            {
                // a file the program still holds stays behind in the temp folder
            }
        }

        public static string[] Monikers()
        {
            return new FilterInfoCollection(FilterCategory.VideoInputDevice).Select(c => c.MonikerString).ToArray();
        }

        /// <summary>Starts the main window as Program does and waits for the first frame, where there is a camera.</summary>
        public static frmMain Start()
        {
            frmMain form = new frmMain();
            form.Show();
            if (Monikers().Length > 0)
            {
                WaitFor(() => Player(form).GetCurrentVideoFrame() != null, "the first frame");
            }
            Pump(100);
            return form;
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            Control[] found = root.Controls.Find(name, true);
            Check(found.Length == 1, "a control named " + name);
            return (T)found[0];
        }

        public static VideoSourcePlayer Player(Form form)
        {
            return Find<VideoSourcePlayer>(form, "vidPlayerMain");
        }

        public static void Click(Control root, string name)
        {
            Control control = Find<Control>(root, name);
            Check(control.Enabled, name + " enabled");
            if (control is RadioButton)
            {
                ((RadioButton)control).PerformClick();
            }
            else if (control is Button)
            {
                ((Button)control).PerformClick();
            }
            else
            {
                Raise(control, "OnClick");
            }
        }

        /// <summary>Raises a control's event as a mouse or key would, through its On... method.</summary>
        public static void Raise(Control control, string method, EventArgs args = null)
        {
            MethodInfo on = control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
            on.Invoke(control, new object[] { args ?? EventArgs.Empty });
        }

        /// <summary>Answers the newest visible form that matches, from a timer on this thread.</summary>
        public static void Answer(Func<Form, bool> match, Action<Form> answer, bool everyTime = false, int interval = 50)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = interval };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                if (form != null)
                {
                    if (!everyTime)
                    {
                        timer.Stop();
                    }
                    answer(form);
                }
            };
            _timers.Add(timer);
            timer.Start();
        }

        public static void Answer<T>(Action<T> answer) where T : Form
        {
            Answer(f => f is T, f => answer((T)f));
        }

        /// <summary>
        /// Answers a file or folder dialog that Mono draws, by its title, once it has settled:
        /// Mono's file dialog hangs when it closes while still making its thumbnails.
        /// </summary>
        public static void AnswerDialog(string title, Action<Form> answer)
        {
            Answer(f => f.GetType().Name == "DialogForm" && f.Text == title, answer, false, 1500);
        }

        public static void ClickButton(Form dialog, string text)
        {
            dialog.Controls.OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        /// <summary>Lets the form's messages run for a while, without blocking its thread.</summary>
        public static void Pump(int milliseconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Yield();
            }
        }

        public static void WaitFor(Func<bool> condition, string what, int milliseconds = 5000)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                Check(clock.ElapsedMilliseconds < milliseconds, what + " within " + milliseconds + " ms");
                Application.DoEvents();
                Thread.Yield();
            }
        }

        /// <summary>Presses the scope's button: the stand-in camera sends no frames for a quarter second.</summary>
        public static void PressScopeButton()
        {
            File.WriteAllText(StallFile, "");
            Pump(250);
            File.Delete(StallFile);
        }

        public static string[] Files(string pattern)
        {
            return Directory.Exists(Folder) ? Directory.GetFiles(Folder, pattern).Select(Path.GetFileName).ToArray() : new string[0];
        }

        public static string[] Listed(Form form)
        {
            return Find<ListBox>(form, "lbFiles").Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        /// <summary>A digest of a frame's pixels, to tell one frame from another.</summary>
        public static long Digest(Bitmap frame)
        {
            long digest = 0;
            for (int x = 0; x < frame.Width; x += 3)
            {
                for (int y = 0; y < frame.Height; y += 7)
                {
                    digest = digest * 31 + frame.GetPixel(x, y).ToArgb();
                }
            }
            return digest;
        }

        public static bool Throws<T>(Action action) where T : Exception
        {
            try
            {
                action();
                return false;
            }
            catch (T)
            {
                return true;
            }
        }

        public static void Check(bool condition, string what)
        {
            if (!condition)
            {
                throw new Exception("expected " + what);
            }
        }

        public static void Equal<T>(T expected, T actual, string what)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual))
            {
                throw new Exception("expected " + what + " to be '" + expected + "' but it was '" + actual + "'");
            }
        }
    }
}
