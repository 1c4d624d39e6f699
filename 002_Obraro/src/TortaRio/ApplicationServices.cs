// Part of TortaRio, Kwis's replacement of the Microsoft Surface SDK: the Surface shell's window
// events, which the engine's TickReceiver (linked from 004_Obraro) hooks on load and unhooks on
// close. Without a Surface shell nothing raises them.
using System;

namespace TortaRio
{
    public static class ApplicationServices
    {
        public static event EventHandler WindowInteractive;
        public static event EventHandler WindowNoninteractive;
        public static event EventHandler WindowUnavailable;
    }
}
