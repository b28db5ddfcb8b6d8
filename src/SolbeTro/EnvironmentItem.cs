/*
 * Defines the environment kinds Ice and Grass with fixed values.
 */
using UnityEngine;

namespace SolbeTro
{
    public class EnvironmentItem : MonoBehaviour
    {
        public enum EnvironmentType
        {
            Ice = 0,
            Grass = 1,
        }
    }
}
