/*
 * An Image that animates itself while IsPlaying. Each Update can drive local scale and z rotation
 * from curves, colour from a repeating gradient, and the sprite from SpriteFrames at a rate read
 * from FrameCurve. Curve time is seconds since the last Play, and IsPlaying is copied to every
 * UGUIEffectSystem below this one. When a frame loop wraps, the sprite stays empty for
 * BlankDuration seconds. No mesh is drawn while the sprite is null or playback is off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace SolbeTro
{
    /// <summary>
    /// play a background sprite animation by drag a sprite list
    /// 一般放在背景上播放背景动画
    /// </summary>
    [ExecuteInEditMode]
    public class UGUIEffectSystem : Image
    {
        public bool AutoPlay = true;
        public bool IsPlaying;

        private float StartPlayTime;

        public enum LoopTypeEm { None, Restart, PingPong }

        //design model
        public AnimationCurve ScaleXCurve = AnimationCurve.Linear(0, 1, 1, 1);
        /// <summary>
        /// Together with ScaleXCurve above, gives local x and y scale at curTime; the default
        /// curves keep scale at 1.
        /// </summary>
        public AnimationCurve ScaleYCurve = AnimationCurve.Linear(0, 1, 1, 1);
        public LoopTypeEm ScaleLoopType = LoopTypeEm.Restart;
        public bool scaleToggle;

        /// <summary>
        /// Degrees around z at curTime; the default keeps rotation at 0.
        /// </summary>
        public AnimationCurve RotCurve = AnimationCurve.Linear(0, 0, 1, 0);
        public LoopTypeEm RotLoopType = LoopTypeEm.Restart;
        public bool rotToggle;

        /// <summary>
        /// Recomputed every Update, playing or not, as seconds since StartPlayTime.
        /// </summary>
        private float curTime;

        /// <summary>
        /// Seconds for one pass through ColorGradient; 0 turns colour off.
        /// </summary>
        public float ColorTweenDuration = 1;
        /// <summary>
        /// Includes this component itself, since GetComponentsInChildren also searches its own
        /// object.
        /// </summary>
        private UGUIEffectSystem[] childrenSystem;
        public bool colorToggle;
        public Gradient ColorGradient;


        /// <summary>
        /// Overwritten every frame from FrameCurve, so inspector values don't last.
        /// </summary>
        public float FPS = 1;
        public bool Foward = true;
        private int mCurFrame;
        private float mDelta = 0;
        public AnimationCurve FrameCurve = AnimationCurve.Linear(0, 5, 1, 5);
        public LoopTypeEm FrameLoopType = LoopTypeEm.Restart;
        public bool frameToggle;

        public Image ImageSource;

        //The source sprite for image animation
        public List<Sprite> SpriteFrames;

        //播放最后一帧之后设置为空白的时间，比如闪光特效应该播放之后一段时间内设置为空
        public float BlankDuration;

        private float curDur;
        /// <summary>
        /// True from a loop wrap until ResetBlankTime runs, keeping the sprite empty.
        /// </summary>
        private bool lastFrameComplete;//最后一帧已经播放了
        /// <summary>
        /// Empties the mesh while there is no sprite or playback is off, so the blank phase and
        /// paused or stopped states draw nothing.
        /// </summary>
        protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper vh)
        {
            if (ImageSource.sprite == null || !IsPlaying)
            {
                vh.Clear();
                return;
            }
            base.OnPopulateMesh(vh);
        }

        /// <summary>
        /// Awake points ImageSource at the Image found on this object, replacing any inspector
        /// value.
        /// </summary>
        protected override void Awake()
        {
 
            base.Awake();
            //该源必须存在
            ImageSource = GetComponent<Image>();
        }

        protected override void Start()
        {
            base.Start();
            childrenSystem = transform.GetComponentsInChildren<UGUIEffectSystem>();
            if (AutoPlay)
            {
                Play();
            }
            else
            {
                IsPlaying = false;
            }
        }

        void SetChildrenSystem()
        {
            if (childrenSystem == null || childrenSystem.Length < 1)
            {
                return;
            }
            foreach (UGUIEffectSystem item in childrenSystem)
            {
                item.IsPlaying = this.IsPlaying;
                item.SetVerticesDirty();
            }
        }

        /// <summary>
        /// Play is the only place StartPlayTime is set, so the curves restart from time 0.
        /// </summary>
        public void Play()
        {
            IsPlaying = true;
            StartPlayTime = Time.time;
            SetVerticesDirty();
        }

        public void PlayReverse()
        {
            IsPlaying = true;
            SetVerticesDirty();
        }

        void Update()
        {
            curTime = Time.time - StartPlayTime;
            // Children take this state before the IsPlaying check, so pausing this system pauses
            // them too.
            SetChildrenSystem();
            if (!IsPlaying) return;
            DoScale();
            DoRot();
            DoColor();
            DoFrame();

        }


        public void Pause()
        {
            //Pause Animation
            IsPlaying = false;
            SetVerticesDirty();
        }

        //Pause 之后播放，IsPlaying 为false 且不会重置时间
        public void Resume()
        {
            // StartPlayTime is kept and curTime keeps counting during the pause, so the curves
            // continue from the game time since Play rather than from where they stopped.
            if (!IsPlaying)
            {
                IsPlaying = true;
                SetVerticesDirty();
                //Continue Animation Time
            }
        }


        public void Stop()
        {
            //Stop Animation
            this.mCurFrame = 0;
            SetSprite(mCurFrame);
            IsPlaying = false;
            SetVerticesDirty();
        }

        public void Rewind()
        {//倒带---还是重置时间
            this.mCurFrame = 0;
            SetSprite(mCurFrame);
            Play();
            //Set Animation Statue Zero
        }


        private void DoScale()
        {
            if (!scaleToggle) return;
            transform.localScale =
                new Vector3(ScaleXCurve.Evaluate(curTime),
                            ScaleYCurve.Evaluate(curTime),
                            transform.localScale.z);
        }

        private void DoRot()
        {
            if (!rotToggle) return;
            transform.localRotation = Quaternion.Euler(
                new Vector3(0, 0, RotCurve.Evaluate(curTime)));
        }

        private void DoColor()
        {
            if (!colorToggle || ColorTweenDuration == 0) return;

            if (ImageSource != null && ColorGradient != null)
            {
                // Keeps the fractional part of curTime over ColorTweenDuration. For example, with
                // duration 2 and curTime 3 the ratio is 1.5, 15000 mod 10000 is 5000, giving
                // gradient point 0.5.
                ImageSource.color = ColorGradient.Evaluate(((curTime * (1 / (ColorTweenDuration == 0 ? 1 : ColorTweenDuration))) * 10000) % 10000 / 10000);
            }
        }

        private void DoFrame()
        {
            // Needs at least two frames, since PingPong steps back to FrameCount - 2.
            if (!frameToggle || FrameCount < 2) return;
            mDelta += Time.deltaTime;
            // The default curve gives 5 frames per second, so a frame advances once mDelta passes
            // 0.2 seconds.
            FPS = FrameCurve.Evaluate(curTime);

            if (lastFrameComplete)
            {
                ImageSource.sprite = null;//仅仅前景
                return;
            }

            if (mDelta > 1f / FPS)
            {
                //下一帧
                this.lastFrameComplete = false;
                mDelta = 0f;

                if (FrameLoopType == LoopTypeEm.Restart)
                {
                    ++mCurFrame;
                }
                else if (FrameLoopType == LoopTypeEm.PingPong)
                {
                    //重新计算下一帧帧数
                    if (Foward) ++mCurFrame;
                    else --mCurFrame;
                }

                //末尾循环处理  
                if (mCurFrame >= FrameCount)
                {
                    if (FrameLoopType == LoopTypeEm.Restart)
                    {
                        mCurFrame = 0;
                    }
                    else if (FrameLoopType == LoopTypeEm.PingPong)
                    {
                        this.Foward = !Foward;
                        // For example, with 5 frames in PingPong the order is 0, 1, 2, 3, 4; then
                        // 5 becomes 3 going back, then 2, 1, 0; then -1 becomes 1 going forward,
                        // so end frames are not shown twice.
                        mCurFrame = FrameCount - 2;
                    }
                    else if (FrameLoopType == LoopTypeEm.None)
                    {
                        IsPlaying = false;
                        return;
                    }
                    // The new frame is set just below, but the next Update blanks the sprite until
                    // ResetBlankTime runs after BlankDuration. Any pending call is cancelled, so
                    // only the latest wrap schedules one.
                    this.lastFrameComplete = true;
                    CancelInvoke("ResetBlankTime");
                    Invoke("ResetBlankTime", BlankDuration);
                }
                else if (mCurFrame < 0)
                {//这两种播放模式因为逆向索引为+1时会导致为最后一帧
                    if (FrameLoopType == LoopTypeEm.PingPong)
                    {
                        this.Foward = !Foward;
                        mCurFrame = 1; //因为该帧等于0,所以设置为1 每当自动索引到最后0时候强制设置为1
                    }
                    else if (FrameLoopType == LoopTypeEm.None)
                    {
                        IsPlaying = false;
                        return;
                    }
                    this.lastFrameComplete = true;
                    CancelInvoke("ResetBlankTime");
                    Invoke("ResetBlankTime", BlankDuration);
                }
                SetSprite(mCurFrame);
            }
        }
        //恢复播放
        void ResetBlankTime()
        {
            // Clears the blank, restarts frame timing and shows the current frame again.
            this.lastFrameComplete = false;
            mDelta = 0;
            SetSprite(mCurFrame);
        }

        public int FrameCount
        {
            get
            {
                if (SpriteFrames == null || SpriteFrames.Count < 1) return 0;
                return SpriteFrames.Count;
            }
        }

        private void SetSprite(int idx)
        {
            // Out-of-range indexes or missing sources are only logged, and the sprite is left as
            // it was.
            if (ImageSource == null || SpriteFrames == null || SpriteFrames.Count <= 0 || idx >= SpriteFrames.Count)
            {
                int frameCount = SpriteFrames == null ? 0 : SpriteFrames.Count;
                Debug.Log((ImageSource == null) + " " + (SpriteFrames == null) + " " + (frameCount <= 0) + " " + idx + " " + frameCount);
                return;
            }
            //这里播放第一帧，不然会造成失真问题!因为原始大小目前无法获取到
            ImageSource.sprite = SpriteFrames[idx];
        }
    }
}
