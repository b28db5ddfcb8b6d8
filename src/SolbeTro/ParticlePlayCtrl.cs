/*
 * Each time the object is enabled, stops the ParticleSystem on the same object, plays it after
 * PlayTime seconds, and stops it after StopTime seconds if that is later. Disabling cancels any
 * pending timers and stops the system at once.
 */
using UnityEngine;

namespace SolbeTro
{
    [ExecuteInEditMode]
    public class ParticlePlayCtrl : UnityEngine.MonoBehaviour
    {
        [SerializeField]
        private float PlayTime;

        [SerializeField]
        private float StopTime;

        // 粒子系统的属性很多，表情只需定义播放时间、停止时间就OK拉
        void OnEnable()
        {
            //对现有做动画播放
            Stop();
            // Invoke looks the method up by name, so renaming Play or Stop silently breaks the
            // timer.
            Invoke("Play", PlayTime);

            //停止时间必须大于播放时间，否则永远播放！
            if (StopTime > PlayTime)
            {
                // Both delays count from enable: PlayTime 0.5 with StopTime 2 plays for 1.5
                // seconds.
                Invoke("Stop", StopTime);
            }
        }

        //当使用GameObject.SetActive关闭这个对象之前将会调用该方法
        void OnDisable()
        {
            // Cancelling here keeps a quick disable and re-enable from stacking old timers.
            CancelInvoke("Play");
            CancelInvoke("Stop");

            ParticleSystem parti = GetComponent<ParticleSystem>();
            if (parti != null)
            {
                parti.Stop();
            }
        }

        void Play()
        {
            ParticleSystem parti = GetComponent<ParticleSystem>();
            if (parti != null)
            {
                parti.Play();
            }
        }
        void Stop()
        {
            ParticleSystem parti = GetComponent<ParticleSystem>();
            if (parti != null)
            {
                parti.Stop();
            }
        }
    }
}
