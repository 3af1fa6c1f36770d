/*
 * Runs the redeployment strategies against the database StandIn provides and checks the rows they
 * leave in dot_renyuan_yidong, found by shenfenhao, the column the request ID ends up in. Request
 * fills every other field with fixed values, including a remark with an apostrophe that must come
 * back unchanged. Work runs the strategy the factory picks for a kind. Tests use distinct IDs
 * because all of them share one table.
 */
namespace Tests
{
	using System;
	using System.Data;
	using System.Linq;
	using AlbeTia;
	using Redeployment;
	using Xunit;

	public class RedeploymentTests
	{
		readonly DBMSabstract db=StandIn.GetDB();

		static RedeployInfor Request(string id,StateType stateType,bool isPass)
		{
			return new RedeployInfor(id,DateTime.Today,DateTime.Today,"一科","旧岗位","新岗位","O'Brien 的备注",stateType,isPass);
		}

		static void Work(string kind,string id,StateType stateType,bool isPass)
		{
			RedeployFactory.GetRedeploy(kind,Request(id,stateType,isPass)).RedeployWorking();
		}

		DataRow[] Rows(string id)
		{
			DataTable table=db.ExecSqlReturnDataSet("select * from dot_renyuan_yidong").Tables[0];
			// Matches the exact shenfenhao text in memory, so rows that other tests leave behind
			// are ignored.
			return table.Rows.Cast<DataRow>().Where(r=>(string)r["shenfenhao"]==id).ToArray();
		}

		[Fact]
		public void FactoryGivesTheStrategyOfEachKindAndNullForAnyOther()
		{
			Assert.IsType<StationRedeployStrategy>(RedeployFactory.GetRedeploy("gangwei",Request("1",StateType.Apply,true)));
			Assert.IsType<DepartmentRedeployStrategy>(RedeployFactory.GetRedeploy("kequ",Request("1",StateType.Apply,true)));
			Assert.IsType<CorporationRedeployStrategy>(RedeployFactory.GetRedeploy("danwei",Request("1",StateType.Apply,true)));
			Assert.Null(RedeployFactory.GetRedeploy("qita",Request("1",StateType.Apply,true)));
		}

		[Theory]
		[InlineData("gangwei","更换岗位")]
		[InlineData("kequ","更换科区")]
		[InlineData("danwei","更换单位")]
		public void ApplyInsertsAWaitingRowOfItsKindWithQuotesIntact(string kind,string kindText)
		{
			Work(kind,"apply-"+kind,StateType.Apply,true);
			DataRow row=Assert.Single(Rows("apply-"+kind));
			Assert.Equal(kindText,row["Kind"]);
			Assert.Equal("待审批",row["state"]);
			// applyTime must read back as today's ToShortDateString text, which follows the
			// current culture. acceptTime stays null until approval.
			Assert.Equal(DateTime.Today.ToShortDateString(),row["applyTime"]);
			Assert.Equal(DBNull.Value,row["acceptTime"]);
			Assert.Equal("O'Brien 的备注",row["beiZhu"]);
		}

		[Fact]
		public void ApproveUpdatesTheWaitingRowToPassedWithItsAcceptTime()
		{
			Work("gangwei","approve",StateType.Apply,true);
			// The Wait step with isPass true turns the same ID's 待审批 row into 审批通过 instead of
			// adding a row.
			Work("gangwei","approve",StateType.Wait,true);
			DataRow row=Assert.Single(Rows("approve"));
			Assert.Equal("审批通过",row["state"]);
			Assert.Equal(DateTime.Today.ToShortDateString(),row["acceptTime"]);
		}

		[Fact]
		public void RejectUpdatesAWaitingRowAndInsertsANewRequestAsNotPassed()
		{
			Work("kequ","reject-wait",StateType.Apply,true);
			Work("kequ","reject-wait",StateType.Wait,false);
			Work("danwei","reject-apply",StateType.Apply,false);
			Assert.Equal("审批不通过",Assert.Single(Rows("reject-wait"))["state"]);
			Assert.Equal("审批不通过",Assert.Single(Rows("reject-apply"))["state"]);
		}

		[Fact]
		public void CancelDeletesOnlyItsRowEvenWhenTheIDCameWithSpaces()
		{
			// The row is expected under the trimmed ID cancel. A Cancel step given the same spaced
			// ID must still delete it and leave cancel-other in place.
			Work("danwei"," cancel ",StateType.Apply,true);
			Work("danwei","cancel-other",StateType.Apply,true);
			Assert.Single(Rows("cancel"));
			Work("danwei"," cancel ",StateType.Cancel,true);
			Assert.Empty(Rows("cancel"));
			Assert.Single(Rows("cancel-other"));
		}

		[Fact]
		public void EachStateTextMapsBackToItsStateType()
		{
			foreach(StateType stateType in Enum.GetValues(typeof(StateType)))
			{
				Assert.Equal(stateType,RedeployInfor.GetState(Request("1",stateType,true).state.GetState()));
			}
		}

		[Fact]
		public void SqlStringRefusesAnUnknownKey()
		{
			RedeployStrategy strategy=RedeployFactory.GetRedeploy("gangwei",Request("1",StateType.Apply,true));
			// Assert.Throws wants exactly System.Exception, not a subclass, for the unknown key
			// select.
			Assert.Throws<Exception>(()=>strategy.SqlString("select","待审批","更换岗位"));
		}
	}
}
