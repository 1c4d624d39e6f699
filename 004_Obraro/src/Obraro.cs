/*
 * Builds and runs pop-up images for a level, and stamps conversion details onto a configuration
 * XML root. PopUpImageManager.Create turns an XML section into definitions and one template per
 * distinct ID. Register binds templates to a trigger, required item keys, call-string parameters
 * and a start function. ProcessTrigger or FireZonderRegistratie then clones each matching
 * template, passes the clone to its start function and tracks it. The button, text, video and XAML
 * classes each draw one part of a pop-up onto a canvas and release it in Vernietig. Conversie
 * writes and reads version, timestamp and hash attributes on a root element.
 */
using Microsoft.Surface.Presentation.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;


namespace Obraro {
    /// <summary>
    /// One touch button inside a pop-up that can cycle through one image per toggle status, fade,
    /// and report presses to its owning item.
    /// </summary>
    public class PopUpImageKnop : IWisbaar {
        /// <summary>
        /// The running fade animation, held so it can be cleaned up before a new fade starts and
        /// when the button is destroyed.
        /// </summary>
        AniItemBase _fade;

        public DefPopUpImageKnop Definition {
            get;
            private set;
        }

        public TouchImage Ctrl {
            get;
            private set;
        }

        public PopUpImageItem Parent {
            get;
            private set;
        }

        /// <summary>
        /// Bitmaps loaded in the order of Definition.ToggleStatussen, so index i here belongs to
        /// toggle status i and matches ToggleIndex.
        /// </summary>
        List<BitmapImage> _plaatjes = new List<BitmapImage>();

        public int ToggleIndex {
            get;
            private set;
        }

        /// <summary>
        /// Set first in Vernietig, so Toggle and StartFade do nothing once teardown has begun.
        /// </summary>
        public bool IsClosing {
            get;
            private set;
        }

        /// <summary>
        /// Only stores references; nothing is drawn or loaded until Teken is called.
        /// </summary>
        public PopUpImageKnop(PopUpImageItem parent, DefPopUpImageKnop def) {
            Parent = parent;
            Definition = def;
            ToggleIndex = 0;
        }

        public void Vernietig() {
            // Flagged before the references are cleared, so calls that arrive during teardown see
            // the closing state.
            IsClosing = true;
            Wisser.RuimOp(_fade);
            Parent = null;
            Definition = null;
            // Ctrl takes the value returned by the cleanup call instead of keeping a reference to
            // the removed control.
            Ctrl = Wisser.RuimOp(Ctrl);
            _plaatjes.Clear();
        }

        /// <summary>
        /// Deze functie tekent en opent de knop.
        /// Mocht deze niet op de gewenste plek komen,dan kan dat worden verholpen door de positie en offset te 
        /// wijzigen in de xml 
        /// 
        /// Per standaard zet hij de plaatjes van de knop in een lijstje om met de toggle te kunnen wisselen
        ///  
        /// Het tekenen van de x, y , oriëntatie en opacityvan de knop wordt hier gedaan
        /// </summary>
        public void Teken(Canvas parentCanvas, double tekenBreedte, double hw) {
            // plaatjes
            foreach (var status in Definition.ToggleStatussen) {
                // One image file per toggle status is read here, before the control exists,
                // because MaakKnop uses the first entry for its size and VulPlaatje indexes this
                // list.
                string fName = status.Plaatje;
                var plaatje = Lib.Images.LeesBitmapImage(fName);
                _plaatjes.Add(plaatje);
            }
            // maak knop
            Ctrl = MaakKnop(Definition, parentCanvas, tekenBreedte, hw);
            // Sets the image for the current ToggleIndex, which is 0 right after construction.
            VulPlaatje();
        }

        public DefPopUpImageKnopStatus ToggleStatus {
            // The status object for the current index, so callers read the state the displayed
            // image belongs to.
            get { return Definition.GetStatus(ToggleIndex); }
        }

        /// <summary>
        /// Moves to the next status and wraps to 0 after the last one; with three statuses index 2
        /// becomes 3, which is greater than 2, so it resets to 0.
        /// </summary>
        public void Toggle() {
            if (!IsClosing) {
                var originalIndex = ToggleIndex;
                ToggleIndex++;
                if ((ToggleIndex > Definition.ToggleStatussen.Count() - 1)) {
                    ToggleIndex = 0;
                }
                // With one status the index goes 0 to 1, wraps back to 0 and equals the original,
                // so the image is not reassigned; the same holds for an empty status list.
                if (ToggleIndex != originalIndex) {
                    VulPlaatje();
                }
            }
        }

      
        public void StartFade(double eindOpacity) {
            if (!IsClosing) {
                // The previous fade is cleaned up and the field cleared first, so only one fade is
                // held at a time.
                _fade = Wisser.RuimOp(_fade);
                _fade = AniStarter.StartFading(Ctrl, eindOpacity, 0, 0.3, null);
            }
        }

