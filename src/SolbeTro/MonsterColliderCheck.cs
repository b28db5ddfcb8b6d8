/*
 * A trigger zone that marks each entering monster with this zone's kill type and registers it with
 * the assigned MonsterCheck, then resets it to None and unregisters it on exit.
 */
using UnityEngine;

namespace SolbeTro
{
    public class MonsterColliderCheck : MonoBehaviour {

        public KillType killTypeCheck = KillType.None;

        //监测在可以碰撞里怪物

        public MonsterCheck monsterCheck;

        void OnTriggerEnter(Collider col)
        {
            MonsterObs monster = null;

            if (col.CompareTag("Item"))
            {

                // Searches upward from the hit collider, so an Item-tagged child part of a monster
                // is enough to register it.
                monster = col.transform.GetComponentInParent<MonsterObs>();
                

                if (monster != null)
                {
                    monster.killType = killTypeCheck;

                    monsterCheck.AddMonsterToKill(monster);

                    monster.PlayFightEffect();
                }
            }
        }

        void OnTriggerExit(Collider col)
        {
            MonsterObs monster = null;

            if (col.CompareTag("Item"))
            {
                monster = col.transform.GetComponentInParent<MonsterObs>();
                if (monster != null)
                {
                    monster.killType = KillType.None;

                    monsterCheck.RemoveMonsterFromList(monster);
                }
            }
        }
    }
}
