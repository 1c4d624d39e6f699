using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Obraro
{
    /// <summary>
    /// Kwis's part of the extension-method forwarders (the engine's part is linked from
    /// 004_Obraro/src/ExtensionMethods.cs): helpers of Lib that Kwis calls as extension methods
    /// (IsGelijk stays a plain method, as VoorwerpManager calls it through using static Lib).
    /// </summary>
    public static partial class ExtensionMethods
    {
        public static bool IsGelijk(this string value1, string value2) { return Lib.IsGelijk(value1, value2); }
        public static T RandomItem<T>(this IEnumerable<T> lijst) { return Lib.RandomFuncs.RandomItem(lijst); }
        public static T Create<T>(this Grid parent) where T : FrameworkElement, new() { return Lib.Controls.Create<T>(parent); }
    }
}
