namespace TouchScript
{
    /// <summary>
    /// Interface describing number of properties and events for a <see cref="GestureManager"/>.
    /// </summary>
    public interface IGestureManager
    {
        /// <summary>
        /// Global gesture delegate.
        /// </summary>
        IGestureDelegate GlobalGestureDelegate { get; set; }
    }
}
