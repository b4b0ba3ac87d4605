/*
 * Clears the registered TableResources when the object wakes. When setup is called, it loads the
 * tables through the instance ServiceLocator provides, which calls back when finished.
 */
using UnityEngine;

public class TableLoad : MonoBehaviour
{
    void Awake()
    {
        ServiceLocator<TableResources>.clear();
        Configs config = ServiceLocator<Configs>.Instance;
        Debug.Log(config.name);
    }
    
    /// <summary>
    /// テーブルをロードする.
    /// </summary>
    /// <param name="callback">終わったら呼ぶやつ</param>
    public void setup( System.Action callback )
    {
        TableResources tableResources = ServiceLocator<TableResources>.Instance;
        tableResources.loadTable( callback );
    }
}
