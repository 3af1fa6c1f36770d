/*
 * Rejected state: Pass and NoPass change nothing, so a rejected request stays rejected; its SQL
 * key selects an update.
 */
namespace Redeployment
{
	public class NoPassState:State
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
			return "审批不通过";
		}
	}
}
