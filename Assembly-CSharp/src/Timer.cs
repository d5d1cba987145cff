/*
 * Runs delayed actions keyed by job ID against an internal clock that Update advances by the given
 * delta. Regist schedules or reschedules a job, Update fires and removes each due job, and Reset
 * drops all jobs and rewinds the clock to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Timer {
    public class Info {
        public float executeTime { get; private set; }
        public Action action { get; private set; }

        public Info(float executeTime, Action action) {
            this.executeTime = executeTime;
            this.action = action;
        }
    }

    private Dictionary<int, Info> _dic = new Dictionary<int, Info>();
    private float _classTime;

    public Timer() {}

    public void Reset() {
        _dic.Clear();
        _classTime = 0f;
    }

    public void Update(float dt) {
        try {
            if (_dic.Count == 0) {
                return;
            }

            // The clock advances only while jobs are pending, so time spent with no jobs does not
            // count toward later delays.
            _classTime += dt;

            // Iterates a copy of the keys because firing a job removes it from the dictionary.
            var keys = new List<int>(_dic.Keys);

            for (int i = 0; i < keys.Count; ++i) {
                var info = _dic[keys[i]];
                if (info.executeTime > _classTime) {
                    continue;
                }
                info.action();
                _dic.Remove(keys[i]);
            }
        } catch (Exception) {
        }
    }

    public Info Regist(int jobID, bool useMaxDelay, float delay, Action action) {
        Info prev;
        _dic.TryGetValue(jobID, out prev);

        // An existing job is replaced only if the new time is later (useMaxDelay) or earlier
        // (otherwise); e.g. prev at 5, clock 2, delay 4 gives 6, which replaces it only under
        // useMaxDelay.
        if (prev == null
            || (useMaxDelay && prev.executeTime < _classTime + delay)
            || (!useMaxDelay && prev.executeTime > _classTime + delay)) {
            prev = new Info(_classTime + delay, action);
            _dic.Remove(jobID);
            _dic.Add(jobID, new Info(_classTime + delay, action));
        }
        return prev;
    }

    public void Unregist(int jobID) {
        _dic.Remove(jobID);
    }

    public bool Has(int jobID) {
        return _dic.ContainsKey(jobID);
    }
}
