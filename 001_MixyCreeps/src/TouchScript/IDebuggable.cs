namespace TouchScript
{
    /// <summary>
    /// Interface which defines common <see cref="DebugMode"/> property implemented by touch sources and layers.
    /// </summary>
    public interface IDebuggable
    {
        /// <summary>
        /// Gets or sets a value indicating whether debug mode is enabled.
        /// </summary>
        /// <value> <c>true</c> if debug is enabled; otherwise, <c>false</c>. </value>
        bool DebugMode { get; set; }
    }
}
