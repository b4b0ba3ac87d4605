using UnityEngine;

namespace Script
{
    /// <summary>
    /// The story scene's choice selector; the layout only holds it.
    /// </summary>
    public class ScriptCommandSelector : MonoBehaviour
    {
    }
}
