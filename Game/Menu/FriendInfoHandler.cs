/*
 * Keeps the player's friend data for the menu screens: a list of confirmed friends, a list of
 * incoming requests, and one current friend that most actions work on. Each execute method queues
 * a server call on the RpcQueue and raises Wait. The matching callback decodes the response,
 * updates the lists, Result and the current friend, and then clears Wait. Dissolve, lock, accept,
 * reject and request read the current friend's id inside the queued call, so setCurrentFriendInfo
 * or a search must set it first. Accept and reject also rely on the lists built by
 * executeGetFriendList.
 */
namespace Menu
{
	public class FriendInfoHandler
	{
		//--------------------------------------------------------------------------
		private System.Collections.Generic.List<FriendInfo> friendList_ = null;
		/// <summary>
		/// Both lists stay null until the first list fetch returns, and every later fetch replaces
		/// them with new lists.
		/// </summary>
		private System.Collections.Generic.List<FriendInfo> friendReceiveList_ = null;
		/// <summary>
		/// Target of dissolve, lock, accept, reject and request. A successful dissolve, accept or
		/// reject sets it back to null, and every search overwrites it.
		/// </summary>
		private FriendInfo currentFriendInfo_ = null;
		private bool wait_ = false;
		/// <summary>
		/// Holds the server State from the last dissolve, accept, reject or request, or SUCCESS
		/// after a lock. It starts at 0, the ERROR value.
		/// </summary>
		private int result_ = 0;
		//--------------------------------------------------------------------------
		public const int FRIEND_STATUS_NONE    = 0;
		/// <summary>
		/// Friend states as read from a profile's State field. The list fetch keeps only RECEIVE
		/// and FRIEND entries, and a successful accept turns an entry into FRIEND.
		/// </summary>
		public const int FRIEND_STATUS_APPLY   = 1;
		public const int FRIEND_STATUS_RECEIVE = 2;
		public const int FRIEND_STATUS_FRIEND  = 3;
		public const int FRIEND_STATUS_NPC     = 4;
		
		/// <summary>
		/// Result codes copied from server responses; the callbacks here compare only against
		/// SUCCESS.
		/// </summary>
		public const int FRIEND_RESULT_STATE_ERROR           = 0;
		public const int FRIEND_RESULT_STATE_SUCCESS         = 1;
		public const int FRIEND_RESULT_STATE_CONTROL_MINE    = 2;
		public const int FRIEND_RESULT_STATE_CONTROL_OTHER   = 3;
		public const int FRIEND_RESULT_STATE_RECEPTION       = 4;
		//--------------------------------------------------------------------------
		public FriendInfoHandler() 
		{

		}
		//--------------------------------------------------------------------------
		public bool Wait
		{
			get
			{
				return this.wait_;
			}
		}
		public int Result
		{
			get
			{
				return this.result_;
			}
		}
		/// <summary>
		/// Returns the field itself, not a copy, so later edits made by callbacks show through; it
		/// is null before the first fetch.
		/// </summary>
		public System.Collections.Generic.List<FriendInfo> FriendList
		{
			get
			{
				return this.friendList_;
			}
		}
		public System.Collections.Generic.List<FriendInfo> FriendReceiveList
		{
			get
			{
				return this.friendReceiveList_;
			}
		}

		// 現在参照しているフレンド情報を設定
		public void setCurrentFriendInfo(FriendInfo friendInfo) {
			this.currentFriendInfo_ = friendInfo;
		}

