/*
 * Switches between scene groups. On GOTO it freezes time, loads the loading group additively,
 * unloads the current group, loads the target group and posts On_SCENE_LOADED. For any target but
 * run it then removes the loading group and restores time at once; for run this waits for
 * ON_TAP_TO_START. The destination is kept in a static property so the loading screen can pick its
 * variant.
 */
using System.Collections;
using UnityEngine;
using Altator.MessageSystem;
using Altator.SceneManager;

namespace MixyCreeps
{

    public class Navigator : MonoBehaviour
    {
        public static SceneGroup Destination { get; private set; }

        void OnEnable()
        {
            EventManager.Instance.AddListener("GOTO", this, GoTo);
            EventManager.Instance.AddListener("ON_TAP_TO_START", this, CompleteLoading);
        }

        void OnDisable()
        {
            EventManager.Instance.RemoveListener("GOTO", this);
            EventManager.Instance.RemoveListener("ON_TAP_TO_START", this);
        }

        void GoTo(object Sender, object[] Params)
        {
            Destination = (SceneGroup)Params[0];
            Utilities.StartCoroutine(LoadNewScene(Destination));
        }

        void CompleteLoading(object Sender, object[] Params)
        {
            PlayLoadingScene();
        }

        void PlayLoadingScene()
        {
            SceneManager2.UnloadGroup(SceneGroup.loading.ToString());
            Time.timeScale = 1;
        }

        /// <summary>
        /// Static and starting at intro, so the first change unloads the intro group; it is updated
        /// only after the new group has loaded.
        /// </summary>
        static SceneGroup? currentGroup = SceneGroup.intro;

        IEnumerator LoadNewScene(SceneGroup sceneToLoad)
        {
            Time.timeScale = 0;


            AsyncLoadRequest loadRequest = SceneManager2.LoadGroupAsync(SceneGroup.loading.ToString(), UnityEngine.SceneManagement.LoadSceneMode.Additive);

            while (!loadRequest.isDone)
                yield return null;

            if (currentGroup != null)
                SceneManager2.UnloadGroup(currentGroup.Value.ToString());

            loadRequest = SceneManager2.LoadGroupAsync(sceneToLoad.ToString(), UnityEngine.SceneManagement.LoadSceneMode.Additive);

            while (!loadRequest.isDone)
                yield return null;

            currentGroup = sceneToLoad;

            EventManager.Instance.PostNotification("On_SCENE_LOADED", this);

            if (sceneToLoad != SceneGroup.run)
                PlayLoadingScene();
        }
    }
}
