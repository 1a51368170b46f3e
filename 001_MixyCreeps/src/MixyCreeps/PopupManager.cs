/*
 * Base for event-driven popups: each instance hides itself in Awake and listens to OPEN_POPUP and
 * CLOSE_POPUP until destroyed, so it stays registered while inactive. Every popup hears every such
 * event and reacts only when Params[0] equals its own PopupName, showing or hiding itself and then
 * calling the subclass hook with the full Params array, which is why subclasses read their own
 * data from index 1.
 */
using Altator.MessageSystem;
using UnityEngine;

namespace MixyCreeps
{
    public abstract class PopupManager :MonoBehaviour
    {
        [SerializeField]
        private Popup PopupName = Popup.ChildUnlocked;

        private void Awake()
        {
            // Awake runs only for objects active at load, so popup objects must start active for
            // their listeners to be registered.
            this.gameObject.SetActive(false);
            EventManager.Instance.AddListener("OPEN_POPUP", this, OpenPopup);
            EventManager.Instance.AddListener("CLOSE_POPUP", this, ClosePopup);
        }

        private void OnDestroy()
        {
            EventManager.Instance.RemoveListener("OPEN_POPUP", this);
            EventManager.Instance.RemoveListener("CLOSE_POPUP", this);
        }

        private void OpenPopup(object Sender, params object[] Params)
        {
            Popup popup = (Popup)(int)Params[0];
            if(popup == PopupName)
            {
                this.gameObject.SetActive(true);
                OnOpenPopup(Sender, Params);
            }
        }

        private void ClosePopup(object Sender, params object[] Params)
        {
            Popup popup = (Popup)(int)Params[0];
            if (popup == PopupName)
            {
                this.gameObject.SetActive(false);
                OnClosePopup(Sender, Params);
            }
        }

        protected virtual void OnOpenPopup(object Sender, params object[] Params)
        {

        }

        protected virtual void OnClosePopup(object Sender, params object[] Params)
        {

        }   
    }
}
