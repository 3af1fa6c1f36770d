/*
 * Contract for approval states: two transitions, a stored label, and the SQL key used for writing.
 */
namespace Redeployment
{
	public abstract class State
	{
		public abstract void Pass(RedeployStrategy c);
		public abstract void NoPass(RedeployStrategy c);
		public abstract string GetState();
		public abstract string SqlKey();
	}
}
