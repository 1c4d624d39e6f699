/*
 * Draws a horizontal slider on a canvas from a DefObraroSliderControl and turns knob drags, by
 * touch or mouse, into a value between MinValue and MaxValue. Teken sizes the canvas, places the
 * line, the knob and the range bar, and sets the linear mapping between x and value that
 * SetSliderValue and the drag handlers rely on. Static handlers wired in AddEvents call
 * HandleActivate, HandleMove and HandleDeactivate, which share IsActivated, PressedByMouse and the
 * grab offset. Drag moves raise SliderChanged, and releasing after a net change raises
 * SliderChangeCompleted.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Obraro
{
    public class ObraroSliderControl : Canvas, IWisbaar
    {
        public DefObraroSliderControl Definition { get; private set; }
        public object Context { get; private set; }
        /// <summary>
        /// Separates a mouse drag from a touch drag: mouse moves act only while this is true, and
        /// touch moves act only while it is false.
        /// </summary>
        public bool PressedByMouse { get; set; }
        public bool IsActivated { get; private set; }
        /// <summary>
        /// CurValue is derived from CurX and clamped to MinValue..MaxValue; CurX stays within
        /// MinX..MaxX, the ends of the line in canvas coordinates.
        /// </summary>
        public double CurValue { get; private set; }
        public double MinValue { get; private set; }
        public double MaxValue { get; private set; }
        public double MinX { get; private set; }
        public double MaxX { get; private set; }
        public double CurX { get; private set; }
        public double CurY { get; private set; }
        public double BalkY { get; private set; }
        /// <summary>
        /// Holds the x distance from the grab point to the knob centre, so the knob keeps its
        /// offset under the finger instead of jumping to it.
        /// </summary>
        private double _correctieSlider { get; set; }

        private Image _imgSchuifKnop;
        private Image _imgBalk;
        private double _startValue;
        /// <summary>
        /// _a0 and _rc are the intercept and the slope of value = _a0 + _rc * x, and Teken sets
        /// them.
        /// </summary>
        private double _a0;
        private double _rc;
        /// <summary>
        /// Holds CurValue at the moment of activation; on release it is compared with CurValue to
        /// decide whether SliderChangeCompleted fires.
        /// </summary>
        private double _activeringsValue;

        //Event  bij wijzigen van de slider waarde
        public event EventHandler<SliderChangeEventArgs> SliderChanged;

        //Event na niet wijzigen van slider waarde (bijv. bij loslaten muis zonder bewegen).
        public event EventHandler<SliderChangeEventArgs> SliderChangeCompleted;
        
        /// <summary>
        /// Only stores the arguments; nothing is drawn and no x-to-value mapping exists until Teken
        /// runs.
        /// </summary>
        public ObraroSliderControl(object contextObject, DefObraroSliderControl def, double minValue, double maxValue, double startValue)
        {
            Definition = def;
            Context = contextObject;
            MinValue = minValue;
            MaxValue = maxValue;
            _startValue = startValue;
        }

        /// <summary>
        /// Clearing Definition makes later Teken calls return at once and stops SetSliderValue from
        /// clamping the value; the knob and bar images are passed to Lib.Controls.Remove.
        /// </summary>
        public void Vernietig()
        {
            Definition = null;
            Context = null;
            Lib.Controls.Remove( _imgSchuifKnop);
            Lib.Controls.Remove( _imgBalk);
        }

        public void Teken(double tekenBreedte)
        {
            if (Definition == null) return;
            DefObraroSliderControl def = Definition;
            double breedte = tekenBreedte;
            double hoogte = tekenBreedte;
            // Without a readable background the canvas stays square; with one, its height/width
            // ratio sets the height, e.g. width 800 and ratio 0.5 give height 400.
            var achtergrond = Lib.Images.LeesBitmapImage(def.Plaatje, -1);
            if (achtergrond != null)
            {
                var ratio = Lib.Images.GetHW(achtergrond);
                hoogte = breedte * ratio;
            }
            Width = breedte;
            Height = hoogte;

            if (achtergrond != null)
            {
                Lib.Images.ImageToCanvas(this ,achtergrond);
            }

            double schaal = def.SchaalFactor(tekenBreedte);

            // Definition coordinates are scaled from the 400-wide definition, and a missing centre
            // falls back to the middle of the canvas.
            double lijnCenterX = def.LijnCenterX.HasValue ? schaal*def.LijnCenterX.Value : 0.5*breedte;
            double lijnCenterY = def.LijnCenterY.HasValue ? schaal*def.LijnCenterY.Value : 0.5*hoogte;
            var lijnCenter = new Point(lijnCenterX, lijnCenterY);

            // The line is LijnBreedte long after scaling, centred on lijnCenterX, e.g. width 800
            // (schaal 2), LijnBreedte 300 and centre 400 give MinX 100 and MaxX 700.
            MinX = lijnCenter.X - 0.5 * def.LijnBreedte* schaal;
            MaxX = lijnCenter.X + 0.5 * def.LijnBreedte* schaal;
            CurY = Definition.SchuifKnopCenterY.HasValue ? schaal * Definition.SchuifKnopCenterY.Value : lijnCenterY;
            BalkY = Definition.BalkCenterY.HasValue ? schaal*Definition.BalkCenterY.Value : lijnCenterY;

            // Linear map through (MinX, MinValue) and (MaxX, MaxValue). With MinX 100, MaxX 700
            // and values 0..100, _rc = 100/600 ≈ 0.1667 and _a0 = 100 − 0.1667*700 ≈ −16.67, so
            // value 50 maps to x 400. GetXFromValue divides by _rc, so MinValue must differ from
            // MaxValue.
            _rc = (MaxValue - MinValue) / (MaxX - MinX);
            _a0 = MaxValue - _rc * MaxX;
            
            // CurX is set before the images are built so that the knob and the bar are placed at
            // the start value.
            CurX = GetXFromValue(_startValue);

            var lijnImg = Lib.Images.LeesBitmapImage(def.LijnPlaatje, -1);
            if (lijnImg != null)
            {
                var img = new Image
                {
                    Width = def.LijnBreedte * schaal,
                    Height = def.LijnHoogte * schaal,
                    Source = lijnImg,
                    Stretch = Stretch.Fill
                }; 
                Lib.Controls.SetCenter(img, lijnCenter);
                Children.Add(img);
            }
           
            _imgSchuifKnop = new Image();
            var schuifKnopImg = Lib.Images.LeesBitmapImage(def.SchuifKnopPlaatje, -1);
            // The knob height is the scaled SchuifKnopBreedte times the height/width ratio of its
            // image.
            var hw = Lib.Images.GetHW(schuifKnopImg);
            _imgSchuifKnop.Source = schuifKnopImg;
            _imgSchuifKnop.Width = def.SchuifKnopBreedte * schaal;
            _imgSchuifKnop.Height = def.SchuifKnopBreedte * schaal * hw;
            Lib.Controls.SetCenter(_imgSchuifKnop, new Point(CurX, CurY));
            // Wires handlers on both the knob image and this canvas.
            AddEvents(this, _imgSchuifKnop);
            Children.Add(_imgSchuifKnop);

            var balkImg = Lib.Images.LeesBitmapImage(def.BalkPlaatje, -1);
            _imgBalk = new Image();
            _imgBalk.Stretch = Stretch.Fill;
            _imgBalk.Source = balkImg;
            // The bar spans MinX to CurX, with its centre at the midpoint and its width equal to
            // the distance, e.g. MinX 100 and CurX 400 give centre 250 and width 300; Math.Max
            // keeps the width from going negative.
            var x = MinX + 0.5*(CurX - MinX);
            Lib.Controls.SetCenter(_imgBalk, new Point(x, BalkY));
            _imgBalk.Height = def.BalkHoogte*schaal;
            _imgBalk.Width = Math.Max(0, CurX - MinX);
            Children.Add(_imgBalk);

            // Lifts the knob above the bar, which was added after it.
            Lib.Controls.SetTopMost(_imgSchuifKnop);

            // forceUpdate is needed because CurX already equals this x, so without it
            // SetSliderValue would skip the update and CurValue would not be set. raiseEvent false
            // keeps the initial placement from firing SliderChanged, and a start value outside the
            // range is clamped here.
            var newX = GetXFromValue(_startValue);
            SetSliderValue(newX, true, false);
        }
       
        private double GetValueFromX(double x)
        {
            return _a0 + _rc * x;
        }

        private double GetXFromValue(double value)
        {
            return (value - _a0) / _rc;
        }

        /// <summary>
        /// Ignored while already active, so a second touch or click neither resets the offset nor
        /// the activation value.
        /// </summary>
        public void HandleActivate(Point touchPoint)
        {
            if (!IsActivated)
            {
                IsActivated = true;
                _correctieSlider = CurX - touchPoint.X;
                _activeringsValue = CurValue;
            }
        }

        public void HandleMove(Point touchPoint)
        {
            if (IsActivated)
            {
                // Applies the grab offset, e.g. a knob at 400 grabbed at 410 gives offset −10, so
                // a move to 450 asks for x 440.
                double newSlider = touchPoint.X + _correctieSlider;
                SetSliderValue(newSlider, false, true);
            }
        }

        /// <summary>
        /// SliderChangeCompleted fires only when the value at release differs from the value at
        /// activation; a press and release without movement raises nothing.
        /// </summary>
        public void HandleDeactivate()
        {
            if (IsActivated)
            {
                IsActivated = false;
                PressedByMouse = false;

                if (CurValue != _activeringsValue)
                {
                    onChangeCompleted(_activeringsValue, CurValue);
                }
            }
        }

        private void onChanged(double oldValue, double newValue)
        {
            if (SliderChanged != null)
            {
                SliderChanged(this, new SliderChangeEventArgs(oldValue, newValue));
            }
        }

        private void onChangeCompleted(double oldValue, double newValue)
        {
            if (SliderChangeCompleted != null)
            {
                SliderChangeCompleted(this, new SliderChangeEventArgs(oldValue, newValue));
            }
        }
      
        /// <summary>
        /// Clamps x to the line, moves the knob and resizes the bar, then derives CurValue from x
        /// and returns whether anything was updated. The value is clamped again only while
        /// Definition is set.
        /// </summary>
        private bool SetSliderValue(double curX, bool forceUpdate, bool raiseEvent)
        {
            bool changed = false;
            if (curX < MinX)
            {
                curX = MinX;
            }
            else if (curX > MaxX)
            {
                curX = MaxX;
            }

            // An unchanged x does nothing unless forceUpdate is set.
            if (curX != CurX || forceUpdate)
            {
                changed = true;
                CurX = curX;
                if (_imgSchuifKnop != null)
                {
                    Lib.Controls.SetCenter(_imgSchuifKnop, new Point(CurX, CurY));
                }
                if (_imgBalk != null)
                {
                    var x = MinX + 0.5*(CurX - MinX);
                    _imgBalk.Width = Math.Max(0,CurX - MinX);
                    Lib.Controls.SetCenter(_imgBalk, new Point(x, BalkY));
                }

                double oldValue = CurValue;
                CurValue = GetValueFromX(CurX);
                if (Definition != null)
                {
                    CurValue = Math.Max(CurValue, MinValue);
                    CurValue = Math.Min(CurValue, MaxValue);
                    
                }

                if (raiseEvent)
                {
                    onChanged(oldValue, CurValue);
                }
            }

            return changed;
        }

        /// <summary>
        /// Returns null when the object is not a slider or when its Context is not a T.
        /// </summary>
        public static T GetContext<T>(object sliderObject) where T: class 
        {
            T context = null;
            var slider = sliderObject as ObraroSliderControl;
            if (slider!= null)
            {
                object c = slider.Context;
                context = c as T;
            }
            return context;
        }

        /// <summary>
        /// For touch, pressing the knob captures the touch device to the slider canvas, the
        /// canvas's GotTouchCapture activates, TouchMove drags and LostTouchCapture releases. Mouse
        /// handlers are wired only when StartupPars.IsMouseEnabled is set at the time of drawing.
        /// </summary>
        private static void AddEvents(ObraroSliderControl slider, Image img)
        {
            //Touch Events:
            img.PreviewTouchDown += Image_PreviewTouchDown;
            img.GotTouchCapture += Canvas_GotTouchCapture;
            slider.GotTouchCapture += Canvas_GotTouchCapture;
            slider.TouchMove += Canvas_TouchMove;
            slider.LostTouchCapture += Canvas_LostTouchCapture;
            //Mouse Events:
            if (StartupPars.IsMouseEnabled)
            {
                img.PreviewMouseDown += Image_PreviewMouseDown;
                slider.MouseMove += Canvas_MouseMove;
                slider.MouseLeave += Canvas_MouseLeave;
                slider.MouseUp += Canvas_MouseUp;
            }
        }

        /// <summary>
        /// Presses on transparent pixels of the knob image are left unhandled so that they pass on;
        /// the activation point is taken relative to the canvas because CurX is in canvas
        /// coordinates.
        /// </summary>
        private static void Image_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var img = sender as Image;
            if (img != null)
            {
                var slider = GetSliderFromImg(img);
                if (slider != null)
                {
                    if (!slider.IsActivated)
                    {
                        Point p = e.GetPosition(img);
                        if (!Lib.Images.IsTransparant(p, img))
                        {
                            Point p2 = e.GetPosition(slider);
                            slider.HandleActivate(p2);
                            slider.PressedByMouse = true;
                            e.Handled = true;
                        }
                        else
                        {
                            e.Handled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A mouse release and leaving the canvas both end a mouse drag; the PressedByMouse check
        /// keeps them from ending a touch drag.
        /// </summary>
        private static void Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var slider = sender as ObraroSliderControl;
            if (slider != null)
            {
                if (slider.PressedByMouse && slider.IsActivated)
                {
                    slider.PressedByMouse = false;
                    slider.HandleDeactivate();
                    e.Handled = true;
                }
            }
        }

        private static void Canvas_MouseLeave(object sender, MouseEventArgs e)
        {
            var slider = sender as ObraroSliderControl;
            if (slider != null)
            {
                if (slider.PressedByMouse && slider.IsActivated)
                {
                    slider.PressedByMouse = false;
                    slider.HandleDeactivate();
                    e.Handled = true;
                }
            }
        }

        private static void Image_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            var img = sender as Image;
            if (img != null)
            {
                var slider = GetSliderFromImg(img);
                if (slider != null)
                {
                    if (!slider.IsActivated)
                    {
                        Point p = e.GetTouchPoint(img).Position;
                        if (!Lib.Images.IsTransparant(p, img))
                        {
                            // Capturing to the canvas sends later touch events for this finger to
                            // the slider even when it moves off the knob; the event is marked
                            // handled only if the capture succeeded.
                            bool captured = e.TouchDevice.Capture(slider);
                            e.Handled = captured;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Activation happens here, on the slider's capture, not on touch down.
        /// </summary>
        private static void Canvas_GotTouchCapture(object sender, TouchEventArgs e)
        {
            var slider = sender as ObraroSliderControl;
            if (slider != null)
            {
                if (!slider.IsActivated)
                {
                    Point p = e.GetTouchPoint(slider).Position;
                    if (!slider.IsActivated)
                    {
                        slider.HandleActivate(p);
                    }
                }
            }
        }

        private static void Canvas_LostTouchCapture(object sender, TouchEventArgs e)
        {
            var slider = sender as ObraroSliderControl;
            if (slider != null)
            {
                // Deactivates only when the slider holds no captured touch, so lifting one of
                // several captured touches keeps the drag going.
                if (slider.TouchesCaptured.Count() == 0)
                {
                    slider.HandleDeactivate();
                }
            }
        }

        private static void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            var slider = sender as ObraroSliderControl;
            if (slider != null)
            {
                if (slider.IsActivated && slider.PressedByMouse)
                {
                    Point p = e.GetPosition(slider);
                    slider.HandleMove(p);
                    e.Handled = true;
                }
            }
        }

        private static void Canvas_TouchMove(object sender, TouchEventArgs e)
        {
            var slider = sender as ObraroSliderControl;
            if (slider != null)
            {
                // Touch moves are ignored during a mouse drag, so the two inputs do not both move
                // the knob.
                if (slider.IsActivated && !slider.PressedByMouse)
                {
                    Point movePoint = e.GetTouchPoint(slider).Position;
                    slider.HandleMove(movePoint);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Relies on the knob being a direct child of the slider canvas; any other parent gives
        /// null.
        /// </summary>
        public static ObraroSliderControl GetSliderFromImg(Image img)
        {
            ObraroSliderControl slider = null;
            if (img != null)
            {
                slider = img.Parent as ObraroSliderControl;
            }
            return slider;
        }
    }
}
