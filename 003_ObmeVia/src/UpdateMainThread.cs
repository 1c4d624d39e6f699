/*
 * Starts a background STA thread that shows a WPF update window and runs its message loop there,
 * separate from the calling thread. Before starting, Start resolves the config path: a given
 * existing XML file, else monitorconfig.xml in the given folder or its data subfolder, else
 * monitorconfig.xml beside the executable. The thread is kept in a static field and replaced only
 * when none exists or it was aborted.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using System.Windows;
using System.IO;

namespace ObmeVia
{
    public class UpdateMainThread
    {
        #region Vars
        /// <summary>
        /// Start checks this to avoid creating a second window thread.
        /// </summary>
        static Thread _thread = null; // Centrale thread
        #endregion

        #region Functions
        public static void Start()
        {
            Start(String.Empty,String.Empty);
        }

        public static void Start(string serviceTag, string monitorconfigZoekPad)
        {
            // A thread that ended normally is not Aborted, so Start does nothing in that case.
            if (_thread == null || _thread.ThreadState == ThreadState.Aborted)
            {
                string configLocation = GetConfigLocation(monitorconfigZoekPad);
                _thread = CreateWindowThread(serviceTag,configLocation);
            }
        }

        private static Thread CreateWindowThread(string serviceTag, string configLocation)
        {
            String serviceTag_ = serviceTag;
            var thread = new Thread(new ThreadStart(() =>
            {
                ThreadStartingPoint(serviceTag_, configLocation);
            }));

            // WPF windows need a single-threaded apartment, and this must be set before the thread
            // starts.
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the process alive when foreground threads end.
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        private static void ThreadStartingPoint(string serviceTag, string configLocation)
        {
            UpdateWindowWPF window;
            window = new UpdateWindowWPF(serviceTag, configLocation, true);
            window.Show();
            // Blocks and pumps messages for the window until the dispatcher shuts down.
            Dispatcher.Run();
        }

        private static string GetConfigLocation(string zoekPad)
        {
            string configLocation = string.Empty;
            // Probeer inputparameter te interpreteren als een file locatie
            if (string.IsNullOrEmpty(zoekPad))
            {
                configLocation = GetDefaultConfigLocation();
            }
            else if (Lib.IO.IsBestaandeXmlFile(zoekPad))
            {
                // De locatie die is opgegeven is blijkbaar een echte configfile - ideaal
                configLocation = zoekPad;
            }
            else if (Directory.Exists(zoekPad))
            {
                // For zoekPad C:\app this tries C:\app\monitorconfig.xml, then
                // C:\app\data\monitorconfig.xml.
                string locationOptie1 = Path.Combine(zoekPad,"monitorconfig.xml");
                string locationOptie2 = Path.Combine(zoekPad,"data","monitorconfig.xml");
                if (File.Exists(locationOptie1))
                {
                    configLocation = locationOptie1;
                }
                else if (File.Exists(locationOptie2))
                {
                    configLocation = locationOptie2;
                }
                else
                {
                    configLocation = GetDefaultConfigLocation();
                }
            }
            else
            {
                configLocation = GetDefaultConfigLocation();
            }
            return configLocation;
        }

        private static string GetDefaultConfigLocation()
        {
            return Path.Combine(Utils.GetExeDirectory(),"monitorconfig.xml");
        }

        #endregion
    }
}
