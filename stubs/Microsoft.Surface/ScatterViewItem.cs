// Stands in for the Microsoft Surface SDK 2.0 (a touch-table device SDK that no registry serves); it does no device work.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Microsoft.Surface.Presentation.Controls
{
    /// <summary>
    /// An item that can be moved, turned and sized on a ScatterView, by WPF's own touch
    /// manipulations and by dragging with the mouse.
    /// </summary>
    public class ScatterContentControlBase : ContentControl
    {
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register("Center", typeof(Point), typeof(ScatterContentControlBase),
            new FrameworkPropertyMetadata(new Point(double.NaN, double.NaN), FrameworkPropertyMetadataOptions.AffectsParentArrange));
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(double), typeof(ScatterContentControlBase),
            new FrameworkPropertyMetadata(0.0, OnOrientationChanged));
        internal static readonly DependencyPropertyKey ActualCenterPropertyKey = DependencyProperty.RegisterReadOnly("ActualCenter", typeof(Point), typeof(ScatterContentControlBase),
            new FrameworkPropertyMetadata(new Point(double.NaN, double.NaN)));
        public static readonly DependencyProperty ActualCenterProperty = ActualCenterPropertyKey.DependencyProperty;
        static readonly DependencyPropertyKey ActualOrientationPropertyKey = DependencyProperty.RegisterReadOnly("ActualOrientation", typeof(double), typeof(ScatterContentControlBase),
            new FrameworkPropertyMetadata(0.0));
        public static readonly DependencyProperty ActualOrientationProperty = ActualOrientationPropertyKey.DependencyProperty;
        public static readonly DependencyProperty CanMoveProperty = DependencyProperty.Register("CanMove", typeof(bool), typeof(ScatterContentControlBase), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty CanRotateProperty = DependencyProperty.Register("CanRotate", typeof(bool), typeof(ScatterContentControlBase), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty CanScaleProperty = DependencyProperty.Register("CanScale", typeof(bool), typeof(ScatterContentControlBase), new FrameworkPropertyMetadata(true));
        /// <summary>Slowing of a flung item, in device-independent pixels per ms².</summary>
        public static readonly DependencyProperty DecelerationProperty = DependencyProperty.Register("Deceleration", typeof(double), typeof(ScatterContentControlBase), new FrameworkPropertyMetadata(0.001));
        /// <summary>Slowing of a spun item, in degrees per ms².</summary>
        public static readonly DependencyProperty AngularDecelerationProperty = DependencyProperty.Register("AngularDeceleration", typeof(double), typeof(ScatterContentControlBase), new FrameworkPropertyMetadata(0.0003));
        public static readonly DependencyProperty ContainerStaysActiveProperty = DependencyProperty.Register("ContainerStaysActive", typeof(bool), typeof(ScatterContentControlBase), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsContainerActiveProperty = DependencyProperty.Register("IsContainerActive", typeof(bool), typeof(ScatterContentControlBase),
            new FrameworkPropertyMetadata(false, OnIsContainerActiveChanged));
        public static readonly DependencyProperty IsTopmostOnActivationProperty = DependencyProperty.Register("IsTopmostOnActivation", typeof(bool), typeof(ScatterContentControlBase), new FrameworkPropertyMetadata(true));
        /// <summary>
        /// Stored only: this stub draws no activation look, while the SDK's item shows one when
        /// this is true.
        /// </summary>
        public static readonly DependencyProperty ShowsActivationEffectsProperty = DependencyProperty.Register("ShowsActivationEffects", typeof(bool), typeof(ScatterContentControlBase), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty ZIndexProperty = DependencyProperty.Register("ZIndex", typeof(int), typeof(ScatterContentControlBase),
            new FrameworkPropertyMetadata(0, (d, e) => Panel.SetZIndex((UIElement)d, (int)e.NewValue)));

        public static readonly RoutedEvent ContainerActivatedEvent = EventManager.RegisterRoutedEvent("ContainerActivated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ScatterContentControlBase));
        public static readonly RoutedEvent ContainerDeactivatedEvent = EventManager.RegisterRoutedEvent("ContainerDeactivated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ScatterContentControlBase));
        public static readonly RoutedEvent ContainerManipulationStartedEvent = EventManager.RegisterRoutedEvent("ContainerManipulationStarted", RoutingStrategy.Bubble, typeof(ContainerManipulationStartedEventHandler), typeof(ScatterContentControlBase));
        public static readonly RoutedEvent ContainerManipulationCompletedEvent = EventManager.RegisterRoutedEvent("ContainerManipulationCompleted", RoutingStrategy.Bubble, typeof(ContainerManipulationCompletedEventHandler), typeof(ScatterContentControlBase));

        readonly RotateTransform _rotation = new RotateTransform();
        Point _mouseStart;

        public ScatterContentControlBase()
        {
            RenderTransform = _rotation;
            RenderTransformOrigin = new Point(0.5, 0.5);
            IsManipulationEnabled = true;
        }

        public Point Center { get { return (Point)GetValue(CenterProperty); } set { SetValue(CenterProperty, value); } }
        public double Orientation { get { return (double)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
        public Point ActualCenter { get { return (Point)GetValue(ActualCenterProperty); } }
        public double ActualOrientation { get { return (double)GetValue(ActualOrientationProperty); } }
        public bool CanMove { get { return (bool)GetValue(CanMoveProperty); } set { SetValue(CanMoveProperty, value); } }
        public bool CanRotate { get { return (bool)GetValue(CanRotateProperty); } set { SetValue(CanRotateProperty, value); } }
        public bool CanScale { get { return (bool)GetValue(CanScaleProperty); } set { SetValue(CanScaleProperty, value); } }
        public double Deceleration { get { return (double)GetValue(DecelerationProperty); } set { SetValue(DecelerationProperty, value); } }
        public double AngularDeceleration { get { return (double)GetValue(AngularDecelerationProperty); } set { SetValue(AngularDecelerationProperty, value); } }
        public bool ContainerStaysActive { get { return (bool)GetValue(ContainerStaysActiveProperty); } set { SetValue(ContainerStaysActiveProperty, value); } }
        public bool IsContainerActive { get { return (bool)GetValue(IsContainerActiveProperty); } set { SetValue(IsContainerActiveProperty, value); } }
        public bool IsTopmostOnActivation { get { return (bool)GetValue(IsTopmostOnActivationProperty); } set { SetValue(IsTopmostOnActivationProperty, value); } }
        public bool ShowsActivationEffects { get { return (bool)GetValue(ShowsActivationEffectsProperty); } set { SetValue(ShowsActivationEffectsProperty, value); } }
        public int ZIndex { get { return (int)GetValue(ZIndexProperty); } set { SetValue(ZIndexProperty, value); } }

        /// <summary>Center once set, else where the ScatterView placed the item.</summary>
        Point CurrentCenter
        {
            get { return double.IsNaN(Center.X) ? ActualCenter : Center; }
        }

        public event RoutedEventHandler ContainerActivated { add { AddHandler(ContainerActivatedEvent, value); } remove { RemoveHandler(ContainerActivatedEvent, value); } }
        public event RoutedEventHandler ContainerDeactivated { add { AddHandler(ContainerDeactivatedEvent, value); } remove { RemoveHandler(ContainerDeactivatedEvent, value); } }
        public event ContainerManipulationStartedEventHandler ContainerManipulationStarted { add { AddHandler(ContainerManipulationStartedEvent, value); } remove { RemoveHandler(ContainerManipulationStartedEvent, value); } }
        public event ContainerManipulationCompletedEventHandler ContainerManipulationCompleted { add { AddHandler(ContainerManipulationCompletedEvent, value); } remove { RemoveHandler(ContainerManipulationCompletedEvent, value); } }

        static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (ScatterContentControlBase)d;
            item._rotation.Angle = (double)e.NewValue;
            item.SetValue(ActualOrientationPropertyKey, e.NewValue);
        }

        static void OnIsContainerActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (ScatterContentControlBase)d;
            if ((bool)e.NewValue)
            {
                if (item.IsTopmostOnActivation)
                {
                    item.BringToTop();
                }
                item.RaiseEvent(new RoutedEventArgs(ContainerActivatedEvent, item));
            }
            else
            {
                item.RaiseEvent(new RoutedEventArgs(ContainerDeactivatedEvent, item));
            }
        }

        void BringToTop()
        {
            var panel = VisualTreeHelper.GetParent(this) as Panel;
            int top = panel == null ? int.MinValue : panel.Children.OfType<UIElement>().Where(child => child != this).Select(Panel.GetZIndex).DefaultIfEmpty(int.MinValue).Max();
            if (top >= ZIndex)
            {
                ZIndex = top + 1;
            }
        }

        /// <summary>Puts the item above (Topmost) the other items of its ScatterView.</summary>
        public void SetRelativeZIndex(RelativeScatterViewZIndex relativeZIndex)
        {
            // The argument is ignored; every call moves the item above its siblings.
            BringToTop();
        }

        protected override void OnPreviewTouchDown(TouchEventArgs e)
        {
            base.OnPreviewTouchDown(e);
            IsContainerActive = true;
        }

        protected override void OnTouchUp(TouchEventArgs e)
        {
            base.OnTouchUp(e);
            Deactivate(e.TouchDevice);
        }

        protected override void OnLostTouchCapture(TouchEventArgs e)
        {
            base.OnLostTouchCapture(e);
            Deactivate(e.TouchDevice);
        }

        /// <summary>Ends the activation once no touch (but the one leaving) and no mouse holds the item.</summary>
        void Deactivate(TouchDevice leaving)
        {
            if (!ContainerStaysActive && !IsMouseCaptured && TouchesCaptured.All(t => t == leaving))
            {
                IsContainerActive = false;
            }
        }

        protected override void OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            base.OnManipulationStarting(e);
            e.ManipulationContainer = VisualTreeHelper.GetParent(this) as IInputElement;
            e.Mode = (CanMove ? ManipulationModes.Translate : ManipulationModes.None)
                | (CanRotate ? ManipulationModes.Rotate : ManipulationModes.None)
                | (CanScale ? ManipulationModes.Scale : ManipulationModes.None);
            e.Handled = true;
        }

        protected override void OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            base.OnManipulationStarted(e);
            RaiseEvent(new ContainerManipulationStartedEventArgs(ContainerManipulationStartedEvent, this));
        }

        protected override void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            base.OnManipulationDelta(e);
            ManipulationDelta delta = e.DeltaManipulation;
            Center = CurrentCenter + delta.Translation;
            Orientation += delta.Rotation;
            if (delta.Scale.X != 1)
            {
                Width = ActualWidth * delta.Scale.X;
                Height = ActualHeight * delta.Scale.X;
            }
            e.Handled = true;
        }

        protected override void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            base.OnManipulationInertiaStarting(e);
            e.TranslationBehavior.DesiredDeceleration = Deceleration;
            e.RotationBehavior.DesiredDeceleration = AngularDeceleration;
            e.Handled = true;
        }

        protected override void OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            base.OnManipulationCompleted(e);
            RaiseEvent(new ContainerManipulationCompletedEventArgs(ContainerManipulationCompletedEvent, this));
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (e.ChangedButton == MouseButton.Left && e.StylusDevice == null && CaptureMouse())
            {
                _mouseStart = e.GetPosition(VisualTreeHelper.GetParent(this) as IInputElement);
                IsContainerActive = true;
                RaiseEvent(new ContainerManipulationStartedEventArgs(ContainerManipulationStartedEvent, this));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseCaptured && e.StylusDevice == null && CanMove)
            {
                Point position = e.GetPosition(VisualTreeHelper.GetParent(this) as IInputElement);
                Center = CurrentCenter + (position - _mouseStart);
                _mouseStart = position;
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (IsMouseCaptured && e.StylusDevice == null)
            {
                ReleaseMouseCapture();
            }
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            Deactivate(null);
            RaiseEvent(new ContainerManipulationCompletedEventArgs(ContainerManipulationCompletedEvent, this));
        }
    }

    /// <summary>The container that a ScatterView makes for each item.</summary>
    public class ScatterViewItem : ScatterContentControlBase
    {
        static ScatterViewItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ScatterViewItem), new FrameworkPropertyMetadata(typeof(ScatterViewItem)));
        }
    }

    public enum RelativeScatterViewZIndex
    {
        Topmost
    }

    public delegate void ContainerManipulationStartedEventHandler(object sender, ContainerManipulationStartedEventArgs e);
    public delegate void ContainerManipulationCompletedEventHandler(object sender, ContainerManipulationCompletedEventArgs e);

    public class ContainerManipulationStartedEventArgs : RoutedEventArgs
    {
        public ContainerManipulationStartedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((ContainerManipulationStartedEventHandler)genericHandler)(genericTarget, this);
        }
    }

    public class ContainerManipulationCompletedEventArgs : RoutedEventArgs
    {
        public ContainerManipulationCompletedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((ContainerManipulationCompletedEventHandler)genericHandler)(genericTarget, this);
        }
    }
}
