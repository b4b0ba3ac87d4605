/*
 * Creates web requests with a shared timeout and signs them with OAuth through the Consumer,
 * always passing oauth_version 1.0 as an extra parameter. A request comes from NewWebRequest and
 * is then handed to SignRequest, which chooses two- or three-legged signing.
 */
using System;
using System.Net;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Unity.OAuth;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// Base for API entry points; signs requests with the consumer from Torvatra.Settings and an
    /// optional access token.
    /// </summary>
    public abstract class TorvatraApi
    {
        protected TorvatraApi ()
        {
            Consumer = Torvatra.Settings.Consumer;
            AdditionalParameters = new Dictionary<string, string>();
            AdditionalParameters.Add("oauth_version", "1.0");
        }

        static TorvatraApi()
        {
            // The value is in milliseconds and static, so a change applies to every request
            // created afterwards but not to those already built.
            DefaultTimeout = 30 * 1000; // 30 seconds.
        }

        public static int DefaultTimeout { get; set; }

        protected Consumer Consumer { get; set; }
        protected AccessToken AccessToken { get; set; }

        protected IDictionary<string, string> AdditionalParameters { get; set; }

        internal WebRequest NewWebRequest(string method, Uri url)
        {
            WebRequest req = WebRequest.CreateDefault(url);
            // Upper-casing lets callers pass "get" or "post" and still send GET or POST.
            req.Method = method.ToUpper();
            req.Timeout = DefaultTimeout;

            return req;
        }
        
        /// <summary>
        /// Throws when Torvatra.Settings has no access token, even for two-legged signing; legged 2
        /// signs with a null token, and any other value signs with this instance's AccessToken.
        /// </summary>
        internal void SignRequest(WebRequest req, int legged = 3)
        {
            if (Torvatra.Settings.AccessToken == null)
            {
                throw new InvalidOperationException("Torvatra SDK not initialized.");
            }
            if (legged == 2)
            {
                Consumer.SignRequest(req, null, AdditionalParameters);
            }
            else
            {
                Consumer.SignRequest(req, AccessToken, AdditionalParameters);
            }
        }
    }
}
