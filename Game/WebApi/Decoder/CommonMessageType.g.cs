namespace WebApi.Decoder {
    public sealed class CommonMessageType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonMessageType(object json) : base(json) {}

        public string RoomId { get { return asMapString("room_id", string.Empty); }}
        public double LatestId { get { return asMapNumber("latest_id", 0); }}
        public System.Collections.Generic.Dictionary<string, CommonMessageType.MessagesType> Messages { get { var retval = new System.Collections.Generic.Dictionary<string, CommonMessageType.MessagesType>(); foreach (var kv in asMapMapAny("messages")){ retval.Add(kv.Key, kv.Value != null ? new CommonMessageType.MessagesType(kv.Value) : null);} return retval; }}

        public sealed class MessagesType : JsonSchemaBakedClassGenerator.BakedBase {
            public MessagesType(object json) : base(json) {}

            public double Id { get { return asMapNumber("id", 0); }}
            public double UserId { get { return asMapNumber("user_id", 0); }}
            public string PlayerId { get { return asMapString("player_id", string.Empty); }}
            public string Name { get { return asMapString("name", string.Empty); }}
            public string MasterUnitId { get { return asMapString("master_unit_id", string.Empty); }}
            public double UnitMaxLevel { get { return asMapNumber("unit_max_level", 0); }}
            public string Message { get { return asMapString("message", string.Empty); }}
            public double SendAt { get { return asMapNumber("send_at", 0); }}
        }
    }
}
