using UnityEngine;

namespace PMath
{
    /// <summary>
    /// What a TimeLine moves: position, scale and colour of its owner.
    /// </summary>
    public interface ITimeLineTarget
    {
        Vector3 Position { get; set; }
        Vector3 Scale { get; set; }
        Color32 Color { get; set; }
    }
}
