/*
 * Loads and unloads scene groups by name. A group is the one scene of that name: loading it adds
 * the scene, then makes it the active scene, so the objects its scripts create at run time belong
 * to it and go when the group is unloaded.
 */
using UnityEngine.SceneManagement;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Altator.SceneManager
{
    public static class SceneManager2
    {
        public static AsyncLoadRequest LoadGroupAsync(string group, LoadSceneMode mode)
        {
            AsyncLoadRequest request = new AsyncLoadRequest();
            UnitySceneManager.LoadSceneAsync(group, mode).completed += operation =>
            {
                UnitySceneManager.SetActiveScene(UnitySceneManager.GetSceneByName(group));
                request.isDone = true;
            };
            return request;
        }

        public static void UnloadGroup(string group)
        {
            UnitySceneManager.UnloadSceneAsync(group);
        }
    }
}
