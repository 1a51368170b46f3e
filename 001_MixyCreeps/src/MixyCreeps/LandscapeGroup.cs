/*
 * Keeps the scenery layers found under this object scrolling with the camera. Start makes one pool
 * and one list per child element, using the element itself as that pool's prefab. Each LateUpdate
 * first updates parallax and handles layers that have passed the camera's left edge, then tops up
 * tileable layers on the right until the camera's right edge is covered. Index i always refers to
 * the same pool in layerPool and the same list in layersInScene.
 */
using System.Collections.Generic;
using MixyCreeps;
using UnityEngine;

namespace MixyCreeps
{
    public class LandscapeGroup : MonoBehaviour
    {
        private List<global::Pooling.Pool<LandscapeElement>> layerPool = new List<global::Pooling.Pool<LandscapeElement>>();
        private List<List<LandscapeElement>> layersInScene = new List<List<LandscapeElement>>();

        void Start()
        {
            Vector2 cameraPosition = Camera.main.transform.position;
            Rect cameraRect = Camera.main.WorldSpaceCameraRect();
            foreach (LandscapeElement layer in GetComponentsInChildren<LandscapeElement>())
            {
                // Tileable layers are shifted so their left edge sits on the camera's left edge;
                // other layers keep the position they were placed at.
                if (layer.Type == LandscapeElement.ElementType.Tileable)
                {
                    layer.SetupInitialPosition(
                        new Vector2(cameraRect.xMin + layer.Size.x / 2, layer.transform.position.y),
                        cameraPosition
                    );
                }
                else
                {
                    layer.SetupInitialPosition(layer.transform.position, cameraPosition);
                }
                layerPool.Add(new LandscapeElement.Pool(layer));
                layersInScene.Add(new List<LandscapeElement>());
                layersInScene.Last().Add(layer);
            }
        }

        void LateUpdate()
        {
            Rect cameraRect = Camera.main.WorldSpaceCameraRect();
            Vector2 cameraPosition = Camera.main.transform.position;
            for (int i = 0; i < layersInScene.Count; i++)
            {
                List<LandscapeElement> layers = layersInScene[i];
                // Walks backwards so RemoveAt does not skip the element that slides into index j.
                for (int j = layers.Count - 1; j >= 0; j--)
                {
                    LandscapeElement layer = layers[j];
                    layer.UpdateParallaxPosition(cameraPosition);
                    if (layer.Right <= cameraRect.xMin)
                    {
                        // Off-screen tiles go back to their pool, while Random layers are reused
                        // by jumping them forward instead.
                        if (layer.Type == LandscapeElement.ElementType.Tileable)
                        {
                            layers.RemoveAt(j);
                            layerPool[i].Free(layer);
                        }
                        else if (layer.Type == LandscapeElement.ElementType.Random)
                        {
                            layer.MoveForward(cameraPosition);
                        }
                    }
                }
            }
            for (int i = 0; i < layersInScene.Count; i++)
            {
                LandscapeElement last = layersInScene[i].Last();
                if (last != null && last.Type == LandscapeElement.ElementType.Tileable)
                {
                    // Every new tile copies the width and height of the list's last tile as it was
                    // before the loop; e.g. last.Right 10, width 8, camera xMax 25 gives tiles
                    // centred at 14 and 22, then x reaches 26 and the loop stops.
                    for (float x = last.Right; x <= cameraRect.xMax; x += last.Size.x)
                    {
                        LandscapeElement obtained = layerPool[i].Obtain();
                        obtained.transform.SetParent(transform);
                        layersInScene[i].Add(obtained);

                        obtained.SetupInitialPosition(
                            new Vector2(x + last.Size.x / 2f, last.transform.position.y), cameraPosition
                        );
                    }
                }
            }
        }
    }
}
