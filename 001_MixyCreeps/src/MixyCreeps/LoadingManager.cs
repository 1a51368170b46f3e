/*
 * Shows a loading screen and runs a list of asynchronous steps for one target scene in order,
 * turning each step's own 0 to 1 progress into an overall progress. StartLoading runs the steps,
 * either from Awake in AutoLoad mode or when another script calls it. When overall progress
 * reaches 1, ON_LOAD_COMPLETE is posted and the loading screen is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class LoadingManager : MonoBehaviour
    {
        /// <summary>
        /// A step receives a progress callback and must eventually report 1, or loading never moves
        /// past it.
        /// </summary>
        public delegate void Step(Action<float> step);

        public enum Mode { AutoLoad, Manual }
        public enum Scene { MixSelect, Run}

        [SerializeField] GameObject loadingBlackScreenPrefab;
        GameObject loadingBlackScreen;

        [SerializeField] Scene SceneToLoad;

        [SerializeField] Mode StartingMode = Mode.AutoLoad;

        Dictionary<Scene, List<TrackableStep>> steps;

        static readonly Action no_op = () => { };

        public LoadingManager()
        {
            // Default steps per target; the Run step reads the selected creature when it starts,
            // not when this dictionary is built.
            steps = new Dictionary<Scene, List<TrackableStep>>()
            {
                { Scene.MixSelect, new List<TrackableStep>
                    {
                        new TrackableStep((onProgress) => { CreatureDatabase.LoadAllEssenceDraggableAsync(no_op, onProgress); }),
                        new TrackableStep((onProgress) => { CreatureDatabase.LoadAllEssenceIconAsync(no_op, onProgress); }),
                        new TrackableStep((onProgress) => { CreatureDatabase.LoadAllCreatureThumbnailAsync(no_op, onProgress); }),
                    }
                },
                { Scene.Run, new List<TrackableStep>
                    {
                        new TrackableStep((onProgress) => { DataCenter.LocalData.SelectedChild.Controller.LoadAsync((CreatureController _) => { }, onProgress); })
                    }
                }
            };
        }

        void Awake()
        {
            if (StartingMode == Mode.AutoLoad)
            {
                StartLoading();
            }
        }

        public void AddStep(Step step)
        {
            // Steps always go to the list of the current SceneToLoad, which is created for targets
            // without defaults.
            if (!steps.ContainsKey(SceneToLoad))
            {
                steps[SceneToLoad] = new List<TrackableStep>();
            }

            steps[SceneToLoad].Add(new TrackableStep(step));
        }

        public void AddSteps(params Step[] steps)
        {
            foreach (Step Step in steps)
            {
                AddStep(Step);
            }
        }

        public void StartLoading()
        {
            loadingBlackScreen = Instantiate(loadingBlackScreenPrefab);
            SceneManager.MoveGameObjectToScene(loadingBlackScreen, gameObject.scene);

            StartCoroutine(Loading(steps[SceneToLoad], UpdateLoading));
        }


        public void UpdateLoading(float progress)
        {
            if (progress >= 1)
            {
                EventManager.Instance.PostNotification("ON_LOAD_COMPLETE", this);
                Destroy(loadingBlackScreen);
            }
        }

        IEnumerator Loading(List<TrackableStep> steps, Action<float> onProgress)
        {
            int stepCount = steps.Count;
            // With three steps stepSize is 1/3, and the second step at half progress reports
            // Lerp(1/3, 2/3, 0.5) = 0.5.
            float stepSize = 1f / stepCount;

            for (int i = 0; i < steps.Count; i++)
            {
                TrackableStep step = steps[i];
                step.Start();
                // Steps run one at a time, and a step that reports 1 during Start causes no frame
                // wait. Values passed inside this loop stay below 1, so completion fires only from
                // the final call.
                while (step.Progress < 1f)
                {
                    onProgress(Mathf.Lerp((i * stepSize), (i + 1) * stepSize, step.Progress));
                    yield return null;
                }
            }
            // An empty list reaches this line at once and completes without running any step.
            onProgress(1);
        }

        private class TrackableStep
        {
            public TrackableStep(Step func)
            {
                Progress = 0;
                this.func = func;
            }

            public float Progress { get; private set; }

            private Step func;

            public void Start()
            {
                func((float p) => { Progress = p; });
            }
        }
    }
}
