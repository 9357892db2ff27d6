using UnityEngine;
/// <summary>
/// 一个圆盘实例类，当一个HanoiStack中类实例的可见属性发生变化时也会反应在其所属的HanoiStack实例中。
/// </summary>
public class Disk : MonoBehaviour
{
    /// <summary>
    /// -1 until a real index is assigned.
    /// </summary>
    public int Index = -1;
    public HanoiType type;
    public HanoiStack parentStack;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
