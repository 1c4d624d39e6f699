/*
 * Wires input handling onto a VoorwerpMISANOR: sounds on activation and deactivation, and press
 * and release behaviour chosen by Def.KnopTrigger. A slide-button trigger forwards contacts on the
 * two slide image layers to the item. The toets trigger captures touch or mouse and switches
 * IsContainerActive as the contact enters or leaves the picture, while the ContainerActivated and
 * ContainerDeactivated events call HandleIndrukkenKnop and HandleLosLatenKnop. Any other trigger
 * except geen calls those methods directly on touch down and touch leave. Handlers are only added,
 * never removed, so calling a method twice on one item doubles every reaction.
 */
using System.Windows;
using System.Windows.Input;

namespace Obraro
{
    public static class Voorwerpen
    {
        /// <summary>
        /// Both lambdas capture misanor itself rather than reading sender.
        /// </summary>
        public static void AddGeluidHandlers(VoorwerpMISANOR misanor)
        {
            misanor.ContainerActivated  += (sender, e) => { misanor.StartAanraakGeluid(); };
            misanor.ContainerDeactivated += (sender, e) => { misanor.startLaatLosGeluid(); };
        }

        /// <summary>
        /// knopafhandeling: trigger wordt afgehandeld door een schuifknop(un via de buitenkant geladen afbeelding).
        /// </summary>
        public static void AddKnopHandlers(VoorwerpMISANOR misanor)
        {
            // A trigger of geen adds no handlers at all, and the final else covers every trigger
            // value not tested here.
            if (misanor.Def.KnopTrigger == enumKnopTrigger.schuifknop)
            {
                misanor.SchuifImgBovenLaag.PreviewTouchDown += (sender, e) =>
                {
                    // The upper layer passes the point relative to its own image, while the lower
                    // layer passes no point.
                    Point pnt = e.GetTouchPoint(misanor.SchuifImgBovenLaag).Position;
                    misanor.Handler_imgBovenLaag_PreviewContactDown(pnt);
                };

                misanor.SchuifImgOnderLaag.PreviewTouchDown += (sender, e) => { misanor.Handler_imgOnderLaag_PreviewContactDown(); };

                // Mouse handlers are added only when StartupPars.IsMouseEnabled is set, which
                // applies to every branch below.
                if (StartupPars.IsMouseEnabled)
                {
                    misanor.SchuifImgBovenLaag.PreviewMouseDown += (sender, e) =>
                    {
                        Point pnt = e.GetPosition(misanor.SchuifImgBovenLaag);
                        misanor.Handler_imgBovenLaag_PreviewContactDown(pnt);
                    };

                    misanor.SchuifImgOnderLaag.PreviewMouseDown += (sender, e) => { misanor.Handler_imgOnderLaag_PreviewContactDown(); };
                }
            }
            else if (misanor.Def.KnopTrigger == enumKnopTrigger.geen)
            {
                return;
            }
            else if (misanor.Def.KnopTrigger == enumKnopTrigger.toets)
            {
                // Touch down only captures the contact. Activation waits until the move handler
                // sees the contact over the picture.
                misanor.PreviewTouchDown += misanor_PreviewTouchDown;
                misanor.PreviewTouchMove += toets_PreviewTouchMove;
                misanor.PreviewTouchUp += toets_PreviewTouchUp;
                misanor.ContainerActivated += toets_ContainerActivated;
                misanor.ContainerDeactivated += toets_ContainerDeactivated;

                if (StartupPars.IsMouseEnabled)
                {
                    // No mouse-down handler is added here. Instead, the move handler captures the
                    // mouse once the left button is held over the picture.
                    misanor.PreviewMouseMove += toets_PreviewMouseMove;
                    misanor.PreviewMouseUp += toets_PreviewMouseUp;
                }
            }
            else
            {
                misanor.PreviewTouchDown += VoorwerpMISANOR_PreviewTouchDown;
                misanor.TouchLeave += VoorwerpMISANOR_TouchLeave;
                misanor.PreviewTouchMove += VoorwerpMISANOR_PreviewTouchMove;

                if (StartupPars.IsMouseEnabled)
                {
                    // Unlike the touch handlers, these mouse handlers are instance methods of the
                    // item itself.
                    misanor.PreviewMouseDown += misanor.VoorwerpMISANOR_PreviewMouseDown;
                    misanor.PreviewMouseMove += misanor.VoorwerpMISANOR_PreviewMouseMove;
                    misanor.PreviewMouseUp += misanor.VoorwerpMISANOR_PreviewMouseUp;
                }
            }
        }

