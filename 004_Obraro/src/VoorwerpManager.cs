/*
 * Manages the objects of one level. It reads their definitions from the repetition XML node (and,
 * at construction, from that node's ancestors), draws them, and turns their action strings into
 * counter changes, sounds, pop-up images, app starts and level-flow events. Counter values live in
 * the shared TellerManager, and the static HandleTeller methods take this manager as a target so
 * that every change can be pushed to each object and listener. The expected order is construction,
 * TekenVoorwerpen, StatusToIsGestart, and then button actions, because DoeKnopActies ignores
 * everything before the start. Level end runs through StatusToLevelEinde, which can be held back
 * while postponing, and Vernietig clears the lists and references.
 */
using static Obraro.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Xml;
using System.IO;
using System.Diagnostics;

namespace Obraro
{
    /////////////////////////////////////////////////////////////////////////
    // Verwerkt alle voorwerpen van 1 level
    /////////////////////////////////////////////////////////////////////////
    public class VoorwerpManager
    {
        #region private members - - - - - - - - - - - - - - - -
        ///////////////////////////////////////////////////////////////////////
        // local vars
        ///////////////////////////////////////////////////////////////////////
        private TellerManager _tellerManager;
        /// <summary>
        /// Comes from the level config. DoSetVolgendeHerhalingID uses it to pick a random next
        /// repetition ID within a group, and DoResetVolgendeHerhalingKeuze resets its choice
        /// counts. Vernietig sets it back to null.
        /// </summary>
        private HerhalingRandomCounter _randomHerhalingCounter = null;
        /// <summary>
        /// Set in StatusToIsGestart. StatusToLevelEinde subtracts it from the current time to add
        /// the play time to the SpeelTijdInMs counter.
        /// </summary>
        private DateTime _startTijd;

        /// <summary>
        /// While _isPostponingLevelEinde is true, StatusToLevelEinde only records a level-end
        /// request in the two flags below. FinishPostponingLevelEinde then replays the request with
        /// the gathered uitgespeeld value.
        /// </summary>
        private bool _isPostponingLevelEinde = false;
        private bool _postponeVlagIsLevelEinde = false;
        private bool _postponeVlagIsUitgespeeld = false;
        /// <summary>
        /// The raw start action string of the repetition node. StatusToIsGestart parses it and runs
        /// it as button actions, after IsGestart is set so that the start gate in DoeKnopActies
        /// lets the actions through.
        /// </summary>
        private string _levelStartActies = string.Empty;
        #endregion

        #region public members - - - - - - - - - - - - - - - -

        ///////////////////////////////////////////////////////////////////////
        // Publieke members
        ///////////////////////////////////////////////////////////////////////

        // Het level waar dit voorwerp mee te maken heeft
        public LevelBase ParentLevel { get; private set; }

        // InvoerPadManager
        public InvoerPadManager InvoerPaden { get; private set; }

        // Public properties
        // Is dit object al getekend?
        public bool IsGetekend { get; private set; }

        // Is het spel wel of niet gestart?
        public bool IsGestart { get; private set; }

        // Is het level al afgelopen of niet (nog)?
        public bool IsLevelEinde { get; private set; }
        /// <summary>
        /// Set together with IsLevelEinde on the first real level end. It is true when the caller
        /// passed true, which includes an EindeLevel action whose first parameter is true.
        /// </summary>
        public bool IsUitgespeeld { get; private set; }

        // Is het level als aan het disposen?
        public bool IsDisposing { get; private set; }

        // Is er een volgend-level knop?
        public bool ForceVolgendeLevelKnopExists { get; set; }

        // Wat moet er gebeuren als het level ten einde is?
        public enumPauzeEindeLevel PauzeNaLevelEinde { get; private set; }
        
        // De ranglijst met scores van dit level
        public Ranglijst RankingScores;

        // De lijst met alle voorwerpen die op het level liggen
        public List<VoorwerpMISANOR> Voorwerpen = new List<VoorwerpMISANOR>();
        /// <summary>
        /// Listeners added through RegisterTellerUpdatedFunc. UpdateVoorwerpen calls each of them
        /// with the counter ID and the new value for every counter update or creation it handles.
        /// </summary>
        private List<Action<string, int>> _tellerUpdatedFuncs = new List<Action<string, int>>();

        // ID van het (herhalings event) level
        public string CurLevelID { get; private set; }

        // HerhalingID
        public string NewHerhalingID { get; set; }
        /// <summary>
        /// Filled from the third parameter of a VolgendeLevel action or by
        /// SetTellerVeldVoorVolgendeHerhalingID. It is public so that code handling the level
        /// change can read it.
        /// </summary>
        public string TellerVeldForID { get; set; }

        // Events
        public event EventHandler LevelCompleted;
        /// <summary>
        /// Raised by OnVolgendeLevel after every object has started its transition action. The
        /// KnopEventArgs carries the pressed button, or null when a level end or code triggered the
        /// change.
        /// </summary>
        public event EventHandler<KnopEventArgs> VolgendeLevel;
        public event EventHandler<KnopEventArgs> KnopIngedrukt;
        #endregion

        #region Ctor - - - - - - - - - - - - - - - - - - - - - - - -

        ///////////////////////////////////////////////////////////////////////
        // Constructor
        ///////////////////////////////////////////////////////////////////////
        public VoorwerpManager(LevelBase parentLevel, XmlElement curHerhalingNode, ILevelConfig levelConfig, TellerManager tellerManager,
            InvoerPadManager invoerPaden)
        {
            // SetCurVoorwerpManager is called before any object is read from XML, and long before
            // TekenVoorwerpen initialises counters. This way the counter store already refers to
            // this manager when the first counters are made.
            ParentLevel = parentLevel;
            InvoerPaden = invoerPaden;

            _tellerManager = tellerManager;
            _randomHerhalingCounter = levelConfig.RandomCounter;
            _levelStartActies = XmlHelper.StartLevelActies(curHerhalingNode);
            _tellerManager.SetCurVoorwerpManager(this);
            PauzeNaLevelEinde = levelConfig.PauzeNaLevelEinde;

            // An empty string is used when the node has no ID attribute. The ID is written by the
            // HerhalingIDnaarTellerVeld action and serves as the current level when a random next
            // repetition is picked.
            CurLevelID = XmlHelper.GetStringAttribute(curHerhalingNode, "ID", string.Empty);

            IsLevelEinde = false;
            IsUitgespeeld = false;
            ForceVolgendeLevelKnopExists = false;

            IsGestart = false;
            string preScoreFile = XmlHelper.GetScoreListFile(curHerhalingNode);
            bool lowestScoresOnTop = XmlHelper.GetVlagKleinsteScoresBoven(curHerhalingNode);

            // The ranking starts from the node's score list file and its lowest-scores-on-top
            // flag. Scores are added later in ScoresToRanglijst.
            RankingScores = new Ranglijst(preScoreFile, lowestScoresOnTop, 10);
            IsGetekend = false;
            // Passing true makes the reader climb to the ancestor elements first. As a result,
            // objects defined on outer repetition nodes come before the node's own objects in
            // Voorwerpen, and TekenVoorwerpen draws them in that order.
            LeesVoorwerpenFromXml(curHerhalingNode, true);

            // Stays empty until a VolgendeLevel, VolgendeHerhalingID or
            // TellerVeldNaarVolgendeHerhalingID action, or StartLevelOvergang, chooses the next
            // repetition.
            NewHerhalingID = string.Empty;
        }

        /// <summary>
        /// VoorwerpManager opruimen - Voorlopig is het level object zelf verantwoordelijk voor het opruimen
        /// bij het loskoppelen en sluiten van het device.
        /// </summary>
        public void Vernietig()
        {
            // Set before the lists are cleared, so the static HandleTeller entry points ignore
            // this manager from here on. After this method, _tellerManager and ParentLevel are
            // null, so no counter or level method of this class may be called any more.
            IsDisposing = true;
            Wisser.RuimopLijst(_tellerKlokken);
            Wisser.RuimopLijst(_tellerUpdatedFuncs);
            Wisser.RuimopLijst(Voorwerpen);
            _tellerManager = null;
            _randomHerhalingCounter = null;
            ParentLevel = null;
        }
        #endregion

        /////////////////////////////////////////////////////////////////////////
        // Zet alle voorwerpdefs en verwerkt spelregels defs uit de gegeven node om
        // in voorwerpen op het scherm.
        /////////////////////////////////////////////////////////////////////////
        public void LeesVoorwerpen(XmlElement node)
        {
            // Passing false adds only the direct Voorwerp children of the node, appended after the
            // existing objects. TekenVoorwerpen draws only once, so it will not draw objects added
            // after the first draw.
            LeesVoorwerpenFromXml(node, false);
        }

        /// <summary>
        /// Voegt een VoorwerpMISANOR object toe op basis van een VoorwerpDef
        /// </summary>
        /// <param name="def"></param>
        /// <returns></returns>
        public VoorwerpMISANOR AddVoorwerp(VoorwerpDef def)
        {
            // Each of the three sound codes that is not the empty string is registered with
            // GeluidManager before the object is listed, so that the sound can be started later by
            // touch, release or button action.
            VoorwerpMISANOR newVoorwerp = new VoorwerpMISANOR(this, def);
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
            Voorwerpen.Add(newVoorwerp);
            return newVoorwerp;
        }

