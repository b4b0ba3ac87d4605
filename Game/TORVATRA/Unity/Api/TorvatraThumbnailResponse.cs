/*
 * Turns a thumbnail reply into a read-only list. On success the entry member is mapped to
 * TorvatraThumbnail items; on any other status the list is empty rather than null.
 */
using System.Linq;
using System.Net;
using System.Collections.ObjectModel;

namespace TORVATRA.Unity.Api
{
	using LitJson;

	public class TorvatraThumbnailResponse : TorvatraResponse
	{
		#region Initialize

		public TorvatraThumbnailResponse(TorvatraThumbnailRequest request, WebResponse response) : base(request, response)
		{
		}

		#endregion
		#region Properties

		public ReadOnlyCollection<TorvatraThumbnail> Thumbnails
		{
			get;
			private set;
		}

		#endregion
		#region Methods

		protected override void LoadJson(string json)
		{
			if (this.IsSuccess)
			{
				JsonData data = JsonMapper.ToObject(json);

				// ToList forces the lazy LoadEntry sequence here, so mapping errors throw while
				// the response is being constructed.
				this.Thumbnails = new ReadOnlyCollection<TorvatraThumbnail>(LoadEntry<TorvatraThumbnail>(data, "entry").ToList());
			}
			else
			{
				this.Thumbnails = new ReadOnlyCollection<TorvatraThumbnail>(new TorvatraThumbnail[] { });
			}
		}
		#endregion
	}
}
