/*
 * Reads a list of processes from a monitor configuration and force-kills any running instance of
 * them every 300 ms. This continues until the background worker asks to cancel or its reference is
 * cleared. When the loop ends, each listed process marked for restart that isn't running is
 * started again from its executable path, if that file exists. StartLoop blocks its thread for the
 * whole run. Failures are reported as bug codes through the dispatcher instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;

namespace ObmeVia
{
    public class BlockItem
    {
        public string ProcessName { get; private set; }
        public string ExePath { get; private set; }
        public string ExeFileName { get; private set; }
        public string EnvironDirVar { get; private set; }
        public bool Restart { get; private set; }
        /// <summary>
        /// ProcessName drops the extension because Process.GetProcessesByName matches names without
        /// ".exe". When an environment variable is given, its value is the folder of the
        /// executable. For example, "app.exe" with a variable holding "C:\Tools" gives ExePath
        /// "C:\Tools\app.exe", ExeFileName "app.exe" and ProcessName "app". Without a variable,
        /// process is taken as the path itself.
        /// </summary>
        public BlockItem(string process, string environmentVar, bool restart)
        {
            ProcessName = Path.GetFileNameWithoutExtension(process);
            EnvironDirVar = environmentVar;
            if (string.IsNullOrEmpty(environmentVar))
            {
                ExePath = process;
            }
            else
            {
                string root = Environment.GetEnvironmentVariable(environmentVar);
                ExePath = Path.Combine(root, process);
            }
            ExeFileName = Path.GetFileName(ExePath);
            Restart = restart;
        }
    }

    public class WindowsBlockerLoop : IWisbaar
    {
        public BackgroundWorker _bw;
        public StatusDispatcher _msgSender;
        public bool LoopCompleted { get; private set; }

        List<BlockItem> _processesToBlock = new List<BlockItem>();
        private string _configLocation;

        public WindowsBlockerLoop(BackgroundWorker bw, string serviceTag, string location)
        {
            _bw = bw;
            _msgSender = new StatusDispatcher(enumMonitorProcess.Blocker, _bw, null);
            _configLocation = location;
        }

        public void Vernietig()
        {
            Wisser.RuimOp(_msgSender);
            _bw = null;
        }

        /// <summary>
        /// Returns only after the kill loop has ended and any restarts have been done. A
        /// configuration that can't be read makes it return at once, without blocking anything.
        /// </summary>
        public void StartLoop()
        {
            try
            {
                XmlMonitorConfig config = InitProcessList();
                if (config != null)
                {
                    _msgSender.SendDebugLine("Windows blocker started.");
                    StartMainLoop(config);
                    RestartProcesses();
                    _msgSender.SendDebugLine("Windows blocker stopped.");
                }
            }
            catch (Exception e)
            {
                StatusDispatcher.SendBug(_msgSender, enumBugCode.WinBlockUnexpected, "", e);
            }
        }

        /// <summary>
        /// Replaces the block list with the configuration's ProcessesToKill, so a second call
        /// doesn't duplicate entries. A read error is reported and returns null, and the loop then
        /// doesn't start.
        /// </summary>
        private XmlMonitorConfig InitProcessList()
        {
            XmlMonitorConfig config = null;
            try
            {
                config = XmlMonitorConfig.Read(_configLocation, true);
                if (config != null)
                {
                    _processesToBlock.Clear();
                    var list = config.ProcessesToKill;
                    _processesToBlock.AddRange(list);
                }
            }
            catch (Exception e)
            {
                config = null;
                StatusDispatcher.SendBug(_msgSender, enumBugCode.WinBlockInit, "", e);
            }
            return config;
        }

        private void StartMainLoop(XmlMonitorConfig config)
        {
            try
            {
                var taak = MainLoopTask();
                taak.Wait();
            }
            catch (Exception e)
            {
                StatusDispatcher.SendBug(_msgSender, enumBugCode.WinBlockMainLoop, "", e);
            }

        }

        /// <summary>
        /// Waits before each kill round, so the first kills happen about 300 ms after start.
        /// Cancellation is checked only after a round, so one more round can run after cancellation
        /// is requested. Clearing _bw through Vernietig also ends the loop.
        /// </summary>
        private async Task MainLoopTask()
        {
            while (!LoopCompleted)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(300));
                KillProcesses();
                LoopCompleted = (_bw == null) || _bw.CancellationPending;
            }
        }

        private void KillProcesses()
        {
            foreach (var process in _processesToBlock)
            {
                // Presence is tested by process name, but the kill itself targets the image name,
                // so all running instances of that executable are killed at once.
                var found = System.Diagnostics.Process.GetProcessesByName(process.ProcessName);
                if (found.Length > 0)
                {
                    KillProcess(process);
                }
            }
        }

        private void KillProcess(BlockItem item)
        {
            try
            {
                string txt = "Windows blocker: killing process " + Lib.Kootjes(item.ExeFileName);
                _msgSender.SendDebugLine(txt);

                // Quotes are removed from the file name so it can't close the quoted /IM argument
                // early. Process.Start returns without waiting for taskkill to finish.
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "taskkill.exe",
                    Arguments = "/F /IM \"" + (item.ExeFileName ?? string.Empty).Replace("\"", string.Empty) + "\"",
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                var process = new System.Diagnostics.Process { StartInfo = startInfo };
                process.Start();
            }
            catch (Exception e)
            {
                string txt = "Error windows blocker, stopping " + Lib.Kootjes(item.ExeFileName) + ": " + e.Message;
                _msgSender.SendDebugLine(txt);
                StatusDispatcher.SendBug(_msgSender, enumBugCode.WinBlockKillProcess, "process = '" + item.ProcessName + "'", e);
            }
        }

        /// <summary>
        /// Runs once after the loop. Processes still running at that point are not started a second
        /// time, and a missing executable is only logged.
        /// </summary>
        private void RestartProcesses()
        {
            foreach (var item in _processesToBlock)
            {
                if (item.Restart)
                {
                    var blockedProcess = System.Diagnostics.Process.GetProcessesByName(item.ProcessName);
                    if (blockedProcess.Length == 0)
                    {
                        try
                        {
                            if (File.Exists(item.ExePath))
                            {
                                string txt = "Windows blocker: restarting " + Lib.Kootjes(item.ExePath);
                                _msgSender.SendDebugLine(txt);
                                System.Diagnostics.Process.Start(item.ExePath);
                            }
                            else
                            {
                                string txt = "Non existing file-to-block in monitor-configuration: " + Lib.Kootjes(item.ExeFileName);
                                _msgSender.SendDebugLine(txt);
                            }
                        }
                        catch (Exception e)
                        {
                            StatusDispatcher.SendBug(_msgSender, enumBugCode.WinBlockRestartProcess, "process = '" + item.ProcessName + "'", e);
                        }
                    }
                }
            }

        }
    }

}
