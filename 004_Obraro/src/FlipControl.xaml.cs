/*
 * Implements a WPF card that shows one of two visuals and turns over to the other with a
 * storyboard when pressed by touch or mouse. A press maps its point to one of four edge triangles,
 * raises Pressed and, when FlipOnPressed is set, calls Flip with that quarter. Flip picks the
 * forward or backward storyboard from IsFlipped, sets the rotation axis for the quarter, toggles
 * IsFlipped and starts the animation. AnimationCompleted clears IsFlipping and, with
 * FlipOnPressed, IsPressed, so the next press can flip again. Activated and Deactivated follow
 * touch capture or mouse down and leave, separately from flipping.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using System.Windows.Input;

namespace Obraro
{
    #region Eventargs
    public class PressedEventArgs : EventArgs
    {
        /// <summary>
        /// flipValue VOOR flip
        /// </summary>
        public readonly bool CurFlipValue;
        /// <summary>
        /// Edge triangle that was hit: 0 top, 1 right, 2 bottom, 3 left, or the fixed DraaiRichting
        /// when that is not -1.
        /// </summary>
        public readonly int PressedQuarter;
        public PressedEventArgs(int pressedQuarter, bool curFlipValue)
        {
            PressedQuarter = pressedQuarter;
            CurFlipValue = curFlipValue;
        }
    }
    public class FlipEventArgs : EventArgs
    {
        /// <summary>
        /// flipValue NA flip
        /// </summary>
        public readonly bool NewFlipValue;
        /// <summary>
        /// The quarter handed to Flip, so -1 can appear here for a reverse flip.
        /// </summary>
        public readonly int Quarter;
        public FlipEventArgs(bool newFlipValue, int quarter)
        {
            NewFlipValue = newFlipValue;
            Quarter = quarter;
        }
    }
    #endregion

    /// <summary>
    /// Interaction logic for FlipControl.xaml
    /// </summary>
    public partial class FlipControl : UserControl, IWisbaar
    {
        #region property
        public int FlipTimeInMs { get; set; }
        public bool IsFlipped { get; private set; }
        public bool IsFlipping { get; private set; }
        public bool IsSilentFlip { get; private set; }
        public bool IsActive { get; private set; }
        public bool FlipOnPressed { get; set; }
        public bool IsPressed { get; private set; }
        /// <summary>
        /// Quarter of the last flip started; FlipBack turns it to the opposite edge and
        /// AnimationCompleted reports it.
        /// </summary>
        private int _lastPressedQuarter = 0;
        /// <summary>
        /// wordt gebruikt om terug te flippen
        /// </summary>
        private Storyboard _animation;
        #endregion

        #region Events

        public event EventHandler<PressedEventArgs> Activated;
        public event EventHandler<EventArgs> Deactivated;
        public event EventHandler<PressedEventArgs> Pressed;
        public event EventHandler<FlipEventArgs> FlipStarted;
        public event EventHandler<FlipEventArgs> FlipCompleted;
        #endregion


        /// <summary>
        /// Drops the references to the current storyboard and to Context.
        /// </summary>
        public void Vernietig()
        {
            _animation = null;
            Context = null;
        }
        #region event Handlers

        /// <summary>
        /// IsActive is set before Activated is raised, so handlers already see the control as
        /// active.
        /// </summary>
        protected virtual void onActivated(PressedEventArgs e)
        {
            IsActive = true;
            if (Activated != null)
            {
                Activated(this, e);
            }
        }
        protected virtual void onDeactivated()
        {
            IsActive = false;
            if (Deactivated != null)
            {
                Deactivated(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPressed(PressedEventArgs e)
        {
            if (Pressed != null)
            {
                Pressed(this, e);
            }
        }

        protected virtual void OnFlipStarted(FlipEventArgs e)
        {
            if (FlipStarted != null)
            {
                FlipStarted(this, e);
            }
        }

        protected virtual void OnFlipCompleted(FlipEventArgs e)
        {
            if (FlipCompleted != null)
            {
                FlipCompleted(this, e);
            }
        }

        #endregion

        #region contructor

        /// <summary>
        /// Defaults: FlipTimeInMs -1 keeps the storyboard timing as declared, DraaiRichting -1
        /// takes the quarter from the press position, and KeepUp keeps the incoming side upright.
        /// </summary>
        public FlipControl()
        {
            InitializeComponent();

            //initialisatie
            KeepUp = true;
            IsActive = false;
            IsFlipped = false;
            IsFlipping = false;
            FlipOnPressed = true;
            IsSilentFlip = false;
            FlipTimeInMs = -1;
            DraaiRichting = -1;
            Lib.RemoveStylusTouchBehaviour(this);
            AddEvents();
        }
        #endregion

        #region Active Quarters

        /// <summary>
        /// Voorste vlak
        /// </summary>
        public Visual FrontSide
        {
            get { return Side1.Visual; }
            set { Side1.Visual = value; }
        }
        /// <summary>
        /// achterste vlak
        /// </summary>
        public Visual BackSide
        {
            get { return Side2.Visual; }
            set { Side2.Visual = value; }
        }
        /// <summary>
        /// bovenste vlak op stack
        /// </summary>
        public Visual ActiveSide
        {
            // While a flip runs this already reports the destination side, because Flip toggles
            // IsFlipped before the animation begins.
            get { return IsFlipped ? BackSide : FrontSide; }
        }
        /// <summary>
        /// onderste vlak op stack
        /// </summary>
        public Visual InactiveSide
        {
            get { return IsFlipped ? FrontSide : BackSide; }
        }
        /// <summary>
        /// Lets the next press be processed; AnimationCompleted calls it only when FlipOnPressed is
        /// set, otherwise the owner must call it after a press.
        /// </summary>
        public void ReleasePressed()
        {
            IsPressed = false;
        }
        #endregion
        /// <summary>
        /// -1 derives the quarter from the press position in CalcPressedQuarter; any other value is
        /// used as the quarter for every press.
        /// </summary>
        public int DraaiRichting { get; set; }

        /// <summary>
        /// When set, Flip leaves the render transform of the incoming side untouched.
        /// </summary>
        public bool IsSimpelFlip { get; set; }
        /// <summary>
        /// gedraaide pixels worden teruggedraaid naar oorspronkelijke positie
        /// </summary>
        public bool KeepUp { get; set; }

        public object Context { get; set; }

        #region Flippen

        /// <summary>
        /// Draait het object om een as volgens tussen hoeken
        /// </summary>
        /// <param name="quarter">-1: terugflip</param>
        public void Flip(int quarter)
        {
            Flip(quarter, false);
        }

        public void Flip(int quarter, bool isSilentFlip)
        {
            // Calls during a running flip are dropped, so a press cannot restart or reverse the
            // animation midway.
            if (!IsFlipping)
            {
                _lastPressedQuarter = quarter;
                IsSilentFlip = isSilentFlip;
                // The storyboard is chosen from the state before the flip: StoryFlip from the
                // front, StoryFlipBack from the back.
                if (!IsFlipped)
                {   //instellen object
                    _animation = Resources["StoryFlip"] as Storyboard;
                }
                else
                {
                    _animation = Resources["StoryFlipBack"] as Storyboard;
                }
                // A positive FlipTimeInMs moves every key frame of every child to that single
                // time, e.g. 400 gives all frames a KeyTime of 400 ms; each child must be a
                // DoubleAnimationUsingKeyFrames for this loop.
                if (FlipTimeInMs > 0)
                {
                    foreach (Timeline timeCh in _animation.Children)
                    {
                        DoubleAnimationUsingKeyFrames daukf = timeCh as DoubleAnimationUsingKeyFrames;
                        foreach (DoubleKeyFrame frame in daukf.KeyFrames)
                        {
                            frame.KeyTime = TimeSpan.FromMilliseconds(FlipTimeInMs);
                        }
                    }
                }

                //ParDraaiRichtingSide2
                SetDraaiRichting(quarter);
                //ParPositiePlaatje onderliggend
                if (!IsSimpelFlip)
                {
                    // Read before IsFlipped toggles, so this is the side about to come into view.
                    Visual side = InactiveSide;
                    if (side is UIElement)
                    {
                        UIElement el = (UIElement)side;
                        RotateTransform rt = el.RenderTransform as RotateTransform;
                        if (rt == null)
                        {
                            // Created only when the side has no RotateTransform yet, rotating
                            // around the centre of this control.
                            rt = new RotateTransform { CenterX = 0.5 * Width, CenterY = 0.5 * Height };
                            el.RenderTransform = rt;
                        }
                        if (KeepUp)
                        {
                            rt.Angle = 0;
                        }
                        else
                        {
                            // Turns the incoming side to match the edge flipped over, e.g. quarter
                            // 1 gives 270 degrees, quarter 2 gives 360 and -1 gives 90.
                            rt.Angle = 180 + 90 * quarter;
                        }
                    }
                }
                foreach (Timeline timeCh in _animation.Children)
                {
                    // Every child runs at normal speed for this flip.
                    timeCh.SpeedRatio = 1.0;
                }

                if (_animation != null)
                {
                    // IsFlipped toggles at the start, so FlipStarted and ActiveSide already carry
                    // the new value.
                    IsFlipped = !IsFlipped;
                    IsFlipping = true;
                    if (!IsSilentFlip)
                    {
                        OnFlipStarted(new FlipEventArgs(IsFlipped, quarter));
                    }
                    _animation.Begin();
                }
            }
        }
        /// <summary>
        /// Flips toward the edge opposite the last quarter, e.g. 1 becomes 3 and 3 becomes 1; a
        /// last quarter of -1 becomes 1.
        /// </summary>
        public void FlipBack()
        {
            int destQuarter = (_lastPressedQuarter + 2) % 4;
            Flip(destQuarter);
        }

        #endregion

        #region overhead

        /// <summary>
        /// Gebruikt voor schaal van pen wanneer 'in' de kaart over huidige vlak wordt geschoven
        /// Let op: Niet gebruiken op flip event!!!!!. Intelligentie zit op volgresultaat
        /// </summary>
        /// <returns>1.0 tot 2.0</returns>
        public Double Factor3D(FrameworkElement containerCtrl)
        {   //Grootte van 'in' bovenste blad t.o.v. control
            // Stays 1 unless the active side is a Canvas; otherwise it is the on-screen length of
            // the Canvas diagonal over its own Width/Height diagonal, e.g. a 300 by 400 Canvas
            // shown at double size gives close to 1000/500, about 2.
            double fact = 1;
            if (ActiveSide is Canvas)
            {
                Canvas c = (Canvas)ActiveSide;
                Point controlBoven = c.TransformToAncestor(containerCtrl).Transform(new Point(1, 1));//0,0 is meestel anders dan 1,1
                Point controlOnder = c.TransformToAncestor(containerCtrl).Transform(new Point(c.Width, c.Height));
                double defdiagonaal = new Vector(c.Width, c.Height).Length;
                double curdiagonaal = Point.Subtract(controlBoven, controlOnder).Length;
                fact = curdiagonaal / defdiagonaal;
            }
            return fact;
        }

        #endregion

        #region Access functies
        /// <summary>
        /// Returns null when the object is not a FlipControl or its Context is not a T.
        /// </summary>
        public static T GetContext<T>(object flipControlObject) where T : class
        {
            T ctrl = null;
            FlipControl control = flipControlObject as FlipControl;
            if (control != null)
            {
                object context = control.Context;
                ctrl = context as T;
            }
            return ctrl;
        }
        #endregion

        #region Methoden

        private void ProcessPressed(Point touchPoint)
        {
            // Only the first press counts until ReleasePressed clears IsPressed.
            if (!IsPressed)
            {
                IsPressed = true;
                int pressedQuarter = CalcPressedQuarter(touchPoint);
                // Pressed fires before any flip, so its flip value is the state before turning.
                OnPressed(new PressedEventArgs(pressedQuarter, IsFlipped));
                if (FlipOnPressed)
                {
                    Flip(pressedQuarter);
                }
            }
        }

        #endregion

        #region Animatie eindpunt
        private void AnimationCompleted(object sender, EventArgs e)
        {
            // Clearing IsFlipping re-enables Flip and the press handlers.
            IsFlipping = false;
            if (FlipOnPressed)
            {
                ReleasePressed();
            }
            if (!IsSilentFlip)
            {
                // Reports the flip value after the flip and the quarter the flip was started with.
                OnFlipCompleted(new FlipEventArgs(IsFlipped, _lastPressedQuarter));
            }
            // Silent mode holds for one flip only.
            IsSilentFlip = false;
        }

        #endregion

        #region control events met helpers

        private void SetDraaiRichting(int touchedQuarter)
        {
            // The axis sign depends on the current side: -1 while the front is up, 1 while the
            // back is up, e.g. quarter 0 on the front gives axis (-1,0,0) and on the back (1,0,0).
            Int32 top = -1;
            if (IsFlipped)
            {
                top = 1;
            }
            if (touchedQuarter == -1)
            {
                // -1 reverses whatever axis the previous flip left.
                rot.Axis = Vector3D.Multiply(-1, rot.Axis);
            }
            else if (touchedQuarter == 0)
            {
                rot.Axis = Vector3D.Multiply(top, new Vector3D(1, 0, 0));
            }
            else if (touchedQuarter == 1)
            {
                rot.Axis = Vector3D.Multiply(top, new Vector3D(0, -1, 0));
            }
            else if (touchedQuarter == 2)
            {
                rot.Axis = Vector3D.Multiply(top, new Vector3D(-1, 0, 0));
            }
            else if (touchedQuarter == 3)
            {
                rot.Axis = Vector3D.Multiply(top, new Vector3D(0, 1, 0));
            }
            // rot2 gets the same axis as rot.
            rot2.Axis = rot.Axis;
        }
        /// <summary>
        /// Splits the control along both diagonals into four triangles. With Width and Height 100,
        /// (50,10) passes both tests giving 0 (top); (90,50) passes only the second giving 1
        /// (right); (50,90) passes neither giving 2 (bottom); (10,50) passes only the first giving
        /// 3 (left).
        /// </summary>
        private int CalcPressedQuarter(Point p)
        {
            int col = 0;
            if (DraaiRichting == -1)
            {
                //Quard berekening
                //http://www.onlinemathe.de/forum/x1-ueber-h1-x-h-toleranz-t
                Boolean motieflinks = (0.5 * Height - p.Y) > (Height / Width) * (p.X - 0.5 * Width);
                Boolean motierechts = (0.5 * Height - p.Y) > -1 * (Height / Width) * (p.X - 0.5 * Width);
                if (motierechts & motieflinks)
                {
                    col = 0;
                }
                else if (motierechts)
                {
                    col = 1;
                }
                else if (!motieflinks)
                {
                    col = 2;
                }
                else
                {
                    col = 3;
                }
            }
            else
            {
                col = DraaiRichting;
            }
            return col;
        }
        #endregion

        #region Stylus/Mouse events
        /// <summary>
        /// Touch handlers are always attached; mouse handlers only when StartupPars.IsMouseEnabled.
        /// </summary>
        private void AddEvents()
        {
            this.PreviewTouchDown += FlipControl_PreviewTouchDown;
            this.GotTouchCapture += FlipControl_GotTouchCapture;
            this.LostTouchCapture += FlipControl_LostTouchCapture;
            if (StartupPars.IsMouseEnabled)
            {
                this.MouseDown += FlipControl_PreviewMouseDown;
                this.MouseLeave += FlipControl_MouseLeave;
            }
        }

        private void FlipControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            FlipControl fc = sender as FlipControl;
            if (fc != null)
            {
                if (!fc.IsFlipping)
                {
                    Point touchPoint = e.GetPosition(fc);
                    int pressedQuarter = CalcPressedQuarter(touchPoint);
                    fc.ProcessPressed(touchPoint);
                    // Raised after ProcessPressed, so when the press started a flip its flip value
                    // is already the new one.
                    fc.onActivated(new PressedEventArgs(pressedQuarter, fc.IsFlipped));
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Mouse leave deactivates whether or not a button was down.
        /// </summary>
        private void FlipControl_MouseLeave(object sender, MouseEventArgs e)
        {
            FlipControl fc = sender as FlipControl;
            if (fc != null)
            {
                fc.onDeactivated();
                e.Handled = true;
            }
        }
        private void FlipControl_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            FlipControl fc = sender as FlipControl;
            if (fc != null)
            {
                if (!fc.IsFlipping)
                {
                    // Capturing the touch device makes GotTouchCapture fire, which raises
                    // Activated.
                    e.TouchDevice.Capture(fc);
                    Point touchPoint = e.GetTouchPoint(fc).Position;
                    fc.ProcessPressed(touchPoint);
                    e.Handled = true;
                }
            }
        }

        private void FlipControl_GotTouchCapture(object sender, TouchEventArgs e)
        {
            FlipControl fc = sender as FlipControl;
            if (fc != null)
            {
                // Activated is raised only for the first captured touch.
                if (TouchesCaptured.Count() == 1)
                {
                    Point touchPoint = e.GetTouchPoint(fc).Position;
                    int pressedQuarter = CalcPressedQuarter(touchPoint);
                    fc.onActivated(new PressedEventArgs(pressedQuarter, fc.IsFlipped));
                }
                e.Handled = true;
            }
        }

        private void FlipControl_LostTouchCapture(object sender, TouchEventArgs e)
        {
            FlipControl fc = sender as FlipControl;
            if (fc != null)
            {
                // Deactivated waits until the last captured touch is released.
                if (fc.TouchesCaptured.Count() == 0)
                {
                    fc.onDeactivated();
                }
                e.Handled = true;
            }
        }

        #endregion
    }

}