        /// <summary>
        /// Creates the touch control, sizes it from the first loaded bitmap and the definition's
        /// width, places it by center and orientation, and adds it to the canvas.
        /// </summary>
        private TouchImage MaakKnop(DefPopUpImageKnop def, Canvas parentCanvas, double tekenbreedte, double hw) {
            // parameters
            var knop = new TouchImage(this);
            knop.ScaleFactorOnClick = 0.8;
            // FirstOrDefault gives null when the definition has no toggle statuses.
            var bmi = _plaatjes.FirstOrDefault();
            var b = def.Breedte(tekenbreedte, hw);
            var x = def.CenterX(tekenbreedte, hw);
            var y = def.CenterY(tekenbreedte, hw);
            // toon
            Lib.Images.VulEnSchaalImage(knop, bmi, b);
            Lib.Controls.SetCenter(knop, new Point(x, y));
            Lib.Controls.SetOrientation(knop, def.Orientation);
            knop.Opacity = def.Opacity;
            knop.IsHitTestVisible = def.IsHitTestVisible;

            // Deactivated,kijkt wannneer er op de popupimage knop wordt gedrukt
            knop.Deactivated += Knop_Deactivated;
            parentCanvas.Children.Add(knop);
            return knop;
        }

        /// <summary>
        /// Een methode om de jusite plaatjes aan de idicies aan koppelen
        /// </summary>
        private void VulPlaatje() {
            // Lib.GetItemFromIndex is asked for the bitmap at ToggleIndex, with null as the
            // fallback value.
            var sourcePlaatje = Lib.GetItemFromIndex(_plaatjes, ToggleIndex, null);
            this.Ctrl.Source = sourcePlaatje;
        }

        /// <summary>
        /// Looks up the PopUpImageKnop stored as context on the pressed control; a sender without
        /// such a context is ignored.
        /// </summary>
        private static void Knop_Deactivated(object sender, EventArgs e) {
            var icon = TouchImage.GetContext<PopUpImageKnop>(sender);
            if (icon != null) {
                icon.HandlePressed();
            }
        }

        /// <summary>
        /// After Vernietig, Parent is null and a late press no longer starts animations on the
        /// item.
        /// </summary>
        private void HandlePressed() {
            if (Parent != null) {
                Parent.StartKnopAnimaties(this);
            }
        }

    }
}
namespace Obraro {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;
    using System.Xml;
    using Microsoft.Surface.Presentation.Controls;


    /// <summary>
    /// Owns all pop-up templates, registrations and live items of one level; instances come only
    /// from the static Create factory.
    /// </summary>
    public class PopUpImageManager : IWisbaar {

        public LevelBase ParentLevel { get; private set; }

        /// <summary>
        /// Every definition parsed from the XML section, kept even when a duplicate ID gave it no
        /// template.
        /// </summary>
        private List<DefPopUpImage> _defs = new List<DefPopUpImage>();
        /// <summary>
        /// One item per distinct pop-up ID; these are never shown directly but cloned when a
        /// trigger fires or GetItemFromTemplate is called.
        /// </summary>
        private List<PopUpImageItem> _templates = new List<PopUpImageItem>();
        /// <summary>
        /// Registrations kept by Register with keepResult true; only these are checked by
        /// ProcessTrigger.
        /// </summary>
        private List<RegPopUpImage> _regs = new List<RegPopUpImage>();
        /// <summary>
        /// Clones produced by triggers, kept so Enable reaches them and so VerwijderItem can drop
        /// them.
        /// </summary>
        private List<PopUpImageItem> Items = new List<PopUpImageItem>();

        private PopUpImageManager(LevelBase parent) {
            this.ParentLevel = parent;
        }

        /// <summary>
        /// Releases templates, registrations and live items through Wisser and clears the level
        /// reference.
        /// </summary>
        public void Vernietig() {
            this.ParentLevel = null;
            Wisser.RuimopLijst(_templates);
            Wisser.RuimopLijst(_regs);
            Wisser.RuimopLijst(Items);
        }

        #region interface

        /// <summary>
        /// Passes the flag only to live items; templates and registrations are untouched.
        /// </summary>
        public void Enable(bool value) {
            foreach(var item in Items) {
                item.Enable(value);
            }
        }

