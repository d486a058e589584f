using System.Collections.Generic;
using Framework.Utils.SingletonTemplate;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 埋点事件管理器
/// </summary>
public class AnalysisEventMgr : MgrBase<AnalysisEventMgr>
{
    protected override void OnCreateMgr()
    {
        Debug.Log("AnalysisEventMgr 初始化完成");
    }

    /// <summary>
    /// 事件埋点(不带参数)
    /// </summary>
    /// <param name="eventName">事件名称</param>
    public void EventLog(string eventName)    {    }

    /// <summary>
    /// 事件埋点(带单个参数)
    /// </summary>
    /// <param name="eventName">事件埋点</param>
    /// <param name="name">字段</param>
    /// <param name="value">字段值</param>
    public void EventLog(string eventName, string name, object value)
    {
       // The single pair is passed as params to the multi-parameter overload.
       EventLog(eventName, new KeyValuePair<string, object>(name, value));
    }

    /// <summary>
    /// 事件埋点(带 Label 分类)
    /// </summary>
    /// <param name="eventName">事件埋点</param>
    /// <param name="label">分类</param>
    public void EventLog(string eventName, string label)    {    }

    /// <summary>
    /// 事件埋点(带多个参数)
    /// </summary>
    /// <param name="eventName">事件埋点</param>
    /// <param name="eventData">字典参数集合</param>
    public void EventLog(string eventName, params KeyValuePair<string, object>[] eventData)    {    }

    /// <summary>
    /// 页面进入
    /// </summary>
    /// <param name="page">页面名称</param>
    public void BeginPage(string page)    {    }

    /// <summary>
    /// 页面退出
    /// </summary>
    /// <param name="page">页面名称</param>
    public void ClosePage(string page)    {    }

}
