/*
 * Measures how long the player was away between sessions. On creation the manager restores the
 * previous session's TimeNode from account data. It also registers a per-frame updater that keeps
 * the current node's duration at seconds since startup plus ExtendTime, so its EndTime advances
 * while the game runs. InitStartTime sets the current start timestamp, from network sources via
 * OfflineTimeLoader or from a given value, reports success, and writes the current node back as
 * the next history. OfflineTimeSpan is the gap between this start and the restored end.
 */
using FJson;
using FJson.Core;
using Framework.Timer;
using Framework.Utils.SingletonTemplate;
using Script.Core.Utils.Extend;
using System;
using UnityEngine;

namespace System.OfflineSystem
{
    public class OfflineMgr : MgrBase<OfflineMgr>
    {
        [Serializable]
        public class TimeNode
        {
            public Framework.Utils.ENumber64 timestamp = new Framework.Utils.ENumber64();
            public float duration;
            /// <summary>
            /// A node is valid only once a positive timestamp has been written; until then
            /// StartTime is the default value.
            /// </summary>
            public bool HasValid => timestamp?.Read > 0;
            public DateTime StartTime => HasValid ? timestamp.Read.GetDateTime13() : default;
            /// <summary>
            /// Example: a start of 12:00:00 with a duration of 90.5 gives an end of 12:01:30.5.
            /// </summary>
            public DateTime EndTime => StartTime.AddSeconds(duration);

            public override string ToString()
            {
                return $"起始时间：{StartTime:u} , 在线时长: {duration:F1}s ， 结束时间: {EndTime:u}";
            }
        }


        private const string OfflineMgrTimeKey = "OfflineMgr_HistoryTimeKey";
        private TimeNode startTimeNode = null;
        private TimeNode historyTimeNode = null;
        private float _extendTime;
        private readonly OfflineTimeLoader timeLoader = new OfflineTimeLoader();
        private Action<bool> initCallback;

        protected override void OnCreateMgr()
        {
            startTimeNode = new TimeNode();
            string dataContent = MgrBase<global::Account>.Instance.AccountGameData.OfflineMgrTime;
            historyTimeNode = !string.IsNullOrEmpty(dataContent) ? FJsonUtility.ToObject<TimeNode>(dataContent) : new TimeNode();
           
            // This also catches nodes with no timestamp, whose StartTime is the default year-1
            // value, so any pre-2000 history counts as none.
            if (historyTimeNode.StartTime.Year <= 1999)
            {
                historyTimeNode = new TimeNode();
            }

            GameUpdateMgr.Instance.AddUpdater(DoUpdate);
        }

        private void DoUpdate()
        {
            startTimeNode.duration = Time.realtimeSinceStartup + _extendTime;
        }

        private void OnTimeLoad(long timestamp)
        {
            // A non-positive timestamp reports failure and leaves the current node invalid, so
            // UpdateHistoryTime below saves nothing.
            if (timestamp <= 0)
            {
                initCallback?.Invoke(false);
            }
            else
            {
                startTimeNode.timestamp.Write(timestamp);
                initCallback?.Invoke(true);
            }
            // This only rewrites the stored data. historyTimeNode in memory keeps the loaded
            // value, so OfflineTimeSpan stays based on the previous session for the rest of this
            // one.
            UpdateHistoryTime();
        }

        /// <summary>
        /// 额外增加计时的时间，应对离线收益的增加
        /// </summary>
        public float ExtendTime
        {
            set => _extendTime = value;
            get => _extendTime;
        }

        public TimeSpan OfflineTimeSpan
        {
            get
            {
                // The span is zero unless both nodes have a timestamp.
                if (!startTimeNode.HasValid || !historyTimeNode.HasValid)
                    return TimeSpan.Zero;
                // The span is not clamped: a history end of 12:00:00 and a current start of
                // 12:30:00 give 30 minutes, and a start before the stored end gives a negative
                // span.
                return startTimeNode.StartTime - historyTimeNode.EndTime;
            }
        }
        public TimeNode CurTimeNode => startTimeNode;
        
        public TimeNode HistoryTimeNode => historyTimeNode;


        public void InitStartTime(Action<bool> callback, bool useLocalTime = true)
        {
            this.initCallback = callback;
            // With useLocalTime false, a failure of every network source yields timestamp 0, and
            // the callback gets false.
            timeLoader.LoadTime(OnTimeLoad, useLocalTime);
        }
        
        public void InitStartTime(Action<bool> callback, long timestamp)
        {
            this.initCallback = callback;
            // Runs synchronously with a caller-supplied millisecond timestamp.
            OnTimeLoad(timestamp);
        }

        public void UpdateHistoryTime()
        {
            if (startTimeNode.HasValid)
            {
                // Only sets the account field; nothing here calls Account.Save.
                MgrBase<global::Account>.Instance.AccountGameData.OfflineMgrTime = FJsonUtility.ToJson(startTimeNode);
            }
        }

        /// <summary>
        /// 创建在线倒计时handler
        /// </summary>
        public OfflineTimeHandler CreateTimeHandler(float duration = 0)
        {
            // The handler starts at the current end time, so its elapsed time begins at zero and
            // grows as DoUpdate extends that end.
            return new OfflineTimeHandler(CurTimeNode.EndTime.ToTimeStamp13(), duration);
        }
    }

    [System.Serializable]
    public class OfflineTimeHandler
    {
        [FSerialize] private long _timeStamp;
        [FSerialize] private float _duration;
        [FSerialize] private float _extraTime;

