/*
 * Wraps a command reply: LoadJson stores the raw body, and the constructor then calls
 * ParseProperty to fill Code and Data from it.
 */
using System;
using System.Net;
using LitJson;

namespace TORVATRA.Unity.Api
{
    public class TorvatraCommandResponse : TorvatraResponse
    {
        public TorvatraCommandResponse(TorvatraCommandRequest request, WebResponse response) : base(request, response)
        {
            ParseProperty();
        }

        public int Code { get; set; }
        public JsonData Data { get; private set; }
        public String resData { get; private set; }

        protected override void LoadJson(String resData)
        {
            this.resData = resData;
        }

        /// <summary>
        /// On failure, Code takes the response code and Data takes the error message. On success,
        /// Code keeps its default 0 and Data comes from the body, so {"result":{"a":1}} gives Data
        /// {"a":1}.
        /// </summary>
        private void ParseProperty()
        {
            // When no body was stored, Code stays 0 and Data stays null.
            if (resData == null)
            {
                return;
            }

            if (!IsSuccess)
            {
                Code = (int)ResponseCode;
                Data = (JsonData)ErrorMessage;
                return;
            }

            JsonData json = JsonMapper.ToObject(resData);
 
            // A reply without "result" sets Data to an empty string.
            Data = json.Contains("result")? json["result"] : (JsonData)(string.Empty);
            Torvatra.Log("Data : " + Data);
        }
    }
}
