/*
 * Destroys every EventSystem except EventSystem.current, and every camera except Camera.main and
 * the cameras parented directly to the main camera's object. The check runs in Awake, in Start and
 * at the end of the first frame, so objects present at any of those moments are removed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace MixyCreeps
{
    public class RemoveDuplicates : MonoBehaviour
    {
        void Awake()
        {
            Remove();

            StartCoroutine(RemoveCoroutine());
        }
        void Start()
        {
            Remove();
        }

        IEnumerator RemoveCoroutine()
        {
            yield return new WaitForEndOfFrame();
            Remove();
        }

        void Remove()
        {
            EventSystem eventSystem = EventSystem.current;

            EventSystem[] eventSystems = FindObjectsOfType<EventSystem>();

            for (int i = 0; i < eventSystems.Length; i++)
            {
                EventSystem es = eventSystems[i];
                if (es != eventSystem)
                {
                    Destroy(es.gameObject);
                }
            }

            Camera mainCamera = Camera.main;
            Camera[] cameras = FindObjectsOfType<Camera>();
            for (int i = 0; i < cameras.Length; i++)
            {
                Camera cam = cameras[i];
                if (cam != mainCamera)
                {
                    // A camera is kept only if its direct parent is the main camera's object;
                    // deeper children are destroyed.
                    if ((mainCamera == null || cam.transform.parent == null || cam.transform.parent.gameObject != mainCamera.gameObject))
                    {
                        Destroy(cam.gameObject);
                    }
                }
            }
        }
    }
}
