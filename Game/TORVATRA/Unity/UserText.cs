using System;

namespace TORVATRA.Unity
{
    /// <summary>
    /// A user text as the platform returns it (fields by their JSON names).
    /// </summary>
    public struct UserText
    {
        public string textId;
        public string appId;
        public string authorId;
        public string ownerId;
        public string data;
        public int? status;
        public DateTime? ctime;
        public DateTime? mtime;
    }
}
