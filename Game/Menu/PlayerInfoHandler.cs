/*
 * Reads the player's name, id and comment from the user status and sends name and comment changes
 * to the server. Each update stores the MonoBehaviour and the text in fields, queues a call that
 * starts the client's wrapper coroutine on that MonoBehaviour, and raises Wait. Its callback
 * retries the same update when it gets null. Otherwise it applies the returned profile and Result,
 * clears the stored fields and drops Wait. The first-read variant writes the returned text id to
 * Configs instead of the user status. All three updates share mono_ and message_, so only one
 * should be in flight at a time.
 */
using UnityEngine;
using WebApi.Decoder.User;

namespace Menu
{
	public class PlayerInfoHandler
	{
		//--------------------------------------------------------------------------
		private bool wait_ = false;
		/// <summary>
		/// Success flag of the last name or comment update; it stays false until one returns.
		/// </summary>
		private bool result_ = false;
        /// <summary>
        /// Runs the update coroutines and is kept so a retry can start again on the same object.
        /// </summary>
        private MonoBehaviour mono_ = null;
        /// <summary>
        /// Text of the pending update; it is reused on retry and emptied when the update completes.
        /// </summary>
        private string message_ = string.Empty;
		//--------------------------------------------------------------------------
		public PlayerInfoHandler() 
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
		
        public bool Result
        {
            get
            {
                return this.result_;
            }
        }
		//--------------------------------------------------------------------------
		public string getPlayerName()
		{
			return ServiceLocator<UserStatus>.Instance.Player.PlayerName;
		}
		
		// プレイヤーIDを取得
		public string getPlayerId()
		{
			return ServiceLocator<UserStatus>.Instance.Player.PlayerId;
		}
		
		// 最近の出来事を取得
		public string getShortComment() {
			return ServiceLocator<UserStatus>.Instance.Player.Comment;
		}

