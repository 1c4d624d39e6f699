/*
 * Turns mouse input into WPF touch input. RegisterEvents hooks the main window's mouse events. A
 * press creates and activates a single static MouseTouchDevice and reports touch down, and moves
 * with the left button held report touch moves. Mouse up, leave or lost capture report touch up
 * and discard the device. Events that carry a StylusDevice are skipped. GetTouchPoint maps the
 * stored window position into the coordinates of the element WPF asks about.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace TortaRio
{
	public class MouseTouchDevice : TouchDevice
	{

		/// <summary>
		/// The one device in use; null when no press is in progress.
		/// </summary>
		private static MouseTouchDevice device;

		public Point Position { get; set; }

		/// <summary>
		/// Hooks Application.Current.MainWindow, not root, and does nothing if no main window is
		/// set yet.
		/// </summary>
		public static void RegisterEvents(FrameworkElement root)
		{

			Window win = Application.Current.MainWindow;

			if (win != null)
			{
				win.PreviewMouseDown += new MouseButtonEventHandler(MouseDown);
				win.PreviewMouseMove += new MouseEventHandler(MouseMove);
				win.PreviewMouseUp += new MouseButtonEventHandler(MouseUp);
				win.LostMouseCapture += new MouseEventHandler(LostMouseCapture);

				// MouseUp is handled on both the preview and bubbling events; whichever runs
				// second finds device null and does nothing.
				win.MouseUp += new MouseButtonEventHandler(MouseUp);
				win.MouseLeave += new MouseEventHandler(MouseLeave);
			}
		}

		protected override void OnCapture(IInputElement element, CaptureMode captureMode)
		{
			base.OnCapture(element, captureMode);
		}

		private static void MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.StylusDevice == null)
			{
				if (IsCaptured(e) == true)
				{
					// Als null - pointer van device gelijk is aan null pointer van event, dan automatische colision, 
					// en geeen aanpassing nodg 
					// i.d.g. vang deze niet en devices worden steeds nieuw aakgemaak
					device.Position = e.GetPosition(null);

				}
				else
				{
					// Maak nieuwe device
					if ((device != null) && (device.IsActive))
					{
						// An earlier device that is still active is reported up and deactivated
						// before the new one starts.
						device.ReportUp();
						device.Deactivate();

						// Als je de vorige device niet ontkoppeld, dan wordt de event toch bij de vorige device meegegeven
						device = null;
					}

					device = new MouseTouchDevice(e.MouseDevice.GetHashCode());
					device.SetActiveSource((PresentationSource)e.MouseDevice.ActiveSource);
					device.Position = e.GetPosition(null);
					device.Activate();
					device.ReportDown();
				}
			}
		}

		/// <summary>
		/// True when a device is active on the same presentation source as the event and its
		/// captured element differs from that source; in that case MouseDown only updates the
		/// position.
		/// </summary>
		private static bool IsCaptured(MouseButtonEventArgs e)
		{
			return (device != null) && 
				(device.IsActive) && 
				(device.ActiveSource == (PresentationSource)e.Device.ActiveSource) && 
				(device.Captured != e.Device.ActiveSource);
		}

		private static void MouseMove(object sender, MouseEventArgs e)
		{
			if (e.StylusDevice == null)
			{
				if ((device != null) && (device.IsActive))
				{
					// Moving without the left button releases touch capture but leaves the device
					// active.
					if (e.MouseDevice.LeftButton != MouseButtonState.Pressed)
					{
						device.Capture(null);
					}
					else
					{
						device.Position = e.GetPosition(null);
						device.ReportMove();
					}
				}
			}
		}

		private static void MouseMoveWindow(object sender, MouseEventArgs e)
		{

			if (e.StylusDevice == null)
			{

				if ((device != null) && (device.IsActive))
				{
					device.Position = e.GetPosition(null);
					device.ReportMove();

				}

			}
		}

		private static void MouseUp(object sender, MouseButtonEventArgs e)
		{
			if (e.StylusDevice == null)
				LostMouseCapture(sender, e);
		}

		private static void LostMouseCapture(object sender, MouseEventArgs e)
		{
			if (e.StylusDevice == null)
			{
				if ((device != null) && (device.IsActive))
				{
					device.Position = e.GetPosition(null);
					device.ReportUp();
					device.Deactivate();
					device = null;
				}
			}
		}

		private static void MouseLeave(object sender, MouseEventArgs e)
		{
			if (e.StylusDevice == null)
				LostMouseCapture(sender, e);
		}


		#region Overrides

		public MouseTouchDevice(int deviceId)
			: base(deviceId)
		{
			Position = new Point();
		}

		public override TouchPointCollection GetIntermediateTouchPoints(IInputElement relativeTo)
		{
			return new TouchPointCollection();
		}

		/// <summary>
		/// Returns null when the position cannot be transformed into relativeTo; with no relativeTo
		/// the window position is used unchanged.
		/// </summary>
		public override TouchPoint GetTouchPoint(IInputElement relativeTo)
		{
			TouchPoint point = null;
			Point pos = this.Position;
			if (relativeTo != null)
			{
				if (TryTransformToDescendant(relativeTo, ref pos))
				{
					point = CreateMoveTouchPoint(pos);
				}
				else
				{
					point = null;
				}
			}
			else
			{
				point = CreateMoveTouchPoint(pos);
			}
			return point;
		}
		private TouchPoint CreateMoveTouchPoint(Point p)
		{
			// Every point is a 1 by 1 rectangle at the position, with the Move action.
			Rect rect = new Rect(p, new System.Windows.Size(1, 1));
			TouchPoint point = new TouchPoint(this, p, rect, TouchAction.Move);
			return point;
		}

		#endregion

		#region Helper functions

		/// <summary>
		/// Any exception, such as a relativeTo that is not a Visual under the root visual, gives
		/// false and leaves pos unchanged.
		/// </summary>
		private bool TryTransformToDescendant(IInputElement relativeTo, ref Point pos)
		{

			bool IsSuccess = false;

			try
			{
				pos = this.ActiveSource.RootVisual.TransformToDescendant((Visual)relativeTo).Transform(pos);
				IsSuccess = true;
			}
			catch
			{
				IsSuccess = false;
			}

			return IsSuccess;

		}

		#endregion

	}
}
