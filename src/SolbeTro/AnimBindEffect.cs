/*
 * Plays a particle effect under each listed transform and hides it again. Awake copies the
 * component, with the same settings, onto the first Animator found in its children, so
 * AnimStateToBindEffect can reach it from the Animator's object. Each effect copy is made once and
 * named after the prefab, so later calls find and reuse it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolbeTro
{
    public class AnimBindEffect : MonoBehaviour
    {
        public GameObject Effect;

        public List<Transform> EffectTran;

        void Awake()
        {
            Animator a = gameObject.GetComponentInChildren<Animator>();
            // GetComponentInChildren includes this object. The copy's own Awake finds its Animator
            // already carrying the component, so no further copies are added.
            if (a && a.GetComponent<AnimBindEffect>() == null)
            {
                AnimBindEffect anim = a.gameObject.AddComponent<AnimBindEffect>();
                anim.Effect = Effect;
                anim.EffectTran = EffectTran;
            }
        }

        void Start()
        {

        }

        public void ShowAnimEffect()
        {
            for (int i = 0; i < EffectTran.Count; i++)
            {
                Transform t = EffectTran[i];
                t.gameObject.SetActive(true);
                Transform effectTran = t.FindChild(Effect.name);

                if (effectTran == null)
                {
                    GameObject obj = Instantiate(Effect);
                    obj.name = Effect.name;
                    obj.transform.SetParent(t, false);
                    obj.transform.SetLayerRecursive(20);
                    effectTran = obj.transform;
                }

                effectTran.gameObject.SetActive(true);
                // The Effect prefab needs a ParticleSystem on its root.
                effectTran.GetComponent<ParticleSystem>().Play();
            }
        }

        public void HideAnimEffect()
        {
            for (int i = 0; i < EffectTran.Count; i++)
            {
                Transform t = EffectTran[i];
                if (!t) return;
                Transform effectTran = t.FindChild(Effect.name);
                if (effectTran)
                {
                    effectTran.gameObject.SetActive(false);
                }
            }
        }

        void OnDisable()
        {
            HideAnimEffect();
        }
    }
}
