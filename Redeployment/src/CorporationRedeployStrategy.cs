/*
 * Unit-change redeployment: runs the shared WorkingCore workflow, storing 更换单位 as the Kind value.
 */
namespace Redeployment
{
	using AlbeTia;

	public class CorporationRedeployStrategy:RedeployStrategy
	{
		public CorporationRedeployStrategy(RedeployInfor rpinfo):base(rpinfo)
		{}

		public override void RedeployWorking()
		{
			this.WorkingCore("更换单位");
		}
	}
}
