using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    /// <summary>
    /// Wraps a System.Timers timer for one-off or repeating callbacks, and also runs an action in a
    /// loop.
    /// </summary>
    public class BlazorTimerService
        : IBlazorTimer
    {

        private System.Timers.Timer _timer;

        public event Action OnElapsed;

        public void SetTimer(double second, bool? Repeat = false)
        {
            // A timer set again replaces the one set before.
            _timer?.Dispose();
            // second is given in seconds and the timer takes milliseconds; for example, 2.5
            // becomes 2500.
            second *= 1000;
            _timer = new System.Timers.Timer(second);
            _timer.Elapsed += NotifyTimerElapsed;
            _timer.Enabled = true;
            _timer.AutoReset = Repeat.GetValueOrDefault();
        }

        public void NotifyTimerElapsed(Object source, ElapsedEventArgs e)
        {
            OnElapsed?.Invoke();
            // A one-off timer is disposed after its tick; a repeating one keeps ticking. The timer
            // that ticked is disposed, not whichever one the field holds now.
            var timer = (System.Timers.Timer)source;
            if (!timer.AutoReset)
                timer.Dispose();
        }

        public void RepeatTImer(Action action, int seconds, System.Threading.CancellationToken token)
        {
            if (action == null)
            { return; }

            // Runs the action at once and then after every delay. Cancelling during the delay ends
            // the task with a cancellation exception.
            Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    action.Invoke();
                    await Task.Delay(TimeSpan.FromSeconds(seconds), token);
                }
            }, token);
        }
    }
}
