using System;
using System.IO;
using System.Text.Json;

namespace TORVATRA.Unity.Json
{
    public static class JsonMapper
    {
        private static readonly JsonSerializerOptions options_ = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Maps public fields and properties by their exact names.
        /// </summary>
        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options_);
        }
    }

    /// <summary>
    /// A reply's status code and body.
    /// </summary>
    public class RawResult
    {
        public int statusCode;
        public byte[] body;
    }

    public static class CoreApi
    {
        /// <summary>
        /// Reads the whole stream (contentLength is only a hint; -1 when unknown).
        /// </summary>
        public static byte[] ToBytesFromStream(Stream stream, long contentLength)
        {
            var buffer = new MemoryStream(contentLength > 0 ? (int)contentLength : 0);
            stream.CopyTo(buffer);
            return buffer.ToArray();
        }
    }
}
