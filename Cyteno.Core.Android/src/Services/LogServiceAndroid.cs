/*
 * Android LogService that passes the given NLog logger to its base class.
 */
using NLog;
using Cyteno.Core;

namespace Cyteno.Core.Android.Services
{
    public class LogServiceAndroid : LogService
    {
        public LogServiceAndroid(NLog.Logger logger) : base(logger)
        {

        }
    }
}
