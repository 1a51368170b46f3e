/*
 * Describes one essence by id, name and grid coord, plus two loadable assets, the draggable
 * graphic and the icon. Their paths come from formatting the CreatureSettings folder formats with
 * the id, and nothing is loaded in the constructor.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class ParentData
    {
        public ParentData(string id, string name, int coord)
        {
            Id = id;
            Name = name;
            Coord = coord;
            Draggable = new LoadableAsset<EssenceGraphic>(
                string.Format(CreatureSettings.Instance.EssenceDraggable.Format, Id));
            Icon = new LoadableAsset<EssenceIcon>(
                string.Format(CreatureSettings.Instance.EssenceIcons.Format, Id));
        }

        public int Coord { get; private set; }
        public string Id { get; private set; }
        public string Name { get; private set; }
        public LoadableAsset<EssenceGraphic> Draggable { get; private set; }
        public LoadableAsset<EssenceIcon> Icon { get; private set; }
    }
}
