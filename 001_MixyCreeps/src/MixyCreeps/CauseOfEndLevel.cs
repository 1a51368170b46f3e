/*
 * Immutable value that pairs why a level ended with the item involved, if any. ToString gives the
 * CauseType name, or for Item causes "Item (TypeName)", with "None" when no item was passed.
 */
using UnityEngine;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public struct CauseOfEndLevel
    {
        public readonly CauseType CauseType;
        public readonly Item Item;

        /// <summary>
        /// item defaults to null, so non-item causes can be built from the type alone.
        /// </summary>
        public CauseOfEndLevel(CauseType causeType, Item item = null)
        {
            this.CauseType = causeType;
            this.Item = item;
        }
        public override string ToString()
        {
            if (this.CauseType == CauseType.Item)
            {
                //No it is only the class, not the specific name
                return string.Format("Item ({0})", this.Item != null ? this.Item.GetType().Name : "None");
            }
            else
            {
                return this.CauseType.ToString();
            }
        }
    }
}
