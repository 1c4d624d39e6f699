using System;
using System.Net;
using System.Threading;

namespace ObmeVia
{
	using static Lib;

	/// <summary>
	/// Tracks whether a web or USB action may go on. The network and USB error flags only latch on,
	/// and only ResetUSBerror clears the USB one.
	/// </summary>
	public abstract class FlagBase : IWisbaar, IBugUnit
	{
		protected bool _continueVlag { get; private set; }
		public abstract bool CanContinue { get; }
		public abstract bool IsCancelled { get; }
		public abstract CancellationToken Token { get; }
		private string _usbRoot;
		public bool IsTestMode { get; private set; }
		public bool IsOffLineAllowed { get; set; }

		protected StatusDispatcher _msgSender;
		private WebQueryInfo _webQueryInfo;

		public FlagBase(WebQueryInfo webQueryInfo, bool isTestMode, StatusDispatcher msgSender)
		{
			_webQueryInfo = webQueryInfo;
			_msgSender = msgSender;
			_continueVlag = true;
			_usbRoot = "";
			IsTestMode = isTestMode;
			IsOffLineAllowed = false;
		}

		public virtual void Vernietig()
		{
			//assert: alles wat erin gemaakt wordt, moet hier uit komen
			_msgSender = null;
			_webQueryInfo = null;
		}

		public StatusDispatcher MsgSender { get { return _msgSender; } }

		/// <summary>
		/// With no WebQueryInfo (also after Vernietig) this falls back to the process default
		/// credentials, the production database and a fixed host.
		/// </summary>
		public ICredentials Credentials { get { return _webQueryInfo == null ? CredentialCache.DefaultCredentials : _webQueryInfo.Credentials; } }
		public enumLanvaTorDb LanvaTorDB { get { return _webQueryInfo == null ? enumLanvaTorDb.Production : _webQueryInfo.LanvaTorDB(); } }
		public string Host { get { return _webQueryInfo == null ? "www.telemetry-portal.example" : _webQueryInfo.LanvaTorHost; } }
		public string GetHttpsUrl(string path) { return WebQueryInfo.GetHttpsUrl(Host, path); }
		public string UploadUpdateFileUrl { get { return _webQueryInfo == null ? AppPars.Web.UrlPathUploadUpdateFile : _webQueryInfo.UploadUpdateFileUrl; } }

		public bool IsNetwerkError { get; private set; }
		public bool IsUSBerror { get; set; }

		// een Flag is slechts bestaansreden tijdens web-acties.
		public void StopOnlineActivity(bool netwerkError)
		{
			// Warns only on the first network error, so repeated failures log a single warning.
			bool wasGoed = netwerkError && !IsNetwerkError;

			IsNetwerkError = IsNetwerkError || netwerkError;
			if (wasGoed) { _msgSender.SendException("Network problem.", false, enumLogRegelPriority.Warning); }

			// When offline work is allowed, a network error is recorded but the action keeps
			// going.
			if (!IsOffLineAllowed) { SetContinueVlag(false); }
		}

		// een Flag is slechts bestaansreden tijdens usb-acties.
		public void StopUsbActivity(bool usbError)
		{
			bool wasGoed = usbError && !IsUSBerror;
			// Any call stops the action, even with usbError false. Only a real error sets the flag
			// and sends the warning.
			SetContinueVlag(false);
			IsUSBerror = IsUSBerror || usbError;
			if (wasGoed) { _msgSender.SendException("Problem detected. Path not found: " + _usbRoot, false, enumLogRegelPriority.Warning); }
		}
		public bool ResetUSBerror()
		{
			bool result;

			// Clears the USB error only when the action was stopped, an error is flagged and the
			// root path exists again. Otherwise the result just reports the current state.
			if (_continueVlag || !IsUSBerror || CheckUSBerror(_usbRoot)) { result = !IsUSBerror; }
			else
			{
				// Resuming must not override an earlier cancel or network error.
				var toValue = !IsCancelled && !IsNetwerkError;
				SetContinueVlag(toValue);
				IsUSBerror = false;
				result = !IsUSBerror;
			}
			return result;
		}
		public void SetUSBroot(string pad, bool metTest = true)
		{
			_usbRoot = pad;
			if (metTest) { TestUSB(); }
		}

		public bool USBrootExists()
		{
			return !string.IsNullOrEmpty(_usbRoot) && System.IO.Directory.Exists(_usbRoot);
		}

		public bool TestUSB()
		{
			var boom = CheckUSBerror(_usbRoot);
			if (boom) { StopUsbActivity(true); }
			return !boom;
		}
		private bool CheckUSBerror(string path)
		{
			// An empty or null root means no USB is in use, so it never counts as an error.
			var boom = !string.IsNullOrEmpty(path) && !System.IO.Directory.Exists(path);
			return boom;
		}

		public static bool TestUSBstatus(FlagBase flag)
		{
			var result = true;

			if (flag != null)
			{
				// Unlike CheckUSBerror, an empty root counts here as missing.
				var b2 = !flag.USBrootExists();
				if (b2 && !flag.IsUSBerror) { flag.StopUsbActivity(true); }
				result = !b2;
			}
			return result;
		}

		public static bool TestNetwork(FlagBase flag)
		{
			// A connection is probed only while nothing has failed or been cancelled, so a latched
			// error is never retested.
			if (flag != null && !flag.IsCancelled && !flag.IsNetwerkError
				&& !Utils.CheckForInternetConnection()) { flag.StopOnlineActivity(true); }
			return (flag == null || !flag.IsNetwerkError);
		}
		void IBugUnit.SendBug(enumBugCode code, string info, Exception error, int weight)
		{
			if (_msgSender != null) { ((IBugUnit)_msgSender).SendBug(code, info, error, weight); }
		}

		protected virtual void SetContinueVlag(bool value)
		{
			_continueVlag = value;
		}

		public bool WachtUSB()   // async wrapper
		{
			var t = WatchUSBAsync(this);
			// Blocks the calling thread. If called on a thread with a synchronization context that
			// the await needs, this can hang.
			t.Wait();
			return !IsUSBerror;
		}
		private async System.Threading.Tasks.Task<bool> WatchUSBAsync(FlagBase flag)
		{
			bool inLoop = true;
			int tijd = 0; // ms
			int delta = 200; // ms

			while (inLoop)
			{

				try
				{
					// Polls every 200 ms. It stops when the root path is back or after about 15000
					// ms, which is 75 tries plus one final check.
					inLoop = !flag.ResetUSBerror() && tijd < 15000; // 15secs
					tijd += delta;
					await System.Threading.Tasks.Task.Delay(delta);
				}
				catch (System.Exception)
				{
					inLoop = false;
				}
			}
			return !flag.IsUSBerror;
		}
	}
}
