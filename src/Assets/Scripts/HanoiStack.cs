/*
 * Models one peg as a non-generic Stack of disk GameObjects tied to a container object in the
 * scene. HanoiPush accepts a disk only onto an empty peg or above a disk with a larger Disk.Index.
 * It reparents the disk under the container, stacks it by the measured thickness, and copies the
 * container's zone type and a given material onto it. HanoiPop lifts the top disk slightly. The
 * peg's state can be written as a comma-separated index list and stored in PlayerPrefs under a key
 * derived from the stack's enum type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 一个表示在汉诺塔游戏上一根柱子的类。
/// </summary>
public class HanoiStack : System.Collections.Stack
{
    /// <summary>
    /// 每一根柱子可堆栈的对象。
    /// </summary>
    private GameObject diskCollect;

    /// <summary>
    /// -1 means not yet measured; the first pushed disk's renderer height is cached here and used
    /// for every later disk.
    /// </summary>
    private float diskThickness = -1;


    private System.Enum stackType;

    private string stackName;

    /// <summary>
    /// 初始化一个柱子类的枚举类型、名称和储存对象的集合。
    /// </summary>
    /// <param name="type">类型。</param>
    /// <param name="name">名称。</param>
    /// <param name="collect">储存对象的集合。</param>
    public HanoiStack(GameObject collect, System.Enum type, string name)
    {
        this.diskCollect = collect;
        this.stackName = name;
        this.stackType = type;
    }

    public System.Enum StackType
    {
        get { return stackType; }
    }

    public string name
    {
        get { return stackName; }
    }

    public Transform stackZone
    {
        // Both properties assume the container sits under a peg object whose Pillar/Head child
        // marks the top.
        get { return diskCollect.transform.parent; }
    }


    public Transform pillarTop
    {
        get { return diskCollect.transform.parent.Find("Pillar/Head"); }
    }

    /// <summary>
    /// 拿取柱子顶部的对象。
    /// </summary>
    /// <returns></returns>
    public GameObject HanoiPop()
    {
        GameObject returnValue = null;
        if (Count > 0)
        {
            returnValue = Pop() as GameObject;
            // Raises the popped disk 0.2 local units above its resting spot; an empty peg returns
            // null instead of throwing.
            returnValue.transform.localPosition = returnValue.transform.localPosition + Vector3.up * 0.2f;
        }
        return returnValue;
    }

    // 或返回柱子顶部的对象，但不拿取。
    public GameObject HanoiPeek()
    {
        // Unlike HanoiPop there is no empty check, and Stack.Peek throws InvalidOperationException
        // on an empty stack.
        return Peek() as GameObject;
    }

    /// <summary>
    /// 检测柱子上最顶部元素，如果参数对象的编号小于该元素的编号，则把参数对象的连接设为当前柱子的包含子对象的父对象，和参数对象拥有同样的色彩材质；而且
    /// 如果参数对象不存在衔接关系，新的衔接关系就会被建立；假如关系已经存在，该对象会被重置到合乎规范的位置。
    /// </summary>
    /// <param name="disk">添加的对象。</param>
    /// <param name="material">新的材质。</param>
    /// <returns></returns>
    public bool HanoiPush(GameObject disk, Material material)
    {
        GameObject peekDisk = null;
        if (Count > 0)
        {
            peekDisk = Peek() as GameObject;
        }
        // A smaller Index goes on top: Index 2 onto a top disk of Index 5 succeeds; onto Index 1
        // or an equal Index it returns false and leaves the disk untouched.
        if (Count <= 0 || peekDisk.GetComponent<Disk>().Index > disk.GetComponent<Disk>().Index)
        {
            Push(disk);
            disk.transform.parent = diskCollect.transform;
            disk.transform.localPosition = (disk.transform.localPosition - Vector3.up * 0.2f);
            disk.transform.localPosition = new Vector3();
            if (diskThickness < 0)
            {
                diskThickness = disk.GetComponent<MeshRenderer>().bounds.size.y;
            }
            // Count already includes this disk, so the nth disk rises (n-1) thicknesses: with
            // thickness 0.3 the third disk sits 0.6 above the container origin.
            disk.transform.position += Vector3.up * diskThickness * (Count - 1);

            disk.GetComponent<ZoneCollider>().type = diskCollect.GetComponent<ZoneCollider>().type;
            disk.GetComponent<MeshRenderer>().material = material;
            disk.GetComponent<Disk>().parentStack = this;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查参数对象是否和当前的区域属性相同。
    /// </summary>
    /// <param name="disk">检测对象。</param>
    /// <returns></returns>
    public bool SameColliderHanoiType(GameObject disk)
    {
        if (disk == null) return false;
        return disk.GetComponent<ZoneCollider>().type == diskCollect.GetComponent<ZoneCollider>().type;
    }

    /// <summary>
    /// 检查参数对象是否和当前的色彩属性相同。
    /// </summary>
    /// <param name="disk">检测对象。</param>
    /// <returns></returns>
    public bool SameDiskHanoiType(GameObject disk)
    {
        if (disk == null) return false;
        return disk.GetComponent<Disk>().type == diskCollect.GetComponent<ZoneCollider>().type;
    }

    /// <summary>
    /// 清空当前柱子中的所有对象。
    /// </summary>
    public void HanoiClear()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
        // and every child is visited.
        for (int i = 0; i < diskCollect.transform.childCount; i++)
        {
            Object.Destroy(diskCollect.transform.GetChild(i).gameObject);
        }
        Clear();
    }

    /// <summary>
    /// 用字符串的类型返回当前柱子的状态。
    /// </summary>
    /// <returns></returns>
    public string GetStackString()
    {
        // Stack.ToArray lists the top disk first, so 3 on 5 on 7 gives "3,5,7"; an empty peg gives
        // an empty string.
        object[] array = ToArray();

        string returnValue = string.Empty;
        for (int i = 0; i < array.Length; i++)
        {
            GameObject disk = array[i] as GameObject;
            int x = disk.GetComponent<Disk>().Index;
            if (i < array.Length - 1)
            {
                returnValue += x + ",";
            }
            else
            {
                returnValue += x + "";
            }
        }
        return returnValue;
    }

    /// <summary>
    /// 保存当前的状态属性。
    /// </summary>
    public void SaveStackData()
    {
        PlayerPrefs.SetString(PlayerData.Instance.GetDataKey(stackType), GetStackString());
    }
}