        /// <summary>
        /// Call this method to register popupimages:
        /// 
        /// Directly after calling me, you can start the popupimages.
        /// 
        /// The end result will be a PopUpImageItem, that we keep using in the game.
        /// 
        /// Welke popupimages gestart mogen worden,kan worden bepaalt aan de hand van de items 
        /// 
        /// </summary>
        /// <param name="popUpImageIDs">The call strings that identify the templates</param>
        /// <param name="vereisteItemKeys">The itemkeys to start the popupimages in relation to</param>
        /// <param name="startFunction">een functie pointer, om elke actie te kunnen uitvoeren</param>
        public List<RegPopUpImage> Register(string[] popUpImageIDs, string[] vereisteItemKeys, Action<PopUpImageItem> startFunction, bool keepResult) {
            // Returns only the registrations that found a template, so unknown IDs are skipped and
            // an empty or null ID array gives an empty list.
            List<RegPopUpImage> result = new List<RegPopUpImage>();

            if (popUpImageIDs != null) {
                foreach (var id in popUpImageIDs) {
                        //bij welke popupimages een trigger wordt geactiveerd + hoe de trigger wordt aan te roepen 
                        var reg = Register(id, vereisteItemKeys, startFunction, keepResult);
                        if (reg != null) {
                            result.Add(reg);
                        }
                    }
                }
            return result;
        }

        public List<RegPopUpImage> Register(string[] popUpImageIDs, string[] vereisteItemKeys, Action<PopUpImageItem> startFunction) {
            return Register(popUpImageIDs, vereisteItemKeys, startFunction, true);
        }

        /// <summary>
        /// The call string may carry parameters after the ID; GetTemplate matches on the ID part,
        /// while the parsed parameter list is stored with the registration for use when the trigger
        /// fires.
        /// </summary>
        public RegPopUpImage Register(string popUpImageCallString, string[] vereisteItemKeys, Action<PopUpImageItem> startFunction, bool keepResult) {
            RegPopUpImage result = null;
            
            var template = GetTemplate(popUpImageCallString);
            if (template != null) {
                var def = template.Definition;
                var pars = PopUpImageItem.GetParListFromCallString(popUpImageCallString);
                result = new RegPopUpImage(template, vereisteItemKeys, pars, startFunction);
                // With keepResult false the registration is returned but not stored, so
                // ProcessTrigger never sees it.
                if (keepResult) {
                    _regs.Add(result);
                }
            }
            return result;
        }


        public RegPopUpImage Register(string popUpImageID, string[] vereisteItemKeys, Action<PopUpImageItem> startFunction) {
            return Register(popUpImageID, vereisteItemKeys, startFunction, true);
        }

        /// <summary>
        /// Works backward from the end so RemoveAt does not shift the entries still to visit; the
        /// caller's list ends up empty and each registration is removed from _regs and destroyed.
        /// </summary>
        public void UnRegister(List<RegPopUpImage> lijst) {
            var n = lijst.Count();
            while (n > 0) {
                n--;
                var reg = lijst[n];
                lijst.RemoveAt(n);
                if (_regs.Contains(reg)) _regs.Remove(reg);
                Wisser.RuimOp(reg);
            }
        }

        /// <summary>
        /// triggerEvent is compared as an enumPopUpImageEvent value, so callers pass the enum
        /// member's number.
        /// </summary>
        public void ProcessTrigger(int triggerEvent, string[] itemKeys) {
            DoProcessTrigger(_regs, triggerEvent, itemKeys);
        }
        #endregion

        /// <summary>
        /// Builds temporary registrations and fires them at once; the same itemKeys array serves as
        /// both the required keys and the incoming keys.
        /// </summary>
        public void FireZonderRegistratie(string[] popUpImageIDs, int triggerEvent, string[] itemKeys, Action<PopUpImageItem> startFunction) {
            var regs = Register(popUpImageIDs, itemKeys, startFunction, false);
            DoProcessTrigger(regs, triggerEvent, itemKeys);
        }

