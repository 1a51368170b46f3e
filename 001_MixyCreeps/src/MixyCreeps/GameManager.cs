/*
 * Runs one play session: builds the level behind a loading screen, spawns the selected creature on
 * the tap to start, drives the camera and records the results when the run ends. Start queues
 * graphics loading and level generation on the LoadingManager. The ON_TAP_TO_START event triggers
 * OnLevelReady, which spawns the creature and builds the camera rig. ON_BEGIN_END decides whether
 * the camera keeps moving, and ON_END_END calls EndRun, which saves records once, posts LEVEL_END
 * and opens the end popup a second later.
 */
using System.Collections;
using UnityEngine;
using Altator.MessageSystem;
using Altator.SceneManager;

namespace MixyCreeps
{
    public class GameManager : MonoBehaviour
    {
        [SerializeField] string selectedCreatureName = null;
        [SerializeField] LoadingManager loadingManager = null;

        /// <summary>
        /// Set once by EndRun and never cleared, so later end events, back presses and app pauses
        /// are ignored after the run finishes.
        /// </summary>
        bool HasEnded = false;

        CreatureController playedCreature = null;

        /// <summary>
        /// Time.time at Awake; EndRun reports the time since then, and because Time.time is scaled,
        /// time spent with timeScale at 0 is not counted.
        /// </summary>
        float startTime;

        CameraBehaviour cameraBehaviour;

        void Awake()
        {
            EventManager.Instance.AddListener("ON_TAP_TO_START", this, OnLevelReady);
            startTime = Time.time;
            RunData.Reset();
        }

        /// <summary>
        /// Releases the selected creature's controller asset, which LoadingManager loads in its Run
        /// step.
        /// </summary>
        void OnDestroy()
        {
            EventManager.Instance.RemoveListener("ON_TAP_TO_START", this);

            // unload asset
            DataCenter.LocalData.SelectedChild.Controller.Unload();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Only a pause while time is running and the run is live opens the popup; with
            // timeScale at 0, as the Navigator sets while loading, nothing is posted.
            if (pauseStatus && Time.timeScale > 0f && !HasEnded)
            {
                OpenPausePopup();
            }
        }

        void SelectCreature()
        {
            // Whitespace-only names fail the Trim test, and an unknown name leaves the current
            // selection unchanged.
            if (!string.IsNullOrEmpty(selectedCreatureName) && selectedCreatureName.Trim() != string.Empty)
            {
                CreatureData creatureData = CreatureDatabase.GetCreatureDataFromName(selectedCreatureName);
                if (creatureData != null)
                {
                    Debug.LogWarning("Use hard coded Creature");
                    DataCenter.LocalData.SelectedChild = creatureData;
                }
            }
        }

        void Start()
        {
            LevelBuilder levelBuilder = FindObjectOfType<LevelBuilder>();

            // Appended to the LoadingManager's list for its SceneToLoad, after any default steps;
            // each reports through onProgress and its completion callback is unused.
            loadingManager.AddSteps(
            (onProgress) => {levelBuilder.LoadGraphicsAsync(() => { }, onProgress);},
            (onProgress) => {levelBuilder.GenerateLevelAsync(DataCenter.LocalData.SelectedChild, () => { }, onProgress);}
            );

            loadingManager.StartLoading();
        }

        void OnLevelReady(object Sender, object[] Params)
        {
            // put the selected creature on the scene
            playedCreature = Instantiate(DataCenter.LocalData.SelectedChild.Controller.Asset);
            playedCreature.transform.SetParent(transform);
            playedCreature.CreatureData = DataCenter.LocalData.SelectedChild;
            playedCreature.transform.position = Vector2.zero; //put on the start place
            cameraBehaviour = SetupCamera(playedCreature);
            // A delegate rather than a copied number, so the creature always reads the camera's
            // current OffsetX.
            playedCreature.GetIdealOffsetX = () => { return cameraBehaviour.OffsetX; };
            playedCreature.gameObject.SetActive(true);
        }

        void OnEnable()
        {
            EventManager.Instance.AddListener("BACK", this, OnBack);
            EventManager.Instance.AddListener("ON_BEGIN_END", this, OnBeginEnd);
            EventManager.Instance.AddListener("ON_END_END", this, OnEndEnd);
        }

        void OnDisable()
        {
            EventManager.Instance.RemoveListener("BACK", this);
            EventManager.Instance.RemoveListener("ON_BEGIN_END", this);
            EventManager.Instance.RemoveListener("ON_END_END", this);
        }