        public void AddExtraTime(float time)
        {
            _extraTime += time;
        }

        private DateTime _startTime;

        public DateTime StartTime
        {
            get
            {
                // The serialized millisecond timestamp is converted once and then cached.
                if (_startTime == default)
                    _startTime = _timeStamp.GetDateTime13();
                return _startTime;
            }
        }

        public float Duration => _duration;

        public float RemainingTime()
        {
            // A zero or negative duration counts as already complete.
            if (_duration <= 0)
                return 0f;
            // Example: a duration of 60 with 45 s elapsed leaves 15; with 70 s elapsed the result
            // clamps to 0.
            return (float)Math.Max(0, _duration - CurDuration);
        }

        /// <summary>
        /// Elapsed seconds are read off OfflineMgr's current node plus any added extra time, so the
        /// manager's start time must already be set.
        /// </summary>
        public double CurDuration => (OfflineMgr.Instance.CurTimeNode.EndTime - StartTime).TotalSeconds + _extraTime;

        public bool HasCountComplete => RemainingTime() <= 0f;
        
        public OfflineTimeHandler() { }

        internal OfflineTimeHandler(long timeStamp, float duration)
        {
            _timeStamp = timeStamp;
            _duration = duration;
        }
    }

    public class OfflineTimeLoader
    {
        public const string TargetAPI = "https://api.m.taobao.com/rest/api3.do?api=mtop.common.getTimestamp";

        public const string TargetAPI2 = "https://quan.suning.com/getSysTime.do";

        public const string TargetAPI3 = "https://timeconf.example/index.php/app/user/getGtmnqConf";

        private Action<long> _timeCallback;
        private bool _useLocalTime;


        /// <summary>
        /// Starts the chain with the first endpoint. On failure the second endpoint is tried, and
        /// its handler always ends the chain with a value or the fallback.
        /// </summary>
        public void LoadTime(Action<long> timeCallback, bool useLocalTime = true)
        {
            this._timeCallback = timeCallback;
            this._useLocalTime = useLocalTime;
            SingletonBase<ToffeeHttp.Runtime.Core.ToffeeHttpClient, Framework.NetWork.ToffeeHttp.HttpClient>.Instance.QuickHttpSend(TargetAPI,
                new ToffeeHttp.Runtime.Core.HttpRequestData(ToffeeHttp.Runtime.Core.HttpRequestType.GET),
                OnResponseAPI1, 1);
        }
        void OnResponseAPI3(ToffeeHttp.Runtime.Core.HttpResponse response)
        {
            var callback = this._timeCallback;
            if (!response.IsNetError && response.Code == 200)
            {
                var obj = response.ObjectData;
                var key = "GTMNQ_TIMESTAMP";
                var result = obj != null && obj.ContainsKey(key) ? obj.GetObject<string>(key) : null;
                if (result != null && long.TryParse(result, out var time))
                {
                    // The callback is cleared before it is invoked, so later handlers in the chain
                    // find no callback.
                    _timeCallback = null;
                    // This source is read as seconds, so the value is scaled to milliseconds.
                    callback?.Invoke(time * 1000);
                    return;
                }
            }
            // On failure the request falls through to the first endpoint.
            SingletonBase<ToffeeHttp.Runtime.Core.ToffeeHttpClient, Framework.NetWork.ToffeeHttp.HttpClient>.Instance.QuickHttpSend(TargetAPI,
                new ToffeeHttp.Runtime.Core.HttpRequestData(ToffeeHttp.Runtime.Core.HttpRequestType.GET),
                OnResponseAPI1, 2);
        }

        void OnResponseAPI1(ToffeeHttp.Runtime.Core.HttpResponse response)
        {
            var callback = this._timeCallback;
            if (!response.IsNetError)
            {
                var obj = response.ObjectData;
                var key = "t";
                var result = obj != null && obj.ContainsKey(key) ? obj.GetObject<string>(key) : null;
                if (result != null && long.TryParse(result, out var time))
                {
                    _timeCallback = null;
                    // This source's value is used as milliseconds without scaling.
                    callback?.Invoke(time);
                    return;
                }
            }
            SingletonBase<ToffeeHttp.Runtime.Core.ToffeeHttpClient, Framework.NetWork.ToffeeHttp.HttpClient>.Instance.QuickHttpSend(TargetAPI2,
                new ToffeeHttp.Runtime.Core.HttpRequestData(ToffeeHttp.Runtime.Core.HttpRequestType.GET),
                OnResponseAPI2, 2);
        }
        void OnResponseAPI2(ToffeeHttp.Runtime.Core.HttpResponse response)
        {
            var callback = this._timeCallback;
            // Every path out of this handler ends the chain, so the callback is taken and cleared
            // up front.
            _timeCallback = null;
            if (!response.IsNetError)
            {
                var key = "sysTime2";
                var result = response.JsonObject.ContainsKey(key) ? response.JsonObject.GetObject<string>(key) : null;
                if (result != null && DateTime.TryParse(result, out var time))
                {
                    callback?.Invoke(ToTimestamp(time));
                    return;
                }
            }
            // When all sources have failed, the result is the local clock time, or 0, which
            // OfflineMgr treats as failure.
            callback?.Invoke(_useLocalTime ? ToTimestamp(DateTime.Now) : 0);
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC. The DateTime is read as local time, so these times
        /// are on the same clock as the millisecond sources.
        /// </summary>
        private long ToTimestamp(DateTime dateTime)
        {
            return dateTime.ToTimeStamp13();
        }
    }
}
