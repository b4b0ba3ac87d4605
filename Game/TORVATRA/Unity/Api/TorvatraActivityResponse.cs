/*
 * Response type for activity posts whose LoadJson ignores the body, so the reply offers only what
 * the base TorvatraResponse exposes.
 */
using System.Net;

namespace TORVATRA.Unity.Api
{
    public class TorvatraActivityResponse : TorvatraResponse
    {
        public TorvatraActivityResponse(TorvatraActivityRequest request, WebResponse response) : base(request, response)
        {
        }

        protected override void LoadJson(string json)
        {
        }
    }
}
