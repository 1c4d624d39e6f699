using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace Obraro {
  /// <summary>
  /// Draws a band from the button anchor to a point on the MISANOR, and pulls the MISANOR back toward the
  /// anchor when it is released too far away.
  /// </summary>
  public class ElastiekManager : FrameworkElement, IWisbaar {

    public DefSpeler Definition { get; private set; }
    public ElastiekManager(ScatterViewItemBasis misanor, Canvas target, DefSpeler def) {
      _misanor = misanor;
      // The anchor is read once; the band does not follow later moves of the button.
      _knopCenter = def.Instance.Knop.Center;
      Definition = def;
      // tek 'm op.
      _line = new Line();
      target.Children.Add(_line);
      Lib.Controls.SetVisible(_line, false);

      _line.StrokeThickness = def.Elastiek.Breedte;
      _line.Opacity = def.Elastiek.Opacity;
      _line.X1 = _knopCenter.X;
      _line.Y1 = _knopCenter.Y;
      var brush = Lib.Images.LeesBitmapImage(def.Instance.Knop.ElastiekPlaatje);
      var brush2 = new ImageBrush(brush);
      _line.Stroke = brush2;

      AddElastiekEvents();

      // Bind op verplaatsingen van de MISANOR
      Binding b1 = new Binding("Center");
      b1.Source = _misanor;
      BindingOperations.SetBinding(this, MisanorCenterProperty, b1);
      Binding b2 = new Binding("Orientation");
      b2.Source = _misanor;
      BindingOperations.SetBinding(this, MisanorOrientationProperty, b2);
    }

    public void Vernietig() {
      _animator = Wisser.RuimOp(_animator);
      Lib.Controls.Remove(_line);
      if (_misanor != null) {
        BindingOperations.ClearAllBindings(this);
        _misanor.ContainerManipulationCompleted -= _misanor_ScatterManipulationCompleted;
      }
      _misanor = null;
      Definition = null;
    }
    public void StopIntrekken() {
      _animator = Wisser.RuimOp(_animator);
    }

    public void SetVisible(bool value) {
      if (_line != null) {
        // When the band comes out of hiding, its end is first moved to the MISANOR centre so it does
        // not show a stale end point.
        if (_line.Visibility != Visibility.Visible && _misanor != null) {
          _line.X2 = _misanor.Center.X;
          _line.Y2 = _misanor.Center.Y;
        }
        if (value)
          _line.Visibility = Visibility.Visible;
        else
          _line.Visibility = Visibility.Hidden;
      }
    }


    public void EvalMoveBack() {
      if (ElastiekLengte > Definition.Elastiek.TerugkeerLengte)
        StartMoveBack();
    }

    /// <summary>
    /// The MISANOR ignores hits during the pullback; MoveBackCompleted restores them.
    /// </summary>
    private void StartMoveBack() {
      // dto niet hitbaar
      _misanor.IsHitTestVisible = false;

      // Draai het knopje naar de ideale positie
      // Bepaal te draaien hoek om knopje in terugkeerpunt te houden
      double draaihoek = 0;
      double hoek = 0;
      Point knopStop;
      Vector v = Point.Subtract(_misanor.Center, this.TerugKeerPunt(_misanor.Center));
      // Near the return point the MISANOR only slides. Further away it goes to the return point of the
      // band end and turns to the orientation TerugKeerOrientatie gives.
      if (v.Length < Definition.Elastiek.RotatieAfstand) {
        draaihoek = 0;
        knopStop = this.TerugKeerPunt(_misanor.Center);
      } else {
        knopStop = this.TerugKeerPunt(getUitEinde());
        hoek = this.TerugKeerOrientatie(knopStop);
        draaihoek = hoek - _misanor.Orientation;
        draaihoek = Lib.Locaties.CorrectHoek180(draaihoek);
      }

      // bepaal duur
      double t = v.Length / Definition.Elastiek.IntrekSnelheid;
      // Turning sets a minimum duration of 0.5 per full turn, so 180 degrees needs at least 0.25.
      // A negative turn adds no minimum.
      t = Math.Max(t, (draaihoek / 360 * 0.5));

      // beweeg 
      _animator = Wisser.RuimOp(_animator);
      _animator = MisanorEngine.Create(_misanor, knopStop, _misanor.Orientation + draaihoek, _misanor.Width, _misanor.Opacity);
      _animator.SetDefaultEasing(AppPars.ElastiekStijfheid);
      _animator.Start(t, MoveBackCompleted);
    }

    private void MoveBackCompleted() {
      _misanor.IsHitTestVisible = true;
    }

    public double ElastiekLengte { get { return Point.Subtract(_knopCenter, _misanor.Center).Length; } }
    private Point TerugKeerPunt(Point start) {
      Vector v = Point.Subtract(start, _knopCenter);
      // Scales the vector from the anchor to length TerugkeerLengte: anchor (0, 0), start (300,
      // 400) and length 100 give (60, 80). A start on the anchor divides zero by zero and yields
      // NaN.
      v = Vector.Divide(v, v.Length / Definition.Elastiek.TerugkeerLengte);
      return Point.Add(_knopCenter, v);
    }

    private double TerugKeerOrientatie(Point terugkeerPunt) {
      Vector v = Point.Subtract(terugkeerPunt, _knopCenter);
      // AngleBetween returns degrees from -180 to 180; a return point straight right of the anchor
      // gives orientation 90.
      double angle = Vector.AngleBetween(new Vector(1, 0), v);
      return angle + 90;
    }

    private static void MisanorCenterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) { if (obj is ElastiekManager) ((ElastiekManager)obj).ProcesMisanorCenterChanged(args); }

    private static void MisanorOrientationChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) { if (obj is ElastiekManager) ((ElastiekManager)obj).ProcesMisanorOrientationChanged(args); }

    // Bind op location property van MISANOR
    private void ProcesMisanorCenterChanged(DependencyPropertyChangedEventArgs args) {
      // Zorg dat het elastiek mee verandert
      var p2 = this.getUitEinde();
      _line.X2 = p2.X;
      _line.Y2 = p2.Y;
    }

    // Bind op orientation property van MISANOR
    private void ProcesMisanorOrientationChanged(DependencyPropertyChangedEventArgs args) {
      // Zorg dat het elastiek mee verandert
      var p2 = this.getUitEinde();
      _line.X2 = p2.X;
      _line.Y2 = p2.Y;
    }

    private Point getUitEinde() {
      // Bereken punt waar elastiek aan vast zit
      Point uitEinde = _misanor.Center;
      var sv = _misanor.Parent as TortaRio.ScatterView;
      if (sv != null) {
        double x = Definition.Elastiek.PercX * _misanor.Width / 100;
        double y = Definition.Elastiek.PercY * _misanor.Height / 100;
        // PercX and PercY are percentages of the MISANOR size in its own coordinates; transforming to
        // the ScatterView includes its rotation. Without a ScatterView parent, the centre is used.
        uitEinde = _misanor.TransformToVisual(sv).Transform(new Point(x, y));
      }
      return uitEinde;
    }


    // declaraties

    public static readonly DependencyProperty MisanorCenterProperty = DependencyProperty.RegisterAttached("MisanorCenter", typeof(Point), typeof(SpelerManager),
    new PropertyMetadata(new Point(0, 0), MisanorCenterChanged));
    public static readonly DependencyProperty MisanorOrientationProperty = DependencyProperty.RegisterAttached("MisanorOrientation", typeof(double), typeof(SpelerManager),
    new PropertyMetadata(0.0, MisanorOrientationChanged));
    private ScatterViewItemBasis _misanor;
    private Line _line;
    private Point _knopCenter;
    private MisanorEngine _animator;


    public void AddElastiekEvents() {
      // Releasing the MISANOR checks whether it is far enough away to be pulled back.
      _misanor.ContainerManipulationCompleted += _misanor_ScatterManipulationCompleted;

    }
    private void _misanor_ScatterManipulationCompleted(object sender, TortaRio.ContainerManipulationCompletedEventArgs e) {

      this.EvalMoveBack();
    }

  }
}
