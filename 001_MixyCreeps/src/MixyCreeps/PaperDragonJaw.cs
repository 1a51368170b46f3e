/*
 * Toggles the Animator's isEating flag so other code can start or stop the jaw's eating animation,
 * but Start must run before either call.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class PaperDragonJaw : MonoBehaviour
    {
        private Animator animator;

        // Use this for initialization
        void Start()
        {
            animator = GetComponent<Animator>();
        }

        public void StopEating()
        {
            animator.SetBool("isEating", false);
        }

        public void StartEating()
        {
            animator.SetBool("isEating", true);
        }
    }
}
