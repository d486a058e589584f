/*
 * Scroll cell that shows one ranking entry: name, score, rank text and an avatar loaded from a web
 * address. OnInit creates the loader that OnUpdateData uses. OnDisable cancels a pending load, and
 * OnDestroy destroys the last sprite that was made.
 */
using System;
using StateSystem.Loader;
using Cysharp.Threading.Tasks;
using Framework.UI;
using Framework.Utils.UITools.CommonScroll.ScrollView;
using Game;
using JetBrains.Annotations;
using IcecreamView;
using UnityEngine;
using UnityEngine.Events;
using Framework.Asset;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using Framework.Utils.UITools;
using Framework.Utils.UITools.CommonScroll;
using Script.Utils;
using TMPro;
using Unity.Mathematics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Views
{
    public class CommonRankingNode : ScrollCellLogic
    {
        public Image Avatar;
        public TMP_Text Name;
        public TMP_Text Score;
        public TMP_Text Rank;
        
        private WebImgLoader _avatarLoader;
        private Sprite _avatarSprite;
        public override void OnInit(IScrollContext context)
        {
            // Without this call _avatarLoader stays null, and OnUpdateData sets only the text.
            _avatarLoader = new WebImgLoader();
        }

        public override void OnUpdateData(object data, int index)
        {
            // data must be a RankingNode; the cast throws for any other type.
            RankingNode rankingNode = (RankingNode)data;
            Name.text = rankingNode.Name;
            Score.text = rankingNode.Score;
            // The rank number goes into the format unchanged, so a Rank of 3 gives 第3名.
            Rank.text = $"第{rankingNode.Rank}名";
            _avatarLoader?.LoadTexture(rankingNode.Avatar,texture =>
            {
                // A new Sprite is created on each load, with its pivot at the centre of the
                // texture. The row's previous one is destroyed; the texture stays in the cache.
                if (_avatarSprite != null) Destroy(_avatarSprite);
                Avatar.sprite = _avatarSprite = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height),new Vector2(0.5f, 0.5f));
            }, true);
        }


        public override void OnRefresh(object data)
        {
        }
        
        private void OnDisable()
        {
            _avatarLoader?.Cancel();
        }

        private void OnDestroy()
        {
            if (_avatarSprite != null) Destroy(_avatarSprite);
        }
    }
}
