/*
 * Turns a WebException that carries an HttpWebResponse into an exception holding the status code
 * and full body as a RawResult. The constructor reads the response and then disposes it.
 */
using System;
using System.Net;
using UnityEngine;

using TORVATRA.Unity.Json;

namespace TORVATRA.Unity
{
	public class HttpException : WebException
	{
	    public HttpException(WebException innerException)
	    :   base(innerException.Message, innerException, innerException.Status, null)
	    {
            // Any other response type, or no response at all, makes the constructor throw
            // ArgumentException.
            using (var response = innerException.Response as HttpWebResponse) {
                if (response == null) {
                    throw new ArgumentException("innerException must have HttpWebResponse");
                }
                var result = new RawResult();
			    result.statusCode = (int)response.StatusCode;
                using (var stream = response.GetResponseStream()) {
                    result.body = CoreApi.ToBytesFromStream(stream, response.ContentLength);
                }

                this.result = result;
            }
	    }

		public RawResult result
		{
			get;
			private set;
		}
	}
}
