/*
 * Global settings asset. The build number sits in a small base class, and GameGlobalConfig adds
 * channel, asset-update, ad-limit and Tap fields, all reached through a lazily loaded Instance.
 */
using UnityEngine;

public class GameVersionConfig : ScriptableObject
{
    public int ClientBuildID;
}

/// <summary>
/// 游戏全局配置
/// </summary>
public class GameGlobalConfig : GameVersionConfig
{
    //私有字段，用于存储单例实例
    private static GameGlobalConfig instance;

    [Header("游戏渠道")]
    public GameChannel Channel;
    
    [Header("拟真模式")]
    public bool IsNativeAssets; 
    
    [Header("是否强制资源检查更新")]
    public bool IsMandatory;

    [Header("是否在启动时自动检查热更新")]
    public bool IsCheckNetAsset;

    [Header("热更新检查地址")]
    public string AssetRemotePath;

    /// <summary>
    /// 公共属性，提供对单例实例的全局访问点
    /// </summary>
    public static GameGlobalConfig Instance
    {
        get
        {
            // Loads the asset named GameSettings from a Resources folder on first use. If no such
            // asset exists, the result stays null and the load is retried on each access.
            if (instance == null)
            {
                instance = Resources.Load<GameGlobalConfig>("GameSettings");
            }

            return instance;
        }
    }
    
    
    [Header("每日最大广告上限")]
    public int EveryDayAdLimit=99;

    [Header("每日最大体力广告上限")]
    public int EveryDayPowerAdLimit=2;

    [Header("体力广告恢复CD上限 (分)")]
    public int PowerAdCD = 60;
    
    public string TapClientId;
    
    public string TapToken;
    
    public string TapUrl;
    
    public string TapAppUrl;
}
