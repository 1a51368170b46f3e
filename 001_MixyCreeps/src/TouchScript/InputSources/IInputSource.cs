namespace TouchScript.InputSources
{
    /// <summary>
    ///     This interface is an abstraction of how input is delivered to TouchScript.
    /// </summary>
    public interface IInputSource
    {
        /// <summary>
        ///     Gets the <c>ICoordinatesRemapper</c> used to remap coordinates.
        /// </summary>
        ICoordinatesRemapper CoordinatesRemapper { get; set; }

        /// <summary>
        ///     Provides input to TouchScript.
        /// </summary>
        void UpdateInput();

        /// <summary>
        ///     Cancels a touch.
        /// </summary>
        /// <param name="touch">The <see cref="TouchPoint"/> to cancel.</param>
        /// <param name="return">If set to <c>true</c> touch will return to touch source after canceled; otherwise <see cref="TouchPoint"/> instance will retire.</param>
        void CancelTouch(TouchPoint touch, bool @return);
    }
}
