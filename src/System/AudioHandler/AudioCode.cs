/*
 * ScriptableObject asset that maps audio enums to resource names. It is loaded once through
 * AssetManager from a fixed path and cached in a static field. The public string fields are
 * serialized by Unity, so values stored in the asset replace the defaults written here.
 * GetBgmAudio and GetSeAudio switch an enum value to the matching field. GetEliminateAudio picks a
 * sound-effect enum value from a count of eliminated cubes, and that value can then be passed to
 * GetSeAudio.
 */
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

namespace System.AudioHandler
{
    [CreateAssetMenu(fileName = "AudioCode", order = 0)]
    public class AudioCode : ScriptableObject
    {
        /// <summary>
        /// Set only by the Instance getter and shared by every caller.
        /// </summary>
        private static AudioCode _instance;

        private const string _CONFIG_PATH = "Config/Audio/AudioCode.asset";

        public static AudioCode Instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed asset as null, so the
                // asset is reloaded then. A failed load is retried on the next access.
                if (_instance == null)
                {
                    _instance = AssetManager.Instance.LoadAsset<AudioCode>(_CONFIG_PATH);
                }

                return _instance;
            }
        }

        /// <summary>
        /// The music entries are bare names, while the sound-effect entries below carry subfolder
        /// paths.
        /// </summary>
        public string LobbyBgm = "LobbyBgm";

        public string WorkBgm = "WorkBgm";

        public string PlayBgm = "PlayBgm";

        // SE

        // UI
        public string SE_Btn_Click = "UI/Button/Btn_Click";
        public string SE_Btn_Click2 = "UI/Button/Btn_Click2";
        public string SE_Btn_Click3 = "UI/Button/Btn_Click3";
        public string SE_Btn_Eat = "UI/Button/Btn_Eat";
        public string SE_Btn_Back = "UI/Button/Btn_Back";
        public string SE_Btn_Close = "UI/Button/Btn_Close";
        public string SE_Btn_Confirm = "UI/Button/Btn_Confirm";
        public string SE_Btn_Warning = "UI/Button/Btn_Warning";
        public string SE_Complete = "UI/CompleteLevel/Complete_Level_01";
        public string SE_Complete2 = "UI/CompleteLevel/Complete_Level_02";
        public string SE_CompleteTip = "UI/CompleteLevel/Complete_Level_Tip";
        public string SE_CompletePrefect = "UI/CompleteLevel/Complete_Level_Prefect";

        /// <summary>
        /// The combo sounds form a ladder from 1 to 5, but GetEliminateAudio only ever picks 3, 4
        /// or 5.
        /// </summary>
        public string SE_Gaming_Combo1 = "UI/Gaming/StarCombo/Combo_01";
        public string SE_Gaming_Combo2 = "UI/Gaming/StarCombo/Combo_02";
        public string SE_Gaming_Combo3 = "UI/Gaming/StarCombo/Combo_03";
        public string SE_Gaming_Combo4 = "UI/Gaming/StarCombo/Combo_04";
        public string SE_Gaming_Combo5 = "UI/Gaming/StarCombo/Combo_05";
        public string SE_Gaming_GetCoin = "UI/Gaming/GetCoin";
        public string SE_Gaming_GetLove = "UI/Gaming/GetLove";

        public string SE_Loading_Whoosh01 = "UI/Loading/Whoosh01";
        public string SE_Loading_Whoosh02 = "UI/Loading/Whoosh02";

        public string SE_OverGame_History = "UI/OverGame/HistoryEffect";
        public string SE_OverGame_Prefect = "UI/OverGame/PerfectEffect";

        public string SE_PanelPop_Pop01 = "UI/PanelPop/Pop01";
        public string SE_PanelPop_Pop02 = "UI/PanelPop/Pop02";
        public string SE_PanelPop_Pop03 = "UI/PanelPop/Pop03";

        public string SE_Feed_Shank = "UI/Feed/Shank";
        public string SE_Feed_DoorOpen = "UI/Feed/DoorOpen";

        public string SE_Play_OverGameSuccess = "UI/OverGame/OverGameSuccess";
        public string SE_Evolve = "UI/Evolved";
        public string SE_PropTip = "UI/PropTip";

        public string SE_RaffleSR = "UI/Raffle/OpenSR";
        public string SE_RaffleSSR = "UI/Raffle/OpenSSR";

        public string SE_Play_OverGameFail = "UI/OverGame/OverGameFail";
        public string SE_AD_Complete = "UI/AD_Complete";

        /// <summary>
        /// Returns null both for None and for any value not listed, so callers must handle a null
        /// name.
        /// </summary>
        public string GetBgmAudio(BgmAudio bgmAudio)
        {
            switch (bgmAudio)
            {
                case BgmAudio.None:
                    return null;
                case BgmAudio.LobbyBgm:
                    return LobbyBgm;
                case BgmAudio.WorkBgm:
                    return WorkBgm;
                case BgmAudio.PlayBgm:
                    return PlayBgm;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unlike GetBgmAudio, None maps to the basic click sound instead of null; only values
        /// outside the listed cases return null.
        /// </summary>
        public string GetSeAudio(SeAudio seAudio)
        {
            switch (seAudio)
            {
                case SeAudio.None:
                    return SE_Btn_Click;
                case SeAudio.Btn_Click:
                    return SE_Btn_Click;
                case SeAudio.Btn_Click2:
                    return SE_Btn_Click2;
                case SeAudio.Btn_Click3:
                    return SE_Btn_Click3;
                case SeAudio.Btn_Eat:
                    return SE_Btn_Eat;
                case SeAudio.Btn_Back:
                    return SE_Btn_Back;
                case SeAudio.Btn_Close:
                    return SE_Btn_Close;
                case SeAudio.Btn_Confirm:
                    return SE_Btn_Confirm;
                case SeAudio.Btn_Warning:
                    return SE_Btn_Warning;
                case SeAudio.Complete:
                    return SE_Complete;
                case SeAudio.Complete2:
                    return SE_Complete2;
                case SeAudio.CompleteTip:
                    return SE_CompleteTip;
                case SeAudio.CompletePrefect:
                    return SE_CompletePrefect;
                case SeAudio.Gaming_Combo1:
                    return SE_Gaming_Combo1;
                case SeAudio.Gaming_Combo2:
                    return SE_Gaming_Combo2;
                case SeAudio.Gaming_Combo3:
                    return SE_Gaming_Combo3;
                case SeAudio.Gaming_Combo4:
                    return SE_Gaming_Combo4;
                case SeAudio.Gaming_Combo5:
                    return SE_Gaming_Combo5;
                case SeAudio.Gaming_GetCoin:
                    return SE_Gaming_GetCoin;
                case SeAudio.Gaming_GetLove:
                    return SE_Gaming_GetLove;
                case SeAudio.Loading_Whoosh01:
                    return SE_Loading_Whoosh01;
                case SeAudio.Loading_Whoosh02:
                    return SE_Loading_Whoosh02;
                case SeAudio.OverGame_History:
                    return SE_OverGame_History;
                case SeAudio.OverGame_Prefect:
                    return SE_OverGame_Prefect;
                case SeAudio.PanelPop_Pop01:
                    return SE_PanelPop_Pop01;
                case SeAudio.PanelPop_Pop02:
                    return SE_PanelPop_Pop02;
                case SeAudio.PanelPop_Pop03:
                    return SE_PanelPop_Pop03;
                // The enum member and the field are spelled differently here, so renaming one does
                // not rename the other; the pairing holds only through this case.
                case SeAudio.Feed_Shake:
                    return SE_Feed_Shank;
                case SeAudio.Feed_DoorOpen:
                    return SE_Feed_DoorOpen;
                case SeAudio.OverGame_Success:
                    return SE_Play_OverGameSuccess;
                case SeAudio.Evolve:
                    return SE_Evolve;
                case SeAudio.PropTip:
                    return SE_PropTip;
                case SeAudio.Raffle_SR:
                    return SE_RaffleSR;
                case SeAudio.Raffle_SSR:
                    return SE_RaffleSSR;
                case SeAudio.OverGame_Fail:
                    return SE_Play_OverGameFail;
                case SeAudio.AD_Complete:
                    return SE_AD_Complete;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each threshold is an inclusive upper bound, checked in ascending order: counts up to 6
        /// give None, 7 to 10 give Combo3, 11 to 15 give Combo4, and anything higher gives Combo5.
        /// Example: 12 fails the 10 check and passes the 15 check, which gives Gaming_Combo4. A
        /// None result passed to GetSeAudio yields the click sound, not silence.
        /// </summary>
        public SeAudio GetEliminateAudio(int cubeEntitiesCount)
        {
            // Zero and negative counts also end here.
            if (cubeEntitiesCount <= 3)
            {
                return SeAudio.None;
            }

            if (cubeEntitiesCount <= 6)
            {
                return SeAudio.None;
            }

            if (cubeEntitiesCount <= 10)
            {
                return SeAudio.Gaming_Combo3;
            }

            if (cubeEntitiesCount <= 15)
            {
                return SeAudio.Gaming_Combo4;
            }

            return SeAudio.Gaming_Combo5;
        }
    }
}
