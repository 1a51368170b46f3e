/*
 * One builder per scene group, standing in for the scene files: each creates the objects,
 * components and serialized references the scripts of that group use.
 */
using MixyCreeps.AdMediation;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MixyCreeps.Start
{
    public static partial class SceneBuilders
    {
        public static void Register()
        {
            Engine.RegisterScene(SceneGroup.intro.ToString(), Intro);
            Engine.RegisterScene(SceneGroup.loading.ToString(), Loading);
            Engine.RegisterScene(SceneGroup.mix_select.ToString(), MixSelect);
            Engine.RegisterScene(SceneGroup.run.ToString(), Run);
            Engine.RegisterScene(SceneGroup.unlock_level.ToString(), () => { });
        }

        /// <summary>
        /// The splash, and the objects that live from launch on: the AnalyticsManager keeps its
        /// object through every later group (DontDestroyOnLoad), so the Navigator, the ads and the
        /// EventSystem sit on it.
        /// </summary>
        static void Intro()
        {
            Camera camera = Build.MainCamera(0, 0);
            RectTransform canvas = Build.CameraCanvas("IntroCanvas", camera);
            Build.Image("Fade", canvas, 0, 0, 1920, 1080).gameObject.Add<FadeInOut>();

            GameObject managers = Build.Obj("Managers");
            managers.Add<Analytics.AnalyticsManager>();
            managers.Add<AdsInitializer>();
            managers.Add<Navigator>();
            managers.Add<EventSystem>();
            if (Debug.isDebugBuild) managers.Add<EventDebugger>();
        }

        /// <summary>The loading screen drawn over the other groups, with its default and run variants.</summary>
        static void Loading()
        {
            RectTransform canvas = Build.OverlayCanvas("LoadingCanvas");
            RectTransform defaultLoading = Build.Ui("DefaultLoading", canvas, 0, 0, 1920, 1080);
            Build.Label("LoadingLabel", defaultLoading, 0, -400, "Loading...");
            RectTransform runLoading = Build.Ui("RunLoading", canvas, 0, 0, 1920, 1080);
            Text loadingText = Build.Label("LoadingText", runLoading, 0, -400, "Loading...");
            Text tapToStart = Build.Label("TapToStartText", runLoading, 0, -400, "Tap to start");
            tapToStart.gameObject.SetActive(false);
            canvas.gameObject.Add<LoadingModeManager>()
                .Set("defaultLoading", defaultLoading.gameObject)
                .Set("runLoading", runLoading.gameObject)
                .Set("loadingText", loadingText)
                .Set("tapToStartText", tapToStart)
                .Set("creatureThumbnail", Build.Image("CreatureThumbnail", runLoading, -600, 100, 400, 400))
                .Set("creatureTutorial", Build.Image("CreatureTutorial", runLoading, 300, 100, 700, 450))
                .Set("tutoText", Build.Label("TutorialText", runLoading, 300, -200));
        }

        /// <summary>The player's input: the gestures the carousel and the creatures listen to, and the back key.</summary>
        static void PlayerInput()
        {
            GameObject gestures = Build.Obj("Gestures");
            gestures.Add<MetaGesture>();
            gestures.Add<SwipeGesture>();
            gestures.Add<GestureSingleton>();
            Build.Obj("BackKey").Add<DeviceBackButton>();
        }

        /// <summary>A group's sound manager with its effects, on the shared music and effects mixer groups.</summary>
        static T Sounds<T>(AudioClip[] fxClips) where T : ASoundManager
        {
            return Build.Obj("Sounds").Add<T>()
                .Set("fxClips", fxClips)
                .Set("musicGroup", GameAssets.MusicGroup)
                .Set("fxGroup", GameAssets.FxGroup);
        }

        /// <summary>The group's LoadingManager, which loads its assets behind the black screen.</summary>
        static LoadingManager Loader(LoadingManager.Scene scene, LoadingManager.Mode mode)
        {
            return Build.Obj("LoadingManager").Add<LoadingManager>()
                .Set("loadingBlackScreenPrefab", GameAssets.BlackScreen)
                .Set("SceneToLoad", scene)
                .Set("StartingMode", mode);
        }
    }
}
