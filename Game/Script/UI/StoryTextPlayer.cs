using UnityEngine;

namespace Script.UI
{
    /// <summary>
    /// The story scene's message text player; the layout only holds it.
    /// </summary>
    public class StoryTextPlayer : MonoBehaviour
    {
    }
}
