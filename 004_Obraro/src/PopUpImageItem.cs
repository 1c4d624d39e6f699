/*
 * Builds, runs and tears down one popup image that appears over a source control. It appears
 * either as a scatter item on a ScatterView layer or as a Viewbox on a Canvas layer, depending on
 * the definition's layer kind. CreateItem loads the bitmaps and Start computes position,
 * orientation and width from the source control, then DoStart builds the control with its videos,
 * XAML controls, buttons and texts and starts the open animations. Button presses and placement
 * triggers after a manipulation run item actions, application actions and animations through a
 * single replaceable animation manager. TestSluit marks the item completed once the close
 * animation and the videos are done, RemoveCompleted prunes such items from lists, and Vernietig
 * releases everything.
 */
namespace Obraro
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Microsoft.Surface.Presentation.Controls;

    public class PopUpImageItem : IWisbaar
    {
        #region static methods

        /// <summary>
        /// Collects the text between each brace pair in order, cutting the string after every
        /// closing brace. For example "pop{3}{x}" yields "3", then the rest "{x}" yields "x". The
        /// loop stops as soon as there is no opening brace or the first closing brace is not after
        /// the first opening brace, so "a}b{c}" yields an empty array. An empty string also yields
        /// an empty array.
        /// </summary>
        public static string[] GetParListFromCallString(string callString)
        {
            var result = new List<string>();
            string s = callString;
            int startIx = s.IndexOf(cParListItemStart);
            int endIx = s.IndexOf(cParListItemEind);
            while (startIx > -1 && endIx > startIx)
            {
                string parValue = s.Substring(startIx + 1, endIx - startIx - 1);
                result.Add(parValue);

                s = s.Substring(endIx + 1);
                startIx = s.IndexOf(cParListItemStart);
                endIx = s.IndexOf(cParListItemEind);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns the text before the first opening brace, so "pop{3}{x}" gives "pop". A string
        /// without braces comes back whole, and null or empty input is returned unchanged.
        /// </summary>
        public static string GetIDfromCallString(string callString)
        {
            var result = callString;
            if (!string.IsNullOrEmpty(result))
            {
                int startIx = result.IndexOf(cParListItemStart);
                if (startIx > -1)
                {
                    result = result.Substring(0, startIx);
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the parameter list to the item's Definition through DefPopUpImage; a null target
        /// is ignored.
        /// </summary>
        public static void ProcessParValues(PopUpImageItem target, string[] parList, SpelTellerManager tellers)
        {
            if (target != null)
            {
                DefPopUpImage.ProcessParValues(target.Definition, parList, tellers);
            }
        }

        #endregion static methods
        
        #region events
        
        public const string cActionStringPopUpImageItemActie = "PopUpImageItemActie";
        #endregion events

        #region fields

        /// <summary>
        /// Owning manager, used to find the level's objects in GetVoorwerpen and to unregister in
        /// Vernietig; it is nulled when the item is destroyed.
        /// </summary>
        PopUpImageManager _manager = null;

        /// <summary>
        /// Starts at -1 so the first sequential call of GetBitmapImage advances it to index 0.
        /// </summary>
        int _curPlaatjeIndex = -1;

        /// <summary>
        /// Keywords for the orientation parameter of the Verplaats and GaNaar animations, compared
        /// with IsGelijk.
        /// </summary>
        public const string cParRandom = "random";
        public const string cParDoelRichting = "doelrichting";
        public const string cParBronRichting = "bronrichting";

        /// <summary>
        /// Delimiters of the parameters in a call string, as used by GetParListFromCallString and
        /// GetIDfromCallString.
        /// </summary>
        public const string cParListItemStart = "{";
        public const string cParListItemEind = "}";

        #endregion fields

        #region properties

        public DefPopUpImage Definition { get; private set; }

        /// <summary>
        /// Target layer. It must be a ScatterView for the voorwerplaag kind or a Canvas for the
        /// bellaag kind, otherwise DoStart creates no control.
        /// </summary>
        public FrameworkElement DoelLaag { get; set; }

        /// <summary>
        /// The Source properties are set only by Start, and are used by the animations that move
        /// toward or relative to the source.
        /// </summary>
        public FrameworkElement SourceCtrl { get; private set; }
        public Point SourcePos { get; private set; }
        public double SourceSchaling { get; private set; }
        public MisanorBinder SourceBinder { get; private set; }

        public List<BitmapImage> Plaatjes { get; private set; }
        /// <summary>
        /// Null until DoStartMISANOR or DoStartViewbox creates the control; many members below use
        /// it without a check and so require a started item.
        /// </summary>
        public FrameworkElement Ctrl { get; private set; }
        public List<PopUpImageKnop> Knoppen { get; private set; }
        public List<PopUpImageText> Texten { get; private set; }
        public List<PopUpImageVideo> Videos { get; private set; }
        public List<PopUpImageXamlControl> XamlControls { get; private set; }

        /// <summary>
        /// Set by TestSluit after the close animation. RemoveCompleted then prunes the item and
        /// StartSluitAnimaties becomes a no-op.
        /// </summary>
        public bool IsCompleted { get; private set; }
        
        public bool IsVernietigd { get; private set; }

        #endregion properties

        #region ctor

        /// <summary>
        /// Private: instances come only from CreateItem or Clone. All part lists start empty and
        /// are filled when the control is built.
        /// </summary>
        private PopUpImageItem(PopUpImageManager manager, DefPopUpImage def, FrameworkElement laag)
        {
            _manager = manager;
            IsVernietigd = false;
            Definition = def;
            DoelLaag = laag;
            Plaatjes = new List<BitmapImage>();
            Knoppen = new List<PopUpImageKnop>();
            Texten = new List<PopUpImageText>();
            Videos = new List<PopUpImageVideo>();
            XamlControls = new List<PopUpImageXamlControl>();
        }

        #endregion ctor

        /// <summary>
        /// Cleans the animation manager first, so no animation keeps running on the control being
        /// removed. It then unhooks the Tag and the manipulation handler so the static handler can
        /// no longer reach this item. After this call PopUpImageID returns an empty string, and
        /// IsVernietigd makes RefreshXaml, RemoveCompleted and StartSluitAnimaties skip the item.
        /// </summary>
        public void Vernietig()
        {
            _animatieManager = _animatieManager.RuimOp();
            SourceBinder.RuimOp();
            PopUpImageManager.VerwijderItem(_manager, this);
            var misanor = this.Ctrl as ScatterViewItemBasis;
            if (misanor != null)
            {
                misanor.Tag = null;
                misanor.ContainerManipulationCompleted -= Misanor_ContainerManipulationCompleted;
            }
            this.Definition = null;
            this.DoelLaag = null;
            this.Ctrl.Remove();
            this.Plaatjes = this.Plaatjes.RuimopLijst();
            this.Knoppen = this.Knoppen.RuimopLijst();
            this.Texten = this.Texten.RuimopLijst();
            this.Videos = this.Videos.RuimopLijst();
            this.XamlControls = this.XamlControls.RuimopLijst();
            this._manager = null;
            this._popUpImageItems.RuimopLijst();
            IsVernietigd = true;
        }

        /// <summary>
        /// Holds at most one animation manager at a time; CreateAnimatieManager cleans the previous
        /// one before making a new one.
        /// </summary>
        private PopUpImageAnimatieManager _animatieManager = null;
        /// <summary>
        /// Placement triggers, parsed only in DoStartMISANOR and evaluated after each manipulation
        /// of the scatter item.
        /// </summary>
        private ActionString _plaatsTriggers = null;
        /// <summary>
        /// Child popups started by StartPopUpImage actions, kept so DoStartPopUpImage can limit how
        /// many with the same ID are alive.
        /// </summary>
        private List<PopUpImageItem> _popUpImageItems = new List<PopUpImageItem>();

        public string PopUpImageID
        {
            get
            {
                return this.Definition != null ? this.Definition.PopUpImageID : string.Empty;
            }
        }

        /// <summary>
        /// Ratio of the current control width to the definition width. For example, a Breedte of
        /// 200 and a control width of 300 give 1.5; before the control exists the ratio is 1. Child
        /// popups are started with this value, so they follow the parent's current size.
        /// </summary>
        public double Schaal
        {
            get
            {
                double result = 1;
                if (this.Ctrl != null && this.Definition != null)
                {
                    result = this.Ctrl.Width / this.Definition.Breedte;
                }
                return result;
            }
        }

        /// <summary>
        /// Only switches hit testing, so a disabled item stays visible but ignores touch and mouse
        /// input.
        /// </summary>
        public void Enable(bool value)
        {
            if (this.Ctrl != null)
            {
                this.Ctrl.IsHitTestVisible = value;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return (this.Ctrl != null && this.Ctrl.IsHitTestVisible);
            }
        }

        /// <summary>
        /// Reads Definition directly, so it requires an item that has not been destroyed.
        /// </summary>
        public bool IsMISANOR
        {
            get
            {
                return Definition.LaagSoort == enumPopUpImageLaagSoort.voorwerplaag;
            }
        }

        public bool IsViewbox
        {
            get
            {
                return Definition.LaagSoort == enumPopUpImageLaagSoort.bellaag;
            }
        }

        /// <summary>
        /// Markeerobject positie bewerkt sourcePosition en sourceSchaling
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="sourceControl"></param>
        /// <param name="schaling"></param>
        /// <param name="callBack"></param>
        public void Start(Point pos, FrameworkElement sourceControl, double schaling, Action callBack)
        {
            // The scale is Breedte / TekenBreedte times the caller's scaling. For example, Breedte
            // 400, TekenBreedte 800 and schaling 2 give 1, so the width becomes 400. Without a
            // source control or a target layer nothing is built, but the callback still runs. On
            // the other path DoStart calls it right after the control is built, not after the
            // animations end.
            if (sourceControl != null && this.DoelLaag != null)
            {
                this.SourceCtrl = sourceControl;
                this.SourcePos = new Point(pos.X, pos.Y);
                var schalingF = Definition.Breedte / Definition.TekenBreedte;
                schalingF *= schaling;
                this.SourceSchaling = schalingF;
                // pos als relatief tot midden sourcecontrol
                Point mid = sourceControl.GetControlMidden();
                mid.X += schalingF * pos.X;
                mid.Y += schalingF * pos.Y;
                // The definition's center offset is scaled the same way and added to the shifted
                // source midpoint, giving the popup center in source coordinates.
                Point posCenter = new Point(mid.X + schalingF * Definition.CenterX, mid.Y + schalingF * Definition.CenterY);
                // Converts to the target layer's coordinates so the new control lands at the same
                // screen spot whatever transforms the source has.
                Point pos01 = sourceControl.TransformToVisual(DoelLaag).Transform(posCenter);
                // The popup inherits the source's on-screen rotation plus its own configured
                // orientation.
                double ori = sourceControl.GetScreenOrientation() + Definition.Orientation;
                double breedte = schalingF * Definition.Breedte;
                double opacity = Definition.Opacity;
                DoStart(pos01, ori, breedte, opacity, callBack);
            }
            else
            {
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

        /// <summary>
        /// Overloads without a position start at the source midpoint; the one without scaling uses
        /// 1.
        /// </summary>
        public void Start(FrameworkElement sourceControl, double schaling, Action callBack)
        {
            Start(new Point(0, 0), sourceControl, schaling, callBack);
        }

        public void Start(FrameworkElement sourceControl, double schaling)
        {
            Start(new Point(0, 0), sourceControl, schaling, null);
        }

        public void Start(FrameworkElement sourceControl, Action callBack)
        {
            Start(new Point(0, 0), sourceControl, 1, callBack);
        }

        /// <summary>
        /// Copies only the manager, definition, layer and bitmap entries. The copy has no control,
        /// parts or source, and needs its own Start.
        /// </summary>
        public PopUpImageItem Clone()
        {
            PopUpImageItem result = new PopUpImageItem(_manager, this.Definition, this.DoelLaag);
            result.Plaatjes.AddRange(this.Plaatjes);
            return result;
        }

        public void RefreshXaml(VoorwerpManager voorwerpen)
        {
            if (!this.IsVernietigd)
            {
                foreach (var item in XamlControls)
                {
                    item.UpdateXaml(voorwerpen);
                }
            }
        }

        /// <summary>
        /// SourceBinder exists only when Definition.BindToSource was set while the control was
        /// built.
        /// </summary>
        public void StartSourceBinding()
        {
            if (this.SourceBinder != null)
            {
                this.SourceBinder.CreateBind(this.SourceCtrl);
            }
        }

        /// <summary>
        /// Reads center, orientation and width before the bind is removed and reapplies them
        /// afterward, so the control stays where it is shown.
        /// </summary>
        public void RemoveSourceBinding()
        {
            if (this.SourceBinder != null)
            {
                var pos = this.Ctrl.GetCenter();
                var ori = this.Ctrl.GetOrientation();
                var schaal = this.Ctrl.Width;
                this.SourceBinder.RemoveBind();
                this.Ctrl.SetCenter(pos);
                this.Ctrl.SetOrientation(ori);
                this.Ctrl.Scale(schaal);
            }
        }

        /// <summary>
        /// Chooses the build path by layer kind. The callback runs here in every case, including
        /// when no control was built.
        /// </summary>
        private void DoStart(Point pos, double orientatie, double breedte, double opacity, Action callBack)
        {
            if (this.DoelLaag != null)
            {
                if (IsMISANOR)
                {
                    DoStartMISANOR(pos, orientatie, breedte, opacity, callBack);
                }
                else if (IsViewbox)
                {
                    DoStartViewbox(pos, orientatie, breedte, opacity, callBack);
                }
            }
            if (callBack != null)
            {
                callBack();
            }
        }

        /// <summary>
        /// Plaatje names either a file, giving one image, or a directory, giving every file in it
        /// that loads as a bitmap. Returns null when def is null, Plaatje is empty, or no image
        /// could be loaded.
        /// </summary>
        public static PopUpImageItem CreateItem(PopUpImageManager manager, DefPopUpImage def, FrameworkElement doelLaag)
        {
            PopUpImageItem result = null;
            if (def != null && def.Plaatje != string.Empty)
            {
                List<BitmapImage> plaatjes = new List<BitmapImage>();
                if (ObraroFile.Exists(def.Plaatje))
                {
                    var bif = def.Plaatje.LeesBitmapImage();
                    if (bif != null)
                    {
                        plaatjes.Add(bif);
                    }
                }
                else if (ObraroDirectory.Exists(def.Plaatje))
                {
                    var lof = ObraroDirectory.GetFiles(def.Plaatje);
                    foreach (var item in lof)
                    {
                        var oja = item.LeesBitmapImage();
                        if (oja != null)
                        {
                            plaatjes.Add(oja);
                        }
                    }
                }
                if (plaatjes.Count > 0)
                {
                    result = new PopUpImageItem(manager, def, doelLaag);
                    result.Plaatjes.AddRange(plaatjes);
                }
            }
            return result;
        }

        /// <summary>
        /// Walks backward so removing an entry never shifts the indices still to visit. Null,
        /// completed and destroyed entries are removed, and completed ones that are not yet
        /// destroyed get RuimOp.
        /// </summary>
        public static void RemoveCompleted(List<PopUpImageItem> lijst)
        {
            if (lijst != null)
            {
                var count = lijst.Count();
                while (count > 0)
                {
                    count--;
                    PopUpImageItem item = lijst[count];
                    if (item == null || item.IsCompleted || item.IsVernietigd)
                    {
                        lijst.Remove(item);
                        if (item != null && !item.IsVernietigd)
                        {
                            item.RuimOp();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In random mode it picks an index with RandomInt(0, Count); otherwise it steps through
        /// the list and wraps around. With 3 images the sequence is 0, 1, 2, 0. It returns null
        /// when there are no images.
        /// </summary>
        BitmapImage GetBitmapImage()
        {
            BitmapImage result = null;
            if (Plaatjes.Count > 0)
            {
                if (this.Definition.PlaatjesRandomVolgorde)
                {
                    _curPlaatjeIndex = Lib.RandomFuncs.RandomInt(0, Plaatjes.Count());
                }
                else
                {
                    _curPlaatjeIndex++;
                    if (_curPlaatjeIndex > Plaatjes.Count - 1)
                    {
                        _curPlaatjeIndex = 0;
                    }
                }
                result = Plaatjes[_curPlaatjeIndex];
            }
            return result;
        }

        /// <summary>
        /// Follows item, then its manager, then ParentLevel, then Voorwerpen; a null anywhere along
        /// that chain gives null.
        /// </summary>
        public static VoorwerpManager GetVoorwerpen(PopUpImageItem item)
        {
            VoorwerpManager result = null;
            if (item != null)
            {
                var mgr = item._manager;
                if (mgr != null)
                {
                    LevelBase c = mgr.ParentLevel;
                    if (c != null)
                    {
                        result = c.Voorwerpen;
                    }
                }
            }

            return result;
        }

        // Proces ActionString van een PopUpImageItem
        private void DoeKnopActies(PopUpImageKnop knop, ActionString acties)
        {
            // Runs the actions in order, dispatching each on its enum value; values not handled
            // here are ignored.
            if (acties != null)
            {
                foreach (var actie in acties.Items)
                {
                    if (actie.ValueIs<enumPopUpImageKnopActie>(enumPopUpImageKnopActie.StartPopUpImage))
                    {
                        DoStartPopUpImage(actie);
                    }
                    else if (actie.ValueIs<enumPopUpImageKnopActie>(enumPopUpImageKnopActie.ToggleKnop))
                    {
                        DoToggleKnop(knop, actie);
                    }
                    else if (actie.ValueIs<enumPopUpImageKnopActie>(enumPopUpImageKnopActie.Fade))
                    {
                        DoFadeKnop(actie);
                    }
                }
            }
        }

        private void DoStartPopUpImage(ActionStringItem actie)
        {
            if (actie != null)
            {
                // Parameter 0 is a call string whose ID part identifies the popup; parameter 1 is
                // the maximum number of live copies, unlimited by default.
                var callString = actie.GetParValue(0, string.Empty);
                var popupID = GetIDfromCallString(callString);
                PopUpImageItem item = LevelBase.Current.PopUpManager.GetItemFromTemplate(callString);
                if (item != null)
                {
                    int maxCount = actie.GetIntParValue(1, int.MaxValue);
                    // Counts only children with the same ID that are not destroyed or completed.
                    // With a maximum of 2 and two such children alive, the new item is not started
                    // or kept.
                    int count = _popUpImageItems.Where(x => x != null && !x.IsVernietigd && x.Definition.PopUpImageID.IsGelijk(popupID) && !x.IsCompleted).Count();
                    if (count < maxCount)
                    {
                        // Prunes finished children before adding, so the list holds only live
                        // items.
                        PopUpImageItem.RemoveCompleted(_popUpImageItems);
                        _popUpImageItems.Add(item);
                        // The child is placed relative to this item's control and scaled by this
                        // item's current Schaal.
                        item.Start(this.Ctrl, this.Schaal, null);
                    }
                }
            }
        }

        /// <summary>
        /// Parameter 0 is the ID of the button to toggle. The pressing button's own ID is skipped,
        /// since StartKnopAnimaties already toggles that button itself. Only the first button with
        /// a matching ID is toggled.
        /// </summary>
        public void DoToggleKnop(PopUpImageKnop knop, ActionStringItem actie)
        {
            if (actie != null)
            {
                var knopID = actie.GetParValue(0, string.Empty);
                if (!string.IsNullOrEmpty(knopID) && !knop.Definition.KnopID.IsGelijk(knopID))
                {
                    var tknop = Knoppen.FirstOrDefault(x => x.Definition.KnopID.IsGelijk(knopID));
                    if (tknop != null)
                    {
                        tknop.Toggle();
                    }
                }
            }
        }

        /// <summary>
        /// Parameter 1 is a percentage, 100 by default, divided by 100 and clamped to 0..1. For
        /// example, 40 gives 0.4, 150 gives 1.0 and -20 gives 0.
        /// </summary>
        public void DoFadeKnop(ActionStringItem actie)
        {
            if (actie != null)
            {
                var knopID = actie.GetParValue(0, string.Empty);
                var opacity = actie.GetIntParValue(1, 100);
                var trueOpacity = (double)opacity / (double)100;
                trueOpacity = Math.Max(0.0, trueOpacity);
                trueOpacity = Math.Min(trueOpacity, 1.0);
                if (!string.IsNullOrEmpty(knopID))
                {
                    var tknop = Knoppen.FirstOrDefault(x => x.Definition.KnopID.IsGelijk(knopID));
                    if (tknop != null)
                    {
                        tknop.StartFade(trueOpacity);
                    }
                }
            }
        }

        /// <summary>
        /// Passes SluitNaOpenAnimatie as the end-animation flag, so the open animation itself can
        /// lead to the item closing.
        /// </summary>
        public void StartOpenAnimaties()
        {
            // tezamen met creatie afhandelen
            CreateAnimatieManager(this.Definition.OpenAnimaties, this.Definition.SluitNaOpenAnimatie);
        }

        public void StartSluitAnimaties()
        {
            // An item that is already completed or destroyed cannot close again.
            if (this.IsCompleted || this.IsVernietigd)
            {
                return;
            }

            // Returns when no animation manager exists, so an item that was never started cannot
            // close, or when the close animations already run, so they are not restarted.
            if (_animatieManager == null || _animatieManager.IsInThisAnimation(Definition.SluitAnimaties))
            {
                return;
            }
            foreach (var item in this.Videos)
            {
                item.Stop();
            }
            // tezamen met creatie afhandelen
            CreateAnimatieManager(this.Definition.SluitAnimaties, true);
        }

        /// <summary>
        /// All actions come from the current ToggleStatus, which is read before the final Toggle.
        /// The order is: own actions, then follow-up actions, then stopping videos for a close
        /// button, then animations (flagged as end animations for a close button), and finally the
        /// toggle.
        /// </summary>
        public void StartKnopAnimaties(PopUpImageKnop knop)
        {
            if (knop != null)
            {
                StartActies(knop, knop.ToggleStatus.ItemActies, knop.ToggleStatus.KnopActies);
                foreach (var vervolgKnop in knop.ToggleStatus.KnopVervolgen)
                {
                    StartActies(knop, vervolgKnop.ItemActies, vervolgKnop.KnopActies);
                }
                if (knop.ToggleStatus.IsSluitKnop)
                {
                    Videos.ForEach(x => x.Stop());
                }
                CreateAnimatieManager(knop.ToggleStatus.Animaties, knop.ToggleStatus.IsSluitKnop);
                knop.Toggle();
            }
        }

        /// <summary>
        /// Item actions act on this popup; application actions go to the current level's objects
        /// and are skipped when there is no current level.
        /// </summary>
        private void StartActies(PopUpImageKnop knop, string itemActieString, string knopActieString)
        {
            var itemActies = ActionString.Create<enumPopUpImageKnopActie>(itemActieString);
            DoeKnopActies(knop, itemActies);
            var appActies = ActionString.Create<enumAppActie>(knopActieString);
            if (LevelBase.Current != null)
            {
                LevelBase.Current.Voorwerpen.DoeKnopActies(appActies);
            }
        }

        /// <summary>
        /// A new animation set always replaces the running one; the old manager is cleaned before
        /// the new one starts.
        /// </summary>
        private void CreateAnimatieManager(List<DefPopUpImageAnimatie> animaties, bool isEindAnimatie)
        {
            _animatieManager = _animatieManager.RuimOp();
            _animatieManager = new PopUpImageAnimatieManager(this, animaties, isEindAnimatie);
            _animatieManager.Start();
        }

        /// <summary>
        /// Returns null when the action is null, the control does not exist or has no parent, or
        /// the kind is not handled. Otherwise it returns the started animation, which ends in
        /// callBack.
        /// </summary>
        public AniItemBase StartAnimatieActie(ActionStringItem actie, DefPopUpImageAnimatie def, Action callBack)
        {
            AniItemBase result = null;
            if (actie != null && this.Ctrl != null && this.Ctrl.Parent != null)
            {
                if (actie.ValueIs<enumPopUpImageAnimatie>(enumPopUpImageAnimatie.Verplaats))
                {
                    // Parameters 0 and 1 are offsets, scaled by CorrectSize and by SourceSchaling.
                    // Parameter 2 is an orientation delta or "random", parameter 3 a width factor
                    // (default 1), parameter 4 the opacity (default the definition's), and
                    // parameter 5 the percentage of the move to perform (default 100).
                    double dx = SourceSchaling * ScaleHelper.CorrectSize(actie.GetDoubleParValue(0, 0));
                    double dy = SourceSchaling * ScaleHelper.CorrectSize(actie.GetDoubleParValue(1, 0));
                    var orientPar = actie.GetParValue(2, "0");
                    double dori = XmlHelper.GetDoubleValue(orientPar, 0);
                    if (orientPar.IsGelijk(cParRandom))
                    {
                        dori = Lib.RandomFuncs.RandomOrientatie;
                    }
                    double dsch = actie.GetDoubleParValue(3, 1);
                    double dopa = actie.GetDoubleParValue(4, this.Definition.Opacity);
                    double dra = actie.GetDoubleParValue(5, 100) / 100;
                    Point curMid = this.Ctrl.GetControlMidden();
                    // The offset is added in the control's own coordinates, so it follows the
                    // control's rotation. For example, a percentage of 50 moves half of the
                    // offset.
                    Point moveMid = new Point(curMid.X + dra * dx, curMid.Y + dra * dy);
                    Point movePos = this.Ctrl.TransformToVisual(DoelLaag).Transform(moveMid);
                    double endOri = this.Ctrl.GetOrientation() + dori;
                    // The width factor multiplies the current width, so 2 doubles the control.
                    double endBr = this.Ctrl.Width * dsch;
                    Point endCenter = this.Ctrl.GetCenter();
                    result = AniStarter.CtrlNaar(this.Ctrl, movePos, endOri, endBr, dopa, def.StartTijd, def.Duur, callBack);
                }
                else if (actie.ValueIs<enumPopUpImageAnimatie>(enumPopUpImageAnimatie.GaNaar))
                {
                    if (this.SourceCtrl != null)
                    {
                        // Parameters 0 and 1 are an absolute target in layer coordinates,
                        // defaulting to SourcePos and corrected by CorrectX and CorrectY.
                        double dx = ScaleHelper.CorrectX(actie.GetDoubleParValue(0, this.SourcePos.X));
                        double dy = ScaleHelper.CorrectY(actie.GetDoubleParValue(1, this.SourcePos.Y));
                        var ctrlCenterStart = new Point(0.5 * this.Ctrl.Width, 0.5 * this.Ctrl.Height);
                        var ctrlPosStart = this.Ctrl.TransformToVisual(DoelLaag).Transform(ctrlCenterStart);
                        var poseind = new Point(dx, dy);
                        var schuif = Point.Subtract(poseind, ctrlPosStart);
                        double dra = actie.GetDoubleParValue(5, 100) / 100;
                        var sl = dra * schuif;
                        // Moves only the given fraction of the way from the current center. For
                        // example, from center (100,100) toward (300,100) with 50 the control ends
                        // at (200,100).
                        poseind = Point.Add(ctrlPosStart, sl);
                        var oriPar = actie.GetParValue(2, "0");
                        double dri = XmlHelper.GetDoubleValue(oriPar, 0);
                        if (oriPar.IsGelijk(cParRandom))
                        {
                            dri = Lib.RandomFuncs.RandomOrientatie;
                        }
                        else if (oriPar.IsGelijk(cParDoelRichting))
                        {
                            // orientatie sterk item naar doelcentrum
                            if (sl.Length > 2)
                            {
                                // The angle of the move vector plus 90. For example, a straight
                                // downward move (0,100) gives 90 + 90 = 180. Moves of 2 units or
                                // less keep the current orientation, because their direction is
                                // not meaningful.
                                dri = Vector.AngleBetween(new Vector(1, 0), schuif) + 90;
                            }
                            else
                            {
                                dri = this.Ctrl.GetOrientation();
                            }
                        }
                        else if (oriPar.IsGelijk(cParBronRichting))
                        {
                            if (sl.Length > 2)
                            {
                                dri = Vector.AngleBetween(new Vector(1, 0), schuif) + 270;
                            }
                            else
                            {
                                dri = this.Ctrl.GetOrientation();
                            }
                        }
                        // Here parameter 3 is an absolute width (default 100 before CorrectSize),
                        // not a factor as in Verplaats.
                        double dsch = ScaleHelper.CorrectSize(actie.GetDoubleParValue(3, 100));
                        double dopa = actie.GetDoubleParValue(4, 1);
                        result = AniStarter.CtrlNaar(this.Ctrl, poseind, dri, dsch, dopa, def.StartTijd, def.Duur, callBack);
                    }
                }
                else if (actie.ValueIs<enumPopUpImageAnimatie>(enumPopUpImageAnimatie.GaNaarControl))
                {
                    if (this.SourceCtrl != null)
                    {
                        // The offsets and width are relative to the source control, and AniStarter
                        // moves the control to that spot.
                        double dx = ScaleHelper.CorrectSize(actie.GetDoubleParValue(0, this.SourcePos.X));
                        double dy = ScaleHelper.CorrectSize(actie.GetDoubleParValue(1, this.SourcePos.Y));
                        double dri = actie.GetDoubleParValue(2, 0);
                        double dsch = actie.GetDoubleParValue(3, 100);
                        double dopa = actie.GetDoubleParValue(4, 1);
                        // When parameter 5 is true and the source is a scatter item, the offsets
                        // and width are multiplied by its SchaalFactor, so they follow the
                        // source's current scale.
                        bool saveCenter = actie.GetBoolParValue(5, false);
                        if (saveCenter)
                        {
                            var misanor1 = this.SourceCtrl as ScatterViewItemBasis;
                            if (misanor1 != null)
                            {
                                var schal = misanor1.SchaalFactor;
                                dx *= schal;
                                dy *= schal;
                                dsch *= schal;
                            }
                        }
                        result = AniStarter.CtrlNaarCtrl(this.Ctrl, this.SourceCtrl, new Point(dx, dy), dri, dsch, dopa, def.StartTijd, def.Duur, callBack);
                    }
                }
                else if (actie.ValueIs<enumPopUpImageAnimatie>(enumPopUpImageAnimatie.GaNaarMISANOR))
                {
                    // The same parameters as GaNaarControl, but the target is the source as a
                    // scatter item.
                    double dx = ScaleHelper.CorrectSize(actie.GetDoubleParValue(0, this.SourcePos.X));
                    double dy = ScaleHelper.CorrectSize(actie.GetDoubleParValue(1, this.SourcePos.Y));
                    double dri = actie.GetDoubleParValue(2, 0);
                    double dsch = actie.GetDoubleParValue(3, 100);
                    double dopa = actie.GetDoubleParValue(4, 1);
                    bool saveCenter = actie.GetBoolParValue(5, false);
                    result = AniStarter.CtrlNaarMISANOR(this.Ctrl, this.SourceCtrl as ScatterViewItemBasis, new Point(dx, dy), dri, dsch, dopa, def.StartTijd, def.Duur, callBack);
                }
                else if (actie.ValueIs<enumPopUpImageAnimatie>(enumPopUpImageAnimatie.VulScherm))
                {
                    if (this.SourceCtrl != null)
                    {
                        // eigenlijk: scatter.ActualWidth
                        // maar dan zit de plaatjesactie in de waitlijst van de scatter en wordt deze niet uitgevoerd als actu nog niet berekend is
                        double sw = 0.5 * ScaleHelper.SchermBreedte;
                        // Half the screen width and height give the screen center, where the
                        // control is moved with orientation 0 and full opacity.
                        double sh = 0.5 * ScaleHelper.SchermHoogte;
                        Point pm = new Point(sw, sh);
                        var ori1 = 0;
                        var opac1 = 1;
                        double br1 = this.Ctrl.Width;
                        double br2 = this.Ctrl.GetHW();
                        // br2 is the height/width ratio, so br1 * br2 is the height, and the two
                        // ratios fit the control to the screen width and to the screen height.
                        double sch11 = ScaleHelper.SchermBreedte / br1;
                        double sch12 = ScaleHelper.SchermHoogte / (br1 * br2);
                        // Parameter 0 true takes the larger ratio, filling the screen and
                        // overflowing one side; false takes the smaller one, fitting the whole
                        // control. For example, on a 1000x800 screen with a square control 200
                        // wide the ratios are 5 and 4, so fitting gives width 800.
                        double doSch = actie.GetBoolParValue(0, false) ? Math.Max(sch11, sch12) : Math.Min(sch11, sch12);
                        result = AniStarter.CtrlNaar(this.Ctrl, pm, ori1, doSch * br1, opac1, def.StartTijd, def.Duur, callBack);
                    }
                }
                else if (actie.ValueIs<enumPopUpImageAnimatie>(enumPopUpImageAnimatie.RadiaalUitScherm))
                {
                    if (this.SourceCtrl != null)
                    {
                        // Parameter 0 is the end orientation, parameter 1 the end width and
                        // parameter 2 the opacity. The end point comes from PuntRadiaalUitVeld
                        // with 1.5 times the width as its distance argument.
                        double dri = actie.GetDoubleParValue(0, 0);
                        var dsch = ScaleHelper.CorrectSize(actie.GetDoubleParValue(1, 100));
                        double dopa = actie.GetDoubleParValue(2, 1);
                        Point ctrlcenter = this.Ctrl.GetCenter();
                        Point poseind = Lib.Locaties.PuntRadiaalUitVeld(ctrlcenter, 1.5 * dsch);
                        result = AniStarter.CtrlNaar(this.Ctrl, poseind, dri, dsch, dopa, def.StartTijd, def.Duur, callBack);
                    }
                }
                else if (actie.ValueIs<enumPopUpImageAnimatie>(enumPopUpImageAnimatie.HorizontaalUitScherm))
                {
                    if (this.SourceCtrl != null)
                    {
                        // Parameter 0 is the dividing X (default 512, corrected). The control
                        // leaves to the right when its center is at or beyond that X, and
                        // otherwise to the left.
                        double dmideenheid = ScaleHelper.CorrectX(actie.GetDoubleParValue(0, 512));
                        double dri = actie.GetDoubleParValue(1, 0);
                        var dsch = ScaleHelper.CorrectSize(actie.GetDoubleParValue(2, 100));
                        double dopa = actie.GetDoubleParValue(3, 1);
                        Point ctrlcenter = this.Ctrl.GetCenter();
                        Point poseind = ctrlcenter;
                        // Y stays unchanged. For example, with width 100 the control ends at
                        // CorrectX(1024) + 150 on the right or at -150 on the left.
                        poseind.X = ctrlcenter.X >= dmideenheid ? ScaleHelper.CorrectX(1024) + 1.5 * dsch : -1.5 * dsch;
                        result = AniStarter.CtrlNaar(this.Ctrl, poseind, dri, dsch, dopa, def.StartTijd, def.Duur, callBack);
                    }
                }
            }
            return result;
        }

        public void TestSluit()
        {
            // Closes only when no video is still incomplete and the animation manager reports the
            // end of a close animation.
            if (!IsVideoPlaying && IsEindeVanCloseAnimatie)
            {
                this.Knoppen.RuimopLijst();
                this.Texten.RuimopLijst();
                this.Videos.RuimopLijst();
                this.XamlControls.RuimopLijst();
                this.Ctrl.Remove();
                // Removes the control and its parts but does not destroy the item; RemoveCompleted
                // or Vernietig does that later.
                IsCompleted = true;
            }
        }

        public bool IsEindeVanCloseAnimatie
        {
            get
            {
                return _animatieManager != null && _animatieManager.DoSluitItem;
            }
        }

        public bool IsVideoPlaying
        {
            get
            {
                // Any video not yet Completed counts as playing; with no videos this is false.
                return Videos.FirstOrDefault(x => !x.Completed) != null;
            }
        }

        /// <summary>
        /// Prunes the list first and then adds the item once; a null item only prunes the list.
        /// </summary>
        public static void KeepPopUpImageItem(List<PopUpImageItem> lijst, PopUpImageItem item)
        {
            if (lijst != null)
            {
                RemoveCompleted(lijst);
                if (item != null && !lijst.Contains(item))
                {
                    lijst.Add(item);
                }
            }
        }

        /// <summary>
        /// Called from the scatter item's manipulation handler. Each trigger is checked on its own,
        /// so one manipulation can fire several buttons.
        /// </summary>
        public void EvalPlaatsTrigger()
        {
            foreach (var item in _plaatsTriggers.Items)
            {
                DoPlaatsTrigger(item);
            }
        }

        /// <summary>
        /// Compares the control center with a region, using values corrected for the screen. The
        /// last parameter of each trigger is the button that fires as if pressed.
        /// </summary>
        private void DoPlaatsTrigger(ActionStringItem item)
        {
            bool moetTriggeren = false;
            string knopID = string.Empty;
            var center = Ctrl.GetCenter();
            if (item.ValueIs<enumPopUpImagePlaatsTrigger>(enumPopUpImagePlaatsTrigger.LinksVan))
            {
                double x = ScaleHelper.CorrectX(item.GetDoubleParValue(0, 512));
                knopID = item.GetParValue(1, string.Empty);
                // The line itself counts as left, while RechtsVan needs a center strictly greater,
                // so a center exactly on the line fires only LinksVan.
                moetTriggeren = center.X <= x;
            }
            else if (item.ValueIs<enumPopUpImagePlaatsTrigger>(enumPopUpImagePlaatsTrigger.RechtsVan))
            {
                double x = ScaleHelper.CorrectX(item.GetDoubleParValue(0, 512));
                knopID = item.GetParValue(1, string.Empty);
                moetTriggeren = center.X > x;
            }
            else if (item.ValueIs<enumPopUpImagePlaatsTrigger>(enumPopUpImagePlaatsTrigger.Boven))
            {
                double y = ScaleHelper.CorrectY(item.GetDoubleParValue(0, 384));
                knopID = item.GetParValue(1, string.Empty);
                // Smaller Y is higher on screen in WPF coordinates, so Boven holds for centers at
                // or above the line.
                moetTriggeren = center.Y <= y;
            }
            else if (item.ValueIs<enumPopUpImagePlaatsTrigger>(enumPopUpImagePlaatsTrigger.Onder))
            {
                double y = ScaleHelper.CorrectY(item.GetDoubleParValue(0, 384));
                knopID = item.GetParValue(1, string.Empty);
                moetTriggeren = center.Y > y;
            }
            else if (item.ValueIs<enumPopUpImagePlaatsTrigger>(enumPopUpImagePlaatsTrigger.InHorRange))
            {
                double x1 = ScaleHelper.CorrectX(item.GetDoubleParValue(0, 512));
                double x2 = ScaleHelper.CorrectX(item.GetDoubleParValue(1, 512));
                knopID = item.GetParValue(2, string.Empty);
                // Range bounds are inclusive; the Buiten variants are the exact negation, so the
                // bounds themselves count as inside.
                moetTriggeren = x1 <= center.X && center.X <= x2;
            }
            else if (item.ValueIs<enumPopUpImagePlaatsTrigger>(enumPopUpImagePlaatsTrigger.BuitenHorRange))
            {
                double x1 = ScaleHelper.CorrectX(item.GetDoubleParValue(0, 0));
                double x2 = ScaleHelper.CorrectX(item.GetDoubleParValue(1, 1024));
                knopID = item.GetParValue(2, string.Empty);
                moetTriggeren = !(x1 <= center.X && center.X <= x2);
            }
            else if (item.ValueIs<enumPopUpImagePlaatsTrigger>(enumPopUpImagePlaatsTrigger.InVerRange))
            {
                double y1 = ScaleHelper.CorrectY(item.GetDoubleParValue(0, 384));
                double y2 = ScaleHelper.CorrectY(item.GetDoubleParValue(1, 384));
                knopID = item.GetParValue(2, string.Empty);
                moetTriggeren = y1 <= center.Y && center.Y <= y2;
            }
            else if (item.ValueIs<enumPopUpImagePlaatsTrigger>(enumPopUpImagePlaatsTrigger.BuitenVerRange))
            {
                double y1 = ScaleHelper.CorrectY(item.GetDoubleParValue(0, 0));
                double y2 = ScaleHelper.CorrectY(item.GetDoubleParValue(1, 768));
                knopID = item.GetParValue(2, string.Empty);
                moetTriggeren = !(y1 <= center.Y && center.Y <= y2);
            }
            else if (item.ValueIs<enumPopUpImagePlaatsTrigger>(enumPopUpImagePlaatsTrigger.InCirkel))
            {
                double x1 = ScaleHelper.CorrectX(item.GetDoubleParValue(0, 512));
                double y1 = ScaleHelper.CorrectY(item.GetDoubleParValue(1, 384));
                double r1 = ScaleHelper.CorrectSize(item.GetDoubleParValue(2, 100));
                knopID = item.GetParValue(3, string.Empty);
                var v1 = Point.Subtract(new Point(x1, y1), center);
                double l1 = v1.Length;
                // Distance to the circle center against the radius. For example, with radius 100 a
                // center 80 away fires InCirkel and one 120 away fires BuitenCirkel.
                moetTriggeren = l1 <= r1;
            }
            else if (item.ValueIs<enumPopUpImagePlaatsTrigger>(enumPopUpImagePlaatsTrigger.BuitenCirkel))
            {
                double x1 = ScaleHelper.CorrectX(item.GetDoubleParValue(0, 512));
                double y1 = ScaleHelper.CorrectY(item.GetDoubleParValue(1, 384));
                double r1 = ScaleHelper.CorrectSize(item.GetDoubleParValue(2, 100));
                knopID = item.GetParValue(3, string.Empty);
                var v1 = Point.Subtract(new Point(x1, y1), center);
                double l1 = v1.Length;
                moetTriggeren = l1 > r1;
            }
            // Fires only when the trigger names a button and the condition holds; an unknown ID
            // does nothing.
            if (!string.IsNullOrEmpty(knopID) & moetTriggeren)
            {
                var knop = Knoppen.FirstOrDefault(x => x.Definition.KnopID.IsGelijk(knopID));
                if (knop != null)
                {
                    this.StartKnopAnimaties(knop);
                }
            }
        }

        #region DoStart

        /// <summary>
        /// Needs a ScatterView layer. Ctrl is assigned before the z-order and binder steps because
        /// those use it. Tag and the handler let the static manipulation handler find this item,
        /// and UpdateLayout runs before the open animations so sizes are measured first.
        /// </summary>
        private void DoStartMISANOR(Point pos, double orientatie, double breedte, double opacity, Action callBack)
        {
            ScatterView scatter = DoelLaag as ScatterView;
            if (scatter != null)
            {
                ScatterViewItemBasis ctrl = PopUpImageItem.DoCreateMISANOR(this, Definition);
                PopUpImageItem.DoFormatMISANOR(ctrl, pos, orientatie, breedte, opacity);
                scatter.Items.Add(ctrl);

                Ctrl = ctrl;
                if (this.SourceCtrl.Parent == scatter)
                {
                    // When source and popup share the scatter, the popup goes one level above the
                    // source or one level below it, as StartBovenSourceControl says.
                    int a = Definition.StartBovenSourceControl ? 1 : -1;
                    ctrl.ZIndex = (this.SourceCtrl as ScatterViewItem).ZIndex + a;
                }
                if (Definition.BindToSource)
                {
                    this.SourceBinder = new MisanorBinder(ctrl);
                }
                ctrl.CanMove = Definition.CanMove;
                ctrl.CanRotate = Definition.CanRotate;
                ctrl.CanScale = Definition.CanScale;
                this._plaatsTriggers = ActionString.Create<enumPopUpImagePlaatsTrigger>(this.Definition.PlaatsTrigger);
                ctrl.Tag = this;
                ctrl.ContainerManipulationCompleted += Misanor_ContainerManipulationCompleted;
                Ctrl.UpdateLayout();
                StartOpenAnimaties();
            }
        }

        /// <summary>
        /// Static, so it finds the item through the Tag; Vernietig clears the Tag and unsubscribes.
        /// </summary>
        static void Misanor_ContainerManipulationCompleted(object sender, ContainerManipulationCompletedEventArgs e)
        {
            var misanor = sender as ScatterViewItemBasis;
            if (misanor != null)
            {
                PopUpImageItem tag = misanor.Tag as PopUpImageItem;
                if (tag != null)
                {
                    tag.EvalPlaatsTrigger();
                }
            }
        }

        /// <summary>
        /// Draws the parts on the scatter item's main canvas in the order videos, XAML controls,
        /// buttons, texts; later children draw over earlier ones. Each part is also added to the
        /// item's list, so the item can find and clean it later.
        /// </summary>
        private static ScatterViewItemBasis DoCreateMISANOR(PopUpImageItem knopContext, DefPopUpImage def)
        {
            ScatterViewItemBasis ctrl = new ScatterViewItemBasis(def.TekenBreedte, -1, def.Plaatje);
            Canvas canvas = ctrl.MainCanvas;
            double canvasBreedte = canvas.Width;
            double ctrlHoogte = canvas.GetHW();

            foreach (var item in def.Videos)
            {
                PopUpImageVideo video = new PopUpImageVideo(knopContext, item);
                video.Teken(canvas, canvasBreedte, ctrlHoogte);
                knopContext.Videos.Add(video);
            }

            var voorwerpen = PopUpImageItem.GetVoorwerpen(knopContext);
            foreach (var item in def.XamlControls)
            {
                var xamlCtrl = new PopUpImageXamlControl(knopContext, item);
                xamlCtrl.Teken(voorwerpen, canvas, canvasBreedte, ctrlHoogte);
                knopContext.XamlControls.Add(xamlCtrl);
            }

            foreach (var item in def.Knoppen)
            {
                var knop = new PopUpImageKnop(knopContext, item);
                knop.Teken(canvas, canvasBreedte, ctrlHoogte);
                knopContext.Knoppen.Add(knop);
            }

            foreach (var item in def.Texts)
            {
                var text = new PopUpImageText(knopContext, item, canvas);
                text.Teken(canvas, canvasBreedte, ctrlHoogte);
                knopContext.Texten.Add(text);
            }
            return ctrl;
        }

        private static ScatterViewItemBasis DoFormatMISANOR(ScatterViewItemBasis misanor, Point pos, double orientatie, double breedte, double opacity)
        {
            // Height follows from the height/width ratio. For example, a ratio of 0.75 and a width
            // of 400 give a height of 300, keeping the aspect.
            double hw = misanor.GetHW();
            misanor.Width = breedte;
            misanor.Height = breedte * hw;
            misanor.Orientation = orientatie;
            misanor.Center = pos;
            misanor.Opacity = opacity;
            return misanor;
        }

        /// <summary>
        /// The Canvas counterpart of DoStartMISANOR; it sets no manipulation flags, placement
        /// triggers or manipulation handler, so EvalPlaatsTrigger is never reached for this kind.
        /// </summary>
        private void DoStartViewbox(Point pos, double orientatie, double breedte, double opacity, Action callBack)
        {
            Canvas canvas = DoelLaag as Canvas;
            if (canvas != null)
            {
                Viewbox ctrl = PopUpImageItem.DoCreateViewbox(this, Definition);
                if (ctrl != null)
                {
                    PopUpImageItem.DoFormatViewBox(ctrl, pos, orientatie, breedte, opacity);
                    canvas.Children.Add(ctrl);

                    Ctrl = ctrl;
                    if (this.SourceCtrl.Parent == canvas)
                    {
                        int a = Definition.StartBovenSourceControl ? 1 : -1;
                        // Same one-level-above or one-level-below rule as for scatter items, but
                        // through the Panel z-index.
                        var ind = Panel.GetZIndex(this.SourceCtrl) + a;
                        Panel.SetZIndex(ctrl, ind);
                    }
                    if (Definition.BindToSource)
                    {
                        this.SourceBinder = new MisanorBinder(ctrl);
                    }
                    Ctrl.UpdateLayout();
                    StartOpenAnimaties();
                }
            }
        }

        /// <summary>
        /// Same part order as DoCreateMISANOR, on a canvas sized to the image. The Viewbox then scales
        /// the whole canvas to the width set in DoFormatViewBox. Returns null when the image cannot
        /// be created.
        /// </summary>
        private static Viewbox DoCreateViewbox(PopUpImageItem knopContext, DefPopUpImage def)
        {
            Viewbox result = null;
            var img = Lib.Images.CreateImage(def.Plaatje, def.TekenBreedte);
            if (img != null)
            {
                // The canvas takes the image's size, so part positions are computed against the
                // same width and height ratio as on a scatter item.
                Canvas canvas = new Canvas
                {
                    Width = img.Width,
                    Height = img.Height
                };
                canvas.Children.Add(img);

                double canvasBreedte = canvas.Width;
                double ctrlHoogte = canvas.GetHW();

                foreach (var item in def.Videos)
                {
                    PopUpImageVideo video = new PopUpImageVideo(knopContext, item);
                    video.Teken(canvas, canvasBreedte, ctrlHoogte);
                    knopContext.Videos.Add(video);
                }
                var voorwerpen = PopUpImageItem.GetVoorwerpen(knopContext);
                foreach (var item in def.XamlControls)
                {
                    var xamlCtrl = new PopUpImageXamlControl(knopContext, item);
                    xamlCtrl.Teken(voorwerpen, canvas, canvasBreedte, ctrlHoogte);
                    knopContext.XamlControls.Add(xamlCtrl);
                }

                foreach (var item in def.Knoppen)
                {
                    var knop = new PopUpImageKnop(knopContext, item);
                    knop.Teken(canvas, canvasBreedte, ctrlHoogte);
                    knopContext.Knoppen.Add(knop);
                }

                foreach (DefPopUpImageText item in def.Texts)
                {
                    PopUpImageText text = new PopUpImageText(knopContext, item, canvas);
                    text.Teken(canvas, canvasBreedte, ctrlHoogte);
                    knopContext.Texten.Add(text);
                }
                // The Viewbox wraps the canvas only after all parts are drawn.
                result = new Viewbox();
                result.Child = canvas;
            }
            return result;
        }

        /// <summary>
        /// A Viewbox has no Orientation or Center properties, so it uses the SetOrientation and
        /// SetCenter extensions; height again follows the canvas height/width ratio.
        /// </summary>
        private static Viewbox DoFormatViewBox(Viewbox vb, Point pos, double orientatie, double breedte, double opacity)
        {
            var canvas = vb.Child as Canvas;
            double hw = canvas.GetHW();
            vb.Width = breedte;
            vb.Height = breedte * hw;
            vb.SetOrientation (orientatie);
            vb.SetCenter (pos);
            vb.Opacity = opacity;
            return vb;
        }
        #endregion DoStart
    }
}
