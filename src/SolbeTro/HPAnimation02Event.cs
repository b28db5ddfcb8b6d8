/*
 * Calls the assigned AnimEvent once when OnHpAniComplete fires, then clears it so later calls do
 * nothing.
 */
using System;
using UnityEngine;

namespace SolbeTro
{
    public class HPAnimation02Event : MonoBehaviour
    {
        public Action AnimEvent;

        public void OnHpAniComplete()
        {
            if (AnimEvent != null)
            {
                AnimEvent();
                AnimEvent = null;
            }
        }
    }
}
