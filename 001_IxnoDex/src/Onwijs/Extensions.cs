using System.Windows;
using IxnoDex;

namespace Onwijs.Extensions
{
    /// <summary>
    /// The fade helpers of Utils as extension methods, as the menu calls them on its elements.
    /// </summary>
    public static class UIElementExtensions
    {
        public static void Show(this UIElement el, double duration)
        {
            Utils.Show(el, duration);
        }

        public static void FadeTo(this UIElement el, double targetopacity)
        {
            Utils.FadeTo(el, targetopacity);
        }
    }
}
