/*
 * Drives one content panel of a player: it builds a canvas of images and text controls, fills and
 * positions them for one panel status (blank, film or picture, options, explanation), and
 * cross-fades to each new canvas. The constructor loads every bitmap once and places the first,
 * fully transparent canvas in a Grid sized to the definition. Each Update builds a fresh canvas
 * through TekenPanel, then fills, positions and shows its controls (VulControls), and fades it in
 * over the earlier one. FadeInCompleted then removes that earlier canvas. Option clicks are turned
 * into an option index and passed to the parent player, and SelectOptie fades option backgrounds
 * between their selected and unselected bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Obraro;

namespace Obraro {

    public class ContentVlakManager : IWisbaar {
        // Speler-niveau
        public DefContentVlak Definition { get; private set; }

        public SpelerManager ParentSpeler { get; private set; }

        private Grid _containerGrid;
        private Canvas _mainCanvas;
        private Canvas _prevMain;
        private ControlFader _panelFader;

        private ObraroTextControl _ctrlVraag;
        private ObraroTextControl _ctrlUitleg;

        /// <summary>
        /// Starts as a list of four null entries, so every option index can be read and assigned
        /// before any text control exists.
        /// </summary>
        private List<ObraroTextControl> _ctrlOpties = new ObraroTextControl[4].ToList();

        private ObraroTextControl _ctrlAntwoord;

        private Image _imgBgVraag;
        private Image _imgBgUitleg;
        private List<TouchImage> _imgBgOpties = new List<TouchImage>();
        private Image _imgBgAntwoord;
        private Image _imgItemPlaatje;
        private TouchImage _imgReply;
        /// <summary>
        /// Faders from the latest SelectOptie call; they are stopped and destroyed before new ones
        /// start, and again in Vernietig.
        /// </summary>
        private List<ImageFader> _optieFaders = new List<ImageFader>();

        private BitmapImage _bmpVraag;
        private BitmapImage _bmpUitleg;
        private BitmapImage _bmpOptieNietGeselecteerd;
        private BitmapImage _bmpOptieGeselecteerd;
        private BitmapImage _bmpAntwoordFout;
        private BitmapImage _bmpAntwoordGoed;
        private BitmapImage _bmpReplayEnabled;
        private BitmapImage _bmpReplayDisabled;


        /// <summary>
        /// The Viewbox gets the definition's size and holds a Grid of that same size, so all layout
        /// arrays are in definition units and the Viewbox scales them. The first canvas stays at
        /// opacity 0 until Update is called.
        /// </summary>
        public ContentVlakManager(SpelerManager parent, Viewbox vb, DefContentVlak def) {
            Definition = def;
            ParentSpeler = parent;

            _bmpVraag = Lib.Images.LeesBitmapImage(def.StatusOpties.VraagPlaatje);
            _bmpOptieGeselecteerd = Lib.Images.LeesBitmapImage(def.StatusOpties.OptiePlaatjeActief);
            _bmpOptieNietGeselecteerd = Lib.Images.LeesBitmapImage(def.StatusOpties.OptiePlaatjeInActief);
            _bmpAntwoordGoed = Lib.Images.LeesBitmapImage(def.StatusUitleg.AntwoordPlaatjeGoed);
            _bmpAntwoordFout = Lib.Images.LeesBitmapImage(def.StatusUitleg.AntwoordPlaatjeFout);
            _bmpUitleg = Lib.Images.LeesBitmapImage(def.StatusUitleg.UitlegPlaatje);
            // Index 0 of ReplayKnopPlaatjes holds the enabled image and index 1 the disabled one;
            // a missing entry falls back to an empty file name.
            _bmpReplayEnabled = Lib.Images.LeesBitmapImage(Lib.GetItemFromIndex<string>(Definition.ReplayKnopPlaatjes, 0, string.Empty));
            _bmpReplayDisabled = Lib.Images.LeesBitmapImage(Lib.GetItemFromIndex<string>(Definition.ReplayKnopPlaatjes, 1, string.Empty));
            // With no usable disabled image, the enabled image is shown in both states.
            _bmpReplayDisabled = _bmpReplayDisabled == null ? _bmpReplayEnabled : _bmpReplayDisabled;

            double dfw = def.DefinitieBreedte;
            double dfh = def.DefinitieHoogte;
            vb.Width = dfw;
            vb.Height = dfh;
            _containerGrid = new Grid() { Width = dfw, Height = dfh };
            vb.Child = _containerGrid;
            _mainCanvas = TekenPanel(_containerGrid);

        }

        /// <summary>
        /// Stops the faders before removing the canvases they animate, then clears the outgoing
        /// canvas, the item picture and the current canvas, and drops the references.
        /// </summary>
        public void Vernietig() {
            _panelFader = Wisser.RuimOp(_panelFader);
            _optieFaders = Wisser.RuimopLijst(_optieFaders);
            WisPanel(_prevMain);
            Lib.Controls.Remove(_imgItemPlaatje);
            WisPanel(_mainCanvas);
            _mainCanvas = null;
            Definition = null;
            ParentSpeler = null;
        }

        /// <summary>
        /// Builds a new, transparent, clipped canvas with a fresh set of background images and
        /// replays the button, and adds it last to the container so it draws above any older
        /// canvas. It resets _imgBgOpties, so after this call only the new canvas's option images
        /// count as clickable options. Text controls are added later by TekenTekstControl.
        /// </summary>
        private Canvas TekenPanel(Grid targetContainer) {
            Canvas canvas = new Canvas() {
                Opacity = 0,
                Width = Definition.DefinitieBreedte,
                Height = Definition.DefinitieHoogte,
                ClipToBounds = true
            };

            _imgItemPlaatje = CreateItemPlaatje(canvas, Definition.DefaultMaatArray);
            _imgBgUitleg = CreateImage(canvas);
            _imgBgVraag = CreateImage(canvas);
            _imgBgAntwoord = CreateImage(canvas);
            _imgBgOpties.Clear();
            for (int i = 0; i < 4; i++) {
                TouchImage imgOptie = CreateOptieAchtergrond(canvas);
                // Z-index 1 puts the option backgrounds above the other images (index 0) and below
                // the text controls (index 3).
                Panel.SetZIndex(imgOptie, 1);
                _imgBgOpties.Add(imgOptie);
            }
            _imgReply = CreateReplayButton(canvas);

            targetContainer.Children.Add(canvas);
            return canvas;
        }

        private Image CreateImage(Canvas c) {
            Image result = new Image() {
                Stretch = Stretch.Fill,
                IsHitTestVisible = false
            };
            c.Children.Add(result);
            return result;
        }

        private TouchImage CreateReplayButton(Canvas targetCanvas) {
            TouchImage result = new TouchImage(this) {
                Stretch = Stretch.Fill,
                Opacity = 0.9
            };
            result.OnwijsActivated += ImgReplay_Activated;
            result.Source = GetReplayBackground(false);
            // The button only becomes clickable through EnableReplayKnop.
            result.IsHitTestVisible = false;  // default niet aktief
            targetCanvas.Children.Add(result);
            return result;
        }

        private void ImgReplay_Activated(object sender, TouchImageEventArgs e) {
            // The manager is read from the sender's context rather than taken from this instance.
            ContentVlakManager sourceMgr = TouchImage.GetContext<ContentVlakManager>(sender);
            if (sourceMgr != null) {
                SpelManager spel = sourceMgr.ParentSpeler?.ParentSpelManager;
                if (spel != null) {
                    spel.StartItemGeluid();
                }
            }
        }

        public void DoClickReplayKnop(object ctrl) {
        }

        private TouchImage CreateOptieAchtergrond(Canvas targetCanvas) {
            TouchImage result = new TouchImage(this) {
                Stretch = Stretch.Fill,
                IsHitTestVisible = true,
                Opacity = 0.9
            };
            result.OnwijsActivated += BgroundOptie_ObraroActivated;
            targetCanvas.Children.Add(result);
            return result;
        }

        private void BgroundOptie_ObraroActivated(object sender, TouchImageEventArgs e) {
            ContentVlakManager cvm = TouchImage.GetContext<ContentVlakManager>(sender);
            if (cvm != null) {
                // forceer event
                TouchImage receivedCtrl = sender as TouchImage;
                if (receivedCtrl != null) {
                    // The two flips leave IsHitTestVisible at its old value; the comment above
                    // calls this forcing the event.
                    receivedCtrl.IsHitTestVisible = !receivedCtrl.IsHitTestVisible;
                    receivedCtrl.IsHitTestVisible = !receivedCtrl.IsHitTestVisible;
                }
                cvm.DoClickOptieKnop(sender);
            }
        }

        private Image CreateItemPlaatje(Canvas tagetCanvas, double[] maatArray) {
            Image result = new Image() {
                Stretch = Stretch.Uniform,
            };
            PositionControl(result, maatArray);
            result.IsHitTestVisible = false;
            tagetCanvas.Children.Add(result);
            return result;
        }

        private void WisPanel(Canvas cnv) {
            if (cnv != null) {
                List<FrameworkElement> ctrls = new List<FrameworkElement>();
                LeesKinderen(ctrls, cnv);
                Wisser.WisControlLijst(ctrls);
                Lib.Controls.Remove(cnv);
            }
        }

        /// <summary>
        /// Collects the visual tree depth-first with each child added after its own descendants, so
        /// the deepest elements come first. A child that is not a FrameworkElement is skipped
        /// together with its subtree.
        /// </summary>
        private void LeesKinderen(List<FrameworkElement> resultaatLijst, FrameworkElement ctrl) {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(ctrl); i++) {
                DependencyObject ctrlChild = VisualTreeHelper.GetChild(ctrl, i);
                FrameworkElement child = ctrlChild as FrameworkElement;
                if (child != null) {
                    LeesKinderen(resultaatLijst, child);
                    resultaatLijst.Add(child);
                }
            }
        }

        /// <summary>
        /// The order matters: FillControls creates the text controls that PositioneerControls and
        /// ShowControls then place and show.
        /// </summary>
        private void VulControls(enumPanelStatus status, Vraag vrg, MediaStore store, bool replayIsActief, int curOptie, double tekstSchaalFactor) {
            FillControls(status, vrg, store, replayIsActief, curOptie, _imgItemPlaatje, tekstSchaalFactor);
            PositioneerControls(status, vrg);
            ShowControls(status, vrg, store);
        }

        private void FillControls(enumPanelStatus status, Vraag vrg, MediaStore store, bool replayIsActief, int gekozenOptie, Image basisImage, double tekstSchaalFactor) {
            // In Blanco status the item picture is cleared and no texts are filled; the replay
            // button is still updated below.
            if (status == enumPanelStatus.Blanco) {
                basisImage.Source = null;
            }
            if (status == enumPanelStatus.FilmOfPlaatje) {
                basisImage.Source = store.Plaatje;
                FillVraagOptiesAntwoordUitleg(vrg, gekozenOptie, tekstSchaalFactor);
            }
            if (status == enumPanelStatus.Opties) {
                basisImage.Source = store.AchtergrondStill;
                FillVraagOptiesAntwoordUitleg(vrg, gekozenOptie, tekstSchaalFactor);
            }
            if (status == enumPanelStatus.Uitleg) {
                basisImage.Source = store.AchtergrondStill;
                FillVraagOptiesAntwoordUitleg(vrg, gekozenOptie, tekstSchaalFactor);
            }
            EnableReplayKnop(replayIsActief);
        }

        private void PositioneerControls(enumPanelStatus status, Vraag vrg) {
            PositioneerItemImage(status);
            PositioneerReplayKnop(status);
            // Options are paired with background and text slots by their position in vrg.Opties.
            if (vrg != null) {
                PositionControl(_imgBgVraag, Vraag.GetVraagMaatArray(vrg));
                PositionControl(_imgBgUitleg, Vraag.GetUitlegMaatArray(vrg));
                PositionControl(_imgBgAntwoord, Vraag.GetAntwoordMaatArray(vrg));
                PositionControl(_ctrlVraag, Vraag.GetVraagMaatArray(vrg));
                PositionControl(_ctrlUitleg, Vraag.GetUitlegMaatArray(vrg));
                PositionControl(_ctrlAntwoord, Vraag.GetAntwoordMaatArray(vrg));
                int ind = -1;
                foreach (DefOptie opt in vrg.Opties) {
                    ind++;
                    PositionControl(_imgBgOpties[ind], opt.OptieMaatArray);
                    PositionControl(_ctrlOpties[ind], opt.OptieMaatArray);
                }
            }
        }

        /// <summary>
        /// Sets all backgrounds and rebuilds each text control on the current canvas. With
        /// gekozenOptie at -1 no index matches, so all four options get the unselected background.
        /// A null BesteAntwoord result leaves the answer background empty.
        /// </summary>
        private void FillVraagOptiesAntwoordUitleg(Vraag vrg, int gekozenOptie, double tekstSchaalFactor) {
            if (vrg != null) {
                _imgBgVraag.Source = _bmpVraag;
                _ctrlVraag = TekenTekstControl(_ctrlVraag, vrg.VraagTekst, vrg.VraagFeeder, tekstSchaalFactor, vrg.VraagMaatArray);
                for (int i = 0; i < 4; i++) {
                    _imgBgOpties[i].Source = GetOptieBackGround(i == gekozenOptie);
                    DefOptie opt = vrg.Opties[i];
                    ObraroTextControl ctrlOrg = Lib.GetItemFromIndex<ObraroTextControl>(_ctrlOpties, i, null);
                    _ctrlOpties[i] = TekenTekstControl(ctrlOrg, opt.OptieTekst, opt.OptieFeeder, tekstSchaalFactor, opt.OptieMaatArray);
                }
                bool? isOk = vrg.BesteAntwoord(gekozenOptie);
                _imgBgAntwoord.Source = GetAntwoordBackGround(isOk);
                Tuple<string, IDefOnwijsTextControl> txtDef = GetAntwoordvulling(Definition.StatusUitleg.AntwoordType, vrg, gekozenOptie);
                // An empty answer text removes the old answer control instead of drawing a new
                // one.
                if (txtDef.Item1 != string.Empty) {
                    _ctrlAntwoord = TekenTekstControl(_ctrlAntwoord, txtDef.Item1, txtDef.Item2, tekstSchaalFactor, vrg.AntwoordMaatArray);
                } else {
                    Lib.Controls.Remove(_ctrlAntwoord);
                }
                _imgBgUitleg.Source = _bmpUitleg;
                _ctrlUitleg = TekenTekstControl(_ctrlUitleg, vrg.UitlegTekst, vrg.UitlegFeeder, tekstSchaalFactor, vrg.UitlegMaatArray);
            }
        }

        /// <summary>
        /// Each status has its own size, place and opacity for the item picture; Blanco uses the
        /// default size at full opacity.
        /// </summary>
        private void PositioneerItemImage(enumPanelStatus status) {
            Image ctrl = _imgItemPlaatje;
            if (ctrl != null) {
                if (status == enumPanelStatus.Blanco) {
                    PositionControl(ctrl, Definition.DefaultMaatArray);
                    ctrl.Opacity = 1;
                }
                if (status == enumPanelStatus.FilmOfPlaatje) {
                    PositionControl(ctrl, Definition.StatusFilmOfPlaatje.ItemPlaatjeMaatArray);
                    ctrl.Opacity = Definition.StatusFilmOfPlaatje.ItemPlaatjeOpacity;
                }
                if (status == enumPanelStatus.Opties) {
                    PositionControl(ctrl, Definition.StatusOpties.ItemPlaatjeMaatArray);
                    ctrl.Opacity = Definition.StatusOpties.ItemPlaatjeOpacity;
                }
                if (status == enumPanelStatus.Uitleg) {
                    PositionControl(ctrl, Definition.StatusUitleg.ItemPlaatjeMaatArray);
                    ctrl.Opacity = Definition.StatusUitleg.ItemPlaatjeOpacity;
                }
            }
        }

        private void PositioneerReplayKnop(enumPanelStatus status) {
            TouchImage ctrl = _imgReply;
            if (ctrl != null) {
                // In Blanco and Uitleg the button keeps its place; IsReplayKnopVisible hides it in
                // those states.
                if (status == enumPanelStatus.Blanco) { 
                    // niks te doen
                }
                if (status == enumPanelStatus.FilmOfPlaatje) {
                    PositionControl(ctrl, Definition.StatusFilmOfPlaatje.ReplayKnopMaatArray);
                }
                if (status == enumPanelStatus.Opties) {
                    PositionControl(ctrl, Definition.StatusOpties.ReplayKnopMaatArray);
                }
                if (status == enumPanelStatus.Uitleg) {
                    // niks te doen
                }
            }
        }

        private void ShowControls(enumPanelStatus status, Vraag vrg, MediaStore store) {
            // The question and its background are shown in every status except Blanco, unless that
            // status's definition hides the question.
            Lib.Controls.SetVisible(_ctrlVraag, (status == enumPanelStatus.FilmOfPlaatje && !Definition.StatusFilmOfPlaatje.VerbergVraag)
                                     || (status == enumPanelStatus.Opties && !Definition.StatusOpties.VerbergVraag)
                                     || (status == enumPanelStatus.Uitleg && !Definition.StatusUitleg.VerbergVraag)
            );
            Lib.Controls.SetVisible(_ctrlAntwoord, status == enumPanelStatus.Uitleg);
            Lib.Controls.SetVisible(_ctrlUitleg, status == enumPanelStatus.Uitleg);
            Lib.Controls.SetVisible(_imgBgVraag, (status == enumPanelStatus.FilmOfPlaatje && !Definition.StatusFilmOfPlaatje.VerbergVraag)
                                        || (status == enumPanelStatus.Opties && !Definition.StatusOpties.VerbergVraag)
                                        || (status == enumPanelStatus.Uitleg && !Definition.StatusUitleg.VerbergVraag)
            );
            Lib.Controls.SetVisible(_imgBgAntwoord, status == enumPanelStatus.Uitleg);
            Lib.Controls.SetVisible(_imgBgUitleg, status == enumPanelStatus.Uitleg);
            for (int i = 0; i < 4; i++) {
                // An option whose text is "#" is never shown, even in Opties status.
                bool isVis = status == enumPanelStatus.Opties && vrg.Opties[i].OptieTekst != "#";
                Lib.Controls.SetVisible(_ctrlOpties[i], isVis);
                Lib.Controls.SetVisible(_imgBgOpties[i], isVis);
            }
            Lib.Controls.SetVisible(_imgReply, IsReplayKnopVisible(status, vrg, store));
        }

        private bool IsReplayKnopVisible(enumPanelStatus status, Vraag vrg, MediaStore store) {
            // The button only shows while a film or picture or the options are on screen, and only
            // when the item has a sound code.
            return (status == enumPanelStatus.FilmOfPlaatje || status == enumPanelStatus.Opties)
                && !string.IsNullOrEmpty(store.ItemGeluidCode);
        }

        public void DoClickOptieKnop(object ctrl) {
            TouchImage receivedCtrl = ctrl as TouchImage;
            if (receivedCtrl != null) {
                // Only option images of the current canvas are in _imgBgOpties, so a click on an
                // image outside that list gives -1 and is ignored.
                int optieNummer = _imgBgOpties.IndexOf(receivedCtrl);
                if (optieNummer > -1) {
                    ParentSpeler.DoClickOptieKnop(optieNummer);
                }
            }
        }

        /// <summary>
        /// With no fade pending, the current canvas becomes the outgoing one and the new canvas
        /// starts at opacity 0. When an earlier canvas is still waiting for removal, the canvas
        /// that was fading in is removed at once. The new one takes over its opacity, so the fade
        /// goes on from there. For example, at 0.4 the new canvas starts at 0.4 over the same
        /// outgoing canvas.
        /// </summary>
        public void Update(enumPanelStatus status, Vraag vrg, MediaStore store, bool replayIsActief, int curOptie, double tekstSchaalFactor) {
            // vul canvas in
            double prevOpacity = 0;
            Canvas tmpPrev = null;
            if (_prevMain == null) {
                _prevMain = _mainCanvas;
            } else {
                tmpPrev = _mainCanvas;
                prevOpacity = _mainCanvas.Opacity;
            }
            _mainCanvas = TekenPanel(_containerGrid);
            VulControls(status, vrg, store, replayIsActief, curOptie, tekstSchaalFactor);
            _mainCanvas.Opacity = prevOpacity;
            WisPanel(tmpPrev);

            // fade tov preview in en wis nadien
            _panelFader = Wisser.RuimOp(_panelFader);
            _panelFader = ControlFader.Create(_mainCanvas, 1);
            _panelFader.Start(0.0, 0.1, FadeInCompleted);
        }

        public void EnableReplayKnop(bool isBeschikbaar) {
            if (_imgReply != null) {
                // The enabled state drives both clickability and the image.
                _imgReply.IsHitTestVisible = isBeschikbaar;
                _imgReply.Source = GetReplayBackground(isBeschikbaar);
            }
        }

        /// <summary>
        /// Only options whose background bitmap changes get a fader, and each fade starts from the
        /// image's current opacity.
        /// </summary>
        public void SelectOptie(Vraag vrg, int curOptie) {
            // opruimen vorige fades
            while (_optieFaders.Count() > 0) {
                ImageFader fader = _optieFaders[0];
                _optieFaders.RemoveAt(0);
                fader.Stop();
                fader.Vernietig();
            }

            int ind = -1;
            foreach (DefOptie opt in vrg.Opties) {
                ind++;
                TouchImage image = _imgBgOpties[ind];
                BitmapImage nieuw = GetOptieBackGround(ind == curOptie);
                if (image.Source != nieuw) {
                    ImageFader imageFader = ImageFader.Create(image, nieuw, image.Opacity);
                    imageFader.Start(AppPars.OptieFadeTijd, null);
                    _optieFaders.Add(imageFader);
                }
            }
        }

        private BitmapImage GetAntwoordBackGround(bool? isGoed) {
            BitmapImage result = null;
            if (isGoed.HasValue) {
                result = isGoed.Value ? _bmpAntwoordGoed : _bmpAntwoordFout;
            }
            return result;
        }

        private BitmapImage GetOptieBackGround(bool isGeselecteerd) {
            return isGeselecteerd ? _bmpOptieGeselecteerd : _bmpOptieNietGeselecteerd;
        }

        private BitmapImage GetReplayBackground(bool isBeschikbaar) {
            return isBeschikbaar ? _bmpReplayEnabled : _bmpReplayDisabled;
        }

        /// <summary>
        /// Returns the answer text and its text definition; an empty text tells the caller to show
        /// no answer. Both GekozenOptie and BesteOptie need an index within the options. For
        /// BesteOptie with values 2, 5, 5, 1 and texts A, B, C, D the maximum is 5, the result is
        /// "A / B / C / D" narrowed to "B / C", and B's text definition is used.
        /// </summary>
        private Tuple<string, IDefOnwijsTextControl> GetAntwoordvulling(enumAntwoordTekst antwoordType, Vraag vrg, int optieIndex) {
            var result = new Tuple<string, IDefOnwijsTextControl>(string.Empty, null);
            // geen uitleg
            if (antwoordType == enumAntwoordTekst.Blanco) {
                // niks te doen
            }
            // toon de gekozen optie
            if (antwoordType == enumAntwoordTekst.GekozenOptie) {
                if (optieIndex > -1 && optieIndex < vrg.Opties.Count()) {
                    DefOptie optie = vrg.Opties[optieIndex];
                    result = new Tuple<string, IDefOnwijsTextControl>(optie.OptieTekst, optie.OptieFeeder);
                }
            }
            if (antwoordType == enumAntwoordTekst.BesteOptie) {
                if (optieIndex > -1 && optieIndex < vrg.Opties.Count()) {
                    string waardeTxt = string.Empty;
                    IDefOnwijsTextControl optieFeeder = null;
                    double max = vrg.Opties.Select(x => x.OptieWaarde).Max();
                    foreach (DefOptie opt in vrg.Opties) {
                        if(opt.OptieWaarde == max) {
                            if (waardeTxt != string.Empty) { waardeTxt += " / "; };
                            waardeTxt += opt.OptieTekst;
                            if (optieFeeder == null) { optieFeeder = opt.OptieFeeder; }
                        }
                    }
                    result = new Tuple<string, IDefOnwijsTextControl>(waardeTxt, optieFeeder);

                }
            }
            return result;
        }

        /// <summary>
        /// Always removes the old control. Layout holds center x, center y, width and height. Empty
        /// or null text yields null, so the caller's field is cleared. A new control is placed on
        /// the current canvas above the backgrounds.
        /// </summary>
        private ObraroTextControl TekenTekstControl(ObraroTextControl curCtrl, string tekst, IDefOnwijsTextControl def, double schaalFactor, double[] layout) {
            ObraroTextControl result = null;
            Lib.Controls.Remove(curCtrl);
            if (tekst != null && tekst != string.Empty) {
                double tw = layout[2];
                double th = layout[3];
                result = new ObraroTextControl(def, tw, th);
                result.Fill(tekst);
                Point p = new Point(layout[0], layout[1]);
                Lib.Controls.SetCenter(result, p);
                _mainCanvas.Children.Add(result);
            }
            if (result != null) {
                Panel.SetZIndex(result, 3);
            }
            return result;
        }

        private void PositionControl(FrameworkElement ctl, double[] layout) {
            // A null control or a layout with fewer than four values leaves the control as it is.
            if (ctl != null && layout != null && layout.Length >= 4) {
                Point center = new Point(layout[0], layout[1]);
                ctl.Width = layout[2];
                ctl.Height = layout[3];
                Lib.Controls.SetCenter(ctl, center);
            }
        }

        /// <summary>
        /// Runs when the fade-in ends and removes the outgoing canvas, so the next Update starts a
        /// fade from 0 again.
        /// </summary>
        public void FadeInCompleted() {
            // remove previous canvas
            WisPanel(_prevMain);
            _prevMain = null;
        }
    }

}
