/*
 * Describes one creature by id, name and title, plus loadable assets whose Resources paths come
 * from formatting the CreatureSettings folder formats with the id. Only Metadata is loaded in the
 * constructor; the controller, thumbnail and tutorial load on request.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class CreatureData
    {
        public CreatureData(string id, string name, string title)
        {
            Id = id;
            Name = name;
            Title = title;
            // The folder format gets Id substituted by string.Format. Metadata is then loaded at
            // once, so building a CreatureData needs CreatureSettings to be available.
            Metadata = new LoadableAsset<CreatureMetadata>(
                string.Format(CreatureSettings.Instance.CreatureMetadatas.Format, Id)
            );
            Metadata.Load();
            Controller = new LoadableAsset<CreatureController>(
                string.Format(CreatureSettings.Instance.CreatureControllers.Format, Id)
            );
            Thumbnail = new LoadableAsset<Sprite>(
                string.Format(CreatureSettings.Instance.CreatureThumbnails.Format, Id));
            Tutorial = new LoadableAsset<Sprite>(
                string.Format(CreatureSettings.Instance.CreatureTutorials.Format, Id));
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Title { get; private set; }
        public LoadableAsset<CreatureMetadata> Metadata { get; private set; }
        public LoadableAsset<CreatureController> Controller { get; private set; }
        public LoadableAsset<Sprite> Thumbnail { get; private set; }
        public LoadableAsset<Sprite> Tutorial { get; private set; }
    }
}
