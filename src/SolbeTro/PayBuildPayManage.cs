/*
 * Bridges Unity and the Android activity for in-app payment through a lazily created component
 * that persists across scenes. Init starts a signature check and calls the activity's init. After
 * that, Pay forwards requests, and the string codes sent back are mapped to results for a single
 * pending callback. The signature check reads a flag and an expected hash from a text asset inside
 * the APK. It derives a key from the app's signing certificate through AndroidJavaObject calls and
 * quits the application when the hashes differ. A separate pay-control result, when non-empty, is
 * written into PayControlJsonData and moves it off its default data.
 */
using UnityEngine;
using System;
using System.Collections;

namespace SolbeTro
{
    public class PayBuildPayManage : MonoBehaviour
    {
        /// <summary>
        /// 支付的回调。
        /// </summary>
        /// <param name="result">Success,Fail,Cancel</param>
        public delegate void PayCallBack(string result);

        /// <summary>
        /// 支付是否已经初始化。
        /// </summary>
        public bool isIniting = true;

        private int payIndex = 1; //支付的档位

        /// <summary>
        /// Pay assigns this rather than adding to it, so only the most recent request's callback is
        /// kept.
        /// </summary>
        private event PayCallBack payCallBack; //支付的回调

        private static PayBuildPayManage instance;
        /// <summary>
        /// Init runs only when this getter has to create the component itself; an instance already
        /// present in the scene is returned without Init, so its androidJO stays null until Init is
        /// called.
        /// </summary>
        public static PayBuildPayManage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<PayBuildPayManage>();
                    if (instance == null)
                    {
                        GameObject manage = new GameObject("PayManage");
                        instance = manage.AddComponent<PayBuildPayManage>();
                        DontDestroyOnLoad(manage);
                        instance.Init();
                    }
                }
                return instance;
            }
        }

        public bool isInitCallBacked = false;
        public void Init()
        {
            AndroidInit();
        }

        private string content;
        /// <summary>
        /// The coroutine waits for the asset read before checking, so the check completes only
        /// after AndroidInit has already returned.
        /// </summary>
        private System.Collections.IEnumerator NeedGetPublicKey()
        {
            string filePath = "jar:file://" + Application.dataPath + "!/assets/keyControl.txt";
            WWW www = new WWW(filePath);
            yield return www;
            content = www.text;

            // The asset text must be at least 43 characters long. Index 10 holds the flag, and
            // only "1" enables the check. Indices 11 to 42 hold the 32-character expected hash. A
            // shorter text makes Substring throw and ends the coroutine.
            bool open = content.Substring(10, 1).ToString() == "1" ? true : false;
            string localMd5 = content.Substring(11, 32);
            if (open)
            {
                string remoteKey = GetPublicKey();
                // The certificate-derived key is encrypted, lowercased, then hashed; the
                // comparison below is case-sensitive, so the stored hash must match MD5.Hash
                // output character for character.
                string remoteMd5 = MD5.Hash(Des.Encrypt(remoteKey, "YOUR_KEY").ToLower());
                if (remoteMd5 != localMd5)
                {
                    Debug.LogWarning("----签名错误，主动退出");
                    Application.Quit();
                }
            }
        }

        private AndroidJavaClass androidJC;
        private AndroidJavaObject androidJO;
        /// <summary>
        /// 安卓初始化
        /// </summary>
        private void AndroidInit()
        {
            // The check runs alongside SDK init rather than before it, so init and even a Pay call
            // can happen before a mismatch quits the app.
            StartCoroutine(NeedGetPublicKey());
            Debug.Log("android SDK init");
            androidJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // androidJO is the current activity and Pay calls through it, so Pay before this line
            // has run would dereference null.
            androidJO = androidJC.GetStatic<AndroidJavaObject>("currentActivity");
            androidJO.Call("init");

        }
        /// <summary>
        /// 发起支付请求。
        /// </summary>
        /// <param name="PayIndex">支付档次。</param>
        /// <param name="paycallback">支付结果回调。</param>
        public void Pay(int PayIndex, PayCallBack paycallback)
        {
            payCallBack = paycallback;
            payIndex = PayIndex;
            // The activity receives the pay code that GiftPackModel returns for this tier, not the
            // tier index itself.
            androidJO.Call("pay", Singleton<GiftPackModel>.Instance.GetPayCode(PayIndex));
        }


        //支付回调
        private void CallBack(string result)
        {
            Debug.Log("pay result: " + result);
            //安卓回调的话，就添加这几个判断条件
            string newResult;
            // "2000" becomes "Success" and "2002" becomes "Cancel"; any other string, for example
            // "2001", reaches the callback unchanged.
            if (result == "2000")
            {
                newResult = "Success";
            }
            else if (result == "2002")
            {
                newResult = "Cancel";
            }
            else
            {
                newResult = result;
            }
            // With no pending Pay the result is only logged; the callback is cleared after one
            // use, so a second result for the same request does not reach it.
            if (payCallBack != null)
            {
                payCallBack(newResult);
                payCallBack = null;
            }
        }

        /// <summary>
        /// 支付控制回调
        /// </summary>
        /// <param name="result"></param>
        void PayControlCallBack(string result)
        {
            Debug.Log("result : " + result);
            // The flag is set even for an empty result, in which case nothing is written and
            // PayControlJsonData.useDefault keeps its value.
            isInitCallBacked = true;
            if (string.IsNullOrEmpty(result))
            {
                return;
            }
            PayControlJsonData.WriteData(result);
            // useDefault is cleared before RefreshData, so the refresh runs with the flag already
            // false.
            PayControlJsonData.useDefault = false;
            Singleton<PayControlJsonData>.Instance.RefreshData();
        }


        /// <summary>
        /// 获取应用签名
        /// </summary>
        byte[] GetSignature()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject result = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = result.Call<AndroidJavaObject>("getPackageManager");
            // GET_SIGNATURES is a static constant of PackageManager, read here through the
            // instance object.
            int flag = packageManager.GetStatic<int>("GET_SIGNATURES");
            AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", Application.bundleIdentifier, flag);
            AndroidJavaObject[] ls = packageInfo.Get<AndroidJavaObject[]>("signatures");
            // Returns the bytes of the first signature, or null when the package reports none.
            return ls == null || ls.Length < 1 ? null : ls[0].Call<byte[]>("toByteArray");
        }

        /// <summary>
        /// 通过应用签名证书获取公钥
        /// </summary>
        string GetPublicKey()
        {
            byte[] sign = GetSignature();
            if (sign != null)
            {
                AndroidJavaClass c_cf = new AndroidJavaClass("java.security.cert.CertificateFactory");
                AndroidJavaObject cf = c_cf.CallStatic<AndroidJavaObject>("getInstance", "X.509");
                AndroidJavaObject bInput = new AndroidJavaObject("java.io.ByteArrayInputStream", sign);
                AndroidJavaObject c = cf.Call<AndroidJavaObject>("generateCertificate", bInput);
                AndroidJavaObject pk = c.Call<AndroidJavaObject>("getPublicKey");
                string key = pk.Call<string>("toString");
                AndroidJavaObject js = new AndroidJavaObject("java/lang/String", key);
                int modulusIndex = js.Call<int>("indexOf", "modulus");
                int publicIndex = js.Call<int>("indexOf", "public");
                if (modulusIndex >= 0 && publicIndex >= 0)
                {
                    // The key text is cut between the words "modulus" and "public". For
                    // "modulus=ABC,public", modulusIndex is 0, so the start is 8, and the end is
                    // 12 - 1 = 11, giving "ABC". This relies on exactly one character after
                    // "modulus" and one before "public", and on "public" appearing after
                    // "modulus".
                    return js.Call<string>("substring", modulusIndex + 8, publicIndex - 1);
                }
            }
            // Null is returned when there is no signature or when either word is missing from the
            // key text.
            return null;
        }
    }
}