        /// <summary>
        /// Capturing the touch device keeps later move and up events of that finger routed to the
        /// item after it leaves the item's bounds. Marking the event handled stops further handling
        /// of this down event.
        /// </summary>
        private static void misanor_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (misanor != null)
            {
                misanor.CaptureTouch(e.TouchDevice);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Switches IsContainerActive on when a moving contact is over the picture and off once it
        /// leaves, so sliding onto or off the picture presses or releases the item without lifting
        /// the finger.
        /// </summary>
        private static void toets_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (sender != null)
            {
                if(!misanor.IsContainerActive)
                {
                    Point pnt = e.GetTouchPoint(misanor.TouchPlaatjeControl).Position;
                    if (ScatterViewItemBasis.IsContactOpPlaatje(misanor, pnt))
                    {
                        e.TouchDevice.Capture(misanor);
                        misanor.IsContainerActive = true;
                    }
                }
                else
                {
                    Point pnt = e.GetTouchPoint(misanor.TouchPlaatjeControl).Position;
                    if (!ScatterViewItemBasis.IsContactOpPlaatje(misanor, pnt))
                    {
                        misanor.IsContainerActive = false;
                        // This releases every touch capture on the item, not only the device that
                        // moved.
                        misanor.ReleaseAllTouchCaptures();
                    }
                }
            }
        }

        private static void toets_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (misanor != null)
            {
                // Lifting the finger ends the press even while it is still over the picture.
                if (misanor.IsContainerActive)
                {
                    misanor.IsContainerActive = false;
                }
                // The capture is released whether or not a press was active.
                misanor.ReleaseTouchCapture(e.TouchDevice);
            }
        }

        private static void toets_ContainerActivated(object sender, RoutedEventArgs e)
        {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (misanor != null)
            {
                // When BlokTouch is set, the event is marked handled so it does not route any
                // further.
                misanor.HandleIndrukkenKnop();
                if (misanor.BlokTouch)
                {
                    e.Handled = true;
                }
            }
        }

        private static void toets_ContainerDeactivated(object sender, RoutedEventArgs e)
        {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (misanor != null)
            {
                misanor.HandleLosLatenKnop();
            }
        }

        private static void VoorwerpMISANOR_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (misanor != null)
            {
                misanor.HandleIndrukkenKnop();
                if (misanor.BlokTouch)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A finger that leaves the item releases the button even if it was not lifted.
        /// </summary>
        private static void VoorwerpMISANOR_TouchLeave(object sender, TouchEventArgs e)
        {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (misanor != null)
            {
                misanor.HandleLosLatenKnop();
            }
        }

        private static void VoorwerpMISANOR_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (misanor != null)
            {
                Point pnt = e.GetTouchPoint(misanor.TouchPlaatjeControl).Position;
                // The position is measured relative to the picture control, the same reference the
                // toets handlers use.
                misanor.HandlerPreviewTouchChanged(pnt);
            }
        }

        public static void toets_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (misanor != null)
            {
                // Activation needs no capture yet, the pointer over the picture and the left
                // button down. For example, moving over the picture with the button up does
                // nothing.
                if (!misanor.IsMouseCaptured && ScatterViewItemBasis.IsContactOpPlaatje(misanor, e.GetPosition(misanor)) && e.LeftButton == MouseButtonState.Pressed)
                {
                    if (!misanor.IsContainerActive)
                    {
                        misanor.CaptureMouse();
                        misanor.IsContainerActive = true;
                    }
                }
                else
                {
                    // A release happens only when a captured mouse leaves the picture, so an
                    // uncaptured pointer moving around never changes IsContainerActive.
                    if (misanor.IsMouseCaptured && !ScatterViewItemBasis.IsContactOpPlaatje(misanor, e.GetPosition(misanor)))
                    {
                        misanor.IsContainerActive = false;
                        misanor.ReleaseMouseCapture();
                    }
                }
            }
        }

        public static void toets_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            VoorwerpMISANOR misanor = sender as VoorwerpMISANOR;
            if (misanor != null)
            {
                // Only a captured mouse, which means an active press, is reset when the button is
                // let go.
                if (misanor.IsMouseCaptured)
                {
                    misanor.IsContainerActive = false;
                    misanor.ReleaseMouseCapture();
                }
            }
        }
    }

}
