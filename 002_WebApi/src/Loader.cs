using UnityEngine;

/// <summary>
/// The asset loader service.
/// </summary>
public class Loader : MonoBehaviour
{
}
