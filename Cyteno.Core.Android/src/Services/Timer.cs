/*
 * Runs TimerBase callbacks on a System.Timers.Timer that is created on the first start and calls
 * doElapsed on each tick.
 */
using Cyteno.Core.Shared.Services;

namespace Cyteno.Core.Android.Services
{
    public class Timer : TimerBase
    {
        #region Instance Members
        private System.Timers.Timer _timer;
        #endregion Instance Members

        #region Public Members

        public Timer() : base()
        {
        }
        #endregion Public Members

        #region Instance Members

        protected override void doDispose()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        protected override void doStart()
        {
            if (_timer == null)
            {
                // The interval is read only at creation. Later changes to _interval do not reach
                // an existing timer.
                _timer = new System.Timers.Timer(_interval.TotalMilliseconds);
                _timer.Elapsed += (s, e) => doElapsed();
            };

            // When _repeat is false, the timer fires once and then disables itself.
            _timer.AutoReset = _repeat;

            if (!_timer.Enabled)
            { 
                _timer.Start();
            }
                
        }

        protected override void doStop()
        {
            // Stopping keeps the instance, so the next start reuses it.
            if (_timer != null &&_timer.Enabled)
            {
                _timer.Stop();
            }
        }

        #endregion Instance Members
    }
}
