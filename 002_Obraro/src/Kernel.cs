/*
 * Coordinates the level cycle through static state. Init builds the teller manager, the level
 * config, the UI layer and the sound manager, then selects the first Herhaling and fills the cover
 * layer. Each level change runs as a chain of callbacks: StartLevelOvergang selects the next level
 * and can play the current level's end animation, and ToonDeklaag fades the cover to 1.
 * InitialiseerLevel then destroys the old level and builds the new one, and the cover fades to 0
 * before StartBeginAnimatie and StartLevel run. Start enters the same chain for the first level.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TortaRio;


namespace Obraro
{
    public static class Kernel
    {
        private static LevelConfig _levelConfig;
        private static IDefManager _dataController;

        /// <summary>
        /// Cached background path. When it is empty, GetAchtergrondPad reads the path from the next
        /// Herhaling node, and InitialiseerLevel clears it again after each rebuild.
        /// </summary>
        private static string _curAchtergrondPath = string.Empty;

        private static TellerManager _tellerManager;
        private static Veld_oud _uiController;
        public static ILevel CurLevel = null;
        /// <summary>
        /// Set from the moment a transition is accepted until StartBeginAnimatie, so transition
        /// requests in between are ignored.
        /// </summary>
        private static bool _startLevelOvergangCalled = false;

        public static void Init(IDefManager dataManager, Grid mainControlGrid)
        {
            _tellerManager = TellerManager.Create(StartupPars.TellerFuncsDir);
            _levelConfig = new LevelConfig(StartupPars.Moeilijkheidsgraad);
            _dataController = dataManager;
            _uiController = new Veld_oud(mainControlGrid);

            //Init geluidsmanager
            GeluidManager.Init(mainControlGrid);

            AppStarter s = new AppStarter();
            s.Init();

            //selecteer eerste herhaling.
            _levelConfig.SelectNextLevel(StartupPars.StartHerhalingID, -1);
            XmlElement node = _levelConfig.NextHerhalingNode as XmlElement;

            // The cache is still empty here, so the background path is read from the Herhaling
            // just selected. VulDeklaag's return value becomes the cache.
            string bgImagePad = GetAchtergrondPad();
            enumAchtergrondSchaling achtergrondSchaling = GetAchtergrondSchaling();
            _curAchtergrondPath = _uiController.VulDeklaag(bgImagePad, achtergrondSchaling);
            _uiController.VulOnderlaag();
        }

        public static IDefManager CurDataManager => _dataController;

        private static string GetAchtergrondPad()
        {
            // A cached path takes priority over the node's Achtergrond attribute.
            string ret = _curAchtergrondPath;
            if (ret == string.Empty)
            {
                XmlElement elem = _levelConfig.NextHerhalingNode as XmlElement;
                ret = XmlHelper.GetPadInDir(elem, "Achtergrond", XmlHelper.AchtergrondDir);
            }
            return ret;
        }

        private static enumAchtergrondSchaling GetAchtergrondSchaling()
        {
            XmlElement elem = _levelConfig.NextHerhalingNode as XmlElement;
            // UniformToFill is passed as the default scaling for the AchtergrondSchaling
            // attribute.
            return XmlHelper.GetEnumValue<enumAchtergrondSchaling>(elem, "AchtergrondSchaling", enumAchtergrondSchaling.UniformToFill);
        }

        public static void Start()
        {
            // The first level is built through the same cover-fade path as a later transition.
            ToonDeklaag();
        }

        public static void StartLevelOvergang(string nextLevelID, int newMoeilijkheidsgraad, string tellerVeldForID)
        {
            if (!_startLevelOvergangCalled)
            {
                _startLevelOvergangCalled = true;
                _levelConfig.SelectNextLevel(nextLevelID, newMoeilijkheidsgraad);
                if (CurLevel != null)
                {
                    // Writes the ID of the newly selected Herhaling into the named teller field of
                    // the level that is ending, before that level is deactivated.
                    if (!string.IsNullOrEmpty(tellerVeldForID))
                    {
                        string h = XmlHelper.GetStringAttribute(_levelConfig.NextHerhalingNode, "ID", string.Empty);
                        CurLevel.Voorwerpen.SetTellerVeldTekst(tellerVeldForID, h);
                    }
                    CurLevel.Deactiveer();
                    if (!VariantManager.VariantSkipEindAnimatie)
                    {
                        // ToonDeklaag is passed as the callback, so the cover appears only once
                        // the end animation has finished.
                        CurLevel.StartEindAnimatie(ToonDeklaag);
                    }
                    else
                    {
                        ToonDeklaag();
                    }
                }
                else
                {
                    // With no level yet, the code goes straight to the cover.
                    ToonDeklaag();
                }
            }
        }

        public static void ToonDeklaag()
        {
            XmlElement node = _levelConfig.NextHerhalingNode as XmlElement;
            string bgImagePad = GetAchtergrondPad();
            enumAchtergrondSchaling achtergrondSchaling = GetAchtergrondSchaling();
            _curAchtergrondPath = _uiController.VulDeklaag(bgImagePad, achtergrondSchaling);
            // The level swap in InitialiseerLevel runs only as the callback of the fade to 1.
            _uiController.FadeDeklaag(1, InitialiseerLevel);
        }

        private static void InitialiseerLevel()
        {
            ScoreIO.CloseAll();
            GeluidManager.WisGeluiden(false);

            // OpruimenIsGestart is set before VernietigLevel is called on the old level.
            if (CurLevel != null)
            {
                CurLevel.OpruimenIsGestart = true;
                CurLevel.VernietigLevel(_uiController.LevelContainer);
            }
            // Order matters: local tellers are cleared and the next level is accepted before the
            // data manager transitions and before the new level's teller definitions are read.
            _tellerManager.WisLokaleTellers();
            _levelConfig.AcceptNextLevel();
            _dataController.DoeOvergang(_levelConfig);

            _tellerManager.ReadSpelTellerDefinities(_levelConfig);

            // LevelNr takes the count of completed levels from the config.
            _tellerManager.SetTellerWaarde("LevelNr", _levelConfig.VoltooideLevels, true, -1);
            _tellerManager.SetTellerWaarde("CurMoeilijkheidsgraad", _levelConfig.CurMoeilijkheidsgraad, true, -1);

            _tellerManager.CreateSystemTellers();
            _tellerManager.CreateCustomSystemTellers();

            //Truuk om de veiligheidscontroles in te lezen.
            {
                ScatterView sv = _uiController.LevelContainer.Create<ScatterView>();
                ScatterViewItem misanor = new ScatterViewItem();
                sv.Items.Add(misanor);
                misanor.IsContainerActive = true;
                sv.Items.Remove(misanor);
                sv.Remove();
            }

            // An empty Herhaling gets a LevelLeeg instead of a level from the data manager.
            if (_levelConfig.IsLegeHerhaling)
            {
                CurLevel = new LevelLeeg(_uiController.LevelContainer, _levelConfig, _tellerManager);
            }
            else
            {
                CurLevel = _dataController.CreateLevel(_uiController.LevelContainer, _levelConfig, _tellerManager);
            }
            CurLevel.PostCreate();

            //van Creating This naar start begin animatie
            CurLevel.Voorwerpen.RefreshVoorwerpen(true);
            // The new level stays deactivated while the cover fades out and the begin animation
            // plays; StartLevel starts it.
            CurLevel.Deactiveer();
            _uiController.VulOnderlaag();
            // Clearing the cache makes the next transition read its background from the next
            // Herhaling node.
            _curAchtergrondPath = string.Empty;
            _uiController.FadeDeklaag(0, StartBeginAnimatie);
        }

        public static void StartBeginAnimatie()
        {
            // The guard is released only here, so transition requests during the end animation,
            // the fades and the rebuild are dropped.
            _startLevelOvergangCalled = false;
            CurLevel.StartBeginAnimatie(StartLevel);
        }
        public static void StartLevel()
        {
            //Eerste level overgang
            CurLevel.StartLevel();
            if (StartupPars.Settings.IsTesting)
            {
                // Teller info is appended only when the settings mark a test run.
                Testing.AppendTellerInfo(_levelConfig, CurLevel as LevelBase);
            }
        }

        public static void ResetActivityTellers()
        {
            if (CurLevel != null)
            {
                if (CurLevel != null)
                {
                    CurLevel.Voorwerpen.ResetActivityTellers();
                }
            }
        }

        /// <summary>
        /// Overwrites an existing key or adds a new one, so a repeated key never throws.
        /// </summary>
        private static void SetGlobalTeller(Dictionary<string, int> tellers, string key, int value)
        {
            if (tellers.ContainsKey(key))
            {
                tellers[key] = value;
            }
            else
            {
                tellers.Add(key, value);
            }
        }
    }
}
