/*
 * Photon peer for the chat service that builds the name-server authentication operation from app,
 * region, user and custom-auth values and sends it through PhotonPeer.OpCustom.
 */
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
    internal class ChatPeer : PhotonPeer
    {
        public ChatPeer (IPhotonPeerListener listener, ConnectionProtocol protocol) : base(listener, protocol)
        {
        }

        /// <summary>
        /// Only compares the requested protocol with the one the peer was built with, giving false
        /// on a mismatch and true otherwise.
        /// </summary>
        public bool Connect (string address, ConnectionProtocol protocol)
        {
            if (this.UsedProtocol != protocol)
            {
                return false;
            }
            return true;
        }

        public bool AuthenticateOnNameServer (string appId, string appVersion, string region, string userId, AuthenticationValues authValues)
        {
            if (DebugOut >= DebugLevel.INFO)
            {
                this.Listener.DebugReturn(DebugLevel.INFO, "OpAuthenticate()");
            }

            Dictionary<byte, object> op = new Dictionary<byte, object>();

            op[220] = appVersion;
            op[224] = appId;
            op[210] = region;
            // A null or empty user id is left out of the operation rather than sent as an empty
            // value.
            if (!string.IsNullOrEmpty(userId))
            {
                op[225] = userId;
            }

            if (authValues != null && authValues.AuthType != CustomAuthenticationType.None)
            {
                op[217] = (byte)authValues.AuthType;
                // A non-empty secret wins: when it is present, auth parameters and post data are
                // not added, so Secret "s" with AuthParameters "a=1" puts only key 221 in the
                // operation.
                if (!string.IsNullOrEmpty(authValues.Secret))
                {
                    op[221] = authValues.Secret;
                }
                else
                {
                    if (!string.IsNullOrEmpty(authValues.AuthParameters))
                    {
                        op[216] = authValues.AuthParameters;
                    }
                    if (authValues.AuthPostData != null)
                    {
                        op[214] = authValues.AuthPostData;
                    }
                }
            }

            // The operation goes out reliably on channel 0, encrypted only when the peer reports
            // that encryption is available.
            return this.OpCustom((byte)230, op, true, 0, this.IsEncryptionAvailable);
        }
    }
}
