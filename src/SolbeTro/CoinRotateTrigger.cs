/*
 * Sits on a coin's child trigger; when the Player enters, it spins its parent one full turn around
 * y over 1.2 seconds.
 */
using DG.Tweening;
using SolbeTro;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 硬币道具的包裹脚本
    /// 通过碰撞触发旋转
    /// </summary>
    public class CoinRotateTrigger : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                transform.parent.DOLocalRotate(new Vector3(0f, 360f, 0f), 1.2f, RotateMode.FastBeyond360);//初期局部旋转
            }
        }
    }
}
