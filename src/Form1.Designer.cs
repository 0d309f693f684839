using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Screenomatik
{
    partial class Form1
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            labelPath = new Label();
            textBoxPath = new TextBox();
            buttonBrowse = new Button();
            labelValueType = new Label();
            comboBoxValueType = new ComboBox();
            labelFormat = new Label();
            comboBoxFormat = new ComboBox();
            labelQuality = new Label();
            comboBoxQuality = new ComboBox();
            labelKeyHook = new Label();
            comboBoxKeyHook = new ComboBox();
            checkBoxBalloonTip = new CheckBox();
            checkBoxProcessName = new CheckBox();
            checkBoxStartup = new CheckBox();
            buttonSave = new Button();
            notifyIcon = new NotifyIcon(components);
            contextMenuStrip = new ContextMenuStrip(components);
            toolStripMenuItemSettings = new ToolStripMenuItem();
            toolStripMenuItemQuit = new ToolStripMenuItem();
            labelPath.Text = "Dossier :";
            buttonBrowse.Text = "Parcourir...";
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);
            labelValueType.Text = "Nom des fichiers :";
            comboBoxValueType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxValueType.Items.AddRange(new object[] { "Date et heure", "Chiffre indexé" });
            labelFormat.Text = "Format :";
            comboBoxFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFormat.Items.AddRange(new object[] { "JPEG", "PNG", "BMP" });
            labelQuality.Text = "Qualité :";
            comboBoxQuality.DropDownStyle = ComboBoxStyle.DropDownList;
            labelKeyHook.Text = "Touche fenêtre active :";
            comboBoxKeyHook.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxKeyHook.Items.AddRange(new object[] { "Aucune", "F1", "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9", "F10", "F11", "F12" });
            checkBoxBalloonTip.Text = "Afficher une bulle après chaque capture";
            checkBoxProcessName.Text = "Ajouter le nom du processus au nom du fichier";
            checkBoxStartup.Text = "Démarrer avec Windows";
            buttonSave.Text = "Enregistrer";
            buttonSave.Click += new EventHandler(buttonSave_Click);
            notifyIcon.ContextMenuStrip = contextMenuStrip;
            notifyIcon.Text = "Screenomatik";
            notifyIcon.DoubleClick += new EventHandler(toolStripMenuItemSettings_Click);
            contextMenuStrip.Items.AddRange(new ToolStripItem[] { toolStripMenuItemSettings, toolStripMenuItemQuit });
            toolStripMenuItemSettings.Text = "Paramètres";
            toolStripMenuItemSettings.Click += new EventHandler(toolStripMenuItemSettings_Click);
            toolStripMenuItemQuit.Text = "Quitter";
            toolStripMenuItemQuit.Click += new EventHandler(toolStripMenuItemQuit_Click);
            ClientSize = new Size(320, 365);
            Controls.AddRange(new Control[] {
                buttonSave, checkBoxStartup, checkBoxProcessName, checkBoxBalloonTip, comboBoxKeyHook, labelKeyHook, comboBoxQuality, labelQuality, comboBoxFormat, labelFormat, comboBoxValueType, labelValueType, buttonBrowse, textBoxPath, labelPath });
            Padding = new Padding(10);
            FormClosing += new FormClosingEventHandler(Form1_FormClosing);
            Shown += new EventHandler(Form1_Shown);
        }

        private Label labelPath;
        internal TextBox textBoxPath;
        private Button buttonBrowse;
        private Label labelValueType;
        internal ComboBox comboBoxValueType;
        private Label labelFormat;
        internal ComboBox comboBoxFormat;
        private Label labelQuality;
        internal ComboBox comboBoxQuality;
        private Label labelKeyHook;
        internal ComboBox comboBoxKeyHook;
        internal CheckBox checkBoxBalloonTip;
        internal CheckBox checkBoxProcessName;
        internal CheckBox checkBoxStartup;
        internal Button buttonSave;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem toolStripMenuItemSettings;
        private ToolStripMenuItem toolStripMenuItemQuit;
    }
}