        /// <summary>
        /// For each registration whose template listens to this event and whose filter accepts the
        /// keys, the parameters are applied, the start function is called on a clone, and the clone
        /// is tracked.
        /// </summary>
        private void DoProcessTrigger(List<RegPopUpImage> regs, int triggerEvent, string[] itemKeys) {
            // The incoming int is cast to the enum, so callers must pass the numeric value of an
            // enumPopUpImageEvent member.
            var triggers = regs.Where(x => x.Template.Definition.TriggerEvent == (enumPopUpImageEvent)triggerEvent); //triggernaam
            foreach (var reg in triggers) {
                DefPopUpImage def = reg.Template.Definition;
                if (def.EvalProcessFilter(itemKeys, reg.VereisteItemKeys)) {
                    // The parameters and the level's counters are processed on the template's
                    // shared definition before the clone is made in CallStartFunction.
                    def.ProcessParValues(reg.Pars, ParentLevel.SpelTellers);
                    var item = reg.CallStartFunction();
                    // A registration without a start function or template returns null and nothing
                    // is tracked.
                    if (item != null) {
                        Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Create a copy of a template, with parameter values 
        /// </summary>
        public PopUpImageItem GetItemFromTemplate(string callString) {
            // Unlike the trigger path, the result is not added to Items and no start function is
            // called.
            PopUpImageItem result = null;
            var id = PopUpImageItem.GetIDfromCallString(callString);
            var tpl = GetTemplate(id);
            if (tpl != null) {
                var pars = PopUpImageItem.GetParListFromCallString(callString);
                // Parameter values are processed on the template before it is cloned, so the clone
                // is made after they are applied.
                PopUpImageItem.ProcessParValues(tpl, pars, ParentLevel.SpelTellers);
                result = tpl.Clone();
            }

            return result;
        }

        /// <summary>
        /// Get template 
        /// </summary>
        /// <param name="callString">a call string that may possibly contain parameter values </param>
        /// <returns>the template, or null</returns>
        private PopUpImageItem GetTemplate(string callString) {
            // A null or empty call string returns null without searching.
            PopUpImageItem result = null;
            if (!string.IsNullOrEmpty(callString)) {
                var popUpImageID = PopUpImageItem.GetIDfromCallString(callString);
                // Only the ID part is compared, through Lib.IsGelijk, and the first matching
                // template is returned.
                result = _templates.FirstOrDefault(x => Lib.IsGelijk(x.Definition.PopUpImageID, popUpImageID));
            }
            return result;
        }

      

        #region Create

        /// <summary>
        /// Creates the popupimages which are necessary for startlevel
        /// </summary>
        private void DoCreateTemplates(List<DefPopUpImage> defs) {
            if (defs != null) {
                foreach (var def in defs) {
                    DoCreateTemplate(def);
                }
            }
        }

        /// <summary>
        /// A definition whose ID already has a template is skipped, so the first definition with a
        /// given ID wins.
        /// </summary>
        private void DoCreateTemplate(DefPopUpImage def) {
            if (def != null) {
                var popUpImageID = def.PopUpImageID;
                if (GetTemplate(popUpImageID) == null) {
                    // The target layer may still be null here; UpdateDoelLagen tries again later
                    // for such templates.
                    var dst = GetDoelLaag(def.LaagSoort, def.LaagIndex);
                    var template = PopUpImageItem.CreateItem(this, def, dst);
                    if (template != null) {
                        _templates.Add(template);
                    }
                }
            }
            
        }
      
        /// <summary>
        /// Resolves a layer: for bellaag the index string is parsed with 0 as default and looked up
        /// in BelLagen; for voorwerplaag the index string goes to GetCombinatieLaag; other kinds or
        /// a missing level give null.
        /// </summary>
        private FrameworkElement GetDoelLaag(enumPopUpImageLaagSoort laagSoort, string laagIndex) {
            FrameworkElement result = null;
            if (ParentLevel != null) {
                if (laagSoort == enumPopUpImageLaagSoort.bellaag) {
                    var lst = ParentLevel.BelLagen;
                    var index = XmlHelper.GetIntValue(laagIndex, 0);
                    result = this.GetItemFromLijst(lst, index);
                }
                else if (laagSoort == enumPopUpImageLaagSoort.voorwerplaag) {
                    var lst = ParentLevel.VoorwerpLagen;
                    result = ParentLevel.GetCombinatieLaag(laagIndex);
                }
            }

            return result;
        }

        /// <summary>
        /// Geef de laatste als meer dan array elements
        /// </summary>
        private T GetItemFromLijst<T>(List<T> lijst, int index) where T : class {
            T result = default(T);
            if (lijst.Count() > 0) {
                if (index < 0) {
                    result = lijst.LastOrDefault();
                }
                else if (index > (lijst.Count() - 1)) {
                    result = lijst.LastOrDefault();
                }
                else {
                    result = lijst[index];
                }
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Only templates still without a target layer are resolved again; layers found earlier are
        /// kept.
        /// </summary>
        private void UpdateDoelLagen() {
            foreach (var item in _templates) {
                if (item.DoelLaag == null) {
                    var def = item.Definition;
                    item.DoelLaag = GetDoelLaag(def.LaagSoort, def.LaagIndex);
                }
            }
        }

        /// <summary>
        /// Second initialisation step, for layers that only exist after Create; a null manager is
        /// ignored.
        /// </summary>
        public static void CompleteInit(PopUpImageManager manager) {
            if (manager != null) {
                manager.UpdateDoelLagen();
            }
        }

       

        /// <summary>
        /// Parses the section's definitions, keeps all of them and creates the templates;
        /// CompleteInit fills in target layers that were not yet available.
        /// </summary>
        public static PopUpImageManager Create(LevelBase parent, XmlNode sectieNode) {
            var result = new PopUpImageManager(parent);
            var lijst = DefPopUpImage.CreateList(sectieNode);
            result._defs.AddRange(lijst);
            result.DoCreateTemplates(lijst);
            return result;
        }

        /// <summary>
        /// Only removes the item from tracking; it does not destroy it.
        /// </summary>
        public static void VerwijderItem(PopUpImageManager manager, PopUpImageItem item) {
            if ((manager != null) && (item != null)) {
                manager.Items.Remove(item);
            }
        }


    }
}
namespace Obraro {
    /// <summary>
    /// A canvas of the definition's size, optionally holding one text control centered in it,
    /// placed inside a pop-up.
    /// </summary>
    public class PopUpImageText : IWisbaar {
        public DefPopUpImageText Definition {
            get;
            private set;
        }
        public System.Windows.Controls.Canvas Ctrl {
            get;
            private set;
        }
        public PopUpImageItem Parent {
            get;
            private set;
        }

        /// <summary>
        /// parentCanvas is not used here; drawing and adding to a canvas happen in Teken.
        /// </summary>
        public PopUpImageText(PopUpImageItem parent, DefPopUpImageText def, System.Windows.Controls.Canvas parentCanvas) {
            Parent = parent;
            Definition = def;
        }

        public void Vernietig() {
            Parent = null;
            Definition = null;
            if (Ctrl != null) {
                // Children are taken from the last index, and each is removed through Lib.Controls
                // before the canvas itself.
                while (Ctrl.Children.Count > 0) {
                    var idx = Ctrl.Children.Count - 1;
                    var txt = Ctrl.Children[idx] as ObraroTextControl;
                    Lib.Controls.Remove(txt);
                }
                Lib.Controls.Remove(Ctrl);
            }
        }

        /// <summary>
        /// Sizes the canvas from the definition and drawing width; the text control is centered at
        /// half width and half height, so a 200 by 100 canvas puts it at (100, 50).
        /// </summary>
        public System.Windows.Controls.Canvas Teken(System.Windows.Controls.Canvas parentCanvas, double tekenBreedte, double hw) {
            var def = Definition;
            var w = def.Breedte(tekenBreedte, hw);
            var h = def.Hoogte(tekenBreedte, hw);
            Ctrl = new System.Windows.Controls.Canvas {
                Width = w,
                Height = h
            };
            Lib.Controls.SetCenter(Ctrl, def.Center(tekenBreedte, hw));
            // Without a text definition the canvas is still created, sized and added, but stays
            // empty.
            if (def.TekstDef != null) {
                var txt = new ObraroTextControl(def.TekstDef, w, h);
                txt.Fill(def.Text);
                Lib.Controls.SetCenter(txt, new System.Windows.Point(0.5 * w, 0.5 * h));
                Ctrl.Children.Add(txt);
            }
            parentCanvas.Children.Add(Ctrl);
            return Ctrl;
        }
    }
}
namespace Obraro {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using Microsoft.Surface.Presentation.Controls;

    //Deze onwijsscherm wordt aangeroepen vanuit de Xml file. En bevat logica waardoor er een video wordt afgespeeld

    //De aangeroepen video en methodes wordne hierin afgehandeld.
    public class PopUpImageVideo : IWisbaar {

        public DefPopUpImageVideo Definition { get; private set; }

        public MediaElement Ctrl { get; private set; }

        public PopUpImageItem Parent { get; private set; }

        /// <summary>
        /// Set when a single-play video ends or Stop is called; SetCompleted also asks the parent
        /// item to test whether it can close.
        /// </summary>
        public bool Completed { get; private set; }

        public PopUpImageVideo(PopUpImageItem parent, DefPopUpImageVideo def) {
            this.Parent = parent;
            this.Definition = def;
            this.Completed = false;
        }
        /// <summary>
        /// Stopt de popupvideo en verwijdert deze van het scherm
        /// </summary>
        public void Vernietig() {
            this.Parent = null;
            this.Definition = null;
            if (this.Ctrl != null) {
                // Exceptions from Stop are swallowed so teardown continues to unhook handlers and
                // remove the control.
                try {
                    this.Ctrl.Stop();
                }
                catch {
                }
                // Both handlers are detached because which one was attached depends on
                // Definition.Repeat; removing one that was not attached has no effect.
                Ctrl.MediaEnded -= BackgroundVideo_MediaEnded_Repeat;
                Ctrl.MediaEnded -= BackgroundVideo_MediaEnded_Single;
                // Clearing Tag drops the control's link back to this object, which the MediaEnded
                // handler relies on.
                this.Ctrl.Tag = null;
                this.Ctrl = Lib.Controls.Remove(Ctrl);
            }
        }
        /// <summary>
        /// Tekent de popup video op het scherm
        /// </summary>
        public void Teken(Canvas parentCanvas, double tekenBreedte, double hw) {
            Ctrl = MaakVideo(Definition, parentCanvas, tekenBreedte, hw);
        }

        /// <summary>
        /// Marks completion without calling Parent.TestSluit, unlike SetCompleted.
        /// </summary>
        public void Stop() {
            var ctrl = this.Ctrl;
            if (ctrl != null) {
                ctrl.Stop();
                Completed = true;
            }

        }

        public void SetCompleted() {
            this.Completed = true;
            if (Parent != null) {
                Parent.TestSluit();
            }
        }

        private MediaElement MaakVideo(DefPopUpImageVideo def, Canvas parentCanvas, double tekenBreedte, double hw) {
            // parameters
            var ctrl = new MediaElement();
            ctrl.Stretch = System.Windows.Media.Stretch.Uniform;
            // The static MediaEnded handler reads this Tag to find the owning PopUpImageVideo.
            ctrl.Tag = this;
            ctrl.Width = def.Breedte(tekenBreedte, hw);
            ctrl.Height = def.Hoogte(tekenBreedte, hw);
            var p = new Point(def.CenterX(tekenBreedte, hw), def.CenterY(tekenBreedte, hw));
            Lib.Controls.SetCenter(ctrl, p);
            // toon
            parentCanvas.Children.Add(ctrl);

            // The control is added to the canvas before loading, and playback starts from its
            // Loaded event.
            LoadBackgroundVideo(ctrl, def.Video, def.Repeat);
            return ctrl;
        }

        private static void LoadBackgroundVideo(MediaElement targetCtrl, string fName, bool repeat) {
            // With manual behavior the video does not start on its own, so BackgroundVideo_Loaded
            // calls Play.
            targetCtrl.LoadedBehavior = System.Windows.Controls.MediaState.Manual;
            targetCtrl.Loaded += BackgroundVideo_Loaded;
            // Exactly one MediaEnded handler is attached: a repeating one that restarts playback,
            // or a single one that reports completion.
            if (repeat) {
                targetCtrl.MediaEnded += BackgroundVideo_MediaEnded_Repeat;
            }
            else {
                targetCtrl.MediaEnded += BackgroundVideo_MediaEnded_Single;
            }
            // The Uri string constructor used here needs an absolute path or URI; a relative
            // string makes it throw.
            targetCtrl.Source = new Uri(fName);
            targetCtrl.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Restarts the video from position zero each time it ends, so Completed is never set by
        /// playback in this mode.
        /// </summary>
        private static void BackgroundVideo_MediaEnded_Repeat(object sender, RoutedEventArgs e) {
            var ctrl = sender as MediaElement;
            if (ctrl != null) {
                ctrl.Stop();
                ctrl.Position = new TimeSpan(0); //aka new start
                ctrl.Play();
            }
        }

        /// <summary>
        /// Finds the owner through Tag and marks it complete; a control whose Tag was cleared in
        /// Vernietig is ignored.
        /// </summary>
        private static void BackgroundVideo_MediaEnded_Single(object sender, RoutedEventArgs e) {
            var ctrl = sender as MediaElement;
            if (ctrl != null) {
                var obj = ctrl.Tag as PopUpImageVideo;
                if (obj != null) {
                    obj.SetCompleted();
                }
            }
        }


        private static void BackgroundVideo_Loaded(object sender, RoutedEventArgs e) {
            var ctrl = sender as MediaElement;
            if (ctrl != null) {
                ctrl.Play();
            }
        }
    }

}
namespace Obraro {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using Microsoft.Surface.Presentation.Controls;


    /// <summary>
    /// Shows a XAML file inside a pop-up as a Viewbox, with its content filled in from item and
    /// score data.
    /// </summary>
    public class PopUpImageXamlControl : IWisbaar {


        public DefPopUpImageXaml Definition { get; private set; }
        public string RawXamlCode { get; private set; }
        /// <summary>
        /// Folder of the XAML file, exposed as PlaatjesDir.
        /// </summary>
        public string XamlDir { get; private set; }
        public Viewbox XamlControl { get; private set; }
        public PopUpImageItem Parent { get; private set; }



        public PopUpImageXamlControl(PopUpImageItem parent, DefPopUpImageXaml def) {
            this.Parent = parent;
            this.Definition = def;
           

        }
        /// <summary>
        /// Vernietigt of haalt het scherm van het voorwerp weg
        /// </summary>
        public void Vernietig() {
           
            this.Parent = null;
            this.Definition = null;
            Lib.Controls.Remove(XamlControl);
        }

        /// <summary>
        /// Geeft de map van het xaml-bestand terug
        /// </summary>
        public string PlaatjesDir {
            get { return XamlDir; }
        }

        /// <summary>
        /// Reads the XAML file, removes any control from an earlier draw and builds a new one, so
        /// calling it again replaces the view.
        /// </summary>
        public void Teken(VoorwerpManager voorwerpen, Canvas targetCanvas, double tekenBreedte, double hw) {
            // read from file
            string xamlFile = this.Definition.XamlFile;
            XamlDir = System.IO.Path.GetDirectoryName(xamlFile); //haal alleen de locatie
            RawXamlCode = XamlHelper.ReadXamlCode(xamlFile); //original raw xaml code
                                                             //verwijder eerst de huidige Xaml indien al weergegegeven. 
            Lib.Controls.Remove(XamlControl);
            //maak nu een nieuwe xaml ook wel xamlControl
            XamlControl = CreateXaml(voorwerpen, targetCanvas, tekenBreedte, hw);
        }

        /// <summary>
        /// Update de gebruikte items + XAML commentaarcommandos
        /// Requirement: teken methode is eerst aangeroepen
        /// </summary>
        /// <param name="voorwerpen"></param>
        public void UpdateXaml(VoorwerpManager voorwerpen) {
            // Requires Teken first: RawXamlCode and XamlControl are only set there.
            string xamlCode = this.RawXamlCode;
            var io = new ItemScoreIO(this);
            XamlCommentComands.ProcessUpdate(XamlControl, xamlCode, voorwerpen, io, Definition.XamlStartWaarden);
        }

        /// <summary>
        /// Maak een dynamische xaml met de daarbij horende parameters
        /// </summary>
        private Viewbox CreateXaml(VoorwerpManager voorwerpen, Canvas parentCanvas, double tekenBreedte, double hw) {
            // Commands are processed on the code without comments before parsing, while the raw
            // code with comments goes to XamlCommentComands after the Viewbox exists.
            Viewbox ctrl = null;
            string rawXamlCode = this.RawXamlCode;
            var io = new ItemScoreIO(this);
            var codeWoComments = XamlHelper.RemoveComments(rawXamlCode);
            var voorPropertiesBehandeldVoorItems = ScoreIO.ProcessCommands(codeWoComments, voorwerpen, io);
            ctrl = XamlHelper.XamlToViewbox(voorPropertiesBehandeldVoorItems);
            XamlCommentComands.ProcessLoad(ctrl, rawXamlCode, voorwerpen, io, Definition.XamlStartWaarden);
            //toon
            parentCanvas.Children.Add(ctrl);
            var w = Definition.Breedte(tekenBreedte, hw);
            // The Viewbox is added to the canvas and then scaled to the definition's width.
            Lib.Controls.Scale(ctrl, w);
            //De middelste positie wordt doorgegeven voor de ingeladen xaml bestanden
            if (Definition.IsInMidden) {
                var midden = Lib.Controls.GetControlMidden(parentCanvas);
                Lib.Controls.SetCenter(ctrl, midden);
            }
            else {
                var center = Definition.Center(tekenBreedte, hw);
                Lib.Controls.SetCenter(ctrl, center);
            }
            // Hit testing is off so touches pass to the controls underneath.
            ctrl.IsHitTestVisible = false;
            return ctrl;
        }
    }
}
namespace Obraro {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Links a template to its required item keys, call-string parameters and start function; the
    /// manager checks these when a trigger arrives.
    /// </summary>
    public class RegPopUpImage : IWisbaar {
        public PopUpImageItem Template { get; private set; }

        public string[] VereisteItemKeys { get; private set; }

        public string[] Pars { get; private set; }

        public Action<PopUpImageItem> StartFunction { get; private set; }

        /// <summary>
        /// Resgistration of a popupimage and its corresponding trigger and object(s)
        /// </summary>
        public RegPopUpImage(PopUpImageItem template, string[] vereisteItemKeys, string[] pars, Action<PopUpImageItem> function) {
            Template = template;
            VereisteItemKeys = vereisteItemKeys;
            Pars = pars;
            StartFunction = function;
        }

        /// <summary>
        /// Clears the template and function, after which CallStartFunction returns null.
        /// </summary>
        public void Vernietig() {
            this.Template = null;
            this.StartFunction = null;
        }

        /// <summary>
        /// De methode die de pointer aanroept die een event initialiseert en returnt die naar de object.
        /// 
        /// Maakt een clone van het template en roept de pointer aan om de uit te voeren actions aan te roepen voor een probleem
        /// bijvoorbeeld startuit een button of hitop een vijand.
        /// </summary>
        public PopUpImageItem CallStartFunction() {
            // Each call clones the template, so every trigger gets its own item; the clone is
            // handed to the start function before being returned.
            PopUpImageItem result = null;
            if (StartFunction != null) {
                if (Template != null) {
                    result = Template.Clone();
                    StartFunction(result);
                }
            }
            return result;
        }

    }
}
namespace Obraro
{
    /// <summary>
    /// Names and describes the conversion attributes on a configuration root node, writes them
    /// after a conversion, and reads them back with defaults.
    /// </summary>
    public static class Conversie
    {

        
        [Nd("", "Log met geautomatiseerde mutaties.", enumKardinaliteit.NulOfEen)]
        public const string ndMutatieLog = "MutatieLog";

        [AttStd("ndRoot", "Attribuut die bij converteren van de vulling automatisch wordt gevuld met de werknaam van de executable.", enumAttType.String, Verplicht = false)]
        public const string attWerknaam = "Werknaam";

        [AttStd("ndRoot", "Attribuut die bij converteren van de vulling automatisch wordt gevuld met de versie van het spelspecifieke deel van de C#-code.", enumAttType.String, DefaultValue = "")]
        public const string attExeVersie = "ExeVersie";

        [AttStd("ndRoot", "Attribuut die bij converteren van de vulling automatisch wordt gevuld met de versie van het generieke deel van de C#-code.", enumAttType.String, DefaultValue = "")]
        public const string attBasisVersie = "BasisVersie";

        [AttStd("ndRoot", "Attribuut die bij converteren van de vulling automatisch wordt gevuld wordt met een timestamp.", enumAttType.String)]
        public const string attConversieDatum = "ConversieDatum";

        [AttStd("ndRoot", "Attribuut die bij converteren van de vulling automatisch wordt gevuld wordt met de soort conversie.", enumAttType.String)]
        public const string attLaatsteConversie = "LaatsteConversie";

        [AttStd("ndRoot", "Attribuut die bij converteren van de vulling automatisch wordt gevuld wordt met een hashcode voor detecteren wijzigingen.", enumAttType.String)]
        public const string attConversieHash = "ConversieHash";

        [AttStd("ndRoot", "Obsolete timestamp!", enumAttType.String, IsObsolete = true)]
        public const string attGepubliceerd = "Gepubliceerd";

        [AttStd("ndRoot", "Versie-tekst voor beheer van de config. Vrij in te vullen veld.", enumAttType.String, Verplicht = true)]
        public const string attConfigVersie = "ConfigVersie";

        /// <summary>
        /// Writes the executable name, the two version parts, a timestamp, the conversion kind and
        /// a content hash onto the root; a null root is ignored.
        /// </summary>
        public static void SetConversieInfo(System.Xml.XmlElement root, string werkNaam, string versieString, enumConversieSoort conversie) {
            if (root != null) {
                root.SetAttribute(Conversie.attWerknaam, werkNaam);
                // The split version string is read as two parts: index 0 becomes the game version,
                // index 1 the base version.
                var versie = MetaAppInfo.SplitsEvaluatieVersie(versieString);
                root.SetAttribute(Conversie.attExeVersie, versie[0]);
                root.SetAttribute(Conversie.attBasisVersie, versie[1]);
                root.SetAttribute(Conversie.attConversieDatum, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                root.SetAttribute(Conversie.attLaatsteConversie, conversie.ToString());
                // The hash uses InnerXml, which covers the child nodes and not the root's own
                // attributes, so the attributes written just before do not change it.
                root.SetAttribute(Conversie.attConversieHash, GetHash(root).ToString());
            }
        }

        /// <summary>
        /// Returns the existing mutation-log child or creates it.
        /// </summary>
        public static System.Xml.XmlElement SelectOrCreateMutatieLogNode(System.Xml.XmlElement root) {
            return XmlHelper.CreateChildNodeIfNotExists(root, Conversie.ndMutatieLog, 0);
        }

        public static string GetSpelVersie(System.Xml.XmlElement root) {
            return XmlHelper.GetStringAttribute(root, Conversie.attExeVersie, string.Empty);
        }

        public static string GetBasisVersie(System.Xml.XmlElement root) {
            return XmlHelper.GetStringAttribute(root, Conversie.attBasisVersie, string.Empty);
        }

        public static enumConversieSoort GetLaatsteConversieSoort(System.Xml.XmlElement root) {
            // Returns geen when the attribute is absent.
            return XmlHelper.GetEnumValue<enumConversieSoort>(root, Conversie.attLaatsteConversie, enumConversieSoort.geen);
        }

        public static string GetLaatsteConversieDatum(System.Xml.XmlElement root) {
            return XmlHelper.GetStringAttribute(root, Conversie.attConversieDatum, String.Empty);
        }

        public static int GetConversieHash(System.Xml.XmlElement root) {
            // Returns -1 when no hash was stored, the same value GetHash gives for a null root.
            return XmlHelper.GetIntAttributeValue(root, Conversie.attConversieHash, -1);
        }

        /// <summary>
        /// Comparing this with GetConversieHash shows whether the child content changed since the
        /// last conversion, as far as the hash distinguishes it.
        /// </summary>
        public static int GetHash(System.Xml.XmlElement root) {
            int hash = -1;
            if (root != null) {
                hash = root.InnerXml.GetHashCode();
            }
            return hash;
        }
    }
}
