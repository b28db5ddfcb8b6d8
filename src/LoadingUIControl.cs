/*
 * Drives the loading screen: on first entry it shows two splash images, then loads either the run
 * scene or the UI scene in the background while a progress bar and percentage text climb one point
 * per frame. Start begins the coroutine with the loading type stored in GlobalVarMgr and shows a
 * random tip from the LoadingTips config. The new scene is not activated until three things have
 * happened: the bar reaches 100%, the payment manager finishes initialising or the wait limit
 * passes, and the end analytics event is sent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// loading界面 和Scenemanager配套使用
/// </summary>
public class LoadingUIControl : MonoBehaviour
{

    //单例
    public static LoadingUIControl Instance;
    //图片
    private GameObject logoGO = null;
    private GameObject logoGO2 = null;
    private Text text;
    private Slider slider;
    private Text textProgress;
    private float progress;
    /// <summary>
    /// Time.time recorded in Awake. The payment wait below measures its limit from here, so time
    /// spent on the splash images and the bar counts against it.
    /// </summary>
    private float st;
    /// <summary>
    /// The number of seconds after st that the scene switch may wait for the payment manager's init
    /// callback.
    /// </summary>
    private float maxWaitTime = 2;
    void Awake()
    {
        // Assigned in Awake so other scripts can reach the screen as soon as it exists; any later
        // instance overwrites it.
        Instance = this;
        slider = transform.Find("LoadingPanel/Slider").GetComponent<Slider>();
        textProgress = transform.Find("LoadingPanel/Slider/Text").GetComponent<Text>();
        logoGO = transform.Find("Image").gameObject;
        logoGO2 = transform.Find("Image2").gameObject;
        logoGO.SetActive(false);
        logoGO2.SetActive(false);
        text = transform.Find("LoadingPanel/Text").GetComponent<Text>();
        st = Time.time;
    }

    void Start()
    {
        StartCoroutine(loadScene(SolbeTro.GlobalVarMgr.loadingSceneType));
        Dictionary<int, Dictionary<string, string>> infoDic = Singleton<SolbeTro.DBMgr>.Instance.GetConfigDic("LoadingTips");
        if (infoDic.Count > 0)
        {
            // Random.Range with int bounds excludes the upper bound, so this picks from 1 to
            // Count; for example, 5 tips give 1 to 5. This assumes the tip rows are keyed from 1
            // with no gaps.
            int index = Random.Range(1, infoDic.Count + 1);
            text.text = infoDic[index]["Text"];
        }
    }

    IEnumerator loadScene(SolbeTro.LoadingType type)
    {
        // The flag is cleared before the first yield, so only the first load shows the two
        // 1.5-second images, about 3 seconds in all.
        if (SolbeTro.GlobalVarMgr.FirstEnter)
        {
            SolbeTro.GlobalVarMgr.FirstEnter = false;
            logoGO.GetComponent<RawImage>().texture = Resources.Load<Texture2D>("Loading/company_withText");
            logoGO.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            logoGO.SetActive(false);
            logoGO2.GetComponent<RawImage>().texture = Resources.Load<Texture2D>("Loading/jiangkanggonggao_withoutText");
            logoGO2.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            logoGO2.SetActive(false);
        }
        SolbeTro.AudioManger.Instance.StopAll();
        int displayProgress = 0;
        int toProgress = 0;
        string sceneName = "RunScene";
        int level = 1;
        // Chooses the level reported with the analytics events. It is the highest level reached
        // when there is no level-select context or the fight is not the common type; otherwise it
        // is the current level.
        if (SolbeTro.MonoSingletonBase<SolbeTro.ContextMgr>.Instance.SelectLevel == null || SolbeTro.GlobalVarMgr.CurFightType != SolbeTro.FightType.common)
        {
            level = Singleton<SolbeTro.SelectLevelModel>.Instance.GetAbsCurMaxLevel();
        }
        else
        {
            level = SolbeTro.GlobalVarMgr.CurLevel;
        }
        switch (type)
        {
            case SolbeTro.LoadingType.type_runScene:
                sceneName = "RunScene";
                SolbeTro.AudioManger.Instance.PlayMusic(SolbeTro.AudioManger.MusicName.BG_Game);
                SolbeTro.InfoCollectEvent.NormalCountEvent(SolbeTro.InfoCollectEvent.EventName.To_GameScene_Sart, level);
                break;
            case SolbeTro.LoadingType.type_UIScene:
                sceneName = "UI";
                SolbeTro.AudioManger.Instance.PlayMusic(SolbeTro.AudioManger.MusicName.BG_UI);
                SolbeTro.InfoCollectEvent.NormalCountEvent(SolbeTro.InfoCollectEvent.EventName.To_UIScene_Start, level);
                break;
        }
        // 异步读取场景
        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
        //阻止当加载完成自动切换
        op.allowSceneActivation = false;
        // With activation disabled, Unity's load progress stops at 0.9, so this loop ends once
        // loading is complete and only activation remains.
        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            // Moves the displayed value one percent per frame toward the real one. For example,
            // progress 0.45 gives toProgress 45, so the bar climbs from its last value to 45
            // before progress is read again.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                slider.value = displayProgress / 100f;
                textProgress.text = string.Empty + displayProgress + "%";
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        // Loading has finished at this point, so the bar is animated on to 100% in the same way.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            slider.value = displayProgress / 100f;
            textProgress.text = string.Empty + displayProgress + "%";
            yield return new WaitForEndOfFrame();
        }
        // Waits frame by frame only while payment init is still running, no callback has arrived,
        // and at most maxWaitTime seconds have passed since Awake. On a first entry the 3 seconds
        // of splash images already exceed the 2-second limit.
        while (!SolbeTro.PayBuildPayManage.Instance.isInitCallBacked && SolbeTro.PayBuildPayManage.Instance.isIniting && (Time.time - st) <= maxWaitTime)
        {
            yield return 0;
        }
        // Cleared on both the callback path and the timeout path, before the scene switches.
        SolbeTro.PayBuildPayManage.Instance.isIniting = false;
        switch (type)
        {
            case SolbeTro.LoadingType.type_runScene:
                SolbeTro.InfoCollectEvent.NormalCountEvent(SolbeTro.InfoCollectEvent.EventName.To_GameScene_End, level);
                break;
            case SolbeTro.LoadingType.type_UIScene:
                SolbeTro.InfoCollectEvent.NormalCountEvent(SolbeTro.InfoCollectEvent.EventName.To_UIScene_End, level);
                break;
        }
        // Only now may the new scene replace the loading scene.
        op.allowSceneActivation = true;
    }
}