        void OnBack(object Sender, object[] Params)
        {
            // A deltaTime of zero means time is frozen, so back presses during loading or with
            // timeScale at 0 are ignored.
            if (!HasEnded && Time.deltaTime > 0)
            {
                OpenPausePopup();
            }
        }

        void OnBeginEnd(object sender, object[] Params)
        {
            CauseOfEndLevel cause = (CauseOfEndLevel)Params[0];
            // Only a win keeps the camera moving into the ending; any other cause stops it at
            // once.
            cameraBehaviour.isPlaying = cause.CauseType == CauseType.Win;
        }
        void OnEndEnd(object Sender, object[] Params)
        {
            CauseOfEndLevel cause = (CauseOfEndLevel)Params[0];
            EndRun(cause);
        }


        /// <summary>
        /// Puts Camera.main under a new parent object and adds the behaviour chosen by the
        /// creature's metadata to that parent, so the script moves the parent. It reads
        /// playedCreature's position, so that field must already be set, as OnLevelReady does.
        /// </summary>
        public CameraBehaviour SetupCamera(CreatureController creatureController)
        {
            CameraBehaviour cameraBehaviour = null;
            // create parent
            GameObject parentObject = new GameObject("CameraParent");
            // set camera as child of his parent
            Camera.main.transform.SetParent(parentObject.transform);

            switch (creatureController.CreatureData.Metadata.Asset.cameraType)
            {
                case CreatureMetadata.CameraType.AutoScroll:
                    // add camera auto scroll
                    CameraAutoScroll cameraAutoScroll = parentObject.AddComponent<CameraAutoScroll>();
                    cameraAutoScroll.Init(creatureController, creatureController.CreatureData.Metadata.Asset, playedCreature.transform.position);
                    cameraBehaviour = cameraAutoScroll;
                    break;
                case CreatureMetadata.CameraType.Follow:
                    CameraFollow cameraFollow = parentObject.AddComponent<CameraFollow>();
                    cameraFollow.Init(creatureController, creatureController.CreatureData.Metadata.Asset.CameraOffset, playedCreature.transform.position);
                    cameraBehaviour = cameraFollow;
                    break;
            }

            // play camera
            cameraBehaviour.isPlaying = true;

            return cameraBehaviour;
        }

        void Update()
        {
            if (cameraBehaviour != null)
            {
                // Stops the camera once the main camera passes the level's end position.
                if (Camera.main.transform.position.x >= RunData.EndPosition)
                {
                    cameraBehaviour.isPlaying = false;
                }
            }
        }

        void EndRun(CauseOfEndLevel cause)
        {
            if (!HasEnded)
            {
                HasEnded = true;

                // Captured before this run's coins are added, so the end popup gets the old total.
                int prevCoins = DataCenter.LocalData.TotalCoins;

                DataCenter.LocalData.SetChildCoinsRecord(DataCenter.LocalData.SelectedChild, RunData.Coins);
                DataCenter.LocalData.SetChildDistanceRecord(DataCenter.LocalData.SelectedChild, RunData.Meters);
                DataCenter.LocalData.SetChildStarsRecord(DataCenter.LocalData.SelectedChild, RunData.Stars);
                DataCenter.LocalData.TotalCoins += RunData.Coins;

                // Parameters: creature id, coins, Distance divided by 4 and then 16 (3200 gives
                // 50), seconds since Awake, keys, cause name, then average and last FPS, each 0
                // when no FpsCounter exists.
                EventManager.Instance.PostNotification("LEVEL_END", this, new object[] { playedCreature.CreatureData.Id, RunData.Coins, RunData.Distance / 4f / 16f, Time.time - startTime, RunData.Keys, cause.ToString(), (FpsCounter.Instance != null ? FpsCounter.Instance.AverageFPS : 0), (FpsCounter.Instance != null ? FpsCounter.Instance.LastFPS : 0) });

                OpenEndRunPopup(prevCoins, RunData.Stars, playedCreature.CreatureData);
            }
        }

        void OpenEndRunPopup(int previousCoins, int starScore, CreatureData creatureData)
        {
            StartCoroutine(OpenEndRunPopupCoroutine(previousCoins, starScore, creatureData));
        }

        IEnumerator OpenEndRunPopupCoroutine(int previousCoins, int starScore, CreatureData creatureData)
        {
            yield return new WaitForSeconds(1);

            EventManager.Instance.PostNotification("OPEN_POPUP", this, new object[] { Popup.EndRun, previousCoins, starScore, creatureData });
        }

        public void OpenPausePopup()
        {
            EventManager.Instance.PostNotification("OPEN_POPUP", this, new object[] { Popup.Pause });
        }
    }
}
