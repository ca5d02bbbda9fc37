using System.Collections.Generic;

namespace ElteLix.Administrator.Security
{
    public sealed class ResourceObjectComparer : IEqualityComparer<ResourceObject>
    {
        public bool Equals(ResourceObject x, ResourceObject y)
        {
            return x == y;
        }

        public int GetHashCode(ResourceObject obj)
        {
            // Equality ignores letter case and the with-grant flag, so every object shares one hash code.
            return 0;
        }
    }
}
