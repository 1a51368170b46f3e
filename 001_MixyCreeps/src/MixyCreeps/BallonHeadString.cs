/*
 * Stretches and turns string segments so each one spans two pivots: body pivot to head pivot, then
 * head pivot to cross pivot. The three arrays are read in parallel, so headPivots needs at least
 * as many entries as bodyPivots and crossPivots at least as many as headPivots.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class BallonHeadString : MonoBehaviour
    {
        [SerializeField]
        Transform[] bodyPivots;
        [SerializeField]
        Transform[] headPivots;
        [SerializeField]
        Transform[] crossPivots;

        void LateUpdate()
        {
            for (int i = 0; i < bodyPivots.Length; ++i)
            {

                // The y scale becomes the gap times 15, so pivots 0.2 units apart give a scale of
                // 3; the 90-degree offset lines the segment's local up axis with the gap.
                Vector2 look = (headPivots[i].position - bodyPivots[i].position) * 15.0f;
                bodyPivots[i].rotation = Quaternion.Euler(0, 0, look.Angle(true) - 90.0f);

                Vector3 sc = bodyPivots[i].localScale;
                sc.y = look.magnitude;
                bodyPivots[i].localScale = sc;
            }

            for (int i = 0; i < headPivots.Length; ++i)
            {
                Vector2 look = (crossPivots[i].position - headPivots[i].position) * 15.0f;
                headPivots[i].rotation = Quaternion.Euler(0, 0, look.Angle(true) - 90.0f);

                Vector3 sc = headPivots[i].localScale;
                sc.y = look.magnitude;
                headPivots[i].localScale = sc;
            }
        }
    }
}
