/*
 * Holds one entry of change information. Datum is reformatted with dashes when it is eight
 * characters and Lib.IsDigitsOnly accepts it; otherwise it stays unchanged.
 */
namespace Obraro
{
	public class MetaVersie
	{
		public bool IsSpelSpecifiek { get; private set; }
		public string Versie { get; private set; }
		public string Datum { get; private set; }
		public string Omschrijving { get; private set; }
		public int Volgnummer { get; private set; }
		public string SpelVanWijziging { get; private set; }

		public MetaVersie(bool isSpelSpecifiek, string versie, string datum, string omschrijving, int volgNummer, string spelVanWijziging)
		{
			IsSpelSpecifiek = isSpelSpecifiek;
			Versie = versie;
			Datum = datum;
			Omschrijving = omschrijving;
			this.Volgnummer = volgNummer;
			SpelVanWijziging = spelVanWijziging;

			// For example, "12345678" becomes "1234-56-78".
			if (Datum.Length == 8 && Lib.IsDigitsOnly(Datum))
				Datum = Datum.Substring(0, 4) + "-" + Datum.Substring(4, 2) + "-" + Datum.Substring(6, 2);
		}
	}
}