        /// <summary>
        /// Regelt dat alle voorwerpen op het level getekend worden.
        /// </summary>
        /// <param name="level"></param>
        public void TekenVoorwerpen(LevelBase level)
        {
            // The IsGetekend guard makes drawing happen once per manager; any later call does
            // nothing.
            if (!IsGetekend)
            {
                IsGetekend = true;

                // teken de voorwerpen
                foreach (var o in Voorwerpen)
                {
                    o.Teken(level, this);
                    // Objects that have a counter initialise it with their start value. When
                    // TellerStapRandom is positive, RandomFuncs.RandomInt(0, TellerStapRandom + 1)
                    // is added on top. InitTeller is called with modulo -1 and also pushes the
                    // value to every object.
                    if (o.TellerID != string.Empty)
                    {
                        int startWaarde = o.TellerStartWaarde;
                        if (o.TellerStapRandom > 0)
                        {
                            startWaarde += RandomFuncs.RandomInt(0, o.TellerStapRandom + 1);
                        }
                        InitTeller(o.TellerID, o.TellerDataPad, startWaarde, o.TellerIsGlobal, -1);
                    }

                    // A clock is made only for objects that have both a positive interval and a
                    // counter. Inactivity resetters get a clock that keeps running past level end,
                    // and MaakKlok skips a second clock for the same counter ID.
                    if ((o.KlokInterval > 0) && (o.TellerID != string.Empty))
                    {
                        bool stopAtLevelEinde = !o.Def.IsInactiefResetter;
                        MaakKlok(o, stopAtLevelEinde);
                    }
                }
                // Forced so that every control shows the initial counter values, even when the
                // counter store reports no change.
                RefreshVoorwerpen(true);
            }
        }

        /// <summary>
        /// Runs when the counter store reports a change (IsChanged with true) or when force is set.
        /// It first computes the function counters and pushes them into the objects whose TellerID
        /// matches. Then every object redraws its XAML control, and finally the level's pop-up
        /// images are updated. The values must be in place before the text is redrawn.
        /// </summary>
        public void RefreshVoorwerpen(bool force)
        {
            if (this._tellerManager.IsChanged(true) || force)
            {
                var funcTellers = _tellerManager.CalcFunctieTellers();

                // bereken eerst de functie tellers
                foreach (var o in Voorwerpen)
                {
                    if (funcTellers.ContainsKey(o.TellerID))
                    {
                        int newValue = funcTellers[o.TellerID];
                        o.UpdateTeller(o.TellerID, newValue, false);
                    }
                }

                // dan kunnen de voorwerpen de tekstvelden updaten
                foreach (var o in Voorwerpen)
                {
                    o.RefreshXamlControl(this);
                }

                // nu ook nog alle popUpImages updaten
                LevelBase.UpdateXamlPopUpImageItems(ParentLevel, this);
            }
        }

        /// <summary>
        /// Turns off hit testing on every object so they no longer receive mouse or touch input.
        /// Nothing in this class turns it back on.
        /// </summary>
        public void Deactiveer()
        {
            // maak alle knoppen vals zodat ze geen events meer doorgeven
            foreach (var o in Voorwerpen)
            {
                o.IsHitTestVisible = false;
            }
        }

        /// <summary>
        /// Bij het loskomen van een image onderzoeken we of een serie van knoppen ook actie van de release moet uitvoeren
        /// omdat bijvoorbeeld bepaalde voorwaarden gelden. We zoeken naar voorwerpen met een invoerpad en een soortID
        /// </summary>
        /// <param name="soortID"></param>
        public void ReleaseKnop(string soortID)
        {
            // Objects are matched on TellerID without regard to case, using ToLower on both sides.
            // For example, soortID "Appel" releases every object whose TellerID is "appel" or
            // "APPEL".
            foreach (var o in Voorwerpen)
            {
                if (o.TellerID.ToLower() == soortID.ToLower())
                {
                    o.ReleaseKnop();
                }
            }
        }

        /// <summary>
        /// De child voorwerpen eerst.
        /// 
        /// </summary>
        /// <param name="curElement"></param>
        /// <param name="kohn"></param>
        private void LeesVoorwerpenFromXml(XmlElement curElement, bool kohn)
        {
            // A null element adds nothing. With kohn true, the method recurses up through
            // ParentNode for as long as the parent is an XmlElement; the document node is not one,
            // so the climb stops at the root element. The outermost objects are therefore added
            // first. For example, Level > A > B adds Level's Voorwerp children, then A's, then
            // B's. SelectNodes("./Voorwerp") takes direct children only.
            if (curElement != null)
            {
                // bij het einde eerst de parent herhaling.
                if ((curElement.ParentNode as XmlElement) is XmlElement parent && kohn == true)
                {
                    LeesVoorwerpenFromXml(parent, kohn);
                }

                // als kind/zelf dan later de voorwerpen.
                foreach (XmlElement herhalingItem in curElement.SelectNodes("./Voorwerp"))
                {
                    VoorwerpDef def = new VoorwerpDef(herhalingItem);
                    AddVoorwerp(def);
                }
            }
        }

        /// <summary>
        /// Registreert een functie die bij elke teller wijziging aangeroepen wordt. De functie krijgt meteen
        /// alle huidige tellerwaarden door.
        /// </summary>
        /// <param name="func"></param>
        public void RegisterTellerUpdatedFunc(Action<string, int> func)
        {
            // A null function is ignored. A new listener is called at once with every current
            // counter ID and its value (default 0), so it starts in sync before any later change
            // reaches it through UpdateVoorwerpen.
            if (func != null)
            {
                _tellerUpdatedFuncs.Add(func);
                foreach (var tellerID in _tellerManager.GetLijstTellerIDs())
                {
                    int waarde = _tellerManager.GetTellerWaarde(tellerID, 0);
                    func.Invoke(tellerID, waarde);
                }
            }
        }

