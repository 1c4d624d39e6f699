/*
 * Makes a target control follow a source control. When bound, it records the target's offset from
 * the source in center and orientation, plus its width ratio. WPF bindings then push the source's
 * Center, Orientation and Width, and for two ScatterViewItems with the same parent also its
 * ZIndex, into this object's dependency properties. Each change callback calls Positioneer, which
 * turns and scales the recorded center offset and reapplies the orientation offset and width
 * ratio, so the target keeps its relative place as the source moves, turns or resizes. Nothing
 * follows until CreateBind is called with a source; RemoveBind and Vernietig clear the bindings.
 */
using System.Windows;
using Microsoft.Surface.Presentation.Controls;
using System.Windows.Data;

namespace Obraro
{
	public class MisanorBinder: DependencyObject , IWisbaar
	{

		//----------------------------SourceCenter=---------------

		//------------------Sourcecontrol eigenschappen die aangehangen worden aan een targetcontrol
		public static readonly DependencyProperty SourceCenterProperty =
			DependencyProperty.Register("SourceCenter",
			typeof(Point),
			typeof(MisanorBinder),
			new PropertyMetadata(new Point(0, 0), new PropertyChangedCallback(SourceCenterChanged)));

		public Point SourceCenter
		{
			get { return (Point)GetValue(SourceCenterProperty); }
			set { SetValue(SourceCenterProperty, value); }
		}

		//----------------------------SourceOrientatie---------------

		// propertie sourceOrientatie (sync met target control) StartOrientatie
		public static readonly DependencyProperty SourceOrientationProperty =
			DependencyProperty.Register("SourceOrientation",
			typeof(double),
			typeof(MisanorBinder),
			new PropertyMetadata(0.0, new PropertyChangedCallback(SourceOrientationChanged)));

		public double SourceOrientation
		{
			get { return (double)GetValue(SourceOrientationProperty); }
			set { SetValue(SourceOrientationProperty, value); }
		}

		//----------------------------SourceWidth---------------
		public static readonly DependencyProperty SourceWidthProperty =
			DependencyProperty.Register("SourceWidth",
			typeof(double),
			typeof(MisanorBinder),
			new PropertyMetadata(double.NaN, new PropertyChangedCallback(SourceWidthChanged)));

		public double SourceWidth
		{
			get { return (double)GetValue(SourceWidthProperty); }
			set { SetValue(SourceWidthProperty, value); }
		}

		//----------------------------SourceZindex---------------
		public static readonly DependencyProperty SourceZindexProperty =
			DependencyProperty.Register("SourceZindex",
			typeof(int),
			typeof(MisanorBinder),
			new PropertyMetadata(0, new PropertyChangedCallback(SourceZindexChanged)));

		public int SourceZindex
		{
			get { return (int)GetValue(SourceZindexProperty); }
			set { SetValue(SourceZindexProperty, value); }
		}


		private Binding _bindingCenter;
		private Binding _bindingOrientation;
		private Binding _bindingWidth;
		private Binding _bindingZindex;

		/// <summary>
		/// These are the start values captured by BindToSource; Positioneer measures every later
		/// change against them.
		/// </summary>
		private Vector _deltaCenter = new Vector(0, 0);
		private double _deltaOrientation;
		private double _startOrientatieSource;
		/// <summary>
		/// This is the target width divided by the source width at bind time.
		/// </summary>
		private double _ratio;
		private double _startWidthSource;
		private int _deltaZindex;

		public FrameworkElement SourceCtrl { get; private set; }

		public FrameworkElement TargetCtrl { get; private set; }

		public MisanorBinder(FrameworkElement trg)
		{
			this.TargetCtrl = trg;
			this.SourceCtrl = null;
		}

		public void Vernietig()
		{
			BindingOperations.ClearAllBindings(this);

			this.TargetCtrl = null;
			this.SourceCtrl = null;
			this._bindingCenter = null;
			this._bindingOrientation = null;
			this._bindingWidth = null;
			this._bindingZindex = null;
		}

		public void CreateBind(FrameworkElement src)
		{
			// Clearing the width binding first returns SourceWidth to its NaN default. When
			// ClearAllBindings then resets center and orientation to their defaults, Positioneer
			// sees NaN and leaves the target where it is.
			BindingOperations.ClearBinding(this, SourceWidthProperty);
			BindingOperations.ClearAllBindings(this);

			this.SourceCtrl = null;

			this.BindToSource(src);
		}

		public void RemoveBind()
		{
			this.CreateBind(null);
		}

