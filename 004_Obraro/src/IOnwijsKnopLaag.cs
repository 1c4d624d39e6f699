/*
 * Declares a Canvas layer of TouchImage buttons stored by key; items are added at a center and
 * width, looked up by key, and report presses through KnopPressed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Obraro
{
    public interface IOnwijsKnopLaag
    {
        IEnumerable<String> Keys { get; }
        IEnumerable<TouchImage> Items { get; }

        TouchImage AddItem(String key, string pad, double centerX, double centerY, double breedte);

        TouchImage ItemFromKey(String key);

        Canvas Ctrl { get; }

        event EventHandler<KnopLaagPressedEventArgs> KnopPressed;
    }
}
