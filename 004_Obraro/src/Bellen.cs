/*
 * Spawns a burst of image particles (BelItem) on a canvas around a point, all driven by one
 * BelAnimatieKlok. Construction loads the picture files found under a directory as bitmaps and
 * takes parameters (BelPars) from an XML file named after that directory, from a given BelPars, or
 * from a clone. StartAnimatie either runs the follow-up at once, in blocked-bubbles mode or when
 * no bitmaps loaded, or creates particles with randomised direction, timing, size and rotation.
 * The particles are tied to a WachtItem that carries the follow-up. Vernietig cleans up the clock,
 * bitmaps and parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Obraro
{
	public class Bellen : IWisbaar
	{
		//Private Variabelen
		//----------------------------------------------------------------
		private BelAnimatieKlok _klok;
		/// <summary>
		/// Shares the library's Random instance rather than creating its own.
		/// </summary>
		private Random _rand = Lib.RandomFuncs._rand;
		List<BitmapImage> _bitmaps = new List<BitmapImage>();

		//Public Interface
		//----------------------------------------------------------------
		//Eenmaal ingesteld geeft dit object data dat feitelijk read-only kan zijn!
		//Op het moment dat een nieuwe parameterset wordt gelezen wordt deze data overschreven.
		public BelPars Pars { get; private set; }

		//Een markering dat het object uit een xml bestand is gelezen. Read-only (in praktijk).
		public bool IsXmlRead { get; private set; }

		//Constructor
		//-------------------------------------------------------------------------
		private Bellen()
		{
			// The private constructor loads no bitmaps or XML; the static factory methods fill
			// those in afterwards.
			Pars = new BelPars();
			_klok = new BelAnimatieKlok();
		}

		public Bellen(string imageDir)
		{
			Pars = new BelPars();
			ReadBitmaps(this, imageDir);
			String defaultPad = GetDefaultPadParBestand(imageDir);
			// IsXmlRead records what ReadValues returned for the default file.
			IsXmlRead = Pars.ReadValues(defaultPad);
			_klok = new BelAnimatieKlok();
		}

		//Destructor
		//-------------------------------------------------------------------------
		public void Vernietig()
		{
			_klok = Wisser.RuimOp(_klok);
			_bitmaps.Clear();
			Pars = null;
		}

		public void ReadXml(string pad)
		{
			IsXmlRead = Pars.ReadValues(pad);
		}

		//Creatie en kopie methode
		//-------------------------------------------------------------------------
		public static Bellen Create(string imageDir)
		{
			String defaultPad = GetDefaultPadParBestand(imageDir);
			Bellen bellen = CreateFrom(defaultPad, imageDir);
			return bellen;
		}

		public static Bellen CreateFrom(string xmlPad, string imageDir)
		{
			Bellen bellen = new Bellen();
			ReadBitmaps(bellen, imageDir);
			bellen.IsXmlRead = bellen.Pars.ReadValues(xmlPad);
			return bellen;
		}

		public static Bellen CreateFrom(BelPars parameters, string imageDir)
		{
			Bellen bellen = new Bellen();
			ReadBitmaps(bellen, imageDir);
			bellen.Pars = parameters;
			// With supplied parameters, IsXmlRead is inferred from whether they carry a non-empty
			// XmlFile name.
			bellen.IsXmlRead = parameters.XmlFile != string.Empty;
			return bellen;
		}

		public static Bellen Clone(Bellen org)
		{
			Bellen bellen = new Bellen();
			// The clone shares the same BitmapImage objects but gets its own BelPars through
			// BelPars.Clone and a new clock from the private constructor.
			bellen._bitmaps.AddRange(org._bitmaps);
			bellen.Pars = BelPars.Clone(org.Pars);
			bellen.IsXmlRead = org.IsXmlRead;
			return bellen;
		}

		public static Bellen AddBellen(Dictionary<string, Bellen> lijst, string pad)
			{
			Bellen bellen = null;
			// The lower-cased path is both the key and the path passed to Create, so paths
			// differing only in case map to one entry; an empty or already present path returns
			// null and adds nothing.
			pad=pad.ToLower();
			if ((pad != string.Empty) && (!lijst.ContainsKey(pad)))
				{
				bellen = Bellen.Create(pad);
				if (bellen != null)
					{
					lijst.Add(pad, bellen);
					}
				}
			return bellen;
			}

		//Public Methode
		//-------------------------------------------------------------------------
		public WachtItem ActieNaPauze(Action actie, double wachtTijd)
		{
			return new WachtItem(_klok, wachtTijd, actie);
		}

		public bool HasParticles
		{
			get
			{
				return _bitmaps.Count > 0;
			}
		}

		public double AnimatieTijd
		{
			get
			{
				double result = 0;
				// Zero when no bitmaps are loaded, since no particles would be created;
				// CalcAnimatieDuur computes the same value.
				if (HasParticles)
				{
					result = Pars.GetTotaleDuur();
				}
				return result;
			}
		}

		public bool HasXmlFile
		{
			get
			{
				return Pars.XmlFile != "";
			}
		}

		public double CalcAnimatieDuur()
		{
			double result = 0;
			if (HasParticles)
			{
				result = Pars.GetTotaleDuur();
			}
			return result;
		}

		public void StartAnimatie(Canvas c, Point midden)
		{
			StartAnimatie(c, midden, 0, 1, null);
		}

		public void StartAnimatie(Canvas c, Point midden, Action vervolgActie)
			{
			StartAnimatie(c, midden, 0, 1, vervolgActie);
			}

		//De richtingcorrectie wordt alleen relevant als RichtingIsRelatief op true staat.
		public void StartAnimatie(Canvas c, Point midden, double richtingCorrectie, double schaalFactor, Action vervolgActie)
		{
			// In blocked-bubbles mode no particles are made, but the follow-up still runs at once
			// so the caller's flow continues.
			if (VariantManager.VariantBlokBellen)
				{
				//Programma is in de blokbelstand
				if (vervolgActie != null)
					{
					vervolgActie();
					}
				}
			else if (_bitmaps.Count > 0)
			    {
				CreateBellen(c, midden, richtingCorrectie, schaalFactor, vervolgActie);
				}
			else
				{
				// als dan toch geen plaatjes worden geladen, dan alsnog de vervolgactie
				if (vervolgActie != null)
					{
					vervolgActie();
					}
				}
		}

		private WachtItem CreateBellen(Canvas c, Point midden, double richtingCorrectie, double schaalFactor, Action vervolgActie)
		{
			// Starts with wait time 0; each particle below raises it with its own start time plus
			// duration.
			WachtItem belWachter = new WachtItem(_klok, 0, vervolgActie);

			//Bepalen hoeveel bellen er in feite gebrand gaan worden:
			int aantalBellen = Pars.AantalBellen;
			// Example: AantalBellen 5 and MaxAantalBellen 8 take the count from RandomInt(5, 8);
			// if the maximum is not larger, exactly AantalBellen is used.
			if (Pars.MaxAantalBellen > aantalBellen)
			{
				aantalBellen = Lib.RandomFuncs.RandomInt(aantalBellen, Pars.MaxAantalBellen);
			}

			//Uitvoeren:
			//-----------------------------------------------------------------------------------------------
			for (int i = 0; i < aantalBellen; i++)
			{
				// Without random pictures the bitmaps are cycled: with 3 bitmaps, particles 0 to 5
				// use 0, 1, 2, 0, 1, 2.
				int tempBitmapIndex = i % _bitmaps.Count;
				//Het gaat eigenlijk niet om random; het gaat om een willekeurige keus.
				if (Pars.RandomPlaatjes)
				{
					tempBitmapIndex = _rand.Next(0, _bitmaps.Count);
				}
				// Base angle in degrees is the negated Richting minus half the spread, plus a
				// jitter that shrinks as the count grows; e.g. Richting 0 and Spreiding 90 start
				// near -45.
				double tempRichting = -1 * Pars.Richting
								- 0.5 * Pars.Spreiding
								- ((_rand.NextDouble() - 0.5) * Pars.VariatieSpreiding * Pars.Spreiding / (aantalBellen + 1));
				if (aantalBellen > 1)
				{
					// Spreads particles evenly across the spread: with 4 particles and Spreiding
					// 90, particle i adds i times 22.5, giving about -45, -22.5, 0 and 22.5 before
					// jitter.
					tempRichting += i * (Pars.Spreiding / (aantalBellen))
						+ ((_rand.NextDouble() - 0.5) * Pars.VariatieSpreiding);
				}

				if (Pars.RichtingIsRelatief)
				{
					tempRichting -= richtingCorrectie;
				}

				// Sin feeds X and Cos feeds Y, so angle 0 points along +Y, which is downward on a
				// WPF canvas.
				Vector verplaatsing = new Vector(
					Math.Sin(tempRichting * Math.PI / 180),
					Math.Cos(tempRichting * Math.PI / 180));
				verplaatsing.Normalize();

				//Random waarden
				double tempStartTijd = GetRandomValue(Pars.StartTijdIsRandom, Pars.StartTijd, Pars.VariatieStartTijd, i, Pars.StartTijdDelta);
				// Duration, radius, size and rotation all take the random branch of
				// GetRandomValue, where the count passed as delta is not used.
				double tempDuur = GetRandomValue(true, Pars.Duur, Pars.VariatieDuur, i, aantalBellen);
				belWachter.VerhoogWachtTijd(tempStartTijd + tempDuur);
				
				//Verplaatsing en rotatie
				double tempStraal = GetRandomValue(true, Pars.Straal, Pars.VariatieStraal, i, aantalBellen);
				double tempStartAfstand = Pars.StartStraal;
				double tempBelBreedte;
				double tempBelHoogte;
				double tempStartBelBreedte;
				double tempStartBelHoogte;
				Double tempBreedteHoogteRatio;
				double tempGrootteBreedteDelta;
				double tempGrootteHoogteDelta;

				if (tempStartAfstand > 0)
				{
					// A non-zero start distance scales with the drawn radius; e.g. Straal 100
					// drawn as 120 turns StartStraal 10 into 12.
					double tempStraalRatio = tempStraal / Pars.Straal;
					tempStartAfstand = tempStartAfstand * tempStraalRatio;
				}

				tempBreedteHoogteRatio = Pars.BreedteHoogteRatio;
				tempBelBreedte = GetRandomValue(true, Pars.BelBreedte, Pars.VariatieGrootte, i, aantalBellen);
				// Height always follows width through BreedteHoogteRatio, so every particle keeps
				// the configured aspect.
				tempBelHoogte = tempBelBreedte * Pars.BreedteHoogteRatio;
				tempGrootteBreedteDelta = Pars.BelBreedteDelta;
				tempGrootteHoogteDelta = tempGrootteBreedteDelta * tempBreedteHoogteRatio;

				//Grootte (eindstanden voor zowel width als height moeten gelijk blijven aan de breedte en hoogte!)
				tempStartBelBreedte = Pars.StartBelBreedte;
				tempStartBelHoogte = tempStartBelBreedte * tempBreedteHoogteRatio;
				// Start size is scaled by the same ratio as the randomised end size, so each
				// particle grows in proportion; the step is skipped when BelBreedte is zero to
				// avoid dividing by it.
				if (Pars.BelBreedte > 0)
				{
					double tempBelRatio = tempBelBreedte / Pars.BelBreedte;
					tempStartBelBreedte = tempStartBelBreedte * tempBelRatio;
					tempStartBelHoogte = tempStartBelHoogte * tempBelRatio;
				}

				//overige paramaters aanmaken:
				double tempRotatieHoek;
				double _tempRotatieBeperking;
				double tempOrientatie = 0;

				tempRotatieHoek = GetRandomValue(true, Pars.RotatieHoek, Pars.VariatieRotatieHoek, i, aantalBellen);
				//wiggle
				_tempRotatieBeperking = Pars.RotatieToWiggleHoek;
				// Wiggle angles of 360 or more, or below 0, become 0, which BelItem treats as no
				// wiggle limit.
				if (Pars.RotatieToWiggleHoek >= 360)
				{
					_tempRotatieBeperking = 0; //veiligheidshalve
				}
				if (Pars.RotatieToWiggleHoek < 0)
				{
					_tempRotatieBeperking = 0; //veiligheidshalve
				}
				//orientatie
				if (Pars.OrientatieIsRelatief) //dan is ingesteld:
				{
					// Relative orientation is derived from the particle's own direction as 180
					// minus tempRichting.
					tempOrientatie = -1 * tempRichting + 180;
				}

				//Onafhankelijkheid van de schaal-factor van het scherm
				if (Pars.SchaalIsComponentBased)
				{
					// When scaling is component based, every length is multiplied by schaalFactor;
					// the shorter StartAnimatie overloads pass 1.
					tempStartBelBreedte = tempStartBelBreedte * schaalFactor;
					tempStartBelHoogte = tempStartBelHoogte * schaalFactor;
					tempBelBreedte = tempBelBreedte * schaalFactor;
					tempBelHoogte = tempBelHoogte * schaalFactor;
					tempStartAfstand = tempStartAfstand * schaalFactor;
					tempStraal = tempStraal * schaalFactor;
					tempGrootteBreedteDelta = tempGrootteBreedteDelta * schaalFactor;
					tempGrootteHoogteDelta = tempGrootteHoogteDelta * schaalFactor;
				}

				//het bel-object (a.k.a. particle) aanmaken:
				BelItem bel = new BelItem(_klok, tempStartTijd, tempDuur, verplaatsing, c, _bitmaps[tempBitmapIndex], midden, tempOrientatie,
					tempStartBelBreedte, tempStartBelHoogte, tempBelBreedte, tempBelHoogte,
					tempStartAfstand, tempStraal, tempRotatieHoek, _tempRotatieBeperking,
					tempGrootteBreedteDelta, tempGrootteHoogteDelta);
			}

			// StartAnimatie ignores this return value; each BelItem adds itself to the canvas and
			// subscribes to the clock in its constructor.
			return belWachter;
		}

		private double GetRandomValue(bool isLineair, double basisWaarde, double variatie, int nr, double delta)
		{
			double result;
			if (isLineair)
			{
				// Random branch: basisWaarde plus a uniform offset within half the variation
				// either way; e.g. 2 with variation 1 gives a value from 1.5 up to 2.5.
				result = basisWaarde + 0.5 * variatie * (1 - 2 * _rand.NextDouble());
			}
			else
			{
				// Linear branch: particle nr is offset by nr steps of delta, e.g. start 0.1 with
				// delta 0.2 gives 0.1, 0.3, 0.5.
				result = basisWaarde + nr * delta;
			}
			return result;
		}

		public static string GetDefaultPadParBestand(string dirNaam)
		{
			// bel-xml-file heeft dezelfde naam als dataDir en extensie .xml
			string result = Path.ChangeExtension(Path.Combine(StartupPars.DataDir, dirNaam), ".xml");
			return result;
		}

		private static void ReadBitmaps(Bellen bellen, string imageDir)
		{
			if (ObraroDirectory.Exists(imageDir))
			{
				foreach (String bestandsPad in ObraroDirectory.GetFiles(imageDir, true))
				{
					if (Lib.Images.IsPlaatje(bestandsPad))
					{
						// Pictures that fail to load come back null and are skipped, and a missing
						// directory adds nothing, so HasParticles reflects only loaded bitmaps.
						BitmapImage bitmapImage = Lib.Images.LeesBitmapImage(bestandsPad, -1);
						if (bitmapImage!=null)
						{
							bellen._bitmaps.Add(bitmapImage);
						}
					}
				}
			}
		}
	}
}
