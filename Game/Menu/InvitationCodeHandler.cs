/*
 * Shows the player's invite code, which is read from the user status. It also fetches the number
 * of invited players through the RpcQueue. Wait stays true until the count callback or the
 * no-session branch clears it, and the count reads 0 until a fetch returns.
 */
namespace Menu
{
	public class InvitationCodeHandler
	{
		//--------------------------------------------------------------------------
		private int inviteCount_ = 0; // 招待人数 (0-100)
		private bool wait_ = false;
		//--------------------------------------------------------------------------
		public InvitationCodeHandler() 
		{

		}
		//--------------------------------------------------------------------------
		// 招待コードを取得
		public string getInvitationCode()
		{
			return ServiceLocator<UserStatus>.Instance.Player.InviteCode;
		}
		//--------------------------------------------------------------------------
		public void executeInviteCount()
		{
			ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
				WebApi.Client client = (WebApi.Client)sender;
				// Without a session no request is sent and Wait is cleared.
				if (string.Empty == client.SessionId)
				{
					this.wait_ = false;
					return;
				}

				// The lambda forwards the decoded response to the count callback.
				client.userInviteCount((result) => {
					this.executeInviteCountCallback(result);
				});
			});
			this.wait_ = true;
		}
		
		private void executeInviteCountCallback(object result)
		{
			WebApi.Decoder.User.InviteeCount dec = (WebApi.Decoder.User.InviteeCount)result;
			// The server count is narrowed to int and replaces the previous value.
			this.inviteCount_ = (int)dec.Result.Count;

			this.wait_ = false;
		}
		//--------------------------------------------------------------------------
		public bool Wait
		{
			get
			{
				return this.wait_;
			}
		}
		//--------------------------------------------------------------------------
		// 招待人数を取得
		public int getInivtationCount()
		{
			return this.inviteCount_;
		}
		//--------------------------------------------------------------------------
		public void copyClipboard()
		{
		}
		//--------------------------------------------------------------------------
	}
}
