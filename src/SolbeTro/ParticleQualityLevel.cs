/*
 * Only holds a serialized integer quality level, defaulting to 12, with no behaviour of its own.
 */
using UnityEngine;

namespace SolbeTro
{
    public class ParticleQualityLevel : MonoBehaviour
    {
        public int QualityLevel = 12;
    }
}