		// ReSharper disable once CyclomaticComplexity
		private void BindToSource(FrameworkElement src)
		{
			// With no target, or with a null source as passed by RemoveBind, nothing is bound and
			// SourceCtrl stays null.
			if ((this.TargetCtrl != null) && (src != null))
			{
				this.SourceCtrl = src;

				//controle voor de sourceitem
				var startCenTargetCtrl = Lib.Controls.GetCenter(this.TargetCtrl);
				var startOrientatieTargetCtrl = Lib.Controls.GetOrientation(this.TargetCtrl);
				var startwidthtargetCtrl = this.TargetCtrl.Width;

				var startCenSource = Lib.Controls.GetCenter(src);
				var startOrientatieSource = Lib.Controls.GetOrientation(src);
				var startWidthSource = src.Width;

				// This stores the target center minus the source center; e.g. target at (150,100)
				// and source at (100,100) give (50,0).
				this._deltaCenter = Point.Subtract(startCenTargetCtrl, startCenSource);
				this._deltaOrientation = startOrientatieTargetCtrl - startOrientatieSource;

				this._startOrientatieSource = startOrientatieSource;

				// For example, a target 50 wide and a source 100 wide give 0.5, so the target is
				// later kept at half the source's width.
				this._ratio = (double)startwidthtargetCtrl / startWidthSource;
				this._startWidthSource = startWidthSource;

				//SourceCenter bind
				this._bindingCenter = new Binding("Center") { Source = this.SourceCtrl };
				BindingOperations.SetBinding(this, SourceCenterProperty, this._bindingCenter);

				//SourceOrientatie bind
				this._bindingOrientation = new Binding("Orientation") { Source = this.SourceCtrl };
				BindingOperations.SetBinding(this, SourceOrientationProperty, this._bindingOrientation);

				//Sourcewidth
				this._bindingWidth = new Binding("Width") { Source = this.SourceCtrl };
				// Width is bound last, so the callbacks fired by the center and orientation
				// bindings still see NaN and skip. The width callback then computes a factor of 1
				// and no turn, which puts the target exactly where it already is.
				BindingOperations.SetBinding(this, SourceWidthProperty, this._bindingWidth);

				// ZIndex is only followed for two ScatterViewItems under the same parent, and the
				// target is then kept one below the source.
				if ((this.TargetCtrl is ScatterViewItem) && (src is ScatterViewItem) && (this.TargetCtrl.Parent == src.Parent))
				{
					//store deltaZindex
					this._deltaZindex = -1;

					//SourceZindex
					this._bindingZindex = new Binding("ZIndex") { Source = this.SourceCtrl };
					BindingOperations.SetBinding(this, SourceZindexProperty, this._bindingZindex);
				}

			}
		}

		/// <summary>
		/// Dependency property callbacks are static, so each one forwards to the instance whose
		/// value changed.
		/// </summary>
		private static void SourceCenterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			if (obj is MisanorBinder)
			{
				((MisanorBinder)obj).ProcesSourceCenterChanged(args);
			}
		}

		private static void SourceOrientationChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			if (obj is MisanorBinder)
			{
				((MisanorBinder)obj).ProcesSourceOrientationChanged(args);
			}
		}

		private static void SourceWidthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			if (obj is MisanorBinder)
			{
				((MisanorBinder)obj).ProcesSourceWidthChanged(args);
			}
		}

		private static void SourceZindexChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			if (obj is MisanorBinder)
			{
				((MisanorBinder)obj).ProcesSourceZindexChanged(args);
			}
		}

		private void ProcesSourceCenterChanged(DependencyPropertyChangedEventArgs args)
		{
			var point = (Point)args.NewValue;

			// Each handler passes the changed value and reads the other two from the current
			// properties, so the target is repositioned once per changed property.
			this.Positioneer(point, this.SourceOrientation, this.SourceWidth);
		}

		private void ProcesSourceOrientationChanged(DependencyPropertyChangedEventArgs args)
		{
			var orientation = (double)args.NewValue;

			this.Positioneer(this.SourceCenter, orientation, this.SourceWidth);
		}

		private void ProcesSourceWidthChanged(DependencyPropertyChangedEventArgs args)
		{
			var width = (double)args.NewValue;

			this.Positioneer(this.SourceCenter, this.SourceOrientation, width);
		}

		private void ProcesSourceZindexChanged(DependencyPropertyChangedEventArgs args)
		{
			var srcZidx = (int)args.NewValue;

			// For example, a source at ZIndex 5 puts the target at 4.
			var trgZidx = srcZidx + this._deltaZindex;

			var trgScv = this.TargetCtrl as ScatterViewItem;
			if (trgScv != null)
			{
				trgScv.ZIndex = trgZidx;
			}
		}

		private void Positioneer(Point srcCenter, double srcOrientation, double srcWidth)
		{
			// A NaN width means the width is not bound yet or has just been cleared, so the target
			// is left alone.
			if (double.IsNaN(srcWidth) == false)
			{
				//schaelfactor realtief t.o.v de oorspronkelijke breedte
				double factor = srcWidth / this._startWidthSource;
				var deltagrad = srcOrientation - this._startOrientatieSource;

				////De center moet worden geroteert
				Vector rotstart = Lib.Locaties.Rotate(this._deltaCenter, deltagrad);

				//en moet vervolgens worden geschaald
				rotstart = rotstart * factor;

				var newCenter = Point.Add(srcCenter, rotstart);

				// This keeps the bind-time difference: target 30 and source 10 give an offset of
				// 20, so a source at 50 puts the target at 70.
				var newrot = srcOrientation + this._deltaOrientation;

				var newWidth = (this._ratio) * srcWidth;
				Lib.Controls.Scale(this.TargetCtrl, newWidth);

				Lib.Controls.SetCenter(this.TargetCtrl, newCenter);
				Lib.Controls.SetOrientation(this.TargetCtrl, newrot);
			}
		}
	}
}
