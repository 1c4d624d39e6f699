using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeVia {

    #region public class DownloadLoop
    /// <summary>
    /// Infinite loop dat continue de mogelijkheid checkt voor een nieuwe update.
    /// De loop wordt geinitieerd vanuit een BackgroundWorker.
    /// </summary>
    public class DownloadLoop : IWisbaar {
        #region properties
        /// <summary>
        /// Passed into every flag so the updater works against the test environment.
        /// </summary>
        public bool IsTestMode { get; private set; }
        /// <summary>
        /// True from the moment StartWork begins until its work task finishes. While true, no new
        /// work starts and the loop will not complete.
        /// </summary>
        public bool Busy { get; private set; }
        public bool IsConnectionFound { get; private set; }
        public bool? IsUpdateEnabled { get; private set; }
        public bool LoopCompleted { get; private set; }
        /// <summary>
        /// Counters count down once per loop tick, about one second each. 0 means the check is due,
        /// -1 means it is switched off until code sets it again, and 300 is about five minutes.
        /// </summary>
        public int CounterInternetConnection {
            get; private set; } = 0;
        public int CounterUpdateEnabled {
            get; private set; } = 0;
        public int CounterDownload {
            get; private set; } = 0;
        public int CounterUsbUpdate {
            get; private set; } = 0;
        public int CounterSendLogs {
            get; private set; } = 0;
        #endregion

        #region members
        public Updater _updater;
        public BackgroundWorker _bw;
        public StatusDispatcher MsgSender;
        /// <summary>
        /// Cancelled by Vernietig, by Exit, or when the worker asks to cancel. The same token
        /// reaches the loop and each work task.
        /// </summary>
        public CancellationTokenSource _loopTokenSource;
        #endregion

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="bw">BackgroundWorker.</param>
        /// <param name="serviceTag">ServiceTag van de laptop.</param>
        /// <param name="location">Locatie vanwaar de config gelezen wordt.</param>
        /// <param name="isTesting">Indien true, wordt er op de test omgeving gewerkt.</param>
        public DownloadLoop(BackgroundWorker bw, string serviceTag, string location, bool isTesting) {
            _bw = bw;
            IsTestMode = isTesting;
            _loopTokenSource = new CancellationTokenSource();
            MsgSender = new StatusDispatcher(enumMonitorProcess.DownloadLoop, bw);
            _updater = new Updater(MsgSender, serviceTag, location, isTesting);
        }

        #endregion

        #region IWisbaar
        /// <summary>
        /// Cancels before disposing so a loop still running sees the request rather than a disposed
        /// source.
        /// </summary>
        public void Vernietig() {
            if (_loopTokenSource != null) {
                if (!_loopTokenSource.IsCancellationRequested) {
                    _loopTokenSource.Cancel();
                }
                _loopTokenSource.Dispose();
                _loopTokenSource = null;
            }
            Wisser.RuimOp(MsgSender);
            Wisser.RuimOp(_updater);
        }
        #endregion

        #region public functions

        /// <summary>
        /// Welkom functie. Doet inventarisatie en start download loop.
        /// </summary>
        /// <param name="priority">Priority zoals kan bepaald worden vanuit de monitor.</param>
        public void StartLoop(enumLoopCounter priority) {
            // The loop starts only after a successful inventory. Otherwise Exit reports the
            // failure and cancels the token.
            bool loopStarted = StartInventarisatie(false, false);
            if (loopStarted) {
                Task loopLoop = StartLoop(_loopTokenSource.Token, priority);
                try {
                    // Blocks the calling worker thread until the loop ends. Exceptions from the
                    // wait are swallowed, so cancellation ends this call quietly.
                    loopLoop.Wait();
                } catch {
                }
            } else {
                Exit(false);
            }
        }

        /// <summary>
        /// Update de informatie over systeemdelen en update info.
        /// </summary>
        /// <param name="isOffLine">Indien true wordt het inventarisatieproces alleen lokaal uitgevoerd.</param>
        /// <param name="isShortVersion">Indien true wordt er minder info lokaal opgehaald.</param>
        /// <returns>Geef true als kan worden doorgegaan.</returns>
        public bool StartInventarisatie(bool isOffLine, bool isShortVersion) {
            // Runs as download loop work, unlike the idle inventory in ProcessInvent.
            FlagBW flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
            bool readyOk = _updater.Invent(enumBackgroundWork.downloadloop, isOffLine, isShortVersion, flag);
            flag = Wisser.RuimOp(flag);
            return readyOk;
        }
        #endregion

        #region eigen functions

        /// <summary>
        /// DownloadLoop. 
        /// Hier vindt in principe de continue loop plaats.
        /// </summary>
        /// <param name="cancellationToken">Token voor de background task die mogelijk meedoet met de DownloadLoop.</param>
        /// <param name="priority">Priority zoals kan bepaald worden vanuit de monitor.</param>
        private async Task StartLoop(CancellationToken cancellationToken, enumLoopCounter priority) {
            // Geen leaves every counter at its current value. Any other priority forces early
            // checks first.
            if (priority != enumLoopCounter.Geen) {
                VerwerkPriority(priority);
            }
            while (!LoopCompleted) {
                // One tick per second, so every counter value below is in seconds.
                await Task.Delay(TimeSpan.FromSeconds(1));
                // Completion is checked before counting down, so no new work starts on the tick
                // that ends the loop.
                LoopCompleted = IsLoopCompleted(cancellationToken);
                if (!LoopCompleted) {
                    CounterInternetConnection = DecreaseCounter(CounterInternetConnection);
                    CounterUpdateEnabled = DecreaseCounter(CounterUpdateEnabled);
                    CounterDownload = DecreaseCounter(CounterDownload);
                    CounterUsbUpdate = DecreaseCounter(CounterUsbUpdate);
                    // Log sending pauses while work runs, so its countdown restarts only after the
                    // work finishes.
                    if (!Busy) {
                        CounterSendLogs = DecreaseCounter(CounterSendLogs);
                    }
                    _updater.SendCounters(CounterInternetConnection, CounterUpdateEnabled, CounterDownload, CounterUsbUpdate, CounterSendLogs);
                    // Runs at most one work task at a time. StartWork is not awaited, so the loop
                    // keeps ticking while it runs.
                    if (CanStartWork()) {
                        StartWork(cancellationToken);
                    }
                }
            }
            if (_updater != null) {
                _updater.SendDebugMessage("Monitor loop aborted.", false);
            }
        }

        /// <summary>
        /// Checkt of de werkzaamheden die door de DownloadLoop gedaan kunnen worden, gestart kunnen worden.
        /// </summary>
        /// <returns>True als er gewerkt mag worden.</returns>
        private bool CanStartWork() {
            // Also refuses new work after cancellation, during the ticks spent waiting for running
            // work to end.
            bool canStartWork = !Busy && !_loopTokenSource.IsCancellationRequested;
            return canStartWork;
        }

        /// <summary>
        /// Checkt of de loop beëindigd mag worden.
        /// Er wordt gewacht tot werkzaamheden gestopt zijn.
        /// </summary>
        /// <param name="cancellationToken">Token uitgegeven om deze Task mogelijk te kunnen cancellen.</param>
        /// <returns>Geeft true als er geen werkzaamheden meer zijn gaande EN de CancellationOperation is geactiveerd.</returns>
        private bool IsLoopCompleted(CancellationToken cancellationToken) {
            // Completes only when a cancel is requested and no work is running. Until then the
            // loop keeps ticking and waits.
            bool loopCompleted = false;
            if (_bw != null && _bw.CancellationPending) {
                // Passes the worker's cancel request on to the token, so running work sees it
                // through FlagToken.
                _loopTokenSource.Cancel();
                loopCompleted = !Busy;
            } else if (cancellationToken.IsCancellationRequested) {
                loopCompleted = !Busy;
            }
            return loopCompleted;
        }

        /// <summary>
        /// Stopt de download loop Task.
        /// </summary>
        /// <param name="loopStarted">Wanneer false geeft een meldingde loop nooit gestart is..</param>
        private void Exit(bool loopStarted) {
            if (loopStarted) {
                _updater.SendDebugMessage("Stopping download loop.", true);
            } else {
                _updater.SendDebugMessage("Could not start download loop.", true);
            }
            if (_loopTokenSource != null) {
                _loopTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Verlaagt de counter met een streepje.
        /// </summary>
        /// <param name="value">Huidige waarde.</param>
        /// <returns>Nieuwe waarde.</returns>
        private int DecreaseCounter(int value) {
            // Values of 0 and below stay as they are. A due check (0) stays due and a switched-off
            // check (-1) stays off.
            int newCounterValue = (value > 0) ? value - 1 : value;
            return newCounterValue;
        }

        /// <summary>
        /// Als de counter nog niet is gestart, wordt de minValue gebruikt.
        /// </summary>
        /// <param name="curValue">Huidige counter waarde.</param>
        /// <param name="minValue">Laagste counter waarde.</param>
        private int SetMinValue(int curValue, int minValue) {
            // Raises a counter to at least minValue but leaves -1 alone. Example: 0 becomes 3, 120
            // stays 120, -1 stays -1.
            int newValue = (curValue == -1) ? -1 : Math.Max(curValue, minValue);
            return newValue;
        }

        /// <summary>
        /// De verzochte actie krijgt prioriteit.
        /// </summary>
        /// <param name="priority">DE verzochte actie.</param>
        private void VerwerkPriority(enumLoopCounter priority) {
            // forceer eerste check op het geval er nog geen eerdere counter is geweest.
            CounterInternetConnection = SetMinValue(CounterInternetConnection, 3);
            // All counters wait at least 3 ticks, so the requested check below, set to 0, runs
            // first.
            CounterUpdateEnabled = SetMinValue(CounterUpdateEnabled, 3);
            CounterDownload = SetMinValue(CounterDownload, 3);
            CounterUsbUpdate = SetMinValue(CounterUsbUpdate, 3);
            CounterSendLogs = SetMinValue(CounterSendLogs, 3);
            // Every priority except Usb also makes the internet check due, because those checks
            // need a connection.
            if (priority == enumLoopCounter.CheckNetwerk || priority == enumLoopCounter.CheckEnabled || priority == enumLoopCounter.Download || priority == enumLoopCounter.Sendlogs) {
                CounterInternetConnection = 0;
            }
            if (priority == enumLoopCounter.CheckNetwerk) { CounterInternetConnection = 0; }
            if (priority == enumLoopCounter.CheckEnabled) { CounterUpdateEnabled = 0; }
            if (priority == enumLoopCounter.Download) { CounterDownload = 0; }
            if (priority == enumLoopCounter.Usb) { CounterUsbUpdate = 0; }
            if (priority == enumLoopCounter.Sendlogs) { CounterSendLogs = 0; }
        }

        /// <summary>
        /// Check de Internet Connectie.
        /// </summary>
        private void DoCheckInternet() {
            // Runs only while no connection is known. Once one is found, the counter is set to -1
            // and no further check happens until ProcessFlag reports a network error.
            if (CounterInternetConnection == 0 && !IsConnectionFound) {
                bool quickCheck = Utils.CheckForInternetConnection();
                if (quickCheck) {
                    if (!IsConnectionFound) {
                        IsConnectionFound = quickCheck;
                        CounterInternetConnection = -1;
                    }
                } else {
                    // If the quick check fails, the updater waits for a connection. If it still
                    // finds none, the next try is in 300 ticks.
                    IsConnectionFound = _updater.WachtOpInternetConnectie();
                    CounterInternetConnection = IsConnectionFound ? -1 : AppPars.IntervalInternetConnection;
                }
            }
        }

        /// <summary>
        /// Returns null until the server flag has been read once. The caller treats null as
        /// enabled.
        /// </summary>
        private bool? DoCheckUpdateEnabled(FlagToken flag) {
            bool? currentMonitorState = IsUpdateEnabled;
            if (CounterUpdateEnabled == 0 && IsConnectionFound) {
                _updater.MsgSender.SendDebugLine("Check Server Flag.", true, true);
                // Asks the server flag with 3 as its first argument. Snapshot requests are fetched
                // only when the answer is explicitly true.
                IsUpdateEnabled = _updater.CheckUpdateEnabled(3, flag);
                if (IsUpdateEnabled == true) {
                    _updater.AskServerForSnapshotRequests(flag);
                }
                currentMonitorState = IsUpdateEnabled;
                // Rechecks every 300 ticks, whatever the result.
                CounterUpdateEnabled = AppPars.IntervalCheckUpdateEnabled;
            }
            return currentMonitorState;
        }

        private void DoCheckUSBupdate(FlagToken flag) {
            if (CounterUsbUpdate == 0 && flag.CanContinue) {
                if (_updater.CheckForUSBUpdate(flag)) {
                    // After a USB update is found, logs go out after 5 ticks.
                    CounterSendLogs = 5;
                }
                CounterUsbUpdate = AppPars.IntervalUSBupdate;
            }
        }
        private void DoCheckDownload(FlagToken flag) {
            // The USB check runs whenever its counter is due, even without a connection. The
            // online checks below need one.
            if (CounterDownload == 0 && flag.CanContinue) {
                if (flag.CanContinue) {
                    _updater.CheckForSignalUpdate(false, flag);
                }
                if (IsConnectionFound) {
                    if (flag.CanContinue) {
                        _updater.CheckForSnapshotCompareRequest(flag);
                    }
                    if (flag.CanContinue) {
                        _updater.CheckForBackBoneRequest(flag);
                    }
                    if (flag.CanContinue) {
                        // When this returns true, alerts and logs are sent after a one tick wait,
                        // within the same pass.
                        bool leesRustig = _updater.CheckForPatchRequest(flag);
                        if (leesRustig) {
                            Utils.Wacht(1, flag);
                            _updater.CheckForAlertAndLogsToSend(flag);
                        }
                    }
                    if (flag.CanContinue) {
                        _updater.CheckPatchApproval(flag);
                    }
                    if (flag.CanContinue) {
                        _updater.CheckSystemInfoLog(flag);
                    }
                    // Runs without checking CanContinue, unlike the steps above.
                    _updater.CheckForOnlineUpdate(flag);
                    // After a network error the counter stays at 0, so the download checks run
                    // again on the next tick. ProcessFlag then starts a new internet check.
                    if (!flag.IsNetwerkError) {
                        CounterDownload = 300;
                        CounterSendLogs = 5;
                    }
                }
            }
        }

        /// <summary>
        /// Checks CanContinue before the counter. Without a connection the counter stays 0 and logs
        /// go out on the first tick after one is found.
        /// </summary>
        private void DoCheckSendLogs(FlagToken flag) {
            if (flag.CanContinue && CounterSendLogs == 0) {
                if (IsConnectionFound) {
                    _updater.CheckForAlertAndLogsToSend(flag);
                    CounterSendLogs = 300;
                }
            }
        }

        /// <summary>
        /// Start het downloaden en uitvoeren van beschikbare software voor deze laptop.
        /// </summary>
        /// <param name="token">CancellationToken van de lopende background task.</param>
        private async void StartWork(CancellationToken token) {
            // Busy is set before the task starts so the next tick cannot start a second task.
            Busy = true;
            Task werktaak = Task.Run(() => WerkTaak(token), token);
            // If the task throws or is cancelled before it starts, the exception is swallowed and
            // Busy is still cleared, so the loop can complete or start work again.
            try {
                await werktaak;
            } catch {
            } finally {
                Busy = false;
            }
        }

        /// <summary>
        /// Order matters. Connection state is updated first, because the checks below depend on
        /// IsConnectionFound.
        /// </summary>
        private void WerkTaak(CancellationToken token) {
            FlagToken flag = new FlagToken(token, _updater.GetWebQueryInfo(), IsTestMode, _updater.MsgSender);

            // eerst internetcheck.
            DoCheckInternet();
            DoCheckSendLogs(flag);

            // check of monitor aan staat.
            bool? isEnabled = DoCheckUpdateEnabled(flag);
            // Only an explicit false skips the update work. Null (not yet checked) counts as
            // enabled.
            if (isEnabled == false) {
                // disabled
            } else {
                // monitor is enabled.
                // check of er USB updates staan.
                DoCheckUSBupdate(flag);

                // steeds checken of online updates staan.
                DoCheckDownload(flag);
            }
            ProcessFlag(flag);
            flag = Wisser.RuimOp(flag);
        }

        private void ProcessFlag(FlagToken flag) {
            // A network error drops the known connection and schedules a new internet check in 15
            // ticks.
            if (flag.IsNetwerkError) {
                IsConnectionFound = false;
                CounterInternetConnection = AppPars.IntervalInternetConnectionShort;
            }
            if (flag.IsCancelled) {
                _updater.SendDebugMessage("Work task externally cancelled.", false);
            }
        }
        #endregion
    }
    #endregion
}
