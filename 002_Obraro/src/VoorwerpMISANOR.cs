/*
 * Drives one configured item of a level: it lays the item out in a scatter layer from its
 * definition, then reacts to presses, counter changes, animation triggers and level events by
 * changing its size, image, visibility, hit-testability and rotation. A press runs through
 * StartIndrukken and then VoltooiIndrukken, which uses the trigger type to decide whether to start
 * a linked animation on the sibling items or to pass the knop actions to the owning manager.
 * Counter values arrive through UpdateTeller, are reduced by modulo, division and absolute value,
 * can swap the shown image, and fire the press cycle once an end value is reached. Optional parts
 * are built in Teken: a two-layer sliding button, an input pad, text overlays and XAML controls
 * filled from counter values. Teken must run before the handlers, because they read the state it
 * sets up.
 */
using TortaRio;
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

namespace Obraro
{
    /// <summary>
    /// A scatter item that also serves as an input-pad owner. Its state lives in the definition
    /// plus the flags below, and every refresh of visibility or hit-testing is recomputed from
    /// those flags.
    /// </summary>
    public class VoorwerpMISANOR : ScatterViewItemBasis, IInvoerPad
    {
        /// <summary>
        /// Owning manager. It is used for counters, knop actions, the level and the sibling list,
        /// and it is set to null by Vernietig.
        /// </summary>
        VoorwerpManager _parent = null;
        /// <summary>
        /// Taken from the parent in the constructor. InitInvoerPad asks it to create the input-pad
        /// control.
        /// </summary>
        InvoerPadManager _invoerPadManager = null;
        /// <summary>
        /// Definition that all layout, trigger and counter settings are read from.
        /// UpdateCenterIfDefault and UpdateOrientatieIfDefault also write back into it. It is set
        /// to null by Vernietig, which is why several methods check it first.
        /// </summary>
        VoorwerpDef _def = null;
        /// <summary>
        /// Bell and popup items started on this item. Completed entries are pruned each time a new
        /// one starts.
        /// </summary>
        List<SpelBelItem> _belItems = new List<SpelBelItem>();
        List<PopUpImageItem> _popupItems = new List<PopUpImageItem>();
        /// <summary>
        /// Direction of the last started animation. It starts false and flips on each start, so the
        /// first run is a default run, the second a reverse run, and so on.
        /// </summary>
        bool _prevAniRichtingIsDefault = false;
        /// <summary>
        /// Lowercased trigger strings that may start the default and the reverse animation, built
        /// by InitAnimaties.
        /// </summary>
        List<string> _defaultAnimaties = new List<string>();
        List<string> _reverseAnimaties = new List<string>();
        /// <summary>
        /// Set by level-end and level-transition actions. UpdateZichtbaarheid and
        /// UpdateManipuleerbaarheid read them, and nothing in this class clears them.
        /// </summary>
        bool _levelVoltooid = false;
        bool _levelOvergangGestart = false;
        /// <summary>
        /// Press state. _isIngedrukt is true between StartIndrukken and VoltooiIndrukken, and
        /// _isLosgelaten is true after a completed press until ReleaseKnop runs or a new press
        /// starts. A vanishing knop hides while _isLosgelaten is true.
        /// </summary>
        bool _isIngedrukt = false;
        bool _isLosgelaten = false;
        /// <summary>
        /// Last processed counter value, kept for the ranking input pad.
        /// </summary>
        int _curScore = 0;
        /// <summary>
        /// Set by InputDone. It blocks further hit-testing of the pad and can hide the item.
        /// </summary>
        bool _invoerPadDone = false;
        /// <summary>
        /// Pipe-separated start text for the input pad, built from the InvoerPadSource records.
        /// </summary>
        string _invoerPadStartTekst = string.Empty;
        /// <summary>
        /// Records whether the bottom layer of the sliding button was tapped, so that finishing the
        /// slide-in fires the press. A slide-in started by the timer leaves it false.
        /// </summary>
        bool _schuifKnopGeklikt = false;

        /// <summary>
        /// Parsed from the definition's knop actions in the constructor and cleared in Vernietig.
        /// </summary>
        public ActionString KnopActies;
        Viewbox _tekstContainer = null;
        Viewbox _ctrlInvoerPad = null;
        VoorwerpAnimatie _curAnimatie = null;

        // Schuif knop
        public SpriteImage SchuifImgBovenLaag = null;
        /// <summary>
        /// The top layer is the resting face of the sliding button, and the bottom layer is
        /// revealed when it slides out. TouchPlaatjeControl switches between them during the slide.
        /// </summary>
        public SpriteImage SchuifImgOnderLaag = null;
        /// <summary>
        /// Touch image in use when the button is at rest, captured at the end of MaakSchuifKnop and
        /// restored after each slide-in.
        /// </summary>
        SpriteImage _rustLaag = null;
        DoubleAnimation _schuifTijdLijn = null;
        /// <summary>
        /// Two-second timer that slides the button back in automatically when the bottom layer is
        /// not tapped.
        /// </summary>
        System.Windows.Threading.DispatcherTimer _wachtKlok = null;
        /// <summary>
        /// Canvas.Left values of both layers at rest and fully slid out. The slide animations
        /// interpolate between these values.
        /// </summary>
        double _bovenlaagLeftRust = 0;
        double _bovenlaagLeftActief = 0;
        double _onderlaagLeftRust = 0;
        double _onderlaagLeftActief = 0;

        // xaml stuff
        public const string cXamlParentNodeIndex = "{_ParentNodeIndex_}";
        /// <summary>
        /// Static method loaded from the .cs file next to the XAML file. When present, it turns
        /// counter values into element property assignments for the XAML control.
        /// </summary>
        System.Reflection.MethodInfo _xamlMappingFunctie = null;
        /// <summary>
        /// True once UpdateTeller has reached an end value. It stops the press cycle from firing
        /// again until the value leaves the end range or ReleaseKnop clears it for a tellerrespons
        /// knop.
        /// </summary>
        public bool TellerCompleted { get; private set; }

