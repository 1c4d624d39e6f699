/*
 * Runs one install pass from a BackgroundWorker. ProcessInstall owns a status dispatcher and an
 * updater, asks the updater for an installation candidate, and installs only while the run has not
 * been stopped. FlagBW is the stop flag passed through that work. It turns the worker's
 * cancellation request into a false CanContinue and, when continuation first switches off, cancels
 * a token source that is created on demand. Vernietig on each class releases the objects it owns.
 */
using System.ComponentModel;
using System.Threading;

namespace ObmeVia
{
    public class ProcessInstall : IWisbaar
    {
        #region fields

        public Updater _updater;

        #endregion

        public ProcessInstall(BackgroundWorker bw, string serviceTag, string location, bool isTesting)
        {
            _bw = bw;
            this.IsTestMode = isTesting;

            this.MsgSender = new StatusDispatcher(enumMonitorProcess.Install, _bw);

            // objecten
            _updater = new Updater(this.MsgSender, serviceTag, location, isTesting);
        }
        #region dispose

        public BackgroundWorker _bw;

        public StatusDispatcher MsgSender { get; private set; }

        public bool IsTestMode { get; private set; }

        public void Vernietig()
        {
            _updater = Wisser.RuimOp(_updater);

            this.MsgSender = Wisser.RuimOp(this.MsgSender);
        }

        #endregion
        #region installeren

        /// <summary>
        /// Returns true only if a candidate was found, the install threw nothing, and the flag
        /// still allows continuing afterwards. A cancel that arrives during the install therefore
        /// makes the result false.
        /// </summary>
        public bool StartInstallatie(int maxCount, bool ignorePriority)
        {
            bool succes = false;

            var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, this.MsgSender);

            // Lets the installation work go ahead without being online.
            flag.IsOffLineAllowed = true;    // installatie werk.
            var foundCandidate = _updater.Invent(enumBackgroundWork.installation, false, false, flag);
            if (foundCandidate)
            {
                // alleen doorgaan als we niet van buiten zijn gestopt; voer dan de installatie uit.
                if (flag.CanContinue && this.InstallMain(flag, maxCount, ignorePriority))
                {
                    succes = flag.CanContinue;
                }
            }

            // The flag is released whatever the outcome of the candidate search and the install.
            Wisser.RuimOp(flag);

            return succes;
        }

        /// <summary>
        /// Catches every exception from the install, logs a message at error priority and files a
        /// bug report, so the caller sees only false.
        /// </summary>
        private bool InstallMain(FlagBW flag, int maxCount, bool ignorePriority)
        {
            bool succes = false;

            // eerste keer doen we installatie
            try
            {
                _updater.Install(true, flag, maxCount, ignorePriority);
                succes = true;
            }
            catch (System.Exception ex)
            {
                succes = false;

                var errorTekst = "Unexpected error while installing update.";
                this.MsgSender.SendException(errorTekst, false, enumLogRegelPriority.Error);
                StatusDispatcher.SendBug(MsgSender, enumBugCode.InstallUnexpected, "", ex, 1);
            }
            return succes;
        }

        #endregion

    }

    public class FlagBW : FlagBase, IWisbaar
    {
        #region consruct/destruct

        private BackgroundWorker _bw;

        public CancellationTokenSource _cts;

        private bool _bwCancelled;

        private bool _ctsCancelled;

        public FlagBW(BackgroundWorker bw, WebQueryInfo webQueryInfo, bool isTestMode, StatusDispatcher msgSender)
            : base(webQueryInfo, isTestMode, msgSender)
        {
            _bw = bw;
            _bwCancelled = false;
            _ctsCancelled = false;
        }

        public override void Vernietig()
        {
            base.Vernietig();

            _bw = null;
            if (_cts != null)
            {
                _cts.Dispose();
                _cts = null;
            }
        }

        #endregion


        /// <summary>
        /// Polls the worker only while the flag is still true. Nothing in this getter sets it back
        /// to true, so once false it stays false. A null worker counts as not cancelled.
        /// </summary>
        public override bool CanContinue
        {
            get
            {
                if (_continueVlag)
                {
                    _bwCancelled = _bw != null && _bw.CancellationPending;

                    var newcontinue = _continueVlag && !_bwCancelled;
                    this.SetContinueVlag(newcontinue);
                }

                return _continueVlag;
            }
        }

        public override bool IsCancelled { get { return _bwCancelled; } }

        /// <summary>
        /// Created on first read. Every later read returns a token from that same source until
        /// Vernietig disposes it.
        /// </summary>
        public override CancellationToken Token
        {
            get
            {
                if (_cts == null)
                {
                    _cts = new CancellationTokenSource();
                }

                return _cts.Token;
            }
        }

        /// <summary>
        /// Acts only when the flag goes from true to false. _ctsCancelled ensures the token source
        /// is cancelled at most once.
        /// </summary>
        protected override void SetContinueVlag(bool newValue)
        {
            var oldCanCon = _continueVlag;

            base.SetContinueVlag(newValue);

            if (oldCanCon && !newValue)
            {
                if (_ctsCancelled == false)
                {
                    _ctsCancelled = true;

                    if (_cts != null)
                    {
                        _cts.Cancel();
                    }
                }
            }

        }
    }

}
