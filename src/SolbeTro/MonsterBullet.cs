/*
 * Boss projectile obstacle that tweens 8 units left over 2.8 s and recycles itself at the end of
 * the tween or when it hits the player. A single bullet waits for FindCollider before firing; any
 * other bullet fires at Init. Its tweens pause with the game and also respond to BossSpace's
 * boss-killed event.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
namespace SolbeTro
{
    /// <summary>
    /// 怪物子弹
    /// </summary>
    public class MonsterBullet : ObstacleBase
    {
        [HideInInspector]
        public bool isSingleBullet = true;

        public override void Init()
        {
            base.Init();
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += new GameInfo.DataChangeHandle<bool>(PauseEvent);
            // The boss-killed event reuses PauseEvent, so a true value freezes the bullet's
            // tweens.
            SpecialSpaceBase<BossSpace>.Instance.BossBeKilledEvent += new BossSpace.DataChangeHandle<bool>(PauseEvent);

            Debug.Log("isSingleBullet :  "+isSingleBullet);
            if (!isSingleBullet)
            {
                BulletShoot();
            }
        }

        private void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
            SpecialSpaceBase<BossSpace>.Instance.BossBeKilledEvent -= PauseEvent;
        }

        public override void FindCollider()
        {
            base.FindCollider();
            Debug.Log("isSingleBullet :  "+isSingleBullet);
            if (isSingleBullet)
            {
                BulletShoot();
            }
        }

        private void BulletShoot()
        {
            // The move is relative to the current x: from x = 20 the bullet travels to 12.
            transform.DOMoveX(transform.position.x - 8, 2.8f).OnComplete(Recycle);
        }

        /// <summary>
        /// 角色受到攻击
        /// </summary>
        public override void GetItem()
        {
            base.GetItem();
            // Role ids up to 3 get the boy hurt sound, all others the girl one.
            if (Singleton<RoleModel>.Instance.GetCurRoleInfo().Id <= 3)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_BeHurt_Boy);
            }
            else
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_BeHurt_Girl);
            }
            RoleController.Instance.GetHurt(hurt);
            Recycle();
        }

        private void PauseEvent(bool isPause)
        {
            if (isPause)
            {
                transform.DOPause();
            }
            else {
                transform.DOPlay();
            }
        }
    }
}
