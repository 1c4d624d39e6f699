/*
 * Decides, for one counter ID against a single level-end threshold, whether play goes on.
 */
namespace Obraro
{
	/// <summary>
	/// Werkelijke level-einde-evaluatie: niet op alle-keer maar enkele/1X.
	/// </summary>
	public class LevelEinde : IWisbaar
	{
		public DefLevelEinde Definition { get; private set; }
		public string TellerID { get; private set; }


		public LevelEinde(DefLevelEinde defEinde, string tellerID)
		{
			Definition = defEinde;
			TellerID = tellerID;
		}

		public void Vernietig()
		{
			Definition = null;
		}

		/// <summary>
		/// IDs other than TellerID always continue. For its own ID, continuing is the negation of
		/// the limit: with GrensWaarde 10 and GroterOfGelijk, 9 continues and 10 stops. An
		/// unrecognised comparator keeps continuing.
		/// </summary>
		public bool IsContinue(string id, int value)
		{
			var result = true;
			if (id == TellerID)
			{
				if (Definition.Vergelijker == enumEindeVergelijker.GroterOfGelijk)
					result = value < Definition.GrensWaarde;
				else
				if (Definition.Vergelijker == enumEindeVergelijker.Gelijk)
					result = value != Definition.GrensWaarde;
				else
				if (Definition.Vergelijker == enumEindeVergelijker.KleinerOfGelijk)
					result = value > Definition.GrensWaarde;
			}
			return result;
		}
	}
}
