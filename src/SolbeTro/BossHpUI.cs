/*
 * Shows a boss's health as a row of bar images, one per life, plus an "X" count of the bars left.
 * Show builds the bars from a template image and splits the total hp evenly between them. SetHp
 * then tweens the shown hp toward a new value, and on each tween step UpdateScore drains or
 * removes bars from the end of the row. The bar list, the hp per bar and the current hp are shared
 * between these calls, so Show must run before SetHp.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace SolbeTro
{
    /// <summary>
    /// Boss血量UI
    /// 修改成了由5个小图组成
    /// </summary>
    public class BossHpUI : MonoBehaviour
    {
        private Image image;
        /// <summary>
        /// 血量面板
        /// </summary>
        private GameObject panel;
        private Text text;
        private string[] stringImg;
        private float hp;
        private float currentHp;
        private float life;
        /// <summary>
        /// Hp held by one bar, set in Show as hp / life; every bar except the last one still on
        /// screen counts as full.
        /// </summary>
        private float lifeHp;
        private List<int> listHp = new List<int>();
        private List<Image> listHpImg = new List<Image>();
        
        void Awake()
        {
            panel = transform.Find("Panel").gameObject;
            image = transform.Find("Temp/Image").GetComponent<Image>();
            text = transform.Find("Text").GetComponent<Text>();
            stringImg = new string[4];
            for (int i = 0; i < stringImg.Length; i++)
            {
                stringImg[i] = "GameUI/bossHp" + (i + 1);
            }
            panel.RemoveAllChildren();
            listHp.Clear();
            listHpImg.Clear();
            // Stays hidden until Show(true) activates it.
            transform.gameObject.SetActive(false);
        }

        // Use this for initialization
        void Start()
        {

        }
        /// <summary>
        /// 初始化血量
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="hp"></param>
        /// <param name="life">Boss条命数</param>
        public void Show(bool isShow, float hp, float life)
        {
            transform.gameObject.SetActive(isShow);
            this.hp = hp;
            this.currentHp = hp;
            this.life = life;
            this.lifeHp = hp / life;
            panel.RemoveAllChildren();
            listHp.Clear();
            listHpImg.Clear();
            if (isShow)
            {
               
                // One bar per life; the condition i < life rounds a fractional life up, so life
                // 2.5 makes three bars.
                for (int i = 0; i < this.life; i++)
                {
                    Image go = UnityEngine.Object.Instantiate<Image>(image);
                    int index = 0;
                    // The first bar takes the first sprite path and the last bar takes the fourth;
                    // between them i % 2 + 1 alternates, so life 4 gives indices 0, 2, 1, 3. With
                    // one life the first rule wins and index 0 is used.
                    if (i == 0) index = 0;
                    else if (i == this.life - 1) index = stringImg.Length - 1;
                   
                    else
                    {
                        index = i % 2 + 1;
                    }
                    go.sprite = ImageLoad.Instance.NewSprite(stringImg[index]);
                    panel.AddChildToParent(go.gameObject);
                    listHp.Add((int)(hp / life));
                    listHpImg.Add(go);
                }
                UpdateTextLife();
            }
            else
            {


            }
        }
        /// <summary>
        /// 设置  ，增加的时候用
        /// </summary>
        /// <param name="nowHp"></param>
        public void SetHp(float nowHp)
        {
            // Killing by id stops any tween still running from an earlier call, so only one tween
            // drives currentHp; the id is a fixed string, so every instance shares it.
            DOTween.Kill("SetBossHpTween");
            DOTween.To(() => currentHp, x => currentHp = x, nowHp, 0.5f).OnUpdate(() =>
            {
                UpdateScore();
            }).SetId("SetBossHpTween");
        }

      
        private void UpdateScore()
        {
            // Hp left in the last remaining bar after the others are counted as full. Example: hp
            // 1000 and life 4 give lifeHp 250; with currentHp 600 and 4 bars, 600 - 750 = -150, so
            // the last bar is destroyed, and the recursion gives 600 - 500 = 100, a fill of 0.4
            // and the text "X3".
            float currentLifeHp = this.currentHp - (listHpImg.Count - 1) * lifeHp;
            if (currentLifeHp <= 0)
            {
                // The first bar is never destroyed, only emptied; bars removed here come back only
                // through Show.
                if (listHpImg.Count > 1)
                {
                    UnityEngine.Object.Destroy(listHpImg[listHpImg.Count - 1].gameObject);
                    listHpImg.RemoveAt(listHpImg.Count - 1);
                    UpdateScore();
                }
                else
                {
                    listHpImg[listHpImg.Count - 1].fillAmount = 0;
                }
            }
            else {
                listHpImg[listHpImg.Count - 1].fillAmount = (currentLifeHp / lifeHp);
            }
            UpdateTextLife();
        }

        private void UpdateTextLife() {
            text.text = "X" + listHpImg.Count;
        }
    }
}
