// Stand-in for the ExitGames Photon client library (Photon3Unity3D) and the old Photon Chat auth values:
// the peer base ChatPeer extends, custom type registration and the big-endian Protocol helpers.
// Nothing goes over a wire: a sent operation is only logged to the listener at DebugLevel.ALL.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
    public delegate byte[] SerializeMethod(object customObject);
    public delegate object DeserializeMethod(byte[] serializedCustomObject);

    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1 }
    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
    }

    /// <summary>Photon's hashtable: a missing key reads as null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; return TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }
    }

    public class PhotonPeer
    {
        private static readonly Dictionary<Type, (byte code, SerializeMethod ser, DeserializeMethod des)> types_g = new Dictionary<Type, (byte, SerializeMethod, DeserializeMethod)>();

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            Listener = listener;
            UsedProtocol = protocolType;
        }

        public IPhotonPeerListener Listener { get; protected set; }
        public ConnectionProtocol UsedProtocol { get; private set; }
        public DebugLevel DebugOut { get; set; } = DebugLevel.ERROR;
        /// <summary>
        /// Never set, so this is always false in this stub, while Photon's peer reports true once
        /// an encryption key exchange has finished.
        /// </summary>
        public bool IsEncryptionAvailable { get; private set; }

        /// <summary>
        /// Unlike Photon's peer, which queues the operation to be sent to the server, this stub
        /// sends nothing and always returns true, only logging the parameters at DebugLevel.ALL.
        /// </summary>
        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId, bool encrypt)
        {
            if (DebugOut >= DebugLevel.ALL)
            {
                Listener.DebugReturn(DebugLevel.ALL, "OpCustom(" + customOpCode + ") " + string.Join(", ", customOpParameters.Select(p => p.Key + "=" + p.Value)));
            }
            return true;
        }

        /// <summary>Registers a custom type for serialization; false when the type or code is taken.</summary>
        public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
        {
            if (types_g.ContainsKey(customType) || types_g.Values.Any(t => t.code == code))
            {
                return false;
            }
            types_g[customType] = (code, serializeMethod, constructor);
            return true;
        }

        /// <summary>What the receiver gets for a sent value: registered types go through their serialize pair.</summary>
        internal static object RoundTrip(object value)
        {
            if (value == null || value is string || value is Hashtable || value.GetType().IsPrimitive)
            {
                return value;
            }
            if (value is Array a && !types_g.ContainsKey(value.GetType()))
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(RoundTrip(a.GetValue(i)), i);
                return copy;
            }
            if (!types_g.TryGetValue(value.GetType(), out var t))
            {
                throw new InvalidOperationException("cannot serialize(): " + value.GetType());
            }
            return t.des(t.ser(value));
        }
    }

    /// <summary>Big-endian writing and reading of the protocol's numbers.</summary>
    public class Protocol
    {
        public static void Serialize(int value, byte[] target, ref int targetOffset)
        {
            target[targetOffset++] = (byte)(value >> 24);
            target[targetOffset++] = (byte)(value >> 16);
            target[targetOffset++] = (byte)(value >> 8);
            target[targetOffset++] = (byte)value;
        }
        public static void Serialize(float value, byte[] target, ref int targetOffset)
        {
            Serialize(BitConverter.SingleToInt32Bits(value), target, ref targetOffset);
        }
        public static void Deserialize(out int value, byte[] source, ref int offset)
        {
            value = source[offset] << 24 | source[offset + 1] << 16 | source[offset + 2] << 8 | source[offset + 3];
            offset += 4;
        }
        public static void Deserialize(out float value, byte[] source, ref int offset)
        {
            int bits;
            Deserialize(out bits, source, ref offset);
            value = BitConverter.Int32BitsToSingle(bits);
        }
    }
}

namespace ExitGames.Client.Photon.Chat
{
    public enum CustomAuthenticationType : byte { Custom = 0, Steam = 1, Facebook = 2, None = byte.MaxValue }

    public class AuthenticationValues
    {
        public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
        public string Secret;
        public string AuthParameters;
        public object AuthPostData;
    }
}
