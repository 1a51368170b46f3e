/*
 * Inspector-configured trigger that asks the SoundManager singleton to play one named clip with
 * its loop flag and end event, while the caller chooses the fx flag.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MixyCreeps
{
    public class AudioPlayer : MonoBehaviour
    {
        [SerializeField]
        private bool loop;

        [SerializeField]
        private string clipName = string.Empty;

        [SerializeField]
        private UnityEvent OnClipEnd;

        public void PlaySound(bool isFx)
        {
            SoundManager.Instance.PlayClip(clipName, loop, isFx, OnClipEnd);
        }
    }
}
