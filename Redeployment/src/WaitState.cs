/*
 * Pending-approval state: approval moves it to passed, rejection moves it to not-passed, and
 * writing from here updates the existing row.
 */
namespace Redeployment
{
	using AlbeTia;

	public class WaitState:State
	{
		public override void Pass(RedeployStrategy c)
		{
			c.setState(new PassState());
		}
		public override void NoPass(RedeployStrategy c)
		{
			c.setState(new NoPassState());
		}
		
		public override string SqlKey()
		{
			return "Update";
		}

		public override string GetState()
		{
			return "待审批";
		}
	}
}
