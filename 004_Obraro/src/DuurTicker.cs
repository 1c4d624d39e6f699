using System;

namespace Obraro
	{
	/// <summary>
	/// Passes the raw progress fraction to the supplied action on every tick; nothing is eased.
	/// </summary>
	public class DuurTicker : AniItemBase, IWisbaar
		{

		/// <summary> De tijck methode</summary>
		private Action<double> _tickFunc;

		#region constructie/destructie
		public DuurTicker(Action<double> tickFunctie)
			{
			_tickFunc = tickFunctie;
			}

		public override void Vernietig()
			{
			base.Vernietig();
			_tickFunc = null;
			}

		#endregion constructie/destructie

		/// <summary> Start functie</summary>
		public void Start(double startTijd, double duurInSec, Action callBack)
			{
			DoStart(startTijd, duurInSec, callBack);
			}

		/// <summary> Start functie</summary>
		public void Start(double duurInSec, Action callBack)
			{
			// A start time of 0 is passed to the base scheduling.
			Start(0, duurInSec, callBack);
			}

		/// <summary> Methode die uitgevoerd wordt bij elke tik tijdens de animatie</summary>
		/// <param name="voortgang">Het aandeel in de gehele geplande tijd van de animatie die reeds is verstreken</param>
		/// <returns>uitkomst oproep stopanimatieevent. True = doorgaan met animatie, False = stop animatie</returns>
		public override bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
			{
			if (_tickFunc != null)
				{
				// The action is skipped once Vernietig has cleared it, while the base tick still
				// runs.
				_tickFunc(voortgang);
				}
			return base.Tick(voortgang, verstrekenTijd, laatsteTik);
			}
		}
	}
