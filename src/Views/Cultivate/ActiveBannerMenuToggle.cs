/*
 * Option toggle on a growth banner. It holds one option row and shows its name. Its background is
 * visible while the toggle is off and hidden while it is on, unless BlockVisualChange is set. The
 * base state change always runs first, so selection state updates even while visuals are blocked.
 */
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Views.Cultivate
{
    public class ActiveBannerMenuToggle : ChooseEntity
    {
        public TMP_Text text;
        public RofGrowthOptionsRow ToggleRof;
        public Image BackGround;
        
        /// <summary>
        /// Set by ActiveBanner during setup so that initial state changes leave the background
        /// untouched.
        /// </summary>
        public bool BlockVisualChange { get; set; }
        
        public void InitToggle(RofGrowthOptionsRow toggleRof)
        {
            text.text = toggleRof.OptionName;
            ToggleRof = toggleRof;
            // Starts every toggle in the off state; ActiveBanner then restores the saved
            // selection.
            ChangeState(false);
        }

        protected override void OnChangeState(bool isOn)
        {
            Debug.Log($"[Toggle] {name} OnChangeState isOn={isOn}, index={ChooseIndex}");
            base.OnChangeState(isOn);
            if (BlockVisualChange) return;
            if (BackGround != null)
            {
                // The background is shown only when the toggle is off.
                BackGround.gameObject.SetActive(!isOn);
            }
        }
    }
}