        /// <summary>
        /// Only stores references and parses actions. The item stays collapsed and not hit-testable
        /// until Teken lays it out and runs UpdateZichtbaarheid and UpdateManipuleerbaarheid.
        /// </summary>
        public VoorwerpMISANOR(VoorwerpManager parent, VoorwerpDef def) : base(def.TekenBreedte, def.TekenHoogte, def.PlaatjePad)
        {
            _parent = parent;
            _invoerPadManager = parent.InvoerPaden;
            _def = def;
            TellerCompleted = false;

            KnopActies = ActionString.Create<enumAppActie>(def.KnopActies);

            Visibility = System.Windows.Visibility.Collapsed;
            IsHitTestVisible = false;

            // While the item is held, its rotation is frozen, and on release StartRotating resumes
            // it from the current angle.
            ContainerActivated += VoorwerpMISANOR_ContainerActivated;
            ContainerDeactivated += VoorwerpMISANOR_ContainerDeactivated;
        }
        /// <summary>
        /// Tears the item down: it stops the running animation and the orientation animation,
        /// clears the bell and popup lists, removes the XAML, text and pad viewboxes, and then
        /// nulls the definition and parent. Methods that check _def or _parent for null become
        /// no-ops afterwards.
        /// </summary>
        public override void Vernietig()
        {
            _curAnimatie = Wisser.RuimOp(_curAnimatie);
            BeginAnimation(ScatterViewItem.OrientationProperty, null);
            Wisser.RuimopLijst(_belItems);
            Wisser.RuimopLijst(_popupItems);

            Lib.Controls.Remove((Viewbox)XamlControl);
            Lib.Controls.Remove(_tekstContainer);
            Lib.Controls.Remove(_ctrlInvoerPad);
            
            KnopActies = Wisser.RuimOp(KnopActies);

            _def = null;
            _parent = null;
        }
        /// <summary>
        /// The counter id is ignored. Each tick asks the parent to advance this item's counter.
        /// </summary>
        public void KlokTick(string tellerID)
        {
            _parent.NextTellerValue(this);
        }
        void VoorwerpMISANOR_ContainerDeactivated(object sender, RoutedEventArgs e)
        {
            VoorwerpMISANOR curVw = sender as VoorwerpMISANOR;
            if (curVw != null)
            {
                curVw.StartRotating();
            }
        }
        /// <summary>
        /// Removing the orientation animation makes Orientation fall back to its base value.
        /// Reading ActualOrientation first and assigning it back keeps the item at the angle it had
        /// reached.
        /// </summary>
        void VoorwerpMISANOR_ContainerActivated(object sender, RoutedEventArgs e)
        {
            double curOrientation = ActualOrientation;
            BeginAnimation(ScatterViewItem.OrientationProperty, null);
            Orientation = curOrientation;
        }
        public static void VernietigVoorwerp(VoorwerpMISANOR voorwerp)
        {
            if (voorwerp != null)
            {
                voorwerp.Vernietig();
            }
        }
        /// <summary>
        /// Lays out and wires the item in a fixed order. Text overlays are created first and sized
        /// from the current size. The size, centre, angle and opacity come from the animation start
        /// values when the item animates, otherwise from the resting values. Then come the sliding
        /// button, the XAML control or ranking list, the bell and popup registrations, the input
        /// pad and the rotation. The hit-test and visibility refresh come last, because they depend
        /// on the input pad and on animation state.
        /// </summary>
        public void Teken(LevelBase level, VoorwerpManager voorwerpen)
        {
            // Parent opslaan
            ScatterView sv = level.GetCombinatieLaag(_def.LaagIndex);
            // Adding the item to the scatter view of its combination layer attaches it to the
            // level.
            sv.Items.Add(this);

            // canvases vullen
            InitTeksten(_def);

            // actieve positie instellen
            Width = _def.HasAnimatie ? _def.AniStartBreedte : _def.Breedte;
            // With HasAnimatie, the item starts at the animation's start frame, and
            // VoorwerpAnimatie later moves it to the resting values.
            Height = _def.HasAnimatie ? _def.AniStartHoogte : _def.Hoogte;
            Center = _def.HasAnimatie ? _def.AniStartCenter : _def.Center;
            Orientation = _def.HasAnimatie ? _def.AniStartOrientation : _def.VoorwerpOrientation;
            Opacity = _def.HasAnimatie ? _def.AniStartOpacity : _def.Opacity;
            CanMove = _def.CanMove;
            CanRotate = _def.CanRotate;
            CanScale = _def.CanScale;
            // MinSize is clamped to the current size, so the starting size is always allowed. For
            // example, Width 50 with MinSize 80 gives MinWidth 50, and Width 120 gives MinWidth
            // 80. MaxSize is handled the same way with Math.Max.
            if (_def.MinSize > 0)
            {
                MinWidth = Math.Min(Width, _def.MinSize);
                MinHeight = Math.Min(Height, _def.MinSize);
            }
            if (_def.MaxSize > 0)
            {
                MaxWidth = Math.Max(Width, _def.MaxSize);
                MaxHeight = Math.Max(Height, _def.MaxSize);
            }

            Voorwerpen.AddGeluidHandlers(this);
            // The sliding button's layers are positioned from Width, so this has to run after the
            // size is set above.
            if (_def.IsSchuifKnop)
            {
                MaakSchuifKnop();
            }

            // A XAML control file takes the place of the ranking XAML. Without one, the ranking
            // list is read and drawn.
            if (_def.XamlControlFile != string.Empty)
            {
                TekenXamlControl(voorwerpen);
            }
            else
            {
                InitRanglijst();
                TekenXamlRanglijst(voorwerpen);
            }
            // Runs again for both branches, so IsRanglijst and RawXamlCode follow the ranking file
            // whenever one is configured.
            InitRanglijst();

            // Bell codes and popup image ids from the definition are registered with the level.
            // When one fires, the level calls back into StartSpelBellen or StartPopUpImage on this
            // item.
            _parent.ParentLevel.SpelBellen.Register(_def.SpelBelCodes, new string[] { }, StartSpelBellen);
            _parent.ParentLevel.PopUpManager.Register(_def.PopUpImageIDs, new string[] { }, StartPopUpImage);

            // An inactivity resetter is shrunk to a hidden 1x1 item off the edge.
            // UpdateZichtbaarheid at the end of Teken still sets its Visibility from the
            // definition.
            if (_def.IsInactiefResetter)
            {
                MaakActivityResetter();
            }

            Voorwerpen.AddKnopHandlers(this);
            InitInvoerPad(_def);
            StartRotating();

            // An image with several sources animates itself once it is started here.
            if (TouchPlaatjeControl != null && TouchPlaatjeControl.IsMultiSource)
            {
                TouchPlaatjeControl.StartSelfTicking();
            }

            InitAnimaties();
            UpdateManipuleerbaarheid();
            UpdateZichtbaarheid();
        }
        /// <summary>
        /// Handles a counter change for this item's counter only, with the ids compared
        /// case-insensitively. The value is first reduced: TellerModulo (unset at int.MinValue, -1
        /// meaning sign), then TellerDiv, then absolute value. For example, 17 with modulo 10 and
        /// div 2 gives 17 % 10 = 7, then 7 / 2 = 3. The reduced value sets the pad score and the
        /// image, and decides whether the end of the counter is reached.
        /// </summary>
        public void UpdateTeller(string tellerID, int tellerWaarde, bool isInitialisatie)
        {
            if (_def.TellerID.ToUpper() != tellerID.ToUpper())
            {
                return;
            }
            // int.MinValue marks "not configured". A configured modulo or divisor of 0 throws,
            // because integer % and / by zero raise DivideByZeroException.
            if (_def.TellerModulo != int.MinValue)
            {
                if (_def.TellerModulo == -1)
                {
                    // Modulo -1 maps the value to its sign: -7 gives -1, 0 gives 0 and 12 gives 1.
                    if (tellerWaarde < 0) { tellerWaarde = -1; }
                    else if (tellerWaarde > 0) { tellerWaarde = 1; }
                    else { tellerWaarde = 0; }
                }
                else
                {
                    // C# % keeps the sign of the dividend, so -7 % 3 gives -1, not 2.
                    tellerWaarde %= _def.TellerModulo;
                }
            }

            if (_def.TellerDiv != int.MinValue)
            {
                // Integer division truncates toward zero: 7 / 2 gives 3 and -7 / 2 gives -3.
                tellerWaarde /= _def.TellerDiv;
            }
            if (_def.TellerAbs)
            {
                tellerWaarde = Math.Abs(tellerWaarde);
            }

            // score invoerveld
            if (_def.InvoerPadID != string.Empty)
            {
                // Only stored. ShowScoreOnInvoerPad shows it later.
                SetInvoerPadScore(tellerWaarde);
            }

            // bovenste laag zetten
            if (IsTeller)
            {
                // The value selects an image named prefix plus value. For example, prefix "cijfer"
                // and value 3 give "cijfer3.png" in PlaatjesDir. A sliding button puts it on its
                // bottom layer at the item's width, and when no bitmap is found the old image
                // stays.
                if (IsSchuifKnop)
                {
                    string pad = Path.Combine(_def.PlaatjesDir, _def.TellerPrefix + tellerWaarde.ToString() + ".png");
                    BitmapImage bi = GetBitmapImage(pad, Width);
                    if (bi != null)
                    {
                        if (SchuifImgOnderLaag != null)
                        {
                            SchuifImgOnderLaag.Source = bi;
                        }
                    }
                }
                else
                {
                    // laatste waarde bepalen
                    string curExt = System.IO.Path.GetExtension(_def.PlaatjePad);
                    // The extension follows the item's own image and defaults to .png when it has
                    // none. For example, PlaatjePad "bal.jpg" with prefix "cijfer" and value 3
                    // gives "cijfer3.jpg".
                    curExt = (curExt == string.Empty) ? ".png" : curExt;
                    string newPad = Path.Combine(_def.PlaatjesDir, _def.TellerPrefix + tellerWaarde.ToString() + curExt);

                    // dan redetermineren
                    TouchPlaatjeControl.DoProcessPad(newPad, -1);
                }
            }

            // The end is reached when the value falls outside the open range (TellerMin,
            // TellerMax) or equals TellerEind. With Min 0, Max 10 and Eind 5, the values 0, 10, 12
            // and 5 count as an end, and 3 does not.
            bool isEindWaarde =
                !(TellerMax > tellerWaarde && TellerMin < tellerWaarde) ||
                TellerEind == tellerWaarde;
            // The press cycle fires once, on the change into the end state, with triggerIsTeller
            // true so that only a tellerrespons knop starts its actions. Leaving the end state
            // re-arms it.
            if (isEindWaarde && !TellerCompleted)
            {
                TellerCompleted = true;
                StartIndrukken();
                VoltooiIndrukken(true);
            }
            else if (!isEindWaarde && TellerCompleted)
            {
                TellerCompleted = false;
            }
        }
        public void StartTellerChangeActions(string tellerID, int oldValue, int newValue)
        {
            // The definition's counter id is matched through Lib.IsGelijk. Only a knop with the
            // tellerwijziging trigger reacts to a plain counter change.
            if (Lib.IsGelijk(Def.TellerID, tellerID)
                && Def.KnopTrigger == enumKnopTrigger.tellerwijziging)
            {
                StartKnopActies();
            }
        }
        /// <summary>
        /// Starts an endless full turn from the current angle. A positive VoorwerpOmlooptijd turns
        /// +360 degrees over that many seconds, and a negative one turns -360 degrees over its
        /// absolute value, so -4 gives one reverse turn every 4 seconds. A value of 0 leaves any
        /// running orientation animation as it is.
        /// </summary>
        public void StartRotating()
        {
            if (_def == null)
            {
                return;
            }
            else if (_def.VoorwerpOmlooptijd > 0)
            {
                DoubleAnimation orientationChanger = new DoubleAnimation();
                orientationChanger.Duration = TimeSpan.FromSeconds(_def.VoorwerpOmlooptijd);
                orientationChanger.From = Orientation;
                orientationChanger.To = Orientation + 360;
                orientationChanger.RepeatBehavior = RepeatBehavior.Forever;
                BeginAnimation(ScatterViewItem.OrientationProperty, orientationChanger);
            }
            else if (_def.VoorwerpOmlooptijd < 0)
            {
                DoubleAnimation orientationChanger = new DoubleAnimation();
                orientationChanger.Duration = TimeSpan.FromSeconds(-1 * _def.VoorwerpOmlooptijd);
                orientationChanger.From = Orientation;
                orientationChanger.To = Orientation - 360;
                orientationChanger.RepeatBehavior = RepeatBehavior.Forever;
                BeginAnimation(ScatterViewItem.OrientationProperty, orientationChanger);
            }
        }
        /// <summary>
        /// Passing null removes the orientation animation, and Orientation returns to its base
        /// value.
        /// </summary>
        public void StopRotating()
        {
            BeginAnimation(ScatterViewItem.OrientationProperty, null);
        }
        public void StartAanraakGeluid()
        {
            if (_def != null)
            {
                if (_def.AanraakGeluidCode != string.Empty)
                {
                    GeluidManager.StartGeluid(_def.AanraakGeluidCode);
                }
            }
        }
        public void startLaatLosGeluid()
        {
            if (_def != null)
            {
                if (_def.LaatLosGeluidCode != string.Empty)
                {
                    GeluidManager.StartGeluid(_def.LaatLosGeluidCode);
                }
            }
        }
        /// <summary>
        /// Completed bells are pruned before the new one is added. The scale is the current width
        /// over the definition width, so 300 over 200 starts the bell at 1.5.
        /// </summary>
        public void StartSpelBellen(SpelBelItem item)
        {
            SpelBelItem.RemoveCompleted(_belItems);
            if (item != null)
            {
                _belItems.Add(item);
                double scale = Width / Def.Breedte;
                item.Start(this, scale);
            }
        }
        public int GetAantalPopUpImages(string ID)
        {
            // Counts popups with the given id that still exist and are not completed. Destroyed,
            // completed and null entries are skipped.
            int id = _popupItems
                .Where(x => x != null && !x.IsVernietigd && Lib.IsGelijk(x.Definition.PopUpImageID, ID) && !x.IsCompleted)
                .Count();
            return id;
        }
        public void SluitVoorwerpPopUpImage(string id)
        {
            // Asks every popup with a matching id to play its closing animations. They are not
            // removed here, because RemoveCompleted prunes them on the next start.
            IEnumerable<PopUpImageItem> popups = _popupItems.Where(x => Lib.IsGelijk(x.PopUpImageID, id));

            foreach (var popup in popups)
            {
                if (popup != null)
                {
                    popup.StartSluitAnimaties();
                }
            }
        }
        public void StartPopUpImage(string callString)
        {
            // The call string is resolved to a fresh item through the level's popup manager. An
            // unknown string gives null, and nothing is shown.
            PopUpImageItem item = _parent.ParentLevel.PopUpManager.GetItemFromTemplate(callString);
            if (item != null)
            {
                StartPopUpImage(item);
            }
        }
        public void StartPopUpImage(PopUpImageItem item)
        {
            // The item is kept both in this item's list and in the current level, then started at
            // the same width-based scale as the bells.
            PopUpImageItem.RemoveCompleted(_popupItems);
            if (item != null)
            {
                PopUpImageItem.KeepPopUpImageItem(_popupItems, item);
                LevelBase level = LevelBase.Current;
                LevelBase.KeepPopUpImageItem(level, item);

                double scale = Width / Def.Breedte;
                item.Start(this, scale);
            }
        }
        /// <summary>
        /// After the base handles a size change, the text overlay is resized to match, because
        /// InitTeksten sized it only once.
        /// </summary>
        public override void ProcessHW()
        {
            base.ProcessHW();
            if (_tekstContainer != null)
            {
                _tekstContainer.Width = this.Width;
                _tekstContainer.Height = this.Height;
            }
        }
        /// <summary>
        /// Used for an item that resets inactivity. It is hidden, made not hit-testable, shrunk to
        /// 1x1 and centred at (-1,-1).
        /// </summary>
        void MaakActivityResetter()
        {
            Visibility = System.Windows.Visibility.Hidden;
            IsHitTestVisible = false;
            Width = 1;
            Height = 1;
            Center = new Point(-1, -1);
        }

