/*
 * Posts a GOTO event carrying the configured scene group, which the Navigator turns into a scene
 * change.
 */
using UnityEngine;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class Goto : MonoBehaviour
    {
        [SerializeField] SceneGroup sceneGroup = SceneGroup.mix_select;

        public void GoToSceneGroup()
        {
            EventManager.Instance.PostNotification("GOTO", this, sceneGroup);
        }
    }
}
