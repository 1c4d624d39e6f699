/*
 * Turns question and answer events into counter increments. The constructor copies four kinds of
 * counter definitions from TellerDefs and creates each counter in the level's voorwerp system.
 * ProcessVraag then raises question counters, and ProcessAntwoord raises answer, score and group
 * counters. Every definition filters on group name, where an empty name matches any group. Answer
 * and score definitions also filter on player index, where -1 matches any player. After Vernietig
 * the level reference is null and further increments are dropped.
 */
using TortaRio;
using System;
using System.Collections.Generic;

namespace Obraro
{
	public class ScoreToTeller : IWisbaar
	{
		private Level _parentLevel;
		private List<DefVraagTeller> _vraagTellers = new List<DefVraagTeller>();
		private List<DefAntwoordTeller> _antwoordTellers = new List<DefAntwoordTeller>();
		private List<DefScoreTeller> _scoreTellers = new List<DefScoreTeller>();
		private List<DefGroepTeller> _groepTellers = new List<DefGroepTeller>();

		/// <summary>
		/// Keys of group counters already raised, so each group counts at most once per counter and
		/// definition player index.
		/// </summary>
		private List<string> _groepenGoedBeantwoord = new List<string>();

		/// <summary>
		/// The counters are created immediately, so parent.Voorwerpen must already exist when this
		/// object is built.
		/// </summary>
		public ScoreToTeller(Level parent, TellerDefs tellers, List<DefLevelEinde> levelEindeCondities)
		{
			this._parentLevel = parent;
			this._vraagTellers.AddRange(tellers.VraagTellers);
			this._antwoordTellers.AddRange(tellers.AntwoordTellers);
			this._scoreTellers.AddRange(tellers.ScoreTellers);
			this._groepTellers.AddRange(tellers.GroepTellers);

			InitTellers(this._vraagTellers);
			InitTellers(this._antwoordTellers);
			InitTellers(this._scoreTellers);
			InitTellers(this._groepTellers);

		}

		public void Vernietig()
		{
			this._parentLevel = null;
			this._vraagTellers = Wisser.RuimopLijst(this._vraagTellers);
			this._antwoordTellers = Wisser.RuimopLijst(this._antwoordTellers);
			this._scoreTellers = Wisser.RuimopLijst(this._scoreTellers);
			this._groepTellers = Wisser.RuimopLijst(this._groepTellers);
			this._groepenGoedBeantwoord.Clear();
		}

		public void ProcessVraag(string groepNaam)
		{

			foreach (DefVraagTeller def in this._vraagTellers)
			{
				DoProcessVraag(def, groepNaam);
			}

		}

		public void ProcessAntwoord(int spelerIndex, string groepNaam, bool isGoed, double score)
		{

			foreach (DefAntwoordTeller def in this._antwoordTellers)
			{
				DoProcessAntwoord(def, groepNaam, spelerIndex, isGoed);
			}

			foreach (DefScoreTeller def in this._scoreTellers)
			{
				DoProcessScore(def, groepNaam, spelerIndex, score);
			}

			foreach (DefGroepTeller def in this._groepTellers)
			{
				// Group counters advance only on correct answers, and at most once per group.
				if (isGoed)
					DoProcessGroep(def, groepNaam);
			}
		}

		private void DoProcessVraag(DefVraagTeller def, string groepNaam)
		{
			// Aantal gevraagde vragen (tijdens de rondgang!). 
			// (Bij rondgang over groep - vragen alleen die specifieke groep)
			if (def.GroepNaam == string.Empty || def.GroepNaam == groepNaam)
				IncreaseTeller(def.TellerID, 1);

		}
		
		/// <summary>
		/// All three filters must pass: matching or empty group, matching player or -1, and
		/// EnkelIsGoed false or a correct answer. For example, a definition with group "A", player
		/// 2 and EnkelIsGoed true counts only correct answers by player 2 in group "A".
		/// </summary>
		private void DoProcessAntwoord(DefAntwoordTeller def, string groepNaam, int spelerIndex, bool isGoed)
		{
			// Aantal antwoorden van speler X 
			if (def.GroepNaam == string.Empty || def.GroepNaam == groepNaam)
			if (def.SpelerIndex == -1 || def.SpelerIndex == spelerIndex)
			if (def.EnkelIsGoed == false || isGoed == true)
				IncreaseTeller(def.TellerID, 1);

		}

		private void DoProcessScore(DefScoreTeller def, string groepNaam, int spelerIndex, double score)
		{
			if (def.GroepNaam == string.Empty || def.GroepNaam == groepNaam)
			if (def.SpelerIndex == -1 || def.SpelerIndex == spelerIndex)
				IncreaseTeller(def.TellerID, (int) score);

		}

		private void DoProcessGroep(DefGroepTeller def, string groep)
		{
			// Elke keer dat een antwoord in een groep goedgekeurd wordt: met 1 verhogen
			if (groep != string.Empty)
			{
				// Each combination of counter, definition player index and group counts once for the
				// life of this object; for example, counter "T", index 1 and group "A" give key
				// "T_1_A". An empty group never counts.
				string key = def.TellerID + "_" + def.SpelerIndex.ToString() + "_" + groep;

				if (this._groepenGoedBeantwoord.IndexOf(key) == -1)
				{
					this._groepenGoedBeantwoord.Add(key);
					IncreaseTeller(def.TellerID, 1);
				}
			}
		}


		/// <summary>
		/// Does nothing once Vernietig has cleared the level or when the level has no voorwerp
		/// system; the returned counter value is not used here.
		/// </summary>
		private void IncreaseTeller(string tellerID, int delta)
		{
			if (this._parentLevel != null && this._parentLevel.Voorwerpen != null)
			{
				int value = this._parentLevel.Voorwerpen.IncreaseTeller(tellerID, delta);
			}

		}

		private void InitTellers<T>(List<T> tellers) where T :  DefBaseTeller
		{
			foreach (var def in tellers)
			{
				// Let op: altijd hetzelfde index voor berekening gebruiken? 
				this._parentLevel.Voorwerpen.CreateTellerIfNotExists(def.TellerID, def.StartWaarde, def.IsGlobaal, -1);
			}

		}

	}

}
