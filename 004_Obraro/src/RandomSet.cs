using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
	public static class RandomSet
	{
		/// <summary>
		/// Returns default(T) for an empty list; otherwise picks among the least chosen items and
		/// counts the pick.
		/// </summary>
		public static T KiesItem<T>(ref List<T> bronlijst) where T : DefBase
		{
			return KiesItem(ref bronlijst, false);
		}

		/// <summary>
		/// With zonderRegistratie true the pick is not counted, so the next call sees the same
		/// weighting.
		/// </summary>
		public static T KiesItem<T>(ref List<T> bronlijst, bool zonderRegistratie) where T : DefBase
		{
			T res = default(T);

			if (bronlijst.Count > 0)
			{
				//kies nu random uit de lijst

				//maak de voorrang lijst
				List<T> rangLijst = MaakVoorranglijst(ref bronlijst);

				//pak 1 random van de lijst
				res =GetRandomItem(ref rangLijst);

				if (!zonderRegistratie)
				{
					res.Kies();
				}

				//leeg de lijst voor gebruik (formaliteit)
				rangLijst.Clear();
			}
			return res;
		}

		/// <summary>
		/// Prefers items not yet in gekozenlijst; once all have been taken it falls back to the
		/// least chosen ones. The result is always appended to gekozenlijst, so that list keeps
		/// growing.
		/// </summary>
		public static T KiesItem<T>(ref List<T> bronlijst, ref List<T> gekozenlijst) where T : DefBase
		{
			//kopieer lijst
			List<T> tmpOrgLijst = new List<T>();
			foreach (T orginal in bronlijst)
			{
				tmpOrgLijst.Add(orginal);
			}

			List<T> rangLijst = new List<T>();

			//maak voorranglijst
			MaakKeuzelijst(ref rangLijst, ref tmpOrgLijst, ref gekozenlijst);

			//kies
			T res = KiesItem(ref rangLijst);

			//voeg toe aan de gekozenlijst
			gekozenlijst.Add(res);

			return res;
		}

		//------------------------------------
		public static List<T> KiesUniekeLijst<T>(ref List<T> bronlijst, int aantal) where T : DefBase
		{
			List<T> res = new List<T>();

			if (bronlijst != null && bronlijst.Count() > 0)
			{
				// Creesren de voorlopige lijst
				List<T> randomWrapperList = MaakSelectieLijst(ref bronlijst, aantal);

				while (randomWrapperList.Count > 0)
				{
					//kies 1 random
					T rdwrap = GetRandomItem(ref randomWrapperList);

					//uit dit item van de lijst verwijderen
					randomWrapperList.Remove(rdwrap);

					//toevoegen aan de randomCompleteList
					res.Add(rdwrap);

					//count up in alle keuze lijsten
					rdwrap.Kies();
				}

			}
			return res;
		}

		private static List<T> MaakSelectieLijst<T>(ref List<T> bronlijst, int aantal) where T : DefBase
		{
			List<T> res = new List<T>();
			List<T> helpLijst = new List<T>();
			List<T> voorrangsLijst = new List<T>();

			//bepaal het aantal dat niet in hele lijsten past
			int resterendeAantal = aantal % bronlijst.Count;

			//vul nu een helplijst en kies hieruit zolang nog een plekje vrij is.
			helpLijst.Clear();
			AddLijst(ref helpLijst, ref bronlijst);

			// Only the remainder is picked by preference, without repeats, from helpLijst; the
			// full rounds are added below.
			while (res.Count < resterendeAantal)
			{
				// maak de voorrangslijst van de duplolist
				voorrangsLijst = MaakVoorranglijst(ref helpLijst);

				// When the current least-chosen group runs out, the outer loop rebuilds it from
				// what is left in helpLijst.
				while ((voorrangsLijst.Count > 0) && (res.Count < resterendeAantal))
				{
					//kies 1 random
					T resultItem = GetRandomItem(ref voorrangsLijst);

					// ken aan samengestelde lijst toe
					res.Add(resultItem);

					//verwijder uit beide lijsten
					voorrangsLijst.Remove(resultItem);
					helpLijst.Remove(resultItem);
				}
			}

			// eerst worden er bij de uiteindelijk gegenereerde lijst zover het aantal afwijkt van het benodigde aantal er items aan toegevoegd
			while (!(res.Count == aantal))
			{
				AddLijst(ref res, ref bronlijst);
			}

			helpLijst.Clear();
			voorrangsLijst.Clear();

			return res;
		}

		private static void AddLijst<T>(ref List<T> doellijst, ref List<T> bronlijst)
		{
			foreach (T item in bronlijst)
			{
				doellijst.Add(item);
			}
		}

		/// <summary>
		/// Throws on an empty list because Next(0, 0) returns 0 and index 0 is out of range.
		/// </summary>
		private static T GetRandomItem<T>(ref List<T> bronlijst)
		{
			return bronlijst[_randomGenerator.Next(0, bronlijst.Count)];
		}

		private static List<T> MaakKeuzelijst<T>(ref List<T> resultLijst, ref List<T> bronlijst, ref List<T> gekozenlijst) where T : DefBase
		{
			//kijk voor ieder item van deze lijst
			foreach (T item in bronlijst)
			{
				//als deze niet voorkomt in de samen gestelde lijst wordt hij opgenomen
				if (!gekozenlijst.Contains(item))
				{
					resultLijst.Add(item);
				}
			}

			//gewenste vullingslijst is nog leeg
			if (resultLijst.Count == 0)
			{
				//dus maak een standaard keuzelijst met de minst gekozen waarden
				//pak de het al gekozenaantal
				int verwachtKeerGekozen = GetMinAantalKeerGekozen(bronlijst);

				//maak een revised lijst
				foreach (T item in bronlijst)
				{
					if (item.AantalKeerGekozen() == verwachtKeerGekozen)
					{
						resultLijst.Add(item);
					}
				}
			}
			return resultLijst;
		}

		private static List<T> MaakVoorranglijst<T>(ref List<T> bronlijst) where T : DefBase
		{
			List<T> res = new List<T>();

			//vooraf bepaalde keerlijst
			int verwachtKeerGekozen = GetMinAantalKeerGekozen(bronlijst);

			foreach (T item in bronlijst)
			{
				DefBase de = (DefBase)item;
				if (de.AantalKeerGekozen() == verwachtKeerGekozen)
				{
					res.Add((T)(object)de);
				}
			}
			return res;
		}

		private static int GetMinAantalKeerGekozen<T>(List<T> lijst) where T : DefBase
		{
			// An empty list leaves int.MaxValue, so the caller's filter then matches nothing.
			int result = int.MaxValue;

			foreach (T item in lijst)
			{
				DefBase pa = (DefBase)item;
				result = System.Math.Min(result, pa.AantalKeerGekozen());
			}
			return result;
		}

		/// <summary>
		/// A single shared instance, so calls in quick succession do not reuse the same seed.
		/// </summary>
		private static System.Random _randomGenerator = new System.Random();

		//------------------------------------------------------
		public static List<T> KiesUniekeLijstZonderTellen<T>(List<T> orgList, int aantal)
		{
			List<RandomWrapper<T>> big = CreateWrapperList(orgList);
			List<RandomWrapper<T>> small = KiesUniekeLijst(ref big, aantal);
			return CreateOrgList(small);
		}

		private static List<RandomWrapper<T>> CreateWrapperList<T>(List<T> org)
		{
			List<RandomWrapper<T>> res = new List<RandomWrapper<T>>();
			foreach (T item in org)
			{
				RandomWrapper<T> tmp = new RandomWrapper<T>(item);
				res.Add(tmp);
			}
			return res;
		}

		private static List<T> CreateOrgList<T>(List<RandomWrapper<T>> wrapperList)
		{
			List<T> res = new List<T>();
			foreach (RandomWrapper<T> item in wrapperList)
			{
				res.Add(item.Content);
			}
			return res;
		}

	}
	public class RandomWrapper<T>: DefBase
	{
		public RandomWrapper(T content)
		{
			Content = content;
		}
		public T Content { get; private set; }
	}
}
