/*
 * Plays the configured clip through SoundManager each time the ChildSelectionManager on the same
 * object reports that the centred card changed.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class ChildSelectionSound : MonoBehaviour
    {
        ChildSelectionManager childSelectionManager = null;

        [SerializeField]
        private string clipName = string.Empty;

        void Start()
        {
            childSelectionManager = GetComponent<ChildSelectionManager>();
            childSelectionManager.OnNextCard += PlaySound;
        }

        void PlaySound()
        {
            SoundManager.Instance.PlayClip(clipName, false, true, null);
        }
    }
}
