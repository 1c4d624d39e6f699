/*
 * Hosts items on a canvas and applies touch and mouse manipulation to each item through a
 * MatrixTransform stored in its RenderTransform. The manipulation handlers read the item's current
 * matrix, apply rotation, uniform scaling and translation about the manipulation origin, and clamp
 * the scale to the item's limits and its center to the view's own size. They then undo any degree
 * of freedom the item forbids and write the resulting orientation, center and transform back to
 * the item. The static matrix helpers derive and adjust center, width, height, orientation and
 * scaling, using a reference width and a height-to-width ratio. Two ZIndex routines reorder the
 * items, and the static mouse flag is read only when a view is constructed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TortaRio
{
    public class ScatterView : Canvas
    {
        /// <summary>
        /// Static, so it is shared by every view. It is read only in the constructor, so
        /// EnableMouse affects only views created after the call.
        /// </summary>
        private static bool _isMouseEnabled = true;

        public ScatterViewItemCollection Items { get; private set; }
                
        public static void EnableMouse(bool value)  { _isMouseEnabled = value; }

        public ScatterView()
        {
            Items = new ScatterViewItemCollection(this);
            ManipulationStarting += new EventHandler<ManipulationStartingEventArgs>(ScatterView_ManipulationStarting);
            ManipulationStarted += new EventHandler<ManipulationStartedEventArgs>(ScatterView_ManipulationStarted);
            ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(ScatterView_ManipulationDelta);
            ManipulationInertiaStarting += new EventHandler<ManipulationInertiaStartingEventArgs>(ScatterView_ManipulationInertiaStarting);
            ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(ScatterView_ManipulationCompleted);

            if (_isMouseEnabled)
            {
                MouseTouchDevice.RegisterEvents(this);
            }
        }

        public ScatterViewItem GetItemTouched(TouchDevice td)
        {
            ScatterViewItem foundItem = null;
            {
                // Candidates are the non-null, hit-test-visible items, ordered by descending
                // ZIndex. The first item that accepts the touch point is therefore the topmost one
                // under it. Each point is taken relative to that item's TouchContainer, and the
                // result is null when no item accepts.
                var orderdItems = from t in from x in Items select x
                                 where t != null
                                 where t.IsHitTestVisible
                                 orderby t.ZIndex descending
                                 select t;
                foundItem = orderdItems.FirstOrDefault(x => x.IsAcceptTouch(td.GetTouchPoint(x.TouchContainer).Position));
            }

            return foundItem;

        }

        /// <summary>
        /// width of parent on first use
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // A NaN Width means it was never set. It is copied from the parent at render time. If
            // the parent's Width is itself NaN, it stays NaN and the check repeats on the next
            // render.
            if (double.IsNaN(Width))
            {
                if (Parent is FrameworkElement parent)
                {
                    Width = parent.Width;
                }
            }
            if (double.IsNaN(Height))
            {
                if (Parent is FrameworkElement parent)
                {
                    Height = parent.Height;
                }
            }
        }

        #region Events

        /// <summary>
        /// handle touch-manipulation starting event
        /// </summary>
        private static void ScatterView_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            if (sender is ScatterView sv)
            {
                // An item whose IsTopmostOnActivation is set is moved to the top ZIndex when a
                // gesture on it begins.
                if (e.OriginalSource is ScatterViewItem misanor)
                {
                    if (misanor.IsTopmostOnActivation)
                    {
                        ScatterView.SetTopMost(sv, misanor);
                    }
                }
                
                // Making the view the manipulation container puts origins and deltas in view
                // coordinates. The delta handler depends on this when it compares the center
                // against the view's Width and Height.
                e.ManipulationContainer = sv;
                e.Handled = true;
            }
        }

        /// <summary>
        /// handle touch-manipulation started event
        /// </summary>
        private void ScatterView_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            if (e.OriginalSource is ScatterViewItem misanor)
            {
                ScatterViewItem.RaiseContainerManipulationStarted(misanor, e);
                // The started event is raised to the item before it is flagged as being in
                // manipulation.
                ScatterViewItem.SetIsInManipulation(misanor, true);
            }
        }

        /// <summary>
        ///  handle touch-manipulation delta updated event
        /// </summary>
        private static void ScatterView_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {

            if (sender is ScatterView sv)
            {
                if (e.OriginalSource is ScatterViewItem misanor)
                {
                    // GetMatrix returns identity when the item has no MatrixTransform yet. The
                    // reference width and height fix the untransformed size that every center and
                    // size calculation below is based on.
                    Matrix m = ScatterView.GetMatrix(misanor);
                    double w0 = ScatterViewItem.GetRefWidth(misanor);
                    double h0 = ScatterViewItem.GetRefHeight(misanor);
                    Point mo = new Point(e.ManipulationOrigin.X, e.ManipulationOrigin.Y);
                    double hw = h0 / w0;
                    double currentOrientation = ScatterView.GetOrientation(m);
                    double currentScaling = ScatterView.GetScaling(m);
                    Point currentCenter = misanor.Center;
                    double maxScaling = ScatterViewItem.GetMaxScaling(misanor);
                    double minScaling = ScatterViewItem.GetMinScaling(misanor);

                    // The bounds apply only to the item's center, so an item can hang partly over
                    // the view's edges.
                    double minY = 0, maxY = sv.Height, minX = 0, maxX = sv.Width;

                    // One-point rotation ignores the gesture deltas. Orientation and center come
                    // from the item's own methods, and the orientation is applied first about the
                    // origin, then the center is moved to the computed point.
                    if (misanor.IsEenpuntsRotatie)
                    {
                        //Eenpunts rotatie.
                        double newOrient = misanor.GetEenpuntsRotatieO(currentCenter, currentOrientation);
                        m = ScatterView.SetOrientation(m, newOrient, mo);
                        Point ne = misanor.GetEenpuntsRotatieCenter(w0, h0);
                        m = ScatterView.SetCenter(m, ne, w0, hw);
                    }
                    else
                    {
                        //Verplaatsing op standaardwijze.
                        m.RotateAt(e.DeltaManipulation.Rotation, e.ManipulationOrigin.X, e.ManipulationOrigin.Y);
                        // Rotation and scaling both pivot on the manipulation origin. Only the X
                        // scale factor is used for both axes, so the item keeps its aspect ratio.
                        m.ScaleAt(e.DeltaManipulation.Scale.X, e.DeltaManipulation.Scale.X, e.ManipulationOrigin.X, e.ManipulationOrigin.Y);
                        {
                            // For example, with a maximum of 2, a current scale of 1.8 and a delta
                            // of 1.25, the result is 2.25. It is rescaled by 2/2.25 about the
                            // origin, giving exactly 2.
                            var resultSchaal = ScatterView.GetScaling(m);
                            if (resultSchaal > maxScaling)
                            {
                                m = ScatterView.SetScaling(m, maxScaling, mo);
                            }
                            else if (resultSchaal < minScaling)
                            {
                                m = ScatterView.SetScaling(m, minScaling, mo);
                            }
                        }
                        // Translation is applied after the scale clamp, so the clamp's pivot is
                        // not shifted by the move.
                        m.Translate(e.DeltaManipulation.Translation.X, e.DeltaManipulation.Translation.Y);

                        //beperk y-verplaatsing
                        var dc = ScatterView.GetCenter(m, w0, hw);
                        // A clamp fires only when the movement heads past an edge. An item already
                        // outside can still be dragged back in. For example, a center at Y 4 moved
                        // up by 10 lands at -6 and is set to 0.
                        if (e.DeltaManipulation.Translation.Y < 0 && dc.Y < minY)
                        {
                            dc.Y = 0;
                            m = ScatterView.SetCenter(m, dc, w0, hw);
                        }
                        if (e.DeltaManipulation.Translation.Y > 0 && dc.Y > maxY)
                        {
                            dc.Y = maxY;
                            m = ScatterView.SetCenter(m, dc, w0, hw);
                        }
                        if (e.DeltaManipulation.Translation.X < 0 && dc.X < minX)
                        {
                            dc.X = minX;
                            m = ScatterView.SetCenter(m, dc, w0, hw);
                        }
                        if (e.DeltaManipulation.Translation.X > 0 && dc.X > maxX)
                        {
                            dc.X = maxX;
                            m = ScatterView.SetCenter(m, dc, w0, hw);
                        }
                    }

                    //terugzetten restricties
                    if (!misanor.CanRotate)
                    {
                        // Each forbidden degree is reset to the value captured before this delta.
                        // The center is reset last, because resetting orientation or scale about
                        // the origin can shift it.
                        m = ScatterView.SetOrientation(m, currentOrientation, mo);
                    }
                    if (!misanor.CanScale)
                    {
                        m = ScatterView.SetScaling(m, currentScaling, mo);
                    }
                    if (!misanor.CanMove)
                    {
                        m = ScatterView.SetCenter(m, currentCenter, w0, hw);
                    }

                    // The item's Orientation and Center properties are kept in step with the
                    // matrix that becomes its RenderTransform.
                    misanor.Orientation = ScatterView.GetOrientation(m);
                    misanor.Center = ScatterView.GetCenter(m, w0, hw);
                    misanor.RenderTransform = new MatrixTransform(m);

                    // The item's bounds here come from its LayoutTransform and RenderSize, not
                    // from the new matrix. During inertia, leaving the container's rectangle ends
                    // the gesture.
                    var cWindow = new Rect(((FrameworkElement)e.ManipulationContainer).RenderSize);
                    var cItem = misanor.LayoutTransform.TransformBounds(new Rect(misanor.RenderSize));

                    if ((e.IsInertial && !cWindow.Contains(cItem)))
                    {
                        e.Complete();
                    }

                    // The delta is raised to the item after its transform has already been
                    // updated.
                    ScatterViewItem.RaiseContainerManipulationDelta(misanor, e);

                    // The new on-screen size is measured from the matrix and passed on, so
                    // listeners receive the clamped result.
                    double newHeight = ScatterView.GetHeight(m, w0,hw);
                    double newWidth = ScatterView.GetWidth(m, w0);
                    ScatterViewItem.TryRaiseMisanorSizeChanged(misanor, newWidth, newHeight);

                    e.Handled = true;

                }
            }
        }

        /// <summary>
        /// handle touch-manipulation inertia started event
        /// </summary>
        private void ScatterView_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {
            if (e.OriginalSource is ScatterViewItem misanor)
            {
                if (misanor.CanMove)
                {
                    // WPF deceleration is in device-independent units per millisecond squared.
                    // This value is 960 units per second squared.
                    e.TranslationBehavior.DesiredDeceleration = 0.96 / 1000;
                }
                // 0.0096 × 0.001 is 9.6 units per second squared for expansion.
                if (misanor.CanScale)
                {
                    e.ExpansionBehavior.DesiredDeceleration = 0.0096 * 0.001;
                }
                // 720/(1000×1000) is 720 degrees per second squared. A forbidden degree keeps
                // WPF's default inertia behavior.
                if (misanor.CanRotate)
                {
                    e.RotationBehavior.DesiredDeceleration = 720.0 / (1000 * 1000);
                }
            }
            // Marked handled even when the source is not an item.
            e.Handled = true;
        }

        /// <summary>
        /// handle touch-manipulation complete event
        /// </summary>
        private void ScatterView_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            if (e.OriginalSource is ScatterViewItem misanor)
            {
                ScatterViewItem.RaiseContainerManipulationCompleted(misanor, e);
            }
        }

        /// <summary>
        /// makes scatterviewitem toplevel
        /// </summary>
        public static void SetTopMost(ScatterView sv, ScatterViewItem misanor)
        {
            if (misanor != null && sv != null)
            {
                // The other items, ordered by current ZIndex from highest down, keep their
                // relative order beneath the chosen item.
                var orderdItems = (from t in from x in sv.Items.Where( x=> x !=misanor) select x
                                  orderby t.ZIndex descending
                                  select t).ToList();

                int topIndex = sv.Items.Count();
                // With 4 items the chosen one gets 4 and the others get 3, 2 and 1. Indices run
                // from 1 to the count, unlike MoveActiveItemsUp.
                misanor.ZIndex = topIndex;
                foreach (var ot in orderdItems)
                {
                    if (ot != misanor)
                    {
                        ot.ZIndex = --topIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Sets ZIndex in bands: the other active items on top, then misanor, then the inactive items,
        /// each band keeping its order. For example, with 5 items and 2 other active ones: 4 and 3,
        /// misanor 2, inactive 1 and 0.
        /// </summary>
        public static void MoveActiveItemsUp(ScatterViewItem misanor)
        {
            if (misanor != null )
            {
                if (misanor.ParentSV != null)
                {
                    var parentSv = misanor.ParentSV;
                    var orderdItemsActive = (from t in from x in parentSv.Items.Where(x => x.IsContainerActive) select x
                                      orderby t.ZIndex descending
                                      select t).ToList();
                    var orderdItemsInactive = (from t in from x in parentSv.Items.Where(x => !x.IsContainerActive) select x
                                             orderby t.ZIndex descending
                                             select t).ToList();
                    int topIndex = parentSv.Items.Count();

                    // The item itself is skipped in whichever band it falls into, so it is
                    // numbered exactly once, between the two bands.
                    foreach (var ot in orderdItemsActive)
                    {
                        if (ot != misanor)
                        {
                            ot.ZIndex = --topIndex;
                        }
                    }
                    misanor.ZIndex = --topIndex;
                    foreach (var ot in orderdItemsInactive)
                    {
                        if (ot != misanor)
                        {
                            ot.ZIndex = --topIndex;
                        }
                    }
                }
            }
        }

        #endregion

        #region GetSets

        /// <summary>
        /// get matrix
        /// </summary>
        public static Matrix GetMatrix(FrameworkElement element)
        {
            if (element != null)
            {
                var mt = element.RenderTransform as MatrixTransform;
                if (mt != null)
                {
                    return mt.Matrix;
                }
            }
            return new Matrix();
        }

        /// <summary>
        /// set matrix
        /// </summary>
        public static void SetMatrix(FrameworkElement element, Matrix m)
        {
            if (element != null)
            {
                // Replaces any existing render transform with a fresh MatrixTransform.
                element.RenderTransform = new MatrixTransform(m);
            }
        }

        /// <summary>
        /// get center of the scatterviewitem as defined by its match
        /// </summary>
        public static Point GetCenter(Matrix m, double w0, double _hw)
        {
            MatrixTransform mt = new MatrixTransform(m);
            // Maps the midpoint of the reference rectangle. For example, w0 200 and hw 0.5 give
            // (100, 50) before transformation.
            Point p = mt.Transform(new Point(0.5 * w0, 0.5 * w0 * _hw));
            return p;
        }

        /// <summary>
        /// translate matrix to new center
        /// </summary>
        public static Matrix SetCenter(Matrix m, Point newCenter, double w0, double hw)
        {
            var oldCenter = GetCenter(m, w0, hw);
            var t = Point.Subtract(newCenter, oldCenter);
            Matrix mr = m;
            // Only the offsets change, so rotation and scale stay as they were.
            mr.OffsetX += t.X;
            mr.OffsetY += t.Y;
            return mr;
        }

        /// <summary>
        /// get width as defined by its match
        /// </summary>
        public static double GetWidth(Matrix m, double w0)
        {
            var p0 = new Point(0, 0);
            var p1 = new Point(w0, 0);
            MatrixTransform mt = new MatrixTransform(m);
            var q0 = mt.Transform(p0);
            var q1 = mt.Transform(p1);
            // The length of the mapped top edge is unaffected by rotation. For example, w0 100 at
            // scale 1.5 gives 150.
            var w = Point.Subtract(q1, q0).Length;
            return w;
        }

        /// <summary>
        /// get height as defined by its match
        /// </summary>
        public static double GetHeight(Matrix m, double w0, double hw)
        {
            var p0 = new Point(0, 0);
            // Uses the mapped left edge of height w0 × hw, which is the reference height.
            var p1 = new Point(0, w0 * hw);
            MatrixTransform mt = new MatrixTransform(m);
            var q0 = mt.Transform(p0);
            var q1 = mt.Transform(p1);
            var h = Point.Subtract(q1, q0).Length;
            return h;
        }

        /// <summary>
        /// get orientation in degrees as defined by its match
        /// </summary>
        public static double GetOrientation(Matrix m)
        {
            var pt1 = new Point(0, 0);
            var pt2 = new Point(0, 1);
            MatrixTransform mt = new MatrixTransform(m);
            var pt1a = mt.Transform(pt1);
            var pt2a = mt.Transform(pt2);
            var v = Point.Subtract(pt2a, pt1a);
            // This is the signed angle in degrees from the y-axis to the mapped unit y-vector.
            // Identity gives 0 and a 90-degree rotation gives 90.
            var hoek = Vector.AngleBetween(new Vector(0, 1), new Vector(v.X, v.Y));
            return hoek;
        }

        /// <summary>
        /// set orientation by rotation
        /// </summary>
        public static Matrix SetOrientation(Matrix m, double value, Point center)
        {
            Matrix mr = m;
            // Rotates by the difference only, so the point passed in stays fixed.
            double deltahoek = value - ScatterView.GetOrientation(m);
            mr.RotateAt(deltahoek, center.X, center.Y);
            return mr;
        }

        /// <summary>
        /// get scaling as defined by its match
        /// </summary>
        public static double GetScaling(Matrix m)
        {
            var pt1 = new Point(0, 0);
            var pt2 = new Point(1, 0);
            MatrixTransform mt = new MatrixTransform(m);
            var pt1a = mt.Transform(pt1);
            var pt2a = mt.Transform(pt2);
            // Measured along x only. This matches the uniform scaling the manipulation applies.
            var l = Point.Subtract(pt2a, pt1a).Length;
            return l;
        }

        /// <summary>
        /// set scaling by expansion
        /// </summary>
        public static Matrix SetScaling(Matrix m, double value, Point center)
        {
            Matrix mr = m;
            double lOld = ScatterView.GetScaling(m);
            // For example, a current scale of 2 and a target of 1.5 give a factor of 0.75 about
            // the given point.
            var sf = value / lOld;
            mr.ScaleAt(sf, sf, center.X, center.Y);
            return mr;
        }

        #endregion
    }
}
