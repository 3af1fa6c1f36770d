/*
 * Post-change redeployment: runs the shared WorkingCore workflow, storing 更换岗位 as the Kind value.
 */
namespace Redeployment
{
	using AlbeTia;

	public class StationRedeployStrategy:RedeployStrategy
	{
		public StationRedeployStrategy(RedeployInfor rpinfo):base(rpinfo)
		{}

		public override void RedeployWorking()
		{
			this.WorkingCore("更换岗位");
		}
	}
}
