/*
 * Command request that skips the usual endpoint: the whole URL comes from GetBaseUri and depends
 * on the development mode. The command name and its parameters live in the Parameters dictionary
 * under "command" and "params".
 */
using System;
using System.Net;
using System.Collections.Generic;

namespace TORVATRA.Unity.Api
{
    public class TorvatraCommandRequest : TorvatraRequest<TorvatraCommandResponse>
    {
        public TorvatraCommandRequest(TorvatraApi api) : base(api)
        {
            // 2 is the value for which TorvatraApi.SignRequest signs without an access token.
            AuthLegged = 2;
            Torvatra.Log("OAuth legged : " + AuthLegged);
        }

        protected override UriBuilder GetBaseUri()
        {
            UriBuilder uri = new UriBuilder();

            // Sandbox mode uses a plain http host; every other mode uses https with a different
            // host and path.
            if(Torvatra.Settings.DevelopmentMode == DevelopmentMode.Sandbox)
            {
                uri.Scheme = "http";
                uri.Host = "sba-netgame.torvatra.com";
                uri.Path = "sp/api/android/";
            }
            else
            {
                uri.Scheme = "https";
                uri.Host = "www.torvatra.co.jp";
                uri.Path = "service/freegame/-/app/=/env=develop/";
            }

            return uri;
        }

        /// <summary>
        /// Left empty so that no segments are appended to the base path.
        /// </summary>
        protected override void BuildEndpoint(UriBuilder uri)
        {
        }

        public string Command
        {
            get { return (string)Parameters["command"]; }
            set { Parameters["command"] = value; }
        }

        public Dictionary<string, string> Params
        {
            get { return (Dictionary<string, string>)Parameters["params"]; }
            set { Parameters["params"] = value; }
        }
        
        protected override TorvatraCommandResponse GetTorvatraResponse(WebResponse response)
        {
            return new TorvatraCommandResponse(this, response);
        }
    }
}
