/*
 * Wires touch and, if enabled, mouse event handlers onto a VoorwerpMISANOR item. What gets wired
 * depends on the button trigger in the item's definition. A sliding button gets handlers on its
 * two image layers. A "toets" button uses touch capture to switch IsContainerActive while the
 * contact is over its image; the container activation events then press and release it. Other
 * triggers press on touch down, release on touch leave and pass positions on move, while "geen"
 * gets nothing. Every call adds new subscriptions, so each item should be wired once per method.
 */
using System.Windows;
using System.Windows.Input;

using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
    /// <summary>
    /// Utility class bevat funkties die Voorwerpen gerelateede diensten vervullen.
    /// </summary>
    public static class Voorwerpen
    {
        /// <summary>
        /// AddGeluidHandlers.
        /// </summary>
        /// <param name="misanor">Het voorwerp</param>
        public static void AddGeluidHandlers(VoorwerpMISANOR misanor)
        {
            // ContainerActivated.
            misanor.ContainerActivated += delegate
            {
                // Activation plays the touch sound and deactivation the release sound; these run
                // alongside any other subscribers, such as the "toets" handlers.
                misanor.StartAanraakGeluid();
            };

            // ContainerDeactivated
            misanor.ContainerDeactivated += delegate
            {
                misanor.startLaatLosGeluid();
            };
        }

        /// <summary>
        /// AddKnopHandlers.
        /// </summary>
        /// <param name="misanor">Voorwerp met knop</param>
        public static void AddKnopHandlers(VoorwerpMISANOR misanor)
        {
            // A sliding button needs both image layers in place before this call, because handlers
            // are attached to them directly.
            if (misanor.Def.KnopTrigger == enumKnopTrigger.schuifknop)
            {

                misanor.SchuifImgBovenLaag.PreviewTouchDown += delegate (object sender, TouchEventArgs e)
                {
                    // The position is taken relative to the top layer. The mouse variant does the
                    // same, so both input types hand the item the same coordinates.
                    Point punt = e.GetTouchPoint(misanor.SchuifImgBovenLaag).Position;
                    misanor.Handler_imgBovenLaag_PreviewContactDown(punt);
                };


                misanor.SchuifImgOnderLaag.PreviewTouchDown += delegate (object sender, TouchEventArgs e)
                {
                    // The bottom layer handler needs no position; any contact on it counts the
                    // same.
                    misanor.Handler_imgOnderLaag_PreviewContactDown();
                };


                // Mouse handlers mirror the touch handlers and are only added when mouse input is
                // enabled at startup.
                if (StartupPars.IsMouseEnabled)
                {
                    misanor.SchuifImgBovenLaag.PreviewMouseDown += delegate (object sender, MouseButtonEventArgs e)
                    {
                        Point punt = e.GetPosition(misanor.SchuifImgBovenLaag);
                        misanor.Handler_imgBovenLaag_PreviewContactDown(punt);
                    };

                    misanor.SchuifImgOnderLaag.PreviewMouseDown += delegate (object sender, MouseButtonEventArgs e)
                    {
                        misanor.Handler_imgOnderLaag_PreviewContactDown();
                    };
                }
            }
            else
            {
                // KnopTrigger "geen" heeft geen voorwerpMISANOR handlers.
                if (misanor.Def.KnopTrigger == enumKnopTrigger.geen)
                    return;

                // KnopTrigger = toets
                if (misanor.Def.KnopTrigger == enumKnopTrigger.toets)
                {
                    // Touch down only captures. Pressing happens in ContainerActivated, which
                    // follows the item becoming active as the contact moves onto its image.
                    misanor.PreviewTouchDown += misanor_PreviewTouchDown;
                    misanor.PreviewTouchMove += toets_PreviewTouchMove;
                    misanor.ContainerActivated += toets_ContainerActivated;
                    misanor.ContainerDeactivated += toets_ContainerDeactivated;

                    if (StartupPars.IsMouseEnabled)
                    {
                        // No mouse-down handler is added for "toets"; activation starts on a mouse
                        // move while the left button is held over the image.
                        misanor.PreviewMouseMove += toets_PreviewMouseMove;
                        misanor.PreviewMouseUp += toets_PreviewMouseUp;
                    }
                }
                else
                {
                    // Remaining triggers: press on touch down, release when the contact leaves the
                    // item, and forward every move position.
                    misanor.PreviewTouchDown += VoorwerpMISANOR_PreviewTouchDown;
                    misanor.TouchLeave += VoorwerpMISANOR_TouchLeave;
                    misanor.PreviewTouchMove += VoorwerpMISANOR_PreviewTouchMove;

                    if (StartupPars.IsMouseEnabled)
                    {
                        misanor.PreviewMouseDown += misanor.VoorwerpMISANOR_PreviewMouseDown;
                        misanor.PreviewMouseMove += misanor.VoorwerpMISANOR_PreviewMouseMove;
                        misanor.PreviewMouseUp += misanor.VoorwerpMISANOR_PreviewMouseUp;
                    }
                }
            }
        }

        /// <summary>
        /// Capturing keeps move events coming to the item after the finger leaves it. This lets
        /// toets_PreviewTouchMove notice when to deactivate. Marking the event handled keeps it
        /// from routing on.
        /// </summary>
        private static void misanor_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            if (sender is VoorwerpMISANOR voorwerp)
            {
                voorwerp.CaptureTouch(e.TouchDevice);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Toggles activation as a captured contact crosses the image edge. An inactive item
        /// becomes active once the contact is on its image. An active item is deactivated and
        /// releases all touch captures once the contact leaves it. Moves that stay on the same side
        /// change nothing. A sender that is not a VoorwerpMISANOR is ignored.
        /// </summary>
        private static void toets_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            // Cast mag niet falen - dan is er een architecturele fout gemaakt.
            if (sender is VoorwerpMISANOR voorwerp)
            {
                // Als nog niet actieve container: kijken of er wel actief moet worden.
                if (!voorwerp.IsContainerActive)
                {
                    // Position is measured relative to the touch image control, the same frame
                    // IsContactOpPlaatje is given here.
                    Point punt = e.GetTouchPoint(voorwerp.TouchPlaatjeControl).Position;
                    if (ScatterViewItemBasis.IsContactOpPlaatje(voorwerp, punt))
                    {
                        e.TouchDevice.Capture(voorwerp);
                        voorwerp.IsContainerActive = true;
                    }
                }
                else
                {
                    // Als actieve container: capture loslaten zodra het contact niet meer op het plaatje is.
                    Point punt = e.GetTouchPoint(voorwerp.TouchPlaatjeControl).Position;
                    if (!ScatterViewItemBasis.IsContactOpPlaatje(voorwerp, punt))
                    {
                        voorwerp.IsContainerActive = false;
                        voorwerp.ReleaseAllTouchCaptures();
                    }
                }
            }
        }

        private static void toets_ContainerActivated(object sender, RoutedEventArgs e)
        {
            if (sender is VoorwerpMISANOR voorwerp)
            {
                // Press first, then optionally stop the activation event from reaching further
                // handlers when the item blocks touch.
                voorwerp.HandleIndrukkenKnop();

                if (voorwerp.BlokTouch)
                {
                    e.Handled = true;
                }
            }
        }

        private static void toets_ContainerDeactivated(object sender, RoutedEventArgs e)
        {
            if (sender is VoorwerpMISANOR voorwerp)
            {
                voorwerp.HandleLosLatenKnop();
            }
        }

        private static void VoorwerpMISANOR_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            // sender mag geen null zijn - dan is er een architecturele fout gemaakt.
            if (sender is VoorwerpMISANOR voorwerp)
            {
                // The press happens on every touch down, wherever on the item it lands; BlokTouch
                // decides whether the event is stopped here.
                voorwerp.HandleIndrukkenKnop();

                if (voorwerp.BlokTouch)
                {
                    e.Handled = true;
                }
            }
        }

        private static void VoorwerpMISANOR_TouchLeave(object sender, TouchEventArgs e)
        {
            if (sender is VoorwerpMISANOR voorwerp)
            {
                voorwerp.HandleLosLatenKnop();
            }
        }

        private static void VoorwerpMISANOR_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            if (sender is VoorwerpMISANOR voorwerp)
            {
                // Each move hands the position relative to the touch image control to the item.
                Point punt = e.GetTouchPoint(voorwerp.TouchPlaatjeControl).Position;
                voorwerp.HandlerPreviewTouchChanged(punt);
            }
        }

        /// <summary>
        /// Mouse counterpart of the touch toggle, with the position measured relative to the item
        /// itself. The item activates when it is not yet captured, the pointer is on the image, the
        /// left button is down and the item is not already active. A captured item deactivates and
        /// releases the mouse once the pointer leaves the image. A captured pointer still on the
        /// image changes nothing.
        /// </summary>
        public static void toets_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // cast is end-of-days als mislukt.
            if (sender is VoorwerpMISANOR voorwerp)
            {
                // Als nog niet actieve container: kijken of er wel actief moet worden.
                if (!voorwerp.IsMouseCaptured &&
                    ScatterViewItemBasis.IsContactOpPlaatje(voorwerp, e.GetPosition(voorwerp)) &&
                    e.LeftButton == MouseButtonState.Pressed)
                {
                    if (!voorwerp.IsContainerActive)
                    {
                        voorwerp.CaptureMouse();
                        voorwerp.IsContainerActive = true;
                    }
                }
                else
                if (voorwerp.IsMouseCaptured && !ScatterViewItemBasis.IsContactOpPlaatje(voorwerp, e.GetPosition(voorwerp)))
                {
                    // Actieve container.
                    voorwerp.IsContainerActive = false;
                    voorwerp.ReleaseMouseCapture();
                }
            }
        }

        /// <summary>
        /// Releasing the button ends activation only for a captured item; a mouse up elsewhere has
        /// no effect here.
        /// </summary>
        public static void toets_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // cast is end-of-days als mislukt.
            if (sender is VoorwerpMISANOR voorwerp)
            {
                if (voorwerp.IsMouseCaptured)
                {
                    voorwerp.IsContainerActive = false;
                    voorwerp.ReleaseMouseCapture();
                }
            }
        }
    }
}
