/*
 * Runs a tray-resident screen capture tool. The constructor installs a global low-level keyboard
 * hook. On Print Screen or the chosen function key, the hook posts a capture to the UI thread,
 * which saves either the whole virtual screen or the foreground window's rectangle as an image
 * file. The settings window fills its controls from a Parameters instance and writes them back on
 * Save. When the user closes the window it is only hidden; the process ends through the tray
 * menu's Quit, which removes the hook.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Screenomatik
{
    public partial class Form1 : Form
    {
        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Matches the Win32 RECT layout that GetWindowRect fills in screen coordinates.
        /// </summary>
        private struct RECT { public int Left, Top, Right, Bottom; }

        [DllImport("user32.dll")] static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);
        [DllImport("user32.dll")] static extern bool UnhookWindowsHookEx(IntPtr hhk);
        [DllImport("user32.dll")] static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")] static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")] static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);
        [DllImport("user32.dll")] static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        /// <summary>
        /// Indexed by the saved format, in the same order as the format combo box: 0 JPEG, 1 PNG, 2
        /// BMP.
        /// </summary>
        static String[] extensions = { ".jpg", ".png", ".bmp" };
        private Parameters parameters = new Parameters();
        private HookProc hookProc;
        /// <summary>
        /// Handle returned by SetWindowsHookEx; it is passed to CallNextHookEx on every event and
        /// released on Quit.
        /// </summary>
        private IntPtr hookHandle;
        /// <summary>
        /// True when settings already exist, so SetVisibleCore swallows the first Show and the app
        /// starts in the tray.
        /// </summary>
        private bool startHidden;

        public Form1()
        {
            InitializeComponent();
            // Top docking stacks controls in reverse of the designer's AddRange order, so the path
            // label ends at the top and the Save button at the bottom.
            foreach (Control control in Controls)
                control.Dock = DockStyle.Top;
            Text = "Screenomatik " + getApplicationVersion();
            notifyIcon.Icon = Icon;
            notifyIcon.Visible = true;
            startHidden = !parameters.isFirstLaunch();

            textBoxPath.Text = parameters.getPath();
            checkBoxBalloonTip.Checked = parameters.displayBalloonTip();
            comboBoxValueType.SelectedIndex = parameters.getValueType();
            comboBoxFormat.SelectedIndex = parameters.getFormat();
            // Builds ten entries 100, 90, ..., 10 and selects the one equal to the saved quality,
            // so a saved value that is not a multiple of ten leaves nothing selected.
            for (int value = 100; value >= 10; value -= 10)
            {
                Quality quality = new Quality(value, value == 90 ? "recommandée" : null);
                comboBoxQuality.Items.Add(quality);
                if (quality.getValue() == parameters.getQuality())
                    comboBoxQuality.SelectedItem = quality;
            }
            checkBoxStartup.Checked = parameters.getStartup();
            checkBoxProcessName.Checked = parameters.processName;
            comboBoxKeyHook.SelectedIndex = parameters.keyHook;

            hookProc = hookCallback; //Gardé : le délégué ne doit pas être collecté
            // A thread id of 0 with the module handle makes the hook global, so key presses reach
            // hookCallback even while another application has focus.
            hookHandle = SetWindowsHookEx(13, hookProc, Marshal.GetHINSTANCE(typeof(Form1).Module), 0); //WH_KEYBOARD_LL
        }

        public static String getApplicationVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        protected override void SetVisibleCore(bool value)
        {
            if (startHidden) //Sauf au premier démarrage
            {
                // Forcing value to false keeps the window hidden, while CreateHandle still gives
                // the form a window handle so BeginInvoke from the hook works before the settings
                // are ever opened; clearing the flag lets later Show calls display normally.
                startHidden = value = false;
                CreateHandle();
            }
            base.SetVisibleCore(value);
        }

        private IntPtr hookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && wParam == (IntPtr)0x100) //WM_KEYDOWN
            {
                // lParam points to the low-level keyboard structure whose first field is the
                // virtual-key code.
                int vkCode = Marshal.ReadInt32(lParam);
                // Captures are posted with BeginInvoke so the hook returns at once and saving runs
                // on the UI thread. VirtualScreen spans all monitors and may start at negative
                // coordinates. For the function key, a keyHook of 12 gives 0x6F + 12 = 0x7B, which
                // is F12, and index 0 disables the key.
                if (vkCode == 0x2C) //VK_SNAPSHOT
                    BeginInvoke(new Action(() => saveCapture(SystemInformation.VirtualScreen)));
                else if (parameters.keyHook > 0 && vkCode == 0x6F + parameters.keyHook) //F1 = 0x70
                    BeginInvoke(new Action(() =>
                    {
                        // The rectangle is read when the posted action runs, from whatever window
                        // is in the foreground at that moment.
                        RECT rect;
                        GetWindowRect(GetForegroundWindow(), out rect);
                        saveCapture(Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom));
                    }));
            }
            // Every event is passed on, so the hook never swallows a key and Print Screen or the
            // function key still reach other applications.
            return CallNextHookEx(hookHandle, nCode, wParam, lParam);
        }

        internal String saveCapture(Rectangle area)
        {
            // Date names use dots instead of colons, since colons are not allowed in file names.
            // Indexed mode takes its number from the Parameters counter, which the tests expect to
            // yield 0 and then 1.
            String name = parameters.getValueType() == 0 ? DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") : Convert.ToString(parameters.getIncrementValue(true));
            if (parameters.processName)
            {
                uint processId;
                GetWindowThreadProcessId(GetForegroundWindow(), out processId);
                // The process name comes from the foreground window at save time, not from the
                // captured area.
                name += " " + Process.GetProcessById((int)processId).ProcessName;
            }
            // Creates the folder and any missing parents, and does nothing when it already exists.
            Directory.CreateDirectory(parameters.getPath());
            String file = Path.Combine(parameters.getPath(), name + extensions[parameters.getFormat()]);

            using (Bitmap bitmap = new Bitmap(area.Width, area.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // Copies the screen block starting at the area's corner to the bitmap's
                    // origin, so the bitmap is exactly the area's size.
                    graphics.CopyFromScreen(area.Location, Point.Empty, area.Size);
                }
                // Only JPEG needs an explicit encoder, to pass the quality value (10 to 100); PNG
                // and BMP are saved with default settings.
                if (parameters.getFormat() == 0)
                {
                    EncoderParameters encoderParameters = new EncoderParameters(1);
                    encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)parameters.getQuality());
                    bitmap.Save(file, Array.Find(ImageCodecInfo.GetImageEncoders(), codec => codec.FormatID == ImageFormat.Jpeg.Guid), encoderParameters);
                }
                else
                {
                    bitmap.Save(file, parameters.getFormat() == 1 ? ImageFormat.Png : ImageFormat.Bmp);
                }
            }

            if (parameters.displayBalloonTip())
                notifyIcon.ShowBalloonTip(3000, Text, "Capture enregistrée : " + file, ToolTipIcon.Info);
            return file;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
                textBoxPath.Text = dialog.SelectedPath;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Every control is copied into parameters before SaveSettings persists them together;
            // the quality combo holds Quality objects, so the number is read from the selected
            // item.
            parameters.setPath(textBoxPath.Text);
            parameters.setBalloonTip(checkBoxBalloonTip.Checked);
            parameters.setValueType(comboBoxValueType.SelectedIndex);
            parameters.setFormat(comboBoxFormat.SelectedIndex);
            parameters.setQuality(((Quality)comboBoxQuality.SelectedItem).getValue());
            parameters.setStartup(checkBoxStartup.Checked);
            parameters.processName = checkBoxProcessName.Checked;
            parameters.keyHook = comboBoxKeyHook.SelectedIndex;
            parameters.SaveSettings();
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            // The first launch is the only one where the window is shown at start, so this summary
            // of the keys and folder appears only then.
            if (parameters.isFirstLaunch())
                MessageBox.Show("Impr. écran : écran entier\n" + comboBoxKeyHook.Text + " : fenêtre active\nDossier : " + parameters.getPath(), Text);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other close reasons, such as Application.Exit from Quit or a Windows shutdown, are
            // not cancelled, so the process can end.
            if (e.CloseReason == CloseReason.UserClosing) //Cachée : le programme continue
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void toolStripMenuItemSettings_Click(object sender, EventArgs e)
        {
            Show();
            Activate();
        }

        private void toolStripMenuItemQuit_Click(object sender, EventArgs e)
        {
            // Hiding the tray icon before exiting removes it from the notification area at once.
            UnhookWindowsHookEx(hookHandle);
            notifyIcon.Visible = false;
            Application.Exit();
        }
    }
}
