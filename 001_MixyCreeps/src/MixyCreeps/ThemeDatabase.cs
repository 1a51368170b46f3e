/*
 * A singleton asset listing the theme names and the Resources folder that holds Theme assets. It
 * loads a theme either synchronously or asynchronously; the asynchronous path reports progress and
 * then buffers the theme's pools. It can also unload a theme.
 */
using System;
using System.Collections;
using UnityEngine;

namespace MixyCreeps
{
    [CreateAssetMenu(fileName = "ThemeDatabase", menuName = "ScriptableObjects/ThemeDatabase")]
    public class ThemeDatabase : AutoSavedScriptableObject
    {
        private static ThemeDatabase instance;

        [SerializeField]
        private string dataFolderGui;
        [SerializeField]
        private string dataFolderName;
        [SerializeField]
        private string themeFolderGui;
        [SerializeField]
        private string[] themeNames;

        public static ThemeDatabase Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = Resources.Load<ThemeDatabase>("ThemeDatabase");
                }

                return instance;
            }
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the stored list through the result.
        /// </summary>
        public string[] GetAllThemeName()
        {
            string[] names = new string[themeNames.Length];

            Array.Copy(themeNames, names, themeNames.Length);

            return names;
        }

        public Theme LoadTheme(string name)
        {
            return Resources.Load<Theme>(dataFolderName + "/" + name);
        }

        /// <summary>
        /// Chains two coroutines started through Utilities: the first loads the asset and reports
        /// progress, the second buffers the theme and item database pools. endCallback runs only
        /// after both finish. Progress reaches 1 before buffering starts, so buffering is not
        /// reflected in it.
        /// </summary>
        public void LoadThemeAsync(string name, Action<Theme> endCallback, Action<float> progressCallback = null)
        {
            Utilities.StartCoroutine(LoadThemeAsyncCoroutine(name, (theme) =>
            {
                Utilities.StartCoroutine(theme.InitializeAndBufferPools(() =>
                {
                    endCallback(theme);
                }));
            }, progressCallback));
        }

        private IEnumerator LoadThemeAsyncCoroutine(string name, Action<Theme> endCallback, Action<float> progressCallback)
        {
            // The path is the folder name, a slash, then the theme name: folder Themes with name
            // Forest gives Themes/Forest.
            ResourceRequest request = Resources.LoadAsync<Theme>(dataFolderName + "/" + name);

            while (!request.isDone)
            {
                progressCallback?.Invoke(request.progress);

                yield return null;
            }

            progressCallback?.Invoke(1);
            // The as cast yields null when no Theme asset exists at the path.
            endCallback?.Invoke(request.asset as Theme);
        }

        public void UnloadTheme(Theme theme)
        {
            Resources.UnloadAsset(theme);
        }
    }
}
