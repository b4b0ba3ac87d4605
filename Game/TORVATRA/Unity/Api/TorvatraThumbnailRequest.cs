/*
 * Builds a thumbnail lookup whose path is thumbnail, then AppId, then the comma-joined Pid list.
 * The request stays GET, so size, format and adjustVga travel as query parameters. The typed
 * properties read and write Parameters directly and have no other storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace TORVATRA.Unity.Api
{
	public class TorvatraThumbnailRequest : TorvatraRequest<TorvatraThumbnailResponse>
	{
		#region Initialize

		public TorvatraThumbnailRequest(TorvatraApi api) : base(api)
		{
			this.AppId = "@app";
			this.Pid = new List<string>();
		}

		#endregion
		#region Properties

		public string AppId
		{
			get;
			set;
		}

		public IList<string> Pid
		{
			get;
			private set;
		}

		#endregion
		#region Methods

		protected override void BuildEndpoint(UriBuilder uri)
		{
			NetUtility.AppendEncodedPath(uri, "thumbnail");
			NetUtility.AppendEncodedPath(uri, this.AppId);
			// Ids "1" and "2" are joined into the one segment 1,2 before AppendEncodedPath handles
			// it.
			NetUtility.AppendEncodedPath(uri, string.Join(",", this.Pid.ToArray()));
		}

		protected override TorvatraThumbnailResponse GetTorvatraResponse(WebResponse response)
		{
			return new TorvatraThumbnailResponse(this, response);
		}

		/// <summary>
		/// Response format type.
		/// サムネイル画像を取得する形式。imageに設定すると、バイナリイメージを直接返します。
		/// 設定しなかった場合、または、jsonと設定 した場合サムネイル画像のURLが返されます。
		/// </summary>
		internal string Format
		{
			get
			{
				// Throws KeyNotFoundException until Format has been set, because the constructor
				// does not fill this key.
				return (string)this.Parameters["format"];
			}
			set
			{
				this.Parameters["format"] = value;
			}
		}

		/// <summary>
		/// Thumbnail Image-size set. default: Square 96x96
		/// 画像の縦横サイズを20～1024の範囲で指定します。
		/// 上下左右どこかのサイズを指定すると、等倍の画像を取得することも可能です。（正方形の画像にのみ対応）
		/// </summary>
		public ThumbnailSize Size
		{
			get
			{
				// The enum is stored as its int value, so the query carries a number; reading
				// before Size is set throws KeyNotFoundException.
				return (ThumbnailSize)(int)this.Parameters["size"];
			}
			set
			{
				this.Parameters["size"] = (int)value;
			}
		}

		/// <summary>
		/// Whether VGA mode or not.
		/// VGA対応状況にあわせて画像サイズを調整するか指定します。"on" を設定すると調整を行います。
		/// 未設定、または"on"以外を指定した場合は調整を行いません。
		/// </summary>
		public bool IsAdjustVga
		{
			get
			{
				return this.Parameters.ContainsKey("adjustVga") && (string)this.Parameters["adjustVga"] == "on";
			}
			set
			{
				// False removes the key, so nothing is sent; true sends adjustVga=on.
				if (!value)
				{
					this.Parameters.Remove("adjustVga");
				}
				else
				{
					this.Parameters["adjustVga"] = "on";
				}
			}
		}
		

		#endregion
	}
}
