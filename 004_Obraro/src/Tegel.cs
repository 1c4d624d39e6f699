/*
 * Represents one playing tile built from level definitions: it keeps its sound codes and score
 * codes, registers their counters and sounds, and loads an optional match picture. Teken creates
 * its scatter item on the tile layer and wires static manipulation handlers that find the tile
 * again through the item's context. When a drag ends, the handler asks the level for a tile it
 * clicks with and passes both, in a fixed order, to Level.KlikTegels; otherwise it rotates the
 * item back into the allowed range. StatusToKlikFase hides the item and returns a shadow copy for
 * the pair animation in Paar, and StartEindAnimatie spins the tile off the field in two stages.
 */
using static Obraro.Lib;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
    public class Tegel : IWisbaar  // Tegel 
    {
        public string Naam { get; private set; }
        public int GroepVolgNr { get; private set; }
        public double TegelSize { get; private set; }
        public string AanraakGeluidCode { get; private set; }
        public string SuccesGeluidCode { get; private set; }
        public string GroepSuccesGeluidCode { get; private set; }

        // niet-persistent:
        public Level Parent { get; private set; }           // Va. load
        /// <summary>
        /// Null until Teken runs; Center, Orientation, the plak points and shadow creation all
        /// depend on it.
        /// </summary>
        public ScatterViewItemBasis MISANOR;                    // Va. Level.InitLevel
        public ObraroTextControl TekstCtrl;                 // Va. Teken

        // van Definitie-objecten, dus niet-persistent
        private DefItem _defItem;                           // Va. InitDefs = Definitie.cs
        private DefGroep _defGroep;                         // Va. InitDefs = Definitie.cs
        private BitmapSource _matchPlaatje;                 // Va. InitDefs = Definitie.cs
        public double StartOrientatie { get; private set; } // Va. InitDefs = Definitie.cs
        public bool IsHelftVanPaar { get; set; }            // Va. Level.Teken()
        public double PlakAfstand { get; private set; }     // Va. Level.Init()
        /// <summary>
        /// Reads all definition data up front, so later code works from the stored values and the
        /// references to the definition objects.
        /// </summary>
        public Tegel(Level parent, DefHerhaling herhaling, DefGroep groep, DefItem item)
        {
            Parent = parent;
            _defItem = item;
            _defGroep = groep;
            Naam = groep.Naam;
            GroepVolgNr = groep.GroepNr;
            IsHelftVanPaar = false;

            TegelSize = herhaling.TegelSize;
            PlakAfstand = _defItem.PlakAfstand(TegelSize);
            // StartOrientatie is the base value plus a random offset centered on zero. Example:
            // base 0 and variation 30 give 0 + RandomDouble(0, 30) - 15.
            StartOrientatie = herhaling.StartOrientatie + RandomFuncs.RandomDouble(0, herhaling.StartOrientatieVariatie)
                              - (0.5 * herhaling.StartOrientatieVariatie);

            // geluidcodes bewaren
            AanraakGeluidCode = item.AanraakGeluidCode;
            SuccesGeluidCode = item.SuccesGeluidCode;
            GroepSuccesGeluidCode = groep.SuccesGeluidCode;

            // score register via definitie-item
            InventScoreTellers(parent.Voorwerpen);
            GeluidManager.AddGeluid(item.AanraakGeluidCode);
            GeluidManager.AddGeluid(item.SuccesGeluidCode);
            GeluidManager.AddGeluid(groep.SuccesGeluidCode);

            _matchPlaatje = Images.LeesBitmapImage(item.MatchPlaatje, herhaling.TegelSize);
        }

        public void Vernietig()
        {
            // Stops the end animation before the controls go, then drops definition references.
            // VolgNr falls back to -1 afterwards, while the other definition accessors no longer
            // have data to read.
            _eindAnimatieItem = Wisser.RuimOp(_eindAnimatieItem);
            Controls.Remove(TekstCtrl);
            Controls.Remove(MISANOR);
            Parent        = null;
            _defItem      = null;
            _defGroep     = null;
            _matchPlaatje = null;
        }

        // vereenvoudigde access naar definitieitemgegevens
        public DefGroep Groep { get { return _defGroep; } }
        public int VolgNr
        {
            get
            {
                int result = -1;
                if (_defItem != null)
                {
                    result = _defItem.VolgNr;
                }
                return result;
            }
        }
        public string PlaatjePad { get { return _defItem.Plaatje; } }
        public string MatchPlaatjePad { get { return _defItem.MatchPlaatje; } }
        public string Tekst { get { return _defItem.Tekst; } }
        public string MatchTekst { get { return _defItem.MatchTekst; } }
        public string[] ScoreCodes { get { return _defItem.ScoreCodes; } }
        public int[] ScoreValues { get { return _defItem.ScoreValues; } }
        public string[] PopUpImageIDsGroep { get { return _defGroep.PopUpImageIDs; } }
        /// <summary>
        /// Prefers the loaded match picture, then the item's touch image, and otherwise returns
        /// null.
        /// </summary>
        public ImageSource PaarPlaatje
        {
            get
            {
                ImageSource source = null;
                if (_matchPlaatje != null)
                {
                    source = _matchPlaatje;
                }
                else if (MISANOR != null)
                {
                    source = MISANOR.TouchPlaatjeControl.Source;
                }
                return source;
            }
        }
        public bool HasMatchPlaatje { get { return _matchPlaatje != null; } }

        /// <summary>
        /// Both pass straight through to MISANOR, so they are valid only after Teken.
        /// </summary>
        public Point Center { get { return MISANOR.Center; } set { MISANOR.Center = value; } }
        public double Orientation { get { return MISANOR.Orientation; } set { MISANOR.Orientation = value; } }

        public Canvas StatusToKlikFase(Canvas verplaatsLaag)
        {
            // The shadow is built while the item is still intact, then the item itself is hidden.
            // The shadow gets the item's position and angle only when a layer is given.
            Canvas schaduw = CreateSchaduwVanMISANOR();
            MISANOR.Visibility = Visibility.Hidden;

            if (verplaatsLaag != null)
            {
                // neem center en orientation over naar schaduw
                Controls.SetCenter(schaduw, MISANOR.Center);
                Controls.SetOrientation(schaduw, MISANOR.Orientation);
                verplaatsLaag.Children.Add(schaduw);
            }

            return schaduw;
        }

        private Canvas CreateSchaduwVanMISANOR()
        {
            // canvas als 'dummy' control als basis
            Canvas schaduw = new Canvas();
            schaduw.Width = MISANOR.Width;
            schaduw.Height = MISANOR.Height;

            // overneem plaatje
            Image img = Controls.Create<Image>(schaduw);
            // The shadow shares the item's touch image and carries clones of its text controls, so
            // it looks like the tile without being the same control.
            img.Source = MISANOR.TouchPlaatjeControl.Source;

            // kopieer eventuele tekst
            foreach (UIElement child in MISANOR.MainCanvas.Children)
            {
                ObraroTextControl tekstControl = child as ObraroTextControl;
                if (tekstControl != null)
                {
                    ObraroTextControl tekstClone = ObraroTextControl.Clone(tekstControl);                    
                    schaduw.Children.Add(tekstClone);
                }
            }

            return schaduw;
        }       
            

        public ObraroTextControl GetMatchTextControl(bool isLinks)
        {
            ObraroTextControl tekstCtrl = null;
            if (_defItem.HasTekst)
            {
                // The feeder is cloned so mirroring for the right half does not change the
                // definition. For the right half the relative center is reflected around 100: 30
                // becomes 170.
                ObraroTextControlFeeder feeder = _defItem.MatchTekstFeeder.Clone();
                if (!isLinks)
                {
                    feeder.RelTekstCenterX = 100.0 + (100.0 - feeder.RelTekstCenterX);
                }

                double controlW = MISANOR.MainCanvas.Width;
                double controlH = MISANOR.MainCanvas.Height;
                tekstCtrl = new ObraroTextControl(feeder, controlW, controlH);
            }
            return tekstCtrl;
        }

        public void Teken(ScatterView tegelLaag, Point center)
        {
            // maak plaatje en plaats ergens anders
            MISANOR = new ScatterViewItemBasis(TegelSize, TegelSize, PlaatjePad);
            // Lower and upper size limits keep the item between 2 units and ten tiles in each
            // direction.
            MISANOR.MinWidth = 2;   // In vorige versies was tegel bij MinWidth soms ineens onzichtbaar door MISANOR.Visible...
            MISANOR.MinHeight = 2;
            MISANOR.MaxHeight = 10 * TegelSize;
            MISANOR.MaxWidth = 10 * TegelSize;
            // Collapsed on creation; making the tile visible is left to other code.
            MISANOR.Visibility = Visibility.Collapsed;
            tegelLaag.Items.Add(MISANOR);
            MISANOR.IsHitTestVisible = true;
            MISANOR.CanScale = false;

            // maak tekst
            if (Tekst != "")
            {
                double controlW = MISANOR.MainCanvas.Width;
                double controlH = MISANOR.MainCanvas.Height;
                TekstCtrl = new ObraroTextControl(_defItem.TekstFeeder, controlW, controlH);
                MISANOR.MainCanvas.Children.Add(TekstCtrl);
            }

            // context voor de manipulatie-eventhandlers
            MISANOR.SetContext(this);

            //lus events
            AddHandlers();
        }

        private void InventScoreTellers(VoorwerpManager voorwerpen)
        {
            int ixS = -1;
            // Goes through every score code and creates its counter with value 0 if it does not
            // yet exist.
            while (ixS < _defItem.ScoreCodes.Length - 1)
            {
                ixS++;
                string code = _defItem.ScoreCodes[ixS];
                voorwerpen.CreateTellerIfNotExists(code, 0, false, -1);
            }
        }

        public void IncreaseScoreTellers(VoorwerpManager voorwerpen)
        {
            int ixS = -1;
            // Codes and values are paired by index, so ScoreValues must be at least as long as
            // ScoreCodes.
            while (ixS < _defItem.ScoreCodes.Length - 1)
            {
                ixS++;
                string code = _defItem.ScoreCodes[ixS];      //moet eigenlijk op codeniveau
                int waarde = _defItem.ScoreValues[ixS];

                voorwerpen.IncreaseTeller(code, waarde);
            }
        }

        public Point PlakpuntLinks
        {
            get
            {
                // Local point where the left edge of the visible tile sits: with TegelSize 120 and
                // PlakAfstand 60 it is (30,60), turned into ScatterView coordinates through the
                // item's parent.
                Point lokalePositie = new Point((0.5 * (TegelSize - PlakAfstand)), (0.5 * TegelSize));
                return this.MISANOR.TransformToVisual(this.MISANOR.Parent as ScatterView).Transform(lokalePositie);
            }
        }

        public Point PlakpuntRechts
        {
            get
            {
                // Mirror of the left point: with the same numbers it is (90,60).
                Point lokalePositie = new Point((TegelSize - (0.5 * (TegelSize - PlakAfstand))), (0.5 * TegelSize));
                return this.MISANOR.TransformToVisual(this.MISANOR.Parent as ScatterView).Transform(lokalePositie);
            }
        }

        public void MisanorManipulationCompletedHandler()
        {
            if (this.Parent != null)
            {
                Tegel klikTegel = this.Parent.GetKlikTegel(this);
                if (klikTegel != null)
                {
                    // Both branches decide which tile is passed first. With index order, lower
                    // VolgNr goes first and ties fall back to GroepVolgNr; otherwise group number
                    // decides and VolgNr breaks ties. On a full tie the other tile goes first.
                    if (this.Parent.IndexBasedKlikVolgorde)
                    {
                        if (this.VolgNr < klikTegel.VolgNr         ) { this.Parent.KlikTegels(this, klikTegel); }
                        else if (this.VolgNr > klikTegel.VolgNr    ) { this.Parent.KlikTegels(klikTegel, this); }
                        else if (this.GroepVolgNr < klikTegel.GroepVolgNr) { this.Parent.KlikTegels(this, klikTegel); }
                        else { this.Parent.KlikTegels(klikTegel, this); }
                    }
                    else
                    {
                        if (this.GroepVolgNr < klikTegel.GroepVolgNr) { this.Parent.KlikTegels(this, klikTegel); }
                        else if (this.GroepVolgNr > klikTegel.GroepVolgNr) { this.Parent.KlikTegels(klikTegel, this); }
                        else if (this.VolgNr < klikTegel.VolgNr) { this.Parent.KlikTegels(this, klikTegel); }
                        else { this.Parent.KlikTegels(klikTegel, this); }
                    }
                }
                else
                {
                    // No partner found, so only the angle is corrected.
                    Tegel.RoteerNaarToegestaneOrientatie(this.Parent, this.MISANOR);
                }
            }
        }

        public void MisanorActivated()
        {
            GeluidManager.StartGeluid(AanraakGeluidCode);
        }

        public static void RoteerNaarToegestaneOrientatie(Level level, ScatterViewItemBasis misanor)
        {
            if (!level.OrientatieInBereik(misanor.Orientation))
            {
                // draai op nieuwe orientatie in gewenst domein waarbij kortste hoek wordt genomen
                double aangenomenNieuweOrientatie = level.GetRandomOrientatie();
                double draaiHoek = Locaties.CorrectHoek180(aangenomenNieuweOrientatie - misanor.Orientation);
                double nieuweOrientatie  = misanor.Orientation + draaiHoek;

                IActionItem actie = new MisanorAnimationAction(misanor) 
                { 
                    Duur = 0.3, 
                    EndOrientation = nieuweOrientatie 
                };
                // The turn is queued on the level scheduler with no delay and lasts 0.3 seconds.
                level.Schedular.ScheduleAction(0.0, actie);
            }
        }

        // EindAnimatie wordt vanuit Level aangeroepen: Per Tegel Individueel 
        private AniItemBase _eindAnimatieItem;
        private double _eindAnimatieDuur;

        /// <summary>
        /// First stage turns the tile by 280 degrees from its current orientation, not by the
        /// shortest way; any earlier end animation is cleaned up first.
        /// </summary>
        public void StartEindAnimatie(double beginTijd, double duur)
        {
            _eindAnimatieItem = Wisser.RuimOp(_eindAnimatieItem);
            ScatterViewItemBasis misanor = MISANOR;
            double hoek = 280 + misanor.Orientation;
            _eindAnimatieDuur = duur;

            CtrlVerplaatsFeeder feeder = new CtrlVerplaatsFeeder(misanor);
            feeder.TargetOrientatie = hoek;
            feeder.RoteerOverKleinsteHoek = false;
            _eindAnimatieItem = AniStarter.CtrlNaar(feeder, beginTijd, _eindAnimatieDuur, Stap2EindAnimatie);
        }

        private void Stap2EindAnimatie()
        {
            _eindAnimatieItem = Wisser.RuimOp(_eindAnimatieItem);

            double hoek = 390;
            ScatterViewItemBasis misanor = MISANOR;
            // Second stage sends the tile outward to a point two widths away from its center, with
            // a further 390 degrees of spin over the same duration.
            Point positie = Lib.Locaties.PuntRadiaalUitVeld(misanor.Center, 2 * misanor.Width);
            _eindAnimatieItem = AniStarter.CtrlNaar(misanor, positie, misanor.Orientation + hoek, misanor.Width, misanor.Opacity, 0.0, _eindAnimatieDuur, null);
        }

        // event-handlers
        private void AddHandlers()
        {
            // Start of a drag plays the touch sound; its end triggers the click check.
            MISANOR.ContainerManipulationStarted += _misanor_Activated;
            MISANOR.ContainerManipulationCompleted += _misanor_ScatterManipulationCompleted;
        }

        private static void _misanor_ScatterManipulationCompleted(object sender, Microsoft.Surface.Presentation.Controls.ContainerManipulationCompletedEventArgs e)
        {
            ScatterViewItemBasis misanor = sender as ScatterViewItemBasis;
            if (misanor != null)
            {
                Tegel tegel = misanor.Context as Tegel;
                if (tegel != null)
                {
                    tegel.MisanorManipulationCompletedHandler();
                }
            }
        }

        private static void _misanor_Activated(object sender, Microsoft.Surface.Presentation.Controls.ContainerManipulationStartedEventArgs e)
        {
            ScatterViewItemBasis misanor = sender as ScatterViewItemBasis;
            if (misanor != null)
            {
                Tegel tegel = misanor.Context as Tegel;
                if (tegel != null)
                {
                    tegel.MisanorActivated();
                }
            }
        }
    }
}
