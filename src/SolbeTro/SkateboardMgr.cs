/*
 * Spawns a gender-specific skateboard from the CharactersPool under this transform and applies the
 * current skin's material. It also keeps one appear-flash particle. Init must run before the show
 * and hide calls, and calling Init again despawns the previous board.
 */
using CustomET;
using DG.Tweening;
using UnityEngine;
using PathologicalGames;

namespace SolbeTro
{
    public class SkateboardMgr : MonoBehaviour
    {
        private SpawnPool roleSp;
        private SpawnPool psSp;

        private Animator anim;

        private Transform skateboard;

        private ParticleSystem appearPS;

        public void Init(RoleGender gender, bool firstInit = false)
        {
            if (roleSp == null)
            {
                roleSp = PoolManager.Pools["CharactersPool"];
            }

            if (psSp == null)
            {
                psSp = PoolManager.Pools["ParticlePool"];
            }

            if (roleSp != null)
            {
                // Returns the previous board to the pool before spawning a new one, so repeated
                // Init calls reuse pool objects.
                if (roleSp.IsSpawned(skateboard))
                {
                    roleSp.Despawn(skateboard);
                }

                skateboard = roleSp.Spawn(gender == RoleGender.Male ? "ManSkateboard" : "WomanSkateboard");
                // Passing false keeps local values, so the fixed offset and the 90° turn below are
                // relative to this transform.
                skateboard.SetParent(transform, false);
                skateboard.localPosition = new Vector3(0, -0.11f, 0);
                skateboard.localEulerAngles = new Vector3(0, 90, 0);

                #region 滑板皮肤
                Transform skinBoardTras = null;
                if (Singleton<SkateModel>.Instance.GetCurSkate() != null)
                {
                    skinBoardTras = roleSp.Spawn(Singleton<SkateModel>.Instance.GetCurSkate().Model);
                }
                if (skinBoardTras != null)
                {
                    // The skin model is spawned only to borrow its material and is despawned right
                    // after.
                    Material skinBoardMat = skinBoardTras.GetComponentInChildren<SkinnedMeshRenderer>().material;
                    if (skinBoardMat != null)
                    {
                        skateboard.GetComponentInChildren<SkinnedMeshRenderer>().material = skinBoardMat;
                    }
                    roleSp.Despawn(skinBoardTras);
                }
                #endregion
                // The board starts hidden unless this is the first Init.
                if (!firstInit)
                {
                    skateboard.gameObject.SetActive(false);
                }
            }
            //appear particle
            if (psSp != null && appearPS == null)
            {
                appearPS = psSp.Spawn("JN_shanguang_huaban").GetComponent<ParticleSystem>();
                appearPS.transform.SetParent(transform, false);
                appearPS.transform.localPosition = Vector3.zero;
                appearPS.gameObject.SetActive(false);
            }

            // Taken from the newly spawned board, so the triggers go to the current board.
            anim = skateboard.GetComponentInChildren<Animator>();
        }

        public void Dash()
        {
            ShowSkatebaord();
            anim.SetTrigger("DashTrigger");
        }

        public void StartGame()
        {
            ShowSkatebaord();
        }

        public void Glide()
        {
            ShowSkatebaord();
            anim.SetTrigger("GlideTrigger");
        }

        public void ShowSkatebaord()
        {
            // Turning the object off and on restarts the flash each time the board is shown.
            appearPS.gameObject.SetActive(false);
            appearPS.gameObject.SetActive(true);
            appearPS.Play();
            skateboard.gameObject.SetActive(true);
        }

        public void HideSkateboard()
        {
            skateboard.gameObject.SetActive(false);
            //抓取滑板不需要释放资源
        }
    }
}
