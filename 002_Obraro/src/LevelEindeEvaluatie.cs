/*
 * Tests one counter ID against a level-end threshold and keeps the outcome, which LevelEindeCheck
 * combines over all its evaluations.
 */
namespace Obraro
{
	public class LevelEindeEvaluatie : IWisbaar
	{
		public DefLevelEinde Definition { get; private set; }
		public string TellerID { get; private set; }

		public bool LastEvalResult { get; private set; }

		public LevelEindeEvaluatie(DefLevelEinde defEinde, string tellerID)
		{
			Definition = defEinde;
			TellerID = tellerID;
			LastEvalResult = false;
		}

		public void Vernietig()
		{
			Definition = null;
		}

		/// <summary>
		/// Only a call for its own TellerID recomputes the result; any other ID returns the stored
		/// outcome, which starts at false. So after GroterOfGelijk 5 sees value 6, later calls for
		/// other IDs keep returning true.
		/// </summary>
		public bool IsEinde(string id, int value)
		{
			if (id == TellerID)
			{
				if (Definition.Vergelijker == enumEindeVergelijker.GroterOfGelijk)
					LastEvalResult = value >= Definition.GrensWaarde;
				else
				if (Definition.Vergelijker == enumEindeVergelijker.Gelijk)
					LastEvalResult = value == Definition.GrensWaarde;
				else
				if (Definition.Vergelijker == enumEindeVergelijker.KleinerOfGelijk)
					LastEvalResult = value <= Definition.GrensWaarde;
			}

			return LastEvalResult;
		}
	}
}
