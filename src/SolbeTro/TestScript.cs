/*
 * MonoBehaviour exposing lvl, precent, exp and an ActivityEggMono field to the inspector; Update
 * checks each frame for release of the A and B keys, and both branches contain no statements.
 */
using UnityEngine;
using DG.Tweening;

namespace SolbeTro
{
    public class TestScript : MonoBehaviour
    {
        public int lvl;
        public float precent;
        public int exp;

        public ActivityEggMono mono;
        void Start()
        {
            
        }

        public void Update()
        {
            if (Input.GetKeyUp(KeyCode.A))
            {
            }
            if (Input.GetKeyUp(KeyCode.B))
            {
            }
        }
    }
}
