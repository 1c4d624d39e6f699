/*
 * Controls the spinning question wheel: a WPF grid holding a spoke layer and a wheel image, plus
 * one `Clip` per question stack. The constructor creates the clips, `Teken` builds the grid and
 * starts the slow rotation, and `TekenClips` then draws the clips and spokes into the spoke layer
 * that `Teken` created. Three `TickGenerator`s drive rotation, spoke sliding and wheel movement.
 * Each one is disposed through `Wisser.RuimOp` before it is replaced, and they share the angle and
 * length state held in the properties. `PositioneerWiel` chooses the player whose turn it is and
 * moves the wheel there, while `HandleClipTouch` turns a touched stack into a question choice on
 * the level's game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static Obraro.Lib;

namespace Obraro
{
    /// <summary>
    /// Owns the wheel visuals and animation state for one level; `Vernietig` releases them.
    /// </summary>
    public class WielManager : IWisbaar
    {
        private Level _parentLevel = null;
        private Grid _wielGrid = null;
        /// <summary>
        /// Created in `CreateWiel`; clips and spokes are drawn into it by `TekenClips`.
        /// </summary>
        private Canvas _spaakLaag = null;
        /// <summary>
        /// Filled in clip order by `TekenClips`, so spoke image n belongs to clip n.
        /// </summary>
        private List<Image> _imgSpaken = new List<Image>();
        private List<Clip> _clips = new List<Clip>();
        private ClipVolgendeVraag _volgendeVraagClip = null;

        #region properties
        public DefWiel Definition { get; private set; }
        public Point WielMidden { get; private set; }
        public int AantalStapels { get; private set; }

        // business
        public bool IsSpakenIngetrokken { get; private set; }

        // positie
        public double CurWielHoek { get; private set; }
        private TickGenerator _turnTicker = null;

        // intersectie snelle/trage omloop
        public double OmloopTijdWiel { get; private set; }
        /// <summary>
        /// Either 1 or -1, set from the sign of the period passed to `StartTurning`.
        /// </summary>
        public double DraaiRichtingWiel { get; private set; }
        /// <summary>
        /// Seconds elapsed within the current revolution; the wheel angle is derived from it on
        /// each tick.
        /// </summary>
        public double CurCycleTijd { get; private set; }

        // spaken schuiven
        public double CurSpaakLengte { get; private set; }
        public double DoelSpaakLengte { get; private set; }
        public double StartSpaakLengte { get; private set; }
        public double SpaakSchuifDuur { get; private set; }
        public double SpaakSchuifTijd { get; private set; }
        private TickGenerator _spaakTicker = null;

        // verplaatsing van wiel
        public double VerplaatsTijd { get; private set; }
        public double VerplaatsDuur { get; private set; }
        public Vector VerplaatsingVector { get; private set; }
        public double VerplaatsingRotatie { get; private set; }
        public Point VerplaatsingDoelPositie { get; private set; }
        public double VerplaatsingDoelHoek { get; private set; }
        private TickGenerator _verplaatsingTicker = null;

        public SpelerManager VraagKiezer { get; private set; }
        #endregion properties

        #region .ctor
        public WielManager(Level parent, DefWiel def)
        {
            _parentLevel = parent;
            Definition = def;
            VraagKiezer = null;
            // The centre in the grid's own coordinates, since the grid is a square with side twice
            // the radius.
            this.WielMidden = new Point(def.WielStraal, def.WielStraal);
            AantalStapels = parent.Definition.AantalStapels;
            CurWielHoek = 0;
            _volgendeVraagClip = new ClipVolgendeVraag(this, def.VolgendeVraagKnop);

            // Maak de clips (onzichtbare stokjes in wiel) aan
            int i = -1;
            // Creates clips with indices 0 to `AantalStapels - 1`.
            while (i < AantalStapels -1)
            {
                ++i;
                Clip clip = new Clip(this, def, i);
                _clips.Add(clip);
            }
        }

        public void Vernietig()
        {
            // Tickers are stopped first so no tick touches the grid while it is torn down.
            _turnTicker = Wisser.RuimOp(_turnTicker);
            _spaakTicker = Wisser.RuimOp(_spaakTicker);
            _verplaatsingTicker = Wisser.RuimOp(_verplaatsingTicker);
            
            // Ontkoppel de content
            if (_wielGrid != null)
            {
                _wielGrid.DataContext = null;
            }

            // Ruim clips op. Dit omdat zij kindren kunnen hebben die vernietigd moeten worden.
            Wisser.RuimopLijst(_clips);
            Wisser.RuimOp(_volgendeVraagClip);
            Wisser.WisControlLijst(_imgSpaken);


            // Verwijder de visual van de de control
            Lib.Controls.Remove(_wielGrid);
        }

        #endregion .ctor

        #region tick's
        private void StartTurning(double omloopTijd)
        {
            // Replaces any running rotation ticker before creating a new one.
            _turnTicker = Wisser.RuimOp(_turnTicker);
            OmloopTijdWiel = Math.Abs(omloopTijd);
            // A negative period selects the opposite direction; the stored period is always
            // positive.
            DraaiRichtingWiel = omloopTijd < 0 ? -1 : 1;

            CurWielHoek = _wielGrid.GetOrientation();
            // Resumes from the current orientation instead of jumping to 0; for example, at 90°
            // with a 10 s period the cycle time starts at 2.5 s.
            CurCycleTijd = omloopTijd * (CurWielHoek / 360);

            _turnTicker = new TickGenerator(ProcessTurnTick);
            _turnTicker.Start();
        }

        private void ProcessTurnTick(double secPart)
        {
            // rolling time bijwerken
            CurCycleTijd += secPart;
            
            // Wraps the cycle time into one period, even if a long tick spans several revolutions.
            while (CurCycleTijd > OmloopTijdWiel)
            {
                CurCycleTijd -= OmloopTijdWiel;
            }

            // de orientatie instellen
            CurWielHoek = DraaiRichtingWiel * 360 * (CurCycleTijd / OmloopTijdWiel);
            _wielGrid.SetOrientation(CurWielHoek);
        }

        private void StartSpaakAnimatie(double targetLengte, Action callBack)
        {
            _spaakTicker = Wisser.RuimOp(_spaakTicker);
            DoelSpaakLengte = targetLengte;
            StartSpaakLengte = this.CurSpaakLengte;
            // Duration is distance divided by speed; for example, sliding from 0 to 120 at 240 per
            // second takes 0.5 s.
            SpaakSchuifDuur = Math.Abs(targetLengte-this.CurSpaakLengte) / Definition.Spaken.InschuifSnelheid; // afstand en snelheid
            SpaakSchuifTijd = 0;

            // start de spakentijd, inclusief spaken.
            _spaakTicker = new TickGenerator(ProcessSpaakTick);
            // The callback is handed to the ticker, which runs it when the animation completes.
            _spaakTicker.Start(callBack);
        }

        private void ProcessSpaakTick(double secPart)
        {
            this.SpaakSchuifTijd += secPart;
            // Clamping makes the final tick land exactly on the duration, so the equality check
            // below can detect the end.
            SpaakSchuifTijd = Math.Min(SpaakSchuifTijd, SpaakSchuifDuur);
            bool isRunToEnd = SpaakSchuifTijd == SpaakSchuifDuur;
            double procent = SpaakSchuifTijd / SpaakSchuifDuur;

            // When start and target length are equal the duration is 0 and 0/0 gives NaN, so the
            // spokes are set straight to the target.
            if (double.IsNaN(procent))
            {
                procent = 1;
            }

            // bereken de spaaklengte en zet die
            double lenVerschil = DoelSpaakLengte - StartSpaakLengte;
            CurSpaakLengte = StartSpaakLengte + (procent * lenVerschil);
            SetSpaakLengtes(CurSpaakLengte);

            if (isRunToEnd)
            {
                _spaakTicker.Stop(true);
                Wisser.RuimOp(_spaakTicker);
                // Only a run that ends at length exactly 0 marks the spokes as retracted.
                IsSpakenIngetrokken = CurSpaakLengte == 0;
            }
        }


        /// <summary>
        /// Stops the rotation while the wheel travels; rotation during the move is applied by the
        /// move ticker instead.
        /// </summary>
        private void StartVerplaatsing(Point target, Point curPos)
        {
            _turnTicker.Stop();
            _verplaatsingTicker = Wisser.RuimOp(_verplaatsingTicker);

            this.VerplaatsingDoelPositie = target;
            this.VerplaatsingVector = Point.Subtract(target, curPos);
            // For example, 300 px at 600 px/s gives 0.5 s.
            this.VerplaatsDuur = VerplaatsingVector.Length / Definition.VerplaatsSnelheid;
            this.VerplaatsTijd = 0;
            // The wheel turns at its fast-cycle rate during the move; with a 2 s fast period, 0.5
            // s adds 90°.
            this.VerplaatsingRotatie = 360 * VerplaatsDuur/ Definition.OmloopTijdSnel;
            this.VerplaatsingDoelHoek = this.CurWielHoek + VerplaatsingRotatie;

            // Touches are blocked during the move and re-enabled in `HandleVerplaatsingCompleted`.
            _wielGrid.IsHitTestVisible = false;

            _verplaatsingTicker = new TickGenerator(ProcessVerplaatsTick);
            _verplaatsingTicker.SetDefaultEasing(1.40);
            _verplaatsingTicker.Start(HandleVerplaatsingCompleted);
        }


        private void ProcessVerplaatsTick(double secPart)
        {
            this.VerplaatsTijd += secPart;
            VerplaatsTijd = Math.Min(VerplaatsTijd, VerplaatsDuur);
            bool isRunToEnd = VerplaatsTijd == VerplaatsDuur;
            double part = VerplaatsTijd / VerplaatsDuur;

            // The linear progress is eased before position and angle are derived from it.
            part = _verplaatsingTicker.EaseValue(part);
            // positie instellen
            Vector curVector = Vector.Multiply(1-part, VerplaatsingVector);
            // Part 0 puts the wheel at the start point (target minus the full vector) and part 1
            // puts it on the target.
            Point curPos = Point.Subtract(this.VerplaatsingDoelPositie, curVector);
            _wielGrid.SetCenter(curPos);

            // hoek instellen
            double hoek = (VerplaatsingDoelHoek + (part * VerplaatsingRotatie)) % 360;
            _wielGrid.SetOrientation(hoek);

            // positie start knop
            TouchImage startKnop = _parentLevel.SpelKnop.Ctrl;
            // The level's start button moves with the wheel centre.
            startKnop.SetCenter(curPos);


            if (isRunToEnd)
            {
                _verplaatsingTicker.Stop(true);
                Wisser.RuimOp(_verplaatsingTicker);
                // Rebuilds the signed period from direction and magnitude, so rotation resumes in
                // the same direction and at the same speed as before the move.
                StartTurning(DraaiRichtingWiel * OmloopTijdWiel); // het moet wel blijven draaien
            }
        }

        private void HandleVerplaatsingCompleted()
        {
            if (_wielGrid != null)
            {
                _wielGrid.IsHitTestVisible = true;
            }
        }
        #endregion tick's

        #region Spaak helper functies
        /// <summary>
        /// Returns null for an out-of-range index instead of throwing.
        /// </summary>
        private Clip GetClip(int index)
        {
            Clip result = null;
            if (index >= 0 && index < _clips.Count())
            {
                result = _clips[index];
            }

            return result;
        }

        /// <summary>
        /// Returns null for an index outside the clip count.
        /// </summary>
        private Image GetSpaakImage(int index)
        {
            Image result = null;
            if (index >= 0 && index < _clips.Count())
            {
                result = _imgSpaken[index];
            }

            return result;
        }
        #endregion Spaak helper functes

        #region wiel maken
        private Grid CreateWiel()
        {

            // Every layer is a square the size of the wheel's diameter.
            double d = 2 * Definition.WielStraal;
            
            // Het wiel zelf
            Grid g = new Grid();
            g.Width = d;
            g.Height = d;
            // The wheel binds to this manager.
            g.DataContext = this;

            // Canvas met spaken drin
            _spaakLaag = new Canvas();
            _spaakLaag.Width = d;
            _spaakLaag.Height = d;
            // Added first, so it sits beneath the wheel image in the grid.
            g.Children.Add(_spaakLaag);

            // Canvas met wiel-plaatje
            Canvas innerWiel = new Canvas();
            innerWiel.Width = d;
            innerWiel.Height = d;
            // The image layer on top ignores touches, so touches reach the spokes and clips
            // beneath it.
            innerWiel.IsHitTestVisible = false;
            g.Children.Add(innerWiel);

            // Plaatje
            Image img = new Image();
            img.Width = d;
            img.Height = d;
            img.Stretch = System.Windows.Media.Stretch.Fill;
            img.Source = Lib.Images.LeesBitmapImage(Definition.WielPlaatje);
            Canvas.SetTop(img, 0);
            Canvas.SetLeft(img, 0);
            innerWiel.Children.Add(img);

            return g;
        }

        /// <summary>
        /// Creates a square spoke image, rotated to its stack angle and centred on the canvas; its
        /// real length is set later by `SetSpaakLengte`.
        /// </summary>
        private static Image DoTekenSpaak(Canvas parentCanvas, DefWielSpaken def, int index, int totaalAantal)
        {
            Image result = new Image();
            result.Width = def.Breedte;
            result.Height = def.Breedte;
            result.IsHitTestVisible = false;
            result.Stretch = System.Windows.Media.Stretch.Fill;
            var spaakBitmap = Lib.Images.LeesBitmapImage(def.Plaatje);
            result.Source = spaakBitmap;

            //  Draai de control in de goede positie
            double hoek = Clip.GetHoekFromIndex(index, totaalAantal);
            result.SetOrientation(hoek);

            // Zet de control op de goede positie
            Point rotationCenter = new Point(0.5 * parentCanvas.Width, 0.5 * parentCanvas.Height);
            result.SetCenter(rotationCenter);

            // Voeg de control toe als kind
            parentCanvas.Children.Add(result);

            return result;
        }
        #endregion wiel maken        
        
        #region spaak animatie
        /// <summary>
        /// Applies one length to every clip's spoke.
        /// </summary>
        private void SetSpaakLengtes(double lengte)
        {
            foreach (Clip clip in _clips)
            {
                SetSpaakLengte(clip.Index, lengte);
            }
        }

        /// <summary>
        /// Requires that `TekenClips` has run, because otherwise the spoke image lookup returns
        /// null. The image sits halfway along the length at the mirrored angle, and the clip sits
        /// at the tip.
        /// </summary>
        private void SetSpaakLengte(int index, double lengte)
        {
            CurSpaakLengte = lengte;
            double hoek = Clip.GetHoekFromIndex(index, AantalStapels);

            // haal de spaak op en stel hoogte en positie in
            Image img = GetSpaakImage(index);
            Clip clip = GetClip(index);

            img.Height = lengte;
            Clip.SetCenter(img, WielMidden, .5 * lengte, -1 * hoek);
            clip.SetCenter(WielMidden, lengte, hoek);
            img.SetOrientation(-1 * hoek);
        }

        #endregion spaak animatie

        #region business
        /// <summary>
        /// Moves the wheel only when the target is more than 1 unit away, which avoids restarting a
        /// move for rounding differences.
        /// </summary>
        public void PositioneerWiel(IEnumerable<SpelerManager> actieveSpelers, SpelerManager winnaarLaatsteBeurt)
        {
            SpelerManager spelerNieuweBeurt = GetSpelerNieuweBeurt(actieveSpelers, winnaarLaatsteBeurt);

            if (this.VraagKiezer != spelerNieuweBeurt)
            {
                this.VraagKiezer = spelerNieuweBeurt;
            }

            

            // With no chosen player the wheel returns to its configured centre.
            Point targetCenter = (spelerNieuweBeurt == null) ? Definition.Center : spelerNieuweBeurt.Definition.Instance.WielPos.Center;
            Point curCenter = _wielGrid.GetCenter();

            if (Locaties.Afstand(targetCenter, curCenter) > 1)
            {
                StartVerplaatsing(targetCenter, curCenter);
            }
        }

        private SpelerManager GetSpelerNieuweBeurt(IEnumerable<SpelerManager> actieveSpelers, SpelerManager winnaarLaatsteBeurt)
        {
            SpelerManager result = null;

            // With no active players the result is null, which sends the wheel to its centre.
            if (actieveSpelers.Count() > 0)
            {
                if (this.Definition.PositieType == enumWielPositie.VolgendeSpeler)
                {
                    // Picks the active player with the lowest index above the current chooser;
                    // with no chooser yet, that is the lowest index overall.
                    int curIndex = VraagKiezer == null ? -1 : VraagKiezer.Index;
                    SpelerManager volgendeSpeler = actieveSpelers
                        .Where(x => x.Index > curIndex)
                        .OrderBy(y => y.Index)
                        .FirstOrDefault()
                        ;

                    // Wraps around. For example, with active indices 0, 2 and 3 and a current
                    // chooser of 3, nothing is higher, so the first active player in the sequence
                    // is taken.
                    if (volgendeSpeler == null)
                    {
                        volgendeSpeler = actieveSpelers.FirstOrDefault();
                    }

                    result = volgendeSpeler;
                }

                // This chain is separate from the `VolgendeSpeler` branch, but for that type
                // neither condition matches, so the earlier result stands.
                if (this.Definition.PositieType == enumWielPositie.Willekeurig)
                {
                    SpelerManager randomSpeler = actieveSpelers.ToList().RandomItem();
                    result = randomSpeler;
                }
                else if (this.Definition.PositieType == enumWielPositie.SpelerWinnendeAntwoord)
                {
                    // check of de 'winnaar' gevonden kan worden
                    if (winnaarLaatsteBeurt != null)
                    {
                        // check of de 'winnaar' nog steeds actief is
                        if (actieveSpelers.Contains(winnaarLaatsteBeurt))
                        {
                            result = winnaarLaatsteBeurt;
                        }
                    }
                }
            }

            return result; 
        }
        #endregion business

        #region canvas members
        /// <summary>
        /// Must run before `TekenClips` and before any spoke or move animation, because those use
        /// the grid it creates.
        /// </summary>
        public void Teken(Canvas wielLaag)
        {
            // Wiel maken        
            _wielGrid = CreateWiel();
            _wielGrid.SetCenter(this.Definition.Center);
            wielLaag.Children.Add(_wielGrid);

            // Wiel starten
            StartTurning(Definition.OmloopTijd);
        }

        public void TekenClips()
        {
            // opdruk voor nieuwe vraag
            _volgendeVraagClip.Teken(_parentLevel.StartersLaag);

            foreach (Clip clip in _clips)
            {
                // Opdruk, Anti-opdruk, Bron
                clip.Teken(_spaakLaag);

                // Maak de spaak
                Image img = DoTekenSpaak(_spaakLaag, Definition.Spaken, clip.Index, _clips.Count());

                // zet de spaak in de lijst
                _imgSpaken.Add(img);

                // draai de clip op zijn plek 
                
                double hoek = ((-(clip.Index + 1)) * 360 / AantalStapels);
                clip.Ctrl.SetOrientation(-1 * hoek);
            }
        }

        public void HandleClipTouch(int aangeraakteStapel)
        {
            // -1 is accepted as well as 0 to `AantalStapels - 1`; `GetVraagStapel` treats -1 as a
            // request for the next question.
            if (aangeraakteStapel >= -1 && aangeraakteStapel < AantalStapels)
            {
                if (_parentLevel != null)
                {
                    int vraagStapel = GetVraagStapel(aangeraakteStapel);
                    _parentLevel.Spel.VraagGekozen(vraagStapel);
                }
            }

        }

        public void VulClip(System.Windows.Media.Imaging.BitmapSource bmp, System.Windows.Media.Imaging.BitmapSource bmpBack, double opacity, int clipIndex)
        {            
            // An invalid clip index is silently ignored.
            Clip clip = GetClip(clipIndex);
            if (clip != null)
            {
                clip.Vul(bmpBack, bmp, opacity);
            }
        }

        public void VulVolgendeVraagKnop(bool isActief)
        {
            if (_volgendeVraagClip != null)
            {
                _volgendeVraagClip.SetActive(isActief);
            }
        }

        public void StartSnelleOmloop()
        {
            StartTurning(Definition.OmloopTijdSnel);
            // The wheel is dimmed to 0.8 opacity while it spins fast.
            _wielGrid.Opacity = .8;                
        }

        public void StartLangzameOmloop()
        {
            StartTurning(Definition.OmloopTijd);
            _wielGrid.Opacity = 1;
        }

        public void StartUitschuivenSpaken(Action spakenUitgeschoven)
        {
            StartSpaakAnimatie(Definition.Spaken.Straal, spakenUitgeschoven);
        }

        public void StartIntrekkenSpaken(Action spakenIngetrokken)
        {
            StartSpaakAnimatie(0, spakenIngetrokken);
        }

        /// <summary>
        /// Acts only while a spoke animation is running: it stops that run and slides the spokes
        /// back to full length. Otherwise nothing happens and the callback is never called.
        /// </summary>
        public void StartHerstelSpaken(Action spakenHersteld)
        {
            if (this._spaakTicker != null && this._spaakTicker.IsAnimating)
            {
                this._spaakTicker.Stop();
                StartSpaakAnimatie(Definition.Spaken.Straal, spakenHersteld);
            }
        }


        private void DoeIntrekkenSpaken(double part)
        {
            // For example, part 0.25 with radius 200 gives 150.
            double newLength = (1 - part) * Definition.Spaken.Straal;
            for (int i = 0; i < AantalStapels; i++)
            {
                SetSpaakLengte(i, newLength);
            }
        }

        private void DoeUitschuivenSpaken(double part)
        {
            // For example, part 0.25 with radius 200 gives 50.
            double newLength = part * Definition.Spaken.Straal;
            for (int i = 0; i < AantalStapels; i++)
            {
                SetSpaakLengte(i, newLength);
            }
        }

        /// <summary>
        /// The level's choice mode decides whether the touched stack matters. `Volgende` and
        /// `Willekeurig` ignore it, while `OpStapel` uses it unless it is -1.
        /// </summary>
        private int GetVraagStapel(int aangeraakteStapel)
        {
            // Bepaal welke vraag in de clip gezet wordt
            int result = aangeraakteStapel;
            if (_parentLevel.Definition.VolgendeVraagKeuze == enumVolgendeVraagKeuze.Volgende)
            {
                result = this._parentLevel.Spel.GetVolgendeVraag();
            }
            else if (_parentLevel.Definition.VolgendeVraagKeuze == enumVolgendeVraagKeuze.Willekeurig)
            {
                result = this._parentLevel.Spel.GetWillekeurigeVraag();
            }
            else // enumVolgendeVraagKeuze.OpStapel
            {
                if (aangeraakteStapel > -1)
                {
                    result = aangeraakteStapel;
                }
                else // aangeraakte stapel == -1 => volgende vraag
                {
                    result = this._parentLevel.Spel.GetVolgendeVraag();
                }
            }

            return result;

        }
        #endregion canvas members

    }
}
