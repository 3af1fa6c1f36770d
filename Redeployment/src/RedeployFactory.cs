/*
 * Maps a redeployment-kind code to the strategy that records that kind of change.
 */
namespace Redeployment
{
	public class RedeployFactory
	{
		public static RedeployStrategy GetRedeploy(string redeployKind,RedeployInfor rpinfo)
		{
			switch(redeployKind)
			{
				case "gangwei":
					return new StationRedeployStrategy(rpinfo);
				case "kequ":
					return new DepartmentRedeployStrategy(rpinfo);
				case "danwei":
					return new CorporationRedeployStrategy(rpinfo);
				// Any other code, including null, yields null, so callers must check the result
				// before calling RedeployWorking.
				default:
					return null;
			}
			
		}
	}
}
