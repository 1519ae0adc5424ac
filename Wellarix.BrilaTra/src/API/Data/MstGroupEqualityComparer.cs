/*
 * Compares MstGroup instances by GroupId alone, so hash-based sets and Distinct treat two groups
 * with the same id as one group.
 */
using System.Collections.Generic;

namespace Wellarix.BrilaTra.API.Data
{
    public class MstGroupEqualityComparer : IEqualityComparer<MstGroup>
    {
        public bool Equals(MstGroup x, MstGroup y)
        {
            // Two nulls count as equal and a null against a non-null as unequal, so the GroupId
            // comparison below only runs on two real objects.
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else
            {
                return x.GroupId == y.GroupId;
            }
        }

        public int GetHashCode(MstGroup obj)
        {
            // Hashing only GroupId keeps this consistent with Equals, since equal ids always give
            // equal hashes.
            return obj.GroupId.GetHashCode();
        }
    }
}
