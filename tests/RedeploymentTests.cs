namespace Redeployment.Tests
{
	using System;
	using Xunit;

	public class RedeploymentTests
	{
		static RedeployInfor Request(string id,StateType stateType,bool isPass)
		{
			return new RedeployInfor(id,DateTime.Today,DateTime.Today,"一科","旧岗位","新岗位","备注",stateType,isPass);
		}

		[Fact]
		public void FactoryGivesTheStrategyOfEachKindAndNullForAnyOther()
		{
			Assert.IsType<StationRedeployStrategy>(RedeployFactory.GetRedeploy("gangwei",Request("1",StateType.Apply,true)));
			Assert.IsType<DepartmentRedeployStrategy>(RedeployFactory.GetRedeploy("kequ",Request("1",StateType.Apply,true)));
			Assert.IsType<CorporationRedeployStrategy>(RedeployFactory.GetRedeploy("danwei",Request("1",StateType.Apply,true)));
			Assert.Null(RedeployFactory.GetRedeploy("qita",Request("1",StateType.Apply,true)));
		}
	}
}
