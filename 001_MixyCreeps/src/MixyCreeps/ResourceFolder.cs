/*
 * A Resources path pattern set in CreatureSettings: Format is a composite format whose {0} is a
 * creature or essence id, e.g. "Creatures/Thumbnails/{0}".
 */
using System;

namespace MixyCreeps
{
    [Serializable]
    public class ResourceFolder
    {
        public string Format;
    }
}
