/*
 * Posts a BACK notification on each frame the Escape key goes down, which on Android is also the
 * device back key.
 */
using Altator.MessageSystem;
using UnityEngine;

namespace MixyCreeps
{
    public class DeviceBackButton : MonoBehaviour
    {

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                EventManager.Instance.PostNotification("BACK", this);
            }
        }
    }
}
