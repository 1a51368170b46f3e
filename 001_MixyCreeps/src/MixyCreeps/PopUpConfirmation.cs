/*
 * Confirmation dialog that shows a message and runs one of two caller-supplied callbacks. The
 * opener passes the popup id, the text, the OK action and the cancel action as Params[0..3].
 * Either button runs its action, then posts CLOSE_POPUP so the base class hides the dialog, and
 * drops both actions.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class PopUpConfirmation : PopupManager
    {
        [SerializeField]
        private Text text;
        private Action onOk;
        private Action onCancel;

        protected override void OnOpenPopup(object Sender, object[] Params)
        {
            text.text = (string)Params[1];
            onOk = (Action)Params[2];
            onCancel = (Action)Params[3];
          
        }

        public void Cancel()
        {
            // The callback runs before Close, because Close clears both references.
            onCancel.Invoke();
            Close();
        }

        public void Ok()
        {
            onOk.Invoke();
            Close();
        }

        private void Close()
        {
            EventManager.Instance.PostNotification("CLOSE_POPUP", this, Popup.Confirmation);
            onOk = null;
            onCancel = null;
        }
    } 
}
