/*
 * Sets up the loading screen. For a trip to the run scene group it shows the run variant with the
 * selected creature's thumbnail, tutorial image and localized tutorial text, and otherwise the
 * default variant. After LEVEL_READY it swaps the loading text for the tap prompt. From then on
 * any tap posts ON_TAP_TO_START, which the Navigator and the GameManager use to close the loading
 * scene and spawn the creature.
 */
using UnityEngine;
using UnityEngine.UI;
using Altator.MessageSystem;
using UnityEngine.Serialization;

namespace MixyCreeps
{
    public class LoadingModeManager : MonoBehaviour
    {
        [SerializeField] GameObject defaultLoading;
        [SerializeField] GameObject runLoading;

        [SerializeField] Text loadingText;
        [SerializeField] Text tapToStartText;
        [FormerlySerializedAs("CreatureThumbnail")]
        [SerializeField] Image creatureThumbnail;
        [SerializeField]
        [FormerlySerializedAs("CreatureTutorial")]
        Image creatureTutorial;
        [SerializeField] Text tutoText;

        bool loadingDone = false;

        void Awake()
        {
            if (Navigator.Destination == SceneGroup.run)
            {
                defaultLoading.SetActive(false);
                runLoading.SetActive(true);

                // Both images stay hidden with no sprite until one is assigned, either at once
                // from an asset that is already loaded or later from the load callback.
                creatureThumbnail.enabled = false;
                creatureTutorial.enabled = false;
                creatureThumbnail.sprite = null;
                creatureTutorial.sprite = null;
                tutoText.text = I2.Loc.ScriptLocalization.Get("CharacterTutorial/" + DataCenter.LocalData.SelectedChild.Id);

                EventManager.Instance.AddListener("LEVEL_READY", this, OnLevelReady);

                if (DataCenter.LocalData.SelectedChild.Thumbnail.IsLoaded)
                {
                    creatureThumbnail.sprite = DataCenter.LocalData.SelectedChild.Thumbnail.Asset;
                    creatureThumbnail.enabled = true;
                }
                else
                    DataCenter.LocalData.SelectedChild.Thumbnail.LoadAsync(sprite =>
                    {
                        creatureThumbnail.sprite = sprite;
                        creatureThumbnail.enabled = true;
                    }, null);

                if (DataCenter.LocalData.SelectedChild.Tutorial.IsLoaded)
                {
                    creatureTutorial.sprite = DataCenter.LocalData.SelectedChild.Tutorial.Asset;
                    creatureTutorial.enabled = true;
                }
                else
                    DataCenter.LocalData.SelectedChild.Tutorial.LoadAsync(sprite =>
                   {
                       creatureTutorial.sprite = sprite;
                       creatureTutorial.enabled = true;
                   }, null);
            }
            else
            {
                defaultLoading.SetActive(true);
                runLoading.SetActive(false);
            }
        }

        /// <summary>
        /// Only the tutorial sprite is unloaded here, not the thumbnail; RemoveListener also runs
        /// for other destinations, where the listener was never added.
        /// </summary>
        void OnDestroy()
        {
            // unload
            // null check due to errors when app closes
            if (DataCenter.LocalData.SelectedChild != null)
            {
                DataCenter.LocalData.SelectedChild.Tutorial.Unload();
            }

            EventManager.Instance.RemoveListener("LEVEL_READY", this);
        }

        void Update()
        {
            // Every press after loading posts the event again, not only the first.
            if (loadingDone && Input.GetMouseButtonDown(0))
            {
                EventManager.Instance.PostNotification("ON_TAP_TO_START", this);
            }
        }

        void OnLevelReady(object Sender, object[] Params)
        {
            loadingDone = true;
            loadingText.gameObject.SetActive(false);
            tapToStartText.gameObject.SetActive(true);
            // LEVEL_READY is handled once because the listener removes itself.
            EventManager.Instance.RemoveListener("LEVEL_READY", this);
        }
    }
}
