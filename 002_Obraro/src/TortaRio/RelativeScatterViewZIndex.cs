namespace TortaRio
{
    /// <summary>Defines the Z-order relative to all items within a ScatterView control.</summary>
    public enum RelativeScatterViewZIndex
    {
        /// <summary>Places the ScatterViewItem at the foreground position of the ScatterView control.</summary>
        Topmost,
        /// <summary>Places the ScatterViewItem above all the inactive ScatterViewItem controls but still below the active ones.</summary>
        AboveInactiveItems,
        /// <summary>Places the ScatterViewItem at the bottom of the ScatterView control.</summary>
        Bottommost
    }
}
