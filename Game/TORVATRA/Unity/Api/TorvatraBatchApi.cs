/*
 * Factory for prefilled requests: each method creates a request bound to this API and sets its
 * method, user, selector and app fields, so callers only need to send it. The constructor is
 * internal, so instances can only be created inside the assembly.
 */
using System;
using System.Collections.Generic;

namespace TORVATRA.Unity.Api
{
    public class TorvatraBatchApi : TorvatraApi
    {
        internal TorvatraBatchApi()
        {
        }

        public TorvatraPeopleRequest RequestPerson(string pid)
        {
            return new TorvatraPeopleRequest(this) { Guid = pid, Selector = "@self" };
        }

        public TorvatraPeopleRequest RequestFriends(string pid)
        {
            return new TorvatraPeopleRequest(this) { Guid = pid, Selector = "@friends" };
        }

        public TorvatraPaymentRequest RequestPayment(string pid, string paymentId)
        {
            return new TorvatraPaymentRequest(this)
            {
                Method = "GET",
                Guid = pid,
                Selector = "@self",
                AppId = "@app",
                PaymentId = paymentId
            };
        }

        public TorvatraInspectionRequest RequestUserText(string userTextId)
        {
            return new TorvatraInspectionRequest(this)
            {
                Method = "GET",
                TextId = userTextId,
                AppId = "@app"
            };
        }

        /// <summary>
        /// Paged listing: StartIndex and Count pass through unchanged, whereas CheckIgnoredUserBy
        /// sets Pid to the target instead of paging.
        /// </summary>
        public TorvatraIgnorelistRequest RequestIgnorelist(string pid, int startIndex, int count)
        {
            return new TorvatraIgnorelistRequest(this)
            {
                Method = "GET",
                Guid = pid,
                Selector = "@all",
                StartIndex = startIndex,
                Count = count
            };
        }

        public TorvatraIgnorelistRequest CheckIgnoredUserBy(string pid, string target)
        {
            return new TorvatraIgnorelistRequest(this)
            {
                Method = "GET",
                Guid = pid,
                Selector = "@all",
                Pid = target
            };
        }

        /// <summary>
        /// Adds pid to the request's Pid list instead of replacing it, so more ids can be appended
        /// before sending.
        /// </summary>
        public TorvatraThumbnailRequest RequestThumbnail(string pid, ThumbnailSize size, bool isAdjustVga)
        {
            TorvatraThumbnailRequest request = new TorvatraThumbnailRequest(this);
            request.AppId = "@app";
            request.Pid.Add(pid);
            request.Size = size;
            request.IsAdjustVga = isAdjustVga;
            return request;
        }

        /// <summary>
        /// Wraps title, body, recipients and urls into one TorvatraMessage sent by POST; the lists
        /// are assigned as given.
        /// </summary>
        public TorvatraMessageRequest PostMessage(string title, string body, List<string> recipients, List<TorvatraUrl> urls)
        {
            TorvatraMessageRequest request = new TorvatraMessageRequest(this);
            request.Method = "POST";
            request.Message = new TorvatraMessage() { Body=body, Title=title, Recipients=recipients, Urls=urls };
            return request;
        }

        /// <summary>
        /// param becomes the command's Params dictionary; TorvatraCommandRequest stores both values
        /// in its Parameters.
        /// </summary>
        public TorvatraCommandRequest PostCommandRequest(string command, Dictionary<string, string> param)
        {            
            return new TorvatraCommandRequest(this) { Method = "POST", Command = command, Params = param };
        }
    }
}
