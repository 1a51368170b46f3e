using UnityEngine;

namespace TouchScript.Devices.Display
{
    /// <summary>
    /// Defines a display device which can have different resolution and DPI.
    /// </summary>
    public interface IDisplayDevice
    {
        /// <summary>
        /// Gets display name.
        /// </summary>
        /// <value>Display name.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets the display DPI.
        /// </summary>
        /// <value>Display DPI.</value>
        float DPI { get; set; }
    }
}
