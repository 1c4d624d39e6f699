/*
 * Abstract base for a playable level. The constructor builds the scheduler, input paths, object
 * manager, game counters, bell manager and pop-up manager from a level config. Subclasses add
 * display layers, call TekenVoorwerpen to draw and hook the object manager's events, and call
 * Vernietig on teardown. Object and bell layers are kept in lists, and combination layers in a
 * dictionary keyed by lowercased name; GetCombinatieLaag falls back to an object layer by index.
 * Start and end animations work together with GeluidManager sounds. Static helpers that take a
 * LevelBase let other code keep, close or refresh bell and pop-up items, and they ignore a null
 * level.
 */
using Obraro;
using TortaRio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace Obraro
{
    public abstract class LevelBase : ILevel
    {
        #region Properties safe final interface

        /// <summary>
        /// Public field rather than a property; Vernietig stops everything on it before any manager
        /// is released.
        /// </summary>
        public ScheduleManager Schedular;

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
        /// Reads false when SpelTellers is null.
        /// </summary>
        protected bool IsContinueVlag { get { return SpelTellers?.ContinueVlag ?? false; } }

        /// <summary>
        /// Bell and pop-up items kept for this level until they are pruned or released in
        /// Vernietig.
        /// </summary>
        private List<SpelBelItem> _spelBelItems = new List<SpelBelItem>();
        private List<PopUpImageItem> _popupImageItems = new List<PopUpImageItem>();

        #endregion Properties safe final interface

        #region Construction

        /// <summary>
        /// Created on the first StartEindAnimatie; while it is set, further calls do nothing.
        /// </summary>
        private NextStepStarter _eindAnimatieController = null;

        public abstract void Activeer();

        public abstract void Deactiveer();

        public abstract void VernietigLevel(Grid parent);

        /// <summary>
        /// The creation order matters: InvoerPaden is handed to the object manager, and the object
        /// manager is handed to the counter manager, so each must exist before the next.
        /// </summary>
        public LevelBase(ILevelConfig levelConfig, TellerManager tellerManager)
        {
            Schedular = new ScheduleManager();

            var invoerPaden = new InvoerPadManager(levelConfig.RootNode);
            InvoerPaden = invoerPaden;

            VoorwerpLagen = new List<ScatterView>();
            Voorwerpen = new VoorwerpManager(this, levelConfig.CurrentHerhalingNode as XmlElement, levelConfig, tellerManager, invoerPaden);

            SpelTellers = new SpelTellerManager(levelConfig, tellerManager, Voorwerpen);

            BelLagen = new List<Canvas>();
            SpelBellen = new SpelBelManager(this, levelConfig.CurrentSectieNode);

            CombinatieLagen = new Dictionary<string, ScatterView>();
            PopUpManager = PopUpImageManager.Create(this, levelConfig.CurrentSectieNode);

            GeluidManager.AddHoofdGeluiden(levelConfig.CurrentHerhalingNode as XmlElement);
        }

        /// <summary>
        /// Scheduled work is stopped first, then the item lists and managers are released. The two
        /// handlers subscribed in TekenVoorwerpen are removed before Voorwerpen is destroyed. The
        /// layer lists are replaced by whatever WisControlLijst returns.
        /// </summary>
        protected void Vernietig()
        {
            Schedular.StopAll();
            Wisser.RuimopLijst(_spelBelItems);
            Wisser.RuimopLijst(_popupImageItems);

            Wisser.RuimOp(SpelTellers);

            if(Voorwerpen != null)
            {
                Voorwerpen.LevelCompleted -= LevelCompletedEventHandler;
                Voorwerpen.VolgendeLevel -= VolgendeLevelEventHandler;
                Voorwerpen.Vernietig();
            }

            Wisser.RuimOp(InvoerPaden);
            Wisser.RuimOp(SpelBellen);
            Wisser.RuimOp(PopUpManager);

            VoorwerpLagen = Wisser.WisControlLijst(VoorwerpLagen);
            BelLagen = Wisser.WisControlLijst(BelLagen);
        }

        /// <summary>
        /// Null when the kernel's current level is not a LevelBase.
        /// </summary>
        public static LevelBase Current { get { return Kernel.CurLevel as LevelBase; } }

        /// <summary>
        /// Finishes setting up the pop-up and bell managers in a step separate from the
        /// constructor.
        /// </summary>
        public virtual void PostCreate()
        {
            PopUpImageManager.CompleteInit(PopUpManager);
            SpelBelManager.CompleteInit(SpelBellen);
        }

        /// <summary>
        /// True only when objects are started and not at level end, not played out and not
        /// disposing. It is false while Voorwerpen is null.
        /// </summary>
        public bool IsSpeelFase
        {
            get
            {
                var res = false;

                var vw = Voorwerpen;
                if (vw != null)
                {
                    res = vw.IsGestart && !vw.IsLevelEinde && !vw.IsUitgespeeld && !vw.IsDisposing;
                }

                return res;
            }
        }

        /// <summary>
        /// The background sound starts here only if the begin-animation sound is not playing;
        /// otherwise BeginAnimatieGeluidCompleted starts it later. After that the seconds clock
        /// "TijdVerstrekenInSec" is created and the status is set to started.
        /// </summary>
        public virtual void StartLevel()
        {
            if (!GeluidManager.IsBeginAnimatieGeluidPlaying)
            {
                GeluidManager.StartAchtergrondGeluid();
            }

            Voorwerpen.MaakSecondenKlok("TijdVerstrekenInSec", true);
            Voorwerpen.StatusToIsGestart();
        }

        /// <summary>
        /// The sound gets its own completion callback. The default DoBeginAnimatie calls callBack
        /// at once, so the callback does not wait for the sound.
        /// </summary>
        public void StartBeginAnimatie(Action callBack)
        {
            GeluidManager.StartBeginAnimatieGeluid(BeginAnimatieGeluidCompleted);
            DoBeginAnimatie(callBack);
        }

        protected virtual void DoBeginAnimatie(Action callBack)
        {
            callBack?.Invoke();
        }

        /// <summary>
        /// Each DoAction raises the pending count and passes a completion callback to its action.
        /// callBack runs once both the end sound and DoEindAnimatie have reported done and
        /// StartWaiting has been called. If both finish synchronously inside DoAction, the count is
        /// already 0, and StartWaiting runs callBack at once.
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
        /// The default reports completion immediately, so only the sound keeps the end animation
        /// waiting.
        /// </summary>
        protected virtual void DoEindAnimatie(Action callBack)
        {
            callBack?.Invoke();
        }

        #endregion Construction

        #region Laag beheer

        /// <summary>
        /// Each dimension uses ActualWidth or ActualHeight when it is a positive number, and
        /// otherwise Width or Height. Before layout, ActualWidth is 0, so Width is used; if Width
        /// is NaN as well, the layer is left unsized. The new layer goes both into VoorwerpLagen
        /// and into the grid.
        /// </summary>
        protected void AddVoorwerpLaag(Grid main)
        {
            var laag = new ScatterView();
            var w = !double.IsNaN(main.ActualWidth) && main.ActualWidth > 0  ? main.ActualWidth : main.Width;
            var h = !double.IsNaN(main.ActualHeight) && main.ActualHeight > 0 ? main.ActualHeight : main.Height;

            if (!double.IsNaN(w) && !double.IsNaN(h))
            {
                laag.Width = w;
                laag.Height = h;
            }
            VoorwerpLagen.Add(laag);
            main.Children.Add(laag);
        }

        /// <summary>
        /// The key is lowercased before it is stored. Dictionary.Add throws on a duplicate key, so
        /// names that differ only in case collide.
        /// </summary>
        protected ScatterView AddCombinatieLaag(Grid container, string key)
        {
            var res = Lib.Controls.Create<ScatterView>(container);

            key = key.ToLower();
            CombinatieLagen.Add(key, res);

            return res;
        }

        /// <summary>
        /// Creates an element of type T in the container through Lib.Controls.Create; the element
        /// is not added to any layer list.
        /// </summary>
        protected T AddItemLaag<T>(Grid container, string key) where T : FrameworkElement, new()
        {
            var res = Lib.Controls.Create<T>(container);
            return res;
        }

        /// <summary>
        /// Unlike AddVoorwerpLaag, this copies ActualWidth and ActualHeight even when they are 0.
        /// </summary>
        protected Canvas AddBelLaag(Grid main)
        {
            var laag = new Canvas();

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
        /// Looks up the lowercased key first. If there is no match, the key is parsed as an integer
        /// (-1 when that fails) and used to pick an object layer. For example, "2" with no
        /// combination layer of that name gives VoorwerpLagen[2] when that exists.
        /// </summary>
        public ScatterView GetCombinatieLaag(string key)
        {
            ScatterView res = null;

            if (!string.IsNullOrEmpty(key) && CombinatieLagen.ContainsKey(key.ToLower()))
            {
                res = CombinatieLagen[key.ToLower()];
            }

            if (res == null)
            {
                var index = XmlHelper.GetIntValue(key, -1);

                res = GetVoorwerpLaag(index);
            }

            return res;
        }

        /// <summary>
        /// Returns null when there are no layers. An index outside the range, including the -1 from
        /// a key that could not be parsed, gives the last layer: with 3 layers, index 5 or -1 gives
        /// layer 2.
        /// </summary>
        private ScatterView GetVoorwerpLaag(int index)
        {
            ScatterView res = null;

            if (VoorwerpLagen.Count() > 0)
            {
                res = VoorwerpLagen[0];

                if (index > -1 && index < VoorwerpLagen.Count())
                {
                    res = VoorwerpLagen[index];
                }
                else
                {
                    res = VoorwerpLagen[VoorwerpLagen.Count() - 1];
                }
            }

            return res;
        }

        /// <summary>
        /// The Register methods only record layers that already exist; they do not add anything to
        /// a grid.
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
        /// Bells are drawn on the bell layers before the objects are drawn. Then difficulty, level
        /// number and sound flag are copied into the object manager. The event subscriptions added
        /// last are the ones that Vernietig removes.
        /// </summary>
        protected void TekenVoorwerpen(ILevelConfig levelXml)
        {
            SpelBellen.TekenItems(BelLagen);
            Voorwerpen.TekenVoorwerpen(this);

            Voorwerpen.CurMoeilijkheidsGraad = levelXml.CurMoeilijkheidsgraad;
            // The new difficulty starts at the configured minimum. A level transition may later
            // change it in the object manager.
            Voorwerpen.NewMoeilijkheidsGraad = levelXml.MinMoeilijkheidsgraad;

            Voorwerpen.LevelNr = levelXml.VoltooideLevels;
            // The object manager stores the sound state as 1 for on and 0 for off.
            Voorwerpen.GeluidVlag = GeluidManager.GeluidIsAan ? 1 : 0;

            Voorwerpen.VolgendeLevel += VolgendeLevelEventHandler;
            Voorwerpen.LevelCompleted += LevelCompletedEventHandler;
        }

        public void ResetActivityCounters()
        {
            Voorwerpen.ResetActivityTellers();
        }

        /// <summary>
        /// Methode naar keuze van het nivo daaronder gebruikt te worden om een gekozen teller te ophogen met n.
        /// </summary>
        public void RegisterTellerPushFunctie(Action<string, int> func)
        {
            if (Voorwerpen != null)
            {
                Voorwerpen.RegisterTellerUpdatedFunc(func);
            }
        }

        #endregion Laag beheer

        #region spel fase gedrag

        /// <summary>
        /// Hook for subclasses. LevelCompletedEventHandler calls it after it has disabled the
        /// pop-ups.
        /// </summary>
        public virtual void OnLevelCompleted()
        {
        }

        #endregion spel fase gedrag

        #region event handling

        /// <summary>
        /// Starts the background sound only if the level is still running when the begin-animation
        /// sound ends.
        /// </summary>
        private void BeginAnimatieGeluidCompleted()
        {
            if (Voorwerpen.IsGestart && !Voorwerpen.IsLevelEinde)
            {
                GeluidManager.StartAchtergrondGeluid();
            }
        }

        private void LevelCompletedEventHandler(object sender, EventArgs e)
        {
            PopUpManager.Enable(false);
            OnLevelCompleted();
        }

        /// <summary>
        /// When the sender is a VoorwerpManager, its next repetition ID, difficulty and
        /// TellerVeldForID are used, whether or not a button is set. Without that sender, the
        /// button definition supplies the ID and field, and -1 is passed as the difficulty. With
        /// neither, empty values and -1 are passed.
        /// </summary>
        static private void VolgendeLevelEventHandler(object sender, KnopEventArgs e)
        {
            var voorwerp = sender as VoorwerpManager;
            if (voorwerp != null && e.Knop != null)
            {
                Kernel.StartLevelOvergang(voorwerp.NewHerhalingID, voorwerp.NewMoeilijkheidsGraad, voorwerp.TellerVeldForID);
            }
            else if (voorwerp != null)
            {
                Kernel.StartLevelOvergang(voorwerp.NewHerhalingID, voorwerp.NewMoeilijkheidsGraad, voorwerp.TellerVeldForID);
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

        #endregion event handling
        #region Meldingen

        /// <summary>
        /// Completed items are removed on every call; a null item only prunes the list.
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
        /// Walks the list from last to first and starts the close animations on each item whose
        /// PopUpImageID is among ids.
        /// </summary>
        private void DoSluitPopUpImages(string[] ids)
        {
            if (_popupImageItems != null)
            {
                var cnt = _popupImageItems.Count();

                while (cnt > 0)
                {
                    cnt--;
                    var item = _popupImageItems[cnt];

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
        /// Passes the given object manager to each kept pop-up item so that it can refresh its
        /// XAML.
        /// </summary>
        public static void UpdateXamlPopUpImageItems(LevelBase level, VoorwerpManager voorwerpen)
        {
            if (level != null)
            {
                foreach (var itm in level._popupImageItems)
                {
                    itm.RefreshXaml(voorwerpen);
                }
            }
        }

        #endregion Meldingen
    }
}
