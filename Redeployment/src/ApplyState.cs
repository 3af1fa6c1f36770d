/*
 * Initial request state: approval moves it to waiting, rejection moves it to not-passed, and its
 * SQL key asks for an insert.
 */
namespace Redeployment
{
	using AlbeTia;

	public class ApplyState:State
	{
		public override void Pass(RedeployStrategy c)
		{
			c.setState(new WaitState());
		}
		public override void NoPass(RedeployStrategy c)
		{
			c.setState(new NoPassState());
		}
		
		public override string SqlKey()
		{
		    return "insert";
		}

		public override string GetState()
		{
			return "申请";
		}
		
	}
}
