using UnityEngine;

namespace Script
{
    /// <summary>
    /// The story scene's input mask; the layout only holds it.
    /// </summary>
    public class ScriptEventMasker : MonoBehaviour
    {
    }
}
