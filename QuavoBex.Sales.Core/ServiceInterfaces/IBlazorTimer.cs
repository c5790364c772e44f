/*
 * Timer contract: set a one-off or repeating timer, raise OnElapsed, and repeat an action on an
 * interval under a cancellation token.
 */
using System;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
	public interface IBlazorTimer
	{
		void SetTimer(double second, bool? Repeat= false);
		void NotifyTimerElapsed(object source, System.Timers.ElapsedEventArgs e);
		event Action OnElapsed;
		void RepeatTImer(Action action, int seconds, System.Threading.CancellationToken token);
	}
}
