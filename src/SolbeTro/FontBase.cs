/*
 * A base component that also runs in edit mode and holds Text, gradient, shadow and outline
 * references for its font subclasses.
 */
using UnityEngine.UI;
using UnityEngine;

namespace SolbeTro
{
    [ExecuteInEditMode]
    public class FontBase : MonoBehaviour
    {
        protected Text text;
        protected CustomGradient gradient;
        protected Shadow shadow;
        protected Outline outline;
    }

}
