using System.Collections.Generic;
using System.Linq;
using System;

namespace Obraro
{
	/// <summary>
	/// Omdat 1 Einde niet altijd gelijk is aan 1 LevelEindeEvaluatie, maakt het veel meer sense om een 'verzamel'-klasse toe te voegen, met
	/// een unique teller-code, en een lijst met alle onderliggende evaluaties.
	/// 
	/// Werking: Wanneer de SpelTeller en zijn toevoegingen vastgesteld is, dan wordt deze geinformeerd over de lijst met bijbehorende tellerIDs.
	/// Wanneer er nieuwe tellerIDs bijkomen blijven deze uitgebreid worden.
	/// </summary>
	public class LevelEindeCheck : IWisbaar
	{
		private Func<string, int, bool> _evalFunc;

		public DefLevelEinde Definition { get; private set; }
		public List<LevelEindeEvaluatie> Evaluaties { get; private set; }
		public string UitSplitsingNaar { get; private set; }

		/// <summary>
		/// With a null definition, or a Hoeveelheid other than the two handled, no function is set
		/// and IsContinue always returns false.
		/// </summary>
		public LevelEindeCheck(DefLevelEinde def, string uitsplitsingNaar)
		{
			Definition = def;
			UitSplitsingNaar = uitsplitsingNaar;
			Evaluaties = new List<LevelEindeEvaluatie>();

			if (def == null)
			{
			}
			else if (def.Hoeveelheid == enumEindeHoeveelheid.EenEnkele)
			{
				_evalFunc = MinstensEenEinde;
			}
			else if (def.Hoeveelheid == enumEindeHoeveelheid.AlleBijEenVolgnummer)
			{
				_evalFunc = AlleKeerEinde;
			}
		}

		/// <summary>
		/// Duplicate IDs are skipped, so this can be called again as new counter IDs appear.
		/// </summary>
		public void Vul(IEnumerable<string> tellerIDs)
		{
			foreach (string tellerID in tellerIDs)
			{
				if (!EvaluatieExists(tellerID))
				{
					var lee = new LevelEindeEvaluatie(Definition, tellerID);
					Evaluaties.Add(lee);
				}
			}
		}

		public void Vernietig()
		{
			_evalFunc = null;
			Definition = null;
			Wisser.RuimopLijst(Evaluaties);
		}





		public bool IsContinue(string tellerID, int value)
		{
			var result = false;
			if (_evalFunc != null)
			{
				// The function reports an end; continuing is its negation.
				result = !_evalFunc(tellerID, value);
			}
			return result;
		}


		/// <summary>
		/// Werkt alleen goed als de enumEindeVergelijker niet Gelijk is. Anders bijv. 2 > 1 = true, maar bijv. 2 > 3 = false. Nog extra veel werk voor een unlikely scenarioo.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private bool AlleKeerEinde(string id, int value)
		{
			var result = true;

			foreach (var evaluatie in Evaluaties)
			{
				// IsEinde is called before the &&, so every evaluation updates its LastEvalResult
				// even after one fails. Evaluations for other IDs keep their stored result, and an
				// empty list counts as end.
				result = evaluatie.IsEinde(id, value) && result;
			}
			return result;
		}

		/// <summary>
		/// Werkt alleen goed als de enumEindeVergelijker niet Gelijk is. Anders bijv. 2 > 1 = true, maar bijv. 2 > 3 = false. Nog extra veel werk voor een unlikely scenarioo.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private bool MinstensEenEinde(string id, int value)
		{
			var result = false;

			foreach (var evaluatie in Evaluaties)
			{
				// Same order as above, so each evaluation updates. An empty list never ends the
				// level.
				result = evaluatie.IsEinde(id, value) || result;
			}
			return result;
		} 

		private bool EvaluatieExists(string tellerID)
		{
			return Evaluaties.FirstOrDefault(x => x.TellerID == tellerID) != null;
		}
	}
}
