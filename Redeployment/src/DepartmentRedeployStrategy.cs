/*
 * Department-change redeployment: runs the shared WorkingCore workflow, storing 更换科区 as the Kind
 * value.
 */
namespace Redeployment
{
	using AlbeTia;

	public class DepartmentRedeployStrategy:RedeployStrategy
	{
		public DepartmentRedeployStrategy(RedeployInfor rpinfo):base(rpinfo)
		{}

		public override void RedeployWorking()
		{
			this.WorkingCore("更换科区");
		}
	}
}
