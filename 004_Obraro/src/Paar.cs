/*
 * Turns two tiles that have been clicked together into one combined pair item and animates the
 * handover from the tiles to that item. Create builds the item hidden and not hit-testable,
 * replaces each tile with a shadow canvas via Tegel.StatusToKlikFase, and precomputes the
 * geometry, registrations and timings in InitKlikAnimatie. StartKlik then queues timed actions on
 * a NextStepStarter. Shadows slide together, bells, pop-up images and sounds fire once the move
 * ends, the shadows fade and are removed, and ActieCompleted reveals the pair item and asks the
 * level whether it has ended. Vernietig must run before the pair is dropped, because it stops
 * every pending animation before removing the controls.
 */
using static Obraro.Lib;
using Microsoft.Surface.Presentation.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Obraro
{
    public class Paar : IWisbaar
    {
        public Level ParentLevel { get; private set; }
        public ScatterViewItemBasis MISANOR { get; private set; }
        public Canvas SchaduwImageLinks { get; private set; }
        public Canvas SchaduwImageRechts { get; private set; }
        /// <summary>
        /// Set by the first FadeTick so the pair item is made visible only once, however many ticks
        /// follow.
        /// </summary>
        public bool _isFadeStarted = false;
        private AniItemBase _aniVerplaatserLinks;
        private AniItemBase _aniVerplaatserRechts;
        private AniItemBase _aniFader;
        private AniItemBase _aniWachtVernietigSchaduw;
        private AniItemBase _aniWachtBellen;
        private AniItemBase _aniPopUpImages;
        private AniItemBase _aniWachtGeluid;
        private NextStepStarter _starter;
        private AniItemBase _eindAnimatieItem;
        private double _eindAnimatieDuur;

        public int PaarID { get; private set; }
        /// <summary>
        /// Shared by all pairs. It starts at -1, so the first pair gets PaarID 0 and each later
        /// pair gets the next number, which keeps every pair's bell and pop-up keys distinct.
        /// </summary>
        private static int _keyTeller = -1;
        private double _verplaatsDuur;
        private double _fadeDuur;
        private double _belAnimatieDuur;
        /// <summary>
        /// Where the shadows end their slide and how they are turned, computed once in
        /// InitKlikAnimatie and read by the move actions.
        /// </summary>
        private Point _eindPosSchaduwRechts;
        private Point _eindPosSchaduwLinks;
        private double _eindOrientatieSchaduwLinks;
        private double _eindOrientatieSchaduwRechts;
        private string[] _geluidCodes;

        /// <summary>
        /// Only stores the parts and assigns the next PaarID; Create is the path that also wires
        /// events and sets up the animation.
        /// </summary>
        public Paar(Level parentLevel, ScatterViewItemBasis misanor, Canvas schaduwImageLinks, Canvas schaduwImageRechts)
        {
            _keyTeller++;
            PaarID = _keyTeller;

            ParentLevel = parentLevel;
            MISANOR = misanor;
            SchaduwImageLinks = schaduwImageLinks;
            SchaduwImageRechts = schaduwImageRechts;
        }

        /// <summary>
        /// Stops every animation before the controls are removed, so no pending callback touches a
        /// removed MISANOR or shadow.
        /// </summary>
        public void Vernietig()
        {
            Wisser.RuimOp(_eindAnimatieItem);
            Wisser.RuimOp(_aniVerplaatserLinks);
            Wisser.RuimOp(_aniVerplaatserRechts);
            Wisser.RuimOp(_aniFader);
            Wisser.RuimOp(_aniWachtVernietigSchaduw);
            Wisser.RuimOp(_aniWachtBellen);
            Wisser.RuimOp(_aniPopUpImages);
            Wisser.RuimOp(_aniWachtGeluid);
            Wisser.RuimOp(_starter);
            // Each control reference is replaced by what Controls.Remove returns, and the level
            // link is cleared, so later reads see whatever the removal hands back rather than a
            // detached control.
            MISANOR = Controls.Remove(MISANOR);
            ParentLevel = null;
            SchaduwImageLinks = Controls.Remove<Canvas>(SchaduwImageLinks);
            SchaduwImageRechts = Controls.Remove<Canvas>(SchaduwImageRechts);
        }

        public bool ZichtBaar
        {
            get
            {
                // Returns false once Vernietig has replaced MISANOR with a null result, instead of
                // dereferencing it.
                return MISANOR == null ? false : MISANOR.Visibility == Visibility.Visible;
            }

            set
            {
                Controls.SetVisible(MISANOR, value);
            }
        }

        // fabriek
        public static Paar Create(Level parent, Tegel tegelLinks, Tegel tegelRechts)
        {
            // Order matters: the pair item is built from the tiles' images before StatusToKlikFase
            // hides the tiles, and InitKlikAnimatie needs the tiles' current centers and
            // orientations.
            double tegelSize = parent.TegelSize;

            ScatterViewItemBasis misanor = CreateMISANOR(parent.TegelLaag, tegelLinks, tegelRechts, tegelSize);
            // The handler is static and looks the level up through Level.Current, so it needs no
            // reference back to this pair.
            misanor.ContainerManipulationCompleted += paar_ContainerManipulationCompleted;

            Canvas schaduwImageLinks = tegelLinks.StatusToKlikFase(parent.TegelVerplaatsLaag);
            Canvas schaduwImageRechts = tegelRechts.StatusToKlikFase(parent.TegelVerplaatsLaag);

            Paar paar = new Paar(parent, misanor, schaduwImageLinks, schaduwImageRechts);
            paar.InitKlikAnimatie(tegelLinks, tegelRechts);

            return paar;
        }

        private static void paar_ContainerManipulationCompleted(object sender, ContainerManipulationCompletedEventArgs e)
        {
            ScatterViewItemBasis misanor = sender as ScatterViewItemBasis;
            if (misanor == null)
            {
                return;
            }

            // After a user drags or turns the pair, snap it back into the level's allowed
            // orientation range.
            Tegel.RoteerNaarToegestaneOrientatie(Level.Current, misanor);
        }

        private void InitKlikAnimatie(Tegel tegelLinks, Tegel tegelRechts)
        {
            // plaats item in midden
            Point centerRechts = tegelRechts.Center;
            Point centerLinks = tegelLinks.Center;
            // Midpoint between the two tile centers. Example: centers (100,100) and (300,100) give
            // vector (200,0) and center (200,100).
            Vector vector = Point.Subtract(centerRechts, centerLinks);

            Point center = Point.Add(centerLinks, Vector.Multiply(0.5, vector));
            vector.Normalize();  // vector wordt de lengterichting

            // Angle in degrees from the x axis to the line between the tiles; for the example
            // above it is 0.
            double orientatie = Vector.AngleBetween(new Vector(1, 0), vector);  // orientatie van misanor
            // If the natural angle is not allowed, pick a random allowed orientation and rebuild
            // the unit direction vector from it (degrees to radians), so the shadow end points
            // still lie along the pair's long axis.
            if (!ParentLevel.OrientatieInBereik(orientatie))
            {
                orientatie = ParentLevel.Definition.GetRandomOrientatie();
                double rad = orientatie * Math.PI / 180.0f;
                vector = new Vector(Math.Cos(rad), Math.Sin(rad));
            }

            // plaats misanor druk tegen elkaar
            MISANOR.Center = center;
            MISANOR.Orientation = orientatie;

            // eindPosities van schaduw
            _eindPosSchaduwRechts = Point.Add(center, Vector.Multiply(0.5 * tegelRechts.PlakAfstand, vector));
            // Each shadow stops half its PlakAfstand from the center along the axis. Example:
            // center (200,100), direction (1,0), PlakAfstand 60 gives right (230,100) and left
            // (170,100).
            _eindPosSchaduwLinks = Point.Add(center, Vector.Multiply(-0.5 * tegelLinks.PlakAfstand, vector));
            _eindOrientatieSchaduwLinks = Lib.Locaties.CorrigeerEindOrientatie(tegelLinks.Orientation, orientatie);
            _eindOrientatieSchaduwRechts = Lib.Locaties.CorrigeerEindOrientatie(tegelRechts.Orientation, orientatie);

            // popupimages toevoegen
            string[] popKeys = DefPopUpImage.ItemKeys(PaarID);
            // Pop-ups come from the left tile's group IDs and are keyed by PaarID; StartPopUpImage
            // runs when the manager hands an item back.
            ParentLevel.PopUpManager.Register(tegelLinks.PopUpImageIDsGroep, popKeys, StartPopUpImage);

            // SpelBellen toevoegen
            string[] bellKeys = DefSpelBellen.ItemKeys(PaarID);
            ParentLevel.SpelBellen.Register(ParentLevel.Definition.MatchSpelBelCodes, bellKeys, StartSpelBellen);
            // Its return value is not used here.
            ParentLevel.SpelBellen.PeekAnimatieTijd(1, bellKeys);

            // timing
            _verplaatsDuur = 0.4;
            // With no match picture on either tile there is no fade: the fade duration stays 0, so
            // shadow removal happens right after the move. Otherwise it lasts at least 0.4
            // seconds.
            _fadeDuur = 0.0;
            if (tegelLinks.HasMatchPlaatje || tegelRechts.HasMatchPlaatje)
            {
                _fadeDuur = Math.Max(0.4, _belAnimatieDuur);
            }

            // score bijtellen
            int groepnr = ParentLevel.Groepen.IndexOf(tegelLinks.Groep);
            // The group counter is raised only when both tiles belong to the same group; groepnr
            // is used only in that case.
            if (tegelLinks.Groep == tegelRechts.Groep)
            {
                ParentLevel.SpelTellers.IncreaseTeller(2, "Groep", groepnr, 1);
            }

            // succes geluiden voor totaal MatchKlik
            _geluidCodes = new string[3] { tegelLinks.SuccesGeluidCode, tegelRechts.SuccesGeluidCode, tegelLinks.GroepSuccesGeluidCode };
        }

        public void StartKlik()
        {
            // Only the first call builds and starts the sequence; later calls do nothing, so a
            // pair cannot be clicked twice.
            if (_starter == null)
            {
                double maxWachttijd = 3;
                // ActieCompleted runs when the starter finishes, with maxWachttijd 3 as its wait
                // limit.
                _starter = new NextStepStarter(ActieCompleted, maxWachttijd);
                _starter.DoAction(ActieSchaduwVerplaatsingLinks);
                _starter.DoAction(ActieSchaduwVerplaatsingRechts);
                _starter.DoAction(ActieMatchBellen);
                _starter.DoAction(ActiePopUpImages);
                _starter.DoAction(ActieSchaduwFading);
                _starter.DoAction(ActieVernietigSchaduw);
                _starter.DoAction(ActieGeluid);
                _starter.StartWaiting();
            }
        }

        private void ActieSchaduwVerplaatsingLinks(System.Action callBack)
        {
            // Slides the left shadow to its precomputed end point and orientation over
            // _verplaatsDuur, and reports back through callBack.
            _aniVerplaatserLinks = AniStarter.CtrlNaar(SchaduwImageLinks, _eindPosSchaduwLinks, _eindOrientatieSchaduwLinks, ParentLevel.TegelSize, SchaduwImageLinks.Opacity, 0.0, _verplaatsDuur, callBack);
        }

        private void ActieSchaduwVerplaatsingRechts(System.Action callBack)
        {
            _aniVerplaatserRechts = AniStarter.CtrlNaar(SchaduwImageRechts, _eindPosSchaduwRechts, _eindOrientatieSchaduwRechts, ParentLevel.TegelSize, SchaduwImageRechts.Opacity, 0.0, _verplaatsDuur, callBack);
        }

        private void ActieSchaduwFading(System.Action callBack)
        {
            // FadeTick drives shadow opacity; the animation is timed from the move duration and
            // the fade duration.
            _aniFader = AniStarter.StartFunctieAnimatie(FadeTick, _verplaatsDuur, _fadeDuur, callBack);
        }

        private void ActieVernietigSchaduw(System.Action callBack)
        {
            // Waits for move plus fade, then removes the shadows and enables the pair item.
            _aniWachtVernietigSchaduw = AniStarter.StartWachtTijd(_verplaatsDuur + _fadeDuur, VerwijderSchaduw, callBack);
        }
        private void ActieMatchBellen(System.Action callBack)
        {
            // The bell, pop-up and sound actions all wait only for the move, so they start
            // together when the shadows meet.
            _aniWachtBellen = AniStarter.StartWachtTijd(_verplaatsDuur, TriggerMatchBellen, callBack);
        }
        private void ActiePopUpImages(System.Action callBack)
        {
            _aniPopUpImages = AniStarter.StartWachtTijd(_verplaatsDuur, TriggerPopUpImages, callBack);
        }
        private void ActieGeluid(System.Action callBack)
        {
            _aniWachtGeluid = AniStarter.StartWachtTijd(_verplaatsDuur, StartGeluid, callBack);
        }

        private void TriggerMatchBellen()
        {
            // Rebuilds the same keys that were registered in InitKlikAnimatie from PaarID, so the
            // trigger reaches only this pair's bells.
            string[] bellKeys = DefSpelBellen.ItemKeys(PaarID);
            ParentLevel.SpelBellen.ProcessTrigger(1, bellKeys, null);
        }

        private void TriggerPopUpImages()
        {
            string[] popKeys = DefPopUpImage.ItemKeys(PaarID);
            ParentLevel.PopUpManager.ProcessTrigger(1, popKeys);
        }

        private void StartGeluid(System.Action callback)
        {
            GeluidManager.StartGeluid( _geluidCodes, callback);
        }

        private void StartSpelBellen(SpelBelItem item)
        {
            if (item != null)
            {
                LevelBase.KeepSpelBelItem(ParentLevel, item);
                // Effects are scaled relative to a 120 unit tile: a TegelSize of 60 gives scale
                // 0.5.
                double scale = ParentLevel.TegelSize / 120f;
                item.Start(MISANOR, scale, null);
            }
        }

        private void StartPopUpImage(PopUpImageItem item)
        {
            if (item != null)
            {
                // The item is handed to the level before it starts on the pair item.
                LevelBase.KeepPopUpImageItem(ParentLevel, item);
                double scale = ParentLevel.TegelSize / 120f;
                item.Start(MISANOR, scale, null);
            }
        }

        private void VerwijderSchaduw()
        {
            // Shows the pair item before the shadows go, so the spot is never empty. The movers
            // are stopped and cleaned up in case they are still running.
            ZichtBaar = true;
            _aniVerplaatserLinks.Stop(true);
            _aniVerplaatserRechts.Stop(true);
            Wisser.RuimOp(_aniVerplaatserLinks);
            Wisser.RuimOp(_aniVerplaatserRechts);
            WisSchaduw();
            MISANOR.IsHitTestVisible = true;
        }

        /// <summary>
        /// delta is the fade progress. Both shadows get opacity 1 - delta, so a delta of 0.25 gives
        /// 0.75.
        /// </summary>
        private void FadeTick(double delta)
        {
            if (!_isFadeStarted)
            {
                _isFadeStarted = true;
                ZichtBaar = true;
            }
            Controls.SetOpacity(SchaduwImageLinks, 1.0 - delta);
            Controls.SetOpacity(SchaduwImageRechts, 1.0 - delta);
        }

        private void ActieCompleted()
        {
            // Final step of the sequence: it repeats the show, hit-test and shadow removal so the
            // end state holds whichever actions ran. Then it lets the level check for completion.
            ZichtBaar = true;
            MISANOR.IsHitTestVisible = true;
            WisSchaduw();
            ParentLevel.TestEindeLevel();
        }

        private void WisSchaduw()
        {
            SchaduwImageLinks = Controls.Remove(SchaduwImageLinks);
            SchaduwImageRechts = Controls.Remove(SchaduwImageRechts);
        }

        private static ScatterViewItemBasis CreateMISANOR(ScatterView tegelLaag, Tegel tegelLinks, Tegel tegelRechts, double tegelSize)
        {
            // The pair item is two tiles wide and one tile high, cannot be scaled and is set rigid
            // through ScatterViewItemHelper.
            ScatterViewItemBasis misanor = new ScatterViewItemBasis(2 * tegelSize, tegelSize, null);
            misanor.CanScale = false;
            ScatterViewItemHelper.SetRigid(misanor);
            misanor.Width = 2 * tegelSize;
            misanor.Height = tegelSize;
            misanor.Background = new SolidColorBrush(Colors.Transparent);

            Canvas canvas = Controls.Create<Canvas>(misanor.MainCanvas);
            TekenTegelImage(canvas, tegelLinks, tegelSize, false);
            TekenTegelImage(canvas, tegelRechts, tegelSize, true);

            // The left tile's match text is placed as-is and the right tile's text is mirrored,
            // see Tegel.GetMatchTextControl.
            ObraroTextControl matchtekstLinks = tegelLinks.GetMatchTextControl(true);
            ObraroTextControl matchtekstRechts = tegelRechts.GetMatchTextControl(false);
            if (matchtekstLinks != null)
            {
                misanor.MainCanvas.Children.Add(matchtekstLinks);
            }
            if (matchtekstRechts != null)
            {
                misanor.MainCanvas.Children.Add(matchtekstRechts);
            }

            // verberg misanor
            misanor.IsHitTestVisible = false;
            misanor.Visibility = Visibility.Hidden;
            tegelLaag.Items.Add(misanor);

            // maak plaatje
            RenderTargetBitmap mapje = Images.CreatePlaatje(misanor.MainCanvas, 2 * tegelSize, tegelSize);
            misanor.TouchPlaatjeControl.Source = mapje;

            return misanor;
        }

        private static void TekenTegelImage(Canvas target, Tegel tegel, double tegelSize, bool isRechts)
        {
            // Places one tile image in the two-tile-wide canvas, offset from the center by half
            // the tile's PlakAfstand. Example: tegelSize 120, PlakAfstand 60 puts the right
            // image's center at x 150 and the left one's at x 90, both at y 60.
            Image img = new Image { Width = tegelSize, Height = tegelSize, Source = tegel.PaarPlaatje };

            double sign = isRechts ? 1.0 : -1.0;
            double dx = sign * tegel.PlakAfstand;
            Point centerTegel = new Point(tegelSize + 0.5 * dx, 0.5 * tegelSize);
            Controls.SetCenter(img, centerTegel);
            target.Children.Add(img);
        }

        public void StartEindAnimatie(double beginTijd, double duur)
        {
            // Any earlier end animation is cleaned up first so two never run at once.
            _eindAnimatieItem = Wisser.RuimOp(_eindAnimatieItem);
            ScatterViewItemBasis misanor = MISANOR;
            // First stage turns the item by 280 degrees from its current orientation, not by the
            // shortest way; Stap2EindAnimatie follows when it ends.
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
            // Second stage moves the item outward to a point two item widths away from its center,
            // spinning a further 390 degrees with the same duration.
            Point positie = Lib.Locaties.PuntRadiaalUitVeld(misanor.Center, 2 * misanor.Width);
            _eindAnimatieItem = AniStarter.CtrlNaar(misanor, positie, misanor.Orientation + hoek, misanor.Width, misanor.Opacity, 0.0, _eindAnimatieDuur, null);
        }
    }
}
