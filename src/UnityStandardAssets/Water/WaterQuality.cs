/*
 * Declares water quality levels, numbered upward from Low 0 to High 2.
 */
using UnityEngine.Rendering;
using UnityEngine.Serialization;

namespace UnityStandardAssets.Water
{
    public enum WaterQuality
    {
        High = 2,
        Medium = 1,
        Low = 0
    }
}
