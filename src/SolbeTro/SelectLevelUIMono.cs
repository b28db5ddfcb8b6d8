/*
 * The level-select page's panel, reached through UIControllerMono. It holds the mask over the
 * page, which AccountLevelTmp hides when its experience bar animation ends.
 */
using UnityEngine;

namespace SolbeTro
{
    public class SelectLevelUIMono : MonoBehaviour
    {
        public GameObject mask;
    }
}
