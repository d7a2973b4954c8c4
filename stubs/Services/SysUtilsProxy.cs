// Stand-in for the device's app bridge: answers which apps (by URL-scheme URI) are installed on
// the stand-in device and records the apps opened. The host installs and removes apps.
// Own code written from the project's callers.
using System;
using System.Collections.Generic;

public static class SysUtilsProxy
{
    static readonly HashSet<string> _installed = new HashSet<string>(StringComparer.Ordinal);

    /// <summary>URIs passed to OpenApp, in call order.</summary>
    public static readonly List<string> OpenedApps = new List<string>();

    public static bool AppIsInstalled(string uri)
    {
        return !string.IsNullOrEmpty(uri) && _installed.Contains(uri);
    }

    public static void OpenApp(string uri)
    {
        OpenedApps.Add(uri);
    }

    /// <summary>Host API: install the app answering to this URI.</summary>
    public static void Install(string uri)
    {
        if (string.IsNullOrEmpty(uri))
            throw new ArgumentException("uri is empty", "uri");
        _installed.Add(uri);
    }

    /// <summary>Host API: remove the app answering to this URI.</summary>
    public static void Uninstall(string uri)
    {
        if (uri != null)
            _installed.Remove(uri);
    }

    internal static void ResetState()
    {
        _installed.Clear();
        OpenedApps.Clear();
    }
}
