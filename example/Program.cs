/*
 * Builds a RedeployInfor from eight command-line arguments, runs the strategy RedeployFactory
 * picks for args[0], and prints every row of dot_renyuan_yidong from the factory's default
 * database, one line per row with its fields joined by a bar.
 */
namespace Example
{
	using System;
	using System.Data;
	using AlbeTia;
	using Redeployment;

	/// <summary>
	/// Runs one step of a redeployment request, then prints the rows of dot_renyuan_yidong.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			if(args.Length<8)
			{
				Console.WriteLine("usage: Example kind state pass|nopass ID applyDepartment oldValue tarGet beiZhu");
				return;
			}
			// Both dates are today, and only the exact text pass in args[2] makes the request
			// passed.
			RedeployInfor rpinfo=new RedeployInfor(args[3],DateTime.Today,DateTime.Today,args[4],args[5],args[6],args[7],
				RedeployInfor.GetState(args[1]),args[2]=="pass");
			RedeployStrategy strategy=RedeployFactory.GetRedeploy(args[0],rpinfo);
			if(strategy==null)
			{
				Console.WriteLine("Unknown kind '"+args[0]+"': use gangwei, kequ or danwei.");
				return;
			}
			strategy.RedeployWorking();
			DataTable table=DBMSFactory.GetDbSingleFactory().GetDB().ExecSqlReturnDataSet("select * from dot_renyuan_yidong").Tables[0];
			foreach(DataRow row in table.Rows)
			{
				Console.WriteLine(string.Join(" | ",row.ItemArray));
			}
		}
	}
}
