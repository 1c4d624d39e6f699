/*
 * Loads a set of lamp bitmaps and draws one Lamp per definition on a canvas, then runs a timed
 * on/off animation across all of them. StartAnimatie gives each lamp the first bitmap as its off
 * image, the colour-indexed bitmap as its on image and a phase value. A TickGenerator then feeds
 * elapsed time to Tick, which passes the running total to every lamp until the set duration is
 * exceeded and StopAnimatie ends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Controls;

namespace Obraro
{
    public class LampManager: IWisbaar 
    {
        /// <summary>
        /// Index 0 is the off image. A LampKleur value cast to int picks the on image, so the list
        /// must hold at least that many entries.
        /// </summary>
        private List<System.Windows.Media.Imaging.BitmapImage> _bmpLampen = new List<System.Windows.Media.Imaging.BitmapImage>();
        private List<Lamp> Lampen = new List<Lamp>();

        private TickGenerator _ticker;

        private double _verstreken;
        private double _duur;


        public LampManager(Canvas targetCanvas, List<DefLamp> defLampen, string[] kleurPlaatjes)
        {
            foreach (var pad in kleurPlaatjes)
            {
                var img = Lib.Images.LeesBitmapImage(pad);
                this._bmpLampen.Add(img);
            }

            foreach (var def in defLampen)
            {
                var li = new Lamp(def);
                li.Teken(targetCanvas);
                this.Lampen.Add(li);
            }
        }

        public void Vernietig()
        {
            if (_bmpLampen != null)
            {
                _bmpLampen.Clear();
            }
        }

        public void StartAnimatie(double seconds, LampKleur kleur)
        {
            if (this._bmpLampen.Count > 0)
            {
                this._ticker = Wisser.RuimOp<TickGenerator>(this._ticker);

                var offImg = this._bmpLampen[0];
                var onImg = this._bmpLampen[(int)kleur];

                // With four lamps the fraction is 0.25, so the lamps get 0, 0.25, 0.5 and 0.75 as
                // their third argument.
                var fraction = 1 / (double)this.Lampen.Count();

                foreach (Lamp li  in this.Lampen)
                {
                    var pos = this.Lampen.IndexOf(li);
                    li.InitAnimation(offImg, onImg, pos * fraction);
                }

                this._duur = seconds;
               this._verstreken = 0;
                this._ticker = new TickGenerator(Tick);
                this._ticker.Start();
            }
        }

        public void Tick(double value)
        {
            this._verstreken += value;
            // The test is strictly greater, so a tick that lands exactly on the duration still
            // updates the lamps.
            if (this._verstreken > this._duur)
            {
                this._ticker = Wisser.RuimOp<TickGenerator>(this._ticker);
                StopAnimatie();
            }
            else
            {
                foreach (Lamp li in this.Lampen)
                {
                    li.Tick(this._verstreken);
                }
            }
        }

        public void StopAnimatie()
        {
            this._ticker = Wisser.RuimOp<TickGenerator>(this._ticker);

            foreach (Lamp li in this.Lampen)
            {
                li.StopAnimatie();
            }
        }
    }
}
