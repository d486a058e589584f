/*
 * A ScriptableObject of game-wide constants, loaded through AssetManager on the first access of
 * Instance and cached for later calls. It holds the plant scoring config, the level cap for online
 * idle play and the daily count of extra ad uses for idle play, and the asset must exist at the
 * given path.
 */
using UnityEngine;
using Game.Data;
using Framework.Utils;
using Framework.Asset;

namespace System
{
    [CreateAssetMenu()]
    public class GameConstConfig : ScriptableObject
    {
        private static GameConstConfig _instance;
        public static GameConstConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    //资源管理器的存在，先保证资源管理器初始化
                    _instance = AssetManager.Instance.LoadAlwaysAsset<GameConstConfig>("Config/GameConstConfig.asset");
                    // Init runs once, right after the first load.
                    _instance.Init();
                }
                return _instance;
            }
        }
        [SerializeField]
        [Header("植物评分配置")]
        public JudgeScoreConfig JudgeScoreConfig;

        /// <summary>
        /// 挂机等级最大配置
        /// </summary>
        [SerializeField]
        [Header("在线挂机等级上限")]
        public int MaxHangUpLevel = 100;

        /// <summary>
        /// 挂机每日广告额外增加的次数
        /// </summary>
        [SerializeField]
        [Header("在线挂机每日广告次数")]
        public int MaxHangUpLevelAdCount = 10;
      
        /// <summary>
        /// The body is empty, so loading does no extra setup.
        /// </summary>
        void Init()
        {
        }
    }
}
