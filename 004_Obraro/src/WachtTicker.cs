using System;

namespace Obraro
{
	//Voert de opgegeven functie uit als de animatie verstreken is.
	public class WachtTicker : AniItemBase, IWisbaar
	{
		private Action _actieFunc1; //de feitelijke functie == Action;
		private Action<Action> _actieFunc2; //de feitelijke functie == Action<Action>;
		private Action _callBack; //de callback functie na het uitvoeren van de actie;
		private bool _isCallBackDone = false; //de callback mag maar 1 keer worden aangeroepen;


		//Public Functions
		//-------------------------------------------------------------------------------------------------
		public WachtTicker(Action actie)
		{
			_actieFunc1 = actie;
			_actieFunc2 = null;
		}

		public WachtTicker(Action<Action> actie)
		{
			_actieFunc1 = null;
			_actieFunc2 = actie;
		}

		public override void Vernietig()
		{
			base.Vernietig();
			_actieFunc1 = null;
			_actieFunc2 = null;
		}

		public void Start(double startTijd, double duurInSec, Action callBack)
		{
			_callBack = callBack;
			// Passes StartCallBack instead of the caller's callback, so the wrapped action runs
			// before the caller's callback.
			DoStart(startTijd, duurInSec, StartCallBack);
		}

		public override bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
		{
			bool result = base.Tick(voortgang, verstrekenTijd, laatsteTik);
			return result;
		}

		//Private Functions
		//-------------------------------------------------------------------------------------------------
		//Callback function
		private void StartCallBack()
		{
			// The guard makes the action and the callback run at most once, even if the
			// end-of-animation callback fires again.
			if (!_isCallBackDone)
			{
				_isCallBackDone = true;
				// Only one of the two actions is ever set, because each constructor clears the
				// other. The callback runs only after the plain Action has finished. The
				// Action<Action> form is handed the callback itself and decides when to call it.
				if (_actieFunc1 != null)
				{
					_actieFunc1();
					if (_callBack != null)
					{
						_callBack();
					}
				}
				else if (_actieFunc2 != null)
				{
					_actieFunc2(_callBack);
				}
			}
		}
	}
}
