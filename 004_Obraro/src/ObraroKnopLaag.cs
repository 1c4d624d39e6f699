/*
 * Provides a Canvas layer of keyed TouchImage buttons and turns presses on them into KnopPressed
 * events. AddItem loads and scales an image, centres it and subscribes to it. A touch or mouse
 * down on the layer is hit-tested against the buttons from highest ZIndex down, skipping
 * transparent or outside points, and passed to the hit TouchImage. When a TouchImage raises
 * OnwijsActivated, the static handler finds its layer through GetContext, looks up the button's
 * key and raises KnopPressed with key and image.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows;

namespace Obraro
{
    #region Custum EventArgs

    public class KnopLaagPressedEventArgs : EventArgs
    {
        //************
        //*  Fields  *
        //************
        public readonly string Key;
        public readonly Image Knop;


        //****************
        //*  Constructor *
        //****************
        public KnopLaagPressedEventArgs(string key, Image knop)
        {
            Key = key;
            Knop = knop;
        }
    }
    #endregion

    /// <summary>
    /// De interface van het usercontrol
    /// </summary>
    public class ObraroKnopLaag : Canvas, IOnwijsKnopLaag, IWisbaar
    {
        #region fields
        /// <summary>
        /// Key-to-button map; the only record of which buttons belong to this layer and under which
        /// keys.
        /// </summary>
        Dictionary<string, TouchImage> _knopLijst = new Dictionary<string, TouchImage>();
        #endregion
        #region Eventhandlers

        public event EventHandler<KnopLaagPressedEventArgs> KnopPressed;
        /// <summary>
        /// Raised only when there is a subscriber and the image is not null.
        /// </summary>
        public void onKnopLaagPressed(string key, TouchImage img)
        {
            if (KnopPressed != null)
            {
                if (img != null)
                {
                    KnopPressed(this, new KnopLaagPressedEventArgs(key, img));
                }
            }
        }

        #endregion
        /// <summary>
        /// Hands the button dictionary to Wisser.RuimopDictionairy.
        /// </summary>
        public void Vernietig()
        {
            Wisser.RuimopDictionairy(_knopLijst);
        }
        #region Properties

        public Canvas Ctrl { get { return this; } }
        /// <summary>
        /// Aanroepen na aanpassen lijst KnopLijst
        /// </summary>
        public IEnumerable<TouchImage> Items
        {
            get
            {
                // Ordered again on each enumeration, topmost first.
                return GetImagesBovenNaarBeneden(_knopLijst.Values);
            }
        }
        public IEnumerable<String> Keys
        {
            get
            {
                return _knopLijst.Keys;
            }
        }


        #endregion

        #region Gebruikersfuncties

        /// <summary>
        /// Voeg een knop toe aan het underwater object
        /// </summary>
        public TouchImage AddItem(String key, String pad, double centerX, double centerY, double breedte)
        {
            // Stays null when the key already exists or the bitmap cannot be read, so an existing
            // button is never replaced.
            TouchImage image = null;
            if (!_knopLijst.ContainsKey(key))
            {
                BitmapImage bi = Lib.Images.LeesBitmapImage(pad);
                if (bi!=null)
                {
                    image = new TouchImage(this);
                    Lib.Images.VulEnSchaalImage(image, bi, breedte);
                    Lib.Controls.SetCenter(image, new Point(centerX, centerY));
                    image.OnwijsActivated += knop_ObraroActivated;
                    _knopLijst.Add(key, image);
                }
            }
            return image;
        }

        /// <summary>
        /// Static, so the layer comes from the sender's context; a sender without an ObraroKnopLaag
        /// context or without a registered key is ignored.
        /// </summary>
        private static void knop_ObraroActivated(object sender, TouchImageEventArgs e)
        {
            ObraroKnopLaag laag = TouchImage.GetContext<ObraroKnopLaag>(sender);
            if (laag != null)
            {
                TouchImage image = sender as TouchImage;
                if (image != null)
                {
                    String key = laag.KeyFromItem(image);
                    if (key != string.Empty)
                    {
                        laag.onKnopLaagPressed(key, sender as TouchImage);
                    }
                }
            }
        }

        /// <summary>
        /// Image behorende bij een key.
        /// </summary>
        public TouchImage ItemFromKey(String key)
        {
            TouchImage item = null;
            if (_knopLijst.ContainsKey(key))
            {
                item = _knopLijst[key];
            }
            return item;
        }
        /// <summary>
        /// key horende bij een image
        /// </summary>
        public String KeyFromItem(TouchImage knop)
        {
            // Linear search over all keys comparing references; string.Empty when the image is not
            // in this layer.
            String key = string.Empty;
            foreach (String s in Keys)
            {
                TouchImage i = ItemFromKey(s);
                if (i == knop)
                {
                    key = s;
                    break;
                }
            }
            return key;
        }
        /// <summary>
        /// Krijg knop in collectie afhankelijk van positie van de 'pen'
        /// </summary>
        public static TouchImage GetImageFromPos(ObraroKnopLaag laag, Point pos)
        {
            // Takes the first button, from top down, whose pixel under pos is neither transparent
            // nor outside, or null if none.
            TouchImage img = null;
            if (laag != null)
            {
                foreach (TouchImage im in laag.Items)
                {
                    Point pi = GetImagePoint(laag, im, pos);
                    if (!Lib.Images.IsTransparantOfErbuiten(pi, im))
                    {
                        img = im;
                        break;
                    }
                }
            }
            return img;
        }
        private static IEnumerable<TouchImage> GetImagesBovenNaarBeneden(IEnumerable<TouchImage> lijst)
        {
            // Negating ZIndex sorts highest first, e.g. indices 1, 5 and 3 come out 5, 3, 1; equal
            // indices keep dictionary order.
            return lijst.OrderBy(x => (-1) * Canvas.GetZIndex(x));
        }
        private static Point GetImagePoint(Canvas container, Image img, Point p)
        {
            if (img == null)
            {
                // NaN coordinates mark the missing image.
                return new Point(Double.NaN, Double.NaN);
            }
            else
            {
                // Converts from layer coordinates to the image's own coordinates for the
                // transparency test.
                return container.TransformToVisual(img).Transform(p);
            }
        }
        #endregion
        public ObraroKnopLaag()
        {
            AddEvents(this);
        }
        #region Events
        private void AddEvents(Canvas target)
        {
            target.PreviewTouchDown += Target_PreviewTouchDown;
            if (StartupPars.IsMouseEnabled)
            {
                // Mouse presses are handled only when StartupPars.IsMouseEnabled.
                this.PreviewMouseDown += ObraroKnopLaag_PreviewMouseDown;
            }
        }

        private void ObraroKnopLaag_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TouchImage image = GetImageFromPos(this, e.GetPosition(this));
            if (image != null)
            {
                Point p = e.GetPosition(image);
                // The event is marked handled only when the button reports it, so presses that
                // miss every button stay unhandled.
                e.Handled = TouchImage.HandleMouseDown(image, p);
            }
        }

        private void Target_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            ObraroKnopLaag laag = sender as ObraroKnopLaag;
            if (laag != null)
            {
                Point p = e.GetTouchPoint(laag).Position;
                TouchImage img = GetImageFromPos(laag, p);
                if (img != null)
                {
                    // The point handed on is in layer coordinates, while the mouse path converts
                    // to the image first.
                    e.Handled = TouchImage.HandleTouchDown(img, p, e.TouchDevice);
                }
            }
        }
        #endregion
    }
}
