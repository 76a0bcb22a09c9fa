/*
 * Connects the Unity game to the Android activity for showing ads and quitting. One GameObject is
 * kept across scenes under a fixed name. On Android, Start registers eight ad slots through the
 * activity. Game code can then ask for a banner or for an interstitial by slot number. The onAd
 * methods take callbacks, and the close and click handlers store the slot number in the
 * PlayerPrefs keys "OffClickAd" and "OnClickAd".
 */
using UnityEngine;

public class SDKManager : MonoBehaviour/*系统提供的一个基类*/
{
    private static SDKManager instance;      //定义一个SDKManager对象  

    public SDKManager() { }//构造方法
    /// <summary>
    /// 得到SDKManager对象实例
    /// </summary>
    /// <returns></returns>
    public static SDKManager GetInstance()
    {
        // Returns the instance that Awake set; if no Awake has run yet, it builds one with new,
        // which the next Awake replaces.
        if (instance == null)
        {
            instance = new SDKManager();
        }

        return instance;
    }
    void Awake()
    {
        // Every Awake overwrites the static reference, so the most recently awoken copy is the one
        // GetInstance returns.
        instance = this;
        // A fixed object name lets messages sent by object name find this component.
        this.gameObject.name = "SDKManager";
        // Keeping the object across scene loads leaves the callback methods below with a receiver
        // after a scene change.
        DontDestroyOnLoad(this.gameObject);
    }
    // Use this for initialization
    void Start()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // Positions 1 to 7 register interstitials (type 1) and position 8 a banner (type
                // 2); onAdClose and onAdClick handle the same 1 to 8 range.
                AndroidJavaObject ao2 = jc2.GetStatic<AndroidJavaObject>("currentActivity");
                //广告id 开屏id 广告位置 广告类型
                InitializeAds("UInitInterstitialAd",ao2,"adId","openId",1,1);
                InitializeAds("UInitInterstitialAd",ao2,"adId","openId",2,1);
                InitializeAds("UInitInterstitialAd",ao2,"adId","openId",3,1);
                InitializeAds("UInitInterstitialAd",ao2,"adId","openId",4,1);
                InitializeAds("UInitInterstitialAd",ao2,"adId","openId",5,1);
                InitializeAds("UInitInterstitialAd",ao2,"adId","openId",6,1);
                InitializeAds("UInitInterstitialAd",ao2,"adId","openId",7,1);
                InitializeAds("UInitBanner",ao2,"adId","openId",8,2);
            }
        }
    }

    void InitializeAds(string Method,AndroidJavaObject ao,string adId, string openId,int position,int type)//设置传参方法的参数
    {
            // The channel is asked on every call; only "oppo" forwards the request, while "vivo",
            // "meizu" and any other value register nothing.
            switch (ao.Call<string>("getChannel"))
            {
                case "oppo":
                    // The method name is called as a static Java method, with the activity itself
                    // passed as the first argument.
                    ao.CallStatic(Method, ao, adId, openId, position, type);
                    break;
                case "vivo":
                    break;
                case "meizu":
                    break;
                
            }
        
    }

    ///<summary>
    /// 显示广告
    /// </summary>
    /// request: 参数"Banner" 或者 "Ad";
    /// ID: 插屏参数
    public void AdShowRequest_Unity(string Type, int ID = 0)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            if (jo != null)
            {
                // A Type other than "Banner" or "Ad" does nothing; ID, which defaults to 0, is
                // sent only for interstitials.
                if (Type == "Banner")
                {
                    jo.Call("UShowBanner");
                    }
                else if (Type == "Ad")
                {
                    jo.Call("UShowInterstitialAd", ID);
                }
            }
        }
    }

    public void Quit_Unity()
    {

            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

                    if (jo != null)
                    {
                        // The activity is passed to its own UQuitGame method as the argument.
                        jo.Call("UQuitGame", jo);
                    }
                }
            }

    }


    //需要被回调的函数
    //回调事件，广告加载完成
    public void onAdReady(object obj)
    {
    }
    //回调事件，广告关闭
    public void onAdClose(string obj)
    {
        // int.Parse throws on text that is not a number; numbers outside 1 to 8 leave the key
        // unchanged, and "3", for example, stores 3 under "OffClickAd".
        switch (int.Parse(obj))
        {
            case 1:
                PlayerPrefs.SetInt("OffClickAd", 1);
                break;
            case 2:
                PlayerPrefs.SetInt("OffClickAd", 2);
                break;
            case 3:
                PlayerPrefs.SetInt("OffClickAd", 3);
                break;
            case 4:
                PlayerPrefs.SetInt("OffClickAd", 4);
                break;
            case 5:
                PlayerPrefs.SetInt("OffClickAd", 5);
                break;
            case 6:
                PlayerPrefs.SetInt("OffClickAd", 6);
                break;
            case 7:
                PlayerPrefs.SetInt("OffClickAd", 7);
                break;
            case 8:
                PlayerPrefs.SetInt("OffClickAd", 8);
                break;
        }
    }
    //回调事件，广告展示成功
    public void onAdShow(object obj)
    {
    }
    //回调事件，广告展示失败
    public void onAdFailed(object obj)
    {
    }
    //广告被点击后，cpa回调
    public void onAdClick(string obj)
    {
        // Works like onAdClose but writes "OnClickAd", a key that differs from the close key by
        // one letter.
        switch (int.Parse(obj))
        {
            case 1:
                PlayerPrefs.SetInt("OnClickAd", 1);
                break;
            case 2:
                PlayerPrefs.SetInt("OnClickAd", 2);
                break;
            case 3:
                PlayerPrefs.SetInt("OnClickAd", 3);
                break;
            case 4:
                PlayerPrefs.SetInt("OnClickAd", 4);
                break;
            case 5:
                PlayerPrefs.SetInt("OnClickAd", 5);
                break;
            case 6:
                PlayerPrefs.SetInt("OnClickAd", 6);
                break;
            case 7:
                PlayerPrefs.SetInt("OnClickAd", 7);
                break;
            case 8:
                PlayerPrefs.SetInt("OnClickAd", 8);
                break;
        }
    }
    public void onShowMsg(object obj)
    {
    }

}
