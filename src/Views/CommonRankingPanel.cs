/*
 * Ranking panel that fills its scroll view with ten generated entries, ranked 0 to 9, and shows a
 * separate row for the player. The close button closes the view through ViewConnector.
 */
using StateSystem.Loader;
using Cysharp.Threading.Tasks;
using Framework.UI;
using Framework.Utils.UITools.CommonScroll.ScrollView;
using Game;
using JetBrains.Annotations;
using IcecreamView;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Views
{
    public class CommonRankingPanel : IC_AbstractModule
    {
        [SerializeField] protected UnityEngine.UI.Button _closeBtn;
        [SerializeField] protected CommonScrollView _commonScrollView;
        [SerializeField] protected CommonRankingNode _myNode;
        public override void OnInitView()
        {
            _closeBtn.onClick.AddListener(ViewConnector.CloseView, SeAudio.Btn_Back);
        }

        public override void OnOpenView(IC_ViewData parameters)
        {
            //模拟数据
            List<object> rankingNodes = new List<object>();
            for (int i = 0; i < 10; i++)
                rankingNodes.Add(new RankingNode()
                {
                    Name = "Name" + i,
                    Avatar = "https://www.baidu.com/img/bd_logo1.png",
                    Score = "Score" + i,
                    Rank = i
                });

            // Init runs on every open, before UpdateData replaces the list.
            _commonScrollView.Init();
            _commonScrollView.UpdateData(rankingNodes);
            // The scroll view does not create _myNode, so OnInit is called by hand before
            // OnUpdateData; this creates a new WebImgLoader on each open.
            _myNode.OnInit(null);
            _myNode.OnUpdateData(new RankingNode()
            {
                Name = "MyName",
                Avatar = "https://www.baidu.com/img/bd_logo1.png",
                Score = "MyScore",
                Rank = 0
            },0);
        }

        public override void OnCloseView()
        {
        }
    }

    /// <summary>
    /// Plain data carried by each ranking row; Score is text and Rank is an integer.
    /// </summary>
    public class RankingNode
    {
        public object _data;
        public string Name;
        public string Avatar;
        public string Score;
        public int Rank;

    }
}
