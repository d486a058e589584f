/*
 * Copies Unity log messages into a file in the log folder under the persistent data path. InitMgr
 * creates the queue and subscribes to the threaded log callback, but messages are queued only
 * after StartLog has been called. Update then appends the queue to the file about once a second,
 * and OnDestroy unsubscribes and flushes whatever is left. Each run writes its own file, named
 * after the milliseconds since the Unix epoch at InitMgr.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

namespace Framework.Utils
{
    public class DebugLogTrigger : MgrMonoBase<DebugLogTrigger>
    {
        string LogName;
        private ConcurrentQueue<string> tempLog;
        private float _curTime;
        private bool _isLog;
        protected override void InitMgr()
        {
            ClearLog();
            tempLog = new ConcurrentQueue<string>();
            // The threaded callback can run off the main thread while Update drains the same
            // queue, so it is a concurrent one.
            Application.logMessageReceivedThreaded += LogMessage;
            var timeSpan = DateTime.UtcNow - DateTime.UnixEpoch;
            // Rounded to whole milliseconds, so an elapsed 1234567.8 ms names the file 1234568.
            LogName = Convert.ToInt64(timeSpan.TotalMilliseconds).ToString();
        }

        void OnDestroy()
        {
            Application.logMessageReceivedThreaded -= LogMessage;
            OnQuit();
        }

        void LogMessage(string condition, string stacktrace, LogType type)
        {
            // Before StartLog every message is dropped, not buffered.
            if (!_isLog) return;
            tempLog.Enqueue(string.Format("[ {0} {1}] : {2} \n    -【{3}】\n", type.ToString(), DateTime.Now, condition, stacktrace));
        }

        void OnQuit()
        {
            SaveLog();
        }

        private float SaveInterval = 1;
        /// <summary>
        /// The queue is flushed to disk about once per SaveInterval seconds.
        /// </summary>
        void Update()
        {
            _curTime += Time.deltaTime;
            if (_curTime >= SaveInterval)
            {
                // The counter restarts at zero, so time past the interval is not carried into the
                // next one.
                _curTime = 0;
                SaveLog();
            }
        }

        public void StartLog()
        {
            _isLog = true;
        }

        string FullPath => FileHelper.UnityRootPath + "/log/" + LogName;
        void ClearLog()
        {
        }

        void SaveLog()
        {
            // The file is created empty on the first save so that the Open mode below finds it.
            if (!FileHelper.CheckPath(FullPath))
            {
                FileHelper.WriteFile(FileHelper.UnityRootPath + "/log/", LogName, FileHelper.StringToArrayByteUtf8(""));
            }

            using (FileStream fStream = new FileStream(FullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    while (tempLog.TryDequeue(out string log))
                    {
                        // Moving to the end before each write makes every entry an append after
                        // whatever the file already holds.
                        fStream.Position = fStream.Length;
                        var b = FileHelper.StringToArrayByteUtf8(log);
                        fStream.Write(b, 0, b.Length);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    throw;
                }
            }

        }
    }
}
