/*
 * Keeps a watch file in place for the monitor and, when the monitor config names a process, checks
 * once a second whether that process runs and reports each change. StartLoop reads the config,
 * creates the watch file and a watcher on it, and then blocks on the polling task until the
 * BackgroundWorker asks to cancel or is released. Deleting the watch file sends a
 * show-debug-window request and recreates the file. Vernietig tears down the watcher, releases the
 * dispatcher and drops the worker; a null worker also ends the polling loop at its next pass.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;

namespace ObmeVia
{
    public class MenuMonitorLoop : IWisbaar
    {
        #region fields

        public BackgroundWorker _bw;

        private FileSystemWatcher _watcher = null;

        public StatusDispatcher _msgSender;
        private string _configLocation;
        private string _processName = string.Empty;

        #endregion

        #region constructor

        public MenuMonitorLoop(BackgroundWorker bw, string serviceTag, string location)
        {
            _bw = bw;
            _msgSender = new StatusDispatcher(enumMonitorProcess.MenuMonitor, _bw);
            _configLocation = location;
        }

        #endregion

        #region watcher

        /// <summary>
        /// Any earlier watcher is torn down first, so only one watcher raises events. The new
        /// watcher covers only the single file name in its directory.
        /// </summary>
        private FileSystemWatcher CreateWatcher(string watchFilePath)
        {
            _watcher = this.VernietigWatcher(_watcher);
            _watcher = new FileSystemWatcher();
            _watcher.Path = System.IO.Path.GetDirectoryName(watchFilePath);
            _watcher.Filter = System.IO.Path.GetFileName(watchFilePath);
            _watcher.EnableRaisingEvents = true;
            _watcher.Deleted += _watcher_Deleted;

            return _watcher;
        }

        /// <summary>
        /// Raised only for the watched file. It sends the show-debug-window request and recreates
        /// the file, so a later deletion is seen again.
        /// </summary>
        private void _watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            var watcher = sender as FileSystemWatcher;
            if (watcher != null)
            {
                _msgSender.SendShowDebugWindow(true);
                this.CreateWatchFile();
            }
        }

        private string CreateWatchFile()
        {
            var watchFilePath = AppPars.IO.GetWatchFilePath();
            Utils.CreateWatchFile(watchFilePath);
            return watchFilePath;
        }

        /// <summary>
        /// Events are switched off before unhooking and disposing. Each step swallows its own
        /// exception, so teardown always runs to the end. The null return lets a caller clear its
        /// field in one assignment.
        /// </summary>
        private FileSystemWatcher VernietigWatcher(FileSystemWatcher watcher)
        {
            if(watcher != null)
            {

                // dispose watcher
                watcher.EnableRaisingEvents = false;
                try
                {
                    watcher.Deleted -= _watcher_Deleted;
                }
                catch
                {
                }

                try
                {
                    watcher.Dispose();
                }
                catch
                {
                }

            }
            return null;
        }

        #endregion

        #region properties

        public bool LoopCompleted { get; private set; }


        /// <summary>
        /// Null until the first check, so the first poll always differs from it and always sends a
        /// report.
        /// </summary>
        public bool? ProcessFound { get; private set; }

        #endregion
        #region exe watcher

        public void Vernietig()
        {
            this.VernietigWatcher(_watcher);
            _msgSender = Wisser.RuimOp(_msgSender);

            _bw = null;
        }

        #endregion
        /// <summary>
        /// Blocks the calling thread only when a process is to be watched. With no config or an
        /// empty process name, it returns as soon as the watch file and watcher are set up.
        /// </summary>
        public void StartLoop()
        {
            bool watchIxnoDex = false;

            var config = XmlMonitorConfig.Read(_configLocation, true, null);
            if (config != null)
            {
                _processName = config.IxnoDexProcessName;
                watchIxnoDex = !string.IsNullOrEmpty(_processName);
            }

            var watchFilePath = CreateWatchFile();
            _watcher = CreateWatcher(watchFilePath);

            if (watchIxnoDex)
            {
                // wait for end of process.
                var task = this.StartLoopTask();
                try
                {
                    // Wait rethrows a faulted task wrapped in an exception. It is swallowed here,
                    // so StartLoop returns either way.
                    task.Wait();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Each pass waits a second before checking, and the exit test comes after the check. So at
        /// least one check runs even when cancellation is already pending.
        /// </summary>
        private async Task StartLoopTask()
        {
            while (!LoopCompleted)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));

                this.CheckProcesses();

                LoopCompleted = _bw == null || _bw.CancellationPending;
            }

        }

        /// <summary>
        /// Reports only transitions. For example, null then true sends once, true then true sends
        /// nothing, and true then false sends again.
        /// </summary>
        private void CheckProcesses()
        {
            var found = Utils.CheckProcessIsActive(_processName);
            if (found != ProcessFound)
            {
                ProcessFound = found;
                _msgSender.SendIxnoDexProcess(_processName, found);
            }
        }

    }
}
