/*
 * Declares three options whose implicit values run All = 0, Volume = 1, Children = 2.
 */
using UnityEngine;

namespace UnityEngine.AI
{
    public enum CollectObjects
    {
        All,
        Volume,
        Children
    }
}
