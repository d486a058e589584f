/*
 * Shows the player's saved news one item at a time, with previous and next buttons that wrap
 * around the list. Each item shown has its title and content written to the labels and is marked
 * read through NewsEventSystem. newsIndex is set only at init, so reopening the panel shows the
 * last item viewed. Closing plays the animation in reverse before the view is closed by name.
 */
using System;
using Cysharp.Threading.Tasks;
using Framework.UI;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using Game;
using IcecreamView;
using MintAnimation.Core;
using MintAnimation.Runtime.Components;
using MintAnimation.Runtime.Components.MintAnimation;
using NewsEventSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Views {
public class NewsPanel : IC_AbstractModule {
    [SerializeField] private Button CloseBtn;
    [SerializeField] private Button NextBtn;
    [SerializeField] private Button PrevBtn;
    [SerializeField] private Image  NewsImage;
    [SerializeField] private TextMeshProUGUI NewsText;
    [SerializeField] private TextMeshProUGUI NewsTitle;
    [SerializeField] private MintAnimBase      Aim;
    
    private int newsIndex;
    private PlayerNewsData playerNewsData;

    public override void OnInitView() {
        Debug.Log("初始化新闻面板");
        CloseBtn.onClick.AddListener(OnCloseClick);
        NextBtn .onClick.AddListener(OnNextClick);
        PrevBtn .onClick.AddListener(OnPrevClick);
        newsIndex = 0;
        playerNewsData = Account.Instance.AccountGameData.PlayerNewsData;
    }

    private void OnPrevClick() {
        newsIndex--;
        // Wraps to the last item: with Length 3, going back from index 0 gives -1 and then 2.
        if(newsIndex < 0) newsIndex = playerNewsData.Length - 1;
        ReadNew(newsIndex);
    }

    private void OnNextClick() {
        newsIndex++;
        if(newsIndex >= playerNewsData.Length) newsIndex = 0;
        ReadNew(newsIndex);
    }

    private async void OnCloseClick() {
        
        Aim.MintAnimation().TweenOptions.IsFlip = true;
        Aim.MintAnimation().TweenOptions.Duration = 0.2f;
        Aim.MintAnimation().TweenOptions.EaseType = MintEaseMethod.Linear;
        Aim.StartAnim();
        // Hiding the close button stops further clicks while the 0.2 second reverse animation
        // plays; the delay below matches that duration.
        CloseBtn.gameObject.SetActive(false);
        await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
        UIManager.Instance.CloseView("NewsPanel");
    }

    public override void OnOpenView(IC_ViewData parameters) {
        CloseBtn.gameObject.SetActive(true);
        ReadNew(newsIndex);
        Debug.Log("个数" + playerNewsData.Length);
    }

    public override void OnCloseView() { }
    
    /**
     * 读一个新闻
     */
    private void ReadNew(int index) {
        // The stored entry at this index is a news ID, which GetNews turns into the title and
        // content.
        var newsID = playerNewsData[index];
        var newsData = playerNewsData.GetNews(newsID);
        NewsTitle.text = newsData.Title;
        NewsText.text = newsData.Content;
        
        // 对新闻进行已读处理
        MgrBase<NewsEventSystem.NewsEventSystem>.Instance.ReadNews(newsID);
    }
}
}
