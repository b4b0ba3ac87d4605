// Stand-in for the Unity engine's Animator (used by the platform SDK's side menu): it plays nothing and
// keeps the parameters the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools_ = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools_[name] = value; }
        public bool GetBool(string name) { return bools_.TryGetValue(name, out var v) && v; }
    }
}
