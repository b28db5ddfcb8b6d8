/*
 * Spawns and controls the character's visual effects from the shared "ParticlePool" pool.
 * InitParticle spawns each effect once, parents it under the character or a named child bone, and
 * leaves it inactive. The attack and start-game effects come from the current role's entry in
 * RoleModel.RoleList, and SetRoleParticle swaps the three attack effects when the role changes.
 * The public play methods go through PlayParticle, which skips effects above the current quality
 * setting and otherwise activates and plays them, or deactivates them. Timed effects are hidden by
 * HideParticle coroutines, and a replay cancels the pending hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using CustomET;

namespace SolbeTro
{
    public class RoleParticle : MonoBehaviour
    {
        /// <summary>
        /// Looked up by name in InitParticle and again on every InitPS call.
        /// </summary>
        private SpawnPool particlePool;

        /* 攻击特效 */
        private ParticleSystem attack1Particle;
        private ParticleSystem attack2Particle;
        private ParticleSystem attack3Particle;

        /* 护盾 */
        private ParticleSystem shieldParticle;

        /* 磁铁 */
        private ParticleSystem magnetParticle;

        /* 速度爆表尘土 */
        private ParticleSystem speedUpSlideParticle;

        /* 加血 */
        private ParticleSystem restorePowerParticle;

        /* 复活 */
        private ParticleSystem rebornParticle;

        /* 死亡 */
        private ParticleSystem deadParticle;

        /* 飞翔 */
        private ParticleSystem flyParticle;

        /* 获取金币 */
        private ParticleSystem getGoldParticle;

        /* 获取积分 */
        private ParticleSystem getScoreParticle;
        private ParticleSystem getSilverParticle;

        /*二段跳尘土*/
        private ParticleSystem twiceJumpParticle;

        /*一段跳尘土*/
        private ParticleSystem dustParticle;

        /* 变大 */
        private ParticleSystem biggerParticle;

        /* 天神下凡 */
        private ParticleSystem tianShenParticle;

        /* 撞后短暂硬直 */
        private ParticleSystem honghuangParticle;

        /* 雷电 */
        private ParticleSystem leidianAtkParticle;      // 攻击
        private ParticleSystem leidianActivateParticle; // 激活
        private ParticleSystem leidianParticle1;        // 左手雷电
        private ParticleSystem leidianParticle2;        // 右手雷电

        /* 开始游戏 */
        private ParticleSystem startGameParticle;

        /* 滑行 */
        private ParticleSystem glidingParthicle;

        private Dictionary< ParticleSystem, Coroutine> playingPs = new Dictionary<ParticleSystem, Coroutine>();

        private Coroutine restorePowerHideCoroutine;
        private Coroutine honghuangHideCoroutine;

        public RoleParticle InitParticle()
        {
            particlePool = PoolManager.Pools["ParticlePool"];
            // 攻击特效
            attack1Particle = InitPS(Singleton<RoleModel>.Instance.RoleList[Singleton<RoleModel>.Instance.CurRoleId - 1].AttackEffectName + "1");
            attack2Particle = InitPS(Singleton<RoleModel>.Instance.RoleList[Singleton<RoleModel>.Instance.CurRoleId - 1].AttackEffectName + "2");
            attack3Particle = InitPS(Singleton<RoleModel>.Instance.RoleList[Singleton<RoleModel>.Instance.CurRoleId - 1].AttackEffectName + "3");
            shieldParticle = InitPS("ATM3_HuDun(xg)");
            rebornParticle = InitPS("Js_FuHuo");
            getGoldParticle = InitPS("C_JB");            // 金币
            getScoreParticle = InitPS("C_JF");           // 距离
            magnetParticle = InitPS("XiFu");            // 磁铁
            getSilverParticle = InitPS("C_JB");          // 银币
            // The same dust prefab is spawned twice as separate instances, and this one sits 0.35
            // below the character.
            twiceJumpParticle = InitPS("HuiChen_FX", new Vector3(0, -0.35f, 0));        // 二段跳
            dustParticle = InitPS("HuiChen_FX");      // 非二段跳
            speedUpSlideParticle = InitPS("JiaSu_Chan", new Vector3(0.36f, 0, 0));  // 加速
            restorePowerParticle = InitPS("JiaXue");    // 加血
            deadParticle = InitPS("Role_Death_FX"); // 死亡
            flyParticle = InitPS("JN_chonchi_FX");  // 飞翔
            biggerParticle = InitPS("BianShen_C");// 变大
            tianShenParticle = InitPS("JN_tianshenxiafang_zhuantai", new Vector3(0.25f, -0.12f, -0.4f));// 天神下凡
            honghuangParticle = InitPS("JN_public_honghuangzhili");// 撞后短暂硬直
            // 雷电
            leidianParticle1 = InitPS("JN_leidi_zhuantai", Vector3.zero, ExtensionTool.FindChildByName(transform, "L Hand")); // 左手雷电
            ExtensionTool.FindChildByName(transform, "L Hand").gameObject.SetActive(true);
            leidianParticle2 = InitPS("JN_leidi_zhuantai", Vector3.zero, ExtensionTool.FindChildByName(transform, "R Hand")); // 右手雷电
            ExtensionTool.FindChildByName(transform, "R Hand").gameObject.SetActive(true);
            leidianActivateParticle = InitPS("JN_leidi_xuqi"); // 闪电激活
            leidianAtkParticle = InitPS("JN_leidi_guiji"); // 闪电攻击

            // 开始游戏特效
            string effectName = Singleton<RoleModel>.Instance.RoleList[Singleton<RoleModel>.Instance.CurRoleId - 1].StartGameEffectName;
            string parntName = Singleton<RoleModel>.Instance.RoleList[Singleton<RoleModel>.Instance.CurRoleId - 1].StartGameParentName;
            // A parent name equal to the literal "NULL" attaches the effect to the character root
            // instead of a child.
            startGameParticle = InitPS(effectName, Vector3.zero, parntName == "NULL" ? transform : ExtensionTool.FindChildByName(transform, parntName));

            // 滑行
            glidingParthicle = InitPS("JN_chongci_huaban");

            return this;
        }

        public void SetRoleParticle(int roleId)
        {
            // 攻击特效
            if (attack1Particle != null) particlePool.Despawn(attack1Particle.transform);
            if (attack2Particle != null) particlePool.Despawn(attack2Particle.transform);
            if (attack3Particle != null) particlePool.Despawn(attack3Particle.transform);
            attack1Particle = InitPS(Singleton<RoleModel>.Instance.RoleList[roleId - 1].AttackEffectName + "1");
            attack2Particle = InitPS(Singleton<RoleModel>.Instance.RoleList[roleId - 1].AttackEffectName + "2");
            attack3Particle = InitPS(Singleton<RoleModel>.Instance.RoleList[roleId - 1].AttackEffectName + "3");
        }

        /// <summary>
        /// 生成预设
        /// </summary>
        /// <param name="prefabName"></param>
        /// <param name="Pos"></param>
        /// <param name="parent"></param>
        private ParticleSystem InitPS(string prefabName, Vector3 Pos = default(Vector3), Transform parent = null)
        {
            particlePool = PoolManager.Pools["ParticlePool"];
            Transform go = null;
            // Returns null when the pool has no prefab by that name; PlayParticle ignores null, so
            // that effect simply never shows.
            if (particlePool.prefabPools.ContainsKey(prefabName))
                go = particlePool.Spawn(prefabName);
            else
                return null;
            if (parent == null)
                go.SetParent(transform);
            else
                go.SetParent(parent);

            // Passing a zero offset is the same as omitting it, and both place the effect at the
            // parent's origin.
            if (Pos == default(Vector3))
                go.localPosition = Vector3.zero;
            else
                go.localPosition = Pos;
            // Spawned inactive so nothing shows until a play call activates it.
            go.gameObject.SetActive(false);
            return go.GetComponent<ParticleSystem>();
        }

        /// <summary>
        /// 播特效
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="isPlay"></param>
        private void PlayParticle(ParticleSystem ps, bool isPlay = true)
        {
            if (ps == null)
                return;
            ParticleQualityLevel particleQualityLevel = ps.GetComponent<ParticleQualityLevel>();
            if (particleQualityLevel != null)
            {
                // An effect tagged above the current quality level is left untouched, neither
                // shown nor hidden: a level 2 effect under setting 1 returns here even when isPlay
                // is false.
                if (QualitySetting.QualityLevel < particleQualityLevel.QualityLevel)
                    return;
            }
            // Turning an effect off is done by deactivating its object rather than by calling
            // Stop.
            ps.gameObject.SetActive(isPlay);
            if (isPlay)
                ps.Play();
        }

        public void PlayRestorePowerParticle()
        {
            PlayParticle(restorePowerParticle);
            // Cancelling the previous hide gives a replay the full 1.5 seconds instead of being
            // cut short by an earlier timer.
            if (restorePowerHideCoroutine != null)
                StopCoroutine(restorePowerHideCoroutine);
            restorePowerHideCoroutine = StartCoroutine(HideParticle(restorePowerParticle, 1.5f));
        }

        public void PlaySpeedUpSlideParticle(bool isPlay)
        {
            PlayParticle(speedUpSlideParticle,isPlay);
            // Deactivates the effect even when the quality check in PlayParticle returned early.
            if (!isPlay && speedUpSlideParticle != null)
                speedUpSlideParticle.gameObject.SetActive(false);
        }
        /// <summary>
        /// 播放一段跳特效
        /// </summary>
        public void PlayDustParticle()
        {
            // The effect is moved to the character's position and then unparented, so the dust
            // stays where the jump began instead of following the character; it stays detached
            // afterwards and is repositioned on each call.
            dustParticle.transform.position = transform.position;
            dustParticle.transform.SetParent(null);
            PlayParticle(dustParticle);
        }
        /* 播二段跳*/
        public void PlayTwiceJumpParticle(bool isPlay)
        {
            PlayParticle(twiceJumpParticle, isPlay);
        }
        /* 播银币获取 */
        public void PlayGetSilverParticle()
        {
            PlayParticle(getSilverParticle);
        }
        /* 播普通攻击 */
        public void PlayAttack1Particle()
        {
            // All three attack effects are suppressed while isEnlargeSpace is set.
            if (MonoSingletonBase<GameInfo>.Instance.isEnlargeSpace)
                return;

            PlayParticle(attack1Particle);
        }
        public void PlayAttack2Particle()
        {
            if (MonoSingletonBase<GameInfo>.Instance.isEnlargeSpace)
                return;

            PlayParticle(attack2Particle);
        }
        public void PlayAttack3Particle()
        {
            if (MonoSingletonBase<GameInfo>.Instance.isEnlargeSpace)
                return;

            PlayParticle(attack3Particle);
        }
        /* 播金币获取 */
        public void PlayGetGoldParticle()
        {
            PlayParticle(getGoldParticle);
        }
        /* 播积分获取 */
        public void PlayGetScoreParticle()
        {
            PlayParticle(getScoreParticle);
        }
        /* 播护盾 */
        public void ShieldParticle(bool isPlay)
        {
            PlayParticle(shieldParticle, isPlay);
        }
        /* 播飞翔 */
        public void FlyParticle(bool isPlay)
        {
            PlayParticle(flyParticle, isPlay);
        }
        /* 播磁铁 */
        public void MagnetParticle(bool isPlay)
        {
            PlayParticle(magnetParticle, isPlay);
        }
        /* 播复活 */
        public void RebornParticle(bool isPlay)
        {
            PlayParticle(rebornParticle, isPlay);
        }
        /* 播死亡 */
        public void DeadParticle(bool isPlay)
        {
            PlayParticle(deadParticle, isPlay);
        }

        /// <summary>
        /// Waits in scaled time, then stops and deactivates the effect whether or not the quality
        /// check let it play.
        /// </summary>
        IEnumerator HideParticle(ParticleSystem par, float time)
        {
            yield return new WaitForSeconds(time);
            par.Stop();
            par.gameObject.SetActive(false);
        }

        /* 播放变大特效 */
        public void PlayBiggerParticle(bool isPlay = true)
        {
            PlayParticle(biggerParticle, isPlay);
        }

        /* 播放天神下凡特效 */
        public void PlayTianshenParticle(bool isPlay = true)
        {
            PlayParticle(tianShenParticle, isPlay);
        }

        /* 播放撞后暂停特效 */
        public void PlayHonghuangParticle()
        {
            PlayParticle(honghuangParticle);

            // Works like the restore-power effect, with a one-second hide that restarts on each
            // replay.
            if (honghuangHideCoroutine != null)
                StopCoroutine(honghuangHideCoroutine);
            honghuangHideCoroutine = StartCoroutine(HideParticle(honghuangParticle, 1f));
        }

        /* 播放特效 */
        public void PlayLeidianParticle(bool play)
        {
            // The charge effect and both hand effects switch together, so all three are shown or
            // hidden as one.
            PlayParticle(leidianActivateParticle, play);
            PlayParticle(leidianParticle1, play);
            PlayParticle(leidianParticle2, play);
        }
        
        public void PlayGlidingParticle(bool play)
        {
            PlayParticle(glidingParthicle, play);
        }

        /* 播开始游戏 */
        public void PlayStartGameParticle()
        {
            PlayParticle(startGameParticle);
        }
    }
}
