/*
 * Contract for objects cut by a swept quad's four corners.
 */
using UnityEngine;

namespace Ixrito.RightSlice
{
    public interface ISliceable
    {
        void Slice(Vector3 nearStart, Vector3 nearEnd, Vector3 farStart, Vector3 farEnd);
    }
}
