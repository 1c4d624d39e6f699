/*
 * Base for a game level: the constructor builds the managers for input paths, objects, counters,
 * bells and popup images from the level configuration, and subclasses add the WPF layers the level
 * draws on. A subclass adds its layers and then calls TekenVoorwerpen, which draws into those
 * layers and attaches the level to the object manager's level-end events; Vernietig undoes this
 * and clears the layers. Start and end animations work with GeluidManager so background sound
 * follows the opening sound. Static helpers let other code keep and close bell and popup image
 * items on a level, doing nothing when the level is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
    public abstract class LevelBase : ILevel
    {
        /// <summary>
        /// Scheduler for timed work of this level; Vernietig stops all of its entries before
        /// anything else is cleared.
        /// </summary>
        public ScheduleManager Schedular;

        public abstract void Activeer();
        public abstract void Deactiveer();
        public abstract void VernietigLevel(Grid parent);

        // gekopieerde info
        public SpelTellerManager SpelTellers { get; private set; }
        public List<ScatterView> VoorwerpLagen { get; private set; }
        public VoorwerpManager Voorwerpen { get; private set; }
        public InvoerPadManager InvoerPaden { get; private set; }
        public List<Canvas> BelLagen { get; private set; }
        public SpelBelManager SpelBellen { get; private set; }
        public PopUpImageManager PopUpManager { get; private set; }
        public Dictionary<string, ScatterView> CombinatieLagen { get; private set; }

        public bool OpruimenIsGestart { get; set; }

        /// <summary>
        /// False when there is no counter manager, otherwise that manager's continue flag.
        /// </summary>
        protected bool IsContinueVlag
        {
            get { return (SpelTellers != null) ? SpelTellers.ContinueVlag : false; }
        }

        // items
        private List<SpelBelItem> _spelBelItems = new List<SpelBelItem>();
        private List<PopUpImageItem> _popupImageItems = new List<PopUpImageItem>();
        /// <summary>
        /// Created on the first StartEindAnimatie call and kept, so later calls do nothing.
        /// </summary>
        private NextStepStarter _eindAnimatieController = null;

        public LevelBase(ILevelConfig levelConfig, TellerManager tellerManager)
        {
            Schedular = new ScheduleManager();
            InvoerPadManager invoerPaden = new InvoerPadManager(levelConfig.RootNode);
            InvoerPaden = invoerPaden;
            // als eerste aanmaken: hier in worden objecten toegevoegd aan de manager
            VoorwerpLagen = new List<ScatterView>();
            // The object manager must exist before the counter manager, because SpelTellerManager
            // receives it.
            this.Voorwerpen = new VoorwerpManager(this,levelConfig.CurrentHerhalingNode as XmlElement, levelConfig, tellerManager, invoerPaden);

            SpelTellers = new SpelTellerManager(levelConfig, tellerManager, this.Voorwerpen);
            BelLagen = new List<Canvas>();
            SpelBellen = new SpelBelManager(this, levelConfig.CurrentSectieNode);
            CombinatieLagen = new Dictionary<string, ScatterView>();
            PopUpManager = PopUpImageManager.Create(this, levelConfig.CurrentSectieNode);
            GeluidManager.AddHoofdGeluiden(levelConfig.CurrentHerhalingNode as XmlElement);
        }

        /// <summary>
        /// Stops scheduled work, clears kept items and managers, removes the handlers attached in
        /// TekenVoorwerpen before destroying the object manager, and replaces both layer lists with
        /// what Wisser returns.
        /// </summary>
        protected void Vernietig()
        {
            Schedular.StopAll();
            Wisser.RuimopLijst<SpelBelItem>(_spelBelItems);
            Wisser.RuimopLijst<PopUpImageItem>(_popupImageItems);
            Wisser.RuimOp(SpelTellers);

            if (this.Voorwerpen != null)
            {
                this.Voorwerpen.VolgendeLevel -= LevelCompletedEventHandler;
                this.Voorwerpen.VolgendeLevel -= VolgendeLevelEventHandler;
                this.Voorwerpen.Vernietig();
            }
            Wisser.RuimOp(InvoerPaden);

            Wisser.RuimOp(SpelBellen);
            Wisser.RuimOp(PopUpManager);

            VoorwerpLagen = Wisser.WisControlLijst<ScatterView>(VoorwerpLagen);

            BelLagen = Wisser.WisControlLijst<Canvas>(BelLagen);
        }

        public static LevelBase Current
        {
            get { return Kernel.CurLevel as LevelBase; }  
        }
        /// <summary>
        /// Second initialisation step for the popup image and bell managers, run after
        /// construction; subclasses can extend it.
        /// </summary>
        public virtual void PostCreate()
        {
            PopUpImageManager.CompleteInit(PopUpManager);
            SpelBelManager.CompleteInit(SpelBellen);
        }

        /// <summary>
        /// True only while the object manager has started and is not at level end, played out or
        /// disposing; false when there is no object manager.
        /// </summary>
        public bool IsSpeelFase
        {
            get { 
                bool result = false;
                VoorwerpManager test = this.Voorwerpen;
                if (test != null)
                {
                    result = test.IsGestart && !test.IsLevelEinde && !test.IsUitgespeeld && !test.IsDisposing;
                }
                return result;
            }
        }

        /// <summary>
        /// Background sound starts here only when the opening sound is not playing; otherwise
        /// BeginAnimatieGeluidCompleted starts it later. The seconds clock "TijdVerstrekenInSec" is
        /// created before the status moves to started.
        /// </summary>
        public virtual void StartLevel()
        {
            if (!GeluidManager.IsBeginAnimatieGeluidPlaying)
            {
                GeluidManager.StartAchtergrondGeluid();
            }
            this.Voorwerpen.MaakSecondenKlok("TijdVerstrekenInSec", true);
            this.Voorwerpen.StatusToIsGestart();
        }
        /// <summary>
        /// The opening sound gets BeginAnimatieGeluidCompleted as its completion callback, while
        /// the visual part runs through DoBeginAnimatie, which by default calls callBack at once.
        /// </summary>
        public void StartBeginAnimatie(Action callBack)
        {
            GeluidManager.StartBeginAnimatieGeluid(new Action(BeginAnimatieGeluidCompleted));
            DoBeginAnimatie(callBack);
        }
        protected virtual void DoBeginAnimatie(Action callBack)
        {
            if (callBack != null) { callBack();}
        }
        /// <summary>
        /// Runs the end sound and DoEindAnimatie side by side; the controller counts both and calls
        /// callBack once each has reported completion. It has no timeout, so it waits until both
        /// report.
        /// </summary>
        public void StartEindAnimatie(Action callBack)
        {
            if (_eindAnimatieController == null)
            {
                _eindAnimatieController = new NextStepStarter(callBack);
                _eindAnimatieController.DoAction(GeluidManager.StartEindAnimatieGeluid);
                _eindAnimatieController.DoAction(DoEindAnimatie);
                _eindAnimatieController.StartWaiting();
            }
        }
        public void StopEindAnimatieGeluid()
        {
            GeluidManager.StopGeluid(GeluidManager.EindAnimatieGeluidCode, true);
        }
        /// <summary>
        /// Has no animation by default and reports completion at once, so only the end sound holds
        /// back the next step.
        /// </summary>
        protected virtual void DoEindAnimatie(Action callBack)
        {
            if (callBack != null) { callBack();}
        }

        /// <summary>
        /// Sizes the layer from ActualWidth/ActualHeight when positive, else from Width/Height; if
        /// either is still NaN the layer keeps its own sizing. The layer goes into VoorwerpLagen
        /// and into the grid, where later children draw above earlier ones.
        /// </summary>
        protected void AddVoorwerpLaag(Grid main)
        {
            ScatterView laag = new ScatterView();
            double realWidth = (!double.IsNaN(main.ActualWidth) && main.ActualWidth > 0) ? main.ActualWidth : main.Width;
            double realHeight = (!double.IsNaN(main.ActualHeight) && main.ActualHeight > 0) ? main.ActualHeight : main.Height;
            if (!double.IsNaN(realWidth) && !double.IsNaN(realHeight))
            {
                laag.Width = realWidth;
                laag.Height = realHeight;
            }
            VoorwerpLagen.Add(laag);
            main.Children.Add(laag);
        }
        /// <summary>
        /// Keys are stored in lower case to match the lower-case lookup in GetCombinatieLaag;
        /// Dictionary.Add throws when the same key, in any casing, is added twice.
        /// </summary>
        protected ScatterView AddCombinatieLaag(Grid container, string key)
        {
            ScatterView laag = Lib.Controls.Create<ScatterView>(container);
            key = key.ToLower();
            CombinatieLagen.Add(key, laag);
            return laag;
        }
        // creates a class, defined by type
        protected T AddItemLaag<T>(Grid container, string key) where T : FrameworkElement, new()
        {
            T laag = Lib.Controls.Create<T>(container);
            return laag;
        }
        /// <summary>
        /// Takes ActualWidth/ActualHeight as they are, which WPF reports as 0 before layout, with
        /// no fallback to Width/Height as in AddVoorwerpLaag.
        /// </summary>
        protected Canvas AddBelLaag(Grid main)
        {
            Canvas laag = new Canvas();
            if (!double.IsNaN(main.ActualWidth) && !double.IsNaN(main.ActualHeight))
            {
                laag.Width = main.ActualWidth;
                laag.Height = main.ActualHeight;
            }
            BelLagen.Add(laag);
            main.Children.Add(laag);
            return laag;
        }
        /// <summary>
        /// Looks up a named combination layer first, ignoring case; when none matches, the key is
        /// read as a number and used as an object layer index. With three object layers, key "1"
        /// gives VoorwerpLagen[1], and a non-numeric key yields the fallback -1 and so the last
        /// layer.
        /// </summary>
        public ScatterView GetCombinatieLaag(string key)
        {
            ScatterView laag = null;
            if (!string.IsNullOrEmpty(key) && CombinatieLagen.ContainsKey(key.ToLower()))
            {
                laag = CombinatieLagen[key.ToLower()];
            } 
            if (laag == null)
            {
                int layerIndex = XmlHelper.GetIntValue(key, -1);
                laag = GetVoorwerpLaag(layerIndex);
            }
            return laag;
        }
        /// <summary>
        /// Returns null only when there are no object layers; any index outside 0..Count-1 gives
        /// the last layer, so index 5 with two layers returns VoorwerpLagen[1].
        /// </summary>
        private ScatterView GetVoorwerpLaag(int index)
        {
            ScatterView laag = null;
            if (VoorwerpLagen.Count() > 0)
            {
                laag = VoorwerpLagen[0];
                if (index > -1 && index < VoorwerpLagen.Count)
                {
                    laag = VoorwerpLagen[index];
                }
                else
                {
                    laag = VoorwerpLagen[VoorwerpLagen.Count() - 1];
                }
            }
            return laag;
        }

        /// <summary>
        /// The Register methods add controls to the lists without placing them in a container,
        /// unlike the Add methods.
        /// </summary>
        protected void RegisterVoorwerpLaag(ScatterView laag)
        {
            VoorwerpLagen.Add(laag);
        }
        protected void RegisterCombinatieLaag(ScatterView laag, string key)
        {
            key = key.ToLower();
            CombinatieLagen.Add(key, laag);
        }
        protected void RegisterBelLaag(Canvas laag)
        {
            BelLagen.Add(laag);
        }
        /// <summary>
        /// Needs the bell and object layers in place: bells are drawn into BelLagen and objects
        /// through this level, then difficulty, level number and the sound flag (1 on, 0 off) are
        /// copied to the object manager and the level-end handlers are attached.
        /// </summary>
        protected void TekenVoorwerpen(ILevelConfig levelXml)
        {
            this.SpelBellen.TekenItems(this.BelLagen);
            this.Voorwerpen.TekenVoorwerpen(this);
            this.Voorwerpen.CurMoeilijkheidsGraad = levelXml.CurMoeilijkheidsgraad;
            this.Voorwerpen.NewMoeilijkheidsGraad = levelXml.MinMoeilijkheidsgraad;
            this.Voorwerpen.LevelNr = levelXml.VoltooideLevels;
            this.Voorwerpen.GeluidVlag = (GeluidManager.GeluidIsAan) ? 1 : 0;
            this.Voorwerpen.VolgendeLevel += VolgendeLevelEventHandler;
            this.Voorwerpen.LevelCompleted += this.LevelCompletedEventHandler;
        }
        public void ResetActivityCounters()
        {
            this.Voorwerpen.ResetActivityTellers();
        }

        /// <summary>
        /// Ignored when there is no object manager.
        /// </summary>
        public void RegisterTellerPushFunctie(Action<string, int> func)
        {
            if (this.Voorwerpen != null)
            {
                this.Voorwerpen.RegisterTellerUpdatedFunc(func);
            }
        }
        public virtual void OnLevelCompleted()
        {
        }

        /// <summary>
        /// Starts background sound after the opening sound only if the level is running and not
        /// ended, the counterpart of the check in StartLevel.
        /// </summary>
        private void BeginAnimatieGeluidCompleted()
        {
            if (this.Voorwerpen.IsGestart && !this.Voorwerpen.IsLevelEinde)
            {
                GeluidManager.StartAchtergrondGeluid();
            }
        }

        /// <summary>
        /// Disables popups before the OnLevelCompleted hook runs.
        /// </summary>
        private void LevelCompletedEventHandler(object sender, EventArgs e)
        {
            PopUpManager.Enable(false);
            OnLevelCompleted();
        }
        /// <summary>
        /// With a VoorwerpManager as sender, the transition uses its next repetition, difficulty
        /// and counter field whether or not a button is set; otherwise the button's definition
        /// supplies ID and field with -1 as difficulty, and with neither, empty values and -1 are
        /// passed.
        /// </summary>
        private static void VolgendeLevelEventHandler(object sender, KnopEventArgs e)
        {
            VoorwerpManager knoppen = sender as VoorwerpManager;
            if (knoppen != null && e.Knop != null)
            {
                Kernel.StartLevelOvergang(knoppen.NewHerhalingID, knoppen.NewMoeilijkheidsGraad, knoppen.TellerVeldForID);
            }
            else if (knoppen != null)
            {
                Kernel.StartLevelOvergang(knoppen.NewHerhalingID, knoppen.NewMoeilijkheidsGraad, knoppen.TellerVeldForID);
            }
            else if (e.Knop != null)
            {
                Kernel.StartLevelOvergang(e.Knop.Def.GetNewHerhalingID(), -1, e.Knop.Def.GetTellerVeldForID());
            }
            else
            {
                Kernel.StartLevelOvergang(string.Empty, -1, string.Empty);
            }
        }

        #region SpelBelItem methods
        /// <summary>
        /// Calls SpelBelItem.RemoveCompleted on the list before adding, and a null item only
        /// triggers that pruning.
        /// </summary>
        private void DoKeepSpelBelItem(SpelBelItem item)
        {
            if (_spelBelItems != null)
            {
                SpelBelItem.RemoveCompleted(_spelBelItems);
                if (item != null)
                {
                    _spelBelItems.Add(item);
                }
            }
        }

        public static void KeepSpelBelItem(LevelBase level, SpelBelItem item)
        {
            if (level != null)
            {
                level.DoKeepSpelBelItem(item);
            }
        }

        #endregion

        #region popup image methods
        private void DoKeepPopUpImageItem(PopUpImageItem item)
        {
            PopUpImageItem.KeepPopUpImageItem(_popupImageItems, item);
        }
        private void DoVernietigAllePopUpImages()
        {
            if (_popupImageItems != null)
            {
                Wisser.RuimopLijst(_popupImageItems);
            }
        }
        /// <summary>
        /// Walks the list from the end and starts the close animations of each item whose
        /// PopUpImageID is among ids.
        /// </summary>
        private void DoSluitPopUpImages(string[] ids)
        {
            if (_popupImageItems != null)
            {
                int i = _popupImageItems.Count();
                while (i > 0)
                {
                    i--;
                    PopUpImageItem item = _popupImageItems[i];
                    if (Lib.BevatString(ids, item.PopUpImageID))
                    {
                        item.StartSluitAnimaties();
                    }
                }
            }
        }
        public static void KeepPopUpImageItem(LevelBase level, PopUpImageItem item)
        {
            if (level != null)
            {
                level.DoKeepPopUpImageItem(item);
            }
        }
        public static void VernietigAllePopUpImages(LevelBase level)
        {
            if (level != null)
            {
                level.DoVernietigAllePopUpImages();
            }
        }
        public static void SluitPopUpImages(LevelBase level, string[] popUpImageIDs)
        {
            if (level != null)
            {
                level.DoSluitPopUpImages(popUpImageIDs);
            }
        }

        /// <summary>
        /// Refreshes the XAML of each kept popup item against the given object manager.
        /// </summary>
        public static void UpdateXamlPopUpImageItems(LevelBase level, VoorwerpManager voorwerpen)
        {
            if (level != null)
            {
                foreach (PopUpImageItem item in level._popupImageItems)
                {
                    item.RefreshXaml(voorwerpen);
                }
            }
        }
        #endregion
    }
}