        #region animaties
        /// <summary>
        /// Clears the current animation and rebuilds both trigger lists from the definition's
        /// trigger strings and animation code.
        /// </summary>
        public void InitAnimaties()
        {
            _curAnimatie = null;

            _defaultAnimaties = GetAniTriggerLijst(_def.AniTrigger, _def.AniCode);
            _reverseAnimaties = GetAniTriggerLijst(_def.AniReverseTrigger, _def.AniCode);
        }
        /// <summary>
        /// IsAnimatieCompleted is true when nothing is running and the last run went in the default
        /// direction, so after a reverse run the item counts as back before the start.
        /// </summary>
        public bool IsAnimating { get { return _curAnimatie != null; } }
        public bool IsAnimatieCompleted { get { return !IsAnimating && _prevAniRichtingIsDefault; } }

        /// <summary>
        /// Starts an animation when none is running and the trigger string is in the list for the
        /// next direction. It returns true only for a knop trigger that this same item caused, so
        /// StartKnopAnimaties can tell whether the pressed item itself began animating.
        /// </summary>
        public bool ProcessAnimatieTrigger(VoorwerpManager parent, enumAniTrigger trigger, object[] pars, VoorwerpMISANOR org)
        {
            bool causedAnimatieTrigger = false;
            if (!IsAnimating)
            {
                if (CheckAnimatieTrigger(trigger, pars))
                {
                    string[] sPars = pars.Select(x => x.ToString()).ToArray();
                    DoStartAnimatie(parent, trigger, sPars, org);
                    causedAnimatieTrigger = trigger == enumAniTrigger.knop && org == this;
                }
            }
            return causedAnimatieTrigger;
        }
        /// <summary>
        /// Starts the next direction without checking any trigger list. This is ignored while an
        /// animation runs.
        /// </summary>
        public void StartAnimatie(VoorwerpManager parent)
        {
            if (!IsAnimating)
            {
                DoStartAnimatie(parent);
            }
        }
        /// <summary>
        /// The list is picked by the last direction: after a reverse run, or before any run, the
        /// default list applies, and after a default run the reverse list applies.
        /// </summary>
        bool CheckAnimatieTrigger(enumAniTrigger triggerType, object[] pars)
        {
            bool canStartAnimatie;

            // Builds the trigger string from the trigger type, its parameters and this item's
            // animation code, in the same format that GetAniTriggerLijst stores.
            string triggerString = VoorwerpAnimatie.GetTriggerString(triggerType, pars, _def.AniCode);

            if (!_prevAniRichtingIsDefault)
            {
                canStartAnimatie = Lib.BevatString(_defaultAnimaties, triggerString);
            }
            else
            {
                canStartAnimatie = Lib.BevatString(_reverseAnimaties, triggerString);
            }

            return canStartAnimatie;
        }
        /// <summary>
        /// The direction flips before the animation is created, so the new VoorwerpAnimatie
        /// receives the direction it should play.
        /// </summary>
        private void DoStartAnimatie(VoorwerpManager parent)
        {
            _prevAniRichtingIsDefault = !_prevAniRichtingIsDefault;
            Wisser.RuimOp(_curAnimatie);
            _curAnimatie = new VoorwerpAnimatie(parent, this);
            _curAnimatie.StartAnimatieFromDirectCall(_prevAniRichtingIsDefault);
        }
        /// <summary>
        /// The trigger type chooses how the animation starts. levelCompleted uses the same start as
        /// startLevel. A trigger type not listed creates the animation object without starting it.
        /// </summary>
        void DoStartAnimatie(VoorwerpManager parent, enumAniTrigger trigger, string[] pars, VoorwerpMISANOR org)
        {
            _prevAniRichtingIsDefault = !_prevAniRichtingIsDefault;
            Wisser.RuimOp(_curAnimatie);
            _curAnimatie = new VoorwerpAnimatie(parent, this);
            if (trigger == enumAniTrigger.startLevel)
            {
                _curAnimatie.StartLevelAnimatie(_prevAniRichtingIsDefault, pars, org);
            }
            else if (trigger == enumAniTrigger.knop)
            {
                _curAnimatie.StartKnopAnimatie(_prevAniRichtingIsDefault, pars, org);
            }
            else if (trigger == enumAniTrigger.eindeAnimatie)
            {
                _curAnimatie.StartNextAnimtatie(_prevAniRichtingIsDefault, pars, org);
            }
            else if (trigger == enumAniTrigger.levelCompleted)
            {
                _curAnimatie.StartLevelAnimatie(_prevAniRichtingIsDefault, pars, org);
            }
        }
        /// <summary>
        /// Clears the finished animation and refreshes visibility for the completed state. It then
        /// offers an end-of-animation trigger with its own code, which may start the opposite
        /// direction on this item.
        /// </summary>
        public void AnimatieCompletedHandler()
        {
            _curAnimatie = Wisser.RuimOp(_curAnimatie);
            UpdateZichtbaarheid();
            // Als deze viewbox een animatie end trigger veroorzaakt, dan moet hij deze ook weten
            ProcessAnimatieTrigger(_parent, enumAniTrigger.eindeAnimatie, new object[] { _def.AniCode }, this);
        }
        /// <summary>
        /// Turns a '|' separated trigger definition into lowercased trigger strings through
        /// VoorwerpAnimatie.GetTriggerString. An empty definition gives an empty list, so that
        /// direction can never start from a trigger.
        /// </summary>
        public static List<string> GetAniTriggerLijst(string triggerString, string voorwerpAniCode)
        {
            List<string> aniTriggers = new List<string>();
            if (triggerString != string.Empty)
            {

                triggerString = triggerString.ToLower();
                string[] triggers = triggerString.Split('|');
                string[] enumTriggers = Enum.GetNames(typeof(enumAniTrigger));
                enumTriggers = Lib.MaakKleineLetters(enumTriggers).ToArray();

                foreach (var trigger in triggers)
                {
                    // Lowercasing the whole definition first lets the case-insensitive match in
                    // CheckAnimatieTrigger compare plain strings.
                    string at = VoorwerpAnimatie.GetTriggerString(trigger, voorwerpAniCode);
                    aniTriggers.Add(at);
                }
            }
            return aniTriggers;
        }
        #endregion

