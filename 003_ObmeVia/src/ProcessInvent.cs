/*
 * Runs a single inventory pass without any loop. The constructor builds a StatusDispatcher tagged
 * Invent over the given BackgroundWorker and an Updater that shares it. StartInventarisatie wraps
 * the worker in a FlagBW and calls Updater.Invent with the idle work kind. Unlike DownloadLoop, no
 * download loop is started afterwards.
 */
using System.ComponentModel;

namespace ObmeVia {
    /// <summary>
    /// Uitsluitend voor inventarisatie tijdens opstart.
    /// </summary>
    public class ProcessInvent : IWisbaar {
        #region properties
        public bool IsTestMode { get; private set; }
        #endregion

        #region members
        public Updater _updater;
        public BackgroundWorker _bw;
        #endregion

        public StatusDispatcher MsgSender { get; private set; }

        public ProcessInvent(BackgroundWorker bw, string serviceTag, string location, bool isTesting) {
            _bw = bw;
            IsTestMode = isTesting;
            MsgSender = new StatusDispatcher(enumMonitorProcess.Invent, bw);
            _updater = new Updater(MsgSender, serviceTag, location, isTesting);
        }

        #region interface IWisbaar

        /// <summary>
        /// The updater is cleaned up before the worker reference is cleared and the dispatcher it
        /// was built with is released.
        /// </summary>
        public void Vernietig() {
            Wisser.RuimOp(_updater);
            _bw = null;
            Wisser.RuimOp(MsgSender);
        }
        #endregion

        #region public functions
        public void StartInventarisatie(bool isOffLine, bool isShortVersion) {
            FlagBW flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
            bool readyOk = _updater.Invent(enumBackgroundWork.idle, isOffLine, isShortVersion, flag);
            // The flag lives only for this one Invent call and is handed to Wisser.RuimOp as soon
            // as Invent returns.
            flag = Wisser.RuimOp(flag);
        }
        #endregion
    }
}
