using UnityEngine;

/// <summary>
/// SDK单例，第一次使用时自己创建
/// </summary>
public class SDKManager : MonoBehaviour
{
    private static SDKManager sdkManager = null;
    public static SDKManager Instance
    {
        get
        {
            if (sdkManager == null)
            {
                sdkManager = new GameObject("SDKManager").AddComponent<SDKManager>();
            }
            return sdkManager;
        }
    }
    public TDSDK tdSDK = new TDSDK();

    void Awake()
    {
        DontDestroyOnLoad(this);
        sdkManager = this;
    }
}