        public bool HasBelAnimatie { get; private set; }
        public Point BelCenter { get; private set; }

        ///////////////////////////////////////////////////////

        #region acties
        public void DoActieLevelEinde()
        {
            // Both actions only set their flag and refresh. Visibility and hit-testing then follow
            // the definition's period settings.
            _levelVoltooid = true;
            UpdateZichtbaarheid();
            UpdateManipuleerbaarheid();
        }
        public void DoActieStartLevelOvergang()
        {
            _levelOvergangGestart = true;
            UpdateZichtbaarheid();
            UpdateManipuleerbaarheid();
        }
        #endregion

        #region properties
        // Definition
        public VoorwerpDef Def { get { return _def; } }
        /// <summary>
        /// The properties in this group read straight from the definition.
        /// </summary>
        public bool BlokTouch { get { return _def.BlokTouch; } }
        public string TellerID { get { return _def.TellerID; } }
        public bool IsSchuifKnop { get { return _def.IsSchuifKnop; } }
        public bool IsTelknop { get { return _def.IsTelKnop; } }
        public bool IsTeller { get { return _def.IsTeller; } }
        public bool TellerIsGlobal { get { return _def.TellerIsGlobal; } }
        public string TellerDataPad { get { return _def.TellerDataPad; } }
        public int TellerStartWaarde { get { return _def.TellerStartWaarde; } }
        public int TellerStap { get { return _def.TellerStap; } }
        public int TellerStapRandom { get { return _def.TellerStapRandom; } }
        public int TellerMin { get { return _def.TellerMin; } }
        public int TellerMax { get { return _def.TellerMax; } }
        public int TellerEind { get { return _def.TellerEind; } }
        public int KlokInterval { get { return _def.KlokInterval; } }

        public void UpdateCenterIfDefault(Point center)
        {
            UpdateCenterIfDefault(center, false, 0);
        }
        /// <summary>
        /// Only moves an item whose definition uses the default centre. The raw delta is rotated by
        /// the parent's orientation and added to the given centre. With delta (10,0), parent
        /// orientation 90 and centre (100,100), the result is (100,110).
        /// </summary>
        public void UpdateCenterIfDefault(Point center, bool addRawDeltaValues, double parentOrientation)
        {
            if (_def.HasDefaultCenter)
            {
                Point rawDelta = new Point(_def.RawDeltaX, _def.RawDeltaY);
                RotateTransform rt = new RotateTransform(parentOrientation);
                rawDelta = rt.Transform(rawDelta);
                center.X += rawDelta.X;
                center.Y += rawDelta.Y;
                // The new centre is also written into the definition, so later reads of
                // _def.Center see it.
                _def.Center = center;
                Center = center;
            }
        }
        /// <summary>
        /// Like the centre, the new orientation is stored in the definition as well as applied, but
        /// only when the definition uses the default.
        /// </summary>
        public void UpdateOrientatieIfDefault(double orientatie)
        {
            if (_def.HasDefaultOrientatie)
            {
                _def.Orientation = orientatie;
                Orientation = orientatie;
            }
        }
        public void UpdateSizeIfDefault(double breedte, double hoogte)
        {
            if (_def.HasDefaultSize)
            {
                SetSize(breedte, hoogte);
            }
        }
        public void SetSize(double breedte, double hoogte)
        {
            Width = breedte;
            Height = hoogte;
        }
        /// <summary>
        /// The period setting decides first whether the item may be manipulated at all. After that,
        /// the first matching case wins: a level transition blocks, an input pad is active until
        /// its input is done, and button, blocking, counting, resetter or manipulable items are
        /// hit-testable. Anything else is not.
        /// </summary>
        void UpdateManipuleerbaarheid()
        {
            // This starts true, so a period value other than the three listed counts as
            // manipulable.
            bool isManipuleerbaar = true;

            if (_def.ManipuleerbaarheidsType == enumPeriode.Altijd)
            {
                isManipuleerbaar = true;
            }
            else if (_def.ManipuleerbaarheidsType == enumPeriode.TotIsUitgespeeld)
            {
                isManipuleerbaar = !_levelVoltooid;
            }
            else if (_def.ManipuleerbaarheidsType == enumPeriode.NaIsUitgespeeld)
            {
                isManipuleerbaar = _levelVoltooid;
            }

            // The order of the checks matters: a blocked item or a running level transition turns
            // hit-testing off before any item type is considered.
            if (!isManipuleerbaar)
            {
                IsHitTestVisible = false;
            }
            else if (_levelOvergangGestart)
            {
                IsHitTestVisible = false;
            }
            else if (IsInvoerPad)
            {
                IsHitTestVisible = !_invoerPadDone;
            }
            else if (Def.KnopTrigger == enumKnopTrigger.indrukknop)
            {
                IsHitTestVisible = true;
            }
            else if (Def.KnopTrigger == enumKnopTrigger.aanraakknop)
            {
                IsHitTestVisible = true;
            }
            else if (Def.KnopTrigger == enumKnopTrigger.schuifknop)
            {
                IsHitTestVisible = true;
            }
            else if (Def.KnopTrigger == enumKnopTrigger.toets)
            {
                IsHitTestVisible = true;
            }
            else if (BlokTouch)
            {
                IsHitTestVisible = true;
            }
            else if (IsTelknop)
            {
                IsHitTestVisible = true;
            }
            else if (_def.IsInactiefResetter)
            {
                IsHitTestVisible = true;
            }
            else if (CanScale || CanMove || CanRotate)
            {
                IsHitTestVisible = true;
            }
            else
            {
                IsHitTestVisible = false;
            }
        }
        /// <summary>
        /// Computes visibility in layers. The period setting sets a base. A running animation keeps
        /// it, a completed animation ANDs it with AniZichtbaarNaEinde, and an animation not yet
        /// started ANDs it with AniZichtbaarVoorStart. Finally, a vanishing knop hides after
        /// release, and an input pad can hide once input is done.
        /// </summary>
        public void UpdateZichtbaarheid()
        {
            // zichtbaarheid afhankelijk of level uitgespeeld is
            if (_def.ZichtbaarheidsType == enumPeriode.Altijd)
            {
                IsZichtbaar = true;
            }
            else if (_def.ZichtbaarheidsType == enumPeriode.TotIsUitgespeeld)
            {
                IsZichtbaar = !_levelVoltooid;
            }
            else if (_def.ZichtbaarheidsType == enumPeriode.NaIsUitgespeeld)
            {
                IsZichtbaar = _levelVoltooid;
            }

            // IsAnimatieCompleted alternates with each run, so after a reverse run the "before
            // start" rule applies again.
            if (_def.HasAnimatie)
            {
                if (IsAnimating)
                {
                    // wel isZichtbaar is laten staan!!
                    // niets doen
                }
                else if (IsAnimatieCompleted)
                {
                    IsZichtbaar = IsZichtbaar && _def.AniZichtbaarNaEinde;
                }
                else
                {
                    IsZichtbaar = IsZichtbaar && _def.AniZichtbaarVoorStart;
                }
            }

            // This case replaces the period and animation outcome instead of combining with it, so
            // a released vanishing knop hides and an unreleased one shows even outside its period.
            if (_def.IsVerdwijnKnop)
            {
                IsZichtbaar = !_isLosgelaten;
            }
            else if (!string.IsNullOrEmpty(_def.InvoerPadID))
            {
                if (VerbergNaInputDone)
                {
                    IsZichtbaar = IsZichtbaar && !_invoerPadDone;
                }
            }
        }

