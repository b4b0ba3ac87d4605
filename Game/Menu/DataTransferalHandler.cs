using UnityEngine;
namespace Menu {
	/// <summary>
	/// Requests an account-transfer code and keeps the code and its expiry for display.
	/// </summary>
	public class DataTransferalHandler
	{
		public bool Wait {
			get{ return wait_; }
		}
		
		private bool	wait_;
		private string	code_;
		private string	expiredAt_;

		public DataTransferalHandler()
		{
		}
	
		/// <summary>
		/// wait_ is set after queueing; the queued job clears it when there is no session, as the
		/// callback then never runs.
		/// </summary>
		public void executeCodeIssue()
		{
			ServiceLocator<RpcQueue>.Instance.sequential( (sender)=>{
				WebApi.Client client = (WebApi.Client)sender;
				if( string.Empty == client.SessionId ) { wait_ = false; return; }
				
				client.createHandOffCode( (result)=>{
					executeCodeIssueCallback( result );
				} );
			} );
			wait_	= true;
		}
		
		private void executeCodeIssueCallback(object result)
		{
			WebApi.Decoder.User.CreateHandoffCode dec = (WebApi.Decoder.User.CreateHandoffCode)result;
				code_		= dec.Result.SerialCode;
				expiredAt_	= dec.Result.ExpiredAt;
				wait_		= false;
		}
		
		public string getPlayerId()
		{
			return ServiceLocator<UserStatus>.Instance.Player.PlayerId;
		}

		public string getCode()
		{
			return code_;
		}

		public string getExpiredAt()
		{
			return expiredAt_;
		}

		public void copyClipboard()
		{
		}
	}
}
