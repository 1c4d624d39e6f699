/*
 * Places one picture from a template definition on a canvas. It is sized to the defined width,
 * takes its height from the bitmap's own aspect ratio and is centred on the defined point.
 * OpVoorgrond lets the owner choose whether to draw it before or after other elements.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;


namespace Obraro
{
    public class PlaatjeManager : IWisbaar
    {

        private DefTemplatePlaatje _def;
        private SpelerManager _parent;
        private Image _img;

        public PlaatjeManager(SpelerManager parent, DefTemplatePlaatje def)
        {
            this._parent = parent;
            this._def = def;
        }

        public Boolean OpVoorgrond
        {
            get
            {
                return this._def.OpVoorgrond;
            }
        }
        
        public void Teken(Canvas container)
        {            
            this.createControls(container);
        }

        /// <summary>
        /// Drops the parent and the definition, so a later Teken finds no definition and draws
        /// nothing.
        /// </summary>
        public void Vernietig()
        {
            this._parent = null;
            this._def = null;
            this._img = Lib.Controls.Remove<Image>(this._img);
        }

        private void createControls(Canvas mainCanvas)
        {
            if (_def != null)
            {
                Lib.Controls.Remove<Image>(_img);

                var width = _def.Breedte;
                var bmp = Lib.Images.LeesBitmapImage(_def.FilePad, width);

                if (bmp != null)
                {
                    // A 400×300 pixel bitmap gives 0.75, so a defined width of 200 yields a height
                    // of 150. No image is added if the bitmap cannot be read.
                    double hw = (double)bmp.PixelHeight / (double)bmp.PixelWidth;
                    double hoogte = (double)hw * width;

                    _img = new Image { Width = width, Height = hoogte};
                    Lib.Controls.SetCenter(_img, _def.Center);
                    _img.Stretch = System.Windows.Media.Stretch.Fill;
                    _img.Source = bmp;
                    _img.IsHitTestVisible = false;
                    mainCanvas.Children.Add(_img);
                }
            }
        }
        
    }
}
