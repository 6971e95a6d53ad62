/*
 * Creates Android loggers named after the calling source file without its directory, wrapped in
 * LogServiceAndroid; log-directory creation is reported as successful without touching the file
 * system.
 */
#nullable enable

using System.Runtime.CompilerServices;
using Cyteno.Core.Shared;

namespace Cyteno.Core.Native.Share.NLog;
using Cyteno.Core.Android.Services;

public class NLogManager : Cyteno.Core.Default.Share.NLog.NLogManagerBase
{
    public override ILogService GetLogger([CallerFilePath] string callerFilePath = "")
    {
        if (callerFilePath.Contains("/"))
        {
            // Keeps the text after the last slash, so a caller path like src/App/Main.cs gives the
            // logger name Main.cs.
            callerFilePath = callerFilePath.Substring(callerFilePath.LastIndexOf("/", System.StringComparison.CurrentCultureIgnoreCase)+1);
        }
        return new LogServiceAndroid(global::NLog.LogManager.GetLogger(callerFilePath));
    }

    public override bool ForceCreateLogDir(string path)
    {
        return true;
    }
}
