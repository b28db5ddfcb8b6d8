/*
 * A flying monster that plays its move animation on init and, once found, slides 90 local units
 * left over 65 seconds. SetAnimPauseState and the game pause event both pause the slide tween. The
 * event is skipped while an attack is running, so the attack's own pause stays in place.
 */
using CustomET;
using DG.Tweening;
using UnityEngine;

namespace SolbeTro {
    public class FlyMonsterObs : MonsterObs {
        private void OnEnable () {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        private void OnDisable () {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        public override void Init () {
            base.Init ();
            monsterAnimator.Move ();
        }

        public override void FindCollider () {
            base.FindCollider ();
            if (!isActive) {
                return;
            }
            // Killing earlier tweens first keeps a reused object from stacking slides.
            transform.DOKill (false);
            transform.DOBlendableLocalMoveBy(new Vector3(-90,0,0), 65).SetEase(Ease.Linear);
        }

        public override void SetAnimPauseState (bool pause) {
            if (pause) {
                transform.DOPause ();
            }
            else {
                transform.DOPlay ();
            }
        }

        public override void AttackCollider () {
            if (!isActive) {
                return;
            }
            base.AttackCollider ();
        }

        private void PauseEvent (bool isPause)
        {
            // While attacking, the pause state belongs to the attack, so the event is ignored.
            if (isAttacking)
            {
                return;
            }
            if (isPause) {
                transform.DOPause ();
            }
            else {
                transform.DOPlay ();
            }
        }
    }
}