		// 現在参照しているフレンド情報を取得
		public FriendInfo getCurrentFriendInfo() {
			return this.currentFriendInfo_;
		}
		//--------------------------------------------------------------------------
		public void executeGetFriendList()
		{
			// The queued lambda gets the client as sender; the list request is sent only when a
			// session id is set.
			ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
				WebApi.Client client = (WebApi.Client)sender;
				// With no session the request is skipped and Wait is cleared.
				if(string.Empty == client.SessionId)
				{
					this.wait_ = false;
					return;
				}
				
				client.friendGetList(executeGetFriendListCallback);
			});
			// Wait is raised after the call is queued and drops again when the callback or the
			// no-session branch clears it.
			this.wait_ = true;
		}
		
		private void executeGetFriendListCallback(object result)
		{
			// New lists are built on each fetch, so entries from earlier fetches and local edits
			// are dropped.
			this.friendList_ = new System.Collections.Generic.List<FriendInfo>();
			this.friendReceiveList_ = new System.Collections.Generic.List<FriendInfo>();

			WebApi.Decoder.Friend.GetList dec = (WebApi.Decoder.Friend.GetList)result;
			foreach(System.Collections.Generic.KeyValuePair<string, WebApi.Decoder.CommonOtherProfileType> pair in dec.Result.Friends)
			{
				// Profiles are sorted by state: RECEIVE goes to the request list, FRIEND goes to
				// the friend list, and any other state is dropped. For example, three profiles
				// with states 2, 3 and 1 give one request and one friend.
				FriendInfo info = setupFriendInfo(pair.Value);
				if(info.state == Menu.FriendInfoHandler.FRIEND_STATUS_RECEIVE) this.friendReceiveList_.Add(info);
				else if(info.state == Menu.FriendInfoHandler.FRIEND_STATUS_FRIEND) this.friendList_.Add(info);
			}
			
			// The home screen's friend request count follows the size of the request list.
			HomeManager.Instance.FriendRequestCount = this.friendReceiveList_.Count;
			
			this.wait_ = false;
		}
		//--------------------------------------------------------------------------
		public void executeFriendDissolve()
		{
			ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
				WebApi.Client client = (WebApi.Client)sender;
				if(string.Empty == client.SessionId)
				{
					this.wait_ = false;
					return;
				}
				
				// The current friend is read when the queued call runs, so it must still be set at
				// that point.
				client.friendDissolve(this.currentFriendInfo_.id, executeFriendDissolveCallback);
			});
			this.wait_ = true;
		}
		
		private void executeFriendDissolveCallback(object result)
		{
			WebApi.Decoder.Friend.Dissolve dec = (WebApi.Decoder.Friend.Dissolve)result;
			// Result takes the server State, and only SUCCESS changes local data.
			this.result_ = (int)dec.Result.State;
			if(this.result_ == FRIEND_RESULT_STATE_SUCCESS)
			{
				// The list may not have been fetched yet.
				if(null != this.friendList_)
				{
					// Removes every entry with the current friend's id, including duplicates.
					this.friendList_.RemoveAll(info => {
						return info.id == this.currentFriendInfo_.id;
					});
				}
				// On any state other than SUCCESS, the current friend stays set.
				this.currentFriendInfo_ = null;
			}
			this.wait_ = false;
		}
		//--------------------------------------------------------------------------
		// フレンドのロックを行う
		public void executeFriendLock()
		{
			ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
				WebApi.Client client = (WebApi.Client)sender;
				if(string.Empty == client.SessionId)
				{
					this.wait_ = false;
					return;
				}
				
				// Only the id is sent; the callback takes the new lock flag from the response
				// profile instead of flipping it locally.
				client.friendModifyLock(this.currentFriendInfo_.id, executeFriendLockCallback);
			});
			this.wait_ = true;
		}
		
		private void executeFriendLockCallback(object result)
		{
			WebApi.Decoder.Friend.ModifyLock dec = (WebApi.Decoder.Friend.ModifyLock)result;

			// 向こうのページで設定を行うためエラーの分岐は行わない
			this.result_ = FRIEND_RESULT_STATE_SUCCESS;
			
			// Any nonzero Locked value counts as locked.
			this.currentFriendInfo_.locked = !((int)dec.Result.Profile.Locked == 0);

			// The current friend can be a different object from the list entry, for example one
			// found by search, so the matching friend-list entry is updated as well. With no list
			// or no match, only the current friend changes.
			FriendInfo info = (null == this.friendList_) ? null : this.friendList_.Find(target => {
				return target.id == this.currentFriendInfo_.id;
			});
			if(null != info)
			{
				info.locked = this.currentFriendInfo_.locked;
			}
			this.wait_ = false;
		}
		//--------------------------------------------------------------------------
		public void executeFriendAccept()
		{
			ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
				WebApi.Client client = (WebApi.Client)sender;
				if(string.Empty == client.SessionId)
				{
					this.wait_ = false;
					return;
				}
				
				client.friendAccept(this.currentFriendInfo_.id, executeFriendAcceptCallback);
			});
			this.wait_ = true;
		}
		
		private void executeFriendAcceptCallback(object result)
		{
			WebApi.Decoder.Friend.Accept dec = (WebApi.Decoder.Friend.Accept)result;
			this.result_ = (int)dec.Result.State;
			if(this.result_ == FRIEND_RESULT_STATE_SUCCESS)
			{
				// On success, the request entry is removed and the current object itself moves
				// into the friend list with state FRIEND. The current reference is then cleared.
				this.friendReceiveList_.RemoveAll(info => {
					return info.id == this.currentFriendInfo_.id;
				});
				this.currentFriendInfo_.state = FriendInfoHandler.FRIEND_STATUS_FRIEND;
				this.friendList_.Add(this.currentFriendInfo_);
				this.currentFriendInfo_ = null;
			}

			// The request count is refreshed even when the accept did not succeed.
			HomeManager.Instance.FriendRequestCount = this.friendReceiveList_.Count;
			
			this.wait_ = false;
		}
		//--------------------------------------------------------------------------
		public void executeFriendReject()
		{
			ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
				WebApi.Client client = (WebApi.Client)sender;
				if(string.Empty == client.SessionId)
				{
					this.wait_ = false;
					return;
				}
				
				client.friendReject(this.currentFriendInfo_.id, executeFriendRejectCallback);
			});
			this.wait_ = true;
		}
		
		private void executeFriendRejectCallback(object result)
		{
			WebApi.Decoder.Friend.Reject dec = (WebApi.Decoder.Friend.Reject)result;
			this.result_ = (int)dec.Result.State;
			if(this.result_ == FRIEND_RESULT_STATE_SUCCESS)
			{
				// A rejected request is only removed from the request list; nothing is added to
				// the friend list.
				this.friendReceiveList_.RemoveAll(info => {
					return info.id == this.currentFriendInfo_.id;
				});
				this.currentFriendInfo_ = null;
			}

			HomeManager.Instance.FriendRequestCount = this.friendReceiveList_.Count;
			
			this.wait_ = false;
		}
		//--------------------------------------------------------------------------
		public void executeFriendRequest()
		{
			ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
				WebApi.Client client = (WebApi.Client)sender;
				if(string.Empty == client.SessionId)
				{
					this.wait_ = false;
					return;
				}
				
				client.friendRequest(this.currentFriendInfo_.id, executeFriendRequestCallback);
			});
			this.wait_ = true;
		}
		
		private void executeFriendRequestCallback(object result)
		{
			WebApi.Decoder.Friend.Request dec = (WebApi.Decoder.Friend.Request)result;
			// Only Result is stored and neither list changes; a later fetch would drop APPLY
			// entries anyway.
			this.result_ = (int)dec.Result.State;
			
			this.wait_ = false;
		}
		//--------------------------------------------------------------------------
		public void executeFriendSearch(string code)
		{
			ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
				WebApi.Client client = (WebApi.Client)sender;
				if(string.Empty == client.SessionId)
				{
					this.wait_ = false;
					return;
				}
				
				client.friendSearch(code, executeFriendSearchCallback);
			});
			this.wait_ = true;
		}
		
		private void executeFriendSearchCallback(object result)
		{
			WebApi.Decoder.Friend.Search dec = (WebApi.Decoder.Friend.Search)result;
			// The current friend is reset first, so a response with no result leaves it null.
			this.currentFriendInfo_ = null;
			if(null != dec.Result)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, WebApi.Decoder.CommonOtherProfileType> pair in dec.Result.Friends)
				{	
					// If several profiles come back, each one overwrites the last, so the last one
					// enumerated becomes current.
					this.currentFriendInfo_ = setupFriendInfo(pair.Value);
				}
			}
			this.wait_ = false;
		}
		//--------------------------------------------------------------------------
		private FriendInfo setupFriendInfo(WebApi.Decoder.CommonOtherProfileType data)
		{
			// Copies a server profile into a new FriendInfo, narrowing numbers to int and turning
			// Locked into a bool with a nonzero test. Guild is always set to an empty string.
			FriendInfo info = new FriendInfo();
			info.id 			= data.UserId;
			info.name 			= data.Name;
			info.level 			= (int)data.Level;
			info.state 			= (int)data.State;
			info.locked 		= !((int)data.Locked == 0);
			info.leaderUnit.level 		= (int)data.LeaderUnit.Level;
			info.leaderUnit.maxLevel 	= (int)data.LeaderUnit.MaxLevel;
			info.leaderUnit.soldierId	= data.LeaderUnit.MasterUnitId;
			info.leaderUnit.hp 			= (int)data.LeaderUnit.Hp;
			info.leaderUnit.atk 		= (int)data.LeaderUnit.Atk;
			info.leaderUnit.skillId 	= data.LeaderUnit.SkillId;
			info.leaderUnit.skillLevel 	= (int)data.LeaderUnit.SkillLevel;
			info.leaderUnit.skillCost 	= (int)data.LeaderUnit.SkillCost;
			info.comment 		= data.Comment;
			info.guild 			= string.Empty;
			info.finalLogin 	= data.LoginAt;
			
			return info;
		}
		//--------------------------------------------------------------------------
	}
}
