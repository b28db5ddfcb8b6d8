/*
 * A base trigger point whose enter and exit hooks are empty until a subclass overrides them.
 */
using UnityEngine;

namespace SolbeTro {
    public class ItemTrrigerPoint : MonoBehaviour {
        public virtual void TrrigerEnter () {

        }

        public virtual void TrrigerExit () {

        }
    }
}
