/*
 * Pause popup: freezes game time while open and offers continue, restart, abandon and sound
 * toggles. Abandoning, by button or by the BACK event, opens the confirmation popup with an OK
 * action that leaves for child selection and a cancel action that allows another confirmation.
 * Every path out sets Time.timeScale back to 1 first, since the scale is global and would
 * otherwise stay at 0 in the next scene.
 */
using Altator.MessageSystem;
using I2.Loc;

using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class PopUpPause : PopupManager
    {
        [SerializeField]
        private Image FXImage;
        [SerializeField]
        private Image MusicImage;
        private bool popupConfirmationOpenned = false;

        private void OnEnable()
        {
            // BACK is heard only while this popup is enabled, so the back event asks for
            // confirmation only during pause.
            EventManager.Instance.AddListener("BACK", this, OnBack);
        }

        private void OnDisable()
        {
            EventManager.Instance.RemoveListener("BACK", this);
        }

        protected override void OnOpenPopup(object Sender, object[] Params)
        {
            Time.timeScale = 0f;
        }

        private void OnBack(object Sender, object[] Params)
        {
            OpenConfirmationPopup();
        }

        public void Continue()
        {
            Time.timeScale = 1f;
            EventManager.Instance.PostNotification("CLOSE_POPUP", this, Popup.Pause);
        }

        public void GoToChildSelection()
        {
            OpenConfirmationPopup();
        }

        private void OpenConfirmationPopup()
        {
            // The flag keeps repeated taps or BACK events from opening a second confirmation; only
            // the cancel action clears it, since OK navigates away.
            if (!popupConfirmationOpenned)
            {
                popupConfirmationOpenned = true;
                // The arguments after the popup id match PopUpConfirmation's Params[1..3]:
                // localized text, OK action, cancel action.
                EventManager.Instance.PostNotification("OPEN_POPUP", this, Popup.Confirmation, ScriptLocalization.Get("UI/Abandon"), (System.Action)(() => {
                    Time.timeScale = 1f;
                    Global.Goto = Global.Panel.ChildSelection;
                    EventManager.Instance.PostNotification("GOTO", this, SceneGroup.mix_select);
                }), (System.Action)(() => {
                    popupConfirmationOpenned = false;
                }));
            }
            
        } 

        public void Restart()
        {
            Time.timeScale = 1f;
            EventManager.Instance.PostNotification("GOTO", this, SceneGroup.run);
        }

        public void ToggleFx()
        {
            DataCenter.SettingsData.MuteFX = !DataCenter.SettingsData.MuteFX;
            Color toggleColor = FXImage.color;
            // Muted icons are drawn at half alpha, unmuted ones at full alpha.
            toggleColor.a = DataCenter.SettingsData.MuteFX ? 0.5f : 1f;
            FXImage.color = toggleColor;
        }

        public void ToggleMusic()
        {
            DataCenter.SettingsData.MuteMusic = !DataCenter.SettingsData.MuteMusic;
            Color toggleColor = MusicImage.color;
            toggleColor.a = DataCenter.SettingsData.MuteMusic ? 0.5f : 1f;
            MusicImage.color = toggleColor;
        }
    }

}
