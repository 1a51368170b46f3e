/*
 * One owned copy of an essence, pairing an id from Utilities.GetGUID with its ParentData, so two
 * copies of the same essence are distinct values. Equality needs both fields to match, and the
 * hash uses the id alone.
 */
using System;

namespace MixyCreeps
{
    public struct EssenceOwned
    {
        public readonly int Guid;
        public readonly ParentData ParentData;

        public EssenceOwned(ParentData parentData)
        {
            Guid = Utilities.GetGUID();
            ParentData = parentData;
        }

        public override bool Equals(object obj)
        {
            if (obj is EssenceOwned)
            {
                EssenceOwned other = (EssenceOwned)obj;
                return other.ParentData == ParentData && other.Guid == Guid;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return Guid;
        }
    }
}
