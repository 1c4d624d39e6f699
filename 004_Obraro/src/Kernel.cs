/*
 * Drives the game's level cycle as static steps chained by callbacks. Init builds the counter
 * manager, level configuration, UI field and sound manager, and selects the first level. Start
 * fades the cover layer in; once it is fully shown, InitialiseerLevel tears down the old level and
 * builds the next one. Fading the cover out then leads to the begin animation and finally
 * StartLevel, and StartLevelOvergang re-enters this cycle from a running level. The static fields
 * hold the state shared by every step, so Init must run before any other member.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.IO;
using System.Windows.Controls;

using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
    public static class Kernel
    {
        private static LevelConfig _levelConfig;
        private static IDefManager _dataController; // biedt mogelijkheid tot overschrijven van functies

        private static TellerManager _tellerManager;    // nieuw
        private static Veld _uiController;          // prepaard kern


        /// <summary>
        /// The level now on screen. It is null until the first InitialiseerLevel finishes and is
        /// replaced there on each transition.
        /// </summary>
        public static ILevel CurLevel;

        /// <summary>
        /// Background path last put on the cover layer. While it is non-empty, GetAchtergrondPad
        /// reuses it; InitialiseerLevel clears it so the next cover shows the background of the
        /// newly selected level.
        /// </summary>
        private static string _curAchtergrondPath = string.Empty;

        /// <summary>
        /// Set by the first StartLevelOvergang call and cleared only when the next level's begin
        /// animation starts, so any further calls in between are ignored.
        /// </summary>
        private static bool _startLevelOvergangCalled = false;

        // public
        public static void Init(IDefManager dataManager, Grid mainControlGrid)
        {
            _tellerManager = TellerManager.Create(StartupPars.TellerFuncsDir);
            _levelConfig = new LevelConfig(StartupPars.Moeilijkheidsgraad);

            _dataController = dataManager;
            _uiController = new Veld(mainControlGrid);

            GeluidManager.Init(mainControlGrid);

            AppStarter appStarter = new AppStarter();
            appStarter.Init();
            // The starting level is selected before the background path is read, because
            // GetAchtergrondPad takes the path from NextHerhalingNode.
            _levelConfig.SelectNextLevel(StartupPars.StartHerhalingID, -1);
            var selectedHerNode = _levelConfig.NextHerhalingNode as XmlElement;

            var padAchtergrond = GetAchtergrondPad();
            // Caches the path VulDeklaag returns, so the ToonDeklaag run by Start shows the same
            // background again.
            _curAchtergrondPath = _uiController.VulDeklaag(padAchtergrond);
            _uiController.VulOnderlaag();
        }


        public static IDefManager CurDataManager
        {
            get { return _dataController; }
        }

        /// <summary>
        /// Right after Init the cached path is returned unchanged. Once InitialiseerLevel has
        /// cleared it, the path is built by XmlHelper.GetPadInDir from the next Herhaling node, the
        /// name Achtergrond and AchtergrondDir.
        /// </summary>
        private static string GetAchtergrondPad()
        {
            var s = _curAchtergrondPath;
            if (s == string.Empty)
            {
                var selectedHerNode = _levelConfig.NextHerhalingNode as XmlElement;
                s = XmlHelper.GetPadInDir(selectedHerNode, "Achtergrond", XmlHelper.AchtergrondDir);
            }
            return s;
        }

        public static void Start()
        {
            ToonDeklaag();
        }

        public static void StartLevelOvergang(string nextLevelID, int newMoeilijkheidsgraad, string tellerVeldForID)
        {
            // voorkom meerdere keren aanroepen binnen level
            if (!_startLevelOvergangCalled)
            {
                _startLevelOvergangCalled = true;
            
                // volgend herhalingslevel bepalen
                _levelConfig.SelectNextLevel(nextLevelID, newMoeilijkheidsgraad);

                // eindanimatie afmaken en deklaag tonen
                if (CurLevel != null)
                {
                    // Set text for tellerveldid (als id opgegeven niet nil)
                    if(!string.IsNullOrEmpty(tellerVeldForID))
                    {
                        // The teller field gets the ID of the level just selected, so this must
                        // follow SelectNextLevel.
                        var id = XmlHelper.GetStringAttribute(_levelConfig.NextHerhalingNode,"ID", string.Empty);
                        CurLevel.Voorwerpen.SetTellerVeldTekst(tellerVeldForID, id);
                    }

                    // beeindigen
                    CurLevel.Deactiveer();

                    // Both branches end in ToonDeklaag: with the end animation it runs as that
                    // animation's callback, otherwise it runs at once. With no current level, the
                    // cover is shown directly.
                    if (!VariantManager.VariantSkipEindAnimatie)
                    {
                        // eindanimatie met volgend scenario ivm hergebruik deklaag
                        CurLevel.StartEindAnimatie(ToonDeklaag);
                    }
                    else
                    {
                        ToonDeklaag();
                    }
                }
                else
                    ToonDeklaag();
            }
        }

        /// <summary>
        /// Refills the cover with the background and fades it to 1; only when that fade completes
        /// does InitialiseerLevel swap the level underneath.
        /// </summary>
        public static void ToonDeklaag()
        {
            var selectedHerNode = _levelConfig.NextHerhalingNode as XmlElement;
            var padAchtergrond = GetAchtergrondPad();
            _curAchtergrondPath = _uiController.VulDeklaag(padAchtergrond);
            _uiController.FadeDeklaag(1, InitialiseerLevel);
        }

        /// <summary>
        /// Runs while the cover hides the field, and the order of steps matters. Score files and
        /// sounds are closed, the old level is destroyed and local counters are wiped before
        /// AcceptNextLevel makes the selected level current. The data manager and counter
        /// definitions then read that level before the level object itself is created.
        /// </summary>
        private static void InitialiseerLevel()
        {
            // sluit score files
            ScoreIO.CloseAll();

            // wis geluiden
            GeluidManager.WisGeluiden(false);

            // oruimen level
            if (CurLevel != null)
            {
                // Set before VernietigLevel runs, so it is already true during the teardown.
                CurLevel.OpruimenIsGestart = true;
                CurLevel.VernietigLevel(_uiController.LevelContainer);
            }


            // Opschonen lokale tellers
            _tellerManager.WisLokaleTellers();


            // Nieuw level in dataColl erven
            _levelConfig.AcceptNextLevel();
            _dataController.DoeOvergang(_levelConfig);


            // Lees custom tellers uit xml kerndefinitie
            _tellerManager.ReadSpelTellerDefinities(_levelConfig);

            // Register selectievariables (moet na spelcore data definition)
            _tellerManager.SetTellerWaarde("LevelNr", _levelConfig.VoltooideLevels, true, -1);
            _tellerManager.SetTellerWaarde("CurMoeilijkheidsgraad", (int)_levelConfig.CurMoeilijkheidsgraad, true, -1);
            _tellerManager.CreateSystemTellers();

            _tellerManager.CreateCustomSystemTellers();


            // ScatterView eenmalig initialiseren
            var scatterView = Lib.Controls.Create<ScatterView>(_uiController.LevelContainer);
            var misanor = new ScatterViewItem();
            scatterView.Items.Add(misanor);
            misanor.IsContainerActive = true;
            scatterView.Items.Remove(misanor);
            Lib.Controls.Remove(scatterView);

            // Start herhaling
            if (_levelConfig.IsLegeHerhaling)
            {
                // An empty Herhaling uses LevelLeeg; every other level is built by the data
                // manager.
                CurLevel = new LevelLeeg(_uiController.LevelContainer, _levelConfig, _tellerManager);
            }
            else
            {
                CurLevel = _dataController.CreateLevel(_uiController.LevelContainer, _levelConfig, _tellerManager);
            }

            // PostCreate runs before the objects are refreshed, and the level is then deactivated
            // so it stays idle until StartLevel.
            CurLevel.PostCreate();

            // selecteer initieel n objecten uit voorwerpenlijst
            CurLevel.Voorwerpen.RefreshVoorwerpen(true);

            // init new level
            CurLevel.Deactiveer();

            // start levelanimatie
            _uiController.VulOnderlaag();

            // start beginanimatie
            _curAchtergrondPath = string.Empty;
            // Clearing the cached path first means the next cover reads its background from the
            // next selected level. Fading to 0 reveals the new level, and then its begin animation
            // starts.
            _uiController.FadeDeklaag(0, StartBeginAnimatie);
        }

        public static void StartBeginAnimatie()
        {
            // Reopens StartLevelOvergang for the new level.
            _startLevelOvergangCalled = false;
            CurLevel.StartBeginAnimatie(StartLevel);
        }

        public static void StartLevel()
        {
            CurLevel.StartLevel();

            if (StartupPars.Settings.IsTesting)
            {
                Testing.AppendTellerInfo(_levelConfig, CurLevel as LevelBase);
            }
        }

        public static void ResetActivityTellers()
        {
            if (CurLevel != null)
            {
                if(CurLevel != null)
                    CurLevel.Voorwerpen.ResetActivityTellers();
            }
        }


        /// <summary>
        /// Sets the key in the given dictionary, adding it if absent and overwriting the existing
        /// value otherwise.
        /// </summary>
        private static void SetGlobalTeller(Dictionary<string, int> tellers, string key, int value)
        {
            if (tellers.ContainsKey(key))
            {
                tellers[key]= value;
            }
            else
            {
                tellers.Add(key, value);
            }
        }
    }

}
