/*
 * Flashes EffectObj for one second when a ShowEffect or ShowPartnerEffect event arrives, and
 * listens only while enabled. Partner events are filtered by the Id of the skate or partner
 * context on this object's ContextHolder, so only the matching row plays.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;

namespace SolbeTro
{
    public class ShowEffect : MonoBehaviour
    {
        public GameObject EffectObj;

        void Awake()
        {
            
        }

        void Start()
        {

        }

        void OnEnable()
        {
            Singleton<EventDispatcher>.Instance.AddListener("ShowEffect", ShowOneEffect);
            Singleton<EventDispatcher>.Instance.AddListener("ShowPartnerEffect", ShowPartnerEffect);
        }

        void OnDisable()
        {
            Singleton<EventDispatcher>.Instance.RemoveListener("ShowEffect", ShowOneEffect);
            Singleton<EventDispatcher>.Instance.RemoveListener("ShowPartnerEffect", ShowPartnerEffect);
        }

        void ShowOneEffect(object id)
        {
            // Turning the object off first makes SetActive(true) a real re-enable, even when the
            // effect is still showing.
            if(EffectObj.activeSelf) EffectObj.SetActive(false);

            EffectObj.SetActive(true);
            CancelInvoke("HideEffect");
            Invoke("HideEffect", 1);
        }

        void ShowPartnerEffect(object id)
        {
            var holder = gameObject.GetComponent<ContextHolder>();
            if (holder && holder.Context != null)
            {
                var skateContext = holder.Context as SkateItemContext;
                var partnerContext = holder.Context as PartnerItemContext;

                // The event payload is an object, so ids are compared as text; for example, Id
                // 1003 matches a boxed 1003. Without a holder or context, every partner event
                // plays.
                if (skateContext != null &&  skateContext.Id.ToString() != id.ToString())
                {
                    return;
                }

                if (partnerContext != null && partnerContext.Id.ToString() != id.ToString())
                {
                    return;
                }
            }

            if (EffectObj.activeSelf) EffectObj.SetActive(false);
            EffectObj.SetActive(true);
            CancelInvoke("HideEffect");
            Invoke("HideEffect", 1);
        }

        void HideEffect()
        {
            EffectObj.SetActive(false);
        }
    }
}
