/*
 * Advances progress by one or several steps and enables or disables a cancel button.
 */
namespace VelvoNia.Common
{
	public interface IProgress
	{
		void ProgressOneStep();
		void ProgressXSteps(int numberOfSteps);
		void DisableCancelButton();
		void EnableCancelButton();
	}
}
