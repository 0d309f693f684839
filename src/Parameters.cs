using Microsoft.Win32;
using System;
using System.IO;

namespace Screenomatik
{
    class Parameters
    {
        private long increment;
        private String path;
        private bool showBalloonTip;
        private int valueType; // 0 = Date et heure | 1 = chiffre indexé
        private int format; // 0 = JPEG | 1 = PNG | 2 = BMP
        private int quality;
        private bool startup;
        public bool processName { get; set; }
        public int keyHook { get; set; }
        private bool firstLaunch;

        public Parameters()
        {
            this.firstLaunch = false;
            LoadSettings();
        }

        public void LoadSettings()
        {
            // A missing key means first run: defaults are set and written back, and firstLaunch
            // becomes true only on this path.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Jordan Blake\\Screenomatik");

            if (rk == null) //SI la clef de base de registre n'existe pas...
            {
                this.increment = 0; //Valeur de l'incrémentation initiale
                this.path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "Screenomatik"); //Chemin d'enregistrement par défaut les images dans le dossier Images de l'utiilisateur
                this.showBalloonTip = false; //Montrer bulle de notification après la prise de capture
                this.valueType = 1; //Format du type de nom de fichier des captures (valeur 0 = date et heure, 1 = chiffre indexé)
                this.format = 0; //Format de l'image (0 = JPEG, 1 = PNG, 2 = BMP)
                this.quality = 90; //Qualité de l'image selon le format voulu par l'utilisateur
                this.startup = false; //Démarrage active au démarrage de l'ordinateur
                this.processName = false; //Ajoute le nom du processus dans le nom de fichier de la capture
                this.keyHook = 12; //Code de la touche pour la capture de la fenêtre active
                this.firstLaunch = true; //Identifie le premier démarrage de l'application pour afficher les informations de l'application

                SaveSettings(); //Enregistrer dans la base de registre les valeurs initiales
            }
            else    //Charger les valeurs de la base de registre
            {
                // Convert turns a missing value (null) into 0, false or an empty string, so a
                // value absent from an existing key loads as that, not as the default above.
                this.increment = Convert.ToInt64(rk.GetValue("increment"));
                this.path = Convert.ToString(rk.GetValue("path"));
                this.showBalloonTip = Convert.ToBoolean(rk.GetValue("showBalloonTip"));
                this.valueType = Convert.ToInt32(rk.GetValue("valueType"));
                this.format = Convert.ToInt32(rk.GetValue("format"));
                this.quality = Convert.ToInt32(rk.GetValue("quality"));
                this.startup = Convert.ToBoolean(rk.GetValue("startup"));
                this.processName = Convert.ToBoolean(rk.GetValue("processName"));
                this.keyHook = Convert.ToInt32(rk.GetValue("keyHook"));
                rk.Close();
            }
        }

        public bool isFirstLaunch()
        {
            return this.firstLaunch;
        }

        public void SaveSettings()
        {
            RegistryKey SettingsKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Jordan Blake\\Screenomatik");
            // A long is stored as a QWORD, and a bool as the text "True" or "False", which
            // Convert.ToBoolean reads back.
            SettingsKey.SetValue("increment", this.increment);
            SettingsKey.SetValue("path", this.path);
            SettingsKey.SetValue("showBalloonTip", this.showBalloonTip);
            SettingsKey.SetValue("valueType", this.valueType);
            SettingsKey.SetValue("format", this.format);
            SettingsKey.SetValue("quality", this.quality);
            SettingsKey.SetValue("startup", this.startup);
            SettingsKey.SetValue("processName", this.processName);
            SettingsKey.SetValue("keyHook", this.keyHook);
            SettingsKey.Close();
        }

        /// <summary>
        /// With true, the counter is advanced and saved at once, and the value before the advance
        /// is returned: stored 5 gives 5 now and 6 next time. With false it is only read.
        /// </summary>
        public long getIncrementValue(bool increment)
        {
            if (increment == true)
            {
                RegistryKey incrementKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Jordan Blake\\Screenomatik");
                // Written straight to the registry rather than through SaveSettings, so the next
                // number survives even if the other settings are never saved.
                incrementKey.SetValue("increment", this.increment += 1);
                incrementKey.Close();

                return this.increment-1;
            }

            return this.increment;
        }

        private void activeWindowsStartup(bool state)
        {
            // A value under the current user's Run key starts the program at logon; it is added
            // only if absent and deleted only if present.
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");

            if (state)
            {
                if (rk.GetValue("screenomatik") == null)
                {
                    // The quotes keep a path containing spaces as a single command.
                    rk.SetValue("screenomatik", "\"" + System.Windows.Forms.Application.ExecutablePath + "\""); //Chemin du programme avec appostrophe pour la console d'exécution
                }
            }
            else
            {
                if (rk.GetValue("screenomatik") != null)
                {
                    rk.DeleteValue("screenomatik");
                }
            }
            rk.Close();
        }

        public void setPath(String path)
        {
            this.path = path;
        }

        public String getPath()
        {
            return this.path;
        }

        public Boolean displayBalloonTip()
        {
            return showBalloonTip;
        }

        public void setBalloonTip(Boolean enable)
        {
            this.showBalloonTip = enable;
        }

        public int getValueType()
        {
            return valueType;
        }

        public void setValueType(int value)
        {
            this.valueType = value;
        }

        public int getFormat()
        {
            return format;
        }

        public void setFormat(int value)
        {
            this.format = value;
        }

        public int getQuality()
        {
            return quality;
        }

        public void setQuality(int value)
        {
            this.quality = value;
        }

        public bool getStartup()
        {
            return this.startup;
        }

        public void setStartup(bool value)
        {
            // The Run entry changes at once, while the startup flag itself reaches the registry
            // only on SaveSettings.
            this.activeWindowsStartup(value);
            this.startup = value;
        }
    }
}
