// Stands in for the part of Photon PUN 1.x that BattleEventManager (the battle's event bus) uses,
// offline only: never in a room, so an RPC goes nowhere. MonolithNetManager is a placeholder for
// the game's own class until its file joins the build (the game's type then takes precedence).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)] public sealed class RPC : Attribute { }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

public class PhotonMessageInfo { }

public class PhotonStream
{
    private readonly System.Collections.Generic.Queue<object> data_ = new System.Collections.Generic.Queue<object>();
    public void SendNext(object value) { data_.Enqueue(value); }
    public object ReceiveNext() { return data_.Dequeue(); }
}

public static class PhotonNetwork
{
    public static bool inRoom { get { return false; } }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public UnityEngine.Component observed;
    public int viewID;
    public void RPC(string methodName, PhotonTargets target, params object[] parameters) { }
}

public class MonolithNetManager : Photon.MonoBehaviour { }
