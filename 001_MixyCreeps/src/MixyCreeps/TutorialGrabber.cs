/*
 * Declares a component type with no members, so attaching it adds no behavior.
 */
using UnityEngine;
using UnityEngine.Events;


namespace MixyCreeps
{
    public class TutorialGrabber : MonoBehaviour
    {
    }
}
