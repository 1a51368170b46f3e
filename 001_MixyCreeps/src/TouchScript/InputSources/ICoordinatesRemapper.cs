using UnityEngine;

namespace TouchScript.InputSources
{
    /// <summary>
    /// Describes an interface which remaps input coordinates.
    /// </summary>
    public interface ICoordinatesRemapper
    {
        /// <summary>
        /// Corrects given input coordinates.
        /// </summary>
        /// <param name="input">Input coordinates.</param>
        /// <returns>Corrected coordinates.</returns>
        Vector2 Remap(Vector2 input);
    }
}
