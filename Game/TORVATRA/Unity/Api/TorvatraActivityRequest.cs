/*
 * Posts an activity, building its path from activity segments and serializing the Activity payload
 * with LitJson; the reply is wrapped in a TorvatraActivityResponse.
 */
using System;
using System.Net;
using LitJson;

namespace TORVATRA.Unity.Api
{
    public class TorvatraActivityRequest : TorvatraRequest<TorvatraActivityResponse>
    {
        public TorvatraActivityRequest(TorvatraApi api) : base(api)
        {
            // These defaults give the path segments "@me" and "@self" when the caller sets nothing
            // else.
            Guid = "@me";
            Selector = "@self";
        }

        public string Guid { get; set; }
        public string Selector { get; set; }
        public string AppId { get; set; }
   
        public TorvatraActivity Activity { get; set; }

        protected override void BuildEndpoint(UriBuilder uri)
        {
            NetUtility.AppendEncodedPath(uri, "activities");
            NetUtility.AppendEncodedPath(uri, Guid);
            NetUtility.AppendEncodedPath(uri, Selector);
            // AppId adds a fourth segment only when set, so AppId "@app" gives a path ending
            // activities/@me/@self/@app and a null AppId gives activities/@me/@self.
            if (AppId != null)
            {
                NetUtility.AppendEncodedPath(uri, AppId);
            }
        }

        protected override string GetJson()
        {
            if (Activity != null)
            {
                return JsonMapper.ToJson(Activity);
            }
            // With no Activity, no JSON body is produced.
            return null;
        }

        protected override TorvatraActivityResponse GetTorvatraResponse(WebResponse response)
        {
            return new TorvatraActivityResponse(this, response);
        }
    }
}
