/*
 * The run group: the main camera (64 x 36 units over the level, floor y 0, ceiling y 36) with its
 * edges' colliders and shake, the level builder and its graphics, the run's loading and game
 * manager, the HUD with its counters, progress bar and door marks, the pause, end-run and
 * confirmation popups, the run's sounds, the gestures the creatures listen to, the back key and
 * the frame counter.
 */
using MixyCreeps.LevelGeneration;
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps.Start
{
    public static partial class SceneBuilders
    {
        /// <summary>
        /// The level's seed: every run plays this level, one the Lizard can finish with its laser
        /// swept ahead (its first key is off the middle row the Lizard keeps to).
        /// </summary>
        const int LevelSeed = 17;

        static void Run()
        {
            // Centred on x 0: CameraParent, made at the tap, moves the camera from there.
            Camera camera = Build.MainCamera(0, Global.CeilY / 2);
            camera.gameObject.Add<ShakeManager>();
            GameObject edges = Build.Obj("CameraCollision", camera.transform);
            edges.layer = Layers.CAMERA.Layer;
            edges.Add<CameraCollision>();

            LoadingManager loading = Loader(LoadingManager.Scene.Run, LoadingManager.Mode.Manual);
            GameManager game = Build.Obj("GameManager").Add<GameManager>().Set("loadingManager", loading);

            GameObject level = Build.Obj("Level");
            level.Add<LevelGraphicManager>();
            // The generator's default tuning, the fixed seed, the door and end chunk textures.
            LevelGenerator.GenerationParameters parameters = LevelGenerator.GenerationParameters.Default;
            parameters.seed = LevelSeed;
            parameters.useSeed = true;
            parameters.doorChunkTexture = ChunkTextures.Door;
            parameters.endChunkTexture = ChunkTextures.End;
            level.Add<LevelBuilder>().Set("generationParameters", parameters);
            if (Debug.isDebugBuild) level.Add<LevelGeneration.DebugRenderer>();

            RectTransform canvas = Build.CameraCanvas("HUDCanvas", camera);
            Hud(canvas, game);
            PausePopup(canvas);
            EndRunPopup(canvas);
            ConfirmationPopup(canvas);

            Sounds<GameSoundManager>(GameAssets.RunClips)
                .Set("runGameClip", Build.Clip("RunMusic", 240))
                .Set("endGameDieClip", Build.Clip("EndMusicDie", 2))
                .Set("endGameWinClip", Build.Clip("EndMusicWin", 3))
                .Set("endGameClip", Build.Clip("EndMusic", 30));

            PlayerInput();
            Build.Obj("FpsCounter").Add<FpsCounter>();
        }

        /// <summary>Coins and keys top left, the progress bar with a mark per door top middle, pause top right.</summary>
        static void Hud(RectTransform canvas, GameManager game)
        {
            RectTransform hud = Build.Ui("HUD", canvas, 0, 0, 1920, 1080);
            Text coins = Build.Label("CoinCounter", hud, -760, 480, "0");
            // Key.PickUp flies a key to 15.5 units right of the top left corner, by this counter.
            Text keys = Build.Label("KeyCounter", hud, -450, 480, "0");

            RectTransform bar = Build.Ui("ProgressBar", hud, 200, 480, 800, 30);
            var progress = bar.gameObject.Add<Slider>();
            progress.fillRect = Build.Image("Fill", bar, 0, 0, 800, 30).Rect();
            var doors = new Image[3];
            // GameHUD anchors each mark at its door's share of the level.
            for (int i = 0; i < doors.Length; i++) doors[i] = Build.Art("DoorMark" + (i + 1), bar, "Door", 50, 50);

            Button pause = Build.Button("PauseButton", hud, 880, 480, game.OpenPausePopup);
            hud.gameObject.Add<GameHUD>()
                .Set("coinDisplay", coins.gameObject.Add<ValueCounter>())
                .Set("keyDisplay", keys.gameObject.Add<ValueCounter>())
                .Set("progressBar", progress)
                .Set("doors", doors)
                .Set("star", Build.ArtSprite("Star"))
                .Set("pauseButton", pause);
        }

        static void PausePopup(RectTransform canvas)
        {
            RectTransform popup = Build.Image("PausePopup", canvas, 0, 0, 900, 700).Rect();
            var pause = popup.gameObject.Add<PopUpPause>().Set("PopupName", Popup.Pause);
            Build.Button("ContinueButton", popup, 0, 130, pause.Continue);
            Build.Button("RestartButton", popup, 0, 10, pause.Restart);
            Build.Button("AbandonButton", popup, 0, -110, pause.GoToChildSelection);
            Button fx = Build.Button("EffectsButton", popup, -150, -250, pause.ToggleFx);
            Button music = Build.Button("MusicButton", popup, 150, -250, pause.ToggleMusic);
            pause.Set("FXImage", fx.GetComponent<Image>()).Set("MusicImage", music.GetComponent<Image>());
        }

        /// <summary>The run's result: coins counted up, stars, the creature, where to go next, and the video reward.</summary>
        static void EndRunPopup(RectTransform canvas)
        {
            RectTransform popup = Build.Image("EndRunPopup", canvas, 0, 0, 1200, 900).Rect();
            var endRun = popup.gameObject.Add<PopUpEndRun>().Set("PopupName", Popup.EndRun);

            RectTransform stars = Build.Ui("Stars", popup, 0, 330, 400, 100);
            var starImages = new GameObject[3];
            for (int i = 0; i < starImages.Length; i++)
            {
                Image star = Build.Art("Star" + (i + 1), stars, "Star", 100, 100);
                star.Rect().anchoredPosition = new Vector2(-120 + 120 * i, 0);
                starImages[i] = star.gameObject;
            }
            Button video = Build.Button("VideoButton", popup, 400, -150, endRun.ShowVideo);

            RectTransform reward = Build.Ui("RewardDialog", popup, 0, 0, 1200, 900);
            Image shade = Build.Image("RewardShade", reward, 0, 0, 1920, 1080);
            RectTransform panel = Build.Image("RewardPanel", reward, 0, 0, 600, 400).Rect();
            Build.Label("RewardText", panel, 0, 50);
            Build.Button("RewardOkButton", panel, 0, -120, endRun.CloseRewardPanel);

            endRun.Set("coinGainedLabel", Build.Label("TotalCoins", popup, 0, 200))
                .Set("starDisplay", stars.gameObject.Add<StarDisplay>().Set("stars", starImages))
                .Set("creatureThumbnail", Build.Image("CreatureThumbnail", popup, -350, 0, 300, 300))
                .Set("creatureName", Build.Label("CreatureName", popup, -350, -200))
                .Set("adButtonImage", video.GetComponent<Image>())
                .Set("dialogAnimation", reward.gameObject.Add<DialogAnimation>().Set("panel", panel).Set("backgroundImage", shade))
                .Set("goToMixButton", Build.Button("GoToMixButton", popup, 0, -350, endRun.GotoMix))
                .Set("goToChildSelectionButton", Build.Button("GoToChildSelectionButton", popup, 0, -350, endRun.GotoChildSelection));
            Build.Button("RetryButton", popup, 400, 0, endRun.Retry);
        }
    }
}
