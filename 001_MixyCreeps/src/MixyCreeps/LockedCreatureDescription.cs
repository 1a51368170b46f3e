/*
 * Description panel whose fading text group is its plus and result labels, set in Awake before the
 * base class uses them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class LockedCreatureDescription : CreatureDescription
    {
        [SerializeField]
        private Text plus;
        [SerializeField]
        private Text result;

        private void Awake()
        {
            fadingGroup = new Text[2] { plus, result };
        }
    }
}
