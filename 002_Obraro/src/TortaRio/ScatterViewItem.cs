using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using InputManager = System.Windows.Input.InputManager;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace TortaRio
{
	/// <summary>
	/// A touch panel on a Canvas that can be moved, turned and resized. Position, turn and size are
	/// kept in the RenderTransform, and Center, Orientation, Width and Height are mirrored into it.
	/// </summary>
	public class ScatterViewItem : Canvas
    {
        #region Statics

        #region Routed events
        /// <summary>
        /// Both events bubble, so a parent can handle activation for all of its items in one place.
        /// </summary>
        public static readonly RoutedEvent ContainerActivatedEvent = EventManager.RegisterRoutedEvent("ContainerActivated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ScatterViewItem));
        public static readonly RoutedEvent ContainerDeactivatedEvent = EventManager.RegisterRoutedEvent("ContainerDeactivated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ScatterViewItem));
        #endregion
        #region Data bindings
        /// <summary>
        /// Starting width and height, so a new item is a 400 x 400 square.
        /// </summary>
        private const double cWidthCreate = 400;
        public static readonly DependencyProperty CenterProperty =
            DependencyProperty.Register("Center", typeof(Point), typeof(ScatterViewItem), new PropertyMetadata(new Point(0, 0)));
        /// <summary>
        /// The Shadow* properties are private copies, bound one way to the public values. Their
        /// change callbacks are how a change to a public value reaches the RenderTransform.
        /// </summary>
        private static readonly DependencyProperty ShadowCenterProperty =
            DependencyProperty.Register("ShadowCenter", typeof(Point), typeof(ScatterViewItem), new PropertyMetadata(new Point(0, 0), OnShadowCenterChanged));
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Double), typeof(ScatterViewItem), new PropertyMetadata(Convert.ToDouble(0.0), null));
        private static readonly DependencyProperty ShadowOrientationProperty =
            DependencyProperty.Register("ShadowOrientation", typeof(Double), typeof(ScatterViewItem), new PropertyMetadata(Convert.ToDouble(0.0), OnShadowOrientationChanged));
        private static readonly DependencyProperty ShadowWidthProperty =
            DependencyProperty.Register("ShadowWidth", typeof(Double), typeof(ScatterViewItem), new PropertyMetadata(Convert.ToDouble(0.0), OnShadowWidthChanged));
        private static readonly DependencyProperty ShadowHeightProperty =
            DependencyProperty.Register("ShadowHeight", typeof(Double), typeof(ScatterViewItem), new PropertyMetadata(Convert.ToDouble(0.0), OnShadowHeightChanged));
        #endregion
        public static readonly RoutedEvent MisanorSizeChangedEvent = EventManager.RegisterRoutedEvent(
            "MisanorSizeChanged", RoutingStrategy.Bubble, typeof(MisanorSizeChangedHandler), typeof(ScatterViewItem));
        #endregion
        #region Private and protected fields
        private FrameworkElement _content = null;
        private double _w0 = cWidthCreate;
        private double _h0 = cWidthCreate;
        /// <summary>
        /// Height divided by width. GetRefHeight and the matrix helpers work from _w0 and this
        /// ratio, so the two must be kept in step.
        /// </summary>
        private double _hw = 1.0;
        private Point _A0 = new Point();
        private Point _A0intern = new Point();
        private bool _isInManipulation = false;
		/// <summary>
		/// Starts at 1 x 1, so the first size report for any other size raises MisanorSizeChanged.
		/// </summary>
		private double _prevMisanorSizeChangedW = 1.0;
		private double _prevMisanorSizeChangedH = 1.0;
		#endregion
		#region Constructor
		public ScatterViewItem()
        {
            this.Background = Brushes.Transparent;
            this.IsTopmostOnActivation = true;
            this.IsContainerActive = false;
            this.CanRotate = true;
            this.CanScale = true;
            this.CanMove = true;
            this.Orientation = 0.0;
            this.Width = _w0;
            this.Height = _hw * _w0;
            this.Center = new Point(0, 0);
            // Offsetting by minus half the size puts the item's midpoint at the transform origin,
            // so Center means the midpoint.
            Matrix m = new Matrix()
            {
                OffsetX = -0.5 * _w0,
				OffsetY = -0.5 * _hw * _w0
			};

            this.RenderTransform = new MatrixTransform(m);
            // From here on, each change to one of the four public values runs its Shadow callback.
            SetShadowBinding(this, "Orientation", ShadowOrientationProperty);
            SetShadowBinding(this, "Width", ShadowWidthProperty);
            SetShadowBinding(this, "Height", ShadowHeightProperty);
            SetShadowBinding(this, "Center", ShadowCenterProperty);
            this.Orientation = 0.0;
            this.Width = _w0;
            this.Height = _hw * _w0;
            this.Center = new Point(0, 0);
             
            this.MaxWidth = Double.MaxValue;
            this.MaxHeight = Double.MaxValue;
            this.MinHeight = 0.0;
            this.MinWidth = 0.0;
            this.ManipulationCompleted += ScatterViewItem_ManipulationCompleted;
            this.Template = new ControlTemplate();
            // Without this, WPF raises no manipulation events for this element.
            this.IsManipulationEnabled = true;
		}
        #endregion
        #region Public properties
        public bool IsContainerActive { get; set; }
		public bool CanMove { get; set; }
		public bool CanScale { get; set; }
		public bool CanRotate { get; set; }
		public bool IsTopmostOnActivation { get; set; }
		/// <summary>
		/// Panel.ZIndex only takes effect when the parent is a Panel.
		/// </summary>
		public int ZIndex
        {
            get
            {
                return Panel.GetZIndex(this);
            }
            set
            {
                Panel.SetZIndex(this, value);
            }
        }
		public ScatterView ParentSV
        {
            get
            {
                // Null when the parent is not a ScatterView.
                return this.Parent as ScatterView;
            }
        }
        /// <summary>
        /// Sets base.Width and base.Height directly, so the limits and the manipulation check in
        /// the new Width and Height are skipped. Example: 400 x 300 gives _hw 0.75. A width of 0
        /// makes _hw infinite or NaN.
        /// </summary>
        protected void SetMisanorSize(double width, double height)
		{
			_w0 = width;
			_h0 = height;
            _hw = height / width;

            if (base.Width != _w0)
				base.Width = _w0;
			if (base.Height != _h0)
				base.Height = _h0;
			TryRaiseMisanorSizeChanged(width, height);
		}
        #region Content

        public FrameworkElement Content
        {
            get
            {
                return _content;
            }
            set
            {
                // The old content is detached before the new one is added, so it is not left as a
                // child of this panel.
                if (_content != null)
                    Remove<FrameworkElement>(_content);
                this.Children.Add(value);
                _content = value;
            }
        }

        protected virtual void SizeInnerControls()
        {
            if (_content != null)
            {
                _content.Width = _w0;
                _content.Height = _h0;
            }
        }

		#endregion
		#endregion
		#region Events
		public event ContainerManipulationStartedEventHandler ContainerManipulationStarted;
        public event ContainerManipulationDeltaEventHandler ContainerManipulationDelta;
        public event ContainerManipulationCompletedEventHandler ContainerManipulationCompleted;

        public event RoutedEventHandler ContainerActivated
        {
            add
            {
                this.AddHandler(ContainerActivatedEvent, value);
            }
            remove
            {
                this.RemoveHandler(ContainerActivatedEvent, value);
            }
        }
        public event RoutedEventHandler ContainerDeactivated
        {
            add
            {
                this.AddHandler(ContainerDeactivatedEvent, value);
            }
            remove
            {
                this.RemoveHandler(ContainerDeactivatedEvent, value);
            }
		}

		/// <summary>
		/// These are plain CLR events, not routed ones. They only fire when a handler is attached.
		/// </summary>
		public static void RaiseContainerManipulationStarted(ScatterViewItem misanor, ManipulationStartedEventArgs orgArgs)
        {
			if (misanor.ContainerManipulationStarted != null)
            {
                ContainerManipulationStartedEventArgs args = new ContainerManipulationStartedEventArgs(orgArgs);
                misanor.ContainerManipulationStarted(misanor, args);
            }


        }
        public static void RaiseContainerManipulationDelta(ScatterViewItem misanor, ManipulationDeltaEventArgs orgArgs)
        {
			if (misanor.ContainerManipulationDelta != null)
            {
                ContainerManipulationDeltaEventArgs args = new ContainerManipulationDeltaEventArgs(orgArgs);
                misanor.ContainerManipulationDelta(misanor, args);
            }

        }
        public static void RaiseContainerManipulationCompleted(ScatterViewItem misanor, ManipulationCompletedEventArgs orgArgs)
        {


            // The flag is cleared before the listeners run, so a Width, Height, Center or
            // Orientation they set is applied rather than ignored.
            SetIsInManipulation(misanor, false);
            if (misanor.ContainerManipulationCompleted != null)
            {
                ContainerManipulationCompletedEventArgs args = new ContainerManipulationCompletedEventArgs(orgArgs);
                misanor.ContainerManipulationCompleted(misanor, args);
            }

        }
        public static void RaiseContainerActivatedEvent(ScatterViewItem misanor)
        {
            if (misanor != null)
            {
                misanor.IsContainerActive = true;
                RoutedEventArgs args = new RoutedEventArgs(ContainerActivatedEvent);
                misanor.RaiseEvent(args);
            }
        }
        public static void RaiseContainerDeactivated(ScatterViewItem misanor)
        {
            if (misanor != null)
            {
                // IsContainerActive is updated before the event is raised, so handlers already see
                // the new state.
                misanor.IsContainerActive = false;
                if (misanor.IsTopmostOnActivation == true)
                    ScatterView.MoveActiveItemsUp(misanor);
                RoutedEventArgs args = new RoutedEventArgs(ContainerDeactivatedEvent);
                misanor.RaiseEvent(args);
            }
        }
        #endregion
        #region Methods
        #region Other methods
        public static double LimitSize(double maxSize, double minSize, double value)
        {
            double gefinal;
            // Values above maxSize become maxSize.
            if (value > maxSize)
            {
                gefinal = maxSize;
            }
            else if (value < minSize)
            {
                gefinal = minSize;
            }
            else
                gefinal = value;
            return gefinal;
        }
        #endregion
        #endregion
        #region Private and protected methods
        #region Rendering and data binding
        /// <summary>
        /// Rebuilds the transform from scratch: first the half-size offset, then the turn about the
        /// centre, then the move to the centre.
        /// </summary>
        private void SetMisanorTransformation(double curOrientation, Point curCenter)
        {
            Matrix m = new Matrix()
            {
                OffsetX = -0.5 * _w0,
                OffsetY = -0.5 * _h0
            };
            m = ScatterView.SetOrientation(m, curOrientation, curCenter);
            m = ScatterView.SetCenter(m, curCenter, _w0, _hw);
            this.RenderTransform = new MatrixTransform(m);
            Rect AABB = new Rect(this.RenderSize);
            this.LayoutTransform.TransformBounds(AABB);
        }
        private static void SetShadowBinding(ScatterViewItem item, string path, DependencyProperty shadowProperty)
        {
            Binding b = new Binding();
            b.Source = item;
            b.Path = new PropertyPath(path);
            b.Mode = BindingMode.OneWay;
            item.SetBinding(shadowProperty, b);
        }
        /// <summary>
        /// The largest uniform scale that keeps both MaxWidth and MaxHeight. Example: a 400 x 300
        /// item with MaxWidth 800 and MaxHeight 450 gives min(2, 1.5) = 1.5.
        /// </summary>
        public static double GetMaxScaling(ScatterViewItem misanor)
        {
            double gefinal = Double.MaxValue;
            if (misanor != null)
            {
                double w = GetRefWidth(misanor);
                double h = GetRefHeight(misanor);
                double wmaxchange = misanor.MaxWidth / w;
                double hmaxchange = misanor.MaxHeight / h;
                gefinal = Math.Min(wmaxchange, hmaxchange);
            }
            return gefinal;
        }
        /// <summary>
        /// The smallest uniform scale that keeps both minimums. Example: a 400 x 300 item with
        /// MinWidth 100 and MinHeight 150 gives max(0.25, 0.5) = 0.5.
        /// </summary>
        public static double GetMinScaling(ScatterViewItem misanor)
        {
            double gefinal = 0.0;
            if (misanor != null)
            {
                double w = GetRefWidth(misanor);
                double h = GetRefHeight(misanor);
                double wminchange = misanor.MinWidth / w;
                double hminchange = misanor.MinHeight / h;
                gefinal = Math.Max(wminchange, hminchange);
            }
            return gefinal;
        }
        protected double GetRefWidth()
        {
            return _w0;
        }
        protected double GetRefHeight()
        {
            return _h0;
        }
        public static double GetRefWidth(ScatterViewItem misanor)
        {
            double w = -1.0;
            if (misanor != null)
            {
                w = misanor._w0;
            }
            return w;
        }
        public static double GetRefHeight(ScatterViewItem misanor)
        {
            double h = -1.0;
            if (misanor != null)
            {
                h = misanor._w0 * misanor._hw;
            }
            return h;
        }
        public static void SetIsInManipulation(ScatterViewItem misanor, bool value)
        {
            if (misanor != null)
            {
                misanor._isInManipulation = value;
            }
        }
        protected static double GetHW(BitmapSource source)
        {
            double ghw = 1.0; // Default = vierkant
            if (source != null)
            {
                ghw = (double)source.PixelHeight / (double)source.PixelWidth;
                // 0/0 from an empty bitmap gives NaN, which falls back to 1.
                if (Double.IsNaN(ghw))
                {
                    ghw = 1.0;
                }
            }
            return ghw;
        }
        /// <summary>
        /// Detaches ctrl from a Panel, ItemsControl or Viewbox parent. A parent of any other type
        /// is left as it is. Always returns default(T).
        /// </summary>
        private static T Remove<T>(T ctrl) where T : FrameworkElement
        {
            {
                if (ctrl != null)
                {
                    Panel p1 = ctrl.Parent as Panel;
                    if (p1 != null)
                    {
                        p1.Children.Remove(ctrl);
                    }
                    else
                    {
                        ItemsControl p2 = ctrl.Parent as ItemsControl;
                        if (p2 != null)
                        {
                            p2.Items.Remove(ctrl);
                        }
                        else
                        {
                            Viewbox p3 = ctrl.Parent as Viewbox;
                            if (p3 != null)
                            {
                                p3.Child = null;
                            }
                        }
                    }
                }
                return default(T);
            }
        }
        #endregion
        #region Properties
        public Point Center
        {
            get
            {
                return (Point)this.GetValue(CenterProperty);
            }
            set
            {
                this.SetValue(CenterProperty, value);
            }
        }
        /// <summary>
        /// Read from the live transform, so during a gesture this can differ from Center.
        /// </summary>
        public Point ActualCenter
        {
            get { return GetCenterFromRenderTransform(); }
        }

        public Point GetCenterFromRenderTransform()
        {
            Matrix m = ScatterView.GetMatrix(this);
            return ScatterView.GetCenter(m, _w0, _hw);
        }
        public void SetCenterToRenderTransform(Point value)
        {
            Matrix m = ScatterView.GetMatrix(this);
            m = ScatterView.SetCenter(m, value, _w0, _hw);
            ScatterView.SetMatrix(this, m);
        }
        #region ShadowCenter
        private Point ShadowCenter
        {
            get
            {
                return (Point)this.GetValue(ShadowCenterProperty);
            }
            set
            {
                this.SetValue(ShadowCenterProperty, value);
            }
        }
        private static void OnShadowCenterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ScatterViewItem misanor = d as ScatterViewItem;
            if (misanor != null)
            {
                misanor.OnShadowCenterChanged(e);
            }
        }
		private void OnShadowCenterChanged(DependencyPropertyChangedEventArgs e)
		{

			// During a gesture touch drives the transform, and a bound value would overwrite it.
			if (!_isInManipulation)
			{
				Point newcenter = (Point)e.NewValue;
				SetCenterToRenderTransform(newcenter);
			}
			else
			{
				// Ignore
			}
		}
		#endregion
		#endregion
		#region Orientation
		public double Orientation
        {
            get
            {
                return (double)this.GetValue(OrientationProperty);
            }
            set
            {
                this.SetValue(OrientationProperty, value);
            }
        }
        private double GetOrientationFromRenderTransform()
        {
            Matrix m = ScatterView.GetMatrix(this);
            return ScatterView.GetOrientation(m);
        }
        /// <summary>
        /// The centre is read first, so the turn keeps the item's midpoint in place.
        /// </summary>
        public void SetOrientationToRenderTransform(Double value)
        {
            Matrix m = ScatterView.GetMatrix(this);
            Point center = ScatterView.GetCenter(m, _w0, _hw);
            m = ScatterView.SetOrientation(m, value, center);
            ScatterView.SetMatrix(this, m);
        }
        public Double ActualOrientation
        {
            get { return GetOrientationFromRenderTransform(); }
        }
        #region ShadowOrientation
        private Double ShadowOrientation
        {
            get
            {
                return (Double)this.GetValue(ShadowOrientationProperty);
            }
            set
            {
                this.SetValue(ShadowOrientationProperty, value);
            }
        }
        private static void OnShadowOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ScatterViewItem misanor = d as ScatterViewItem;
            if (misanor != null)
            {
                misanor.OnShadowOrientationChanged(e);
            }
        }
		private void OnShadowOrientationChanged(DependencyPropertyChangedEventArgs e)
		{

			if (!_isInManipulation)
			{
				Double newOrientation = (Double)e.NewValue;
				SetOrientationToRenderTransform(newOrientation);
			}
		}
		#endregion
		#endregion
		#region Width and height
		public new Double Width
		{
			get
			{
				double w = base.Width;
				// During a gesture base.Width stays at the size from before the gesture and the
				// scale lives in the matrix, so the current width is read from the matrix.
				if (_isInManipulation)
				{
					w = GetWidthFromRenderTransform();
				}
				return w;
			}
			set
			{
				// Writes are dropped, not queued, while a gesture runs.
				if (_isInManipulation)
				{
					// Ignore
				}
				else
				{
					double limited = LimitSize(this.MaxWidth, this.MinWidth, value);
					base.Width = limited;
				}
			}

		}
		public new Double Height
		{
			get
			{
                double h = base.Height;
				if (_isInManipulation)
				{
					h = GetHeightFromRenderTransform();
				}
				return h;
			}
			set
			{
				if (_isInManipulation)
				{
					// ignore
				}
				else
				{
					double limited = LimitSize(this.MaxHeight, this.MinHeight, value);
                    base.Height = limited;
                }
			}
		}

		private double GetWidthFromRenderTransform()
        {
            // Transformation links boven hoek
            Matrix m = ScatterView.GetMatrix(this);
            return ScatterView.GetWidth(m, _w0);
        }
        private double GetHeightFromRenderTransform()
        {
            // Transformation links boven hoek
            Matrix m = ScatterView.GetMatrix(this);
            return ScatterView.GetHeight(m, _w0, _hw);
        }
        private void ProcessNewWidth(double value)
        {
            SetMisanorSize(value, _h0);
            SetMisanorTransformation(Orientation, Center);
            SizeInnerControls();
        }
        private void ProcessNewHeight(double value)
        {
            SetMisanorSize(_w0, value);
            SetMisanorTransformation(Orientation, Center);
            SizeInnerControls();
        }
        private Double ShadowWidth
        {
            get
            {
                return (Double)this.GetValue(ShadowWidthProperty);
            }
            set
            {
                this.SetValue(ShadowWidthProperty, value);
            }
        }
        private static void OnShadowWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ScatterViewItem misanor = d as ScatterViewItem;
            if (misanor != null)
            {
                misanor.OnShadowWidthChanged(e);
            }
        }
		private void OnShadowWidthChanged(DependencyPropertyChangedEventArgs e)
		{

			if (!_isInManipulation)
			{
				Double newWidth = (Double)e.NewValue;
				ProcessNewWidth(newWidth);
			}
		}
		private Double ShadowHeight
		{
			get
			{
				return (Double)this.GetValue(ShadowHeightProperty);
			}
			set
			{
				this.SetValue(ShadowHeightProperty, value);
			}
		}
		private static void OnShadowHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ScatterViewItem misanor = d as ScatterViewItem;
            if (misanor != null)
            {
                misanor.OnShadowHeightChanged(e);
            }
        }
        private void OnShadowHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            Double newHeight = (Double)e.NewValue;
            if (!_isInManipulation)
            {
                ProcessNewHeight(newHeight);
            }

        }
        #endregion
        #region Overriden events and methods
        protected override void OnGotTouchCapture(TouchEventArgs e)
        {
            base.OnGotTouchCapture(e);
            this.IsEenpuntsRotatie = this.InventEenpuntsRotatie();
            // Activation is raised only for the first touch (count goes from 0 to 1).
            if (this.TouchesCaptured.Count() == 1)
                RaiseContainerActivatedEvent(this);
        }
        protected override void OnLostTouchCapture(TouchEventArgs e)
        {
            base.OnLostTouchCapture(e);
            this.IsEenpuntsRotatie = this.InventEenpuntsRotatie();
            // Deactivation is raised only when the last touch is released.
            if (this.TouchesCaptured.Count() == 0)
                RaiseContainerDeactivated(this);
        }
        #endregion
        #region Event respons of this
        private void ScatterViewItem_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Deferred to ContextIdle, so it runs after the pending input and layout work of the
            // gesture.
            this.Dispatcher.BeginInvoke((Action)(() => ResetRenderTransform()), DispatcherPriority.ContextIdle, null);
        }
        /// <summary>
        /// Folds the gesture's scale into real width and height and rebuilds an unscaled transform.
        /// </summary>
        private void ResetRenderTransform()
        {
            // All four values are read before SetMisanorSize, because the Get* helpers use _w0 and
            // _hw, which SetMisanorSize changes.
            double wnieuw = GetWidthFromRenderTransform();
            double hnieuw = GetHeightFromRenderTransform();
            Point centernieuw = GetCenterFromRenderTransform();
            double onieuw = GetOrientationFromRenderTransform();
            SetMisanorSize(wnieuw, hnieuw);
            SizeInnerControls();
            Matrix m = new Matrix()
            {
                OffsetX = -0.5 * _w0,
                OffsetY = -0.5 * _hw * _w0
            };
            m = ScatterView.SetOrientation(m, onieuw, centernieuw);
            m = ScatterView.SetCenter(m, centernieuw, _w0, _hw);
            this.RenderTransform = new MatrixTransform(m);
            Rect AABB = new Rect(this.RenderSize);
            this.LayoutTransform.TransformBounds(AABB);
        }
        #endregion
        #region
        public bool IsEenpuntsRotatie { get; private set; }
		private double _eenPuntInsenitivity = 0.1;
        /// <summary>
        /// The setter stores value / 200, so the getter does not return what was set. Setting 20
        /// reads back as 0.1.
        /// </summary>
        public double EenPuntInsenitivity
        {
            get
            {
                return _eenPuntInsenitivity;
            }
            set
            {
                _eenPuntInsenitivity = value / 200.0;
            }
        }
        /// <summary>
        /// One-finger rotation applies only with exactly one touch placed away from the middle.
        /// Example: width 400, touch at x = 250 gives |250 − 200| / 400 = 0.125 &gt; 0.1, so it
        /// turns.
        /// </summary>
        public bool InventEenpuntsRotatie()
        {
            bool gefinal = false;
            if (this.TouchesCaptured.Count() == 1)
            {
                TouchDevice tc = this.TouchesCaptured.FirstOrDefault();
                if (tc != null)
                {
                    double wlocal = this.Width;
                    double hlocal = this.Height;
                    Point plokaal = tc.GetTouchPoint(this).Position; // Is okay (is in plocal). Om de een of andere reden wordt Position niet goed verkend in Sviitem.
                    if (Math.Abs(plokaal.X - 0.5 * wlocal) / wlocal > _eenPuntInsenitivity ||
                        Math.Abs(plokaal.Y - 0.5 * hlocal) / hlocal > _eenPuntInsenitivity)
                    {
                        gefinal = true;
                        // The grab point is stored in parent coordinates for the angle and in item
                        // coordinates for the centre.
                        _A0 = GetPos(tc);
                        _A0intern = plokaal;
                    }
                }
            }
            return gefinal;
        }
        /// <summary>
        /// Adds the angle the finger has swept around center0 since the last call. Example: 350 +
        /// 20 gives (350 + 20 + 360) % 360 = 10.
        /// </summary>
        public double GetEenpuntsRotatieO(Point center0, double orientatie0)
        {
            double gefinal;
            if (!this.IsEenpuntsRotatie)
            {
                gefinal = orientatie0;
            }
            else
            {
                TouchDevice tc = this.TouchesCaptured.FirstOrDefault();
                Point A1 = GetPos(tc);

                Vector P0 = PointUtils.Subtract(this._A0, center0);
                Vector P1 = PointUtils.Subtract(A1, center0);

                double hoek = Vector.AngleBetween(P0, P1);
                gefinal = (orientatie0 + hoek + 360) % 360;
                // Each call measures only the step since the previous call.
                this._A0 = A1;
            }
            return gefinal;
        }
        /// <summary>
        /// Moves the centre so the grabbed spot stays under the finger. The vector from that spot
        /// to the midpoint, both in parent coordinates, is added to the finger position.
        /// </summary>
        public Point GetEenpuntsRotatieCenter(double w, double h)
        {
            Point gefinal;
            if (!this.IsEenpuntsRotatie)
            {
                gefinal = this.Center;
            }
            else
            {
                TouchDevice tc = this.TouchesCaptured.FirstOrDefault();
                Point plos = GetPos(tc); // Is okay (is in plocal). Om de een of andere reden wordt Position niet goed verkend in Sviitem.
                Point paktuele = this.TransformToVisual(this.Parent as Canvas).Transform(this._A0intern); // Dit aktuele punt
                Point p0 = this.TransformToVisual(this.Parent as Canvas).Transform(new Point(0.5 * w, 0.5 * h)); // Dit midden oorspronkelijk object
                Vector plv1 = Point.Subtract(p0, paktuele);
                gefinal = PointUtils.Add(plos, plv1);
            }
            return gefinal;
        }
        private Point GetPos(TouchDevice device)
        {

            Point gefinal;
            if (device != null)
            {
                // Positions are in the parent Canvas's coordinates. With no touch device the
                // result is (0,0).
                gefinal = device.GetTouchPoint(this.Parent as Canvas).Position;
            }
            else
            {
                gefinal = new Point(0, 0);
            }
            return gefinal;
        }
        #endregion
        public event MisanorSizeChangedHandler MisanorSizeChanged
        {
            add
            {
                this.AddHandler(MisanorSizeChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(MisanorSizeChangedEvent, value);
            }
        }

        public static void TryRaiseMisanorSizeChanged(ScatterViewItem misanor, double width, double height)
        {
            if (misanor != null)
            {
                misanor.TryRaiseMisanorSizeChanged(width, height);
            }
        }

        protected void TryRaiseMisanorSizeChanged(double width, double height)
        {
            Size prev = new Size(_prevMisanorSizeChangedW, _prevMisanorSizeChangedH);
            Size next = new Size(width, height);
            // Raises only on a real change. The stored previous size is updated every time.
            bool raise = !Size.Equals(prev, next);
            if (raise)
            {
                OnMisanorSizeChanged(prev, next);
            }
            _prevMisanorSizeChangedW = width;
            _prevMisanorSizeChangedH = height;
        }

        protected virtual void OnMisanorSizeChanged(Size prevSize, Size newSize)
        {
            MisanorSizeChangedEventArgs args = new MisanorSizeChangedEventArgs(MisanorSizeChangedEvent, prevSize, newSize);
            this.RaiseEvent(args);
        }



        #endregion
        #region TEMP WILLEKEURIG
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public bool ContainerStaysActive { get; set; }
        public double Deceleration { get; set; }
        public double AngularDeceleration { get; set; }
        public bool ShowsActivationEffects { get; set; }
        public void SetRelativeZIndex(RelativeScatterViewZIndex relativeIndex)
        {
        }
        public ControlTemplate Template { get; set; }
        public void CancelManipulation()
        {
        }
		#endregion
		public SingleInputRotationMode SingleInputRotationMode { get; set; }

		public virtual FrameworkElement TouchContainer
	    {
		    get { return this; }
		}

		public virtual bool IsAcceptTouch(Point p)
		{
			return IsOpMISANOR(p);
		}

		private bool IsOpMISANOR(Point p)
		{
			// p is in item coordinates. The edges count as inside. A subclass can narrow the area
			// by overriding TouchContainer.
			return (p.X >= 0 && p.Y >= 0 && p.X <= this.TouchContainer.Width && p.Y <= this.TouchContainer.Height);
		}
	}
}
