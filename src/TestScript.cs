/*
 * Editor test hooks: one takes an instance of go from the pool and releases it at once, and the
 * other clears go's pool.
 */
using ToolBox.Pools;
using UnityEngine;

public class TestScript : MonoBehaviour
{
    public GameObject go;
    public void TestPool()
    {
        PoolHelper.Release(PoolHelper.Reuse(go));
    }

    public void ClearAll()
    {
        PoolHelper.Clear(go, true);
    }
}