        #region protected methodes
        /// <summary>
        /// Raised at the end of the first real level end in StatusToLevelEinde, after any
        /// next-level event that was raised synchronously there.
        /// </summary>
        protected virtual void OnLevelCompleted()
        {
            if (LevelCompleted != null)
            {
                LevelCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each object's DoActieStartLevelOvergang runs before the subscribers hear VolgendeLevel,
        /// so transition actions are under way before the level switch is handled.
        /// </summary>
        protected virtual void OnVolgendeLevel(VoorwerpMISANOR knop)
        {
            // eerst event releasen dat een overgang geanimeerd kan worden
            foreach (var v in Voorwerpen)
            {
                v.DoActieStartLevelOvergang();
            }
            if (VolgendeLevel != null)
            {
                VolgendeLevel(this, new KnopEventArgs(knop));
            }
        }

        protected virtual void OnKnopIngedrukt(VoorwerpMISANOR knop)
        {
            if (KnopIngedrukt != null)
            {
                KnopIngedrukt(this, new KnopEventArgs(knop));
            }
        }
        #endregion

        /// <summary>
        /// Uses the button's own action string, with its definition's TellerID as the default
        /// counter for actions that name no counter. A null button does nothing.
        /// </summary>
        public void DoeKnopActies(VoorwerpMISANOR knop)
        {
            if (knop != null)
            {
                DoeKnopActies(knop.KnopActies, knop.Def.TellerID, knop);
            }
        }

        /// <summary>
        /// Runs actions without a default counter or button. Actions that fall back to the default
        /// counter then get an empty ID, and most of them do nothing. StatusToIsGestart uses this
        /// overload for the level start actions.
        /// </summary>
        public void DoeKnopActies(ActionString acties)
        {
            DoeKnopActies(acties, string.Empty, null);
        }

        /// <summary>
        /// Voer een lijst met knopacties uit met default teller. De knop waar het gebeurd is er ook om
        /// eventueel invloed op te hebben.
        /// </summary>
        /// <param name="acties"></param>
        /// <param name="defaultTellerID"></param>
        /// <param name="knop"></param>
        public void DoeKnopActies(ActionString acties, string defaultTellerID, VoorwerpMISANOR knop)
        {
            // moet het spel gestart zijn
            if (IsGestart == true)
            {
                // Every action is dropped until StatusToIsGestart has set IsGestart. DoKnopActies
                // returns the highest-ranked flow value it met, so at most one of the two branches
                // below runs per call.
                enumFlowAction flowActie = DoKnopActies(acties, defaultTellerID, knop);

                // als VolgendeLevel, dan kunnen we ook gelijk doorgaan naar het volgende level
                if (flowActie == enumFlowAction.VolgendeLevel)
                {
                    OnVolgendeLevel(knop);
                }
                // als EindeLevel, dan kunnen we ook gelijk update standpunt maken van EindeLevel.
                // Je kunt dit ook mooi combineren met een volgend level, als de eerste actie werkt dan beide anders
                // wordt het volgende level gewijzigd maar krijgt je een nog een level einde scherm
                else if (flowActie== enumFlowAction.EindeLevel)
                {
                    // The level counts as played out when any EindeLevel action in the same list
                    // has a true first parameter. For example, "EindeLevel(false)" followed by
                    // "EindeLevel(true)" gives true.
                    bool isUitgespeeld = LevelIsCompleted(acties);
                    StatusToLevelEinde(isUitgespeeld);
                }
            }
        }

        private bool LevelIsCompleted(ActionString acties)
        {
            bool uitgespeeld = false;
            foreach (var a in acties.Items)
            {
                if (a.ValueIs(enumAppActie.EindeLevel))
                {
                    // The OR keeps a true once it has been seen. A missing first parameter counts
                    // as false.
                    uitgespeeld = uitgespeeld || a.GetBoolParValue(0, false);
                }
            }
            return uitgespeeld;
        }


        /// <summary>
        /// Walks the actions in order and sends each one to a single handler through the else-if
        /// chain; unmatched action values are skipped. Flow actions only raise flowActie here, and
        /// the caller acts on it. Every handler returns whether the button should be released
        /// afterwards, and these results are ORed, so one true is enough.
        /// </summary>
        private enumFlowAction DoKnopActies(ActionString acties, string defaultTellerID, VoorwerpMISANOR knop)
        {
            // return waarde, om te bepalen of je eindeLevel of volgendeLevel ook meteen moet doen.
            enumFlowAction flowActie = enumFlowAction.Geen;
            if (acties != null)
            {
                // Hebben we een actie gedaan die de knop kan resetten, bijvoorbeeld bij invoerpad, 
                // dan hoeven we hem niet te reseten. Dan krijg je bijvoorbeeld de gekleurde knopjes
                //Sleep man naar het toilet toe met pad als actie (check mark en RESET!!)
                bool autoResetKnop = false;

                foreach (var actie in acties.Items)
                {
                    #region ' flow acties '
                    if (actie.ValueIs(enumAppActie.EindeLevel))
                    {
                        // Taking the maximum of the enum values means the flow value can only
                        // rise, so the order of flow actions within one string does not change the
                        // result.
                        flowActie = (enumFlowAction)Math.Max((int)flowActie, (int)enumFlowAction.EindeLevel);
                    }
                    else if (actie.ValueIs(enumAppActie.VolgendeLevel))
                    {
                        flowActie = (enumFlowAction)Math.Max((int)flowActie, (int)enumFlowAction.VolgendeLevel);
                        // With parameters, VolgendeLevel also sets the next repetition ID just
                        // like VolgendeHerhalingID does: the ID comes from parameter 0 and the
                        // optional group from parameter 1. A parameter at index 2 names the
                        // counter field stored in TellerVeldForID.
                        if (actie.Pars.Count() > 0)
                        {
                            DoSetVolgendeHerhalingID(actie);
                        }
                        if (actie.Pars.Count() > 2)
                        {
                            this.TellerVeldForID = actie.GetParValue(2, "");
                        }
                    }
                    #endregion

                    #region ' Tellers / Scores / herhalingsID's manipuleren '
                    else if(actie.ValueIs(enumAppActie.HerhalingIDnaarTellerVeld)) {
                        autoResetKnop = DoHerhalingIDnaarTellerVeld(actie) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.HoogTellerOp))
                    {
                        autoResetKnop = DoHoogTellerOp(actie, defaultTellerID) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.WijzigSysteemWaarde))
                    {
                        autoResetKnop = DoWijzigSysteemWaarde(actie, defaultTellerID) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.WijzigTeller))
                    {
                        autoResetKnop = DoWijzigTeller(actie, defaultTellerID) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.WijzigTellerVeld))
                    {
                        autoResetKnop = DoWijzigTellerVeld(actie, defaultTellerID) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.KopieTellerVeld))
                    {
                        autoResetKnop = DoKopieTellerVeld(actie) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.KopieTellerGedefinieerdVeld))
                    {
                        autoResetKnop = DoKopieTellerGedefinieerdVeld(actie) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.TellerVeldNaarSysteemWaarde))
                    {
                        autoResetKnop = DoTellerVeldNaarSysteemWaarde(actie, defaultTellerID) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.RandomWaardeToTeller))
                    {
                        autoResetKnop = DoRandomWaardeToTeller(actie, defaultTellerID) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.ResetTeller))
                    {
                        autoResetKnop = DoResetTeller(actie, defaultTellerID) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.LogDataPad))
                    {
                        autoResetKnop = DoLogDataPad(actie) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.StopKlok))
                    {
                        autoResetKnop = DoStopKlok(actie, defaultTellerID) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.VolgendeHerhalingID))
                    {
                        autoResetKnop = DoSetVolgendeHerhalingID(actie) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.ResetVolgendeHerhalingKeuze))
                    {
                        autoResetKnop = DoResetVolgendeHerhalingKeuze(actie) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.SetTellerVeldVoorVolgendeHerhalingID))
                    {
                        autoResetKnop = DoSetTellerVeldVoorVolgendeHerhalingID(actie) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.TellerVeldNaarVolgendeHerhalingID))
                    {
                        autoResetKnop = DoTellerVeldNaarVolgendeHerhalingID(actie) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.Release))
                    {
                        // Release does nothing except force the automatic release of the button at
                        // the end.
                        autoResetKnop = true;
                    }
                    else if (actie.ValueIs(enumAppActie.WijzigMoeilijkheidsGraad)) {
                        autoResetKnop = DoWijzigMoeilijkheidsGraad(actie) || autoResetKnop;
                    }

                    #endregion

                    #region ' Algemene acties '

                    // SluitApp
                    else if (actie.ValueIs(enumAppActie.SluitApp))
                    {
                        // Asks WPF to shut down the application. Shutdown returns to this loop, so
                        // any actions after it in the same string are still processed.
                        Application.Current.Shutdown();
                    }

                    // SluitPopUpImage
                    else if (actie.ValueIs(enumAppActie.SluitAllePopUpImages))
                    {
                        autoResetKnop = DoSluitAllePopUpImages(actie) || autoResetKnop;
                    }

                    else if (actie.ValueIs(enumAppActie.SluitPopUpImages))
                    {
                        autoResetKnop = DoSluitPopUpImage(actie) || autoResetKnop;
                    }

                    // StartApp
                    else if (actie.ValueIs(enumAppActie.StartApp))
                    {
                        autoResetKnop = DoStartApp(actie) || autoResetKnop;
                    }

                    // StartAppAndCloseSelf
                    else if (actie.ValueIs(enumAppActie.StartAppAndCloseSelf))
                    {
                        autoResetKnop = DoDoStartAppAndCloseSelf(actie) || autoResetKnop;
                    }


                    // StartGeluid
                    else if (actie.ValueIs(enumAppActie.StartGeluid))
                    {
                        autoResetKnop = DoStartGeluid(actie) || autoResetKnop;
                    }
                                        
                    // StopGeluid
                    else if (actie.ValueIs(enumAppActie.StopGeluid))
                    {
                        autoResetKnop = DoStopGeluid(actie) || autoResetKnop;
                    }


                    else if (actie.ValueIs(enumAppActie.StartVoorwerpAnimatie))
                    {
                        autoResetKnop = DoStartVoorwerpAnimatie(knop, actie) || autoResetKnop;
                    }

                    else if (actie.ValueIs(enumAppActie.StartVoorwerpBellen))
                    {
                        autoResetKnop = DoStartVoorwerpBellen(knop, actie) || autoResetKnop;
                    }

                    else if (actie.ValueIs(enumAppActie.ToggleGeluid))
                    {
                        autoResetKnop = DoToggleGeluid(actie) || autoResetKnop;
                    }

                    else if (actie.ValueIs(enumAppActie.StartVoorwerpPopUpImages))
                    {
                        autoResetKnop = DoStartPopUpImages(knop, actie) || autoResetKnop;
                    }
                    else if (actie.ValueIs(enumAppActie.ToggleVoorwerpPopUpImage))
                    {
                        autoResetKnop = DoToggleVoorwerpPopUpImage(knop, actie) || autoResetKnop;
                    }
                    #endregion
                }
                // Only done when a button took part. ReleaseKnop and ReleaseInvoerPad undo the
                // button's pressed state and its input path. For example, "HoogTellerOp(1)" raises
                // the counter and then releases the button, because DoHoogTellerOp returns true.
                if (autoResetKnop && knop != null)
                {
                    knop.ReleaseKnop();
                    knop.ReleaseInvoerPad();
                }
            }
            return flowActie;
        }

        /// <summary>
        /// Without parameters the sound state is flipped from GeluidManager.GeluidIsAan. With a
        /// parameter, true gives 1 and false gives 0. The GeluidVlag setter applies the value, and
        /// the button is always released.
        /// </summary>
        private bool DoToggleGeluid(ActionStringItem actie)
        {
            // in v2.0 geen parameters meegeven == toggle
            if (actie.Pars.Count() == 0)
            {
                GeluidVlag = GeluidManager.GeluidIsAan ? 0 : 1;
            }
            else
            {
                GeluidVlag = (actie.Pars[0].BoolWaarde(false)) ? 1 : 0;
            }
            return true;
        }

        /// <summary>
        /// Closes every pop-up image of the parent level. It returns false, so the button is not
        /// released by this action.
        /// </summary>
        private bool DoSluitAllePopUpImages(ActionStringItem actie)
        {
            bool doResetKnop = false;
            if (actie != null)
            {
                LevelBase.VernietigAllePopUpImages(ParentLevel);
            }
            return doResetKnop;
        }

        /// <summary>
        /// Parameter 0 holds image names separated by '|'. For example, "a|b" closes the pop-ups
        /// named a and b. A missing or empty parameter closes nothing.
        /// </summary>
        private bool DoSluitPopUpImage(ActionStringItem actie)
        {
            bool doResetKnop = false;
            if (actie != null)
            {
                if (actie.Pars.Count > 0)
                {
                    string imageFiles = actie.Pars[0].Waarde;
                    if (!string.IsNullOrEmpty(imageFiles))
                    {
                        string[] images = imageFiles.Split('|');
                        LevelBase.SluitPopUpImages(this.ParentLevel, images);
                    }
                }
            }
            return doResetKnop;
        }

        /// <summary>
        /// The program path is joined to StartupPars.DataDir. Path.Combine returns the second part
        /// unchanged when it is rooted, so an absolute path is used as given. The button is
        /// released only when a path parameter was present.
        /// </summary>
        private bool DoStartApp(ActionStringItem actie)
        {
            bool doResetKnop = false;
            if (actie != null)
            {
                if (actie.Pars.Count > 0)
                {
                    string exec = actie.Pars[0].Waarde;
                    exec = Path.Combine(StartupPars.DataDir, exec);
                    Lib.StartApp(exec);
                    doResetKnop = true;
                }
            }
            return doResetKnop;
        }

        /// <summary>
        /// Parameter 1 defaults to "Resources". When it equals that value (according to
        /// Lib.IsGelijk), the path is joined to DataDir; any other value leaves the path as given.
        /// The process is then started maximised and the application is asked to shut down.
        /// </summary>
        private bool DoDoStartAppAndCloseSelf(ActionStringItem actie)
        {
            bool doResetKnop = false;
            string defaultParValue = "Resources";
            if (actie != null)
            {
                if (actie.Pars.Count > 0)
                {
                    string exec = actie.Pars[0].Waarde;
                    string parValue = actie.GetParValue(1, defaultParValue);
                    if (Lib.IsGelijk(parValue, defaultParValue))
                    {
                        exec = Path.Combine(StartupPars.DataDir, exec);
                    }
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = exec; // Fully qualified name to the executable
                    psi.WindowStyle = ProcessWindowStyle.Maximized;
                    psi.CreateNoWindow = true;
                    Process proc = Process.Start(psi);
                    Application.Current.Shutdown();
                    doResetKnop = true;
                }
            }
            return doResetKnop;
        }

        /// <summary>
        /// The sound code is registered on demand when GeluidManager does not know it yet, so the
        /// action also works for codes that no object registered during AddVoorwerp.
        /// </summary>
        private bool DoStartGeluid(ActionStringItem actie)
        {
            // startGeluid(soundcode)
            // Start een gevlagt geluid 
            bool doResetKnop = false;
            if (actie != null)
            {
                if (actie.Pars.Count > 0)
                {
                    string geluidCode = actie.Pars[0].Waarde;
                    if (!GeluidManager.IsToegevoegd(geluidCode))
                    {
                        GeluidManager.AddGeluid(geluidCode);
                    }
                    GeluidManager.StartGeluid(geluidCode);
                    doResetKnop = true;
                }
            }
            return doResetKnop;
        }

        /// <summary>
        /// Stops the sound named by parameter 0. It releases the button only when that parameter
        /// exists.
        /// </summary>
        private bool DoStopGeluid(ActionStringItem actie)
        {
            // stopGeluid(soundcode)
            // Stopt een gevlagt geluid 
            bool doResetKnop = false;
            if (actie != null)
            {
                if (actie.Pars.Count > 0)
                {
                    string geluidCode = actie.Pars[0].Waarde;
                    GeluidManager.StopGeluid(geluidCode);
                    doResetKnop = true;
                }
            }
            return doResetKnop;
        }

        /// <summary>
        /// The counter comes from parameter 0, or else from the button's default counter. An empty
        /// ID stops nothing. It returns false, so the button stays pressed.
        /// </summary>
        private bool DoStopKlok(ActionStringItem actie, string defaultTellerID)
        {
            // StopKlok(TellerID)
            // Stop een klok die een TellerVeld verhoogd.
            if (actie != null)
            {
                string tellerID = actie.GetParValue(0, defaultTellerID);
                if (tellerID != string.Empty)
                {
                    StopKlok(tellerID);
                }
            }
            return false;
        }

        /// <summary>
        /// Writes CurLevelID, the ID attribute of the current repetition, into the counter field
        /// named by parameter 0. A missing name writes nothing.
        /// </summary>
        private bool DoHerhalingIDnaarTellerVeld(ActionStringItem actie)
        {
            string tellerVeld = actie.GetParValue(0, string.Empty);
            if (!string.IsNullOrEmpty(tellerVeld))
            {
                SetTellerVeldTekst(tellerVeld, CurLevelID);
            }
            return false;
        }

        /// <summary>
        /// The step defaults to 1, the counter comes from parameter 1 or the default, and an
        /// optional parameter 2 turns it into a range of counters. IncreaseTeller skips counters
        /// that do not exist. The button is always released.
        /// </summary>
        private bool DoHoogTellerOp(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                int stap = actie.GetIntParValue(0, 1);
                string tellerID = actie.GetParValue(1, defaultTellerID);
                string tellerIDMax = actie.GetParValue(2, string.Empty);

                var tellerLijst = GetTellerLijst(tellerID, tellerIDMax);
                foreach (var id in tellerLijst)
                {
                    IncreaseTeller(id, stap);
                }
            }
            return true;
        }

        private bool DoWijzigTeller(ActionStringItem actie, string defaultTellerID)
        {
            // Standaard actie 'WijzigTeller' met parameters: Waarde(int), TellerID, TellerID-max
            // Voor het opgegeven defaultTellerID, of in actiestring-tellerID  geven we de nieuwe waarde aan de teller(s)
            // Met eventuele TellerID-max als je weet op welke teller ID's het betrekking heeft.
            // Na de waarde verandering zal de HandleTellerUpdate worden getriggerd die evt helper voorwerpen enz. aanpast
            if (actie != null)
            {
                // A missing or unreadable value sets the counters to 0. Each counter in the list
                // is written as a non-global counter with modulo -1.
                int newWaarde = actie.GetIntParValue(0, 0);
                string tellerID = actie.GetParValue(1, defaultTellerID);
                string tellerIDMax = actie.GetParValue(2, string.Empty);
                if (!string.IsNullOrEmpty(tellerID))
                {
                    var tellerLijst = GetTellerLijst(tellerID, tellerIDMax);
                    foreach (var id in tellerLijst)
                    {
                        SetTeller(id, newWaarde);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copieer de tekst uit een teller veld van een teller naar een ander teller veld
        /// De teller die de tekst bevat heeft IsData op true staan
        /// Wijzigen van een van beide veldteksten wordt niet bijgehouden door de Voorwerpen. Gebruik deze dus voor data velden
        /// </summary>
        /// <param name="actie"></param>
        private bool DoKopieTellerVeld(ActionStringItem actie)
        {
            if (actie != null)
            {
                string fromFieldName = actie.GetParValue(0, string.Empty);
                string toFieldName = actie.GetParValue(1, string.Empty);
                // Reading with a null default lets a missing source field be told apart from an
                // empty one. Only a found value is copied, so copying from an unknown field leaves
                // the target unchanged.
                if (_tellerManager != null)
                {
                    if (!string.IsNullOrEmpty(fromFieldName) && !string.IsNullOrEmpty(toFieldName))
                    {
                        string value = GetTellerVeldTekst(fromFieldName, null);
                        if (value != null)
                        {
                            SetTellerVeldTekst(toFieldName, value);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copieer een tekst die gedefinieerd wordt door een TellerVeldName en een huidige iterator waarde van een teller
        /// De teller die de tekst bevat heeft IsData op true staan
        /// Wijzigen van een van beide veldteksten wordt niet bijgehouden door de Voorwerpen. Gebruik deze dus voor data velden
        /// Eg: Veldnaam: "VragenVeld" en iterator "QuizTeller" waarde is 5 in actie KopieTellerGedefinieerdVeld(VragenVeld, QuizTeller, HuidigeVraagVeld)
        /// dit maakt dan de waarde van teller "QuizTeller[5]" in tellerveld "HuidigeVraagVeld"
        /// Of met status op teller "QuizTeller" waarde 5 als TellerIteratorTeksVeldID : HuidigeVraagVeld
        /// </summary>
        /// <param name="actie"></param>
        private bool DoKopieTellerGedefinieerdVeld(ActionStringItem actie)
        {
            if (actie != null)
            {
                string fromFieldNamePrefix = actie.GetParValue(0, string.Empty);
                string iteratorTellerName = actie.GetParValue(1, string.Empty);
                string toFieldName = actie.GetParValue(2, string.Empty);
                if (_tellerManager != null)
                {
                    if (!string.IsNullOrEmpty(fromFieldNamePrefix) && !string.IsNullOrEmpty(iteratorTellerName) && !string.IsNullOrEmpty(toFieldName))
                    {
                        // An unknown iterator counter yields -1 and nothing is copied. A value of
                        // 0 still builds a valid name such as "VragenVeld[0]".
                        int iterator = GetTeller(iteratorTellerName, -1);
                        if (iterator > -1)
                        {
                            string fromFieldName = fromFieldNamePrefix + "[" + iterator.ToString() + "]";
                            string value = GetTellerVeldTekst(fromFieldName, null);
                            if (value != null)
                            {
                                SetTellerVeldTekst(toFieldName, value);
                            }
                        }
                    }
                }
            }
            return false;
        }


        private bool DoWijzigTellerVeld(ActionStringItem actie, string defaultTellerID)
        {
            // Standaard actie 'wijzigTellerVeld' met parameters: waarde, veld-naam(optioneel)
            if (actie != null)
            {
                // An empty value is allowed and clears the field. The field name falls back to the
                // default counter ID when parameter 1 is missing.
                string stringWaarde = actie.GetParValue(0, string.Empty);
                string veldNaam = actie.GetParValue(1, defaultTellerID);
                if (!string.IsNullOrEmpty(veldNaam))
                {
                    SetTellerVeldTekst(veldNaam, stringWaarde);
                }
            }
            return false;
        }

        /// <summary>
        /// DoWijzigSysteemWaarde
        /// Zet een teller intern op een waarde van een teller in het spel. Deze tellers, zoals temperatuur, druk, ed
        /// zijn eigenlijk externe systeem waarden zijn bij assemblage worden toegevoegd
        /// </summary>
        /// <param name="actie"></param>
        /// <param name="defaultTellerID"></param>
        private bool DoWijzigSysteemWaarde(ActionStringItem actie, string defaultTellerID)
        {
            // Standaard actie 'WijzigSysteemWaarde' met parameters: Waarde(int), TellerID
            // Wijzigt een procedure teller waarde, eg Temperatuur
            if (actie != null)
            {
                // Writes the value through SetSystemValueFor, not as a normal counter value. A
                // missing value gives 0, and an empty counter ID skips the write.
                int newWaarde = actie.GetIntParValue(0, 0);
                string tellerID = actie.GetParValue(1, defaultTellerID);

                if (!string.IsNullOrEmpty(tellerID))
                {
                    _tellerManager.SetSystemValueFor(tellerID, newWaarde);
                }
            }
            return false;
        }

        /// <summary>
        /// Zet een SysteemWaarde teller op een teller 
        /// </summary>
        /// <param name="actie"></param>
        /// <param name="defaultTellerID"></param>
        private bool DoTellerVeldNaarSysteemWaarde(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                string inputVeldPath = actie.GetParValue(0, string.Empty);
                // The field text is parsed with int.MinValue as the marker for "not a number", so
                // text such as "abc" leaves the system value alone, while "42" sets it to 42.
                string veldText = GetTellerVeldTekst(inputVeldPath, string.Empty);
                int newWaarde = XmlHelper.GetIntValue(veldText, int.MinValue);
                if (newWaarde != int.MinValue)
                {

                    string systemValueTellerID = actie.GetParValue(1, defaultTellerID);

                    if (!string.IsNullOrEmpty(systemValueTellerID))
                    {
                        _tellerManager.SetSystemValueFor(systemValueTellerID, newWaarde);
                    }
                }
            }
            return false;
        }

        private bool DoResetTeller(ActionStringItem actie, string defaultTellerID)
        {
            if (actie != null)
            {
                string tellerID = actie.GetParValue(0, defaultTellerID);
                string tellerIDmax = actie.GetParValue(1, string.Empty);

                if (!string.IsNullOrEmpty(tellerID))
                {
                    // The list is copied so entries can be removed. "GeluidVlag" is taken out, so
                    // a reset of "*" or of a range resets every counter except the sound setting.
                    // The loop walks backwards so that RemoveAt does not shift entries it has not
                    // visited yet.
                    List<string> tellerLijst = GetTellerLijst(tellerID, tellerIDmax).ToList();
                    int nrTellers = tellerLijst.Count();
                    while (nrTellers > 0)
                    {
                        --nrTellers;
                        if (Lib.IsGelijk("GeluidVlag", tellerLijst[nrTellers]))
                        {
                            tellerLijst.RemoveAt(nrTellers);
                        }
                    }

                    foreach (var id in tellerLijst)
                    {
                        _tellerManager.ResetTellerToStartValue(id);
                    }
                }
            }
            return false;
        }

        private bool DoRandomWaardeToTeller(ActionStringItem actie, string defaultTellerID)
        {
            // Standaard actie 'RandomWaardeToTeller' met parameters: Minimum, Maximum, TellerID, TellerID-max
            // Geeft een (random int) naar het opgegeven defaultTellerID, of in actiestring-tellerID
            // Eventuele TellerID-max als je weet op welke teller ID's het betrekking heeft.
            // Na de waarde verander zal de HandleTellerUpdate worden getriggerd
            if (actie != null)
            {
                // Minimum defaults to 0 and maximum to 10, and both are passed to
                // RandomFuncs.RandomInt. Each counter in the list gets its own draw, so a range of
                // counters receives independent values.
                int minWaarde = actie.GetIntParValue(0, 0);
                int maxWaarde = actie.GetIntParValue(1, 10);
                string tellerID = actie.GetParValue(2, defaultTellerID);
                string tellerIDmax = actie.GetParValue(3, string.Empty);
                if (!string.IsNullOrEmpty(tellerID))
                {
                    var tellerLijst = GetTellerLijst(tellerID, tellerIDmax);
                    foreach (var id in tellerLijst)
                    {
                        int newWaarde = RandomFuncs.RandomInt(minWaarde, maxWaarde);
                        _tellerManager.SetTellerWaarde(id, newWaarde, false, 0);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// LogDataPad(data-path)
        /// 
        /// </summary>
        /// <param name="actie"></param>
        private bool DoLogDataPad(ActionStringItem actie)
        {
            if (actie != null)
            {
                // A non-empty data path is passed to ScoreIO.IncreaseScore; an empty one is
                // ignored.
                string dataPath = actie.GetParValue(0, string.Empty);
                if (!string.IsNullOrEmpty(dataPath))
                {
                    ScoreIO.IncreaseScore(dataPath);
                }
            }
            return false;
        }

        /// <summary>
        /// "*" selects every existing counter. Without a maximum, only tellerID is returned, even
        /// if that counter does not exist. With a maximum, every existing key that sorts between
        /// the two bounds (inclusive) under culture-sensitive string.Compare is selected. For
        /// example, bounds "Vak1" and "Vak3" also include "Vak10", because it sorts before "Vak2".
        /// The LINQ query is evaluated when the caller enumerates it.
        /// </summary>
        private IEnumerable<string> GetTellerLijst(string tellerID, string tellerIDmax)
        {
            IEnumerable<string> retVal = null;
            if (tellerID == "*")
            {
                retVal = _tellerManager.GetTellerLijst().Select(p => p.Key);
            }
            else if (string.IsNullOrEmpty(tellerIDmax))
            {
                retVal = new List<string>() { tellerID };
            }
            else
            {
                retVal = _tellerManager.GetTellerLijst().Select(p => p.Key).Where(x => string.Compare(tellerID, x) <= 0).Where(y => string.Compare(y, tellerIDmax) <= 0);
            }
            return retVal;
        }

        private bool DoWijzigMoeilijkheidsGraad(ActionStringItem actie)
        {
            if (actie.Pars.Count() > 0)
            {
                // int.MaxValue marks a missing or unreadable number, and the setting is then left
                // unchanged. Otherwise NewMoeilijkheidsGraad writes the global counter
                // "MinMoeilijkheidsgraad".
                int graad = actie.Pars[0].IntWaarde(int.MaxValue);
                if (graad != int.MaxValue)
                {
                    NewMoeilijkheidsGraad = graad;
                }
            }
            return false;
        }

        private bool DoSetVolgendeHerhalingID(ActionStringItem actie)
        {
            // Parameter 0 is the requested ID and parameter 1 the optional group. With a group,
            // the random counter may return an ID chosen from the current level, the requested ID
            // and the group. An empty answer keeps the requested ID. Without a group, parameter 0
            // is used as it is, even when it is empty.
            string herhalingID = actie.GetParValue(0, string.Empty);
            string groupID = actie.GetParValue(1, string.Empty);
            if (groupID != string.Empty)
            {
                string randHerhalingID = this._randomHerhalingCounter.GetRandomID(CurLevelID, herhalingID, groupID);
                if (!string.IsNullOrEmpty(randHerhalingID))
                {
                    herhalingID = randHerhalingID;
                }
            }
            NewHerhalingID = herhalingID;
            return false;
        }

        private bool DoSetTellerVeldVoorVolgendeHerhalingID(ActionStringItem actie)
        {
            string tellerVeld = actie.GetParValue(0, string.Empty);
            // Stores the field name as given, even an empty one.
            this.TellerVeldForID = tellerVeld;
            return false;
        }

        private bool DoTellerVeldNaarVolgendeHerhalingID(ActionStringItem actie)
        {
            string tellerVeld = actie.GetParValue(0, string.Empty);
            if (!string.IsNullOrEmpty(tellerVeld))
            {
                // Reads the next repetition ID from the text of the named field through the parent
                // level's SpelTellers; an unknown field gives an empty ID.
                string herhalingID = ParentLevel.SpelTellers.GetTellerVeldTekst(tellerVeld, string.Empty);
                NewHerhalingID = herhalingID;
            }
            return false;
        }

        private bool DoResetVolgendeHerhalingKeuze(ActionStringItem actie)
        {
            // Resets how often each repetition was chosen, so random picks start over. It does
            // nothing without a random counter.
            if (_randomHerhalingCounter != null)
            {
                _randomHerhalingCounter.ResetAantalKeerGekozen();
            }
            return false;
        }

        private bool DoStartVoorwerpAnimatie(VoorwerpMISANOR knop, ActionStringItem actie)
        {
            if (knop != null)
            {
                // A button is needed even when a code is given. Without a code, only the pressed
                // button animates. With a code, every object whose Def.AniCode equals it
                // (according to Lib.IsGelijk) starts its animation.
                string aniCode = actie.GetParValue(0, string.Empty);
                if (string.IsNullOrEmpty(aniCode))
                {
                    knop?.StartAnimatie(this);
                }
                else
                {
                    foreach (var v in this.Voorwerpen)
                    {
                        if (Lib.IsGelijk(v.Def.AniCode, aniCode))
                        {
                            v.StartAnimatie(this);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Start de geluiden (BelCodes) opgegeven in een knop, of in de startactie als extra actie parameter
        /// </summary>
        /// <param name="knop"></param>
        /// <param name="actie"></param>
        /// <returns></returns>
        private bool DoStartVoorwerpBellen(VoorwerpMISANOR knop, ActionStringItem actie)
        {
            if (knop != null)
            {
                // By default the bell codes come from the button's definition. A non-empty
                // parameter 0 replaces them with that single code. Each code is turned into an
                // item from the level's SpelBellen templates and started on the button.
                string[] belCodes = knop.Def.SpelBelCodes;
                string belCode = actie.GetParValue(0, string.Empty);
                if (belCode != string.Empty)
                {
                    belCodes = new string[] { belCode };
                }
                foreach (var belCodeStr in belCodes)
                {
                    SpelBelItem belItem = ParentLevel.SpelBellen.GetItemFromTemplate(belCodeStr);
                    knop.StartSpelBellen(belItem);
                }
            }
            return true;
        }

        private bool DoToggleVoorwerpPopUpImage(VoorwerpMISANOR knop, ActionStringItem actie)
        {
            if (knop != null)
            {
                // The template ID is taken from the call string. If the button has no open pop-up
                // of that template, one is opened from the full call string; otherwise the open
                // ones are closed. Repeated presses therefore alternate between open and closed.
                string img = actie.GetParValue(0, string.Empty);
                string imgTemplate = PopUpImageItem.GetIDfromCallString(img);
                int nrBestaanden = knop.GetAantalPopUpImages(imgTemplate);
                if (nrBestaanden == 0)
                {
                    knop.StartPopUpImage(img);
                }
                else
                {
                    knop.SluitVoorwerpPopUpImage(imgTemplate);
                }
            }
            return true;
        }

        private bool DoStartPopUpImages(VoorwerpMISANOR knop, ActionStringItem actie)
        {
            if (knop != null)
            {
                // The images default to the button's PopUpImageIDs, or to the single image in
                // parameter 0. Parameter 1 caps how many copies of each template may be open at
                // once, defaulting to int.MaxValue. For example, a cap of 2 with 2 already open
                // skips that image. Each new item is also kept by the level.
                string[] popUpImages = knop.Def.PopUpImageIDs;
                string popUpImage = actie.GetParValue(0, string.Empty);
                if (popUpImage != string.Empty)
                {
                    popUpImages = new string[] { popUpImage };
                }
                int nrHerhaling = actie.GetIntParValue(1, int.MaxValue);

                foreach (var img in popUpImages)
                {
                    string imgTemplate = PopUpImageItem.GetIDfromCallString(img);
                    int nrBestaanden = knop.GetAantalPopUpImages(imgTemplate);
                    if (nrBestaanden < nrHerhaling)
                    {
                        var popUpItem = ParentLevel.PopUpManager.GetItemFromTemplate(img);
                        knop.StartPopUpImage(popUpItem);
                        LevelBase.KeepPopUpImageItem(ParentLevel, popUpItem);
                    }
                }
            }
            return true;
        }

        public void StatusToIsGestart()
        {
            // Set first so the start actions below pass the gate in DoeKnopActies. After that, the
            // clocks start, the objects get their startLevel animation trigger, the start time is
            // taken, the start actions run, and finally the ranking is filled and drawn.
            IsGestart = true;
            foreach (var k in _tellerKlokken)
            {
                k.Start();
            }
            foreach (var v in Voorwerpen)
            {
                v.ProcessAnimatieTrigger(this, enumAniTrigger.startLevel, new object[] { }, null);
            }
            // When the counter already exists, CreateTellerIfNotExists rewrites it as global with
            // its current value, so play time built up earlier is kept and not reset to 0.
            this.CreateTellerIfNotExists("SpeelTijdInMs", 0, true, -1);
            _startTijd = DateTime.Now;

            var acties = ActionString.Create<enumAppActie>(_levelStartActies);
            DoeKnopActies(acties);
            ScoresToRanglijst();
            UpdateRanglijst();
        }

        public void StartPostponingLevelEinde()
        {
            // Takes a snapshot of the current end state. Requests made while postponing are added
            // to this snapshot by StatusToLevelEinde.
            _isPostponingLevelEinde = true;
            _postponeVlagIsLevelEinde = IsLevelEinde;
            _postponeVlagIsUitgespeeld = IsUitgespeeld;
        }

        public void FinishPostponingLevelEinde()
        {
            // The held request is replayed only if one was made, or if the level had already ended
            // when postponing began. In the latter case, the replayed call finds IsLevelEinde
            // already set and changes nothing.
            _isPostponingLevelEinde = false;
            if (_postponeVlagIsLevelEinde == true)
            {
                StatusToLevelEinde(_postponeVlagIsUitgespeeld);
            }
        }

        public bool StatusToLevelEinde(bool isUitgespeeld)
        {
            // The value returned is true only when this call performed the transition to level
            // end.
            bool wasAlIsLevelEinde = false;
            // Play time is added to the SpeelTijdInMs counter only when the level really ends, not
            // while postponing and not when the level had already ended. Example: a start at
            // 10:00:00.000 and a call at 10:00:02.500 adds 2500.
            int speelTijdInMs = (int)((DateTime.Now - _startTijd).TotalMilliseconds);
            if (_isPostponingLevelEinde == false && IsLevelEinde == false)
            {
                IncreaseTeller("SpeelTijdInMs", speelTijdInMs);
            }

            // als we postponen, dan wachten totdat de pauzetijd of de geanimeerde actie klaar is
            if (_isPostponingLevelEinde == true)
            {
                _postponeVlagIsLevelEinde = true;
                // ORing keeps a "played out" request made during postponing even when a later
                // request passes false.
                _postponeVlagIsUitgespeeld |= isUitgespeeld;
            }
            else
            {
                // Only the first transition to level end does the work below; later calls return
                // false and change no state.
                if (IsLevelEinde == false)
                {
                    IsLevelEinde = true;
                    IsUitgespeeld = isUitgespeeld;
                    StopEindeLevelKlokken();
                    ScoresToRanglijst();
                    foreach (var v in Voorwerpen)
                    {
                        v.DoActieLevelEinde();
                    }

                    foreach (var v in Voorwerpen)
                    {
                        v.ProcessAnimatieTrigger(this, enumAniTrigger.levelCompleted, new object[] { }, null);
                    }


                    // The game waits for a button press when the config says WachtOpKnop, or says
                    // WachtOpKnopAlsLevelLeeg and the parent is a LevelLeeg, but only if a
                    // next-level button exists or is forced. Pause and played out: only the
                    // completion sound. No pause and played out: the next level is raised from the
                    // sound's callback. No pause and not played out: the next level is raised at
                    // once. Pause and not played out: nothing is raised.
                    bool pauze = false;
                    pauze = PauzeNaLevelEinde == enumPauzeEindeLevel.WachtOpKnop
                        || ((PauzeNaLevelEinde == enumPauzeEindeLevel.WachtOpKnopAlsLevelLeeg) && this.ParentLevel is LevelLeeg);

                    pauze = pauze && VolgendeLevelVoorwerpBestaat();

                    if (pauze && IsUitgespeeld)
                    {
                        GeluidManager.StartLevelCompletedGeluid(null);
                    }
                    else if (!pauze)
                    {
                        if (IsUitgespeeld)
                        {
                            GeluidManager.StartLevelCompletedGeluid(() => OnVolgendeLevel(null));
                        }
                        else
                        {
                            OnVolgendeLevel(null);
                        }
                    }
                    // LevelCompleted is raised after the branches above, even when VolgendeLevel
                    // was already raised synchronously.
                    OnLevelCompleted();
                    wasAlIsLevelEinde = true;
                }
            }
            return wasAlIsLevelEinde;
        }

        public void StartLevelOvergang(string newHerhalingID)
        {
            // The next repetition ID is stored before the event, so handlers of VolgendeLevel can
            // read it from NewHerhalingID.
            NewHerhalingID = newHerhalingID;
            OnVolgendeLevel(null);
        }

        public void RaiseVolgendeLevel() {
            OnVolgendeLevel(null);
        }

        public bool VolgendeLevelVoorwerpBestaat()
        {
            // True when the button is forced to exist or when any object's definition is a
            // next-level button.
            bool bestaat = ForceVolgendeLevelKnopExists;
            foreach (var v in Voorwerpen)
            {
                bestaat = bestaat || v.Def.IsVolgendeLevelknop;
            }
            return bestaat;
        }

        public void UpdateRanglijst()
        {
            foreach (var o in Voorwerpen)
            {
                o.TekenXamlRanglijst(this);
            }
        }

        private Dictionary<string, ScriptFunction> _rankingFunctions = new Dictionary<string, ScriptFunction>();

        public ScriptFunction GetRankScriptFunction(string xamlFileName, string xamlDir)
        {
            ScriptFunction script = null;
            // Compiled scripts are cached per XAML file name. The script path is xamlDir joined
            // with the name, with the extension changed to .cs; for example, "Ranglijst.xaml"
            // becomes "Ranglijst.cs". A null result is not cached, so the next call tries again.
            // The cache key leaves out the directory.
            if (_rankingFunctions.ContainsKey(xamlFileName))
            {
                script = _rankingFunctions[xamlFileName];
            }
            else
            {
                string csCodeFilePath = Path.Combine(xamlDir, xamlFileName);
                csCodeFilePath = Path.ChangeExtension(csCodeFilePath, ".cs");

                script = ScriptFunction.Create(csCodeFilePath);
                if (script != null)
                {
                    this._rankingFunctions.Add(xamlFileName, script);
                }
            }
            return script;
        }

        private void ScoresToRanglijst()
        {
            // Between StartAddingScores and FinishAddingScores, each object that is a ranking
            // input adds its current input-path score under its InvoerPadTellerID and shows it.
            // The ranking is then redrawn. This runs both at start and at level end.
            RankingScores.StartAddingScores();
            foreach (VoorwerpMISANOR v in Voorwerpen)
            {
                // Is dit vokje of een knop een ranking invoer veldje
                if (v.IsInvoerPadRanglijstInvoer)
                {
                    int scoreToAdd = v.CurInvoerPadScore;
                    RankingScores.AddScore(v.InvoerPadTellerID, scoreToAdd);
                    v.ShowScoreOnInvoerPad();
                }
            }
            RankingScores.FinishAddingScores();
            UpdateRanglijst();
        }

        public void WriteRanglijstName(string id, string name)
        {
            // An empty name removes the entry for that ID instead of naming it. The ranking is
            // redrawn in both cases.
            if (name != string.Empty)
            {
                RankingScores.SetName(id, name);
            }
            else
            {
                RankingScores.RemoveScore(id);
            }
            UpdateRanglijst();
        }

        #region public Teller Methodes - - - - - - - - - - - - - - - -

        public int InitTeller(string tellerID, string tellerDataPad, int startValue, bool isGlobal, int modulo)
        {
            // The value the counter store returns is sent to every object as an initialisation
            // update and is returned to the caller.
            int startWaarde = _tellerManager.InitTeller(tellerID, tellerDataPad, startValue, isGlobal, modulo);
            foreach (var v in Voorwerpen)
            {
                v.UpdateTeller(tellerID, startWaarde, true);
            }
            return startWaarde;
        }

        public void ResetActivityTellers()
        {
            foreach (var v in Voorwerpen)
            {
                // Only objects whose definition is an inactivity resetter have their counter set
                // back to the object's start value.
                if (v.Def.IsInactiefResetter)
                {
                    ResetTellerValue(v);
                }
            }
        }

        /// <summary>
        /// Maakt een teller aan als de teller niet bestaat. Dat kan door expres een andere naam te gebruiken of 
        /// de tekst van de teller verkeers te typen in de designer.
        /// </summary>
        /// <param name="tellerID"></param>
        /// <param name="value"></param>
        /// <param name="isGlobal"></param>
        public bool CreateTellerIfNotExists(string tellerID, int value, bool isGlobal, int modulo)
        {
            bool createdTeller = false;
            // A missing counter is created with the given value, and the method returns true only
            // in that case. An existing counter, when global or modulo above 1 is asked for, is
            // rewritten with its current value as global with that modulo. Otherwise it is left
            // untouched.
            if (_tellerManager.TellerExists(tellerID) == false)
            {
                SetTellerWaarde(tellerID, value, isGlobal, modulo);
                createdTeller = true;
            }
            else if (isGlobal || modulo >1)
            {
                int toSetValue = GetTellerWaarde(tellerID, value);
                SetTellerWaarde(tellerID, toSetValue, true, modulo);
            }
            return createdTeller;
        }

        public void AddTellerVelden(string tellerID, IEnumerable<ITellerVeld> veldDefs)
        {
            _tellerManager.AddTellerVelden(tellerID, veldDefs);
        }

        public bool TellerExists(string tellerID)
        {
            // Uses int.MinValue as the missing marker, so a counter that really holds int.MinValue
            // reports as not existing.
            return this.GetTeller(tellerID, int.MinValue) != int.MinValue;
        }

        public int GetTeller(string tellerID, int defaultValue)
        {
            return _tellerManager.GetTellerWaarde(tellerID, defaultValue);
        }

        public string GetTellerVeldTekst(string indexedTellerID, string defaultValue)
        {
            return _tellerManager.GetTellerTekstWaarde(indexedTellerID, defaultValue);
        }

        public IEnumerable<string> GetTellerLijst()
        {
            return _tellerManager.GetLijstTellerIDs();
        }

        public Dictionary<string, int> GetTellers()
        {
            return _tellerManager.GetTellerLijst();
        }

        public enumTellerType GetTellerType(string tellerID)
        {
            return _tellerManager.GetTellerType(tellerID);
        }

        public void SetTeller(string tellerID, int value)
        {
            // Writes a non-global counter with modulo -1. The overload below lets the caller
            // choose global.
            SetTellerWaarde(tellerID, value, false, -1);
        }

        public void SetTeller(string tellerID, int value, bool isGlobal)
        {
            SetTellerWaarde(tellerID, value, isGlobal, -1);
        }

        public void SetTellerVeldTekst(string indexedTellerID, string value)
        {
            _tellerManager.SetTellerVeldTekst(indexedTellerID, value);
        }


        public void SetSystemValueFor(string tellerID, int value)
        {
            _tellerManager.SetSystemValueFor(tellerID, value);
        }

        public int IncreaseTeller(string tellerID, int delta)
        {
            return IncreaseTeller(tellerID, delta, 0);
        }

        public int IncreaseTeller(string tellerID, int delta, bool metLevelEindeCheck)
        {
            // After the increase, when asked, this checks the parent level: if its
            // SpelTellers.ContinueVlag is false and the level's VoorwerpManager has not ended yet,
            // that manager is ended as played out. The seconds clock with end check uses this.
            int result = IncreaseTeller(tellerID, delta, 0);
            var level = this.ParentLevel;
            if (metLevelEindeCheck && level != null && level.SpelTellers.ContinueVlag == false)
            {
                var voorwerpen = level.Voorwerpen;
                if (voorwerpen.IsLevelEinde == false)
                {
                    voorwerpen.StatusToLevelEinde(true);
                }
            }
            return result;
        }

        public int IncreaseTeller(string tellerID, int delta, int deltaRandom)
        {
            int waarde = -1;
            // Only existing counters change. An unknown ID returns -1 and is not created. A
            // positive deltaRandom adds RandomFuncs.RandomInt(0, deltaRandom + 1) to the delta
            // first.
            if (_tellerManager.TellerExists(tellerID))
            {
                if (deltaRandom > 0)
                {
                    delta += RandomFuncs.RandomInt(0, deltaRandom + 1);
                }
                waarde = _tellerManager.IncreaseTeller(tellerID, delta);
            }
            return waarde;
        }

        public int NextTellerValue(VoorwerpMISANOR knop)
        {
            // Advances the button's counter by its step plus its random extra, and returns the new
            // value, or -1 when the counter does not exist.
            int waarde = IncreaseTeller(knop.TellerID, knop.TellerStap, knop.TellerStapRandom);
            return waarde;
        }

        private void ResetTellerValue(VoorwerpMISANOR knop)
        {
            // Writes the start value back using the object's own global flag and modulo -1.
            int startWaarde = knop.TellerStartWaarde;
            this.SetTellerWaarde(knop.TellerID, startWaarde, knop.TellerIsGlobal, -1);
        }

        /// <summary>
        /// These properties map onto fixed counter names and read with a default of 0.
        /// MinMoeilijkheidsgraad, CurMoeilijkheidsgraad, LevelNr and GeluidVlag are written as
        /// global counters; TeDoen and Gedaan are written as non-global ones.
        /// </summary>
        public int NewMoeilijkheidsGraad
        {
            get
            {
                return GetTellerWaarde("MinMoeilijkheidsgraad", 0);
            }
            set
            {
                SetTellerWaarde("MinMoeilijkheidsgraad", value, true, -1);
            }
        }

        public int CurMoeilijkheidsGraad
        {
            get
            {
                return GetTellerWaarde("CurMoeilijkheidsgraad", 0);
            }
            set
            {
                SetTellerWaarde("CurMoeilijkheidsgraad", value, true, -1);
            }
        }

        public int LevelNr
        {
            get
            {
                return GetTellerWaarde("LevelNr", 0);
            }
            set
            {
                SetTellerWaarde("LevelNr", value, true, -1);
            }
        }

        public int GeluidVlag
        {
            get
            {
                return GetTellerWaarde("GeluidVlag", 0);
            }
            set
            {
                // Sounds started with a callback are stopped first, and an odd value turns sound
                // on. For example, 1 and 3 mean on, while 0 and 2 mean off. The value is then
                // stored as the global counter.
                GeluidManager.StopGeluidMetCallBack();
                GeluidManager.GeluidIsAan = value % 2 == 1;
                SetTellerWaarde("GeluidVlag", value, true, -1);
            }
        }

        public int TeDoen
        {
            get
            {
                return GetTellerWaarde("TeDoen", 0);
            }
            set
            {
                SetTellerWaarde("TeDoen", value, false, -1);
            }
        }

        public int Gedaan
        {
            get
            {
                return GetTellerWaarde("Gedaan", 0);
            }
            set
            {
                SetTellerWaarde("Gedaan", value, false, -1);
            }
        }
        private int GetTellerWaarde(string tellerID, int defaultValue)
        {
            int value = _tellerManager.GetTellerWaarde(tellerID, defaultValue);
            return value;
        }

        private void SetTellerWaarde(string tellerID, int nieuweWaarde, bool isGlobal, int modulo)
        {
            _tellerManager.SetTellerWaarde(tellerID, nieuweWaarde, isGlobal, modulo);
        }

        private void UpdateVoorwerpen(string tellerID, int nieuweWaarde, bool isInitialisatie, bool refreshVoorwerpen)
        {
            // Each object gets the new value first, then every registered listener. The optional
            // refresh that follows redraws only when the counter store reports a change.
            foreach (var o in Voorwerpen)
            {
                o.UpdateTeller(tellerID, nieuweWaarde, isInitialisatie);
            }

            foreach (var f in _tellerUpdatedFuncs)
            {
                if (f != null)
                {
                    f.Invoke(tellerID, nieuweWaarde);
                }
            }

            if (refreshVoorwerpen)
            {
                RefreshVoorwerpen(false);
            }
        }

        public static void HandleTellerUpdate(VoorwerpManager target, string tellerID, int newValue, int oldValue)
        {
            // The three static entry points drop calls for a null target or for a manager being
            // disposed, so updates arriving after Vernietig reach no object.
            if (target != null && target.IsDisposing == false)
            {
                target.HandleTellerUpdate(tellerID, newValue, oldValue);
            }
        }

        public static void HandleTellerVeldUpdate(VoorwerpManager target, string tellerVeld, string newValue, string oldValue)
        {
            if (target != null && target.IsDisposing == false)
            {
                target.HandleTellerVeldUpdate(tellerVeld, newValue, oldValue);
            }
        }

        public static void HandleTellerCreate(VoorwerpManager target, string tellerID, int value)
        {
            if (target != null && target.IsDisposing == false)
            {
                target.HandleTellerCreate(tellerID, value);
            }
        }

        private void HandleTellerUpdate(string tellerID, int newValue, int oldValue)
        {
            // Unchanged values and empty IDs are ignored. After the objects and listeners are
            // updated, each object gets its change actions with both the new and the old value.
            if (newValue != oldValue && !string.IsNullOrEmpty(tellerID))
            {
                UpdateVoorwerpen(tellerID, newValue, false, true);

                foreach (var v in Voorwerpen)
                {
                    v.StartTellerChangeActions(tellerID, newValue, oldValue);
                }
            }
        }

        private void HandleTellerVeldUpdate(string tellerID, string newValue, string oldValue)
        {
            // A field text change always forces a full refresh, because the field's name is not
            // matched against the objects here.
            RefreshVoorwerpen(true);
        }

        private void HandleTellerCreate(string tellerID, int value)
        {
            // A newly created counter is passed on as an initialisation, not as a change, so no
            // change actions are started.
            UpdateVoorwerpen(tellerID, value, true, true);
        }
        #endregion

        #region TellerKlokken
        /// <summary>
        /// Holds at most one clock per counter ID, because MaakKlok and both MaakSecondenKlok
        /// overloads check TellerKlokBestaat before adding.
        /// </summary>
        private List<TellerKlok> _tellerKlokken = new List<TellerKlok>();

        private void StopEindeLevelKlokken()
        {
            // The matching IDs are copied into an array first, because StopKlok removes entries
            // from _tellerKlokken, which cannot change while it is being enumerated.
            var keysToRemove = _tellerKlokken.Where(x => x.StopAtLevelEinde == true).Select(k=>k.TellerID).ToArray();
            foreach (var k in keysToRemove)
            {
                StopKlok(k);
            }
        }

        public void StopKlok(string tellerID)
        {
            // An unknown ID does nothing. A found clock is removed from the list before it is
            // handed to Wisser.RuimOp.
            TellerKlok k = GetTellerKlok(tellerID);
            if (k != null)
            {
                _tellerKlokken.Remove(k);
                Wisser.RuimOp(k);
            }
        }

        private void MaakKlok(VoorwerpMISANOR klokVoorwerp, bool stopAtLevelEinde)
        {
            if (klokVoorwerp != null)
            {
                string tellerID = klokVoorwerp.TellerID;
                if ((klokVoorwerp.KlokInterval > 0) && !string.IsNullOrEmpty(tellerID) && !TellerKlokBestaat(tellerID))
                {
                    // Uses the object's own interval and KlokTick callback. stopAtLevelEinde
                    // decides whether StopEindeLevelKlokken ends this clock.
                    TellerKlok k = new TellerKlok(klokVoorwerp.TellerID, klokVoorwerp.KlokInterval, stopAtLevelEinde, klokVoorwerp.KlokTick);
                    _tellerKlokken.Add(k);
                }
            }
        }

        private bool TellerKlokBestaat(string tellerID)
        {
            // The ID is matched exactly with ==, so the case matters here, unlike in ReleaseKnop.
            return !String.IsNullOrEmpty(tellerID) && _tellerKlokken.FirstOrDefault(x => x.TellerID == tellerID) != null;
        }

        private TellerKlok GetTellerKlok(string tellerID)
        {
            return _tellerKlokken.FirstOrDefault(x => x.TellerID == tellerID);
        }


        public void MaakSecondenKlok(string tellerID)
        {
            MaakSecondenKlok(tellerID, false);
        }

        public void MaakSecondenKlok(string tellerID, bool metLevelEindeCheck)
        {
            // Ensures a local counter starting at 0 and adds a clock with interval 1000 that stops
            // at level end. Each tick adds 1. With the end check, a tick can end the level through
            // IncreaseTeller.
            if (!String.IsNullOrEmpty(tellerID))
            {
                if (!TellerKlokBestaat(tellerID))
                {
                    CreateTellerIfNotExists(tellerID, 0, false, -1);
                    Action<string> tick;
                    if (metLevelEindeCheck)
                    {
                        tick = TellerKlokTickMetEindeLevelCheck;
                    }
                    else
                    {
                        tick = TellerKlokTickZonderEindeLevelCheck;
                    }
                    TellerKlok k = new TellerKlok(tellerID, 1000, true, tick);
                    _tellerKlokken.Add(k);
                }
            }
        }

        private void TellerKlokTickMetEindeLevelCheck(string tellerID)
        {
            this.IncreaseTeller(tellerID, 1, true);
        }

        private void TellerKlokTickZonderEindeLevelCheck(string tellerID)
        {
            this.IncreaseTeller(tellerID, 1, false);
        }

        public void MaakSecondenKlok(string tellerID, Stopwatch sw)
        {
            // Same clock, but its tick is attached through the Tick event. Each tick adds 1 to the
            // counter and restarts the given stopwatch, so the stopwatch measures the time since
            // the last tick.
            if (!String.IsNullOrEmpty(tellerID))
            {
                if (!TellerKlokBestaat(tellerID))
                {
                    CreateTellerIfNotExists(tellerID, 0, false, -1);
                    TellerKlok k = new TellerKlok(tellerID, 1000, true, null);

                    k.Tick += delegate(object sender, EventArgs e)
                    {
                        this.IncreaseTeller(tellerID, 1, false);
                        if (sw != null)
                        {
                            sw.Stop();
                            sw.Reset();
                            sw.Start();
                        }
                    };

                    _tellerKlokken.Add(k);
                }
            }
        }
        #endregion
    }
}
