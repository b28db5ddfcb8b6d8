/*
 * Configures a gift-pack popup each time it is enabled, using values read from PayControlJsonData.
 * The tip text gets a color and the close button gets a sprite, both chosen by config indexes.
 * Both are then hidden and re-shown after configured delays in milliseconds. The buy buttons are
 * made clickable and resized to a configured click area. The parent object's name picks special
 * cases: "GiftPack11" uses the alternate tip palette, and "GiftPack9" skips the delayed
 * close-button reveal.
 */
using SolbeTro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftPackMono : MonoBehaviour
{
    public Text tip;
    /// <summary>
    /// Close-button sprite paths, picked by the 1-based "closeButtrnFuzziness" config value.
    /// </summary>
    public static string[] closeBtnImgPaths = new string[]{ "GiftPack/btnClose03", "GameOver/btnClose02", "Public/btnClose"};
    public Image closeBtnImg;
    public RectTransform closeBtn;
    public Button[] buyButtons;

    /// <summary>
    /// Tip colors indexed directly by the "chargingCueFuzziness" config value, so that value must
    /// lie in 0..3.
    /// </summary>
    Color[] tipColorDefault = new Color[] { StringExt.ToColor("00000000"), StringExt.ToColor("C10BA2FF"), StringExt.ToColor("F425FFFF"), StringExt.ToColor("F4E2FFFF") };
    Color[] tipColorSpecail = new Color[] { StringExt.ToColor("00000000"), StringExt.ToColor("F2DDFFFF"), StringExt.ToColor("E0B3FBFF"), StringExt.ToColor("F425FFFF") };


    public void OnEnable()
    {
        // ff is used as a zero-based palette index for whichever of the two color arrays applies.
        int ff = Singleton<PayControlJsonData>.Instance.GetString("chargingCueFuzziness").ToInt();
        if (this.transform.parent.name == "GiftPack11")
        {
             tip.color = tipColorSpecail[ff];
        }
        else
        {
            tip.color = tipColorDefault[ff];
        }
        int tipt = Singleton<PayControlJsonData>.Instance.GetInt("chargingCueLag");
        // Config delays are in milliseconds, so 1500 becomes a 1.5 second wait.
        float sst = tipt / 1000f;
        // Started by name, so the single float is the coroutine's only argument.
        StartCoroutine("SetTipActive", sst);

        var f = Singleton<PayControlJsonData>.Instance.GetInt("closeButtrnFuzziness");
        // The config value is 1-based: 1 selects the first path and 3 the last.
        closeBtnImg.sprite = ImageLoad.Instance.NewSprite(closeBtnImgPaths[f - 1]);
        closeBtnImg.SetNativeSize();


        // Under "GiftPack9" no reveal coroutine runs, so the close button keeps whatever active
        // state it already had.
        if (this.transform.parent.name != "GiftPack9")
        {
            int t = Singleton<PayControlJsonData>.Instance.GetInt("closeButtrnLagShow");
            float ss = t / 1000f;
            StartCoroutine("SetCloseBtnActive", ss);
        }
       

        SetBuyButton(true);
    }

    IEnumerator SetTipActive(float waitTime)
    {
        // Hidden first so the tip stays invisible for the whole delay, then shown once the wait
        // ends.
        tip.gameObject.SetActive(false);
        yield return new WaitForSeconds(waitTime);
        tip.gameObject.SetActive(true);
    }

    IEnumerator SetCloseBtnActive(float waitTime)
    {
        closeBtn.gameObject.SetActive(false);
        yield return new WaitForSeconds(waitTime);
        closeBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置购买按钮是否可按
    /// </summary>
    /// <param name="isInterable"></param>
    public void SetBuyButton(bool isInterable)
    {
        foreach (var button in buyButtons)
        {
            button.interactable = isInterable;
           
            // Width comes from "buttonClickAreaLength" and height from "buttonClickAreaWidth", and
            // both are reapplied on every call.
            button.GetComponent<RectTransform>().sizeDelta = new Vector2(Singleton<PayControlJsonData>.Instance.GetInt("buttonClickAreaLength"), Singleton<PayControlJsonData>.Instance.GetInt("buttonClickAreaWidth"));
        }
    }

    
}
