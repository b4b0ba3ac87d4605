/*
 * Serializable address holding one formatted string, mapped to the JSON property "formatted".
 */
using System;

namespace TORVATRA.Unity.Api
{
    [Serializable]
    public class TorvatraAddress
    {
        public TorvatraAddress()
        {
        }

        public TorvatraAddress(string formatted)
        {
            Formatted = formatted;
        }

        [TorvatraJsonProperty("formatted")]
        public string Formatted { get; set; }
    }
}
