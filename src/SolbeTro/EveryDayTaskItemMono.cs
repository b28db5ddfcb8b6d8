/*
 * Claims one daily-task row's reward and animates the result. ClickGetBtn saves the claimed state
 * and the new activity total at once and grants both awards. A coroutine then plays the
 * fly-and-fill effect and, at its end, asks EveryDayTaskModel to rebuild the list, so the row list
 * changes only after the animation.
 */
using DG.Tweening;
using SolbeTro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Slash.Unity.DataBind.Core.Presentation;
using CustomET;

namespace SolbeTro
{
    public class EveryDayTaskItemMono : MonoBehaviour
    {
        public Slider slider;
        public Transform xingxing;
        public Transform GetBtton;
        public Transform xingxingTargetMoveTo;

        public ContextHolder contextHolder;

        public ParticleSystem ps;

        EveryDayTaskItemContext itemContext;

        public void ClickGetBtn()
        {
            itemContext = contextHolder.Context as EveryDayTaskItemContext;

            // AddActivity returns the saved total capped at 100, so a total of 45 gives a slider
            // target of 0.45.
            int activity = Singleton<EveryDayTaskModel>.Instance.AddActivity(itemContext.activity);

            if (!itemContext.isSpecail)
            {
                // These are the same keys GetContext reads back: a state per task id for regular
                // tasks, and one game-info value for the special task.
                Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskCurState", itemContext.id, ((int)EveryDayTaskState.FinishAndGeted).ToString());
            }
            else
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("EveryDaySpecailTaskState", ((int)EveryDayTaskState.FinishAndGeted).ToString());
            }

            float percent = activity / 100f;

            StartCoroutine(StartEffectIE(percent));

            Dictionary<int, Dictionary<string, string>> itemData = Singleton<DBMgr>.Instance.GetConfigDic("Item");

            List<int> ids = new List<int>();
            List<int> counts = new List<int>();

            ids.Add(itemContext.award1.id.ToInt());
            ids.Add(itemContext.award2.id.ToInt());
            counts.Add(itemContext.award1.count);
            counts.Add(itemContext.award2.count);

            MonoSingletonBase<UIControllerMono>.Instance.AwardsMono.Show(ids, counts, true, true);

            // Items are granted right away, before the effect finishes; only the display waits for
            // the animation.
            for (int i = 0; i < ids.Count; ++i)
            {
                ItemUtil.Add(ids[i].ToString(), counts[i]);
            }
        }

        /// <summary>
        /// After half a second the row slides to x 900. The star flies from the get button to its
        /// target and hides, then the slider fills to the new percent; each of these steps takes
        /// 0.4 seconds.
        /// </summary>
        IEnumerator StartEffectIE(float sliderPercent)
        {
            yield return new WaitForSeconds(0.5f);

            transform.DOLocalMoveX(900, 0.4f);
            ps.gameObject.SetActive(true);
            xingxing.position = GetBtton.position;
            xingxing.gameObject.SetActive(true);

            Sequence sq = DOTween.Sequence();
            sq.Append(xingxing.DOMove(xingxingTargetMoveTo.position, 0.4f));
            sq.AppendCallback(() =>
            {
                xingxing.gameObject.SetActive(false);
            });

            sq.Append(DOTween.To(() => slider.value, x => slider.value = x, sliderPercent, 0.4f).SetEase(Ease.Linear));
            sq.OnComplete(() =>
            {
                // Returns the row to x 0, then rebuilds the task list from the newly saved state.
                transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
                Singleton<EveryDayTaskModel>.Instance.GetContext();
                ps.gameObject.SetActive(false);
            });
        }
    }
}
