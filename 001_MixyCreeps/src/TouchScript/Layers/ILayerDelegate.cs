namespace TouchScript.Layers
{
    /// <summary>
    /// Interface which defines <see cref="TouchScript.Layers.TouchLayer"/> delegate.
    /// </summary>
    public interface ILayerDelegate
    {
        /// <summary>
        /// Asks the delegate if a layer should receive touch.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="touch">The touch.</param>
        /// <returns>Whether layer should receive touch.</returns>
        bool ShouldReceiveTouch(TouchLayer layer, TouchPoint touch);
    }
}
