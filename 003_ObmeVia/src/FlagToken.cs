using System.Threading;

namespace ObmeVia {
    /// <summary>
    /// Is gebruikt bij de DownloadLoop.
    /// Controleert op een cancellationToken.
    /// </summary>
    public class FlagToken : FlagBase, IWisbaar {
        #region members
        private CancellationToken _token;
        private bool _tokenCancelled;
        #endregion

        public FlagToken(CancellationToken token, WebQueryInfo webQueryInfo, bool isTestMode, StatusDispatcher msgSender) : base(webQueryInfo, isTestMode, msgSender) {
            _tokenCancelled = false;
            _token = token;
        }

        #region interface IWisbaar
        /// <summary>
        /// Vernietig functie.
        /// </summary>
        public override void Vernietig() {
            base.Vernietig();
        }
        #endregion

        /// <summary>
        /// Het interne CancellationToken.
        /// </summary>
        public override CancellationToken Token {
            get { return _token; }
        }

        /// <summary>
        /// Zolang een CancellationToken afgegeven is, geeft deze true.
        /// </summary>
        public override bool CanContinue {
            get {
                // Once the token is seen as cancelled this stays true, so IsCancelled keeps
                // reporting it even after later reads.
                _tokenCancelled = _tokenCancelled || _token.IsCancellationRequested;
                return (!_tokenCancelled && _continueVlag);
            }
        }

        /// <summary>
        /// Geeft de status terug van het CancellationToken.
        /// </summary>
        public override bool IsCancelled {
            // Also reads the token itself, so a cancel is reported even if CanContinue was not read.
            get { return _tokenCancelled || _token.IsCancellationRequested; }
        }
    }
}
