/*
 * Starts the application only when no other instance holds the named mutex; otherwise it shows a
 * stop message and exits without opening the main form.
 */
using System;
using System.Windows.Forms;

namespace Screenomatik
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The using block keeps the mutex held for the whole run of Form1, and releases it
            // only after Application.Run returns.
            using (SingleInstanceApp singleApp = new SingleInstanceApp(@"{140375169 - 4521 - SOM0 - KVNET}"))
            {
                if (singleApp.IsRunning()) //Tenter de lancer une seconde instance
                {
                    MessageBox.Show("Application déjà lancée !", "Screenomatik " + Form1.getApplicationVersion(), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Form1());
                }
            }
        }
    }
}
