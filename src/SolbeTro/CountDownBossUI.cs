/// <summary>
/// 游戏主界面的UI
/// 倒计时
/// </summary>
namespace SolbeTro
{
    using CustomET;
    using DG.Tweening;
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    public class CountDownBossUI : MonoBehaviour
    {
        private bool stop = false;
        private Text text1;
        private Text text2;
        private bool isShow;
        private float countTime;
        private float giftTime;
        private float waitTime = 1;
        /// <summary>
        /// -1 marks that no frame has been seen yet; on its first running frame Update only records
        /// the time.
        /// </summary>
        private float lastTime = -1;
        private float delayTime;
        private bool haveShowThreeTime;
        /// <summary>
        /// 只调用一次的回调
        /// </summary>
        private Action action;
        private bool isGiftShowed;
        void Awake()
        {
            text1 = transform.Find("Text1").GetComponent<Text>();
            text2 = transform.Find("Text2").GetComponent<Text>();

        }

        // Use this for initialization
        void Start()
        {

        }

        public void Show(bool isShow, float time = 0, float delayTime = 0, Action action = null)
        {
            this.isShow = isShow;
            countTime = time;
            // The gift pack is offered once the countdown passes half of the starting time.
            giftTime = time / 2;
            this.delayTime = delayTime;
            this.action = action;
            Stop = false;
            haveShowThreeTime = false;
            isGiftShowed = false;
            // Refreshes the digits at once so they match the new time before the next Update.
            setTimeText();
        }
        // Update is called once per frame
        void Update()
        {
            // Each early return still moves lastTime forward, so time spent hidden, paused or
            // stopped is never subtracted later.
            if (!isShow)
            {
                lastTime = Time.time;
                return;
            }
            if (GameInfo.Instance.IsPause)
            {
                lastTime = Time.time;
                return;
            }
            if (lastTime == -1)
            {
                lastTime = Time.time;
                return;
            }
            if (Stop)
            {
                lastTime = Time.time;
                return;
            }
            // The delay runs out before the countdown starts, and any overshoot is not carried
            // over: delayTime 0.2 with a 0.5 s frame ends at -0.3, and the next frame subtracts
            // only its own time.
            if (delayTime > 0)
            {
                delayTime -= (Time.time - lastTime);
                lastTime = Time.time;
                return;
            }
            countTime -= (Time.time - lastTime);
            lastTime = Time.time;
            if (countTime < giftTime && !isGiftShowed && MonoSingletonBase<GameInfo>.Instance.isBossSpace)
            {
                Singleton<PayControl>.Instance.ShowGiftPack_Type6();
                isGiftShowed = true;
            }
            if (countTime < 0)
            {
                countTime = 0;
            }
            setTimeText();
            // Fires once when four or fewer seconds remain, starting a three-step countdown
            // display that is handed the stored action.
            if (!haveShowThreeTime && countTime <= 4)
            {
                haveShowThreeTime = true;
                GameUIControl.Instance.ShowCountDown(3, 1, true, null, action);
            }
            if (countTime <= 0)
            {
                GameUIControl.Instance.ShowBossUI(false);
            }
        }
        private void setTimeText()
        {
            // min holds whole seconds and ms the thousandths, so 12.5 shows "12" and "500"; ms is
            // not zero-padded.
            int min = (int)Math.Floor(countTime);
            int ms = (int)Math.Floor((countTime - min) * 1000);
            int old = text1.text.ToInt();
            text1.text = min.ToString();
            text2.text = ms.ToString();
            // The old value is read back from the text, so the pulse (up to 1.5 in 0.1 s, then
            // back to 1 over 0.4 s) plays only when the whole-second digit changes.
            if (old != min)
            {
                text1.transform.DOScale(new Vector2(1.5f, 1.5f), 0.1f);
                text1.transform.DOScale(new Vector2(1, 1), 0.4f).SetDelay(0.1f);
            }
        }
        public bool Stop
        {
            get { return stop; }
            set { stop = value; }
        }


    }
}
