/*
 * Holds one string callback registered by the host and passes shortcut names to it; with none
 * registered, reports are dropped.
 */
using System;

namespace Sytazo.Windows.MathEditor.Utils;

public static class EventReportHelper
{
    private static Action<string> _reporter;

    /// <summary>
    /// 注册事件上报方法
    /// </summary>
    /// <param name="reporter"></param>
    public static void RegisterReporter(Action<string> reporter) => _reporter = reporter;

    public static void ReportShortcutKey(string key) => _reporter?.Invoke(key);
}
