/*
 * Builds an interactive scatter-view item from a VoorwerpDef. Teken places it on a level layer,
 * sizes it, and attaches optional texts, XAML or ranking-list controls, an input pad, a two-layer
 * sliding button, bells and pop-up images. Touch, mouse, input-pad and counter events all feed one
 * press cycle, StartIndrukken followed by VoltooiIndrukken, which shrinks and restores the item,
 * plays a sound, advances counters, and then either starts knop animations or hands KnopActies to
 * the parent VoorwerpManager. Animations alternate between a default and a reverse trigger list,
 * and each finished animation offers an eindeAnimatie trigger so chains can continue. Visibility
 * and hit-testing are recomputed from the definition plus the level-completed, transition, press
 * and input-done flags; Teken must run after construction, and Vernietig releases animations,
 * child controls and the links to the definition and parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro {
    /// <summary>
    /// Implements IInvoerPad, so an input pad created for this item can report back through
    /// InputDone and the score methods below.
    /// </summary>
    public class VoorwerpMISANOR : ScatterViewItemBasis, IInvoerPad {

        #region fields
        /// <summary>
        /// Owning manager; it supplies counters, knop actions, the level and the object list, and
        /// is set to null by Vernietig.
        /// </summary>
        private VoorwerpManager _parent;
        private InvoerPadManager _invoerPadManager;
        private VoorwerpDef _def;
        public ActionString KnopActies;
        private Viewbox _tekstContainer;
        private Viewbox _ctrlInvoerPad;
        /// <summary>
        /// Non-null exactly while an animation runs; IsAnimating and every trigger check depend on
        /// it, so it must be cleared when an animation ends.
        /// </summary>
        private VoorwerpAnimatie _curAnimatie;
        /// <summary>
        /// The two sliding layers are public so external touch handlers can reach them; they are
        /// only created when the definition is a schuifknop.
        /// </summary>
        public SpriteImage SchuifImgBovenLaag;
        public SpriteImage SchuifImgOnderLaag;
        /// <summary>
        /// Touch control in effect when the slider is at rest; StartUitschuiven and StartInschuiven
        /// swap TouchPlaatjeControl, and InschuivenCompleted_Completed restores this one.
        /// </summary>
        private SpriteImage _rustLaag;
        private DoubleAnimation _schuifTijdLijn;
        /// <summary>
        /// Two-second timer that closes an opened slider automatically; touching the lower layer
        /// stops it first so it cannot fire during a manual close.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _wachtKlok;
        /// <summary>
        /// Animated from 0 to 1 to slide the layers from rest to active position; its change
        /// callback moves the layers, so the value itself is only a progress fraction.
        /// </summary>
        public static readonly DependencyProperty UitschuifValueProperty = DependencyProperty.RegisterAttached(
                                                            "UitschuifValue", typeof(double), typeof(VoorwerpMISANOR),
                                                            new PropertyMetadata(1.0, UitschuifValueChanged));

        /// <summary>
        /// Mirror of UitschuifValue for sliding back; a separate property keeps the held end value
        /// of one animation from blocking the next change callback of the other.
        /// </summary>
        public static readonly DependencyProperty InschuifValueProperty = DependencyProperty.RegisterAttached(
                                                            "InschuifValue", typeof(double), typeof(VoorwerpMISANOR),
                                                            new PropertyMetadata(1.0, InschuifValueChanged));
        /// <summary>
        /// True once the counter has reached its end state; it stops the simulated press in
        /// UpdateTeller from repeating on every later update inside that state.
        /// </summary>
        public bool TellerCompleted { get; private set; }
        /// <summary>
        /// Canvas.Left positions of the upper and lower slider layers at rest and when slid out,
        /// computed once in MaakSchuifKnop.
        /// </summary>
        private double _bovenlaagLeftRust, _bovenlaagLeftActief, _onderlaagLeftRust, _onderlaagLeftActief;
        #endregion

        #region fields xaml
        /// <summary>
        /// Placeholder in XAML text that CreateXaml and UpdateXaml replace with Def.ParentNodeIndex
        /// before processing.
        /// </summary>
        public const string cXamlParentNodeIndex = "{_ParentNodeIndex_}";
        #endregion

        /// <summary>
        /// Bells and pop-ups started from this item; completed ones are pruned before each new
        /// start and the rest are cleaned up in Vernietig.
        /// </summary>
        private List<SpelBelItem> _belItems = new List<SpelBelItem>();
        private List<PopUpImageItem> _popupItems = new List<PopUpImageItem>();
        /// <summary>
        /// Direction of the last started animation; it flips on every start, so the first animation
        /// plays in the default direction and the next one looks in the reverse list.
        /// </summary>
        private bool _prevAniRichtingIsDefault = false;
        private List<string> _defaultAnimaties = new List<string>();
        private List<string> _reverseAnimaties = new List<string>();
        /// <summary>
        /// Press state: _isIngedrukt is true between StartIndrukken and VoltooiIndrukken,
        /// _isLosgelaten becomes true after a completed press and drives visibility of verdwijnknop
        /// items.
        /// </summary>
        private bool _levelVoltooid = false, _levelOvergangGestart = false, _isIngedrukt = false, _isLosgelaten = false;
        /// <summary>
        /// Last counter value passed through UpdateTeller for an item with an input pad; shown on
        /// the pad only for ranking-list input.
        /// </summary>
        private int _curScore = 0;
        private bool _invoerPadDone = false;
        /// <summary>
        /// Pipe-separated initial text for the input pad, assembled from InvoerPadSource items in
        /// ProcessInvoerPadSource.
        /// </summary>
        private string _invoerPadStartTekst = string.Empty;
        /// <summary>
        /// Distinguishes a slide-back caused by touching the lower layer, which must fire a press,
        /// from one caused by the timer, which must not.
        /// </summary>
        private bool _schuifKnopGeklikt = false;

        // constructor
        public VoorwerpMISANOR(VoorwerpManager parent, VoorwerpDef def)
            : base (def.TekenBreedte, def.TekenHoogte, def.PlaatjePad) {
            // The item starts hidden and not hit-testable; Teken later decides visibility and
            // touchability, so it has no visible effect before that call.
            this._parent = parent;
            this._invoerPadManager = parent.InvoerPaden;
            this._def = def;
            TellerCompleted = false;

            // Parses the definition's action string once so the parent can run these actions on
            // each completed press.
            KnopActies = ActionString.Create<enumAppActie>(def.KnopActies);
            Visibility = System.Windows.Visibility.Hidden;
            IsHitTestVisible = false;
            ContainerActivated += VoorwerpMISANOR_ContainerActivated;
            ContainerDeactivated += VoorwerpMISANOR_ContainerDeactivated;
        }
        #region public Methods
        /// <summary>
        /// Clears the orientation animation, bells, pop-ups and child viewboxes; after this _def is
        /// null, which StartRotating checks because container events can still arrive.
        /// </summary>
        public override void Vernietig() {
            _curAnimatie = Wisser.RuimOp<VoorwerpAnimatie>(_curAnimatie);
            BeginAnimation(OrientationProperty, null);

            Wisser.RuimopLijst<SpelBelItem>(_belItems);
            Wisser.RuimopLijst<PopUpImageItem>(_popupItems);
            Lib.Controls.Remove<Viewbox>(XamlControl);
            Lib.Controls.Remove<Viewbox>(_tekstContainer);
            Lib.Controls.Remove<Viewbox>(_ctrlInvoerPad);
            KnopActies = Wisser.RuimOp<ActionString>(KnopActies);
            _def = null;
            _parent = null;
        }
        /// <summary>
        /// Only advances the counter through the parent; the counter ID argument is not used here.
        /// </summary>
        public void KlokTick(string tellerID) {
            _parent.NextTellerValue(this);
        }
        /// <summary>
        /// Restarts continuous rotation from the current angle once the user lets go of the
        /// container.
        /// </summary>
        private void VoorwerpMISANOR_ContainerDeactivated(object sender, System.Windows.RoutedEventArgs e) {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (misanor != null) {
                misanor.StartRotating();
            }
        }
        /// <summary>
        /// Reads the animated angle first, removes the animation, then stores that angle as the
        /// local value; without this order the item would jump back to its unanimated orientation
        /// when touched.
        /// </summary>
        private void VoorwerpMISANOR_ContainerActivated(object sender, System.Windows.RoutedEventArgs e) {
            double cur = ActualOrientation;
            BeginAnimation(OrientationProperty, null);
            this.Orientation = cur;
        }
        /// <summary>
        /// Null-tolerant helper so callers can destroy items from lists that may contain null
        /// entries.
        /// </summary>
        public static void VernietigVoorwerp(VoorwerpMISANOR voorwerp) {
            if (voorwerp != null) {
                voorwerp.Vernietig();
            }
        }
        /// <summary>
        /// Must run once after construction: adds the item to its layer, sets start geometry, then
        /// builds optional children; animations, manipulability and visibility are decided last
        /// because they read the state set above.
        /// </summary>
        public void Teken(LevelBase level, VoorwerpManager voorwerpen) {
            // teken op scatterview
            var scatterView = level.GetCombinatieLaag(_def.LaagIndex);
            // Added to the scatter view before sizing, so the size and center below are applied to
            // an item already in the layer.
            scatterView.Items.Add(this);

            InitTeksten(_def);

            // initialiseer uitgangspositie
            this.Width = _def.HasAnimatie ? _def.AniStartBreedte : _def.Breedte;
            this.Height = _def.HasAnimatie ? _def.AniStartHoogte : _def.Hoogte;
            this.Center = _def.HasAnimatie ? _def.AniStartCenter : _def.Center;
            this.Orientation = _def.HasAnimatie ? _def.AniStartOrientation : _def.VoorwerpOrientation;
            this.Opacity = _def.HasAnimatie ? _def.AniStartOpacity : _def.Opacity;
            this.CanMove = _def.CanMove;
            this.CanRotate = _def.CanRotate;
            this.CanScale = _def.CanScale;

            // The limits never cut into the start size: Width 300 with MinSize 100 gives MinWidth
            // 100, but Width 80 gives MinWidth 80; MaxSize works the same way with Math.Max.
            if (_def.MinSize > 0) {
                MinWidth = Math.Min(Width, _def.MinSize);
                MinHeight = Math.Min(Height, _def.MinSize);
            }
            if (_def.MaxSize > 0) {
                MaxWidth = Math.Max(Width, _def.MaxSize);
                MaxHeight = Math.Max(Height, _def.MaxSize);
            }

            Voorwerpen.AddGeluidHandlers(this);
            // Builds both slider layers; must follow the sizing above because layer positions are
            // derived from this.Width and this.Height.
            if (_def.IsSchuifKnop) {
                MaakSchuifKnop();
            }

            // teken een eventuele xamlcontrol
            if (_def.XamlControlFile != string.Empty) {
                // A XAML control file takes priority; without one a ranking-list XAML is drawn if
                // the definition names one.
                TekenXamlControl(voorwerpen);
            } else {
                InitRanglijst();
                TekenXamlRanglijst(voorwerpen);
            }
            InitRanglijst();

            // maak koppeling van bellen
            _parent.ParentLevel.SpelBellen.Register(_def.SpelBelCodes, new string[0], StartSpelBellen);
            // Bells and pop-up images are registered with the level using this item's codes and
            // IDs, with StartSpelBellen and StartPopUpImage as callbacks.
            _parent.ParentLevel.PopUpManager.Register(_def.PopUpImageIDs, new string[0], StartPopUpImage);

            // maak inactiefresetter
            if (_def.IsInactiefResetter) {
                // A resetter item is shrunk to 1 by 1 and moved off-screen; later calls in Teken
                // may still change its hit-testing and visibility.
                MaakActivityResetter();
            }
            Voorwerpen.AddKnopHandlers(this);
            // Creates the input pad after the knop handlers, so a pad, when present, is added to
            // MainCanvas after texts, slider layers and XAML.
            InitInvoerPad(_def);

            // initialiseer animaties
            StartRotating();
            // Image controls with several sources start their own ticking here.
            if (TouchPlaatjeControl != null && TouchPlaatjeControl.IsMultiSource) {
                TouchPlaatjeControl.StartSelfTicking();
            }
            // Trigger lists are built before the two updates below because UpdateZichtbaarheid
            // reads IsAnimating and the animation direction.
            InitAnimaties();
            UpdateManipuleerbaarheid();
            UpdateZichtbaarheid();
        }
        /// <summary>
        /// Receives every counter change and acts only when the counter ID matches, ignoring case;
        /// the raw value is transformed by modulo, division and absolute value before it is used.
        /// </summary>
        public void UpdateTeller(string tellerID, int tellerWaarde, bool isInitialisatie) {
            if (_def.TellerID.ToUpper() == tellerID.ToUpper()) {
                // zorg dat de teller verwerkt kan worden
                // modulo
                if (_def.TellerModulo != Int32.MinValue) { 
                    // Int32.MinValue means no modulo. A modulo of -1 reduces the value to its
                    // sign, so -7 gives -1 and 12 gives 1; any other modulo keeps the remainder,
                    // so 23 with modulo 10 gives 3 and -23 gives -3.
                    if (_def.TellerModulo == -1) {
                        if (tellerWaarde < 0) {
                            tellerWaarde = -1;
                        } else if (tellerWaarde > 0) {
                            tellerWaarde = 1;
                        } else {
                            tellerWaarde = 0;
                        }
                    } else {
                        tellerWaarde %= _def.TellerModulo;
                    }
                }
                // delen
                if (_def.TellerDiv != Int32.MinValue) {
                    // Integer division, applied after modulo: 23 with modulo 10 and TellerDiv 2
                    // gives 3 / 2 = 1.
                    tellerWaarde = tellerWaarde / _def.TellerDiv;
                }
                if (_def.TellerAbs) {
                    tellerWaarde = Math.Abs(tellerWaarde);
                }
                // Items with an input pad remember the transformed value so ShowScoreOnInvoerPad
                // can show it later.
                if (_def.InvoerPadID != string.Empty) {
                    SetInvoerPadScore(tellerWaarde);
                }
                if (IsTeller) {
                    // The image file is named from TellerPrefix plus the value, so prefix "n" and
                    // value 3 give "n3.png"; a slider puts it on the lower layer, scaled to the
                    // item width.
                    if (this.IsSchuifKnop) {
                        // gebruik .png om transparanie te blijven ondersteunen
                        var fileName = _def.TellerPrefix + tellerWaarde.ToString() + ".png";
                        string path = Path.Combine(_def.PlaatjesDir, fileName);
                        BitmapImage bmp = GetBitmapImage(path, this.Width);
                        if (bmp != null) {
                            if (SchuifImgOnderLaag != null) {
                                SchuifImgOnderLaag.Source = bmp;
                            }
                        }
                    } else {
                        // Other counter items keep the extension of their own image and fall back
                        // to .png when the image path has none.
                        var ext =Path.GetExtension(_def.PlaatjePad);
                        ext = ext == string.Empty ? ".png" : ext;
                        var fileName = _def.TellerPrefix + tellerWaarde.ToString() + ext;
                        var path = Path.Combine(_def.PlaatjesDir, fileName);
                        TouchPlaatjeControl.DoProcessPad(path, -1);
                    }
                }
                // The end state holds when the value is outside the open range
                // TellerMin..TellerMax or equals TellerEind. With min 0, max 10 and end 5: 3 is
                // not an end, 5, 10 and -1 are.
                bool tellerEind = !(TellerMax > tellerWaarde && TellerMin < tellerWaarde) || TellerEind == tellerWaarde; // stop bij einde of bij timer-out
                // Entering the end state simulates a full press with triggerIsTeller set, so only
                // tellerrespons items run their knop actions from it.
                if (tellerEind && !TellerCompleted) { // eindwaarde bereikt, maar was nog niet bereikt
                    TellerCompleted = true;
                    StartIndrukken();
                    VoltooiIndrukken(true);
                } else if (!tellerEind && TellerCompleted) {
                    TellerCompleted = false;
                }
            }
        }
        /// <summary>
        /// Starts the knop actions on any change of the matching counter, but only for items whose
        /// trigger is tellerwijziging; the old and new values are not used.
        /// </summary>
        public void StartTellerChangeActions(string tellerID, int oldValue, int newValue) {
            if (Lib.IsGelijk(Def.TellerID, tellerID)) {
                if (Def.KnopTrigger == enumKnopTrigger.tellerwijziging) {
                    this.StartKnopActies();
                }
            }
        }
        /// <summary>
        /// Spins the item forever starting from its current orientation. VoorwerpOmlooptijd 4 turns
        /// +360 degrees every 4 seconds; -4 turns -360 degrees every 4 seconds; 0 starts nothing
        /// and leaves any running orientation animation in place.
        /// </summary>
        public void StartRotating() {
            if (this._def == null) { // gebbeurt bij afsluiten
                return;
            }
            if (this._def.VoorwerpOmlooptijd > 0) {
                DoubleAnimation myDoubleAnimation = new DoubleAnimation();

                // toereKlok voor het rondjes draaien met de orientation
                myDoubleAnimation.Duration = TimeSpan.FromSeconds(_def.VoorwerpOmlooptijd);
                myDoubleAnimation.From = this.Orientation;
                myDoubleAnimation.To = this.Orientation + 360;
                myDoubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
                BeginAnimation(OrientationProperty, myDoubleAnimation);
            } else if (this._def.VoorwerpOmlooptijd < 0) {
                DoubleAnimation myDoubleAnimation = new DoubleAnimation();

                // toereKlok voor het rondjes draaien met de orientation
                myDoubleAnimation.Duration = TimeSpan.FromSeconds(-1.0d * _def.VoorwerpOmlooptijd);
                myDoubleAnimation.From = this.Orientation;
                myDoubleAnimation.To = this.Orientation - 360;
                myDoubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
                BeginAnimation(OrientationProperty, myDoubleAnimation);
            }
        }
        /// <summary>
        /// Removes the orientation animation; the orientation falls back to its local value, not
        /// the last animated angle.
        /// </summary>
        public void StopRotating() {
            BeginAnimation(OrientationProperty, null);
        }
        /// <summary>
        /// Plays the touch sound only when the definition exists and has a code.
        /// </summary>
        public void StartAanraakGeluid() {
            if (_def != null) {
                if (_def.AanraakGeluidCode != string.Empty) {
                    GeluidManager.StartGeluid(_def.AanraakGeluidCode);
                }
            }
        }
        public void startLaatLosGeluid() {
            if (_def != null) {
                if (!string.IsNullOrEmpty(_def.LaatLosGeluidCode)) {
                    GeluidManager.StartGeluid(_def.LaatLosGeluidCode);
                }
            }
        }

        /// <summary>
        /// Prunes finished bells, then starts the new one scaled by current width over defined
        /// width: Width 150 with Breedte 100 gives factor 1.5.
        /// </summary>
        public void StartSpelBellen(SpelBelItem item) {
            SpelBelItem.RemoveCompleted(_belItems);
            if (item != null) {
                _belItems.Add(item);
                double factor = Width / this.Def.Breedte;
                item.Start(this, factor);
            }

        }

        /// <summary>
        /// Counts only live pop-ups with this ID that are neither destroyed nor completed.
        /// </summary>
        public int GetAantalPopUpImages(string ID) { 
            return (from x in _popupItems where x != null && !x.IsVernietigd && Lib.IsGelijk(x.Definition.PopUpImageID, ID) && !x.IsCompleted select x).Count();
        }
        /// <summary>
        /// Starts the closing animation of every pop-up in the list with a matching ID.
        /// </summary>
        public void SluitVoorwerpPopUpImage(string id)
        {
            var items = from x in _popupItems where Lib.IsGelijk(x.PopUpImageID, id) select x;
            foreach (var item in items)
            {
                if (item != null)
                {
                    item.StartSluitAnimaties();
                }
            }
        }
        /// <summary>
        /// Looks up a template by call string; an unknown call string produces no item and nothing
        /// happens.
        /// </summary>
        public void StartPopUpImage(string callString) {
            PopUpImageItem item = _parent.ParentLevel.PopUpManager.GetItemFromTemplate(callString);
            if (item != null) {
                StartPopUpImage(item);
            }
        }
        /// <summary>
        /// The item is kept both in this list and at the current level, and scaled like the bells
        /// by current width over defined width.
        /// </summary>
        public void StartPopUpImage(PopUpImageItem item) {
            PopUpImageItem.RemoveCompleted(_popupItems);
            if (item != null) {
                PopUpImageItem.KeepPopUpImageItem(_popupItems, item); // item met parent meegeven om altijd alH te kunnen stoppen
                LevelBase level = LevelBase.Current;
                LevelBase.KeepPopUpImageItem(level, item);
                double factor = Width / this.Def.Breedte;
                item.Start(this, factor);
            }
        }
        /// <summary>
        /// After the base processing the text container is resized to follow any scaling of the
        /// item.
        /// </summary>
        public override void ProcessHW() {
            base.ProcessHW();
            if (_tekstContainer != null) {   // teksten resizen
                _tekstContainer.Width = this.Width;
                _tekstContainer.Height = this.Height;
            }
        }
        // hide resetter
        void MaakActivityResetter() {
            Visibility = System.Windows.Visibility.Collapsed;
            IsHitTestVisible = false;
            this.Width = 1;
            this.Height = 1;
            Center = new Point(-1, -1);
        }
        #endregion
        #region animatie
        /// <summary>
        /// Reads the trigger strings from the definition; clearing _curAnimatie here means any
        /// running animation object is dropped without cleanup.
        /// </summary>
        public void InitAnimaties() {
            _curAnimatie = null;
            _defaultAnimaties = GetAniTriggerLijst(_def.AniTrigger, _def.AniCode);
            _reverseAnimaties = GetAniTriggerLijst(_def.AniReverseTrigger, _def.AniCode);
        }
        public bool IsAnimating { get {
            return _curAnimatie != null; 
        }}
        /// <summary>
        /// True only when idle and the last animation played in the default direction, meaning the
        /// item sits at its animated end state.
        /// </summary>
        public bool IsAnimatieCompleted {
            get {
                return !IsAnimating && _prevAniRichtingIsDefault;
            }
        }
        /// <summary>
        /// Starts an animation only when idle and the trigger key is in the list for the next
        /// direction; returns true only for a knop trigger that this item itself sent, so the
        /// caller knows the item handled its own press.
        /// </summary>
        public bool ProcessAnimatieTrigger(VoorwerpManager parent, enumAniTrigger trigger, object[] pars, VoorwerpMISANOR org) {
            bool hit = false; // stopt als het de eigen animatie wordt, moet hoogste zIndex voorwerp zijn, wordt dus hittest gemaakt
            if (!this.IsAnimating) {
                if (CheckAnimatieTrigger(trigger, pars)) {
                    string[] strPars = (from x in pars select x.ToString()).ToArray();
                    DoStartAnimatie(parent, trigger, strPars, org);
                    hit = trigger == enumAniTrigger.knop && org == this; // true bij knop en leidt deze zelf de touch in goede hittestvolgorde
                }
            }
            return hit;
        }
        // alleen voor beginanimatie
        public void StartAnimatie(VoorwerpManager parent) {
            if (!this.IsAnimating) {
                DoStartAnimatie(parent);
            }
        }
        /// <summary>
        /// Picks the list for the direction about to play: after a reverse run, or before any run,
        /// the default list; after a default run, the reverse list.
        /// </summary>
        private bool CheckAnimatieTrigger(enumAniTrigger triggerType, object[] pars) {
            bool b;
            string key = VoorwerpAnimatie.GetTriggerString(triggerType, pars, _def.AniCode);
            if (!_prevAniRichtingIsDefault) {
                b = Lib.BevatString(_defaultAnimaties, key);
            } else {
                b = Lib.BevatString(_reverseAnimaties, key);
            }
            return b;
        }
        /// <summary>
        /// Used for a start animation without trigger matching; it still flips the direction, so a
        /// later trigger will look in the reverse list.
        /// </summary>
        private void DoStartAnimatie(VoorwerpManager parent) {
            _prevAniRichtingIsDefault = !_prevAniRichtingIsDefault;
            Wisser.RuimOp<VoorwerpAnimatie>(_curAnimatie);
            _curAnimatie = new VoorwerpAnimatie(parent, this);
            _curAnimatie.StartAnimatieFromDirectCall(_prevAniRichtingIsDefault);
        }
        /// <summary>
        /// Flips the direction before creating the animation, then lets the trigger type choose the
        /// start method; startLevel and levelCompleted both use StartLevelAnimatie, and other
        /// trigger types create the object without starting it.
        /// </summary>
        private void DoStartAnimatie(VoorwerpManager parent, enumAniTrigger trigger, string[] pars, VoorwerpMISANOR org) {
            _prevAniRichtingIsDefault = !_prevAniRichtingIsDefault;
            Wisser.RuimOp<VoorwerpAnimatie>(_curAnimatie);
            _curAnimatie = new VoorwerpAnimatie(parent, this);

            if (trigger == enumAniTrigger.startLevel) {
                _curAnimatie.StartLevelAnimatie(_prevAniRichtingIsDefault, pars, org);
            } else if (trigger == enumAniTrigger.knop) {
                _curAnimatie.StartKnopAnimatie(_prevAniRichtingIsDefault, pars, org);
            } else if (trigger == enumAniTrigger.eindeAnimatie) {
                _curAnimatie.StartNextAnimtatie(_prevAniRichtingIsDefault, pars, org);
            } else if (trigger == enumAniTrigger.levelCompleted) {
                _curAnimatie.StartLevelAnimatie(_prevAniRichtingIsDefault, pars, org);
            }
        }
        /// <summary>
        /// Clears the current animation before anything else, because ProcessAnimatieTrigger only
        /// starts a new animation when IsAnimating is false.
        /// </summary>
        public void AnimatieCompletedHandler() {
            _curAnimatie = Wisser.RuimOp<VoorwerpAnimatie>(_curAnimatie);
            UpdateZichtbaarheid();
            // Offers an eindeAnimatie trigger carrying this item's AniCode, so an animation
            // configured to follow this one can start immediately.
            ProcessAnimatieTrigger(_parent, enumAniTrigger.eindeAnimatie, new object[] { _def.AniCode }, this ); // evt volgende afgeleverde animaties doen
        }
        /// <summary>
        /// Splits a pipe-separated trigger string after lowering its case and turns each part into
        /// a key with the animation code; an empty string yields an empty list, so the item never
        /// matches a trigger in that direction.
        /// </summary>
        public static List<string> GetAniTriggerLijst(string triggerString, string voorwerpAniCode) {
            List<string> lijst = new List<string>();
            if (triggerString != string.Empty) {
                triggerString = triggerString.ToLower();
                string[] triggers = triggerString.Split(new char[] { '|' });
                string[] typeNames = System.Enum.GetNames(typeof(enumAniTrigger));
                typeNames = Lib.MaakKleineLetters(typeNames).ToArray();
                foreach (string trigger in triggers) {
                    string key = VoorwerpAnimatie.GetTriggerString(trigger, voorwerpAniCode);
                    lijst.Add(key);
                }
            }
            return lijst;
        }
        #endregion

        #region belAnimatie
        public bool HasBelAnimatie { get; private set; }
        public Point BelCenter { get; private set; }
        #endregion

        #region pre ranglijst
        /// <summary>
        /// After the level ends, items tied to the completed state are shown, hidden, enabled or
        /// disabled.
        /// </summary>
        public void DoActieLevelEinde() {
            _levelVoltooid = true;
            UpdateZichtbaarheid();
            UpdateManipuleerbaarheid();
        }
        #endregion
        #region overgang
        /// <summary>
        /// Once a level transition starts, UpdateManipuleerbaarheid turns off hit-testing for every
        /// item regardless of its type.
        /// </summary>
        public void DoActieStartLevelOvergang() {
            _levelOvergangGestart = true;
            UpdateZichtbaarheid();
            UpdateManipuleerbaarheid();
        }
        #endregion

        #region properties
        public VoorwerpDef Def {
            get { return _def; }
        }
        public bool BlokTouch {
            get {
                return _def.BlokTouch;
            }
        }
        public string TellerID {
            get {
                return _def.TellerID;
            }
        }
        public bool IsSchuifKnop {
            get {
                return _def.IsSchuifKnop;
            }
        }
        public bool IsTelknop {
            get {
                return _def.IsTelKnop;
            }
        }
        public bool IsTeller {
            get {
                return _def.IsTeller;
            }
        }
        public bool TellerIsGlobal {
            get {
                return _def.TellerIsGlobal;
            }
        }
        public string TellerDataPad {
            get {
                return _def.TellerDataPad;
            }
        }
        public int TellerStartWaarde {
            get { return _def.TellerStartWaarde; }
        }
        public int TellerStap {
            get { return _def.TellerStap; }
        }
        public int TellerStapRandom {
            get { return _def.TellerStapRandom; }
        }
        public int TellerMin {
            get { return _def.TellerMin; }
        }
        public int TellerMax {
            get {
                return _def.TellerMax;
            }
        }
        public int TellerEind {
            get {
                return _def.TellerEind;
            }
        }
        public int KlokInterval {
            get {
                return _def.KlokInterval;
            }
        }
        /// <summary>
        /// A raw delta rotated by orientation 0 is added unrotated.
        /// </summary>
        public void UpdateCenterIfDefault(Point center) {
            UpdateCenterIfDefault(center, false, 0);
        }
        /// <summary>
        /// Only items whose definition uses the default center follow the given point; the raw
        /// delta is rotated by the parent orientation first, so (10, 0) at 90 degrees adds (0, 10).
        /// </summary>
        public void UpdateCenterIfDefault(Point center,  bool addRawDeltaValues, double parentOrientation) {
            if (_def.HasDefaultCenter) {
                Point rawDeltaValues = new Point(_def.RawDeltaX, _def.RawDeltaY);
                RotateTransform rt = new RotateTransform(parentOrientation);
                rawDeltaValues = rt.Transform(rawDeltaValues);

                center.X += rawDeltaValues.X;
                center.Y += rawDeltaValues.Y;

                // Writes the result back into the definition so later resets of the center use the
                // moved position.
                _def.Center = center;
                this.Center = center; // moet direct om knoppen met relatieve center aanroepen goed te doen
            }
        }
        /// <summary>
        /// Like the center, the orientation is only overridden when the definition uses its
        /// default.
        /// </summary>
        public void UpdateOrientatieIfDefault(double orientatie) {
            if (_def.HasDefaultOrientatie) {
                _def.Orientation = orientatie;
                this.Orientation = orientatie; // moet direct om knoppen met relatieve center aanroepen goed te doen
            }
        }
        public void UpdateSizeIfDefault(double breedte, double hoogte) {
            if (_def.HasDefaultSize) {
                SetSize(breedte, hoogte);
            }
        }
        public void SetSize(double breedte, double hoogte) {
            Width = breedte;
            Height = hoogte;
        }
        /// <summary>
        /// The first matching rule wins: a hidden period, a running transition or a finished input
        /// pad disable touch before any knop type is considered, and an item that cannot move,
        /// scale or rotate and has no knop role ends up untouchable.
        /// </summary>
        private void UpdateManipuleerbaarheid() {
            bool zichtbaar = true;
            if (_def.ManipuleerbaarheidsType == enumPeriode.Altijd) {
                zichtbaar = true;
            } else if (_def.ManipuleerbaarheidsType == enumPeriode.TotIsUitgespeeld) {
                zichtbaar = !_levelVoltooid;
            } else if (_def.ManipuleerbaarheidsType == enumPeriode.NaIsUitgespeeld) {
                zichtbaar = _levelVoltooid;
            }
            if (!zichtbaar) {
                IsHitTestVisible = false;
            } else if (_levelOvergangGestart) {
                IsHitTestVisible = false;
            } else if (IsInvoerPad) {
                IsHitTestVisible = !_invoerPadDone;
            } else if (Def.KnopTrigger == enumKnopTrigger.indrukknop) {
                IsHitTestVisible = true;
            } else if (Def.KnopTrigger == enumKnopTrigger.aanraakknop) {
                IsHitTestVisible = true;
            } else if (Def.KnopTrigger == enumKnopTrigger.schuifknop) {
                IsHitTestVisible = true;
            } else if (Def.KnopTrigger == enumKnopTrigger.toets) {
                IsHitTestVisible = true;
            } else if (BlokTouch) {
                IsHitTestVisible = true;
            } else if (IsTelknop) {
                IsHitTestVisible = true;
            } else if (_def.IsInactiefResetter) {
                IsHitTestVisible = true;
            } else if (CanScale || CanMove || CanRotate) {
                IsHitTestVisible = true;
            } else {
                IsHitTestVisible = false;
            }
        }
        /// <summary>
        /// Visibility is built in layers: the period rule, then the animation gate, then knop and
        /// input-pad rules; each later layer reads the result so far through IsZichtbaar.
        /// </summary>
        public void UpdateZichtbaarheid() {
            if (_def.ZichtbaarheidsType == enumPeriode.Altijd) {
                IsZichtbaar = true;
            } else if (_def.ZichtbaarheidsType == enumPeriode.TotIsUitgespeeld) {
                IsZichtbaar = !_levelVoltooid;
            } else if (_def.ZichtbaarheidsType == enumPeriode.NaIsUitgespeeld) {
                IsZichtbaar = _levelVoltooid;
            }
            // Without an animation or while one runs the period result stands; at the animated end
            // state AniZichtbaarNaEinde applies, otherwise AniZichtbaarVoorStart.
            if (!_def.HasAnimatie) {
            } else if (IsAnimating) { // geen effect op IsZichtbaar bij animatie
            } else if (IsAnimatieCompleted ) {
                IsZichtbaar = IsZichtbaar &&  _def.AniZichtbaarNaEinde;
            } else {
                IsZichtbaar = IsZichtbaar &&  _def.AniZichtbaarVoorStart;
            }
            // A verdwijnknop replaces all earlier results: it is visible until a press completes
            // and again after ReleaseKnop.
            if (_def.IsVerdwijnKnop) {
                IsZichtbaar = !_isLosgelaten;
            } else if (!string.IsNullOrEmpty(_def.InvoerPadID)) {
                if (VerbergNaInputDone) {
                    IsZichtbaar = IsZichtbaar && !_invoerPadDone;
                }
            }
        }
        /// <summary>
        /// Reads as true only for Visible, so the Hidden state set by the constructor also counts
        /// as not visible; setting false collapses the item rather than hiding it.
        /// </summary>
        public bool IsZichtbaar {
            get {
                return Visibility == System.Windows.Visibility.Visible;
            }
            private set {
                if (value) {
                    Visibility = System.Windows.Visibility.Visible;
                    if (this.IsXamlControl) {
                        // update XamlControl als deze voorwerp weer zichtbaar wordt gemaakt
                        UpdateXaml(_parent);
                    }
                } else {
                    Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region invoer
        public bool IsInvoerPadRanglijstInvoer { get; private set; }
        public bool IsInvoerPadTellerVeldInvoer { get; private set; }
        public string InvoerPadTellerID { get; private set; }
        public bool VerbergNaInputDone { get; private set; }
        /// <summary>
        /// An input pad exists only when the manager returned a control for the definition's pad
        /// ID.
        /// </summary>
        public bool IsInvoerPad { get { return _ctrlInvoerPad != null; } }

        /// <summary>
        /// Resets the input flags, asks the manager for a pad, and when one is returned adds it to
        /// MainCanvas scaled to the item, reads target and source settings, and fills in the start
        /// text.
        /// </summary>
        private void InitInvoerPad(VoorwerpDef def) {
            IsInvoerPadRanglijstInvoer = false;
            IsInvoerPadTellerVeldInvoer = false;
            InvoerPadTellerID = string.Empty;
            _invoerPadStartTekst = string.Empty;

            _ctrlInvoerPad = _invoerPadManager.CreateInvoerPad(def.InvoerPadID, this);
            if (_ctrlInvoerPad != null) {
                MainCanvas.Children.Add(_ctrlInvoerPad);
                Lib.Controls.ScaleToParent(_ctrlInvoerPad);

                // Targets must be processed before sources, and both before SetValue, because the
                // start text is only complete after ProcessInvoerPadSource.
                ProcessInvoerPadTarget(def);
                ProcessInvoerPadSource(def);

                InvoerPadBuilder.SetValue(_ctrlInvoerPad, _invoerPadStartTekst);
            }
        }
        /// <summary>
        /// Makes the item touchable again and moves the pad's focus to its start when the pad's
        /// child is an InvoerPadCanvas.
        /// </summary>
        public void ReleaseInvoerPad() {
            if (IsInvoerPad) {
                IsHitTestVisible = true;
                InvoerPadCanvas icp = _ctrlInvoerPad.Child as InvoerPadCanvas;
                if (icp != null) {
                    icp.DoTabStart(); // gewoon ergens in de tekst doen na eerste invoerhandeling
                }
            }
        }
        /// <summary>
        /// Only the first target item decides the input kind and counter ID; its first parameter
        /// names the counter, defaulting to the definition's TellerID.
        /// </summary>
        private void ProcessInvoerPadTarget(VoorwerpDef def) {
            if (def != null) {
                var first = (from x in def.InvoerPadTarget.Items select x).FirstOrDefault();
                if (first != null) {
                    IsInvoerPadRanglijstInvoer = Lib.IsGelijk(first.ActionKey, "Ranglijst");
                    IsInvoerPadTellerVeldInvoer = Lib.IsGelijk(first.ActionKey, "TellerVeld");
                    InvoerPadTellerID = first.GetParValue(0, def.TellerID);
                }
            }
        }
        /// <summary>
        /// The counter advances for every source item, including null and unknown ones, so each
        /// text lands at its item position: sources [other, Tekst "A"] give "|A", and [Tekst "A",
        /// TellerVeld with text "B"] give "A|B".
        /// </summary>
        private void ProcessInvoerPadSource(VoorwerpDef def) {
            int cnt = -1;
            foreach (var item in def.InvoerPadSource.Items) {
                cnt++;
                if (item != null) {
                    if (Lib.IsGelijk(item.ActionKey, "Tekst")) {
                        string tekst = item.GetParValue(0, string.Empty);
                        _invoerPadStartTekst = AddToPipeDelimString(_invoerPadStartTekst, tekst, cnt);
                    } else if (Lib.IsGelijk(item.ActionKey, "TellerVeld")) {
                        string tellerVeldID = item.GetParValue(0, string.Empty);
                        string tekst = string.Empty;
                        if (!string.IsNullOrEmpty(tellerVeldID)) {
                            tekst = _parent.GetTellerVeldTekst(tellerVeldID, string.Empty);
                        }
                        _invoerPadStartTekst = AddToPipeDelimString(_invoerPadStartTekst, tekst, cnt);
                    }
                }
            }
        }
        /// <summary>
        /// Appends a separator for every index above zero, so index 0 never starts with a pipe.
        /// </summary>
        private string AddToPipeDelimString(string pipeString, string addition, int index) {
            string currentString = pipeString;
            if (index > 0) {
                currentString += "|";
            }
            currentString += addition;
            return currentString;
        }
        private void SetInvoerPadScore(int value) {
            _curScore = value;
        }
        /// <summary>
        /// Pushes the stored score onto the pad only for ranking-list input.
        /// </summary>
        public void ShowScoreOnInvoerPad() {
            if (IsInvoerPadRanglijstInvoer) {
                if (_ctrlInvoerPad != null) {
                    InvoerPadBuilder.setScore(_ctrlInvoerPad, this._curScore.ToString());
                }
            }
        }
        public int CurInvoerPadScore { get { return _curScore; } }
        /// <summary>
        /// Marks input as finished before splitting, so the visibility and hit-test updates already
        /// see the pad as done.
        /// </summary>
        public void InputDone(string invoerString) {
            _invoerPadDone = true;
            UpdateZichtbaarheid();
            UpdateManipuleerbaarheid();

            // Each pipe-separated part goes to the target item at the same position, missing parts
            // become empty: "Ann|42" with targets [Ranglijst, TellerVeld T] writes "Ann" to the
            // ranking list and "42" to field T.
            List<string> invoerLijst = invoerString.Split(new char[] { '|' }).ToList();
            int cnt = -1;
            foreach (var actieItem in _def.InvoerPadTarget.Items) {
                cnt++;
                string invoer = Lib.GetItemFromIndex<string>(invoerLijst, cnt, string.Empty);
                if (Lib.IsGelijk(actieItem.ActionKey, "Ranglijst")) {
                    string tellerID = InvoerPadTellerID;
                    if (!string.IsNullOrEmpty(TellerID) && !string.IsNullOrEmpty(invoer)) {
                        Kernel.CurLevel.Voorwerpen.WriteRanglijstName(tellerID, invoer);
                    }
                } else if (Lib.IsGelijk(actieItem.ActionKey, "TellerVeld")) {
                    string id = actieItem.GetParValue(0, string.Empty);
                    Kernel.CurLevel.Voorwerpen.SetTellerVeldTekst(id, invoer);
                }
            }
            // A simulated press with forceStartKnopActies set runs the knop path for any trigger
            // type except where an animation claims the press.
            StartIndrukken();
            VoltooiIndrukken(false, true);
            _parent.RefreshVoorwerpen(true); // nogmaals, evt hieruit naar begin laten opfrissen
        }
        private void InvoerToTeller(string invoerString, string tellerString) {
            List<string> invoerLijst = invoerString.Split(new char[] { '|' }).ToList();
            List<string> tellerLijst = tellerString.Split(new char[] { ';' }).ToList();
            int cnt = -1;
            foreach (var id in tellerLijst) {
                cnt++;
                string invoer = Lib.GetItemFromIndex<string>(invoerLijst, cnt, string.Empty);
                Kernel.CurLevel.Voorwerpen.SetTellerVeldTekst(id, invoer);
            }

        }
        private string TellersToInvoer(string tellerString) {
            string tekst = string.Empty;
            List<string> tellerLijst = tellerString.Split(new char[] { ';' }).ToList();
            foreach (var id in tellerLijst) {
                string tellerTekst = _parent.GetTellerVeldTekst(id, string.Empty);
                if (tekst.Length > 0) {
                    tekst += "|";
                }
                tekst += tellerTekst;
            }
            return tekst;
        }
        #endregion
        #region handlers
        /// <summary>
        /// Clears both press flags so a verdwijnknop reappears and the item can be pressed again;
        /// tellerrespons items are also re-armed for the next counter end.
        /// </summary>
        public void ReleaseKnop() {
            _isIngedrukt = false;
            _isLosgelaten = false;
            if (Def.KnopTrigger == enumKnopTrigger.tellerrespons) {
                TellerCompleted = false;
            }
            UpdateManipuleerbaarheid();
            StartRotating();
        }
        /// <summary>
        /// Ignored while already pressed, so repeated touch-downs do not stack the shrink effect.
        /// </summary>
        private void StartIndrukken() {
            if (!_isIngedrukt) {
                _isIngedrukt = true;
                _isLosgelaten = false;
                // indrukknop and toets items dim to 80% opacity and shrink to 90% of the defined
                // size, so Breedte 100 becomes 90 while pressed.
                bool kleiner = Def.KnopTrigger == enumKnopTrigger.indrukknop || Def.KnopTrigger == enumKnopTrigger.toets;
                bool draaien =  Def.KnopTrigger == enumKnopTrigger.aanraakknop;
                if (kleiner) {
                    Opacity = 0.8 * _def.Opacity;
                    Width = 0.9 * _def.Breedte;
                    Height = 0.9 * _def.Hoogte;
                }
                if (draaien) {
                    double ori = Orientation;
                    this.BeginAnimation(OrientationProperty, null); // DE ANIMATIE STOPPEN 
                    this.Orientation = ori;
                }
                // An indrukknop keeps its visibility during the press; other types recompute it on
                // touch-down.
                if (Def.KnopTrigger != enumKnopTrigger.indrukknop) {
                    UpdateZichtbaarheid(); // het VW wordt als knop zichtbaar, niet bij indruk knop
                }
            }
        }
        private void VoltooiIndrukken(bool triggerIsTeller) {
            VoltooiIndrukken(triggerIsTeller, false);
        }
        /// <summary>
        /// Does nothing unless a press is in progress, so a release without a matching press is
        /// ignored.
        /// </summary>
        private void VoltooiIndrukken(bool triggerIsTeller,  bool forceStartKnopActies) {
            if (_isIngedrukt) {
                bool kleiner = Def.KnopTrigger == enumKnopTrigger.indrukknop || Def.KnopTrigger == enumKnopTrigger.toets;
                if (kleiner) {
                    Opacity = _def.Opacity;
                    Width = _def.Breedte;
                    Height = _def.Hoogte;
                }
                // An indrukknop stays untouchable after a press until ReleaseKnop or
                // UpdateManipuleerbaarheid enables it again.
                if (Def.KnopTrigger == enumKnopTrigger.indrukknop) {
                    IsHitTestVisible = false; // om dubbele indrukwaarde te voorkomen
                }
                _isIngedrukt = false;
                _isLosgelaten = true;
                // Before the parent has started, only manipulability and rotation are restored; no
                // sound, counter step or action runs.
                if (!_parent.IsGestart) {
                    // wel alles goed zetten bij eindelevel
                    UpdateManipuleerbaarheid();
                    StartRotating();
                } else {
                    // geluid
                    if (_def.KnopActieGeluidCode != string.Empty) {
                        GeluidManager.StartGeluid(_def.KnopActieGeluidCode);
                    }

                    UpdateZichtbaarheid();
                    // telknop, als triggerIsTeller dan geen resetten!
                    if (!triggerIsTeller && Def.IsTelKnop) {
                        // A telknop pressed by hand advances its counter and releases itself at
                        // once; a press simulated by a counter end does not, so the counter is not
                        // advanced twice.
                        int waarde = _parent.NextTellerValue(this);
                        ReleaseKnop();
                    }
                    // The non-short-circuit | evaluates CheckTrigger even when forced; knop
                    // actions run only when no animation reports that this item handled its own
                    // press.
                    if (CheckTrigger(triggerIsTeller) | forceStartKnopActies) {
                        if (!StartKnopAnimaties()) {
                            StartKnopActies();
                        } 
                    }
                }
            }
        }
        /// <summary>
        /// With an AniCode the knop trigger is offered to every object of the parent, this one
        /// included, carrying the code; without one only this item checks it, with empty
        /// parameters.
        /// </summary>
        private bool StartKnopAnimaties() {
            bool hit = false;
            string aniTarget = _def.AniCode;
            if (!string.IsNullOrEmpty(aniTarget)) {
                foreach (VoorwerpMISANOR v in _parent.Voorwerpen) {
                    object[] pars = new object[] { };
                    if (!string.IsNullOrEmpty(aniTarget)) {
                        pars = new object[] {aniTarget};
                    }
                    hit |= v.ProcessAnimatieTrigger(_parent, enumAniTrigger.knop, pars, this);
                }
            } else {
                hit = ProcessAnimatieTrigger(_parent, enumAniTrigger.knop, new string[] { }, this); // geen pars, het object zelf!
            }
            return hit;
        }
        /// <summary>
        /// geen never acts; tellerrespons acts only for presses simulated by a counter; all other
        /// types act only for real presses.
        /// </summary>
        private bool CheckTrigger(bool triggerIsTeller) {
            bool doActie;
            if (Def.KnopTrigger == enumKnopTrigger.geen) {
                doActie = false;
            } else if (Def.KnopTrigger == enumKnopTrigger.tellerrespons) {
                doActie = triggerIsTeller;
            } else {
                doActie = !triggerIsTeller;
            }
            return doActie;
        }
        /// <summary>
        /// Does nothing once Vernietig has cleared the parent.
        /// </summary>
        public void StartKnopActies() {
            if (_parent != null) {
                _parent.DoeKnopActies(this);
            }
        }
        /// <summary>
        /// indrukknop and toets start a press here and finish it on release; aanraakknop completes
        /// the whole press immediately on touch-down.
        /// </summary>
        public void HandleIndrukkenKnop() {
            if (Def.KnopTrigger == enumKnopTrigger.indrukknop) {
                StartIndrukken();
            } else if (Def.KnopTrigger == enumKnopTrigger.toets) {
                StartIndrukken();
            } else if (Def.KnopTrigger == enumKnopTrigger.aanraakknop) {
                StartIndrukken();
                VoltooiIndrukken(false);
            } else if (Def.KnopTrigger == enumKnopTrigger.geen) {
                return; // niet teveel doen
            } else {
                UpdateZichtbaarheid(); // touch_down zichtbaarheid voor sluitende knop
            }
        }
        /// <summary>
        /// Finishing a press also runs the knop path, so release is where indrukknop and toets
        /// items trigger.
        /// </summary>
        public void HandleLosLatenKnop() {
            VoltooiIndrukken(false);
        }
        /// <summary>
        /// Moving the touch off the image while pressed finishes the press at that point, just as a
        /// release would.
        /// </summary>
        public void HandlerPreviewTouchChanged(Point posOpTouchPlaatje) { //posietie in Originele TouchPlaatje pixels
            if (_isIngedrukt) {
                if (!this.ContactOpPlaatje(posOpTouchPlaatje)) {
                    VoltooiIndrukken(false);
                }
            }
        }

        // muis ondersteuning
        public void VoorwerpMISANOR_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            // Mouse presses only count when they land on the item's image.
            VoorwerpMISANOR vw = sender as VoorwerpMISANOR;
            if (vw != null) {
                if (this.MuisOpPlaatje(e, vw.TouchPlaatjeControl)) {
                    HandleIndrukkenKnop();
                    if (vw.BlokTouch) {
                        e.Handled = true; // touch event niet doorlaten, omdat hittestvolgorde niet uit laat komen!!
                    }
                }
            }
        }
        /// <summary>
        /// Mouse counterpart of HandlerPreviewTouchChanged: leaving the image while pressed
        /// finishes the press.
        /// </summary>
        public void VoorwerpMISANOR_PreviewMouseMove(object sender, MouseEventArgs e) {
            if (_isIngedrukt) {
                if (!this.MuisOpPlaatje(e, TouchPlaatjeControl)) {
                    VoltooiIndrukken(false);
                }
            }
        }
        public void VoorwerpMISANOR_PreviewMouseUp(object sender, MouseButtonEventArgs e) {
            VoltooiIndrukken(false);
        }
        #endregion
        #region RangLijst
        public bool IsRanglijst { get; private set; }
        /// <summary>
        /// A non-empty ranking-list file marks the item as a ranking list and loads its raw XAML
        /// and folder for TekenXamlRanglijst.
        /// </summary>
        public void InitRanglijst() {
            if (Def.XamlRangLijstFile != string.Empty) {
                IsRanglijst = true;
                var file = Def.XamlRangLijstFile;
                RawXamlCode = XamlHelper.ReadXamlCode(file);
                XamlDir = Path.GetDirectoryName(file);
            }
        }
        /// <summary>
        /// Replaces any earlier control: the raw XAML is run through the score commands with this
        /// item as score handle, converted to a viewbox and centered.
        /// </summary>
        public void TekenXamlRanglijst(VoorwerpManager voorwerpen) {
            if (IsRanglijst) {
                if (Def.XamlRangLijstFile != null) {
                    if (RawXamlCode != string.Empty) {
                        // icm ObjBase
                        Lib.Controls.Remove<Viewbox>(XamlControl);
                        string comCode = ScoreIO.ProcessCommands(RawXamlCode, voorwerpen, new ItemScoreIO(this));

                        XamlControl = XamlHelper.XamlToViewbox(comCode);
                        XamlControlToCenter(this, XamlControl);
                    }
                }
            }
        }

        #endregion
        #region schuifknop
        /// <summary>
        /// Loads both layers at the item height, lower layer first so the upper one is drawn above
        /// it, and places both at rest; without a main image the upper layer becomes the touch
        /// target.
        /// </summary>
        private void MaakSchuifKnop() {
            var bovenImgPad = _def.SchuifPlaatjeBovenPad;
            var onderImgPad = _def.SchuifPlaatjeOnderPad;
            SchuifImgOnderLaag = GetImage(onderImgPad, this.Height);
            SchuifImgBovenLaag = GetImage(bovenImgPad, this.Height);

            // Each left edge centers the layer on the item plus a configured offset: Width 200,
            // offset 0 and layer width 100 give 100 + 0 - 50 = 50; offset 60 gives 110.
            _bovenlaagLeftRust = 0.5 * this.Width + _def.SchuifBovenlaagCenterRust - 0.5 * SchuifImgBovenLaag.Width;
            _bovenlaagLeftActief = 0.5 * this.Width + _def.SchuifBovenlaagCenterActief - 0.5 * SchuifImgBovenLaag.Width;
            _onderlaagLeftRust = 0.5 * this.Width + _def.SchuifOnderlaagCenterRust - 0.5 * SchuifImgOnderLaag.Width;
            _onderlaagLeftActief = 0.5 * this.Width + _def.SchuifOnderlaagCenterActief - 0.5 * SchuifImgOnderLaag.Width;
            Canvas.SetLeft(SchuifImgBovenLaag, _bovenlaagLeftRust);
            Canvas.SetLeft(SchuifImgOnderLaag, _onderlaagLeftRust);
            if (_def.PlaatjePad == string.Empty) {
                this.TouchPlaatjeControl = SchuifImgBovenLaag;
            }
            // Remembers the touch control in effect at rest so it can be restored after sliding
            // back.
            _rustLaag = TouchPlaatjeControl;
            // Clipping hides the parts of the layers that slide outside the item.
            this.MainCanvas.ClipToBounds = true;
        }
        /// <summary>
        /// Touches on transparent pixels or outside the upper layer are ignored.
        /// </summary>
        public void Handler_imgBovenLaag_PreviewContactDown(Point p) { // bovenste laag
            if (!ScatterViewItemBasis.IsTransparantOfErbuiten(p, SchuifImgBovenLaag)) { 
                // doe niets bij transparant
                // doe uitschuifanimatie
                StartUitschuiven();
            }
        }
        /// <summary>
        /// Stopping the timer first keeps an automatic close from firing during the manual one; the
        /// flag is set afterwards but still before the half-second animation completes.
        /// </summary>
        public void Handler_imgOnderLaag_PreviewContactDown() {// onderste laag
            // start inschuifanimatie
            StopWachtKlok(); // voorkomt dat er instantaan terug wordt geschoven
            StartInschuiven();
            _schuifKnopGeklikt = true;
        }
      
        /// <summary>
        /// Loads the full-size bitmap and scales the image to the given height, with width from
        /// Lib.Images.GetBreedte; when no bitmap is found the empty image is returned without being
        /// added to the canvas.
        /// </summary>
        private SpriteImage GetImage(string pad, double hoogte) {
            SpriteImage img = new SpriteImage();
            BitmapSource bitmap = GetBitmapImage(pad, -1);
            if (bitmap != null) {
                img.Height = hoogte;
                img.Width = Lib.Images.GetBreedte(bitmap, hoogte, hoogte);
                img.Stretch = Stretch.UniformToFill;
                img.Source = bitmap;
                MainCanvas.Children.Add(img);
                Canvas.SetTop(img, 0);
            }
            return img;

        }
        /// <summary>
        /// The two seconds run from the start of the slide-out, so they include its half-second
        /// animation.
        /// </summary>
        private void StartWachtKlok() {
            _wachtKlok = new System.Windows.Threading.DispatcherTimer();
            _wachtKlok.Interval = TimeSpan.FromSeconds(2);
            _wachtKlok.Tick += _wachtKlok_Tick;
            _wachtKlok.Start();
        }
        private void StopWachtKlok() {
            if (_wachtKlok != null) {
                _wachtKlok.Stop();
                _wachtKlok.Tick -= _wachtKlok_Tick;
            }
        }
        /// <summary>
        /// The timer detaches and stops itself before sliding back, so it fires at most once per
        /// slide-out.
        /// </summary>
        void _wachtKlok_Tick(object sender, EventArgs e) {
            var dispatcherTimer = sender as System.Windows.Threading.DispatcherTimer;
            if (dispatcherTimer != null) {
                dispatcherTimer.Tick -= _wachtKlok_Tick;
                dispatcherTimer.Stop();
                StartInschuiven();
            }
        } 
        /// <summary>
        /// Clears the click flag so only a touch on the opened lower layer can make the coming
        /// slide-back fire a press.
        /// </summary>
        private void StartUitschuiven() {
            _schuifKnopGeklikt = false;
            this.TouchPlaatjeControl = SchuifImgOnderLaag; // zodat nieuwe knoptype het opvangt
#pragma warning disable 612,618
            SchuifImgOnderLaag.IsHitTestVisible = false; // simpeler reageren bij aanraak op SchuifImgOnderLaag
            SchuifImgBovenLaag.IsHitTestVisible = false; // alleen op derde laag evt reageren
#pragma warning restore 612,618
            StartWachtKlok(); // start wachtklok, schuifknop gaat over 2 seconden automatisch dicht

            // A fresh timeline each time, so the Completed handler is never attached twice to the
            // same animation.
            _schuifTijdLijn = new DoubleAnimation();
            _schuifTijdLijn.From = 0.0;
            _schuifTijdLijn.To = 1;
            _schuifTijdLijn.Duration = TimeSpan.FromSeconds(.5);
            _schuifTijdLijn.Completed += UitschuivenCompleted_Completed;
            BeginAnimation(UitschuifValueProperty, _schuifTijdLijn);
        }
        /// <summary>
        /// After sliding out only the lower layer accepts touch.
        /// </summary>
        void UitschuivenCompleted_Completed(object sender, EventArgs e) {
            SchuifImgOnderLaag.IsHitTestVisible = true;
            SchuifImgBovenLaag.IsHitTestVisible = false;
        }

        /// <summary>
        /// The whole item is untouchable during the half-second slide-back and becomes touchable
        /// again in InschuivenCompleted_Completed.
        /// </summary>
        private void StartInschuiven() {
            this.TouchPlaatjeControl = SchuifImgBovenLaag; // zodat nieuwe knoptype het opvangt
            // maak dit niet toouchbaar tijdens schuiven want dat is hier nog nooit voor behandeld
            IsHitTestVisible = false;
#pragma warning disable 612,618
            SchuifImgOnderLaag.IsHitTestVisible = false; // simpeler reageren bij aanraak op SchuifImgOnderLaag
            SchuifImgBovenLaag.IsHitTestVisible = false; // alleen op derde laag evt reageren
#pragma warning restore 612,618

            _schuifTijdLijn = new DoubleAnimation();
            _schuifTijdLijn.From = 0.0;
            _schuifTijdLijn.To = 1;
            _schuifTijdLijn.Duration = TimeSpan.FromSeconds(.5);
            _schuifTijdLijn.Completed += InschuivenCompleted_Completed;
            BeginAnimation(InschuifValueProperty, _schuifTijdLijn);
        }
        /// <summary>
        /// Restores touch on the item and upper layer, the rest touch control and a stopped timer;
        /// a slide-back started by touching the lower layer then fires a full press.
        /// </summary>
        void InschuivenCompleted_Completed(object sender, EventArgs e) {
            IsHitTestVisible = true;
            SchuifImgOnderLaag.IsHitTestVisible = false;
            SchuifImgBovenLaag.IsHitTestVisible = true;
            TouchPlaatjeControl = this._rustLaag;
            this.StopWachtKlok();
            if (_schuifKnopGeklikt) {
                StartIndrukken();
                VoltooiIndrukken(false);
            }
        }
        /// <summary>
        /// Static change callback required by the dependency property; it forwards to the instance
        /// only when the owner is this type.
        /// </summary>
        private static void UitschuifValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            if (obj is VoorwerpMISANOR) {
                ((VoorwerpMISANOR)obj).ProcesUitschuifValueChanged(args);
            }
        }
        /// <summary>
        /// Linear interpolation from rest to active: rest 50, active 110 and progress 0.5 give 50 +
        /// 0.5 * 60 = 80.
        /// </summary>
        private void ProcesUitschuifValueChanged(DependencyPropertyChangedEventArgs args) {
            double curValue = (double)args.NewValue;
            Canvas.SetLeft(SchuifImgBovenLaag, _bovenlaagLeftRust + curValue * (this._bovenlaagLeftActief - _bovenlaagLeftRust));
            Canvas.SetLeft(SchuifImgOnderLaag, _onderlaagLeftRust + curValue * (this._onderlaagLeftActief - _onderlaagLeftRust));
        }
        private static void InschuifValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            if (obj is VoorwerpMISANOR) {
                ((VoorwerpMISANOR)obj).ProcesInschuifValueChanged(args);
            }
        }
        /// <summary>
        /// The same interpolation run backwards, from active to rest: progress 0.25 with active 110
        /// and rest 50 gives 110 - 15 = 95.
        /// </summary>
        private void ProcesInschuifValueChanged(DependencyPropertyChangedEventArgs args) {
            double curvalue = (double)args.NewValue;
            Canvas.SetLeft(SchuifImgBovenLaag, _bovenlaagLeftActief + curvalue * (this._bovenlaagLeftRust - _bovenlaagLeftActief));
            Canvas.SetLeft(SchuifImgOnderLaag, _onderlaagLeftActief + curvalue * (this._onderlaagLeftRust - _onderlaagLeftActief));
        }
        #endregion


        #region Tekst
        /// <summary>
        /// Uses the Width and Height in effect when called; each text control gets that size and
        /// the viewbox scales the canvas with it, and ProcessHW keeps the container matched to
        /// later resizes.
        /// </summary>
        private void InitTeksten(VoorwerpDef def) {

            if (def.Teksten.Count > 0) {
                var bx = this.Width;
                var by = this.Height;

                _tekstContainer = new Viewbox();
                _tekstContainer.Width = bx;
                _tekstContainer.Height = by;

                var canvas = new Canvas { Width = bx, Height = by };
                foreach (VoorwerpTekstDef def_ in _def.Teksten) {
                    var tekst = new ObraroTextControl(def_, bx, by);
                    canvas.Children.Add(tekst);
                }
                _tekstContainer.Child = canvas;
                MainCanvas.Children.Add(_tekstContainer);
            }
        }
        #endregion
        #region XamlControl
        public string RawXamlCode { get; private set; }
        public string XamlDir { get; private set; }
        public bool IsXamlControl { get; private set; }
        public Viewbox XamlControl { get; private set; }
        public string PlaatjesDir { get { return Def.PlaatjesDir; } }
        /// <summary>
        /// Static method found next to the XAML file; when present it replaces the comment-command
        /// refresh with direct property mapping.
        /// </summary>
        private MethodInfo _xamlMappingFunctie = null; //  maakt optioneel mapping van xamlControl naar xaml, bv mapping van credits naar dialoogcode
        /// <summary>
        /// Reads the XAML and then looks for a companion .cs with the same name, so
        /// "dlg/score.xaml" leads to "dlg/score.cs"; the control is built first because the mapping
        /// writes into it.
        /// </summary>
        private void TekenXamlControl(VoorwerpManager voorwerpen) {
            string file = _def.XamlControlFile;
            XamlDir = Path.GetDirectoryName(file);
            RawXamlCode = XamlHelper.ReadXamlCode(file);

            // Zoek eventuele filter.cs functies
            file = Path.ChangeExtension(file, ".cs");
            _xamlMappingFunctie = XamlFillerFunctie.Create(file);

            IsXamlControl = true;
            CreateXaml(voorwerpen);


            if (_xamlMappingFunctie != null) {
                MapTellersToXaml(voorwerpen);
            }
        }
        /// <summary>
        /// Refreshes only a loaded XAML control; a mapping function takes precedence over the
        /// comment-command update.
        /// </summary>
        public void RefreshXamlControl(VoorwerpManager voorwerpen) {
            if (IsXamlControl) {
                if (RawXamlCode != null) {
                    if (RawXamlCode != string.Empty) {
                        if (_xamlMappingFunctie != null) {
                            MapTellersToXaml(voorwerpen);
                        } else {
                            UpdateXaml(voorwerpen);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The control is built from comment-free XAML, while the load commands get the full text
        /// with the parent node placeholder replaced, so commands stored in XAML comments still
        /// reach ProcessLoad.
        /// </summary>
        private void CreateXaml(VoorwerpManager voorwerpen) {
            Lib.Controls.Remove<Viewbox>(XamlControl);
            string originalCommentCode = RawXamlCode;
            originalCommentCode = originalCommentCode.Replace(cXamlParentNodeIndex, Def.ParentNodeIndex.ToString()); // itemHighscore en itemCredit willen weten van welke node ze zijn
            ItemScoreIO ioHandle = new ItemScoreIO(this);
            var s1 = XamlHelper.RemoveComments(RawXamlCode);
            string comCode = ScoreIO.ProcessCommands(s1, voorwerpen, ioHandle);
            XamlControl = XamlHelper.XamlToViewbox(comCode);
            XamlCommentComands.ProcessLoad(XamlControl, originalCommentCode, voorwerpen, ioHandle, Def.XamlStartWaarden);
            XamlControlToCenter(this, XamlControl);
            // The XAML control does not take touch, so touches reach the item itself.
            XamlControl.IsHitTestVisible = false;
        }

        /// <summary>
        /// Adds the control to the item, scales it to fit and centers it at half the parent size;
        /// it positions vw.XamlControl, so callers assign that property before calling.
        /// </summary>
        private static void XamlControlToCenter(VoorwerpMISANOR vw, Viewbox xamlControl) {
            vw.MainCanvas.Children.Add(xamlControl);
            Obraro.Lib.Controls.ScaleToParent(xamlControl);
            var p = vw.XamlControl.Parent as FrameworkElement;
            if (p != null) {
                Lib.Controls.SetCenter(vw.XamlControl, new Point(0.5 * p.Width, 0.5 * p.Height));
            }
        }

        /// <summary>
        /// Skipped while the item is not visible; setting IsZichtbaar to true calls this again.
        /// </summary>
        private void UpdateXaml(VoorwerpManager voorwerpen) {
            if (IsVisible) {
                string originalCommentCode = RawXamlCode;
                originalCommentCode = originalCommentCode.Replace(cXamlParentNodeIndex, Def.ParentNodeIndex.ToString());
                ItemScoreIO ioHandle = new ItemScoreIO(this);
                XamlCommentComands.ProcessUpdate(XamlControl, originalCommentCode, voorwerpen, ioHandle, Def.XamlStartWaarden);
            }
        }
        /// <summary>
        /// The mapping method is invoked as a static method with the current counters and returns
        /// triples of control name, property and value, such as ["scoreText", "Text", "42"]; each
        /// named child in the XAML control gets that property set.
        /// </summary>
        private void MapTellersToXaml(VoorwerpManager voorwerpen) {
            var mapParameterItems = (List<string[]>)_xamlMappingFunctie.Invoke(null, new object[] { voorwerpen.GetTellers() });
            if (mapParameterItems.Count > 0) {
                foreach (var p in mapParameterItems) {
                    string xamlId = p[0];
                    string prop = p[1];
                    string value = p[2];
                    var f = Lib.Controls.FindChild(XamlControl, xamlId);
                    Lib.Controls.SetProperty(f, prop, value);
                }
            }
        }
        #endregion

    }
}
