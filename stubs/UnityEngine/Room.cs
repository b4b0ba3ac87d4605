// Stand-in for the engine's networking attribute that marks a method callable by RPC (used by Photon).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }
}
