/*
 * When clicked, posts a "BACK" notification through the shared event manager.
 */
using Altator.MessageSystem;
using UnityEngine;

namespace MixyCreeps
{
  public class BackButton : MonoBehaviour
  {
    public void OnClick()
    {
      EventManager.Instance.PostNotification("BACK", this);
    }
  }
}
