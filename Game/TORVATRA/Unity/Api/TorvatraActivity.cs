using System;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// Activity payload serialized to JSON for posting; property names come from the
    /// TorvatraJsonProperty attributes.
    /// </summary>
    [Serializable]
    public class TorvatraActivity
    {
        
        public TorvatraActivity()
        {
        }

        [TorvatraJsonProperty("title")]
        public string Title { get; set; }

        [TorvatraJsonProperty("url")]
        public string Url { get; set; }

        [TorvatraJsonProperty("mobileUrl")]
        public string MobileUrl { get; set; }

        [TorvatraJsonProperty("touchUrl")]
        public string TouchUrl { get; set; }
    }
}
