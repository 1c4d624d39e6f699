/*
 * Runs one player's station: a scalable scatter-view item that holds the content panel, a video
 * surface, pictures, counters and lamps. It also owns a spinning starter button, a border lamp
 * ring and an elastic on the level's other layers. The game manager moves the player through its
 * states with the Status methods, and each of them skips an inactive player unless told to
 * override. UpdateControls maps the state to a content panel mode, video visibility and starter
 * image. Pressing the starter animates the item between its inactive and active definitions, and
 * the completion handlers report back to the game manager and refresh the wheel position. Answers
 * flow back through DoClickOptieKnop, and Vernietig tears everything down while flagging the
 * object so that late pop-ups are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using ScatterView = TortaRio.ScatterView;
using ScatterViewItem = TortaRio.ScatterViewItem;

using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Obraro
{
    public class SpelerManager : IWisbaar 
    {
        /// <summary>
        /// The minimum size applies only while the player is active. InitMISANOR sets it to zero
        /// when inactive, and InactiveerSpeler lowers it to 2 so the shrink animation can go below
        /// it. ActiveerSpelerCompleted restores it once full size is reached.
        /// </summary>
        private const Double mcMinSpelerSize = 200;
        private const Double mcMaxSpelerSize = 800;

        public SpelManager ParentSpelManager { get; private set; }        
        public Level ParentLevel { get; private set; }
        public DefSpeler Definition { get; private set; }
        public SpelerStatus Status { get; private set; }
        
        private ContentVlakManager _contentVlak;

        private List <TellerDisplayManager> _tellerDisplays = new List<TellerDisplayManager>();
        private List<PlaatjeManager> _plaatjes = new List<PlaatjeManager>();
        private LampManager _randLampjes;
        private LampManager _spelerLampjes;
        private ElastiekManager _elastiek;

        private ScatterViewItemBasis _misanor;
        private TouchImage _imgStarter;
        private Image _videoImage;
        private VideoDrawing _videoDrawing;
        
        /// <summary>
        /// Keeps hoekNr as given. Index subtracts one, so hoekNr 1 becomes Index 0 in counter, bell
        /// and pop-up keys.
        /// </summary>
        private int _volgnummer;
        
        public Double Score { get; private set; }
       
        public Boolean VraagGoedBeantwoord { get; private set; }
        /// <summary>
        /// -1 means no option is selected. _curOptieGewijzigd is set when a newly registered option
        /// differs from the previous one. StatusToonUitleg consumes it, so the good-answer counter
        /// and triggers fire once per change.
        /// </summary>
        private int _curOptie = -1;
        private bool _curOptieGewijzigd = false;

        private MisanorEngine _animator;
        private ImageFader _knopFader;
        private BitmapImage _bmpStarterActiveer;
        private BitmapImage _bmpStarterInactiveer;

        /// <summary>
        /// When set, the explanation state keeps a blank panel and skips the lamp feedback.
        /// </summary>
        private bool _skipUitleg = false;

        private TickGenerator _turnTickerStarter;
        /// <summary>
        /// Spin state of the starter, kept the same way as the game button's: orbit time, position
        /// within the orbit, current angle and a direction of 1 or -1.
        /// </summary>
        public Double StarterOmloopTijd;
        public Double StarterCurCycleTijd;
        public Double StarterCurHoek;
        public Double StarterDraaiRichting;

        /// <summary>
        /// Held from InactiveerSpeler until the shrink animation completes, then invoked once and
        /// cleared.
        /// </summary>
        private Action _inactiveerCallBack = null;
        private WachtTicker _pauzeItem;

        private Boolean _isDisposing;

        /// <summary>
        /// The order matters. The counter and picture lists are filled before CreateMISANOR draws them.
        /// StatusInactive needs the content panel, video image and starter. StartTurningStarter
        /// reads the starter's current angle.
        /// </summary>
        public SpelerManager(Level level, SpelManager spelManager, Int32 hoekNr, HerhalingDef herhaling, DefSpeler spelerDef)
        {
            this.ParentLevel = level;
            this.Definition = spelerDef;
            this.ParentSpelManager = spelManager;
                                    
            this._volgnummer = hoekNr;
            this._skipUitleg = herhaling.SkipUitleg;
            
            // Starts as Blanco, but StatusInactive below sets Inactief before the constructor
            // returns.
            this.Status = SpelerStatus.Blanco;
            this.VraagGoedBeantwoord = false;
            this.Score = 0.00;            

            this._bmpStarterActiveer = Lib.Images.LeesBitmapImage(spelerDef.Instance.Knop.ActiefPlaatje);
            this._bmpStarterInactiveer = Lib.Images.LeesBitmapImage(spelerDef.Instance.Knop.InActiefPlaatje);

            var randDef = spelerDef.Instance.RandLampen;
            // The border lamps go on the level's lamp layer, outside the scatter item, so they do
            // not move or scale with it.
            this._randLampjes = new LampManager(level.LampjesLaag, randDef.Items, randDef.LampPlaatjes);


            foreach (DefTemplateTellerDisplay defTeller in spelerDef.TellerDisplays)
            {
                this._tellerDisplays.Add(new TellerDisplayManager(this, defTeller));
            }

            foreach (DefTemplatePlaatje defPlaatje in spelerDef.Plaatjes)
            {
                this._plaatjes.Add(new PlaatjeManager(this, defPlaatje));
            }

            CreateMISANOR(level.SpelerLaag, hoekNr, spelerDef);

            this._imgStarter = CreateStarterControl(level.StartersLaag);
            this._elastiek = new ElastiekManager(this._misanor, level.ElastiekLaag, this.Definition);

            this.StatusInactive();
            this.StartTurningStarter(this.Definition.Instance.Knop.OmloopTijd);

            // Bells and pop-ups are registered with an empty group name under this player's Index.
            // The registered callbacks start each item on the scatter item.
            var spKeys = DefSpelBellen.ItemKeys(this.Index, String.Empty);
            ParentLevel.SpelBellen.Register(this.Definition.SpelBelCodes, spKeys, this.StartSpelBellen);

            var puKeys = DefPopUpImage.ItemKeys(this.Index, String.Empty);
            ParentLevel.PopUpManager.Register(this.Definition.PopUpImageIDs, puKeys, this.StartPopUpImageItem);
        }

        public void Vernietig()
        {
            // The flag is set first so that a pop-up arriving during teardown is ignored by
            // StartPopUpImageItem.
            this._isDisposing = true;
            this._pauzeItem = Wisser.RuimOp<WachtTicker>(this._pauzeItem);
            this._animator = Wisser.RuimOp<MisanorEngine>(this._animator);
            this._knopFader = Wisser.RuimOp<ImageFader>(this._knopFader);
            this._turnTickerStarter = Wisser.RuimOp<TickGenerator>(this._turnTickerStarter);

            this._randLampjes = Wisser.RuimOp< LampManager>( this._randLampjes);
            this._spelerLampjes = Wisser.RuimOp<LampManager>(this._spelerLampjes);
            this._elastiek = Wisser.RuimOp<ElastiekManager>(this._elastiek);

            this._misanor = Lib.Controls.Remove(this._misanor);
            this._imgStarter = Lib.Controls.Remove<TouchImage>(this._imgStarter);
            
            this._tellerDisplays = Wisser.RuimopLijst(this._tellerDisplays);
            this._plaatjes = Wisser.RuimopLijst(this._plaatjes);
        }

        
        public Int32 CurOptie
        {
            get { return _curOptie; }
        }

        public Int32 Index
        {
            get { return this._volgnummer - 1; }
        }

        /// <summary>
        /// False while inactive and while an activation or deactivation animation runs, so
        /// InactiveerSpeler does nothing in those states. Every other state counts as active.
        /// </summary>
        public Boolean IsActief
        {
            get
            {
                return ((this.Status != SpelerStatus.Inactief) && (this.Status != SpelerStatus.Animatie));
            }
        }

        public Image ContentVideoImage
        {
            get
            {
                return this._videoImage;
            }
        }

        public VideoDrawing ContentVideoDrawing
        {
            get
            {
                return this._videoDrawing;
            }
        }

        public void DoClickOptieKnop(Int32 optieIndex)
        {
            // A negative index or an inactive player is ignored. Otherwise the game manager
            // decides what the answer means.
            if (optieIndex > -1 && this.Status != SpelerStatus.Inactief)
            {
                this.ParentSpelManager.AntwoordGekozen(this, optieIndex);
            }
        }

        private void UpdateControls(Vraag vrg, MediaStore store, Boolean replayIsActief)
        {
            // Blanco is the default, so any state not matched below shows a blank panel. This
            // includes Animatie and ToonUitleg when the explanation is skipped.
            enumPanelStatus nodigePanelStatus = enumPanelStatus.Blanco;

            if (this.Status == SpelerStatus.AntwoordGegeven)
            {
                nodigePanelStatus = enumPanelStatus.Opties;
            }
            else if (this.Status == SpelerStatus.Blanco)
            {
                nodigePanelStatus = enumPanelStatus.Blanco;
            }
            else if (this.Status == SpelerStatus.Inactief)
            {
                nodigePanelStatus = enumPanelStatus.Blanco;
            }
            else if ((this.Status == SpelerStatus.ToonUitleg) && !this._skipUitleg)
            {
                nodigePanelStatus = enumPanelStatus.Uitleg;
            }
            else if (this.Status == SpelerStatus.EindStand)
            {
                nodigePanelStatus = enumPanelStatus.Uitleg;
            }
            else if (this.Status == SpelerStatus.ToonVraag)
            {
                nodigePanelStatus = enumPanelStatus.FilmOfPlaatje;
            }
            else if (this.Status == SpelerStatus.WachtOpAntwoord)
            {
                nodigePanelStatus = enumPanelStatus.Opties;
            }
                        
            this._contentVlak.Update(nodigePanelStatus, vrg, store, replayIsActief, this.CurOptie, this.Definition.SchaalFactor);

            // The video image is shown only in the film-or-picture mode, and only when the media
            // store has a movie.
            if ((nodigePanelStatus == enumPanelStatus.FilmOfPlaatje) && (store != null && store.HasMovie))
            {
                this._videoImage.Visibility = Visibility.Visible;
            }
            else
            {
                this._videoImage.Visibility = Visibility.Hidden;
            }

            // An inactive player shows the activate image on the starter, and any other state
            // shows the deactivate image.
            var source = (this.Status == SpelerStatus.Inactief) ? this._bmpStarterActiveer : this._bmpStarterInactiveer;
            this._imgStarter.Source = source;
        }
    
        public void UpdateReplayKnop(Boolean isBeschikbaar)
        {
            if (this._contentVlak != null)
            {
                this._contentVlak.EnableReplayKnop(isBeschikbaar);
            }
        }
    
        public Double SchaalFactor
        {
            get
            {
                var result = 1.0;
                if (_misanor != null && Definition != null)
                {
                    // Current width divided by the definition width: an item resized to 600 from a
                    // definition width of 800 gives 0.75. Returns 1.0 until both the item and the
                    // definition exist.
                    result = _misanor.Width / (Double)Definition.DefinitieBreedte;
                }
                return result;
            }
        }

        private void StartSpelBellen(SpelBelItem item)
        {
            if (item != null)
            {
                // The item is handed to LevelBase before it starts, and it is scaled to the
                // scatter item's current size.
                LevelBase.KeepSpelBelItem(ParentLevel, item);
                item.Start(this._misanor, this.SchaalFactor);
            }
        }

        public void StartPopUpImageItem(PopUpImageItem item)
        {
            if (! _isDisposing)
            {
                if (item != null)
                {
                    LevelBase.KeepPopUpImageItem(ParentLevel, item);
                    item.Start(this._misanor, this.SchaalFactor);
                }
            }
        }

        private void CreateMISANOR(TortaRio.ScatterView SV, Int32 volgnummer, DefSpeler def)
        {
            var die = def.Instance;
            var dc = def.Content;

            var basis = die.BasisPlaatjePad;
            var hw = getHW(basis);

            var imgBreedte = die.Actief.Breedte;
            var imgHoogte = imgBreedte * hw;

            // Content geometry is defined in definition units and scaled to the item width. An
            // item 400 wide from a definition 800 wide turns a content area 600 wide into 300.
            var schaalFactor = imgBreedte / def.DefinitieBreedte;
            var contentVisBreedte = schaalFactor * dc.Breedte;
            var contentVisHoogte = schaalFactor * dc.Hoogte;
            var contentCenterX = schaalFactor * dc.CenterX;
            var contentCenterY = schaalFactor * dc.CenterY;

            var contentVisCenter = new Point(contentCenterX, contentCenterY);
            // The video height is the content width times the video's height-to-width ratio, so a
            // width of 300 at a ratio of 0.5625 gives about 169.
            var videoHoogte = dc.HWvideo * contentVisBreedte;

            // het misanor zelf
            this._misanor = new ScatterViewItemBasis(imgBreedte, imgHoogte, basis);
            
            _misanor.SetContext(this);
            // The item starts hidden at its inactive position. InitMISANOR at the end applies the
            // full inactive settings.
            _misanor.Visibility = Visibility.Hidden;
            _misanor.Center = die.Inactief.Center;
            _misanor.Width = imgBreedte;
            _misanor.Height = imgHoogte;
            _misanor.Orientation = die.Inactief.Orientatie;
            _misanor.MinWidth = ScaleHelper.CorrectSize(mcMinSpelerSize);
            _misanor.MinHeight = ScaleHelper.CorrectSize(mcMinSpelerSize);
            _misanor.MaxWidth = ScaleHelper.CorrectSize(mcMaxSpelerSize);
            _misanor.MaxHeight = ScaleHelper.CorrectSize(mcMaxSpelerSize);
            _misanor.CanMove = die.CanMove;
            _misanor.CanRotate = die.CanRotate;
            _misanor.CanScale = die.CanScale;

            SV.Items.Add(_misanor);

            var mainCanvasHoek = this._misanor.MainCanvas;


            var hoekViewBox = new Viewbox();
            
            // Children of this canvas are drawn in the order they are added, later ones over
            // earlier ones, and none of them is given a ZIndex here. The order is content panel,
            // video, background pictures, counters, player lamps, then foreground pictures.
            this._contentVlak = new ContentVlakManager(this, hoekViewBox, dc);

            mainCanvasHoek.Children.Add(hoekViewBox);
            hoekViewBox.IsHitTestVisible = true; //TRUE zodat de cmd knoppen actief zijn

            hoekViewBox.Width = contentVisBreedte;
            hoekViewBox.Height = contentVisHoogte;
            Lib.Controls.SetCenter(hoekViewBox, contentVisCenter);

            // videoImg (Video)
            {
                this._videoDrawing = new VideoDrawing {Rect = new Rect(0.0, 0.0, contentVisBreedte, videoHoogte)};

                var imgSource = new DrawingImage(_videoDrawing);
                this._videoImage = new Image { Stretch = Stretch.Fill, Source = imgSource, Width = contentVisBreedte, Height = videoHoogte };
                Lib.Controls.SetCenter(this._videoImage, contentVisCenter);
                
                mainCanvasHoek.Children.Add(this._videoImage);
            }

            // hier eerst de PlaatjeMessages
          
            foreach (PlaatjeManager plaatjeManager in this._plaatjes)
            {
                if (!plaatjeManager.OpVoorgrond)
                {
                    plaatjeManager.Teken(mainCanvasHoek);
                }
            }

            // dan de TellerDisplays
            foreach (TellerDisplayManager tellerManager in this._tellerDisplays)
            {
                tellerManager.Teken(mainCanvasHoek);
            }

            // The LampManager draws its lamps as it is constructed, so creating it here places
            // them above the counters and below the foreground pictures.
            this._spelerLampjes = new LampManager(mainCanvasHoek, def.SpelerLampen.Items, def.SpelerLampen.LampPlaatjes);

            foreach (PlaatjeManager plaatjeManager in this._plaatjes)
            {
                if (plaatjeManager.OpVoorgrond)
                {
                    plaatjeManager.Teken(mainCanvasHoek);
                }
            }

            this.InitMISANOR(false);
        }

        private void InitMISANOR(Boolean isActief)
        {
            var def = Definition;
            var defStatus = isActief ? def.Instance.Actief : def.Instance.Inactief;
            
            // An inactive item has no minimum size, so its width can follow the inactive
            // definition however small it is.
            _misanor.MinWidth = isActief ? ScaleHelper.CorrectSize(mcMinSpelerSize) : 0; 
            _misanor.MinHeight = isActief ? ScaleHelper.CorrectSize(mcMinSpelerSize) : 0;

            _misanor.Center = defStatus.Center; 
            _misanor.Orientation = defStatus.Orientatie;
            _misanor.Width = defStatus.Breedte;
            // Height follows width through the item's HWratio, which keeps the basis picture's
            // proportions.
            _misanor.Height = _misanor.HWratio * _misanor.Width;
            _misanor.Opacity = defStatus.Opacity;
            _misanor.Visibility = isActief ? Visibility.Visible : Visibility.Hidden;
            // An inactive item is hidden and does not take touches.
            _misanor.IsHitTestVisible = isActief;
        }

        private Double getHW(String pad)
        {
            var result = 1.0;

            var bmpBasis = Lib.Images.LeesBitmapImage(pad);


            if (bmpBasis != null)
            {
                // A 400×300 pixel picture gives 0.75. An unreadable picture leaves the result at
                // 1.0, a square.
                result = (Double)bmpBasis.PixelHeight / (double)bmpBasis.PixelWidth;
            }

            return result;
        }

        private TouchImage CreateStarterControl(Canvas parentContainer)
        {
            var knopDef = Definition.Instance.Knop;

            TouchImage result = new TouchImage(this);
            result.Source = this._bmpStarterActiveer;
            // The starter is square, Size by Size, and begins with the activate image to match the
            // inactive state.
            result.Width = knopDef.Size;
            result.Height = knopDef.Size;
            Lib.Controls.SetCenter(result, knopDef.Center);

            var hoek = Definition.Instance.Knop.Orientatie;
            Lib.Controls.SetOrientation(result, hoek);

            result.Activated += this._imgStarter_Activated;
            parentContainer.Children.Add(result);

            return result;
        }

        private void _imgStarter_Activated(Object sender, EventArgs e)
        {
            HandleStarterPressed();
        }

        private void HandleStarterPressed()
        {
            // Presses are ignored during an animation and once the game is in its end phase.
            // Otherwise an inactive player is activated, and any other player is deactivated with
            // no callback.
            if ((this.Status != SpelerStatus.Animatie) && (this.ParentSpelManager.CurFase != enumSpelFase.EindSpel))
            {
                if (this.Status == SpelerStatus.Inactief)
                {
                    this.ActiveerSpeler();
                }
                else
                {
                    this.InactiveerSpeler(null);
                }
            }
        }

        private void StartTurningStarter(Double omloopTijd)
        {
            // A zero orbit time leaves the starter still and creates no ticker, which keeps
            // ProcessTurnTick from dividing by zero.
            if (omloopTijd != 0.0)
            {
                this._turnTickerStarter = Wisser.RuimOp<TickGenerator>(this._turnTickerStarter);

                StarterOmloopTijd = Math.Abs(omloopTijd);
                StarterDraaiRichting = omloopTijd < 0 ? -1 : 1;
                StarterCurHoek = Lib.Controls.GetOrientation(this._imgStarter);
                // The cycle time matches the current angle so the spin picks up without a jump: 90
                // degrees with an orbit of 8 gives 2.
                StarterCurCycleTijd = omloopTijd * (StarterCurHoek / 360);

                this._turnTickerStarter = new TickGenerator(this.ProcessTurnTick);
                this._turnTickerStarter.Start();
            }
        }

        private void ProcessTurnTick(Double secPart)
        {
            StarterCurCycleTijd += secPart;
            // Wraps into one orbit. With an orbit of 8, a time of 7.5 plus a tick of 1 becomes
            // 0.5, giving 22.5 degrees, or -22.5 when turning the other way.
            while (StarterCurCycleTijd > StarterOmloopTijd)
            {
                StarterCurCycleTijd -= StarterOmloopTijd;
            }

            StarterCurHoek = StarterDraaiRichting * (360 * (StarterCurCycleTijd / StarterOmloopTijd));
            Lib.Controls.SetOrientation(this._imgStarter, StarterCurHoek);
        }
   
        

        public void StatusBlanco(Boolean overruleInactive)
        {
            // An inactive player keeps its state unless overruleInactive is passed, and the Status
            // methods below use this same guard. The blank state also stops any player lamp
            // animation.
            if (this.Status != SpelerStatus.Inactief | overruleInactive)
            {
                this.Status = SpelerStatus.Blanco;
                this.UpdateControls(null, null, false);
                if (this._spelerLampjes != null)
                {
                    this._spelerLampjes.StopAnimatie();
                }
            }
        }

        public void StatusToonVraag(Vraag vraag, MediaStore store, Boolean replayIsActief, Boolean overruleInactive)
        {
            if (this.Status != SpelerStatus.Inactief | overruleInactive)
            {
                this.Status = SpelerStatus.ToonVraag;
               this.UpdateControls(vraag, store, replayIsActief);
                if (this._spelerLampjes != null)
                {
                    this._spelerLampjes.StopAnimatie();
                }
            }
        }

        public void StatusWachtOpAntwoord(Vraag vraag, MediaStore store, Boolean replayIsActief, Boolean overruleInactive)
        {

            if (this.Status != SpelerStatus.Inactief | overruleInactive)
            {
                this.Status = SpelerStatus.WachtOpAntwoord;
                // Clears the selected option to -1, so each new question starts with no answer and
                // no pending change.
                this.DoRegisterOptieSelected(-1, false);
                this.UpdateControls(vraag, store, replayIsActief);
            }
        }

        public Boolean StatusAntwoordGegeven(Vraag vraag, MediaStore store, Int32 optie, Boolean overruleInactive)
        {
            // Returns whether the option is correct, or false when the call is skipped. The panel
            // is updated through SelectOptie instead of UpdateControls.
            Boolean result = false;
            if (this.Status != SpelerStatus.Inactief | overruleInactive)
            {
                this.Status = SpelerStatus.AntwoordGegeven;
                result = vraag.IsGoed(optie);
                this.DoRegisterOptieSelected(optie, result);
                this._contentVlak.SelectOptie(vraag, optie);
            }

            return result;
        }


        public void StatusToonUitleg(Vraag vraag, MediaStore store, Double curScore, Boolean replayIsActief, Boolean overruleInactive)
        {
            if (this.Status != SpelerStatus.Inactief | overruleInactive)
            {
                this.Status = SpelerStatus.ToonUitleg;

                // Score accumulates over questions. The points counter gets curScore truncated to
                // an integer, so 2.5 adds 2, and it is not touched when the score is zero. The
                // answer counter always rises by one.
                this.Score += curScore;

                var groepnaam = vraag.GroepNaam;
                var okGekozen = vraag.IsGoed(this.CurOptie);

                if (curScore != 0)
                {
                    this.ParentSpelManager.Parent.SpelTellers.IncreaseTeller(TellerID.SpelerTotaalpunten, groepnaam, "Speler", this.Index, (Int32)curScore);
                }
                
                this.ParentSpelManager.Parent.SpelTellers.IncreaseTeller(TellerID.Antwoord, groepnaam, "Speler", this.Index, 1);

                this.UpdateControls(vraag, store, replayIsActief);

                // Lamp feedback needs the explanation shown and an option chosen: the lamps go
                // green for a correct option and red otherwise.
                if (! this._skipUitleg)
                {
                    if (this.CurOptie >= 0)
                    {
                        if (okGekozen)
                        {
                            if (this._spelerLampjes != null)
                            {
                                this._spelerLampjes.StartAnimatie(1000, LampKleur.Groen);
                            }

                            // Only a changed selection raises the good counter and fires the group
                            // triggers. The flag is cleared so that a repeated explanation does
                            // not count twice.
                            if (_curOptieGewijzigd)
                            {
                                this._curOptieGewijzigd = false;

                                this.ParentSpelManager.Parent.SpelTellers.IncreaseTeller(TellerID.SpelerGoed, groepnaam, "Speler", this.Index, 1);

                                var keys1 = DefSpelBellen.ItemKeys(this.Index, vraag.GroepNaam);
                                this.ParentSpelManager.Parent.SpelBellen.ProcessTrigger(EnumSpelBelEffect.Speler_VraagGroepGoed, keys1);
                                
                                var keys2 = DefPopUpImage.ItemKeys(this.Index, vraag.GroepNaam);
                                this.ParentSpelManager.Parent.PopUpManager.ProcessTrigger(EnumPopUpEffect.Speler_VraagGroepGoed, keys2);
                            }
                        }
                        else
                        {
                            if (this._spelerLampjes != null)
                            {
                                this._spelerLampjes.StartAnimatie(1000, LampKleur.Rood);
                            }
                        }
                    }
                }
            }
        }

        public void StatusEindStand(Vraag vraag, MediaStore store, Boolean replayIsActief, Boolean overruleInactive)
        {
            if (this.Status != SpelerStatus.Inactief | overruleInactive)
            {
                this.Status = SpelerStatus.EindStand;
                Wisser.RuimOp<WachtTicker>(this._pauzeItem);
                // The winner display comes after a wait of 3 through AniStarter. The new wait item
                // is stored in the field so that Vernietig can clear it.
                this._pauzeItem = AniStarter.StartWachtTijd(3, this.ToonSpelerInEindModus);

                this.UpdateControls(vraag, store, replayIsActief);
            }
        }

        public void PushTellerWijziging(String tellerID, Int32 value)
        {
            foreach (TellerDisplayManager tellerManager in this._tellerDisplays)
            {
                tellerManager.PushTellerWijziging(tellerID, value);
            }
        }

        private void ToonSpelerInEindModus()
        {
            var isWinnaar = this.ParentSpelManager.SpelerIsWinaar(this);
            this.StartWinnaar(isWinnaar);
        }

        public void StatusInactive()
        {
            this.Status = SpelerStatus.Inactief;
            this.UpdateControls(null, null, false);
        }

        private void DoRegisterOptieSelected(Int32 value, Boolean isGoed)
        {
            // -1 clears both the change flag and the correct flag. Otherwise, going from -1 to 2
            // marks a change, while choosing 2 again does not.
            if (value == -1)
            {
                this._curOptieGewijzigd = false;
                this.VraagGoedBeantwoord = false;
                
            }
            else
            {
                this._curOptieGewijzigd = (this.CurOptie != value);
                this.VraagGoedBeantwoord = isGoed;
            }

            this._curOptie = value;
        }

        public Boolean StartAnimatie()
        {
            
            // Returns whether the definition wants the player active at level start, and activates
            // the player if so.
            var result = Definition.Instance.ActiefBijStartLevel;
            
            if (result)
            {
                this.ActiveerSpeler();
            }
            
            return result;
        }

        private void StartWinnaar(Boolean value)
        {
            // Only a winner gets green lamps on both sets and the winner bell trigger. A loser
            // keeps whatever lamps are already running.
            if (value)
            {
                if (this._spelerLampjes != null)
                {
                    this._spelerLampjes.StartAnimatie(1000, LampKleur.Groen);
                }

                if (this._randLampjes != null)
                {
                    this._randLampjes.StartAnimatie(1000, LampKleur.Groen);
                }

                if (_misanor != null)
                {
                    var spKeys = DefSpelBellen.ItemKeys(this.Index, string.Empty);
                    this.ParentSpelManager.Parent.SpelBellen.ProcessTrigger(EnumSpelBelEffect.Speler_IsWinnaar, spKeys);
                }
            }
        }

        private void ActiveerSpeler()
        {
            this._elastiek.StopIntrekken();
            // The item and the elastic are made visible before the grow animation, so the growth
            // is seen from the inactive size.
            this._misanor.Visibility = Visibility.Visible;
            this._elastiek.SetVisible(true);
            
            var def = Definition.Instance.Actief;
            var animatieTijd = Definition.Instance.Knop.AnimatieTijd;
            this.StartAnimatie(def, animatieTijd, this.ActiveerSpelerCompleted);
        }

        private void StartAnimatie(DefSpelerStatus def, Double duur, Action callBack)
        {
            // Touches are off and the status is Animatie for the whole run, which blocks the
            // starter and makes IsActief false. The border lamps flash red for the same duration.
            this._misanor.IsHitTestVisible = false;

            this.Status = SpelerStatus.Animatie;

            if (this._randLampjes != null)
            {
                this._randLampjes.StartAnimatie(duur, LampKleur.Rood);
            }
            
            // Any running animator is handed to Wisser.RuimOp before a new one is created with the
            // definition's center, orientation, width and opacity.
            this._animator = Wisser.RuimOp<MisanorEngine>(this._animator);
            this._animator = MisanorEngine.Create(this._misanor, def.Center, def.Orientatie, def.Breedte, def.Opacity);
            this._animator.SetDefaultEasing(AppPars.SpelerActiveringStijfheid);
            this._animator.Start(duur, callBack);
        }


        private void ActiveerSpelerCompleted()
        {
            // Touches come back and the minimum size is restored only after the item has reached
            // its active size.
            this._misanor.IsHitTestVisible = true;

            this.ParentSpelManager.StatusSpelerActief(this);
            this._misanor.MinWidth = ScaleHelper.CorrectSize(mcMinSpelerSize);
            this._misanor.MinHeight = ScaleHelper.CorrectSize(mcMinSpelerSize);
            this.ParentSpelManager.UpdateWielPositie();
        }

        public void InactiveerSpeler(Action callBack)
        {
            if (this.IsActief)
            {
                this._elastiek.StopIntrekken();
                // The minimum size drops to 2 so that the shrink toward the inactive width is not
                // held at the active minimum.
                this._misanor.MinWidth = 2;
                this._misanor.MinHeight = 2;
                this._inactiveerCallBack = callBack;
                var def = Definition.Instance.Inactief;
                var animatieTijd = Definition.Instance.Knop.AnimatieTijd;
                this.StartAnimatie(def, animatieTijd, this.InactiveerSpelerCompleted);
            }
        }

        private void InactiveerSpelerCompleted()
        {
            // The game manager hears of the deactivation before the caller's callback runs, and
            // the callback is cleared after one call.
            this.ParentSpelManager.StatusSpelerInactief(this);

            this._elastiek.SetVisible(false);

            if (this._inactiveerCallBack != null)
            {
                this._inactiveerCallBack.Invoke();
                this._inactiveerCallBack = null;
            }

            this.ParentSpelManager.UpdateWielPositie();
        }
    }
}
