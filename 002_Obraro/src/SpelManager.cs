/*
 * Runs one quiz level on a wheel of question stacks and keeps the players, the wheel and the
 * question's media in step. TekenBord creates the reading timer, fills the question stacks and
 * builds one SpelerManager per player definition. StartSpel slides the wheel spokes out, and
 * VraagGekozen then shows a question and starts a movie, a reading timer or the answer phase at
 * once. LeesTijdVoorbij opens answering, and EvalWachtOpAntwoordFase moves to the explanation once
 * every player has answered or gone inactive. CurFase is the shared state that decides how player
 * activation, deactivation and game pause events are handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Obraro
{
    public class SpelManager : IWisbaar
    {
        /// <summary>
        /// Holds the stacks and the current question and media; created from the wheel definition
        /// here, filled later by TekenBord.
        /// </summary>
        private SpelVragen _spelvragen;

        private WielManager _wiel;
        /// <summary>
        /// Stored by StartSluitAnimatie and invoked by SluitAnimatieCompleted once the players have
        /// been removed.
        /// </summary>
        private System.Action _sluitAnimatieCallBack;
        /// <summary>
        /// Reading-time timer created by TekenBord; its tick handler stops it, so each Start yields
        /// one tick.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Set when the item sound starts for the current question and reset when a new question is
        /// chosen; ReplayIsActief depends on it.
        /// </summary>
        private bool _itemGeluidIsGestart = false;
        /// <summary>
        /// Pending delayed start of the item sound, used when the question's sound is not in sync
        /// with the answer phase.
        /// </summary>
        private WachtTicker _wachtGeluid;

        public Level Parent { get; private set; }
        /// <summary>
        /// Code of the item sound that is playing; empty when none is playing.
        /// </summary>
        public string CurItemGeluidCode { get; private set; }

        private List<SpelerManager> _spelers = new List<SpelerManager>();
        public enumSpelFase CurFase = enumSpelFase.StartLevel;

        /// <summary>
        /// Players whose last choice was accepted as an answer, in the order they last answered;
        /// StartWielPositionering takes the first correct one.
        /// </summary>
        private List<SpelerManager> _antwoordLijst = new List<SpelerManager>();

        public SpelManager(Level parent)
        {
            Parent = parent;
            CurFase = enumSpelFase.StartLevel;
            CurItemGeluidCode = string.Empty;
            _itemGeluidIsGestart = false;
            _wiel = Parent.Wiel;
            _spelvragen = new SpelVragen(_wiel.Definition);
        }

        /// <summary>
        /// Stops and unhooks the timer so a pending tick cannot run against the cleared references,
        /// then hands the stacks, players and wait sound to Wisser.
        /// </summary>
        public void Vernietig()
        {
            CurFase = enumSpelFase.StartLevel;
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Tick -= _timer_Tick;
            }
            _timer = null;
            Parent = null;
            _wiel = null;
            Wisser.RuimOp(_spelvragen);
            Wisser.RuimopLijst(_spelers);
            Wisser.RuimOp(_wachtGeluid);
        }

        public void StartSpel()
        {
            CurFase = enumSpelFase.StartLevel;
            BeginAnimatie();
        }

        public Vraag CurrentVraag
        {
            get
            {
                return _spelvragen.CurrentVraag;
            }
        }

        public MediaStore CurrentMediaStore
        {
            get
            {
                return _spelvragen.CurrentMediaStore;
            }
        }

        /// <summary>
        /// Does nothing unless the current store has a non-empty sound code. It records the code
        /// and marks the sound as started, and the replay button is disabled while the sound plays.
        /// HandleItemGeluidCompleted re-enables it when playback ends.
        /// </summary>
        public void StartItemGeluid()
        {
            if (CurrentStore != null)
            {
                var code = CurrentStore.ItemGeluidCode;
                if (!string.IsNullOrEmpty(code))
                {
                    CurItemGeluidCode = code;
                    _itemGeluidIsGestart = true;
                    GeluidManager.AddGeluid(code);
                    GeluidManager.StartGeluid(code, HandleItemGeluidCompleted);
                    UpdateReplayKnop();
                }
            }
        }

        /// <summary>
        /// Leaves _itemGeluidIsGestart as it is, so a sound that had started becomes replayable. It
        /// also cancels a delayed start that has not fired yet.
        /// </summary>
        private void StopItemGeluid()
        {
            GeluidManager.StopGeluid(CurItemGeluidCode);
            CurItemGeluidCode = string.Empty;
            UpdateReplayKnop();
            if (_wachtGeluid != null)
            {
                _wachtGeluid.Stop();
                Wisser.RuimOp(_wachtGeluid);
            }
        }

        private void HandleItemGeluidCompleted()
        {
            CurItemGeluidCode = string.Empty;
            UpdateReplayKnop();
        }

        /// <summary>
        /// True only after the sound started for this question and is no longer playing: false
        /// before the start (flag unset), false while playing (code set), true after completion or
        /// a stop.
        /// </summary>
        public bool ReplayIsActief 
        {
            get
            {
                return _itemGeluidIsGestart && string.IsNullOrEmpty(CurItemGeluidCode);
            }
        }

        private void UpdateReplayKnop()
        {
            foreach (var speler in _spelers)
            {
                speler.UpdateReplayKnop(ReplayIsActief);
            }
        }

        /// <summary>
        /// Must run before a question is chosen, because it creates the timer that VraagGekozen
        /// starts; player numbers are the definition index plus one, so index 0 becomes player 1.
        /// </summary>
        public void TekenBord(List<Stapel> stapels, List<MediaStore> mediastores, HerhalingDef herhaling, List<DefSpeler> spelerDefs)
        {
            _timer = new DispatcherTimer();
            _timer.Tick += _timer_Tick;

            _spelvragen.Init(stapels, mediastores);
            _wiel.TekenClips();

            foreach (var spdef in spelerDefs)
            {
                _spelers.Add(new SpelerManager(Parent, this, spdef.Index + 1, herhaling, spdef));
            }
        }

        public Stapel CurrentStapel
        {
            get
            {
                return _spelvragen.CurrentStapel;
            }
        }

        public MediaStore CurrentStore
        {
            get
            {
                return _spelvragen.CurrentMediaStore;
            }
        }

        /// <summary>
        /// Nothing happens while the spokes are retracted. The wheel is repositioned only when
        /// there is no question chooser and at least one player is active, or when the chooser
        /// exists but is not active.
        /// </summary>
        public void UpdateWielPositie()
        {
            var AantalActieveSpelers = _spelers.Where(x => x.IsActief).Count();
            if (_wiel.IsSpakenIngetrokken)
            {

            }
            else if (_wiel.VraagKiezer == null && AantalActieveSpelers > 0)
            {
                StartWielPositionering();
            }

            else if (_wiel.VraagKiezer != null && !_wiel.VraagKiezer.IsActief)
            {
                StartWielPositionering();
            }
        }

        public void StartHerstelAnimatie(System.Action callBack)
        {
            _wiel.StartHerstelSpaken(callBack);
        }

        private void BeginAnimatie()
        {
            // -1 highlights no stack, and false shows every clip as passive while the spokes slide
            // out.
            UpdateWielPlaatjes(-1, false);
            _wiel.StartUitschuivenSpaken(BeginAnimatieCompleted);
        }

        private void BeginAnimatieCompleted()
        {
            CurFase = enumSpelFase.StartLevel;

            // Clips become choosable only if at least one player is still active.
            UpdateWielPlaatjes(-1, !AlleSpelersInactief());
            foreach (var speler in _spelers)
            {
                var x = speler.StartAnimatie();
            }
        }

        public void StartSluitAnimatie(System.Action callBack)
        {
            _sluitAnimatieCallBack = callBack;
            _wiel.StartIntrekkenSpaken(SpelersVerdwijnAnimatie);
        }

        /// <summary>
        /// Removes players lowest score first. Each call deactivates every active player holding
        /// the lowest score and passes itself as the callback, so the next lowest follows. For
        /// example, scores 3 and 5 give 3 removed, then 5 removed, then GetLaagsteScore returns
        /// MaxValue, and the close completes once all players are inactive.
        /// </summary>
        private void SpelersVerdwijnAnimatie()
        {
            var score = GetLaagsteScore();
            if (score < double.MaxValue)
            {
                foreach (var speler in _spelers)
                {
                    if (speler.Score == score)
                    {
                        speler.InactiveerSpeler(SpelersVerdwijnAnimatie);
                    }
                }
            }
            else if (AlleSpelersInactief())
            {
                SluitAnimatieCompleted();
            }
        }

        private void SluitAnimatieCompleted()
        {
            _wiel.StartLangzameOmloop();
            _sluitAnimatieCallBack.Invoke();
        }

        /// <summary>
        /// Stopping first makes the timer one-shot, so reading time ends once.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            _timer.Stop();
            LeesTijdVoorbij();
        }
 
        public bool AlleVragenBeantwoord()
        {
            var Result = false;
            if (_spelvragen != null)
            {
                Result = _spelvragen.AlleVragenBeantwoord();
            }
            return Result;
        }

        /// <summary>
        /// Walks forward from the stack after the current one and wraps to 0 past the last stack,
        /// skipping stacks of height 0. With 4 stacks, current 3 and stack 0 empty, it tries 0 and
        /// then returns 1. It returns -1 when all questions are answered.
        /// </summary>
        public int GetVolgendeVraag()
        {
            int KiezenVraag = -1;
            if (_spelvragen != null && !AlleVragenBeantwoord())
            {
                var CurrVraag = _spelvragen.NrOfCurrentStapel;
                var counter = CurrVraag + 1 >= _spelvragen.StapelCount ? 0 : CurrVraag + 1;
                while (_spelvragen.StapelHoogte(counter) == 0 ) 
                {                    
                    counter = counter + 1 >= _spelvragen.StapelCount ? 0 : counter + 1;
                }
                KiezenVraag = counter;
            }
            return KiezenVraag;
        }

        /// <summary>
        /// Collects the indices of all non-empty stacks and picks one at random, or returns -1 when
        /// all questions are answered.
        /// </summary>
        public int GetWillekeurigeVraag()
        {
            int KiezenVraag = -1;
            if (_spelvragen != null && !AlleVragenBeantwoord())
            {
                var answerList = new List<int>();
                int CurrVraag = -1;
                while (CurrVraag < _spelvragen.StapelCount - 1)
                {
                    CurrVraag++;
                    if (_spelvragen.StapelHoogte(CurrVraag) > 0)
                    {
                        answerList.Add(CurrVraag);
                    }
                }
                KiezenVraag = answerList.RandomItem();
            }
            return KiezenVraag;
        }

        public void VraagGekozen(int nr)
        {
            // A question can only be chosen at level start or during an explanation, with at least
            // one player not inactive and a non-empty stack number.
            if ((CurFase == enumSpelFase.StartLevel || CurFase == enumSpelFase.ToonUitleg) && !AlleSpelersInactief() && _spelvragen.StapelHoogte(nr) > 0)
            {
                _spelvragen.SelectStapel(Parent, nr, _spelers);
                if (CurrentVraag != null)
                {
                    Parent.TellerUnit.ProcessVraag(CurrentVraag.GroepNaam);
                }

                var vraag = CurrentVraag.GroepNaam;
                Parent.SpelTellers.IncreaseTeller(5, vraag, string.Empty, -1, 1);

                // Resetting the flag keeps replay disabled until this question's sound has
                // started.
                _itemGeluidIsGestart = false;

                UpdateWielPlaatjes(nr, false);
                foreach (var speler in _spelers)
                {
                    speler.StatusToonVraag(CurrentVraag, CurrentMediaStore, ReplayIsActief, false);
                }

                CurFase = enumSpelFase.ToonVraag;

                // A sound that is not in sync starts after the question's wait time; a sound that
                // is in sync starts in LeesTijdVoorbij instead.
                if (CurrentVraag != null && !CurrentVraag.GeluidInSync)
                {
                    _wachtGeluid = AniStarter.StartWachtTijd(CurrentVraag.WachtTijdGeluid, StartItemGeluid);
                }

                // A movie ends the reading time through its completion callback, a reading time of
                // 0 or less ends it at once, and otherwise the timer fires after LeesTijd seconds.
                if (CurrentStore.HasMovie)
                {
                    CurrentStore.Start(LeesTijdVoorbij);
                }
                else if (CurrentVraag.LeesTijd <= 0)
                {
                    LeesTijdVoorbij();
                }
                else
                {
                    _timer.Interval = TimeSpan.FromSeconds(CurrentVraag.LeesTijd);
                    _timer.Start();
                }
            }
        }

        /// <summary>
        /// Reached from the timer tick, a finished movie or straight from VraagGekozen; it opens
        /// answering for every player.
        /// </summary>
        public void LeesTijdVoorbij()
        {
            foreach (var speler in _spelers)
            {
                speler.StatusWachtOpAntwoord(CurrentVraag, CurrentMediaStore, ReplayIsActief, false);
            }

            CurFase = enumSpelFase.WachtOpAntwoord;
            if (CurrentVraag != null && CurrentVraag.GeluidInSync)
            {
                StartItemGeluid();
            }
        }

        /// <summary>
        /// Choosing the same option again is ignored. The player is removed and added again only if
        /// the new status counts as an answer, so the list holds a player at most once and ends
        /// with the most recent answer.
        /// </summary>
        public void AntwoordGekozen(SpelerManager speler, int optie)
        {
            if (speler != null)
            {
                var AntwoordGewijzigd = speler.CurOptie != optie;
                if (AntwoordGewijzigd)
                {
                    var AntwoordGegeven = speler.StatusAntwoordGegeven(CurrentVraag, CurrentMediaStore, optie, false);
                    if (_antwoordLijst.Contains(speler))
                    {
                        _antwoordLijst.Remove(speler);
                    }
                    if (AntwoordGegeven)
                    {
                        _antwoordLijst.Add(speler);
                    }
                    EvalWachtOpAntwoordFase();
                }
            }
        }

        /// <summary>
        /// Brings a newly active player into the current phase; during ToonVraag it also resumes
        /// the movie or the reading timer.
        /// </summary>
        public void StatusSpelerActief(SpelerManager speler)
        {
            if (CurFase == enumSpelFase.ToonUitleg)
            {
                speler.StatusToonUitleg(CurrentVraag, CurrentMediaStore, 0, ReplayIsActief, true);
                UpdateWielPlaatjes(-1, true);
            }
            else if (CurFase == enumSpelFase.ToonVraag)
            {
                speler.StatusToonVraag(CurrentVraag, CurrentMediaStore, ReplayIsActief, true);
                UpdateToonVraagFase(true);
            }
            else if (CurFase == enumSpelFase.WachtOpAntwoord)
            {
                speler.StatusWachtOpAntwoord(CurrentVraag, CurrentMediaStore, ReplayIsActief, true);
            }
            else if (CurFase == enumSpelFase.StartLevel)
            {
                speler.StatusBlanco(true);
                UpdateWielPlaatjes(-1, true);
            }
            else
            {
                speler.StatusBlanco(true);
            }
        }

        public void StatusSpelerInactief(SpelerManager speler)
        {
            // A player leaving while answers are awaited can mean everyone left has now answered,
            // so the phase is evaluated again.
            if (CurFase == enumSpelFase.WachtOpAntwoord)
            {
                speler.StatusInactive();
                EvalWachtOpAntwoordFase();
            }
            else if (CurFase == enumSpelFase.ToonVraag)
            {
                speler.StatusInactive();
                // The movie or timer pauses if this was the last active player.
                UpdateToonVraagFase(!AlleSpelersInactief());
            }
            else if(CurFase == enumSpelFase.ToonUitleg || CurFase == enumSpelFase.StartLevel)
            {
                speler.StatusInactive();
                UpdateWielPlaatjes(-1, !AlleSpelersInactief());
            }
            else
            {
                speler.StatusInactive();
            }
        }

        /// <summary>
        /// Resume and pause only matter while a question is shown; the other phases have nothing
        /// running to hold.
        /// </summary>
        public void ActiveerSpel()
        {
            if (CurFase == enumSpelFase.ToonVraag)
            {
                UpdateToonVraagFase(!AlleSpelersInactief());
            }
        }

        public void DeActiveerSpel()
        {
            if (CurFase == enumSpelFase.ToonVraag)
            {
                UpdateToonVraagFase(false);
            }
        }

        /// <summary>
        /// Passing -1 highlights no stack. The chosen stack gets the passive or selected icon,
        /// depending on SkipToonVraagIcon, at opacity 0.9. Other stacks get standard clips at 0.9
        /// when a question can be chosen, and passive clips at 0.3 otherwise.
        /// </summary>
        private void UpdateWielPlaatjes(int vraagNr, bool kanVraagKiezen)
        {
            _wiel.VulVolgendeVraagKnop(kanVraagKiezen);
            for (int teller = 0; teller < _spelvragen.StapelCount; ++teller)
            {
                BitmapImage clip = null;
                BitmapImage backClip = null;
                var opacity = 1.0;
                if (teller == vraagNr)
                {
                    if (Parent.Definition.SkipToonVraagIcon)
                    {
                        clip = _spelvragen.GetClipPassief(teller);
                    }
                    else
                    {
                        clip = _spelvragen.GetClipGeselecteerd(teller);
                    }
                    backClip = _spelvragen.GetBackClipGeselecteerd(teller);
                    opacity = 0.9;
                }
                else if (kanVraagKiezen)
                {
                    clip = _spelvragen.GetClipStandaard(teller);
                    backClip = _spelvragen.GetBackClipStandaard(teller);
                    opacity = 0.9;
                }
                else
                {
                    clip = _spelvragen.GetClipPassief(teller);
                    backClip = _spelvragen.GetBackClipPassief(teller);
                    opacity = 0.3;
                }
                _wiel.VulClip(clip, backClip, opacity, teller);
            }
        }

        /// <summary>
        /// Moves on only when every player has answered or is inactive and at least one is not
        /// inactive. An answer counts as correct when its score equals the question's highest
        /// score.
        /// </summary>
        private void EvalWachtOpAntwoordFase()
        {
            if (AlleSpelersHebbenGekozen() && !AlleSpelersInactief())
            {
                CurFase = enumSpelFase.ToonUitleg;
                StopItemGeluid();
                foreach (var speler in _spelers)
                {
                    var SpelerAntwoordScore = CurrentVraag.GetScore(speler.CurOptie);
                    var AntwoordIsCorrect = CurrentVraag.HoogsteScore == SpelerAntwoordScore;
                    Parent.TellerUnit.ProcessAntwoord(speler.Index, CurrentVraag.GroepNaam, AntwoordIsCorrect, SpelerAntwoordScore);

                    speler.StatusToonUitleg(CurrentVraag, CurrentMediaStore, SpelerAntwoordScore, ReplayIsActief, false);
                }
                var curNr = _spelvragen.NrOfCurrentStapel;
                UpdateWielPlaatjes(-1, true);

                // The wheel is repositioned for the next choice only when the level has not ended.
                if (!Parent.TestLevelEinde())
                {
                    StartWielPositionering();
                }
            }
        }

        /// <summary>
        /// Stops the item sound, shows the final standing to every player and speeds the wheel up.
        /// </summary>
        public void SetFaseIsEindSpel()
        {
            CurFase = enumSpelFase.EindSpel;
            StopItemGeluid();
            foreach (var speler in _spelers)
            {
                speler.StatusEindStand(CurrentVraag, CurrentMediaStore, ReplayIsActief, false);
            }
            _wiel.StartSnelleOmloop();
        }

        /// <summary>
        /// Pausing also stops the item sound and cancels a pending delayed start; resuming does not
        /// restart the sound.
        /// </summary>
        private void UpdateToonVraagFase(bool MaakActief)
        {
            if (MaakActief)
            {
                if (CurrentStore.HasMovie)
                {
                    CurrentStore.Play();
                }
                else if (_timer != null)
                {
                    if (!_timer.IsEnabled)
                    {
                        _timer.Start();
                    }
                }
            }
            else
            {
                if (CurrentStore.HasMovie)
                {
                    CurrentStore.Pause();
                }
                else if (_timer != null)
                {
                    if (_timer.IsEnabled)
                    {
                        _timer.Stop();
                    }
                }
                StopItemGeluid();
            }
        }

        private void StartWielPositionering()
        {
            var ActieveSpelers = _spelers.Where(x => x.IsActief);
            // Null when no player in the answer list answered correctly.
            var gekozen = _antwoordLijst.Where(x => x.VraagGoedBeantwoord).FirstOrDefault();

            _wiel.PositioneerWiel(ActieveSpelers, gekozen);
        }

        /// <summary>
        /// A player wins only with a score above 0 that is at least every active opponent's score;
        /// inactive opponents are ignored. With scores 4 and 4, both active players win, and a
        /// score of 0 never wins.
        /// </summary>
        public bool SpelerIsWinaar(SpelerManager speler)
        {
            var ownScore = speler.Score;
            var result = ownScore > 0;
            foreach (var tegenstander in _spelers)
            {
                result = result && (ownScore >= tegenstander.Score || (!tegenstander.IsActief));
            }
            return result;
        }

        /// <summary>
        /// True for an empty player list.
        /// </summary>
        private bool AlleSpelersHebbenGekozen()
        {
            var result = true;
            foreach (var sp in _spelers)
            {
                result &= (sp.Status == SpelerStatus.AntwoordGegeven || sp.Status == SpelerStatus.Inactief);
            }
            return result;
        }

        /// <summary>
        /// Also true when there are no players, so an empty list counts as everyone gone.
        /// </summary>
        private bool AlleSpelersInactief()
        {
            var result = true;
            foreach (var sp in _spelers)
            {
                result &= (sp.Status == SpelerStatus.Inactief);
            }
            return result;
        }

        /// <summary>
        /// Only active players count; it returns double.MaxValue when none are active, which
        /// SpelersVerdwijnAnimatie uses as its stop signal.
        /// </summary>
        private double GetLaagsteScore()
        {
            var result = double.MaxValue;
            foreach (var sp in _spelers)
            {
                if (sp.IsActief)
                {
                    if (sp.Score < result)
                    {
                        result = sp.Score;
                    }
                }
            }
            return result;
        }

        public void PushTellerWijziging(string tellerID, int value)
        {
            foreach (var speler in _spelers) 
            {
                speler.PushTellerWijziging(tellerID, value);
            }
        }
    }
}
