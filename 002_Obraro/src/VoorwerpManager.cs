namespace Obraro
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Xml;
    using static Lib;

    /// <summary>
    /// Manager van voorwerpen.
    /// </summary>
    public class VoorwerpManager
    {
        /// <summary>
        /// De tellermanager.
        /// </summary>
        private TellerManager _tellerManager;

        /// <summary>
        /// Voor het aanroepen van GetRandomID.
        /// </summary>
        private HerhalingRandomCounter _randomHerhalingCounter;

        /// <summary>
        /// The _start tijd.
        /// </summary>
        private DateTime _startTijd;

        /// <summary>
        /// De ranglijst met de scores.
        /// </summary>
        public Ranglijst RankingScores;

        /// <summary>
        /// Flag om aan te geven dat de eindelevelstatus uitgestelt wordt.
        /// </summary>
        private bool _isPostponingLevelEinde = false;

        /// <summary>
        /// Vlag om aan te geven dat er een LevelEinde-state geweest is die uitgesteld wordt.
        /// </summary>
        private bool _postponeVlagIsLevelEinde = false;

        /// <summary>
        /// Vlag om aan te geven dat er een Uitgespeeld-state geweest is die uitgesteld wordt.
        /// </summary>
        private bool _postponeVlagIsUitgespeeld = false;

        /// <summary>
        /// Alle voorwerpen.
        /// </summary>
        public List<VoorwerpMISANOR> Voorwerpen = new List<VoorwerpMISANOR>();

        /// <summary>
        /// The _teller updated funcs.
        /// </summary>
        private List<Action<string, int>> _tellerUpdatedFuncs = new List<Action<string, int>>();

        /// <summary>
        /// The _level start acties.
        /// </summary>
        private string _levelStartActies = string.Empty;

        /// <summary>
        /// The _teller klokjes.
        /// Dit zijn klokjes die het waarde van een teller met 1 verhogen na een bepaald interval.
        /// </summary>
        private List<TellerKlok> _tellerKlokken = new List<TellerKlok>();

        /// <summary>
        /// Het Rangkolom script.
        /// </summary>
        private Dictionary<string, ScriptFunction> _rankingFunctions = new Dictionary<string, ScriptFunction>();

        /// <summary>
        /// Initializes a new instance of the <see cref="VoorwerpManager"/> class.
        /// </summary>
        /// <param name="parentLevel">
        /// The parent level.
        /// </param>
        /// <param name="curHerhalingNode">
        /// De node voor de herhaling waarbij hij een instant is.
        /// </param>
        /// <param name="levelConfig">
        /// De config van het level met de Ranking opties en de knop-frequenties e.d.
        /// </param>
        /// <param name="tellerManager">
        /// De tellerManager
        /// </param>
        /// <param name="invoerPaden">
        /// The invoer paden.
        /// </param>
        public VoorwerpManager(LevelBase parentLevel, XmlElement curHerhalingNode, ILevelConfig levelConfig, TellerManager tellerManager, InvoerPadManager invoerPaden)
        {
            this.ParentLevel = parentLevel;
            this.InvoerPaden = invoerPaden;
            this._tellerManager = tellerManager;
            this._randomHerhalingCounter = levelConfig.RandomCounter;
            this._levelStartActies = XmlHelper.StartLevelActies(curHerhalingNode);
            // This manager is registered with the counter manager before any objects or counters
            // are made, so counter events raised from then on reach it.
            tellerManager.SetCurVoorwerpManager(this);

            this.PauzeNaLevelEinde = levelConfig.PauzeNaLevelEinde;
            this.CurLevelID = XmlHelper.GetStringAttribute(curHerhalingNode, "ID", string.Empty);
            // "//Herhaling" searches the whole config in document order, so LevelIDs follows the
            // order of the file. The [vorige] and [volgende] navigation relies on that order.
            var lDefs = levelConfig.RootNode.SelectNodes("//Herhaling").Cast<XmlNode>();
            this.LevelIDs = new List<string>(lDefs.Select(x => XmlHelper.GetHerhalingID(x)));
            this.IsLevelEinde = false;
            this.IsUitgespeeld = false;
            this.ForceVolgendeLevelKnopExists = false;
            this.IsGestart = false;

            // Initialisatie van Ranking
            var scoreListFile = XmlHelper.GetScoreListFile(curHerhalingNode);
            var smallestOnTop = XmlHelper.GetVlagKleinsteScoresBoven(curHerhalingNode);
            // The file and sort order for the ranking come from the Herhaling node, and 10 is
            // passed to Ranglijst as its third argument.
            this.RankingScores = new Ranglijst(scoreListFile, smallestOnTop, 10);

            this.IsGetekend = false;
            // true makes the objects of all ancestor nodes load too, ancestors first.
            this.LeesVoorwerpenFromXml(curHerhalingNode, true);

            // Cleared after reading, so construction starts with no chosen next Herhaling.
            this.NewHerhalingID = string.Empty;
        }

        /// <summary>
        /// Vlag die bij alle teken-geoormerkte objecten bijgehouden wordt.
        /// </summary>
        public bool IsGetekend { get; private set; }

        /// <summary>
        /// Gets a value indicating whether is gestart.
        /// </summary>
        public bool IsGestart { get; private set; }

        /// <summary>
        /// Gets a value indicating whether is level einde.
        /// </summary>
        public bool IsLevelEinde { get; private set; }

        /// <summary>
        /// Gets a value indicating whether is uitgespeeld.
        /// </summary>
        public bool IsUitgespeeld { get; private set; }

        /// <summary>
        /// Gets a value indicating whether is disposing.
        /// </summary>
        public bool IsDisposing { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether force volgende level knop exists.
        /// </summary>
        public bool ForceVolgendeLevelKnopExists { get; set; }

        /// <summary>
        /// Gets the parent level.
        /// </summary>
        public LevelBase ParentLevel { get; private set; }

        /// <summary>
        /// Gets the invoer paden.
        /// </summary>
        public InvoerPadManager InvoerPaden { get; private set; }

        /// <summary>
        /// Gets the pauze na level einde.
        /// </summary>
        public enumPauzeEindeLevel PauzeNaLevelEinde { get; private set; }

        /// <summary>
        /// Gets the cur level id.
        /// </summary>
        public string CurLevelID { get; private set; }

        /// <summary>
        /// Gets the level i ds.
        /// </summary>
        public List<string> LevelIDs { get; private set; }

        /// <summary>
        /// Het level is uitgespeeld.
        /// </summary>
        public event EventHandler LevelCompleted;

        /// <summary>
        /// Gevraagd naar het volgende level.
        /// </summary>
        public event EventHandler<KnopEventArgs> VolgendeLevel;

        /// <summary>
        /// De knop is ingedrukt.
        /// </summary>
        public event EventHandler<KnopEventArgs> KnopIngedrukt;

        /// <summary>
        /// De teller is aangepast.
        /// </summary>
        public event EventHandler<TellerUpdatedEventArgs> TellerUpdated;

        /// <summary>
        /// Gets or sets the new herhaling id.
        /// </summary>
        public string NewHerhalingID { get; set; }

        /// <summary>
        /// Gets or sets the teller veld for id.
        /// </summary>
        public string TellerVeldForID { get; set; }

        /// <summary>
        /// The vernietig.
        /// </summary>
        public void Vernietig()
        {
            // The flag is set first so the static Handle* entry points ignore this manager while
            // its lists are being cleared.
            this.IsDisposing = true;
            Wisser.RuimopLijst(this._tellerKlokken);
            Wisser.RuimopLijst(this._tellerUpdatedFuncs);
            Wisser.RuimopLijst(this.Voorwerpen);

            this._tellerManager = null;
            this._randomHerhalingCounter = null;
            this.ParentLevel = null;
        }

        /// <summary>
        /// Maak de voorwerpen aan.
        /// </summary>
        /// <param name="node">
        /// De level of herhaling-node.
        /// </param>
        public void LeesVoorwerpen(XmlElement node)
        {
            this.LeesVoorwerpenFromXml(node, false);
        }

        /// <summary>
        /// The register teller updated func.
        /// </summary>
        /// <param name="func">
        /// The func.
        /// </param>
        public void RegisterTellerUpdatedFunc(Action<string, int> func)
        {
            // A null function is ignored and never stored.
            if (func != null)
            {
                this._tellerUpdatedFuncs.Add(func);
                // A new listener is fed every existing counter at once, with 0 for any counter
                // without a value, so it starts in sync.
                foreach (var tellerID in this._tellerManager.GetLijstTellerIDs())
                {
                    var tellerW = this._tellerManager.GetTellerWaarde(tellerID, 0);
                    func(tellerID, tellerW);
                }
            }
        }

        /// <summary>
        /// The add voorwerp.
        /// </summary>
        /// <param name="def">
        /// The def.
        /// </param>
        /// <returns>
        /// The <see cref="VoorwerpMISANOR"/>.
        /// </returns>
        public VoorwerpMISANOR AddVoorwerp(VoorwerpDef def)
        {
            var voorwerp = new VoorwerpMISANOR(this, def);
            if (def.AanraakGeluidCode != string.Empty)
            {
                GeluidManager.AddGeluid(def.AanraakGeluidCode);
            }

            if (def.LaatLosGeluidCode != string.Empty)
            {
                GeluidManager.AddGeluid(def.LaatLosGeluidCode);
            }

            if (def.KnopActieGeluidCode != string.Empty)
            {
                GeluidManager.AddGeluid(def.KnopActieGeluidCode);
            }

            // Sounds are registered before the object is stored. Codes equal to the empty string
            // are skipped.
            this.Voorwerpen.Add(voorwerp);
            return voorwerp;
        }

        /// <summary>
        /// The teken voorwerpen.
        /// </summary>
        /// <param name="level">
        /// The level.
        /// </param>
        public void TekenVoorwerpen(LevelBase level)
        {
            // Drawing happens only once per manager. Later calls do nothing, even after
            // LeesVoorwerpen has added objects.
            if (!this.IsGetekend)
            {
                this.IsGetekend = true;
                foreach (var voorwerp in this.Voorwerpen)
                {
                    voorwerp.Teken(level, this);
                    if (voorwerp.TellerID != string.Empty)
                    {
                        var init = voorwerp.TellerStartWaarde;
                        // The start value gets a random extra drawn with bounds 0 and
                        // TellerStapRandom + 1. Start 5 and random 3 draws with bounds 0 and 4 and
                        // adds the result to 5.
                        if (voorwerp.TellerStapRandom > 0)
                        {
                            init += RandomFuncs.RandomInt(0, voorwerp.TellerStapRandom + 1);
                        }

                        this.InitTeller(voorwerp.TellerID, voorwerp.TellerDataPad, init, voorwerp.TellerIsGlobal, -1);
                    }

                    // A clock needs both an interval and a counter. Objects that reset on
                    // inactivity get a clock that keeps running after the level ends.
                    if (voorwerp.KlokInterval > 0 && voorwerp.TellerID != string.Empty)
                    {
                        var stopAtLevelEinde = !voorwerp.Def.IsInactiefResetter;
                        this.MaakKlok(voorwerp, stopAtLevelEinde);
                    }
                }

                this.RefreshVoorwerpen(true);
            }
        }

        /// <summary>
        /// The refresh voorwerpen.
        /// </summary>
        /// <param name="force">
        /// The force.
        /// </param>
        public void RefreshVoorwerpen(bool force)
        {
            // The non-short-circuit | makes IsChanged(true) run even when force is true.
            if (this._tellerManager.IsChanged(true) | force)
            {
                // De functie knoppen hebben geen teller waarde ingesteld. Deze wordt apart bijgewerkt.
                var funcWaardes = this._tellerManager.CalcFunctieTellers();
                // Function buttons have no counter value of their own, so the computed values are
                // pushed to the matching buttons first. Only then are the controls refreshed.
                foreach (var knop in this.Voorwerpen)
                {
                    if (funcWaardes.ContainsKey(knop.TellerID))
                    {
                        var w = funcWaardes[knop.TellerID];
                        knop.UpdateTeller(knop.TellerID, w, false);
                    }
                }

                // UpdateTeller heeft teksten op de veldjes ingesteld tijdens de berekeningen.
                // Toon de berekende waarde in het object.
                foreach (var knop in this.Voorwerpen)
                {
                    knop.RefreshXamlControl(this);
                }

                // Pop-up images are refreshed after the objects, so they see the values just set.
                LevelBase.UpdateXamlPopUpImageItems(this.ParentLevel, this);
            }
        }

        /// <summary>
        /// The deactiveer.
        /// </summary>
        public void Deactiveer()
        {
            foreach (var knop in this.Voorwerpen)
            {
                knop.IsHitTestVisible = false;
            }
        }

        /// <summary>
        /// The release knop.
        /// </summary>
        /// <param name="soortID">
        /// The soort id.
        /// </param>
        public void ReleaseKnop(string soortID)
        {
            foreach (var knop in this.Voorwerpen)
            {
                // Matching ignores case. Every object whose counter ID matches is released, not
                // just the first one.
                if (knop.TellerID.ToLower() == soortID.ToLower())
                {
                    knop.ReleaseKnop();
                }
            }
        }

        /// <summary>
        /// The lees voorwerpen from xml.
        /// </summary>
        /// <param name="curElement">
        /// The cur element.
        /// </param>
        /// <param name="kohn">
        /// The kohn.
        /// </param>
        private void LeesVoorwerpenFromXml(XmlElement curElement, bool kohn)
        {
            if (curElement != null)
            {
                // With kohn set, the ancestors are read first, from the root downwards. Their
                // Voorwerp elements are added before those of this node. LeesVoorwerpen passes
                // false and reads only the node itself.
                if (curElement.ParentNode is XmlElement par && kohn)
                {
                    this.LeesVoorwerpenFromXml(par, kohn);
                }

                // "./Voorwerp" matches direct children only. Nested Voorwerp elements deeper down
                // are not read.
                foreach (XmlElement child in curElement.SelectNodes("./Voorwerp"))
                {
                    var def = new VoorwerpDef(child);
                    this.AddVoorwerp(def);
                }
            }
        }

        /// <summary>
        /// Reageer op de event.
        /// </summary>
        protected virtual void OnLevelCompleted()
        {
            if (this.LevelCompleted != null)
            {
                this.LevelCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// De operatie voor de event.
        /// </summary>
        /// <param name="knop">
        /// The knop.
        /// </param>
        protected virtual void OnVolgendeLevel(VoorwerpMISANOR knop)
        {
            // Every object starts its transition action before the VolgendeLevel event is raised.
            foreach (var voorwerp in this.Voorwerpen)
            {
                voorwerp.DoActieStartLevelOvergang();
            }

            if (this.VolgendeLevel != null)
            {
                this.VolgendeLevel(this, new KnopEventArgs(knop));
            }
        }

        /// <summary>
        /// De operatie voor de event.
        /// </summary>
        /// <param name="knop">
        /// The knop.
        /// </param>
        protected virtual void OnKnopIngedrukt(VoorwerpMISANOR knop)
        {
            if (this.KnopIngedrukt != null)
            {
                this.KnopIngedrukt(this, new KnopEventArgs(knop));
            }
        }

        /// <summary>
        /// The doe knop acties.
        /// </summary>
        /// <param name="knop">
        /// The knop.
        /// </param>
        public void DoeKnopActies(VoorwerpMISANOR knop)
        {
            if (knop != null)
            {
                this.DoeKnopActies(knop.KnopActies, knop.Def.TellerID, knop);
            }
        }

        /// <summary>
        /// The doe knop acties.
        /// </summary>
        /// <param name="acties">
        /// The actions.
        /// </param>
        public void DoeKnopActies(ActionString acties)
        {
            this.DoeKnopActies(acties, string.Empty, null);
        }

        /// <summary>
        /// The doe knop acties.
        /// </summary>
        /// <param name="acties">
        /// The actions.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <param name="knop">
        /// The knop.
        /// </param>
        public void DoeKnopActies(ActionString acties, string defaultTellerID, VoorwerpMISANOR knop)
        {
            var actie = enumFlowAction.Geen;
            // Actions are dropped, not queued, until StatusToIsGestart has run. This includes
            // actions from clocks or counter changes before the start.
            if (this.IsGestart)
            {
                actie = this.DoKnopActies(acties, defaultTellerID, knop);

                if (actie == enumFlowAction.VolgendeLevel)
                {
                    this.OnVolgendeLevel(knop);
                }
                else if (actie == enumFlowAction.EindeLevel)
                {
                    // Only reached for EindeLevel. Whether it counts as won is read from the
                    // action items, not from the flow result.
                    var levelCompleted = this.LevelIsCompleted(acties);
                    this.StatusToLevelEinde(levelCompleted);
                }
            }
        }

        /// <summary>
        /// The level is completed.
        /// </summary>
        /// <param name="acties">
        /// The actions.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool LevelIsCompleted(ActionString acties)
        {
            var uitgespeeld = false;
            foreach (var item in acties.Items)
            {
                // Any EindeLevel item whose first parameter is true marks the level as won. A
                // missing or unreadable parameter counts as false.
                if (item.ValueIs(enumAppActie.EindeLevel))
                {
                    uitgespeeld = uitgespeeld || item.GetBoolParValue(0, false);
                }
            }

            return uitgespeeld;
        }

        /// <summary>
        /// The doe knop acties.
        /// </summary>
        /// <param name="acties">
        /// The actions.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <param name="knop">
        /// The knop.
        /// </param>
        /// <returns>
        /// The <see cref="enumFlowAction"/>.
        /// </returns>
        private enumFlowAction DoKnopActies(ActionString acties, string defaultTellerID, VoorwerpMISANOR knop)
        {
            var flowAction = enumFlowAction.Geen;

            if (acties != null)
            {
                var doRelease = false;
                foreach (var actie in acties.Items)
                {
                    if (actie.ValueIs(enumAppActie.EindeLevel))
                    {
                        // The result is the highest enumFlowAction value seen, whatever the item
                        // order. Which of EindeLevel and VolgendeLevel wins depends on their
                        // numeric order in the enum, and Geen must not be above either.
                        flowAction = (enumFlowAction)Math.Max((int)flowAction, (int)enumFlowAction.EindeLevel);
                    }
                    else if (actie.ValueIs(enumAppActie.VolgendeLevel))
                    {
                        flowAction = (enumFlowAction)Math.Max((int)flowAction, (int)enumFlowAction.VolgendeLevel);
                        // The first parameter is the next Herhaling ID and the second is the
                        // random pool, both read by DoSetVolgendeHerhalingID. The third, when
                        // present, is stored as TellerVeldForID.
                        if (actie.Pars.Count() > 0)
                        {
                            this.DoSetVolgendeHerhalingID(actie);
                        }

                        if (actie.Pars.Count() > 2)
                        {
                            this.TellerVeldForID = actie.GetParValue(2, "");
                        }
                    }
                    else if (actie.ValueIs(enumAppActie.HerhalingIDnaarTellerVeld))
                    {
                        doRelease = this.DoHerhalingIDnaarTellerVeld(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.HoogTellerOp))
                    {
                        doRelease = this.DoHoogTellerOp(actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.HoogSysteemWaardeOp))
                    {
                        doRelease = this.DoHoogSysteemWaardeOp(actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.WijzigSysteemWaarde))
                    {
                        doRelease = this.DoWijzigSysteemWaarde(actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.WijzigTeller))
                    {
                        doRelease = this.DoWijzigTeller(actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.WijzigSpelTeller))
                    {
                        doRelease = this.DoWijzigSpelTeller(actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.WijzigTellerVeld))
                    {
                        doRelease = this.DoWijzigTellerVeld(actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.KopieTellerVeld))
                    {
                        doRelease = this.DoKopieTellerVeld(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.KopieTellerGedefinieerdVeld))
                    {
                        doRelease = this.DoKopieTellerGedefinieerdVeld(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.TellerVeldNaarSysteemWaarde))
                    {
                        doRelease = this.DoTellerVeldNaarSysteemWaarde(actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.ToggleWaardeNaarSysteemWaarde))
                    {
                        doRelease = this.DoToggleWaardeNaarSysteemWaarde(knop, actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.RandomWaardeToTeller))
                    {
                        doRelease = this.DoRandomWaardeToTeller(actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.ResetTeller))
                    {
                        doRelease = this.DoResetTeller(actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.LogDataPad))
                    {
                        doRelease = this.DoLogDataPad(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.StopKlok))
                    {
                        doRelease = this.DoStopKlok(actie, defaultTellerID) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.VolgendeHerhalingID))
                    {
                        doRelease = this.DoSetVolgendeHerhalingID(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.ResetVolgendeHerhalingKeuze))
                    {
                        doRelease = this.DoResetVolgendeHerhalingKeuze(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.SetTellerVeldVoorVolgendeHerhalingID))
                    {
                        doRelease = this.DoSetTellerVeldVoorVolgendeHerhalingID(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.TellerVeldNaarVolgendeHerhalingID))
                    {
                        doRelease = this.DoTellerVeldNaarVolgendeHerhalingID(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.Release))
                    {
                        doRelease = true;
                    }
                    else if (actie.ValueIs(enumAppActie.WijzigMoeilijkheidsGraad))
                    {
                        doRelease = this.DoWijzigMoeilijkheidsGraad(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.SluitApp))
                    {
                        // Shutdown returns normally, so the loop goes on and runs the remaining
                        // items after this one.
                        Application.Current.Shutdown();
                    }
                    else if (actie.ValueIs(enumAppActie.SluitAllePopUpImages))
                    {
                        doRelease = this.DoSluitAllePopUpImages(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.SluitPopUpImages))
                    {
                        doRelease = this.DoSluitPopUpImage(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.StartApp))
                    {
                        doRelease = this.DoStartApp(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.StartAppAndCloseSelf))
                    {
                        doRelease = this.DoDoStartAppAndCloseSelf(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.StartGeluid))
                    {
                        doRelease = this.DoStartGeluid(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.StopGeluid))
                    {
                        doRelease = this.DoStopGeluid(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.StartVoorwerpAnimatie))
                    {
                        doRelease = this.DoStartVoorwerpAnimatie(knop, actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.StartVoorwerpBellen))
                    {
                        doRelease = this.DoStartVoorwerpBellen(knop, actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.ToggleGeluid))
                    {
                        doRelease = this.DoToggleGeluid(actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.StartVoorwerpPopUpImages))
                    {
                        doRelease = this.DoStartPopUpImages(knop, actie) || doRelease;
                    }
                    else if (actie.ValueIs(enumAppActie.ToggleVoorwerpPopUpImage))
                    {
                        doRelease = this.DoToggleVoorwerpPopUpImage(knop, actie) || doRelease;
                    }
                }

                // Releasing happens once, after all items, and only when a button started the
                // actions. The item results are ORed, so a single item that asks for release is
                // enough.
                if (doRelease && knop != null)
                {
                    knop.ReleaseKnop();
                    knop.ReleaseInvoerPad();
                }
            }

            return flowAction;
        }

        /// <summary>
        /// The do toggle geluid.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoToggleGeluid(ActionStringItem actie)
        {
            if (actie.Pars.Count() == 0)
            {
                // Without a parameter the sound flips: 0 when sound is on now, 1 when it is off.
                // Otherwise the first parameter as a bool sets it.
                this.GeluidVlag = GeluidManager.GeluidIsAan ? 0 : 1;
            }
            else
            {
                this.GeluidVlag = actie.Pars[0].BoolWaarde(false) ? 1 : 0;
            }

            return true;
        }

        /// <summary>
        /// The do sluit alle pop up images.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoSluitAllePopUpImages(ActionStringItem actie)
        {
            var doRelease = false;
            if (actie != null)
            {
                // This returns false, so closing all pop-ups never releases the button by itself.
                LevelBase.VernietigAllePopUpImages(this.ParentLevel);
            }

            return doRelease;
        }

        /// <summary>
        /// The do sluit pop up image.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoSluitPopUpImage(ActionStringItem actie)
        {
            var doRelease = false;
            if (actie != null)
            {
                if (actie.Pars.Count > 0)
                {
                    var ids = actie.Pars[0].Waarde;
                    if (!string.IsNullOrEmpty(ids))
                    {
                        // Several images can be closed at once with IDs separated by '|', for
                        // example "a|b".
                        var idLijst = ids.Split('|');
                        LevelBase.SluitPopUpImages(this.ParentLevel, idLijst);
                    }
                }
            }

            return doRelease;
        }

        /// <summary>
        /// The do start app.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoStartApp(ActionStringItem actie)
        {
            var doRelease = false;
            if (actie != null)
            {
                if (actie.Pars.Count > 0)
                {
                    var pad = actie.Pars[0].Waarde;
                    // When pad is rooted, Path.Combine returns pad unchanged, so absolute paths
                    // work as well as paths relative to DataDir.
                    pad = Path.Combine(StartupPars.DataDir, pad);
                    Lib.StartApp(pad);
                    doRelease = true;
                }
            }

            return doRelease;
        }

        /// <summary>
        /// The do do start app and close self.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoDoStartAppAndCloseSelf(ActionStringItem actie)
        {
            var doRelease = false;
            var dataString = "Resources";
            if (actie != null)
            {
                if (actie.Pars.Count > 0)
                {
                    var pad = actie.Pars[0].Waarde;
                    // Only when the second parameter equals "Resources", which is also the
                    // default, is the path resolved against DataDir. Otherwise it is used as
                    // given.
                    var relToDir = actie.GetParValue(1, dataString);
                    if (IsGelijk(relToDir, dataString))
                    {
                        pad = Path.Combine(StartupPars.DataDir, pad);
                    }

                    var start = new ProcessStartInfo
                    {
                        FileName = pad,
                        WindowStyle = ProcessWindowStyle.Maximized,
                        CreateNoWindow = true,
                    };

                    var proc = Process.Start(start);
                    // The application shuts down right after Process.Start, even though the new
                    // process may still be starting.
                    Application.Current.Shutdown();
                    doRelease = true;
                }
            }

            return doRelease;
        }

        /// <summary>
        /// The do start geluid.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoStartGeluid(ActionStringItem actie)
        {
            var doRelease = false;
            if (actie != null)
            {
                if (actie.Pars.Count > 0)
                {
                    var geluidC = actie.Pars[0].Waarde;
                    // A sound that was never registered is added first, so it can be played.
                    if (!GeluidManager.IsToegevoegd(geluidC))
                    {
                        GeluidManager.AddGeluid(geluidC);
                    }

                    GeluidManager.StartGeluid(geluidC);
                    doRelease = true;
                }
            }

            return doRelease;
        }

        /// <summary>
        /// The do stop geluid.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoStopGeluid(ActionStringItem actie)
        {
            var doRelease = false;
            if (actie != null)
            {
                if (actie.Pars.Count > 0)
                {
                    var geluidC = actie.Pars[0].Waarde;
                    GeluidManager.StopGeluid(geluidC);
                    doRelease = true;
                }
            }

            return doRelease;
        }

        /// <summary>
        /// The do stop klok.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoStopKlok(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                // The first parameter names the clock's counter and defaults to the pressing
                // button's counter. Without a button and without a parameter nothing is stopped.
                var tellerID = actie.GetParValue(0, defaultTellerID);
                if (tellerID != string.Empty)
                {
                    this.StopKlok(tellerID);
                }
            }

            return false;
        }

        /// <summary>
        /// The do herhaling i dnaar teller veld.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoHerhalingIDnaarTellerVeld(ActionStringItem actie)
        {
            var tellerID = actie.GetParValue(0, string.Empty);
            if (!string.IsNullOrEmpty(tellerID))
            {
                this.SetTellerVeldTekst(tellerID, this.CurLevelID);
            }

            return false;
        }

        /// <summary>
        /// The do hoog teller op.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoHoogTellerOp(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                // The default step is 1. The counter range defaults to the button's own counter,
                // and this action always releases the button.
                var hoog = actie.GetIntParValue(0, 1);
                var tellerIDbasis = actie.GetParValue(1, defaultTellerID);
                var tellerIDmax = actie.GetParValue(2, string.Empty);
                var ids = this.GetTellerLijst(tellerIDbasis, tellerIDmax);
                foreach (var tellerID in ids)
                {
                    this.IncreaseTeller(tellerID, hoog);
                }
            }

            return true;
        }

        /// <summary>
        /// The do wijzig teller.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoWijzigTeller(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                // Missing values default to 0, so a bare WijzigTeller sets the button's counter to
                // 0.
                var nieuweWaarde = actie.GetIntParValue(0, 0);
                var tellerIDbasis = actie.GetParValue(1, defaultTellerID);
                var tellerIDmax = actie.GetParValue(2, string.Empty);
                if (!string.IsNullOrEmpty(tellerIDbasis))
                {
                    var ids = this.GetTellerLijst(tellerIDbasis, tellerIDmax);
                    foreach (var tellerID in ids)
                    {
                        this.SetTeller(tellerID, nieuweWaarde);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The do wijzig spel teller.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoWijzigSpelTeller(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                var nieuweWaarde = actie.GetIntParValue(0, 0);
                var idGeleider = actie.GetParValue(1, string.Empty);
                var def = this._tellerManager.GetSpelTellerDef(idGeleider);
                // -1 is the default group index passed to CalcTellerID. An unknown game counter
                // definition makes this do nothing.
                var gr = actie.GetIntParValue(2, -1);
                if (def != null)
                {
                    var gr2 = actie.GetParValue(3, string.Empty);
                    var tellerID = def.CalcTellerID(gr2, def.GroepNaam, gr);
                    this.SetTeller(tellerID, nieuweWaarde);
                }
            }

            return false;
        }

        /// <summary>
        /// The do kopie teller veld.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoKopieTellerVeld(ActionStringItem actie)
        {
            if (actie != null)
            {
                var fromID = actie.GetParValue(0, string.Empty);
                var toID = actie.GetParValue(1, string.Empty);
                if (this._tellerManager != null && !string.IsNullOrEmpty(fromID) && !string.IsNullOrEmpty(toID))
                {
                    // A null default tells a missing source field apart from an empty one. Only an
                    // existing field is copied, even if its text is empty.
                    var val = this.GetTellerVeldTekst(fromID, null);
                    if (val != null)
                    {
                        this.SetTellerVeldTekst(toID, val);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The do kopie teller gedefinieerd veld.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoKopieTellerGedefinieerdVeld(ActionStringItem actie)
        {
            if (actie != null)
            {
                var veldIDbasis = actie.GetParValue(0, string.Empty);
                var indexVeldID = actie.GetParValue(1, string.Empty);
                var toID = actie.GetParValue(2, string.Empty);
                if (this._tellerManager != null && !string.IsNullOrEmpty(veldIDbasis) && !string.IsNullOrEmpty(indexVeldID) && !string.IsNullOrEmpty(toID))
                {
                    // The default of -1 makes a missing index counter, or any negative index, skip
                    // the copy. Index counter 3 with base "Naam" copies from "Naam[3]".
                    var index = this.GetTeller(indexVeldID, -1);
                    if (index > -1)
                    {
                        var fromID = veldIDbasis + "[" + index + "]";
                        var val = this.GetTellerVeldTekst(fromID, null);
                        if (val != null)
                        {
                            this.SetTellerVeldTekst(toID, val);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The do wijzig teller veld.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoWijzigTellerVeld(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                var tekst = actie.GetParValue(0, string.Empty);
                var tellerID = actie.GetParValue(1, defaultTellerID);
                if (!string.IsNullOrEmpty(tellerID))
                {
                    this.SetTellerVeldTekst(tellerID, tekst);
                }
            }

            return false;
        }

        /// <summary>
        /// The do wijzig systeem waarde.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoWijzigSysteemWaarde(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                var waarde = actie.GetIntParValue(0, 0);
                var tellerID = actie.GetParValue(1, defaultTellerID);
                if (!string.IsNullOrEmpty(tellerID))
                {
                    this._tellerManager.SetSystemValueFor(tellerID, waarde);
                }
            }

            return false;
        }

        /// <summary>
        /// The do hoog systeem waarde op.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoHoogSysteemWaardeOp(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                var delta = actie.GetIntParValue(0, 0);
                var tellerID = actie.GetParValue(1, defaultTellerID);
                if (!string.IsNullOrEmpty(tellerID))
                {
                    // A missing system value counts as 0, so the first raise by 5 stores 5.
                    var oldVal = this._tellerManager.GetSystemValueFor(tellerID, 0);
                    var newVal = oldVal + delta;
                    this._tellerManager.SetSystemValueFor(tellerID, newVal);
                }
            }

            return false;
        }

        /// <summary>
        /// The do teller veld naar systeem waarde.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoTellerVeldNaarSysteemWaarde(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                var veldID = actie.GetParValue(0, string.Empty);
                var valString = this.GetTellerVeldTekst(veldID, string.Empty);
                // int.MinValue marks text that is not a number, so nothing is written. A field
                // that really holds int.MinValue is ignored as well.
                var waardeInt = XmlHelper.GetIntValue(valString, int.MinValue);
                if (waardeInt != int.MinValue)
                {
                    var tellerID = actie.GetParValue(1, defaultTellerID);
                    if (!string.IsNullOrEmpty(tellerID))
                    {
                        this._tellerManager.SetSystemValueFor(tellerID, waardeInt);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The do toggle waarde naar systeem waarde.
        /// </summary>
        /// <param name="knop">
        /// The knop.
        /// </param>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoToggleWaardeNaarSysteemWaarde(VoorwerpMISANOR knop, ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                var veldIDbasis = actie.GetParValue(0, string.Empty); // veld voor de systeem waarde.
                if (!string.IsNullOrEmpty(veldIDbasis))
                {
                    var teller = this.GetTellerWaarde(defaultTellerID, 0);
                    var mod = knop != null ? knop.Def.TellerModulo : 1;
                    // This picks a 1-based field from the counter. Counter 4 with TellerModulo 3
                    // gives 4 % 3 = 1, so field "Basis[2]" is read. Without a button the modulo is
                    // 1, so it is always "Basis[1]".
                    teller = teller % mod;
                    var veldIDindexed = veldIDbasis + "[" + (teller + 1) + "]"; // veld met tekst.
                    var valString = this.GetTellerVeldTekst(veldIDindexed, string.Empty);
                    var newVal = XmlHelper.GetIntValue(valString, int.MinValue);
                    if (newVal != int.MinValue)
                    {
                        // The number from the indexed field is stored under the unindexed base ID.
                        // Field text that does not parse to an int leaves the system value
                        // unchanged.
                        this._tellerManager.SetSystemValueFor(veldIDbasis, newVal);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The do reset teller.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoResetTeller(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                var tellerIDbasis = actie.GetParValue(0, defaultTellerID);
                var tellerIDmax = actie.GetParValue(1, string.Empty);
                if (!string.IsNullOrEmpty(tellerIDbasis))
                {
                    // ToList materialises the lazy range so items can be removed from it.
                    var ids = this.GetTellerLijst(tellerIDbasis, tellerIDmax).ToList();
                    var idx = ids.Count();
                    // This walks backwards so RemoveAt does not shift items that have not been
                    // checked yet.
                    while (idx > 0)
                    {
                        idx--;
                        var id = ids[idx];
                        // GeluidVlag is left out, so resetting with "*" or a range keeps the sound
                        // setting.
                        if (IsGelijk("GeluidVlag", id))
                        {
                            ids.RemoveAt(idx);
                        }
                    }

                    foreach (var tellerID in ids)
                    {
                        this._tellerManager.ResetTellerToStartValue(tellerID);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The do random waarde to teller.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <param name="defaultTellerID">
        /// The default teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoRandomWaardeToTeller(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                // Each counter in the range gets its own draw, with bounds defaulting to 0 and 10.
                var minWaarde = actie.GetIntParValue(0, 0);
                var maxWaarde = actie.GetIntParValue(1, 10);
                var tellerIDbasis = actie.GetParValue(2, defaultTellerID);
                var tellerIDmax = actie.GetParValue(3, string.Empty);
                if (!string.IsNullOrEmpty(tellerIDbasis))
                {
                    var ids = this.GetTellerLijst(tellerIDbasis, tellerIDmax);
                    foreach (var tellerID in ids)
                    {
                        var newTw = RandomFuncs.RandomInt(minWaarde, maxWaarde);
                        this._tellerManager.SetTellerWaarde(tellerID, newTw, false, 0);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The do log data pad.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoLogDataPad(ActionStringItem actie)
        {
            if (actie != null)
            {
                var dataPath = actie.GetParValue(0, string.Empty);
                // An empty path is skipped, and nothing is logged.
                if (!string.IsNullOrEmpty(dataPath))
                {
                    ScoreIO.IncreaseScore(dataPath);
                }
            }

            return false;
        }

        /// <summary>
        /// The get teller lijst.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="tellerIDmax">
        /// The teller idmax.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        private IEnumerable<string> GetTellerLijst(string tellerID, string tellerIDmax)
        {
            IEnumerable<string> ids = null;
            // "*" selects every counter and ignores tellerIDmax. An empty max selects just the
            // basis ID, even when that counter does not exist.
            if (tellerID == "*")
            {
                // The result is lazy. The counter list is read when the caller enumerates it, not
                // here.
                ids = this._tellerManager.GetTellerLijst().Select(p => p.Key);
            }
            else if (string.IsNullOrEmpty(tellerIDmax))
            {
                ids = new List<string>() { tellerID };
            }
            else
            {
                // Inclusive range by culture-aware, case-sensitive text comparison, not by number.
                // With basis "T1" and max "T3", "T10" and "T2x" also fall in range, but "T4" does
                // not.
                ids = this._tellerManager.GetTellerLijst().Select(p => p.Key).Where(x => string.Compare(tellerID, x, false) <= 0).Where(y => string.Compare(y, tellerIDmax, false) <= 0);
            }

            return ids;
        }

        /// <summary>
        /// The do wijzig moeilijkheids graad.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoWijzigMoeilijkheidsGraad(ActionStringItem actie)
        {
            if (actie.Pars.Count() > 0)
            {
                // int.MaxValue marks a missing or unreadable level, so nothing is changed. The
                // value is stored in the global MinMoeilijkheidsgraad counter.
                var mg = actie.Pars[0].IntWaarde(int.MaxValue);
                if (mg != int.MaxValue)
                {
                    this.NewMoeilijkheidsGraad = mg;
                }
            }

            return false;
        }

        /// <summary>
        /// The do set volgende herhaling id.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoSetVolgendeHerhalingID(ActionStringItem actie)
        {
            var id = actie.GetParValue(0, string.Empty);
            var pool = actie.GetParValue(1, string.Empty);
            // Keywords are the enumIndexPositie names in brackets, built by GetIndexPar, for
            // example "[volgende]". Any other text is used as a literal Herhaling ID.
            if (IsGelijk(id, this.GetIndexPar(enumIndexPositie.vorige)))
            {
                // vorige level.
                var ci = this.LevelIDs.IndexOf(this.CurLevelID);
                id = Lib.GetItemFromIndex(this.LevelIDs, ci - 1, this.CurLevelID);
            }
            else if (IsGelijk(id, this.GetIndexPar(enumIndexPositie.huidige)))
            {
                // huidige level.
                id = this.CurLevelID;
            }
            else if (IsGelijk(id, this.GetIndexPar(enumIndexPositie.volgende)))
            {
                // volgende level.
                var ci = this.LevelIDs.IndexOf(this.CurLevelID);
                id = Lib.GetItemFromIndex(this.LevelIDs, ci + 1, this.CurLevelID);
            }
            else if (IsGelijk(id, this.GetIndexPar(enumIndexPositie.eerste)))
            {
                // eerste
                id = this.LevelIDs.First();
            }
            else if (IsGelijk(id, this.GetIndexPar(enumIndexPositie.laatste)))
            {
                // laatste
                id = this.LevelIDs.Last();
            }

            // With a pool, a non-empty random pick replaces the resolved ID. An empty pick keeps
            // the resolved ID.
            if (pool != string.Empty)
            {
                var randomID = this._randomHerhalingCounter.GetRandomID(this.CurLevelID, id, pool);
                if (!string.IsNullOrEmpty(randomID))
                {
                    id = randomID;
                }
            }

            this.NewHerhalingID = id;
            return false;
        }

        /// <summary>
        /// The get index par.
        /// </summary>
        /// <param name="positie">
        /// The positie.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private string GetIndexPar(enumIndexPositie positie)
        {
            return "[" + positie.ToString() + "]";
        }

        /// <summary>
        /// The do set teller veld voor volgende herhaling id.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoSetTellerVeldVoorVolgendeHerhalingID(ActionStringItem actie)
        {
            var id = actie.GetParValue(0, string.Empty);
            // An empty or missing parameter clears TellerVeldForID.
            this.TellerVeldForID = id;
            return false;
        }

        /// <summary>
        /// The do tellerveld naar volgende herhaling id.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoTellerVeldNaarVolgendeHerhalingID(ActionStringItem actie)
        {
            var id = actie.GetParValue(0, string.Empty);
            if (!string.IsNullOrEmpty(id))
            {
                // This reads from the parent level's SpelTellers, not from _tellerManager. A
                // missing field sets NewHerhalingID to the empty string.
                var tekst = this.ParentLevel.SpelTellers.GetTellerVeldTekst(id, string.Empty);
                this.NewHerhalingID = tekst;
            }

            return false;
        }

        /// <summary>
        /// The do reset volgende herhaling keuze.
        /// </summary>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoResetVolgendeHerhalingKeuze(ActionStringItem actie)
        {
            // Without a random counter, for example after Vernietig, this does nothing.
            if (this._randomHerhalingCounter != null)
            {
                this._randomHerhalingCounter.ResetAantalKeerGekozen();
            }

            return false;
        }

        /// <summary>
        /// The do start voorwerp animatie.
        /// </summary>
        /// <param name="knop">
        /// The knop.
        /// </param>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoStartVoorwerpAnimatie(VoorwerpMISANOR knop, ActionStringItem actie)
        {
            var ani = actie.GetParValue(0, string.Empty);
            if (string.IsNullOrEmpty(ani))
            {
                // Without an animation code only the pressing button animates. With a code, every
                // object whose AniCode matches animates, including the button.
                if (knop != null)
                {
                    knop.StartAnimatie(this);
                }
            }
            else
            {
                foreach (var voorwerp in this.Voorwerpen)
                {
                    if (IsGelijk(voorwerp.Def.AniCode, ani))
                    {
                        voorwerp.StartAnimatie(this);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The do start voorwerp bellen.
        /// </summary>
        /// <param name="knop">
        /// The knop.
        /// </param>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoStartVoorwerpBellen(VoorwerpMISANOR knop, ActionStringItem actie)
        {
            var spelBelCodes = new string[0];
            if (knop != null)
            {
                spelBelCodes = knop.Def.SpelBelCodes;
            }

            var belCode2 = actie.GetParValue(0, string.Empty);
            // A code in the first parameter replaces the button's own bell codes.
            if (belCode2 != string.Empty)
            {
                spelBelCodes = new string[] { belCode2 };
            }

            var allebellen = actie.GetBoolParValue(1, false);
            foreach (var spelbelCode in spelBelCodes)
            {
                // With the second parameter true, every object in the level that carries the code
                // gets its own item from the template. Otherwise only the pressing button does.
                if (allebellen)
                {
                    // This iterates the parent level's current manager, not this.Voorwerpen.
                    foreach (var voorwerp in this.ParentLevel.Voorwerpen.Voorwerpen)
                    {
                        if (voorwerp.Def.SpelBelCodes.Contains(spelbelCode))
                        {
                            var nieuweBel = this.ParentLevel.SpelBellen.GetItemFromTemplate(spelbelCode);
                            voorwerp.StartSpelBellen(nieuweBel);
                        }
                    }
                }
                else
                {
                    if (knop != null)
                    {
                        var nieuweBel = this.ParentLevel.SpelBellen.GetItemFromTemplate(spelbelCode);
                        knop.StartSpelBellen(nieuweBel);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The do toggle voorwerp pop up image.
        /// </summary>
        /// <param name="knop">
        /// The knop.
        /// </param>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoToggleVoorwerpPopUpImage(VoorwerpMISANOR knop, ActionStringItem actie)
        {
            if (knop != null)
            {
                var id = actie.GetParValue(0, string.Empty);
                // Counting and closing use the cleaned ID, while opening passes the full call
                // string.
                var idclean = PopUpImageItem.GetIDfromCallString(id);
                var aantal = knop.GetAantalPopUpImages(idclean);
                // This opens the image when the button shows none and closes it otherwise.
                if (aantal == 0)
                {
                    knop.StartPopUpImage(id);
                }
                else
                {
                    knop.SluitVoorwerpPopUpImage(idclean);
                }
            }

            return true;
        }

        /// <summary>
        /// De pop up images starten bij het object.
        /// </summary>
        /// <param name="knop">
        /// The knop.
        /// </param>
        /// <param name="actie">
        /// The actie.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DoStartPopUpImages(VoorwerpMISANOR knop, ActionStringItem actie)
        {
            if (knop != null)
            {
                var ids = knop.Def.PopUpImageIDs;
                var id2 = actie.GetParValue(0, string.Empty);
                // An ID in the first parameter replaces the button's own pop-up list.
                if (id2 != string.Empty)
                {
                    ids = new string[] { id2 };
                }

                // The default of int.MaxValue means no cap. With a cap of 1, an image already open
                // on the button is not opened again.
                var aantalMax = actie.GetIntParValue(1, int.MaxValue);
                foreach (var id in ids)
                {
                    var id3 = PopUpImageItem.GetIDfromCallString(id);
                    var actAantal = knop.GetAantalPopUpImages(id3);
                    if (actAantal < aantalMax)
                    {
                        var item = this.ParentLevel.PopUpManager.GetItemFromTemplate(id);
                        knop.StartPopUpImage(item);
                        LevelBase.KeepPopUpImageItem(this.ParentLevel, item);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The status to is gestart.
        /// </summary>
        public void StatusToIsGestart()
        {
            // IsGestart must be set before DoeKnopActies below, or the level start actions would
            // be ignored.
            this.IsGestart = true;

            // Start de klokken.
            foreach (var klok in this._tellerKlokken)
            {
                // Clocks are started here, not when they are made in TekenVoorwerpen, so counting
                // begins only at level start.
                klok.Start();
            }

            foreach (var voorwerp in this.Voorwerpen)
            {
                voorwerp.ProcessAnimatieTrigger(this, enumAniTrigger.startLevel, new object[] { }, null);
            }

            // SpeelTijdInMs is global, so StatusToLevelEinde adds each level's duration to one
            // running total.
            this.CreateTellerIfNotExists("SpeelTijdInMs", 0, true, -1);
            // The start time is taken before the start actions, so their duration counts as play
            // time.
            this._startTijd = DateTime.Now;
            var acties = ActionString.Create<enumAppActie>(this._levelStartActies);
            this.DoeKnopActies(acties);

            // De ranglijst kan/mag pas gesorteerd worden na de level startacties.
            // Deze gaan mogelijk nog scores toekennen via de "Release-actie".
            // Zet de scores die "later" toegekend zijn in de ranglijst.
            this.ScoresToRanglijst();
            this.UpdateRanglijst();
        }

        /// <summary>
        /// The status to postpone level einde.
        /// </summary>
        public void StartPostponingLevelEinde()
        {
            this._isPostponingLevelEinde = true;
            // These take a snapshot of the current end state, so an ending that has already
            // happened counts as recorded.
            this._postponeVlagIsLevelEinde = this.IsLevelEinde;
            this._postponeVlagIsUitgespeeld = this.IsUitgespeeld;
        }

        /// <summary>
        /// The finish postponing level einde.
        /// </summary>
        public void FinishPostponingLevelEinde()
        {
            this._isPostponingLevelEinde = false;
            // Replays the recorded ending once postponing stops. If the level had already ended,
            // StatusToLevelEinde changes nothing and returns false.
            if (this._postponeVlagIsLevelEinde)
            {
                this.StatusToLevelEinde(this._postponeVlagIsUitgespeeld);
            }
        }

        /// <summary>
        /// Reageer op het einde van het level (uitgespeeld of opgegeven).
        /// </summary>
        /// <param name="isUitgespeeld">
        /// De uitkomst van het level.
        /// </param>
        public bool StatusToLevelEinde(bool isUitgespeeld)
        {
            var afgehandeld = false;
            // The elapsed time is added to SpeelTijdInMs only when the level really ends, not
            // while postponing and not when the level had already ended.
            var speelduurInMs = (int)(DateTime.Now - this._startTijd).TotalMilliseconds;
            if (!this._isPostponingLevelEinde && !this.IsLevelEinde)
            {
                this.IncreaseTeller("SpeelTijdInMs", speelduurInMs);
            }
            // Postponing only records the outcome and never ends the level here. The uitgespeeld
            // flag is ORed, so one won ending among several postponed calls makes the replayed
            // ending a won one.
            if (this._isPostponingLevelEinde)
            {
                this._postponeVlagIsLevelEinde = true;
                this._postponeVlagIsUitgespeeld = this._postponeVlagIsUitgespeeld || isUitgespeeld;
            }
            else if (!this.IsLevelEinde)
            {
                this.IsLevelEinde = true;
                this.IsUitgespeeld = isUitgespeeld;
                this.StopEindeLevelKlokken();
                this.ScoresToRanglijst();

                foreach (var voorwerp in this.Voorwerpen)
                {
                    voorwerp.DoActieLevelEinde();
                }

                foreach (var voorwerp in this.Voorwerpen)
                {
                    voorwerp.ProcessAnimatieTrigger(this, enumAniTrigger.levelCompleted, new object[] { }, null);
                }

                // Operator precedence makes this (WachtOpKnop or (WachtOpKnopAlsLevelLeeg and a
                // LevelLeeg parent)) and a next-level button existing. Without such a button the
                // level never waits, whatever the pause setting.
                var wacht = (this.PauzeNaLevelEinde == enumPauzeEindeLevel.WachtOpKnop || this.PauzeNaLevelEinde == enumPauzeEindeLevel.WachtOpKnopAlsLevelLeeg && this.ParentLevel is LevelLeeg) && this.VolgendeLevelVoorwerpBestaat();
                // When waiting and won, only the completion sound plays, with no callback; the
                // next-level button triggers the move. When waiting and not won, nothing happens
                // here at all.
                if (wacht && this.IsUitgespeeld)
                {
                    GeluidManager.StartLevelCompletedGeluid(null);
                }
                else if (wacht)
                {
                }
                else if (this.IsUitgespeeld)
                {
                    GeluidManager.StartLevelCompletedGeluid(() => this.OnVolgendeLevel(null));
                }
                else
                {
                    this.OnVolgendeLevel(null);
                }

                // LevelCompleted is raised in all four branches, after any immediate move to the
                // next level.
                this.OnLevelCompleted();

                afgehandeld = true;
            }

            return afgehandeld;
        }

        /// <summary>
        /// The start level overgang.
        /// </summary>
        /// <param name="newHerhalingID">
        /// The new herhaling id.
        /// </param>
        public void StartLevelOvergang(string newHerhalingID)
        {
            this.NewHerhalingID = newHerhalingID;
            this.OnVolgendeLevel(null);
        }

        /// <summary>
        /// The raise volgende level.
        /// </summary>
        public void RaiseVolgendeLevel()
        {
            this.OnVolgendeLevel(null);
        }

        /// <summary>
        /// The volgende level voorwerp bestaat.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool VolgendeLevelVoorwerpBestaat()
        {
            // This is true when forced or when any object is marked as the next-level button.
            var voorwerp = this.ForceVolgendeLevelKnopExists;
            foreach (var knop in this.Voorwerpen)
            {
                voorwerp = voorwerp || knop.Def.IsVolgendeLevelknop;
            }

            return voorwerp;
        }

        /// <summary>
        /// Update de ranglijst-voorwerpen.
        /// </summary>
        public void UpdateRanglijst()
        {
            foreach (var knop in this.Voorwerpen)
            {
                knop.TekenXamlRanglijst(this);
            }
        }

        /// <summary>
        /// The get rank script function.
        /// </summary>
        /// <param name="xamlFileName">
        /// The xaml file name.
        /// </param>
        /// <param name="xamlDir">
        /// The xaml dir.
        /// </param>
        /// <returns>
        /// The <see cref="ScriptFunction"/>.
        /// </returns>
        public ScriptFunction GetRankScriptFunction(string xamlFileName, string xamlDir)
        {
            ScriptFunction scriptFunc = null;
            // The cache key is the file name alone, so a later call with another xamlDir gets the
            // cached function. A null result is not cached, so creation is tried again on every
            // call.
            if (this._rankingFunctions.ContainsKey(xamlFileName))
            {
                scriptFunc = this._rankingFunctions[xamlFileName];
            }
            else
            {
                var pad = Path.Combine(xamlDir, xamlFileName);
                // The script sits next to the XAML with a .cs extension: "Rank.xaml" in dir
                // becomes dir\Rank.cs.
                pad = Path.ChangeExtension(pad, ".cs");
                scriptFunc = ScriptFunction.Create(pad);
                if (scriptFunc != null)
                {
                    this._rankingFunctions.Add(xamlFileName, scriptFunc);
                }
            }

            return scriptFunc;
        }

        /// <summary>
        /// Zet de scores van de invoerpaden in de ranglijst.
        /// </summary>
        private void ScoresToRanglijst()
        {
            // Scores are added between StartAddingScores and FinishAddingScores. Only objects that
            // feed the ranking contribute, each under its input path's counter ID.
            this.RankingScores.StartAddingScores();
            foreach (var knop in this.Voorwerpen)
            {
                if (knop.IsInvoerPadRanglijstInvoer)
                {
                    var score = knop.CurInvoerPadScore;
                    this.RankingScores.AddScore(knop.InvoerPadTellerID, score);
                    knop.ShowScoreOnInvoerPad();
                }
            }

            this.RankingScores.FinishAddingScores();
            this.UpdateRanglijst();
        }

        /// <summary>
        /// Geef een nieuwe naam in de ranglijst.
        /// </summary>
        /// <param name="id">
        /// De id van het record.
        /// </param>
        /// <param name="name">
        /// De naam voor zet voor het nieuwe record.
        /// </param>
        public void WriteRanglijstName(string id, string name)
        {
            // An empty name removes the record instead of naming it.
            if (name != string.Empty)
            {
                this.RankingScores.SetName(id, name);
            }
            else
            {
                this.RankingScores.RemoveScore(id);
            }

            this.UpdateRanglijst();
        }

        /// <summary>
        /// The init teller.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="tellerDataPad">
        /// The teller data pad.
        /// </param>
        /// <param name="startValue">
        /// The start value.
        /// </param>
        /// <param name="isGlobal">
        /// The is global.
        /// </param>
        /// <param name="modulo">
        /// The modulo.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public int InitTeller(string tellerID, string tellerDataPad, int startValue, bool isGlobal, int modulo)
        {
            var teller = this._tellerManager.InitTeller(tellerID, tellerDataPad, startValue, isGlobal, modulo);
            // Every object gets the counter manager's resulting value as a starting value, which
            // may differ from startValue.
            foreach (var voorwerp in this.Voorwerpen)
            {
                voorwerp.UpdateTeller(tellerID, teller, true);
            }

            return teller;
        }

        /// <summary>
        /// The reset activity tellers.
        /// </summary>
        public void ResetActivityTellers()
        {
            foreach (var voorwerp in this.Voorwerpen)
            {
                // Only inactivity resetters are reset, to their start value without a random
                // extra.
                if (voorwerp.Def.IsInactiefResetter)
                {
                    this.ResetTellerValue(voorwerp);
                }
            }
        }

        /// <summary>
        /// The create teller if not exists.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="isGlobal">
        /// The is global.
        /// </param>
        /// <param name="modulo">
        /// The modulo.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CreateTellerIfNotExists(string tellerID, int value, bool isGlobal, int modulo)
        {
            var created = false;
            // Only a new counter returns true.
            if (!this._tellerManager.TellerExists(tellerID))
            {
                this.SetTellerWaarde(tellerID, value, isGlobal, modulo);
                created = true;
            }
            else if (isGlobal || modulo > 1)
            {
                var waarde = this.GetTellerWaarde(tellerID, value);
                this.SetTellerWaarde(tellerID, waarde, true, modulo);
            }

            return created;
        }

        /// <summary>
        /// The add teller velden.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="veldDefs">
        /// The veld defs.
        /// </param>
        public void AddTellerVelden(string tellerID, IEnumerable<ITellerVeld> veldDefs)
        {
            this._tellerManager.AddTellerVelden(tellerID, veldDefs);
        }

        /// <summary>
        /// The teller exists.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool TellerExists(string tellerID)
        {
            // int.MinValue marks a missing counter, so a counter that holds int.MinValue also
            // reports as missing.
            return this.GetTeller(tellerID, int.MinValue) != int.MinValue;
        }

        /// <summary>
        /// The get teller.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public int GetTeller(string tellerID, int defaultValue)
        {
            return this._tellerManager.GetTellerWaarde(tellerID, defaultValue);
        }

        /// <summary>
        /// The get tellerveld tekst.
        /// </summary>
        /// <param name="indexedTellerID">
        /// The indexed id.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetTellerVeldTekst(string indexedTellerID, string defaultValue)
        {
            return this._tellerManager.GetTellerTekstWaarde(indexedTellerID, defaultValue);
        }

        /// <summary>
        /// The get teller lijst.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        public IEnumerable<string> GetTellerLijst()
        {
            return this._tellerManager.GetLijstTellerIDs();
        }

        /// <summary>
        /// The get tellers.
        /// </summary>
        /// <returns>
        /// The <see cref="Dictionary"/>.
        /// </returns>
        public Dictionary<string, int> GetTellers()
        {
            return this._tellerManager.GetTellerLijst();
        }

        /// <summary>
        /// The get teller type.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <returns>
        /// The <see cref="enumTellerType"/>.
        /// </returns>
        public enumTellerType GetTellerType(string tellerID)
        {
            return this._tellerManager.GetTellerType(tellerID);
        }

        /// <summary>
        /// The set teller.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        public void SetTeller(string tellerID, int value)
        {
            this.SetTellerWaarde(tellerID, value, false, -1);
        }

        /// <summary>
        /// The set teller.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="isGlobal">
        /// The is global.
        /// </param>
        public void SetTeller(string tellerID, int value, bool isGlobal)
        {
            this.SetTellerWaarde(tellerID, value, isGlobal, -1);
        }

        /// <summary>
        /// The set tellerveld tekst.
        /// </summary>
        /// <param name="indexedTellerID">
        /// The indexed id.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        public void SetTellerVeldTekst(string indexedTellerID, string value)
        {
            this._tellerManager.SetTellerVeldTekst(indexedTellerID, value);
        }

        /// <summary>
        /// The set system value for.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        public void SetSystemValueFor(string tellerID, int value)
        {
            this._tellerManager.SetSystemValueFor(tellerID, value);
        }

        /// <summary>
        /// The increase teller.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="delta">
        /// The delta.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public int IncreaseTeller(string tellerID, int delta)
        {
            return this.IncreaseTeller(tellerID, delta, 0);
        }

        /// <summary>
        /// The increase teller.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="delta">
        /// The delta.
        /// </param>
        /// <param name="metLevelEindeCheck">
        /// The met level einde check.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public int IncreaseTeller(string tellerID, int delta, bool metLevelEindeCheck)
        {
            // This calls the int overload with deltaRandom 0, so the bool overload never adds a
            // random extra.
            var newTeller = this.IncreaseTeller(tellerID, delta, 0);

            // Level-einde-check.
            var level = this.ParentLevel;
            // A tick or increase with the check ends the level as won, unless
            // SpelTellers.ContinueVlag is set. It uses the parent level's current manager, which
            // need not be this one.
            if (metLevelEindeCheck && level != null && !level.SpelTellers.ContinueVlag)
            {
                var catchManager = level.Voorwerpen;
                if (!catchManager.IsLevelEinde)
                {
                    catchManager.StatusToLevelEinde(true);
                }
            }

            return newTeller;
        }

        /// <summary>
        /// The increase teller.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="delta">
        /// The delta.
        /// </param>
        /// <param name="deltaRandom">
        /// The delta random.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public int IncreaseTeller(string tellerID, int delta, int deltaRandom)
        {
            var newTeller = -1;
            // A missing counter is not created. The result is -1 and deltaRandom is not drawn.
            if (this._tellerManager.TellerExists(tellerID))
            {
                if (deltaRandom > 0)
                {
                    // The extra step is drawn with bounds 0 and deltaRandom + 1. With step 2 and
                    // random 3 the bounds are 0 and 4.
                    delta = delta + RandomFuncs.RandomInt(0, deltaRandom + 1);
                }

                newTeller = this._tellerManager.IncreaseTeller(tellerID, delta);
            }

            return newTeller;
        }

        /// <summary>
        /// The next teller value.
        /// </summary>
        /// <param name="knop">
        /// The knop.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public int NextTellerValue(VoorwerpMISANOR knop)
        {
            // Steps by the button's own step plus its random extra. The result is -1 when the
            // counter does not exist.
            return this.IncreaseTeller(knop.TellerID, knop.TellerStap, knop.TellerStapRandom);
        }

        /// <summary>
        /// The reset teller value.
        /// </summary>
        /// <param name="knop">
        /// The knop.
        /// </param>
        private void ResetTellerValue(VoorwerpMISANOR knop)
        {
            var waardeInit = knop.TellerStartWaarde;
            this.SetTellerWaarde(knop.TellerID, waardeInit, knop.TellerIsGlobal, -1);
        }

        /// <summary>
        /// Gets or sets the new moeilijkheids graad.
        /// </summary>
        public int NewMoeilijkheidsGraad
        {
            get { return this.GetTellerWaarde("MinMoeilijkheidsgraad", 0); }
            set { this.SetTellerWaarde("MinMoeilijkheidsgraad", value, true, -1); }
        }

        /// <summary>
        /// Gets or sets the cur moeilijkheids graad.
        /// </summary>
        public int CurMoeilijkheidsGraad
        {
            get { return this.GetTellerWaarde("CurMoeilijkheidsgraad", 0); }
            set { this.SetTellerWaarde("CurMoeilijkheidsgraad", value, true, -1); }
        }

        /// <summary>
        /// Gets or sets the level nr.
        /// </summary>
        public int LevelNr
        {
            get { return this.GetTellerWaarde("LevelNr", 0); }
            set { this.SetTellerWaarde("LevelNr", value, true, -1); }
        }

        /// <summary>
        /// Gets or sets the geluid vlag.
        /// </summary>
        public int GeluidVlag
        {
            get
            {
                return this.GetTellerWaarde("GeluidVlag", 0);
            }

            set
            {
                // A sound with a callback is stopped before switching, so its callback does not
                // run under the new setting.
                GeluidManager.StopGeluidMetCallBack();
                // Odd values switch sound on and even values switch it off: 3 gives on and 2 gives
                // off. C# keeps the sign of %, so -1 % 2 is -1 and also gives off.
                var geluid = value % 2 == 1;
                GeluidManager.GeluidIsAan = geluid;
                this.SetTellerWaarde("GeluidVlag", value, true, -1);
            }
        }

        /// <summary>
        /// Gets or sets the te doen.
        /// </summary>
        public int TeDoen
        {
            // TeDoen and Gedaan are stored per level (not global), unlike the difficulty, level
            // number and sound counters.
            get { return this.GetTellerWaarde("TeDoen", 0); }
            set { this.SetTellerWaarde("TeDoen", value, false, -1); }
        }

        /// <summary>
        /// Gets or sets the gedaan.
        /// </summary>
        public int Gedaan
        {
            get { return this.GetTellerWaarde("Gedaan", 0); }
            set { this.SetTellerWaarde("Gedaan", value, false, -1); }
        }

        /// <summary>
        /// The get teller waarde.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        private int GetTellerWaarde(string tellerID, int defaultValue)
        {
            return this._tellerManager.GetTellerWaarde(tellerID, defaultValue);
        }

        /// <summary>
        /// Als er wijzigingen zijn, dan worden overal alle objecten op hun achtergrondkleuren e.d. bijgewerkt,
        /// en wordt het event aangeroepen zodat anderen op de wijzigingen kunnen reageren.
        /// </summary>
        /// <param name="tellerID">
        /// De teller met het doel.
        /// </param>
        /// <param name="nieuweWaarde">
        /// De nodige waarde in de teller.
        /// </param>
        /// <param name="isGlobal">
        /// The is global.
        /// </param>
        /// <param name="modulo">
        /// The modulo.
        /// </param>
        private void SetTellerWaarde(string tellerID, int nieuweWaarde, bool isGlobal, int modulo)
        {
            // De SetTeller checkt of hij wat te doen heeft, zo niet dan niks!
            this._tellerManager.SetTellerWaarde(tellerID, nieuweWaarde, isGlobal, modulo);
        }

        /// <summary>
        /// Als er wijzigingen zijn, dan worden overal alle objecten op hun achtergrondkleuren e.d. bijgewerkt,
        /// en wordt het event aangeroepen zodat anderen op de wijzigingen kunnen reageren.
        /// </summary>
        /// <param name="tellerID">
        /// De teller waarvan de oude waarde is veranderd.
        /// </param>
        /// <param name="nieuweWaarde">
        /// De nieuwe waarde.
        /// </param>
        /// <param name="isInitialisatie">
        /// The is initialisatie.
        /// </param>
        /// <param name="refreshVoorwerpen">
        /// De voorwerpen updaten?
        /// </param>
        private void UpdateVoorwerpen(string tellerID, int nieuweWaarde, bool isInitialisatie, bool refreshVoorwerpen)
        {
            // Geef alle teller-Voorwerpen een update.
            foreach (var knop in this.Voorwerpen)
            {
                knop.UpdateTeller(tellerID, nieuweWaarde, isInitialisatie);
            }

            // Roep de geregistreerde functies voor een update aan.
            foreach (var f in this._tellerUpdatedFuncs)
            {
                if (f != null)
                {
                    f(tellerID, nieuweWaarde);
                }
            }

            if (refreshVoorwerpen)
            {
                this.RefreshVoorwerpen(false);
            }
        }

        /// <summary>
        /// Static instatie die op de update van de Teller reageert.
        /// </summary>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="newValue">
        /// The new value.
        /// </param>
        /// <param name="oldValue">
        /// The old value.
        /// </param>
        public static void HandleTellerUpdate(VoorwerpManager target, string tellerID, int newValue, int oldValue)
        {
            // Updates for a missing or disposing manager are dropped silently.
            if (target != null && !target.IsDisposing)
            {
                target.HandleTellerUpdate(tellerID, newValue, oldValue);
            }
        }

        /// <summary>
        /// Static instatie die op de update van de Teller reageert.
        /// </summary>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <param name="tellerVeld">
        /// The teller veld.
        /// </param>
        /// <param name="newValue">
        /// The new value.
        /// </param>
        /// <param name="oldValue">
        /// The old value.
        /// </param>
        public static void HandleTellerVeldUpdate(VoorwerpManager target, string tellerVeld, string newValue, string oldValue)
        {
            if (target != null && !target.IsDisposing)
            {
                target.HandleTellerVeldUpdate(tellerVeld, newValue, oldValue);
            }
        }

        /// <summary>
        /// De functie die reageert op het create-event van de teller.
        /// </summary>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        public static void HandleTellerCreate(VoorwerpManager target, string tellerID, int value)
        {
            if (target != null && !target.IsDisposing)
            {
                target.HandleTellerCreate(tellerID, value);
            }
        }

        /// <summary>
        /// Een specifieke implementatie die op de update van de Teller reageert.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="newValue">
        /// The new value.
        /// </param>
        /// <param name="oldValue">
        /// The old value.
        /// </param>
        private void HandleTellerUpdate(string tellerID, int newValue, int oldValue)
        {
            // Niks te doen?
            if (newValue != oldValue && !string.IsNullOrEmpty(tellerID))
            {
                // Order matters here. Objects get the new value and are refreshed first, then the
                // change actions run, and only then is TellerUpdated raised.
                this.UpdateVoorwerpen(tellerID, newValue, false, true);

                foreach (var voorwerp in this.Voorwerpen)
                {
                    voorwerp.StartTellerChangeActions(tellerID, newValue, oldValue);
                }

                if (this.TellerUpdated != null)
                {
                    this.TellerUpdated(this, new TellerUpdatedEventArgs(tellerID, oldValue, newValue));
                }
            }
        }

        /// <summary>
        /// Een specifieke implementatie die op de update van de TellerVeld reageert.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="newValue">
        /// The new value.
        /// </param>
        /// <param name="oldValue">
        /// The old value.
        /// </param>
        private void HandleTellerVeldUpdate(string tellerID, string newValue, string oldValue)
        {
            // Any field change forces a full refresh, whatever field changed.
            this.RefreshVoorwerpen(true);
        }

        /// <summary>
        /// De functie die reageert op het create-event van de teller.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        private void HandleTellerCreate(string tellerID, int value)
        {
            // Creation passes isInitialisatie as true, so objects treat the value as a starting
            // value, not as a change.
            this.UpdateVoorwerpen(tellerID, value, true, true);
        }

        /// <summary>
        /// The stop einde level klokken.
        /// </summary>
        private void StopEindeLevelKlokken()
        {
            // ToArray takes a copy first, because StopKlok removes clocks from _tellerKlokken.
            // Enumerating the live list while removing would throw.
            var ids = this._tellerKlokken.Where(x => x.StopAtLevelEinde).Select(k => k.TellerID).ToArray();
            foreach (var tellerID in ids)
            {
                this.StopKlok(tellerID);
            }
        }

        /// <summary>
        /// The stop klok.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        public void StopKlok(string tellerID)
        {
            var klok = this.GetTellerKlok(tellerID);
            if (klok != null)
            {
                // Only the first clock with this ID is removed. MaakKlok and MaakSecondenKlok
                // never add a second clock for an ID that already has one.
                this._tellerKlokken.Remove(klok);
                Wisser.RuimOp(klok);
            }
        }

        /// <summary>
        /// The maak klok.
        /// </summary>
        /// <param name="klokVoorwerp">
        /// The klok voorwerp.
        /// </param>
        /// <param name="stopAtLevelEinde">
        /// The stop at level einde.
        /// </param>
        private void MaakKlok(VoorwerpMISANOR klokVoorwerp, bool stopAtLevelEinde)
        {
            if (klokVoorwerp != null)
            {
                var tellerID = klokVoorwerp.TellerID;
                if (klokVoorwerp.KlokInterval > 0 && !string.IsNullOrEmpty(tellerID) && !this.TellerKlokBestaat(tellerID))
                {
                    // The object's own tick function drives the clock, with the interval taken
                    // from the object.
                    var klok = new TellerKlok(klokVoorwerp.TellerID, klokVoorwerp.KlokInterval, stopAtLevelEinde, klokVoorwerp.KlokTick);
                    this._tellerKlokken.Add(klok);
                }
            }
        }

        /// <summary>
        /// The teller klok bestaat.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool TellerKlokBestaat(string tellerID)
        {
            return !string.IsNullOrEmpty(tellerID) && this._tellerKlokken.FirstOrDefault(x => x.TellerID == tellerID) != null;
        }

        /// <summary>
        /// The get teller klok.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <returns>
        /// The <see cref="TellerKlok"/>.
        /// </returns>
        private TellerKlok GetTellerKlok(string tellerID)
        {
            return this._tellerKlokken.FirstOrDefault(x => x.TellerID == tellerID);
        }

        /// <summary>
        /// The maak seconden klok.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        public void MaakSecondenKlok(string tellerID)
        {
            this.MaakSecondenKlok(tellerID, false);
        }

        /// <summary>
        /// The maak seconden klok.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="metLevelEindeCheck">
        /// The met level einde check.
        /// </param>
        public void MaakSecondenKlok(string tellerID, bool metLevelEindeCheck)
        {
            if (!string.IsNullOrEmpty(tellerID) && !this.TellerKlokBestaat(tellerID))
            {
                // The counter is created at 0 if needed, and the clock stops at level end.
                this.CreateTellerIfNotExists(tellerID, 0, false, -1);
                Action<string> tickFunc;
                if (metLevelEindeCheck)
                {
                    tickFunc = this.TellerKlokTickMetEindeLevelCheck;
                }
                else
                {
                    tickFunc = this.TellerKlokTickZonderEindeLevelCheck;
                }

                // Zelfde als VoorwerpMISANOR, behalve stopKlokAtLevelEinde.
                var klok = new TellerKlok(tellerID, 1000, true, tickFunc);
                this._tellerKlokken.Add(klok);
            }
        }

        /// <summary>
        /// The teller klok tick met einde level check.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        private void TellerKlokTickMetEindeLevelCheck(string tellerID)
        {
            this.IncreaseTeller(tellerID, 1, true);
        }

        /// <summary>
        /// The teller klok tick zonder einde level check.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        private void TellerKlokTickZonderEindeLevelCheck(string tellerID)
        {
            this.IncreaseTeller(tellerID, 1, false);
        }

        /// <summary>
        /// The maak seconden klok.
        /// </summary>
        /// <param name="tellerID">
        /// The teller id.
        /// </param>
        /// <param name="sw">
        /// The sw.
        /// </param>
        public void MaakSecondenKlok(string tellerID, Stopwatch sw)
        {
            if (!string.IsNullOrEmpty(tellerID) && !this.TellerKlokBestaat(tellerID))
            {
                this.CreateTellerIfNotExists(tellerID, 0, false, -1);
                // No tick function is passed. Counting is done by the Tick handler below.
                var klok = new TellerKlok(tellerID, 1000, true, null);
                klok.Tick += (object sender, EventArgs e) =>
                {
                    this.IncreaseTeller(tellerID, 1, false);
                    if (sw != null)
                    {
                        // The stopwatch is restarted on every tick, so it measures the time since
                        // the last second was counted.
                        sw.Stop();
                        sw.Reset();
                        sw.Start();
                    }
                };

                this._tellerKlokken.Add(klok);
            }
        }
    }
}
