/*
 * Scroll cell for the crop list. It shows the crop row's name and forwards clicks to the shared
 * CommonContext. The context decides which index is selected, and OnRefresh shows the mask on the
 * cell whose Index matches it.
 */
using Framework.Utils.UITools.CommonScroll;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Views.MvpSeedSelect;
using ScrollView = Framework.Utils.UITools.CommonScroll.ScrollView;

namespace Views.MvpSeedSelect
{
    /// <summary>
    /// 作物选择 Cell
    /// </summary>
    public class SeedSelectCell: ScrollCellLogic
    {
        [SerializeField] private Button _button;
        [SerializeField] private TMP_Text _text;
        [SerializeField] private GameObject _mask;

        private ScrollView.CommonContext _context;

        private Game.RofCropsRow _row;

        public override void OnInit(IScrollContext context)
        {
            // The context must be a ScrollView.CommonContext, because the cast throws for any
            // other type.
            _context = (ScrollView.CommonContext)context;
            // Registered once, at cell creation; recycled cells keep the same listener and report
            // whichever row they now hold.
            _button.onClick.AddListener(() =>
            {
                _context.CellClickedAction(this);
            });
        }

        public override void OnUpdateData(object data, int index)
        {
            _row = (Game.RofCropsRow)data;
            _text.text = _row.Name;
        }

        public override void OnRefresh(object data)
        {
            // Without a context the mask stays hidden.
            if (_context != null)
            {
                _mask.SetActive(
                    _context.CurSelectedIndex() == this.Index
                    );
            }
            else
            {
                _mask.SetActive(false);
            }
        }
    }
}
