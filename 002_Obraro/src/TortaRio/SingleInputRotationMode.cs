namespace TortaRio
{
    /// <summary>Specifies how a ScatterViewItem control responds to a mouse drag.</summary>
    public enum SingleInputRotationMode
    {
        /// <summary>Mouse drags move the ScatterViewItem control around the screen. The orientation of the ScatterViewItem does not change in this mode.</summary>
        Disabled,
        /// <summary>Mouse drags translate and rotate the ScatterViewItem control. The degree of rotation depends on the distance from the center of the ScatterViewItem control to where the drag began.</summary>
        ProportionalToDistanceFromCenter,
        /// <summary>Mouse drags translate and rotate the ScatterViewItem control. The degree of rotation depends on the distance from the center of the ScatterViewItem control to where the drag began.</summary>
        Default = ProportionalToDistanceFromCenter
    }
}