        // Computed Values
        public bool IsZichtbaar
        {
            // Visible is the only state reported as true. Hidden and Collapsed both count as not
            // visible.
            get { return Visibility == System.Windows.Visibility.Visible; }
            private set
            {
                // Every switch to visible also refreshes the XAML control, so counter changes made
                // while hidden appear at once.
                if (value)
                {
                    Visibility = System.Windows.Visibility.Visible;
                    if (IsXamlControl)
                    {
                        UpdateXaml(_parent);
                    }
                }
                else
                {
                    Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// These are set by InitInvoerPad and ProcessInvoerPadTarget and describe where the pad
        /// input goes.
        /// </summary>
        public bool IsInvoerPadRanglijstInvoer { get; private set; }
        public bool IsInvoerPadTellerVeldInvoer { get; private set; }
        public string InvoerPadTellerID { get; private set; }
        public bool VerbergNaInputDone { get; private set; }

        /// <summary>
        /// True when the pad manager returned a control for this item's pad id.
        /// </summary>
        public bool IsInvoerPad { get { return _ctrlInvoerPad != null; } }
        /// <summary>
        /// Resets the pad state and asks the manager for a control. When a pad exists, it is scaled
        /// into the item, and the start text is built from the source records and written into the
        /// pad.
        /// </summary>
        private void InitInvoerPad(VoorwerpDef def)
        {
            IsInvoerPadRanglijstInvoer = false;
            IsInvoerPadTellerVeldInvoer = false;
            InvoerPadTellerID = string.Empty;
            _invoerPadStartTekst = string.Empty;

            _ctrlInvoerPad = _invoerPadManager.CreateInvoerPad(def.InvoerPadID, this);
            if (_ctrlInvoerPad != null)
            {
                MainCanvas.Children.Add(_ctrlInvoerPad);
                Lib.Controls.ScaleToParent(_ctrlInvoerPad);

                // keep invoer in db's in mind
                ProcessInvoerPadTarget(def);
                // get possible start values
                ProcessInvoerPadSource(def);
                // de invoerveldinhoud gaan invullen
                InvoerPadBuilder.SetValue(_ctrlInvoerPad, _invoerPadStartTekst);
            }
        }
        public void ReleaseInvoerPad()
        {
            if (IsInvoerPad)
            {
                IsHitTestVisible = true;

                InvoerPadCanvas inpCont = _ctrlInvoerPad.Child as InvoerPadCanvas;
                if (inpCont != null)
                {
                    inpCont.DoTabStart();
                }
            }
        }
        /// <summary>
        /// Only the first target record decides whether the pad feeds a ranking list or counter
        /// fields. Its first parameter gives the counter id, with the definition's counter id
        /// passed as the fallback.
        /// </summary>
        void ProcessInvoerPadTarget(VoorwerpDef def)
        {
            if (def != null)
            {
                var firstRecord = def.InvoerPadTarget.Items.FirstOrDefault();
                if (firstRecord != null)
                {
                    IsInvoerPadRanglijstInvoer = Lib.IsGelijk(firstRecord.ActionKey, "Ranglijst");
                    IsInvoerPadTellerVeldInvoer = Lib.IsGelijk(firstRecord.ActionKey, "TellerVeld");
                    InvoerPadTellerID = firstRecord.GetParValue(0, def.TellerID);
                }
            }
        }
        /// <summary>
        /// Builds the start text with one slot for each Tekst or TellerVeld record, joined by '|'.
        /// The loop index counts every record, including null or other ones, and a pipe is added
        /// before any slot after index 0. Tekst "Jan" followed by TellerVeld with an empty id gives
        /// "Jan|".
        /// </summary>
        void ProcessInvoerPadSource(VoorwerpDef def)
        {
            int i = -1;
            foreach (var record in def.InvoerPadSource.Items)
            {
                i++;
                if (record != null)
                {
                    if(Lib.IsGelijk(record.ActionKey, "Tekst"))
                    {
                        string insert = record.GetParValue(0, string.Empty);
                        _invoerPadStartTekst = AddToPipeDelimString(_invoerPadStartTekst, insert, i);
                    }
                    else if(Lib.IsGelijk(record.ActionKey, "TellerVeld"))
                    {
                        string tellerString = record.GetParValue(0, string.Empty);
                        string insert = string.Empty;
                        if (!string.IsNullOrEmpty(tellerString))
                        {
                            // A TellerVeld record contributes the parent's text for the named
                            // counter field, or an empty slot when no field is named.
                            insert = _parent.GetTellerVeldTekst(tellerString, string.Empty);
                        }
                        _invoerPadStartTekst = AddToPipeDelimString(_invoerPadStartTekst, insert, i);
                    }
                }
            }
        }
        /// <summary>
        /// A pipe goes in front of every addition except at index 0. For example, ("A", "B", 1)
        /// gives "A|B" and ("", "B", 0) gives "B".
        /// </summary>
        string AddToPipeDelimString(string pipeString, string addition, int index)
        {
            string s = pipeString;
            if (index > 0)
            {
                s += "|";
            }
            s += addition;
            return s;
        }

        void SetInvoerPadScore(int value)
        {
            _curScore = value;
        }
        /// <summary>
        /// Writes the stored score into the pad, and only for a pad that feeds a ranking list.
        /// </summary>
        public void ShowScoreOnInvoerPad()
        {
            if (IsInvoerPadRanglijstInvoer)
            {
                if (_ctrlInvoerPad != null)
                {
                    InvoerPadBuilder.setScore(_ctrlInvoerPad, _curScore.ToString());
                }
            }
        }

        public int CurInvoerPadScore
        {
            get { return _curScore; }
        }
        /// <summary>
        /// Called by the pad when input is finished. The pad is locked and may hide, and the '|'
        /// separated parts are matched by position to the target records, with a missing part taken
        /// as empty. A ranking record writes the name under InvoerPadTellerID when this item has a
        /// counter id and the part is not empty. A TellerVeld record writes the part into the named
        /// field. A forced press cycle then starts the knop actions, and the parent refreshes all
        /// items.
        /// </summary>
        public void InputDone(string invoerString)
        {
            _invoerPadDone = true;
            UpdateZichtbaarheid();
            UpdateManipuleerbaarheid();
            List<string> invoerStrings = invoerString.Split('|').ToList();

            int i = -1;
            foreach (var item in _def.InvoerPadTarget.Items)
            {
                i++;
                string s = Lib.GetItemFromIndex(invoerStrings, i, string.Empty);
                if (Lib.IsGelijk(item.ActionKey, "Ranglijst"))
                {
                    string ranglijstID = InvoerPadTellerID;
                    if (!string.IsNullOrEmpty(TellerID) && !string.IsNullOrEmpty(s))
                    {
                        Kernel.CurLevel.Voorwerpen.WriteRanglijstName(ranglijstID, s);
                    }
                }
                else if (Lib.IsGelijk(item.ActionKey, "TellerVeld"))
                {
                    string dataVeldTeller = item.GetParValue(0, string.Empty);
                    Kernel.CurLevel.Voorwerpen.SetTellerVeldTekst(dataVeldTeller, s);
                }
            }

            // forceStartKnopActies is true here, so the actions run whatever the knop trigger type
            // is, as long as the parent has started.
            StartIndrukken();
            VoltooiIndrukken(false, true);
            _parent.RefreshVoorwerpen(true);
        }
        /// <summary>
        /// Writes the '|' separated input parts into the ';' separated counter fields by position.
        /// A field without a matching part gets an empty text.
        /// </summary>
        void InvoerToTeller(string invoerString, string tellerString)
        {
            List<string> invoerStrings = invoerString.Split('|').ToList();
            List<string> tellerStrings = tellerString.Split(';').ToList();

            int i = -1;
            foreach (var tellerVeld in tellerStrings)
            {
                i++;
                string inVeldTekst = Lib.GetItemFromIndex(invoerStrings, i, string.Empty);
                Kernel.CurLevel.Voorwerpen.SetTellerVeldTekst(tellerVeld, inVeldTekst);
            }
        }
        /// <summary>
        /// The reverse: reads each ';' separated counter field and joins the texts with '|'. For
        /// example, fields "a;b" with texts "1" and "2" give "1|2".
        /// </summary>
        string TellersToInvoer(string tellerString)
        {
            string tellerStringOut = string.Empty;
            List<string> tellerStrings = tellerString.Split(';').ToList();
            foreach (var tellerVeld in tellerStrings)
            {
                string inVeldTekst = _parent.GetTellerVeldTekst(tellerVeld, string.Empty);
                if (tellerStringOut.Length > 0)
                {
                    tellerStringOut += "|";
                }
                tellerStringOut += inVeldTekst;
            }
            return tellerStringOut;
        }

        /// <summary>
        /// Makes the knop pressable again and restarts its rotation. For a tellerrespons knop it
        /// also re-arms the end-value trigger.
        /// </summary>
        public void ReleaseKnop()
        {
            _isIngedrukt = false;
            _isLosgelaten = false;
            if (Def.KnopTrigger == enumKnopTrigger.tellerrespons)
            {
                TellerCompleted = false;
            }
            UpdateManipuleerbaarheid();
            StartRotating();
        }
        /// <summary>
        /// First half of a press, guarded so that repeated down events while the knop is held do
        /// nothing. indrukknop and toets shrink to 90 percent size at 80 percent opacity, so
        /// 200x100 becomes 180x90. An aanraakknop freezes its rotation at the current angle.
        /// </summary>
        void StartIndrukken()
        {
            if (_def == null)
            {
                return;
            }
            // eerste puls:ketignsignaal
            if (_isIngedrukt == false)
            {
                _isIngedrukt = true;
                _isLosgelaten = false;
                bool gaatAlleenOmTouched = (_def.KnopTrigger == enumKnopTrigger.indrukknop || _def.KnopTrigger == enumKnopTrigger.toets);
                bool doeAanraakAnimatie = (_def.KnopTrigger == enumKnopTrigger.aanraakknop);
                if (gaatAlleenOmTouched)
                {
                    Opacity = 0.8 * _def.Opacity;
                    Width = 0.9 * _def.Breedte;
                    Height = 0.9 * _def.Hoogte;
                }
                if (doeAanraakAnimatie)
                {
                    double curOrientation = Orientation;
                    BeginAnimation(ScatterViewItem.OrientationProperty, null);
                    Orientation = curOrientation;
                }
                // An indrukknop keeps its visibility while held and refreshes it on release.
                if (_def.KnopTrigger != enumKnopTrigger.indrukknop)
                {
                    UpdateZichtbaarheid();
                }
            }
        }
        void VoltooiIndrukken(bool triggerIsTeller)
        {
            VoltooiIndrukken(triggerIsTeller, false);
        }
        /// <summary>
        /// Second half of a press, which does nothing unless a press is in progress. It restores
        /// the size and, for an indrukknop, disables further hits. Before the parent has started,
        /// it only refreshes hit-testing and rotation. Once started, it plays the action sound and
        /// refreshes visibility, advances a counting knop on a user release, and then, if the
        /// trigger type allows it or forcing is requested, starts a linked animation or, failing
        /// that, the knop actions.
        /// </summary>
        void VoltooiIndrukken(bool triggerIsTeller, bool forceStartKnopActies)
        {
            if (_isIngedrukt)
            {
                bool gaatAlleenOmTouched = (_def.KnopTrigger == enumKnopTrigger.indrukknop || _def.KnopTrigger == enumKnopTrigger.toets);
                if (gaatAlleenOmTouched)
                {
                    Opacity = _def.Opacity;
                    Width = _def.Breedte;
                    Height = _def.Hoogte;
                }
                // An indrukknop is single-use until ReleaseKnop or UpdateManipuleerbaarheid turns
                // hit-testing back on.
                if (_def.KnopTrigger == enumKnopTrigger.indrukknop)
                {
                    IsHitTestVisible = false;
                }
                _isIngedrukt = false;
                _isLosgelaten = true;
                // Before the level has started, a press changes no state beyond the flags, so no
                // sound, counter change or action fires.
                if (!_parent.IsGestart)
                {
                    UpdateManipuleerbaarheid();
                    StartRotating();
                }
                else
                {
                    // geluid
                    if (_def.KnopActieGeluidCode != string.Empty )
                    {
                        GeluidManager.StartGeluid(_def.KnopActieGeluidCode);
                    }

                    UpdateZichtbaarheid();

                    // loslaten als telknop
                    if (triggerIsTeller == false)
                    {
                        // Only a user release advances a counting knop. A counter-triggered
                        // release skips it, so reaching the end value does not trigger another
                        // count.
                        if (Def.IsTelKnop)
                        {
                            int i = _parent.NextTellerValue(this);
                            ReleaseKnop();
                        }
                    }
                    if (CheckTrigger(triggerIsTeller) || forceStartKnopActies)
                    {
                        // zeg het maar tegen de andere voorwerpen
                        if (!StartKnopAnimaties())
                        {
                            // geen gekoppelde animatie
                            StartKnopActies();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// With an animation code, every sibling item is offered a knop trigger carrying that code.
        /// Without one, only this item is offered a bare knop trigger. The result is true only when
        /// this item itself started an animation, and in that case the knop actions are left to the
        /// animation.
        /// </summary>
        bool StartKnopAnimaties()
        {
            bool ret = false;
            string aniCode = _def.AniCode;
            if (!string.IsNullOrEmpty(aniCode))
            {
                foreach (VoorwerpMISANOR _vw in _parent.Voorwerpen)
                {
                    object[] pars = new object[] { };
                    if (!string.IsNullOrEmpty(aniCode))
                    {
                        pars = new object[] { aniCode };
                    }
                    ret |= _vw.ProcessAnimatieTrigger(_parent, enumAniTrigger.knop, pars, this);
                }
            }
            else
            {
                ret = ProcessAnimatieTrigger(_parent,enumAniTrigger.knop, new object[] { }, this);
            }

            return ret;
        }
        /// <summary>
        /// geen never starts actions, tellerrespons starts them only from a counter end value, and
        /// every other trigger type starts them only from a user release.
        /// </summary>
        bool CheckTrigger(bool triggerIsTeller)
        {
            bool startActies;

            if (Def.KnopTrigger == enumKnopTrigger.geen)
            {
                startActies = false;
            }
            else if (Def.KnopTrigger == enumKnopTrigger.tellerrespons)
            {
                // in geval van TellerRespons: starten bij detectie TellerChange
                startActies = triggerIsTeller;
            }
            else
            {
                // indrukken en loslaten: starten bij LaatLosEvent
                startActies = !triggerIsTeller;
            }

            return startActies;
        }
        /// <summary>
        /// The parent runs the knop actions for this item, and nothing happens after Vernietig.
        /// </summary>
        public void StartKnopActies()
        {
            if (_parent!= null)
            {
                _parent.DoeKnopActies(this);
            }
        }
        /// <summary>
        /// Maps a down event onto the press cycle. indrukknop and toets begin the press and finish
        /// it on release, an aanraakknop completes the whole cycle at once, geen does nothing, and
        /// any other type only refreshes visibility.
        /// </summary>
        public void HandleIndrukkenKnop()
        {
            if (_def.KnopTrigger == enumKnopTrigger.indrukknop)
            {
                StartIndrukken();
            }
            else if (_def.KnopTrigger == enumKnopTrigger.toets)
            {
                StartIndrukken();
            }
            else if (_def.KnopTrigger == enumKnopTrigger.aanraakknop)
            {
                StartIndrukken();
                VoltooiIndrukken(false);
            }
            else if (_def.KnopTrigger == enumKnopTrigger.geen )
            {
                return;
            }
            else
            {
                UpdateZichtbaarheid();
            }
        }
        public void HandleLosLatenKnop()
        {
            VoltooiIndrukken(false);
        }
        /// <summary>
        /// A touch that slides off the image while held counts as a release.
        /// </summary>
        public void HandlerPreviewTouchChanged(Point posOpTouchPlaatje)
        {
            if (_isIngedrukt && !ContactOpPlaatje(posOpTouchPlaatje))
            {
                VoltooiIndrukken(false);
            }
        }
        /// <summary>
        /// Only a press on the item's image starts the cycle. A BlokTouch item marks the event
        /// handled so that it does not reach elements below.
        /// </summary>
        public void VoorwerpMISANOR_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            VoorwerpMISANOR thisMISANOR = sender as VoorwerpMISANOR;
            if (thisMISANOR != null)
            {
                if (MuisOpPlaatje(e, thisMISANOR.TouchPlaatjeControl))
                {
                    HandleIndrukkenKnop();
                    if (thisMISANOR.BlokTouch)
                    {
                        e.Handled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Like touch, moving the mouse off the image while held completes the press.
        /// </summary>
        public void VoorwerpMISANOR_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_isIngedrukt && !MuisOpPlaatje(e, TouchPlaatjeControl))
            {
                // mag ook niet blokkeren: geen handled zetten
                VoltooiIndrukken(false);
            }
        }
        /// <summary>
        /// VoltooiIndrukken ignores the event when no press is in progress.
        /// </summary>
        public void VoorwerpMISANOR_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            VoltooiIndrukken(false);
        }
        #endregion

        #region ranglijst
        public bool IsRanglijst { get; private set; }
        /// <summary>
        /// A configured ranking file marks the item as a ranking list and loads its raw XAML and
        /// folder.
        /// </summary>
        public void InitRanglijst()
        {
            if (Def.XamlRangLijstFile != string.Empty)
            {
                IsRanglijst = true;
                string xamlFile = Def.XamlRangLijstFile;
                RawXamlCode = XamlHelper.ReadXamlCode(xamlFile);
                XamlDir = Path.GetDirectoryName(xamlFile);
            }
        }
        public void TekenXamlRanglijst(VoorwerpManager voorwerpen)
        {
            // Any previous viewbox is removed first. The score commands in the raw XAML are then
            // filled in for this item and the result is centred in the item.
            if (IsRanglijst && Def.XamlRangLijstFile != null && RawXamlCode != string.Empty)
            {
                Lib.Controls.Remove((Viewbox)XamlControl);
                string xamlOut = ScoreIO.ProcessCommands(RawXamlCode, voorwerpen, new ItemScoreIO(this));
                XamlControl = XamlHelper.XamlToViewbox(xamlOut);
                XamlControlToCenter(this, XamlControl);
            }
        }
        #endregion

        #region Schuifknop
        /// <summary>
        /// Builds both slider layers at the item's height and places them at rest. Each Left value
        /// puts the layer's centre at the item centre plus its configured offset. With Width 200,
        /// offset 30 and a layer 80 wide, Left is 100 + 30 - 40 = 90. Clipping hides the part that
        /// slides outside.
        /// </summary>
        void MaakSchuifKnop()
        {
            string bovenPad = _def.SchuifPlaatjeBovenPad;
            string onderPad = _def.SchuifPlaatjeOnderPad;

            SchuifImgOnderLaag = GetImage(onderPad, Height);
            SchuifImgBovenLaag = GetImage(bovenPad, Height);

            _bovenlaagLeftRust = .5 * Width + _def.SchuifBovenlaagCenterRust - 0.5 * SchuifImgBovenLaag.Width;
            _bovenlaagLeftActief = .5 * Width + _def.SchuifBovenlaagCenterActief - 0.5 * SchuifImgBovenLaag.Width;
            _onderlaagLeftRust = .5 * Width + _def.SchuifOnderlaagCenterRust - 0.5 * SchuifImgOnderLaag.Width;
            _onderlaagLeftActief = .5 * Width + _def.SchuifOnderlaagCenterActief - 0.5 * SchuifImgOnderLaag.Width;

            Canvas.SetLeft(SchuifImgBovenLaag, _bovenlaagLeftRust);
            Canvas.SetLeft(SchuifImgOnderLaag, _onderlaagLeftRust);

            // Without its own image, the top layer is what counts as being touched.
            if (_def.PlaatjePad == string.Empty)
            {
                TouchPlaatjeControl = SchuifImgBovenLaag;
            }
            _rustLaag = TouchPlaatjeControl;

            MainCanvas.ClipToBounds = true;
        }
        /// <summary>
        /// Only an opaque point inside the top layer starts the slide-out.
        /// </summary>
        public void Handler_imgBovenLaag_PreviewContactDown(Point p)
        {
            if (!IsTransparantOfErbuiten(p, SchuifImgBovenLaag))
            {
                StartUitschuiven();
            }
        }
        /// <summary>
        /// Tapping the revealed bottom layer cancels the auto-return, slides the button in and
        /// marks the tap, so the press fires once the slide-in ends.
        /// </summary>
        public void Handler_imgOnderLaag_PreviewContactDown()
        {
            StopWachtKlok();
            StartInschuiven();
            _schuifKnopGeklikt = true;
        }
        /// <summary>
        /// Loads the bitmap and sizes the image to the given height. The image goes on the main
        /// canvas only when a bitmap was found, and an empty image is returned otherwise.
        /// </summary>
        SpriteImage GetImage(string pad, double hoogte)
        {
            SpriteImage img = new SpriteImage();

            BitmapSource bi = GetBitmapImage(pad, -1);
            if (bi != null)
            {
                img.Height = hoogte;
                img.Width = Lib.Images.GetBreedte(bi, hoogte, hoogte);
                img.Stretch = Stretch.UniformToFill;
                img.Source = bi;
                MainCanvas.Children.Add(img);
                Canvas.SetTop(img, 0);
            }

            return img;
        }
        /// <summary>
        /// A new timer is created on each slide-out. StopWachtKlok stops only the one held in the
        /// field.
        /// </summary>
        void StartWachtKlok()
        {
            _wachtKlok = new System.Windows.Threading.DispatcherTimer();
            _wachtKlok.Interval = TimeSpan.FromSeconds(2);
            _wachtKlok.Tick += _wachtKlok_Tick;
            _wachtKlok.Start();
        }
        void StopWachtKlok()
        {
            if (_wachtKlok != null)
            {
                _wachtKlok.Stop();
                _wachtKlok.Tick -= _wachtKlok_Tick;
            }
        }
        /// <summary>
        /// The handler unsubscribes and stops the timer, so it fires once. It then slides the
        /// button back without marking a tap.
        /// </summary>
        void _wachtKlok_Tick(object sender, EventArgs e)
        {
            System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;
            if (timer != null)
            {
                timer.Tick -= _wachtKlok_Tick;
                timer.Stop();
                StartInschuiven();
            }
        }

        /// <summary>
        /// Clears the tap flag, swaps the touch image to the bottom layer and blocks both layers
        /// during the 0.5 s slide. It starts the auto-return timer and animates UitschuifValue from
        /// 0 to 1.
        /// </summary>
        void StartUitschuiven()
        {
            _schuifKnopGeklikt = false;
            TouchPlaatjeControl = SchuifImgOnderLaag;
            SchuifImgOnderLaag.IsHitTestVisible = false;
            SchuifImgBovenLaag.IsHitTestVisible = false;

            StartWachtKlok();
            _schuifTijdLijn = new DoubleAnimation();
            _schuifTijdLijn.From = 0;
            _schuifTijdLijn.To = 1;
            _schuifTijdLijn.Duration = TimeSpan.FromSeconds(0.5);
            _schuifTijdLijn.Completed += UitschuivenCompleted_Completed;
            BeginAnimation(UitschuifValueProperty, _schuifTijdLijn);
        }

        /// <summary>
        /// After the slide-out only the bottom layer accepts taps.
        /// </summary>
        void UitschuivenCompleted_Completed(object sender, EventArgs e)
        {
            SchuifImgOnderLaag.IsHitTestVisible = true;
            SchuifImgBovenLaag.IsHitTestVisible = false;
        }
        /// <summary>
        /// Points touch at the top layer, blocks the whole item during the 0.5 s slide and animates
        /// InschuifValue from 0 to 1.
        /// </summary>
        void StartInschuiven()
        {
            TouchPlaatjeControl = SchuifImgBovenLaag;
            IsHitTestVisible = false;
            SchuifImgOnderLaag.IsHitTestVisible = false;
            SchuifImgBovenLaag.IsHitTestVisible = false;

            _schuifTijdLijn = new DoubleAnimation();
            _schuifTijdLijn.From = 0;
            _schuifTijdLijn.To = 1;
            _schuifTijdLijn.Duration = TimeSpan.FromSeconds(0.5);
            _schuifTijdLijn.Completed += InschuivenCompleted_Completed;
            BeginAnimation(InschuifValueProperty, _schuifTijdLijn);
        }

        /// <summary>
        /// Unblocks the item and its top layer, restores the resting touch image and stops the
        /// timer. A tapped slide-in then runs a full press, which can start the knop actions.
        /// </summary>
        void InschuivenCompleted_Completed(object sender, EventArgs e)
        {
            IsHitTestVisible = true;
            SchuifImgOnderLaag.IsHitTestVisible = false;
            SchuifImgBovenLaag.IsHitTestVisible = true;
            TouchPlaatjeControl = _rustLaag;

            StopWachtKlok();
            if (_schuifKnopGeklikt)
            {
                StartIndrukken();
                VoltooiIndrukken(false);
            }
        }

        /// <summary>
        /// Attached value that drives the slide-out. Its changes move both layers from rest towards
        /// the slid-out position.
        /// </summary>
        public static readonly DependencyProperty UitschuifValueProperty =
            DependencyProperty.RegisterAttached("UitschuifValue", typeof(double), typeof(VoorwerpMISANOR), new PropertyMetadata(1.0, new PropertyChangedCallback(UitschuifValueChanged)));

        static void UitschuifValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if ((obj) is VoorwerpMISANOR)
            {
                ((VoorwerpMISANOR)(obj)).ProcesUitschuifValueChanged(args);
            }
        }
        /// <summary>
        /// d runs from 0 to 1: at 0 each layer sits at its rest Left and at 1 at its active Left.
        /// With rest 90, active 150 and d 0.5, Left is 120.
        /// </summary>
        void ProcesUitschuifValueChanged(DependencyPropertyChangedEventArgs args)
        {
            double d = (double)args.NewValue;
            Canvas.SetLeft(SchuifImgBovenLaag, _bovenlaagLeftRust + d * (_bovenlaagLeftActief - _bovenlaagLeftRust));
            Canvas.SetLeft(SchuifImgOnderLaag, _onderlaagLeftRust + d * (_onderlaagLeftActief - _onderlaagLeftRust));
        }

        /// <summary>
        /// Mirror of the slide-out value: its changes move the layers from the slid-out position
        /// back to rest.
        /// </summary>
        public static readonly DependencyProperty InschuifValueProperty =
            DependencyProperty.RegisterAttached("InschuifValue", typeof(double), typeof(VoorwerpMISANOR), new PropertyMetadata(1.0, new PropertyChangedCallback(InschuifValueChanged)));

        static void InschuifValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if ((obj) is VoorwerpMISANOR)
            {
                ((VoorwerpMISANOR)(obj)).ProcesInschuifValueChanged(args);
            }
        }
        /// <summary>
        /// At d 0 the layers are at their active Left and at d 1 back at rest. With active 150,
        /// rest 90 and d 0.5, Left is 120.
        /// </summary>
        void ProcesInschuifValueChanged(DependencyPropertyChangedEventArgs args)
        {
            double d = (double)args.NewValue;
            Canvas.SetLeft(SchuifImgBovenLaag, _bovenlaagLeftActief + d * (_bovenlaagLeftRust - _bovenlaagLeftActief));
            Canvas.SetLeft(SchuifImgOnderLaag, _onderlaagLeftActief + d * (_onderlaagLeftRust - _onderlaagLeftActief));
        }

        #endregion Schuifknop

        #region tekst
        /// <summary>
        /// Builds one viewbox holding a canvas with one text control per text definition, all sized
        /// to the item. Nothing is created when the definition has no texts.
        /// </summary>
        void InitTeksten(VoorwerpDef def)
        {
            if (def.Teksten.Count > 0 )
            {
                // emulatie sv item
                double Width = this.Width;
                double Height = this.Height;

                _tekstContainer = new Viewbox();
                _tekstContainer.Width = Width;
                _tekstContainer.Height = Height;
                Canvas container = new Canvas();
                container.Width = Width;
                container.Height = Height;
                foreach (var tekstDef in _def.Teksten)
                {
                    ObraroTextControl otc = new ObraroTextControl(tekstDef, Width, Height);
                    container.Children.Add(otc);
                }
                _tekstContainer.Child = container;
                MainCanvas.Children.Add(_tekstContainer);
            }
        }
        #endregion
        #region XamlControl
        // xaml control
        public string RawXamlCode { get; private set; }
        /// <summary>
        /// Set while loading the XAML control or the ranking XAML, and read by the create and
        /// update steps.
        /// </summary>
        public string XamlDir { get; private set; }
        public bool IsXamlControl { get; private set; }
        public Viewbox XamlControl { get; private set; }
        public string PlaatjesDir { get { return Def.PlaatjesDir; } }
        /// <summary>
        /// Reads the XAML file and loads the mapping function from the .cs file next to it, so
        /// "menu.xaml" pairs with "menu.cs". It builds the control, then maps the counters into it
        /// when a mapping function was found.
        /// </summary>
        private void TekenXamlControl(VoorwerpManager voorwerpen)
        {
            // init
            string xamlFile = _def.XamlControlFile;
            XamlDir = Path.GetDirectoryName(xamlFile);
            RawXamlCode = XamlHelper.ReadXamlCode(xamlFile);

            // het mapping bestand
            string csMappingFile = Path.ChangeExtension(xamlFile, ".cs");
            _xamlMappingFunctie = XamlFillerFunctie.Create(csMappingFile);

            // geupdate...
            IsXamlControl = true;
            CreateXaml(voorwerpen);
            if (_xamlMappingFunctie != null)
            {
                MapTellersToXaml(voorwerpen);
            }
        }
        /// <summary>
        /// Refreshes a loaded XAML control. With a mapping function the counters are mapped into
        /// it, and otherwise the comment commands are updated through UpdateXaml.
        /// </summary>
        public void RefreshXamlControl(VoorwerpManager voorwerpen)
        {
            if (IsXamlControl && RawXamlCode != null && RawXamlCode != string.Empty)
            {
                if (_xamlMappingFunctie != null)
                {
                    MapTellersToXaml(voorwerpen);
                }
                else
                {
                    UpdateXaml(voorwerpen);
                }
            }
        }

        /// <summary>
        /// Replaces any previous control. The viewbox is built from the raw XAML with comments
        /// removed and score commands filled in. The copy with the parent-node placeholder replaced
        /// goes to the comment-command loader together with the start values. The control starts
        /// not hit-testable.
        /// </summary>
        void CreateXaml(VoorwerpManager voorwerpen)
        {
            Lib.Controls.Remove((Viewbox)XamlControl);
            string xamlReplace = RawXamlCode;
            xamlReplace = xamlReplace.Replace(cXamlParentNodeIndex, Def.ParentNodeIndex.ToString());

            ItemScoreIO ioc = new ItemScoreIO(this);
            string rxc = XamlHelper.RemoveComments(RawXamlCode);
            string xamlOut = ScoreIO.ProcessCommands(rxc, voorwerpen, ioc);
            XamlControl = XamlHelper.XamlToViewbox(xamlOut);
            XamlCommentComands.ProcessLoad(XamlControl, xamlReplace, voorwerpen, ioc, Def.XamlStartWaarden);
            XamlControlToCenter(this, XamlControl);

            // Default enabled op false
            XamlControl.IsHitTestVisible = false;
        }
        /// <summary>
        /// Adds the control to the item's canvas, scales it to the canvas and centres it there. A
        /// canvas of 400x300 gives the centre (200,150).
        /// </summary>
        static void XamlControlToCenter(VoorwerpMISANOR vw, Viewbox xamlControl)
        {
            vw.MainCanvas.Children.Add(xamlControl);
            Lib.Controls.ScaleToParent(xamlControl);
            // center instellen
            FrameworkElement fw = vw.XamlControl.Parent as FrameworkElement;
            if (fw != null)
            {
                Lib.Controls.SetCenter(vw.XamlControl, new Point(0.5 * fw.Width, 0.5 * fw.Height));
            }
        }

        /// <summary>
        /// Runs only when WPF reports the item as visible. Hidden items are updated again by the
        /// IsZichtbaar setter when they reappear.
        /// </summary>
        void UpdateXaml(VoorwerpManager voorwerpen)
        {
            if (IsVisible)
            {
                string xamlReplace = RawXamlCode;
                xamlReplace = xamlReplace.Replace(cXamlParentNodeIndex, Def.ParentNodeIndex.ToString());
                ItemScoreIO ioc = new ItemScoreIO(this);
                XamlCommentComands.ProcessUpdate(XamlControl, xamlReplace, voorwerpen, ioc, Def.XamlStartWaarden);
            }
        }
        /// <summary>
        /// The mapping function is invoked as a static method with the parent's counters. Each
        /// returned entry holds an element name, a property name and a value, such as {"scoreText",
        /// "Text", "42"}, and the named element in the control gets that property set.
        /// </summary>
        void MapTellersToXaml(VoorwerpManager voorwerpen)
        {
            var tellerValueResult = _xamlMappingFunctie.Invoke(null, new object[] { voorwerpen.GetTellers() });
            List<string[]> tellerLijst = (List<string[]>)tellerValueResult;

            if (tellerLijst.Count > 0)
            {
                foreach (var tv in tellerLijst)
                {
                    string elementName = tv[0];
                    string propertyName = tv[1];
                    string propertyValue = tv[2];

                    FrameworkElement curFW = Lib.Controls.FindChild(XamlControl, elementName);
                    Lib.Controls.SetProperty(curFW, propertyName, propertyValue);
                }
            }
        }

        #endregion

    }
}
