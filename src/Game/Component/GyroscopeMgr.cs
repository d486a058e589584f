/*
 * A single manager that passes the gyroscope's gravity vector to registered callbacks on every
 * game update. It keeps the sensor on only while callbacks are registered. Controllers add their
 * handler when enabled and remove it when disabled. Each add or remove runs CheckEnable, which
 * turns the sensor on with a 0.1 s interval when the list gains entries and off when it empties.
 */
using Framework.Timer;
using Framework.Utils.Extend;
using Framework.Utils.SingletonTemplate;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Component
{
    public class GyroscopeMgr : MgrMonoBase<GyroscopeMgr>
    {
        List<Action<Vector3>> _UpdateList;

        public Gyroscope Gyroscope => Input.gyro;
        protected override void InitMgr()
        {
            _UpdateList = new List<Action<Vector3>>();
        }

        private void OnEnable()
        {
            GameUpdateMgr.Instance.AddUpdater(DoUpdate);
        }

        private void OnDisable()
        {
            // Disabling the manager drops every registration, so controllers must register again
            // after it is re-enabled.
            _UpdateList?.Clear();
            GameUpdateMgr.Instance.RemoveUpdater(DoUpdate);
        }

        void CheckEnable()
        {
            if (_UpdateList != null && _UpdateList.Count > 0 && !Input.gyro.enabled)
            {
                Input.gyro.enabled = true;
                Input.gyro.updateInterval = .1f;
            }
            else if (_UpdateList.Count == 0 && Input.gyro.enabled)
            {
                Input.gyro.enabled = false;
            }
        }
        void _InvokeUpdate(List<Action<Vector3>> list)
        {
            if (list == null) return;
            // Walking backwards means removing a null entry, or a callback removing itself, does
            // not skip the others. The bounds check covers callbacks that remove several entries.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (i < list.Count)
                {
                    if (list[i] == null)
                        list.RemoveAt(i);
                    else list[i].Invoke(Input.gyro.gravity);
                }
            }
        }
        
        void DoUpdate()
        {
            _InvokeUpdate(_UpdateList);
        }

        public void AddUpdater(Action<Vector3> updater)
        {
            // Duplicates are allowed: a handler added twice is called twice per update and needs
            // two removals.
            _UpdateList.Add(updater);
            CheckEnable();
        }

        public void RemoveUpdater(Action<Vector3> updater)
        {
            _UpdateList.Remove(updater);
            CheckEnable();
        }
    }
}
