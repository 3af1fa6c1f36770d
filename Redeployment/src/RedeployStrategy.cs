/*
 * Base for redeployment kinds: it runs one approval step on the request's State and writes the
 * outcome to the dot_renyuan_yidong table. WorkingCore reads the SQL key from the state before the
 * transition, applies Pass or NoPass, reads the new state's label, then builds and executes the
 * matching SQL. Subclasses only supply the Kind text.
 */
namespace Redeployment
{
	using System;
	
	using AlbeTia;

	public abstract class RedeployStrategy
	{
		protected RedeployInfor rpInfo;
		
		public RedeployStrategy(RedeployInfor rpinfo)
		{
			this.rpInfo=rpinfo;
		}

		public void setState(State state)
		{
			this.rpInfo.state=state;
		}

		public void Pass()
		{
			this.rpInfo.state.Pass(this);
		}
		public void NoPass()
		{
			this.rpInfo.state.NoPass(this);
		}

		/// <summary>
		/// Doubles single quotes so text can sit inside SQL literals; null is returned unchanged.
		/// </summary>
		private static string Quote(string value)
		{
			return value==null?value:value.Replace("'","''");
		}

		/// <summary>
		/// The key comes from the state before the transition and the label from the one after it:
		/// an approved Apply request gives key insert with state 待审批. Unknown keys throw.
		/// </summary>
		public string SqlString(string sqlkey,string statenow,string kind)
		{
			switch(sqlkey)
			{
				case "insert":
					return @"insert into dot_renyuan_yidong (shenfenhao,applyTime,applyDepartment,oldValue ,tarGet,Kind,state,beiZhu)" +
						"values('"+Quote(rpInfo.ID.Trim())+"','"+rpInfo.applyTime.ToShortDateString()+"','"+
						Quote(rpInfo.applyDepartment.Trim())+"','"+
						Quote(rpInfo.oldValue.Trim())+"','"
						+Quote(rpInfo.tarGet.Trim())+"','"
						+Quote(kind)+"','"
						+Quote(statenow)+"','"
						+Quote(rpInfo.beiZhu.Trim())+"')";
					
				case "Update":
					return "update dot_renyuan_yidong set "+
						"applyTime='"+rpInfo.applyTime.ToShortDateString()+"'"+
						",acceptTime='"+rpInfo.acceptTime.ToShortDateString()+"'"+
						",applyDepartment='"+Quote(rpInfo.applyDepartment.Trim())+"'"+
						",oldValue='"+Quote(rpInfo.oldValue.Trim())+"'"+
						",tarGet='"+Quote(rpInfo.tarGet.Trim())+"'"+
						",Kind='"+Quote(kind)+"'"+
						",state='"+Quote(statenow)+"'"+
						",beiZhu='"+Quote(rpInfo.beiZhu.Trim())+"'"+
						" where shenfenhao='"+Quote(rpInfo.ID.Trim())+"'";

				case "delete":
					return "delete from dot_renyuan_yidong where shenfenhao='"+Quote(this.rpInfo.ID.Trim())+"'";
				default:
					throw new Exception("数据库操作有误！");
			}
		}

		protected void WorkingCore(string kind)
		{
			
			if(rpInfo.isPass)
			{
				// The key must be read before Pass, because once an Apply request moves to
				// WaitState its key becomes Update and the first insert would not happen.
				string getKey=this.rpInfo.state.SqlKey();
				this.Pass();
				string getState=this.rpInfo.state.GetState();
				DBMSabstract db=DBMSFactory.GetDbSingleFactory().GetDB();
				string sqlString=SqlString(getKey,getState,kind);
				db.ExecSql(sqlString);

			}
			else
			{
				string getKey=this.rpInfo.state.SqlKey();
				this.NoPass();
				string getState=this.rpInfo.state.GetState();
			    DBMSabstract db=DBMSFactory.GetDbSingleFactory().GetDB();
				string sqlString=SqlString(getKey,getState,kind);
				db.ExecSql(sqlString);
			}
		}

		public virtual void RedeployWorking()
		{

		}
	}
}
