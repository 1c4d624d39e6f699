/*
 * Drives a level's round game button: an image that spins continuously, surrounded by two text
 * rings that turn in opposite directions. Touching the button while it is armed starts the game's
 * closing animation, with the level transition as its callback. Lifting the touch first starts the
 * restore animation instead. The button stays inert until Reset arms it, and Vernietig stops the
 * spin ticker and removes all three controls.
 */
using System;
using System.Collections.Generic;

using Canvas = System.Windows.Controls.Canvas;
using System.Windows;

namespace Obraro
{
    public class SpelKnopManager : IWisbaar
    {
        private Level _parentLevel;

        public DefWiel Definition { get; private set; }
        public TouchImage Ctrl { get; private set; }

        private RotateControl _tekstRotorBinnen;
        private RotateControl _tekstRotorBuiten;

        private TickGenerator _turnTicker;
        public Double OmloopTijd;
        public Double CurCycleTijd;
        public Double CurHoek;
        public Double DraaiRichting;

        /// <summary>
        /// _isActive starts false and only Reset sets it, so touches are ignored until then.
        /// _isIngedrukt makes a press count once until the matching release.
        /// </summary>
        private Boolean _isActive = false;
        private Boolean _isIngedrukt = false;

        public SpelKnopManager(Level parent, DefWiel def)
        {
            _parentLevel = parent;
            Definition =def;
        }

        public void Vernietig()
        {
            // The ticker is cleared first because ProcessTurnTick writes to Ctrl, which is removed
            // below.
            this._turnTicker = Wisser.RuimOp<TickGenerator>(_turnTicker);
           
            this._tekstRotorBinnen = Lib.Controls.Remove<RotateControl>(this._tekstRotorBinnen);
            this._tekstRotorBuiten = Lib.Controls.Remove<RotateControl>(this._tekstRotorBuiten);

            this.Ctrl = Lib.Controls.Remove<TouchImage>(this.Ctrl);
            this._parentLevel = null;
        }

        public void Teken(Canvas spelKnopLaag, Canvas tekstRotorLaag)
        {
            CreateControls(spelKnopLaag, tekstRotorLaag);
        }

        public void Reset()
        {
            this._isActive = true;
            this._isIngedrukt = false;
        }

        private void DoPreviewContactUp()
        {
            // Only a release that follows a counted press starts the restore animation. The
            // pressed flag is cleared only when the game is reachable.
            if (this._isActive && this._isIngedrukt)
            {
                if ((_parentLevel != null) && (_parentLevel.Spel != null))
                {
                    this._parentLevel.Spel.StartHerstelAnimatie(null);
                    this._isIngedrukt = false;
                }
            }
        }

        private void DoPreviewContactDown()
        {
            if (!this._isIngedrukt && this._isActive)
            {
                this._isIngedrukt = true;
                this._parentLevel.Spel.StartSluitAnimatie(this._parentLevel.DoLevelOvergang);
            }
        }

        private  void CreateControls(Canvas spelKnopLaag, Canvas tekstRotorLaag)
        {
            var schaalFactor = Definition.SchaalFactor;

            this.Ctrl = new TouchImage(this);

            var knopBreedte = Definition.Knop.KnopBreedte;
            var knopCenter =Definition.Center;

            var plaatjeInfo = this.Definition.Knop.Plaatje;
            var plaat = Lib.Images.LeesBitmapImage(plaatjeInfo);

            // The image is scaled to the defined button width and centred before it is added. The
            // spin then starts from whatever orientation the image has at that moment.
            Lib.Images.VulEnSchaalImage(this.Ctrl, plaat, knopBreedte);
            Lib.Controls.SetCenter(this.Ctrl, knopCenter);

            this.Ctrl.Activated += this._img_Activated;
            this.Ctrl.Deactivated += this._img_Deactivated;

            spelKnopLaag.Children.Add(this.Ctrl);

            this.StartTurning(Definition.Knop.OmloopTijd);

            //---------------------- tekst wisselaar binnen

            var tekstBinnen = Definition.Knop.RotatorTekstBinnen;
            this._tekstRotorBinnen = new RotateControl(tekstBinnen, 108 * schaalFactor, 15000, 18 * schaalFactor, 32, knopCenter , true);
            _tekstRotorBinnen.FontName = "Calibri";
            _tekstRotorBinnen.RotationLeft = false;
            _tekstRotorBinnen.Opacity = 0.9;
            _tekstRotorBinnen.TextColor = System.Windows.Media.Brushes.White;
            // Both rings ignore hit testing, so touches are not caught by the rings.
            _tekstRotorBinnen.IsHitTestVisible = false;
            tekstRotorLaag.Children.Add(this._tekstRotorBinnen);
            
            //----------------------tekst wisselaar buiten
            var hasOtherString = Definition.Knop.HasRotatorTekstBuiten;
            // The outer ring shows the button's own text when one is defined, otherwise the level
            // title.
            var tekstBuiten = (hasOtherString) ? Definition.Knop.RotatorTekstBuiten : this._parentLevel.Definition.Titel;

            this._tekstRotorBuiten = new RotateControl(tekstBuiten, 216 * schaalFactor, 18000, 18 * schaalFactor, 55, knopCenter, true);
            _tekstRotorBuiten.FontName = "Calibri";
            _tekstRotorBuiten.RotationLeft = true;
            _tekstRotorBuiten.Opacity = 0.9;
            _tekstRotorBuiten.TextColor = System.Windows.Media.Brushes.White;
            _tekstRotorBuiten.IsHitTestVisible = false;
            tekstRotorLaag.Children.Add(this._tekstRotorBuiten);
        }

        private void StartTurning(Double omloopTijd)
        {
            this._turnTicker = Wisser.RuimOp<TickGenerator>(this._turnTicker);

            OmloopTijd = Math.Abs(Definition.Knop.OmloopTijd);
            DraaiRichting = omloopTijd < 0 ? -1 : 1;
            CurHoek = Lib.Controls.GetOrientation(Ctrl);
            // The cycle time is set to match the current angle so that spinning continues without
            // a jump: 90 degrees with an orbit time of 12 gives 3.
            CurCycleTijd = omloopTijd * (CurHoek / 360);

            // A zero orbit time starts no ticker, which also keeps ProcessTurnTick from dividing
            // by zero.
            if (OmloopTijd != 0.0)
            {
                this._turnTicker = new TickGenerator(ProcessTurnTick);
                this._turnTicker.Start();
            }
            
        }

        private void ProcessTurnTick(Double deltaTijd)
        {
            CurCycleTijd += deltaTijd;
            // Wraps the elapsed time into one orbit. With an orbit of 10, a time of 9.5 plus a
            // tick of 1 becomes 0.5, giving 18 degrees, or -18 when the direction is -1.
            while (CurCycleTijd > OmloopTijd)
            {
                CurCycleTijd -= OmloopTijd;
            }

            CurHoek =  DraaiRichting * (360 * (CurCycleTijd / OmloopTijd));
            Lib.Controls.SetOrientation(Ctrl, CurHoek);
        }

        private  void _img_Activated(Object sender, EventArgs e)
        {
            DoPreviewContactDown();
        }

        private void _img_Deactivated(Object sender, EventArgs e)
        {
            DoPreviewContactUp();
        }
    }
}
