namespace ZentaTra
{
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Class to add extension methods to update elements
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Empty method for delegates
        /// </summary>
        private static System.Action EmptyDelegate = delegate() { };

        /// <summary>
        /// Forces update in UI
        /// </summary>
        /// <param name="uiElement">Element to update</param>
        public static void Refresh(this UIElement uiElement)
        {
            // A synchronous Invoke of an empty delegate at Render priority returns only after the
            // dispatcher has processed queued work at that priority and above, so pending layout
            // and rendering happen first.
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
