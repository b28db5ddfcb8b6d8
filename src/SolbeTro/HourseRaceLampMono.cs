/*
 * Scrolls two banner lines from right to left forever. Each line shows a random Desc from the
 * HourseRaceLamp table and gets a new one each time it wraps. OnEnable rebuilds both items from
 * the prefab and starts their tweens. OnDisable kills those tweens, so every re-enable starts over
 * with fresh children.
 */
using DG.Tweening;
using SolbeTro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class HourseRaceLampMono : MonoBehaviour
    {
        Transform t1;
        Transform t2;

        public void OnEnable()
        {
            int count = transform.childCount;
            for (int i = 0; i < count; i++)
            {
                // Destroy only takes effect at the end of the frame, so childCount and GetChild(i)
                // stay valid for the whole loop.
                UnityEngine.GameObject.Destroy(transform.GetChild(i).gameObject);
            }

            GameObject prefab = Resources.Load("Prefabs/HourseRaceLampItem") as GameObject;
            float eachSpeed = 4;
            float eachWidth = 454;

            GameObject goFirst = GameObject.Instantiate(prefab);
            goFirst.GetComponent<Text>().text = RandomTxt();
            t1 = goFirst.transform;
            t1.SetParent(transform);
            t1.localPosition = Vector3.zero;
            t1.localScale = Vector3.one;
            RectTransform rtFirst = goFirst.GetComponent<RectTransform>();
            // The first item starts at x=0, so it needs only one width (454 units in 4 s) to
            // leave. It then jumps to x=454 and repeats the full 908-unit, 8-second trip. That is
            // the same 113.5 units/s as the second item, so the two stay one width apart and take
            // turns.
            t1.DOBlendableLocalMoveBy(new Vector3(-eachWidth, 0, 0), eachSpeed).SetEase(Ease.Linear).OnComplete(() =>
            {
                rtFirst.anchoredPosition = new Vector2(eachWidth, 0);
                goFirst.GetComponent<Text>().text = RandomTxt();
                t1.DOBlendableLocalMoveBy(new Vector3(-2 * eachWidth, 0, 0), eachSpeed * 2).SetEase(Ease.Linear).OnStepComplete(() =>
                {
                    rtFirst.anchoredPosition = new Vector2(eachWidth, 0);
                    goFirst.GetComponent<Text>().text = RandomTxt();
                }).SetLoops(-1);
            });

            GameObject goSec = GameObject.Instantiate(prefab);
            goSec.GetComponent<Text>().text = RandomTxt();
            t2 = goSec.transform;
            t2.SetParent(transform);
            t2.localPosition = Vector3.zero;
            t2.localScale = Vector3.one;
            RectTransform rtSec = goSec.GetComponent<RectTransform>();
            rtSec.anchoredPosition = new Vector2(eachWidth, 0);
            goSec.GetComponent<Text>().text = RandomTxt();
            t2.DOBlendableLocalMoveBy(new Vector3(-2 * eachWidth, 0, 0), eachSpeed * 2).SetEase(Ease.Linear).OnStepComplete(() =>
            {
                rtSec.anchoredPosition = new Vector2(eachWidth, 0);
                goSec.GetComponent<Text>().text = RandomTxt();
            }).SetLoops(-1);
        }

        private void OnDisable()
        {
            DOTween.Kill(t1);
            DOTween.Kill(t2);
        }

        string RandomTxt()
        {
            Dictionary<int, Dictionary<string, string>> dic = Singleton<DBMgr>.Instance.GetConfigDic("HourseRaceLamp");
            // Random.Range on ints excludes its upper bound, so a 5-row table yields ids 1 to 5;
            // the table's ids must therefore run without gaps from 1.
            int num = Random.Range(0, dic.Count) + 1;
            Dictionary<string, string> item = dic[num];
            return item["Desc"];
        }
    }
}
