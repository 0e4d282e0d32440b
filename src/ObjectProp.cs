using UnityEngine;

/// <summary>
/// Marks a lotus-group prefab with the pool it belongs to; Times counts ObjectPool's recycle passes.
/// </summary>
public class ObjectProp : MonoBehaviour
{
    public LotusGroupState lotusGroupState;
    public int Times = 0;
}
