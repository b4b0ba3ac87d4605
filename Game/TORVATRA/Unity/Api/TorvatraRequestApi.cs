using System;

using TORVATRA.Unity.OAuth;

namespace TORVATRA.Unity.Api
{
	public class TorvatraRequestApi
		: TorvatraApi
	{
		#region Initialize

		internal TorvatraRequestApi()
		{
			// The settings are read once, when the API is first built. Torvatra.Settings throws if
			// the SDK is not yet initialised.
			this.AccessToken = Torvatra.Settings.AccessToken;
			// Every signed request carries the current user id as xoauth_requestor_id.
			this.AdditionalParameters["xoauth_requestor_id"] = Torvatra.Settings.UserId;

		}

		#endregion
		#region Methods
		/// <summary>
		/// Create a request about the specified other user.
		/// 1:他のユーザーの情報を取得するリクエストを作成します.
		/// </summary>
		/// <param name="pid">他ユーザーのUIDです．</param>
		/// <returns></returns>
		public TorvatraPeopleRequest RequestPerson(string pid)
		{
			// A single other user is addressed through the current user's friends selector plus
			// the pid.
			return new TorvatraPeopleRequest(this)
			{
				// People specific parameter.
				Guid = "@me",
				Selector = "@friends",
				// Specific other user.
				Pid = pid
			};
		}
		
		/// <summary>
		/// Create a request about the current user.
		/// 2:現在ログインしているユーザーの情報を取得するリクエストを作成します.
		/// </summary>
		/// <returns></returns>
		public TorvatraPeopleRequest RequestProfile()
		{
			return new TorvatraPeopleRequest(this)
			{
				// People specific parameter.
				Guid = "@me",
				Selector = "@self",
			};
		}

		/// <summary>
		/// TORVATRA.Gameをプレイしている友達の情報を取得します
		/// 3:現在ログインしているユーザーの友達の情報を取得するリクエストを作成します.
		/// </summary>
		/// <returns></returns>
		public TorvatraPeopleRequest RequestFriends()
		{
			return new TorvatraPeopleRequest(this)
			{
				// People specific parameter.
				Guid = "@me",
				Selector = "@friends",
			};
		}
		
		/// <summary>
		/// Create a request for posting action.
		/// 4:指定したタイトルのアクションを自分にのみ送信します．
		/// </summary>
		/// <param name="title"></param>
		/// <param name="url"></param>
		/// <param name="mobileUrl"></param>
		/// <param name="touchUrl"></param>
		/// <returns></returns>
		public TorvatraActivityRequest PostActivity(string title, string url, string mobileUrl, string touchUrl)
		{
			TorvatraActivity activity = new TorvatraActivity();

			activity.Title = title;
			activity.Url = url;
			activity.MobileUrl = mobileUrl;
			activity.TouchUrl = touchUrl;

			return this.PostActivity(activity);
		}

		/// <summary>
		/// Create a request for posting action.
		/// 5:指定したアクションを自分にのみ送信します．
		/// <wiki>
		/// Body：投稿本文。JSON記法によるアクション情報を指定します。具体的には、下記の項目、形式で指定してください。
		/// 通常の場合、mobile以下の項目は、pcと同じURLを入れてください。
		/// </wiki>
		/// </summary>
		/// <param name="activity"></param>
		/// <returns></returns>
		public TorvatraActivityRequest PostActivity(TorvatraActivity activity)
		{
			return new TorvatraActivityRequest(this)
			{
				Method = "POST",
				Activity = activity,
				AppId = Torvatra.Settings.AppId,
			};
		}
		
		/// <summary>
		/// メッセージを送信します．
		/// 6:指定したメッセージをユーザーに送信します．
		/// </summary>
		/// <param name="title"></param>
		/// <param name="body"></param>
		/// <param name="recipients"></param>
		/// <param name="urls"></param>
		/// <returns></returns>
		public TorvatraMessageRequest PostMessage(string title, string body, System.Collections.Generic.List<string> recipients, System.Collections.Generic.List<TorvatraUrl> urls)
		{
			// Create.
			TorvatraMessageRequest request = new TorvatraMessageRequest(this);

			// Method.
			request.Method = "POST";

			// Message.
			TorvatraMessage message = new TorvatraMessage();
			message.Body = body;
			message.Title = title;
			message.Recipients = recipients;
			message.Urls = urls;

			request.Message = message;

			// Return.
			return request;
		}
		
		/// <summary>
		/// 決済を作成したリクエストを作成します.
		/// 7:決済を作成するリクエストを作成します.
		/// </summary>
		/// <param name="payment"></param>
		/// <returns></returns>
		public TorvatraPaymentRequest PostPayment(TorvatraPayment payment)
		{
			// Payments always target the current user and the current app.
			return new TorvatraPaymentRequest(this)
			{
				// Payment specific parameter.
				Method = "POST",
				Guid = "@me",
				Selector = "@self",
				AppId = "@app",
				Payment = payment,

			};
		}
		
		/// <summary>
		/// 無視リスト取得リクエストを作成します.
		/// 8:自分の無視リストにあるユーザーのリストを取得するリクエストを作成します.
		/// </summary>
		/// <param name="startIndex"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public TorvatraIgnorelistRequest RequestIgnorelist(int startIndex, int count)
		{
			// Both ignore-list variants use the @all selector. Paging is set by StartIndex and
			// Count, while CheckIgnoredUser narrows the list by Pid.
			return new TorvatraIgnorelistRequest(this)
			{
				Guid = "@me",
				Selector = "@all",
				StartIndex = startIndex,
				Count = count,

				Method = "GET",
			};
		}
		
		/// <summary>
		/// 無視リスト取得リクエストを作成します.
		/// 8:自分の無視リストにあるユーザーのリストを取得するリクエストを作成します.
		/// </summary>
		/// <param name="target">対象指定の場合の他人のPID。</param>
		/// <returns></returns>
		public TorvatraIgnorelistRequest CheckIgnoredUser(string target)
		{
			return new TorvatraIgnorelistRequest(this)
			{
				Guid = "@me",
				Selector = "@all",
				                
				Pid = target,
				                
				Method = "GET",
			};
		}
		
		/// <summary>
		/// ユーザーテキスト参照リクエストを作成します.
		/// 9.ユーザーテキストの参照リクエストを作成する.
		/// </summary>
		/// <param name="userTextId"></param>
		/// <returns></returns>
		public TorvatraInspectionRequest RequestUserText(string userTextId)
		{
			// Only GET and DELETE put parameters into the query, so TextId and AppId must be read
			// by the subclass's endpoint builder to take effect.
			return new TorvatraInspectionRequest(this)
			{
				// Inspection specific parameter.
				Method = "GET",
				TextId = userTextId,
				AppId = "@app",
			};
		}
		
		/// <summary>
		/// ユーザーテキスト更新リクエストを作成します.
		/// 10:ユーザーテキストの更新リクエストを作成する．
		/// </summary>
		/// <param name="userTextId"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public TorvatraInspectionRequest UpdateUserText(string userTextId, string data)
		{
			return new TorvatraInspectionRequest(this)
			{
				Method = "PUT",
				AppId = "@app",
				Text = data,
				TextId = userTextId,
			};
		}
		
		/// <summary>
		/// ユーザーテキスト作成リクエストを作成します.
		/// 11:ユーザーテキストの作成リクエストを作成する．
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public TorvatraInspectionRequest PostUserText(string data)
		{
			// No TextId is set, so the server is expected to assign one.
			return new TorvatraInspectionRequest(this)
			{
				Method = "POST",
				AppId = "@app",
				Text = data,
			};
		}

		/// <summary>
		/// ユーザーテキスト削除リクエストを作成します.
		/// 12:ユーザーテキストの削除リクエストを作成する．
		/// </summary>
		/// <param name="userTextId"></param>
		/// <returns></returns>
		public TorvatraInspectionRequest DeleteUserText(string userTextId)
		{
			return new TorvatraInspectionRequest(this)
			{
				Method = "DELETE",
				TextId = userTextId,
				AppId = "@app",
			};
		}

		/// <summary>
		/// サムネイル取得リクエストを作成します.
		/// 13:サムネイルを取得するリクエストを作成します.
		/// </summary>
		/// <param name="pid"></param>
		/// <param name="size"></param>
		/// <param name="isAdjustVga"></param>
		/// <returns></returns>
		public TorvatraThumbnailRequest RequestThumbnail(string pid, ThumbnailSize size, bool isAdjustVga)
		{
			return new TorvatraThumbnailRequest(this)
			{
				// Thumbnail specific parameter.
				AppId = "@app",
				Pid =
				{
					pid, // join by ","
				},
				Size = size,
				IsAdjustVga = isAdjustVga
			};
		}

		/// <summary>
		/// 無視リスト取得リクエストを作成します.<br />
		/// 14：GUID自身の無視リストにあるユーザーのリストを取得するリクエストを作成します。<br />
		/// </summary>
		/// <param name="pid"></param>
		/// <returns></returns>
		public TorvatraIgnorelistRequest RequestIgnorelist(string pid, int startIndex, int count)
		{
			// Same as the paged ignore-list request, but the list owner is the given pid instead
			// of @me.
			return new TorvatraIgnorelistRequest(this)
			{
				Method = "GET",
				Guid = pid,
				Selector = "@all",
				StartIndex = startIndex,
				Count = count,

			};
		}

		/// <summary>
		/// 決済をWebで作成するリクエストを作成します。POST形式のみ対応。
		/// 15：決済情報WebView.makePayment
		/// </summary>
		/// <returns></returns>
		public TorvatraMakeRequest PostMakeRequest(string callBackUrl, System.Collections.Generic.Dictionary<string, string> postData)
		{
			// The security token is taken from the settings at build time, so it reflects the last
			// value the native layer supplied.
			return new TorvatraMakeRequest(this)
			{
				Method = "POST",
				CallbackUrl = callBackUrl,
				PostData = postData,
				St = Torvatra.Settings.SecurityToken, // "st"
				AppId = Torvatra.Settings.AppId,
			};
		}

		#endregion
	}
}
