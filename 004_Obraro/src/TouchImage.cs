using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Obraro
{
    /// <summary>
    /// Image that reacts to touch and (optionally) mouse input and raises events
    /// to be handled by the generic Onwijs Framework
    /// </summary>
    public class TouchImage : Image, IWisbaar
    {
        /// <summary>
        /// returns if the current touch image is activated by a mouse
        /// </summary>
        public bool PressedByMouse { get; private set; }

        public bool IsActivated { get; private set; }
        /// <summary>
        /// factor with which to scale the image when it gets activated by a touch
        /// </summary>
        public double ScaleFactorOnClick { get; set; }

        #region eventhandlers

        public event EventHandler<EventArgs> Activated;
        public event EventHandler<EventArgs> Deactivated;
        public event EventHandler<TouchImageEventArgs> OnwijsActivated;
        public event EventHandler<TouchImageEventArgs> OnwijsTouchMoved;
        public event EventHandler<EventArgs> OnwijsDeactivated;

        #endregion

        /// <summary>
        /// the position of the touch on the image, updated when the touch moves
        /// </summary>
        public Point FirstTouchPos { get; private set; }
        /// <summary>
        /// Reference to the object that owns this image
        /// </summary>
        public object Context { get; private set; }

        /// <summary>
        /// Inits the object
        /// </summary>
        /// <param name="context">Sets the TouchImage.Context with a reference to the parent object</param>
        public TouchImage(Object context)
        {
            PressedByMouse = false;
            this.IsHitTestVisible = true;

            ScaleFactorOnClick = 1;

            this.Context = context;
            AddEvents();
        }


        /// <summary>
        /// roept de passende events op
        /// </summary>
        protected virtual void onOnwijsActivated(Point pos)
        {
            // The IsActivated guard makes activation happen once per press, even when both a mouse
            // and a touch, or several touches, try to activate the image.
            if (!IsActivated)
            {
                IsActivated = true;


                // A factor of exactly 1 skips rescaling entirely. A factor of 0 would divide by
                // zero on release.
                if (ScaleFactorOnClick != 1)
                {
                    // This relies on Width having been set explicitly; an unset Width is NaN, and
                    // the scaled width would then be NaN too.
                    var width = this.Width * ScaleFactorOnClick;
                    Lib.Images.SchaalImage(this, width);
                }

                // OnwijsActivated is raised before Activated, with the press position. At that
                // point the image is already rescaled and IsActivated is already true.
                if (OnwijsActivated != null)
                    OnwijsActivated(this, new TouchImageEventArgs(pos));

                if (Activated != null)
                    Activated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles the de-activation of the tilled object
        /// </summary>
        protected virtual void onOnwijsDeactivated()
        {
            // This mirrors the activation guard, so the shrink and the release events occur only
            // once for each activation.
            if (IsActivated)
            {
                IsActivated = false;

                if (ScaleFactorOnClick != 1)
                {
                    // Undoes the growth by dividing the current width by the same factor. Example:
                    // width 100 with factor 1.5 grows to 150 on press and returns to 100 on
                    // release. If ScaleFactorOnClick changes while pressed, the width does not
                    // return to its original value.
                    var width = this.Width / ScaleFactorOnClick;
                    Lib.Images.SchaalImage(this, width);
                }


                // OnwijsDeactivated is raised before Deactivated, and the image has already been
                // restored to its size before either one.
                if (OnwijsDeactivated != null)
                    OnwijsDeactivated(this, EventArgs.Empty);

                if (Deactivated != null)
                    Deactivated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// handles toues movement over Surface or windows mouse
        /// </summary>
        /// <param name="pos">a position relative to this image</param>
        protected virtual void onOnwijsTouchMoved(Point pos)
        {
            if (OnwijsTouchMoved != null)
                OnwijsTouchMoved(this, new TouchImageEventArgs(pos));
        }

        /// <summary>
        /// empties the memory pointers to enable the garbage removal codere
        /// </summary>
        public virtual void Vernietig()
        {
            // Clearing Context makes GetContext return null for this image from now on.
            this.Context = null;
            if (this.Parent != null)
            {
                // The image is removed from its parent only when it has one, so calling this on an
                // image that was never placed does nothing beyond clearing Context.
                Lib.Controls.Remove(this, false);
            }
        }

        /// <summary>
        /// Haalt de ouder die in OnwijsImage is opgeslagen
        /// </summary>
        /// <typeparam name="T">ouderklasse</typeparam>
        /// <param name="touchImageObject">een TouchImage object</param>
        /// <returns>de ouder van het OnwijsImage object</returns>
        public static T GetContext<T>(object touchImageObject) where T : class
        {
            T context = null;
            TouchImage img = touchImageObject as TouchImage;
            if (img != null)
            {
                Object obj = img.Context;
                // This returns null when the argument is not a TouchImage, when Context is null,
                // or when Context is not of type T; no exception is thrown.
                context = obj as T;
            }
            return context;
        }

        /// <summary>
        /// adds the touch events, and the mouse events when the mouse is enabled
        /// </summary>
        private void AddEvents()
        {
            this.PreviewTouchDown += new EventHandler<TouchEventArgs>(TouchImage_PreviewTouchDown);
            this.GotTouchCapture += new EventHandler<TouchEventArgs>(TouchImage_GotTouchCapture);

            this.TouchMove += new EventHandler<TouchEventArgs>(TouchImage_TouchMove);
            this.LostTouchCapture += new EventHandler<TouchEventArgs>(TouchImage_LostTouchCapture);

            // Mouse handlers are attached only if mouse input was enabled when this instance was
            // created. Changing the setting later has no effect on images that already exist.
            if (StartupPars.IsMouseEnabled)
            {
                this.PreviewMouseDown += new MouseButtonEventHandler(TouchImage_PreviewMouseDown);
                this.MouseLeave += new MouseEventHandler(TouchImage_MouseLeave);
                this.MouseUp += new MouseButtonEventHandler(TouchImage_MouseUp);
                this.MouseMove += new MouseEventHandler(TouchImage_MouseMove);
            }
        }

        /// <summary>
        /// Handles the WIndowsMouse when a button is pressed on the image
        /// </summary>
        /// <param name="sender">is a TouchImage object</param>
        /// <param name="e">mouse button parameter</param>
        private static void TouchImage_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TouchImage touchImage = sender as TouchImage;
            if (touchImage != null)
            {
                Point pos = e.GetPosition(touchImage);
                e.Handled = HandleMouseDown(touchImage, pos);
            }
        }

        /// <summary>
        /// handles TouchImage.onOnwijsActivated and captures the mouse when the point is not transparent.
        /// </summary>
        /// <param name="img">the pressed image</param>
        /// <param name="touchPoint">the position of the mouse on the image</param>
        /// <returns>false, so the event is not marked as handled</returns>
        public static bool HandleMouseDown(TouchImage img, Point touchPoint)
        {
            bool handeled = false;
            if (img != null)
            {
                if (!img.IsActivated)
                {
                    // Presses on transparent pixels neither activate nor capture, which lets the
                    // input pass on to whatever lies underneath.
                    if (!Lib.Images.IsTransparant(touchPoint, img))
                    {
                        img.FirstTouchPos = touchPoint;
                        img.onOnwijsActivated(touchPoint);
                        // PressedByMouse is set only after activation. The mouse handlers use this
                        // flag to tell a mouse press from a touch press.
                        img.PressedByMouse = true;
                        // Capturing the mouse keeps MouseUp and MouseMove arriving at this image
                        // while the button is held.
                        img.CaptureMouse();

                    }
                }
            }
            // This always returns false, so the mouse-down event keeps routing even when the image
            // was activated.
            return handeled;
        }

        /// <summary>
        /// Handles the WIndowsMouse when up. Releases the Windows Mouse Capture.
        /// </summary>
        /// <param name="sender">is a TouchImage object</param>
        /// <param name="e">mouse button parameter</param>
        private void TouchImage_MouseUp(object sender, MouseButtonEventArgs e)
        {
            TouchImage img = sender as TouchImage;

            if (img != null)
            {
                if (img.PressedByMouse)
                {
                    img.PressedByMouse = false;
                    this.onOnwijsDeactivated();
                    img.ReleaseMouseCapture();

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles the WIndowsMouse when it leaves the image. Releases the Windows Mouse Capture.
        /// </summary>
        /// <param name="sender">is a TouchImage object</param>
        /// <param name="e">mouse parameter</param>
        private void TouchImage_MouseLeave(object sender, MouseEventArgs e)
        {
            TouchImage img = sender as TouchImage;

            if (img != null)
            {
                if (img.PressedByMouse)
                {
                    img.PressedByMouse = false;
                    // Leaving the image counts as a release, even while the mouse is captured.
                    this.onOnwijsDeactivated();
                    img.ReleaseMouseCapture();

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles when a Surface touches the TouchImage on screen
        /// </summary>
        /// <param name="sender">Contains a TouchImage Object reference</param>
        /// <param name="e">Contains the touch parameter</param>
        private void TouchImage_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            TouchImage touchImage = sender as TouchImage;

            if (touchImage != null)
            {
                var touch = e.GetTouchPoint(touchImage);
                Point touchPos = touch.Position;
                e.Handled = HandleTouchDown(touchImage, touchPos, e.TouchDevice);
            }
        }


        public static bool HandleTouchDown(TouchImage img, Point touchPoint, TouchDevice touchDevice)
        {
            bool canActivate = false;
            if (img != null)
            {
                if (!img.IsActivated)
                {
                    if (!Lib.Images.IsTransparant(touchPoint, img))
                    {
                        img.FirstTouchPos = touchPoint;
                        // Activation is not done here. It happens in GotTouchCapture once the
                        // capture succeeds, so a failed capture leaves the image inactive and lets
                        // the press route on unhandled.
                        canActivate = touchDevice.Capture(img);
                    }
                }
            }
            return canActivate;
        }

        /// <summary>
        /// wordt aangeroepen wanneer het image door een touch is gevangen
        /// </summary>
        private void TouchImage_GotTouchCapture(object sender, TouchEventArgs e)
        {
            TouchImage touchImage = sender as TouchImage;
            if (touchImage != null)
            {
                Point pos = e.GetTouchPoint(touchImage).Position;

                // This guard stops a touch that is captured later from raising a second activation
                // while the image is already active.
                if (!touchImage.IsActivated)
                {
                    this.onOnwijsActivated(pos);
                }
            }
        }
        /// <summary>
        /// wordt aangeroepen wanneer een touch het image loslaat
        /// </summary>
        private void TouchImage_LostTouchCapture(object sender, TouchEventArgs e)
        {
            TouchImage touchImage = sender as TouchImage;

            if (touchImage != null)
            {
                // LostTouchCapture fires once for each finger; the image deactivates only when the
                // last captured touch is gone, so a second finger lifting first keeps it pressed.
                if (touchImage.TouchesCaptured.Count() == 0)
                {
                    touchImage.onOnwijsDeactivated();
                }
            }
        }

        /// <summary>
        /// raises the OnwijsTouchMoved with the mouse position as parameter
        /// </summary>
        private void TouchImage_MouseMove(object sender, MouseEventArgs e)
        {
            TouchImage touchImage = sender as TouchImage;

            if (touchImage != null)
            {
                if (touchImage.PressedByMouse)
                {
                    Point pos = e.GetPosition(touchImage);
                    // Despite its name, FirstTouchPos tracks the latest position while the image
                    // is pressed.
                    touchImage.FirstTouchPos = pos;
                    this.onOnwijsTouchMoved(pos);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// raises the OnwijsTouchMoved with touch as parameter
        /// </summary>
        private void TouchImage_TouchMove(object sender, TouchEventArgs e)
        {
            TouchImage touchImage = sender as TouchImage;

            if (touchImage != null)
            {
                Point pos = e.GetTouchPoint(touchImage).Position;
                // Every touch move updates the position and is marked handled, whether or not the
                // image is activated.
                touchImage.FirstTouchPos = pos;

                this.onOnwijsTouchMoved(pos);
                e.Handled = true;
            }
        }
    }
}
