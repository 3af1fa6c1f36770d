/*
 * Approved state: Pass and NoPass change nothing, so an approved request stays approved; its SQL
 * key selects an update.
 */
namespace Redeployment
{
	public class PassState:State
	{
		public override void Pass(RedeployStrategy c)
		{}
		public override void NoPass(RedeployStrategy c)
		{}
		
		public override string SqlKey()
		{
			return "Update";
		}

		public override string GetState()
		{
			return "审批通过";
		}
	}
}
