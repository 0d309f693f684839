/*
 * xUnit tests that work against the real registry under the current user and a real temporary
 * folder. Each test resets settings with firstLaunch, then either checks Parameters directly or
 * starts a Form1 through start. The tests cover writing the defaults, saving from the window, the
 * startup Run value, the single-instance guard, and the capture encoding and counter. A final test
 * triggers a capture from the keyboard and needs xdotool on the host.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Screenomatik.Tests
{
    public class Tests
    {
        Rectangle area = new Rectangle(0, 0, 8, 8);

        static Parameters firstLaunch()
        {
            // Passing false suppresses the exception when the key is already absent.
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Jordan Blake\Screenomatik", false);
            Parameters parameters = new Parameters();
            // A fresh GUID folder does not exist yet, so the key test can detect the first capture
            // by the folder appearing.
            parameters.setPath(Path.GetTempPath() + Guid.NewGuid());
            return parameters;
        }

        static Form1 start(Parameters parameters, bool show = false)
        {
            // Saving first means the form's own Parameters no longer sees a first launch, so its
            // first Show is suppressed, as the next assertion checks; show then sets the real
            // visibility.
            parameters.SaveSettings();
            Form1 form = new Form1();
            form.Show();
            Assert.False(form.Visible);
            form.Visible = show;
            return form;
        }

        static bool runningFromOtherThread(String name)
        {
            bool running = false;
            // The check runs on a separate thread, and the thread is joined before the captured
            // result is read.
            Thread thread = new Thread(() => running = new SingleInstanceApp(name).IsRunning());
            thread.Start();
            thread.Join();
            return running;
        }

        [Fact]
        public void FirstLaunchWritesTheDefaultsOnce()
        {
            Assert.True(firstLaunch().isFirstLaunch());
            Assert.False(new Parameters().isFirstLaunch());
        }

        [Fact]
        public void SettingsSavedThroughTheWindowAreReadBack()
        {
            Form1 form = start(firstLaunch(), true);
            form.textBoxPath.Text = "/tmp/captures";
            form.checkBoxBalloonTip.Checked = form.checkBoxProcessName.Checked = true;
            form.comboBoxValueType.SelectedIndex = form.comboBoxKeyHook.SelectedIndex = 0;
            form.comboBoxFormat.SelectedIndex = 2;
            // Quality items run from 100 down to 10, so index 5 is 50, the value expected below.
            form.comboBoxQuality.SelectedIndex = 5;
            form.buttonSave.PerformClick();
            Parameters saved = new Parameters();
            Assert.Equal("/tmp/captures True True 0 2 50 0", String.Join(" ", saved.getPath(), saved.displayBalloonTip(), saved.processName, saved.getValueType(), saved.getFormat(), saved.getQuality(), saved.keyHook));
        }

        [Fact]
        public void StartupAddsAndRemovesTheQuotedRunValue()
        {
            Func<object> run = () => Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run", "screenomatik", null);
            Parameters parameters = firstLaunch();
            // Clearing first ensures the true call starts from an absent value; the executable
            // path is stored in quotes.
            parameters.setStartup(false);
            parameters.setStartup(true);
            Assert.Equal("\"" + Application.ExecutablePath + "\"", run());
            parameters.setStartup(false);
            Assert.Null(run());
        }

        [Fact]
        public void SecondInstanceIsRefusedUntilTheFirstIsDisposed()
        {
            String name = Guid.NewGuid().ToString();
            SingleInstanceApp first = new SingleInstanceApp(name);
            Assert.False(first.IsRunning());
            Assert.True(runningFromOtherThread(name));
            first.Dispose();
            Assert.False(runningFromOtherThread(name));
        }

        [Theory]
        [InlineData(0, ".jpg", "FF-D8")]
        [InlineData(1, ".png", "89-50-4E-47")]
        [InlineData(2, ".bmp", "42-4D")]
        public void CaptureIsSavedInItsFormatUnderTheCounterWhichAdvances(int format, String extension, String signature)
        {
            Parameters parameters = firstLaunch();
            parameters.setFormat(format);
            Form1 form = start(parameters);
            String file = form.saveCapture(area);
            // A reset counter gives 0 first, so the file is "0" plus the format's extension, and
            // the second call must give 1.
            Assert.Equal(Path.Combine(parameters.getPath(), "0" + extension), file);
            // Standard magic bytes: FF D8 for JPEG, 89 50 4E 47 for PNG, 42 4D for BMP.
            Assert.StartsWith(signature, BitConverter.ToString(File.ReadAllBytes(file)));
            Assert.EndsWith("1" + extension, form.saveCapture(area));
        }

        [Fact]
        public void KeyCapturesTheFocusedWindowUnderDateAndProcessName()
        {
            Parameters parameters = firstLaunch();
            parameters.setValueType(0);
            parameters.processName = true;
            Form1 form = start(parameters, true);
            // xdotool focuses the form and sends F12 through real input, so the global hook fires
            // and posts a window capture.
            Process.Start("xdotool", "windowfocus --sync " + form.Handle + " key F12").WaitForExit();
            // Polls for up to 50 × 100 ms = 5 s, while DoEvents pumps messages so the capture
            // posted with BeginInvoke runs on this thread.
            for (int wait = 0; wait < 50 && !Directory.Exists(parameters.getPath()); wait++)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
            String name = Path.GetFileName(Directory.GetFiles(parameters.getPath())[0]);
            // The focused window is the test's own form, so the appended name is the test
            // process's name.
            Assert.Contains(Process.GetCurrentProcess().ProcessName, name);
            // A name built from the date and the process name must hold no character that Windows
            // forbids in file names.
            Assert.Equal(-1, name.IndexOfAny("\\/:*?\"<>|".ToCharArray()));
        }
    }
}