        public void executeUpdatePlayerName(MonoBehaviour mono, string name, bool isRetry = false) {
            this.mono_ = mono;
            this.message_ = name;

            // The stored name text id is sent only on the first try; a retry sends an empty id.
            string textId = (!isRetry) ? ServiceLocator<UserStatus>.Instance.Player.PlayerNameTextId : string.Empty;
            ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
                WebApi.Client client = (WebApi.Client)sender;
                if (string.Empty == client.SessionId) {
                    this.wait_ = false;
                    return;
                }

                // 文字リストチェックを非同期・リトライ可能にするためコルーチンで呼出 
                this.mono_.StartCoroutine(client.userModifyNameWrapper(this.convertEmptyWord(this.message_), textId, this.executeUpdatePlayerNameCallback));
            });
            // Wait is raised after queuing and stays up through retries, since each retry raises
            // it again.
            this.wait_ = true;
        }

        private void executeUpdatePlayerNameCallback(object result) {
            // 一時的なエラーの場合はリトライ
            if (null == result) {
                // A null result counts as a transient error, so the same name is sent again with
                // isRetry true.
                this.executeUpdatePlayerName(this.mono_, this.message_, true);
                return;
            }

            ModifyName dec = (ModifyName)result;
            this.result_ = dec.Result.Success;
            // A returned text id is stored even when the update failed, but the name is copied
            // only on success and only when present.
            if (dec.Result.Profile.hasNameTextId()) {
                ServiceLocator<UserStatus>.Instance.Player.nameTextId = dec.Result.Profile.NameTextId;
            }
            if (this.result_ && dec.Result.Profile.hasName()) {
                ServiceLocator<UserStatus>.Instance.Player.name = dec.Result.Profile.Name;
            }

            this.mono_ = null;
            this.message_ = string.Empty;

            this.wait_ = false;
        }

        // 1回目の読み込み前に実行 (初期化情報の保存 : 次回起動時の読み込みに使用)
        public void executeUpdatePlayerNameFriestRead(MonoBehaviour mono, string convertedName, bool isRetry = false) {
            this.mono_ = mono;
            this.message_ = convertedName;

            string textId = string.Empty;
            // The saved text id is used only on the first try and only if Configs exists;
            // otherwise an empty id is sent.
            if (!isRetry && null != ServiceLocator<Configs>.InstanceOrNull) {
                textId = ServiceLocator<Configs>.InstanceOrNull.PlayerNameTextId;
            }
            // Unlike the other two updates, this name is sent without the empty-word conversion.
            ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
                WebApi.Client client = (WebApi.Client)sender;
                if (string.Empty == client.SessionId) {
                    this.wait_ = false;
                    return;
                }

                // 文字リストチェックを非同期・リトライ可能にするためコルーチンで呼出 
                this.mono_.StartCoroutine(client.userModifyNameWrapper(this.message_, textId, this.executeUpdatePlayerNameFriestReadCallback));
            });
            this.wait_ = true;
        }

        // 1回目の読み込み前に実行(起動2回目以降に適用する TextId)
        private void executeUpdatePlayerNameFriestReadCallback(object result) {
            // 一時的なエラーの場合はリトライ
            if (null == result) {
                this.executeUpdatePlayerNameFriestRead(this.mono_, this.message_, true);
                return;
            }

            ModifyName dec = (ModifyName)result;
            // The returned text id goes into Configs when it is present and Configs exists,
            // whether or not the update succeeded; the user status is left alone.
            if (dec.Result.Profile.hasNameTextId()) {
                Configs configs = ServiceLocator<Configs>.InstanceOrNull;
                if(null != configs) {
                    configs.PlayerNameTextId = dec.Result.Profile.NameTextId;
                    Debug.Log("configs.PlayerNameTextId : " + configs.PlayerNameTextId);
                }
            }

            this.result_ = dec.Result.Success;

            this.mono_ = null;
            this.message_ = string.Empty;

            this.wait_ = false;
        }

        public void executeUpdateShortComment(MonoBehaviour mono, string shortComment, bool isRetry = false) {
            this.mono_ = mono;
            this.message_ = shortComment;
			
			// The stored comment text id is sent only on the first try; a retry sends an empty id.
			string textId = (!isRetry) ? ServiceLocator<UserStatus>.Instance.Player.CommentTextId : string.Empty;
            ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
                WebApi.Client client = (WebApi.Client)sender;
                if (string.Empty == client.SessionId) {
                    this.wait_ = false;
                    return;
                }

                // 文字リストチェックを非同期・リトライ可能にするためコルーチンで呼出 
                this.mono_.StartCoroutine(client.userModifyCommentWrapper(this.convertEmptyWord(this.message_), textId, this.executeUpdateShortCommentCallback));
            });
            this.wait_ = true;
        }
		
		private void executeUpdateShortCommentCallback(object result)
		{
            // 一時的なエラーの場合はリトライ
            if (null == result)
            {
                // A null result resends the same comment as a retry.
                this.executeUpdateShortComment(this.mono_, this.message_, true);
                return;
            }

			ModifyComment dec = (ModifyComment)result;
			this.result_ = dec.Result.Success;
			// The comment text id is kept even when the update fails, but the comment itself is
			// copied only on success.
			if (dec.Result.Profile.hasCommentTextId())
			{
				ServiceLocator<UserStatus>.Instance.Player.commentTextId = dec.Result.Profile.CommentTextId;
			}
			if(this.result_ && dec.Result.Profile.hasComment())
			{
				// 一応本当に正しく反映されてるか.
				ServiceLocator<UserStatus>.Instance.Player.comment = dec.Result.Profile.Comment;
			}

            this.mono_ = null;
            this.message_ = string.Empty;
			
			this.wait_ = false;
		}
		//--------------------------------------------------------------------------
        private string convertEmptyWord(string word) {
            // Null or empty text is replaced by HomeDefines.nullCharacterConversion, so the name
            // and comment updates never send an empty string.
            if(string.IsNullOrEmpty(word)) {
                return HomeDefines.nullCharacterConversion;
            }

            return word;
        }
		//--------------------------------------------------------------------------
	}
}
