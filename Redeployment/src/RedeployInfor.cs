/*
 * Holds one redeployment request's data and turns a stored state value into the State object that
 * drives its approval workflow.
 */
namespace Redeployment
{
	using System;
	
	public enum StateType
	{
		Apply,//申请
		Cancel,//取消
		Wait,//待批准
		Pass,//通过
		NoPass//不通过
	}

	public class RedeployInfor
	{
		/// <summary>
		/// Replaced through setState during Pass or NoPass, so after a transition the strategy
		/// reads the new state's label from here.
		/// </summary>
		public State state = null;
		public string ID=null;
		public DateTime applyTime;
		public DateTime acceptTime;
		public string applyDepartment=null;
		public string oldValue=null;
		public string tarGet=null;
		public string beiZhu=null;
		/// <summary>
		/// Chooses the transition WorkingCore applies: true calls Pass, false calls NoPass.
		/// </summary>
		public bool isPass;


		public RedeployInfor(string id,DateTime applytime,DateTime accepttime,string applydepartment,string oldvalue,
			string target,string beizhu,StateType stateType,bool ispass)
		{
			ID=id;
			applyTime=applytime;
			acceptTime=accepttime;
			applyDepartment=applydepartment;
			oldValue=oldvalue;
			beiZhu=beizhu;
			tarGet=target;
			isPass=ispass;

			// Each enum value gets a fresh State object; only ApplyState and WaitState have
			// transitions that change anything.
			switch(stateType)
			{
				case StateType.Apply:
					state=new ApplyState();
					break;
				case StateType.Cancel:
					state=new CanelState();
					break;
				case StateType.Wait:
					state=new WaitState();
					break;
				case StateType.Pass:
					state=new PassState();
					break;
				case StateType.NoPass:
					state=new NoPassState();
					break;
				default:
					throw new Exception("没这个状态啊!");
				
			}

		}
		
		/// <summary>
		/// Inverse of GetState() strings; any unknown text falls back to Apply.
		/// </summary>
		public static StateType GetState(string typeString)
		{
			switch(typeString)
			{
				case "申请":
					return Redeployment.StateType.Apply;
				case "取消":
				// Accepts both the short cancel text and the label that CanelState.GetState
				// returns.
				case "取消状态":
					return Redeployment.StateType.Cancel;
				case "待审批":
					return Redeployment.StateType.Wait;
				case "审批通过":
					return Redeployment.StateType.Pass;
				case "审批不通过":
					return Redeployment.StateType.NoPass;
				default:
					return Redeployment.StateType.Apply;
			}
			
			
		}
		
	}
}
