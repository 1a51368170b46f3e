/*
 * On Start, asks the SoundManager singleton to play every listed clip, all looping, with the fx
 * flag off.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class BackGroundMusic : MonoBehaviour
    {
        [SerializeField]
        private string[] clipNames;

        void Start()
        {
            for (int i = 0; i < clipNames.Length; i++)
            {
                SoundManager.Instance.PlayClip(clipNames[i], true, false, null);
            }
        }
    }
}
