/*
 * Contract for a timer that BeginCount starts with a duration and EndCount stops. It raises
 * TimeOutEvent with itself and exposes its start and stop times and whether it pauses with the
 * app.
 */
using System;

namespace Assets.modules.utils.timer
{
	public interface ITimer
	{
		event Action<ITimer> TimeOutEvent;

		bool	PauseOnAppPause		{ get; }
		float 	StartTime			{ get; }
		float 	TimeToStop			{ get; }
		bool 	IsActive			{ get; }
		float 	Duration			{ get; }

		void	BeginCount(float duration);
		void	EndCount();
	}
}
