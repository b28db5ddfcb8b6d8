using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

namespace SolbeTro
{
    public class ButtonTweenAndSound : MonoBehaviour, IPointerDownHandler,  IPointerUpHandler
    {
        #region member variables

        public bool TweenOpen = true;
        public UISoundType SoundType = UISoundType.常规;

        private Vector3 onDownScale = new Vector3(1.1f, 1.1f, 1.1f);		// The value to scale the target rectTransform when the button is clicked
        private float tweenDuration = 0.1f;
        private Vector3 onUpScale;
        private bool canButtonBeHeldDown = true;		// If false, the button will tween to its "up" state immediately after being clicked

        private bool internalTweenInProgress;
        private Vector3 tweenTargetScale = Vector3.one;
        private Vector3 tweenStartingScale = Vector3.one;
        private float tweenTimeElapsed;
        private float deltaTime = 0.016666668f;

        private Button button;
        #endregion

        #region MonoBehaviour

        void Awake()
        {
            onUpScale = transform.localScale;
            button = transform.GetComponent<Button>();
        }

        void OnEnable()
        {
            // reset tween stuff
            internalTweenInProgress = false;
            tweenTimeElapsed = 0f;

            // set local scale
            transform.localScale = onUpScale;
        }

        void OnDisable()
        {
        }


        #endregion

        #region Pointer interface

        public void OnPointerDown(PointerEventData eventData)
        {
#if UNITY_EDITOR
#else
            if (SoundType !=  UISoundType.没声音)
            {
                AudioManger.SoundName sn = (AudioManger.SoundName)System.Enum.ToObject(typeof(AudioManger.SoundName), (int)SoundType);
                AudioManger.Instance.PlaySound(sn);
            }
#endif
            if (!TweenOpen)
            {
                return;
            }
            if (!button.interactable)
            {
                return;
            }
            if (tweenDuration <= 0f)
            {
                transform.localScale = onDownScale;
                return;
            }

            transform.localScale = onUpScale;	// this may reset the scale if we click down while tweening, but it smooths things out in the end
            tweenTargetScale = onDownScale;
            tweenStartingScale = transform.localScale;

            if (!internalTweenInProgress)
            {
                StartCoroutine(ScaleTween());
                internalTweenInProgress = true;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!button.interactable)
            {
                return;
            }
            if (tweenDuration <= 0f)
            {
                transform.localScale = onUpScale;
                return;
            }

            tweenTargetScale = onUpScale;
            tweenStartingScale = transform.localScale;

            if (!internalTweenInProgress)
            {
                StartCoroutine(ScaleTween());
                internalTweenInProgress = true;
            }
        }

        #endregion

        IEnumerator ScaleTween()
        {
            tweenTimeElapsed = 0;
            while (tweenTimeElapsed < tweenDuration)
            {
                transform.localScale = Vector3.Lerp(tweenStartingScale, tweenTargetScale, tweenTimeElapsed / tweenDuration);
                yield return null;

                // rather than use Time.deltaTime when the Time.timeScale is set to 0 we are forced to fake a deltaTime that we add
                // to the naturalTimeScale (assuming it is greater than 0)
                tweenTimeElapsed += deltaTime;
            }

            // we have to jam at the end to ensure we ended up in the right spot
            transform.localScale = tweenTargetScale;
            internalTweenInProgress = false;

            // if the button can't stay down then tween it back up
            if (!canButtonBeHeldDown)
            {
                if (tweenDuration <= 0f)
                {
                    transform.localScale = onUpScale;
                    yield break;
                }
                else
                {
                    tweenTargetScale = onUpScale;
                    tweenStartingScale = transform.localScale;
                    StartCoroutine(ScaleTween());
                    internalTweenInProgress = true;
                    yield break;
                }
            }
        }
    }
}
