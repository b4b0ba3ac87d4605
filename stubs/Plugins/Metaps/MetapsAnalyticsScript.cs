// Stand-in for the Metaps Analytics Unity SDK (an analytics service can't be had here): a plain
// component that keeps its settings and sends nothing.
using UnityEngine;

public class MetapsAnalyticsScript : MonoBehaviour
{
    public string androidApplicationId;
    public string iosApplicationId;
    public int sessionTime;
    private static bool logEnabled_g;

    public static void SetLogEnabled(bool enabled) { logEnabled_g = enabled; }

    private void Start()
    {
        if (logEnabled_g) Debug.Log("Metaps: session time " + sessionTime + " s (stand-in, nothing is sent)");
    }
}
