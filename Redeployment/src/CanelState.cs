/*
 * Cancelled state: Pass and NoPass leave it unchanged, and its SQL key deletes the request row.
 */
namespace Redeployment
{
	public class CanelState:State
	{
		public override void Pass(RedeployStrategy c)
		{}
		public override void NoPass(RedeployStrategy c)
		{}

		public override string SqlKey()
		{
			return "delete";
		}

		public override string GetState()
		{
			return "取消状态";
		}
	}
}
