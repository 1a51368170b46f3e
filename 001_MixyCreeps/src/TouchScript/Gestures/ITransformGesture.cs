using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    /// <summary>
    /// Interface which describes common properties and events for gestures which recognize geometrical transformation, i.e. <see cref="TranformGesture"/> and <see cref="ScreenTransformGesture"/>.
    /// </summary>
    /// <seealso cref="TranformGesture"/>
    /// <seealso cref="ScreenTransformGesture"/>
    public interface ITransformGesture
    {
        /// <summary>
        /// Occurs when the gesture movement starts.
        /// </summary>
        event EventHandler<EventArgs> TransformStarted;

        /// <summary>
        /// Occurs when the gesture moved.
        /// </summary>
        event EventHandler<EventArgs> Transformed;

        /// <summary>
        /// Occurs when the gesture movement ends.
        /// </summary>
        event EventHandler<EventArgs> TransformCompleted;

        /// <summary>
        /// Applies transform to given target.
        /// </summary>
        /// <param name="target">The target.</param>
        void ApplyTransform(Transform target);
    }
}
