/*
 * Pickup that, once collected, runs the shared pickup handling and then has the game controller
 * enter the enlarge space.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class BiggerProp : PropsBase
    {
        // Use this for initialization
        public override void Init()
        {
            base.Init();
        }

        public override void GetItem()
        {
            // A dying role ignores this pickup, so neither the base handling nor the enlargement
            // runs.
            if (RoleController.Instance.isDying)
                return;
            base.GetItem();
            GameController.Instance.EnterEnlargeSpace();
        }
    }
}
