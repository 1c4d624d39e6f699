namespace TortaRio
{
    /// <summary>Specifies the availablity of a window.</summary>
    public enum WindowAvailability
    {
        /// <summary>The user can interact with the window.</summary>
        Interactive,
        /// <summary>The windows stops processing of the touch or mouse pointer devices on its owner but continues to handle input from other pointer devices, such as a keyboard.</summary>
        Noninteractive,
        /// <summary>The window stops processing of all input devices.</summary>
        Unavailable
    }
}
