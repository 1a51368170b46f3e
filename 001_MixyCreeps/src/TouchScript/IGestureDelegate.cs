using TouchScript.Gestures;

namespace TouchScript
{
    /// <summary>
    /// Interface which defines the <see cref="TouchScript.Gestures.Gesture"/> delegate.
    /// </summary>
    public interface IGestureDelegate
    {
        /// <summary>
        /// Asks the delegate if a gesture should recognize a touch.
        /// </summary>
        /// <param name="gesture">The gesture.</param>
        /// <param name="touch">The touch.</param>
        /// <returns>Whether gesture should recognize a touch or not.</returns>
        bool ShouldReceiveTouch(Gesture gesture, TouchPoint touch);

        /// <summary>
        /// Asks the delegate if a gesture should begin. Is called when a <see cref="Gesture"/> is about to move from <see cref="TouchScript.Gestures.GestureState.Possible"/> to <see cref="TouchScript.Gestures.GestureState.Began"/>.
        /// </summary>
        /// <param name="gesture">The gesture.</param>
        /// <returns>Whether gesture should begin or not.</returns>
        /// Gesture can call <code>Ignore()</code> method at any time to cancel recognition process.
        bool ShouldBegin(Gesture gesture);

        /// <summary>
        /// Asks the delegate if two gestures should be recognized simultaneously. Is called when the <see cref="GestureManager"/> is going to recognize a gesture.
        /// </summary>
        /// <param name="first">The first gesture.</param>
        /// <param name="second">The second gesture.</param>
        /// <returns>Whether the two gestures should recognize simultaneously.</returns>
        bool ShouldRecognizeSimultaneously(Gesture first, Gesture second);
    }
}
