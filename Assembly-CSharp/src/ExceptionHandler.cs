/*
 * A single shared instance keeps error text in memory. Init hooks the app domain's
 * unhandled-exception event once. PostError stores a message and logs it through Utility.LogError,
 * and Clear empties the stored list.
 */
using System;
using System.Collections.Generic;

// Keeps the errors of this run for the report; there is no report server.
public class ExceptionHandler
{
    private static ExceptionHandler _singleton = new ExceptionHandler();

    private readonly List<string> _errors = new List<string>();
    private bool _initialized = false;

    public static ExceptionHandler Get()
    {
        return _singleton;
    }

    public void Init()
    {
        // Without this guard, a second Init would subscribe again and every error would be stored
        // and logged twice.
        if (_initialized)
            return;
        _initialized = true;
        AppDomain.CurrentDomain.UnhandledException += (sender, e) => PostError(e.ExceptionObject.ToString());
    }

    public void PostError(string message)
    {
        _errors.Add(message);
        Utility.LogError(message);
    }

    public void Clear()
    {
        _errors.Clear();
    }
}
