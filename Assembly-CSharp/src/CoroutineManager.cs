/*
 * Runs callbacks and coroutines for code that has no MonoBehaviour of its own. It starts them on
 * one host component, which is created on first need. Unity treats a destroyed object as null, so
 * a destroyed host is recreated on the next call.
 */
using UnityEngine;
using System.Collections;

public class CoroutineManager : MonoBehaviour {

    public delegate void Callback();
    private static CoroutineManager mSingleton;

    private static CoroutineManager Get() {
        if (mSingleton == null) {
            GameObject go = new GameObject("CoroutineManager");
            mSingleton = go.AddComponent<CoroutineManager>();
        }
        return mSingleton;
    }

    public static void PerformWithDelay(Callback callback, float delay) {
        // Delays below float.Epsilon, including zero and negatives, run the callback at once
        // inside this call, without creating the host.
        if (delay < float.Epsilon) {
            callback();
            return;
        }

        CoroutineManager mgr = Get();
        mgr.StartCoroutine(mgr._PerformWithDelay(callback, delay));
    }

    /// <summary>
    /// This always goes through the coroutine, so the callback runs after this call returns.
    /// </summary>
    public static void Perform(Callback callback) {
        CoroutineManager mgr = Get();
        mgr.StartCoroutine(mgr._PerformWithDelay(callback, 0));
    }

    public static void Perform(IEnumerator coroutine) {
        CoroutineManager mgr = Get();
        mgr.StartCoroutine(coroutine);
    }

    IEnumerator _PerformWithDelay(Callback callback, float delay) {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
