using System;
using System.Windows.Forms;
using System.Threading;

namespace preference
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Mutex mutex = null;
            Boolean firstProcess = false;
            try
            {
                // Only the first instance creates this named mutex; if it already exists, another
                // copy is running and this process exits without showing a window.
                mutex = Mutex.OpenExisting("IxrilorPreference");
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                firstProcess = true;
            }

            if (firstProcess)
            {
                // A copy that started at the same moment may have created the mutex in between;
                // then this one does not own it and ends.
                mutex = new Mutex(true, "IxrilorPreference", out firstProcess);
            }
            if (firstProcess)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new preference());
                // Releasing after Run returns lets a later launch start.
                mutex.ReleaseMutex();
            }
        }
    }
}
