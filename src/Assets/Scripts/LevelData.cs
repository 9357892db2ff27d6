/*
 * Holds one level's progress counters, most of them backed directly by PlayerPrefs. Each getter
 * reads the stored value again under a key from PlayerData.Instance.GetDataKey, and each setter
 * writes straight back, so the private fields only mirror the last value read or written. Elapsed
 * time is loaded once in the constructor and then kept in memory, next to an unsaved timer held
 * only in memory. Peg and locked-disk references are plain in-memory properties, and
 * SaveLockStackData stores only the names of the two lock-related stacks.
 */
using UnityEngine;
using SuperLibrary.ToolKit.Unity;

/// <summary>
/// 关卡数据类，所有的状态保存都在这个类。
/// </summary>
public class LevelData
{
    public LevelData()
    {
        ElapsedTime = new HanoiTime();
        // The default "0,0,0" lets a fresh save parse as zero time; PlayerData.Instance must be
        // usable before a LevelData is constructed.
        ElapsedTime.StringToTime(PlayerPrefs.GetString(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.ElapsedTime), "0,0,0"));

        // Starts at zero and is never written to PlayerPrefs by this class.
        UnSavedElapsedTime = new HanoiTime();
    }

    private int completedDisk;
    /// <summary>
    /// 已经完成的盘子，重载项。
    /// </summary>
    public int CompletedDisk
    {
        get
        {
            // Reads go to PlayerPrefs every time, so a value stored elsewhere under the same key
            // is seen here.
            completedDisk = PlayerPrefs.GetInt(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.CompletedDisk), 0);
            return completedDisk;
        }
        set
        {
            completedDisk = value;
            PlayerPrefs.SetInt(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.CompletedDisk), completedDisk);
        }
    }

    private float currentEnergy;
    /// <summary>
    /// 能量值，重载项。
    /// </summary>
    public float CurrentEnergy
    {
        get
        {
            // With no stored value the getter returns PlayerData.FullEnergy, so a new save starts
            // with full energy.
            currentEnergy = PlayerPrefs.GetFloat(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.CurrentEnergy), PlayerData.FullEnergy);
            return currentEnergy;
        }
        set
        {
            currentEnergy = value;
            PlayerPrefs.SetFloat(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.CurrentEnergy), currentEnergy);
        }
    }
    /// <summary>
    /// 时间戳，重载项。
    /// </summary>
    public HanoiTime ElapsedTime { set; get; }

    /// <summary>
    /// 未保存的进行中的时间，重载项。
    /// </summary>
    public HanoiTime UnSavedElapsedTime { get; set; }

    /// <summary>
    /// 选项数，重载项。
    /// </summary>
    private int unlockTimes;
    public int UnlockTimes
    {
        get
        {
            unlockTimes = PlayerPrefs.GetInt(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.UnlockTimes), 0);
            return unlockTimes;
        }
        set
        {
            unlockTimes = value;
            PlayerPrefs.SetInt(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.UnlockTimes), unlockTimes);
        }
    }

    /// <summary>
    /// 未保存的选项数，重载项。
    /// </summary>
    private int unSavedUnlockTimes;
    public int UnSavedUnlockTimes
    {
        get
        {
            unSavedUnlockTimes = PlayerPrefs.GetInt(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.UnSavedUnlockTimes), 0);
            return unSavedUnlockTimes;
        }
        set
        {
            unSavedUnlockTimes = value;
            PlayerPrefs.SetInt(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.UnSavedUnlockTimes), unSavedUnlockTimes);
        }
    }

    /// <summary>
    /// 移动次数，重载项。
    /// </summary>
    private int elapsedStep;
    public int ElapsedStep
    {
        get
        {
            elapsedStep = PlayerPrefs.GetInt(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.ElapsedStep), 0);
            return elapsedStep;
        }
        set
        {
            elapsedStep = value;
            PlayerPrefs.SetInt(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.ElapsedStep), elapsedStep);
        }
    }



    /// <summary>
    /// 未保存的进行中的移动次数，重载项。
    /// </summary>
    private int unSavedElapsedStep;
    /// <summary>
    /// Stored in PlayerPrefs on every set under its own key, like ElapsedStep, and kept until
    /// UnSavedReset sets it to 0.
    /// </summary>
    public int UnSavedElapsedStep
    {
        get
        {
            unSavedElapsedStep = PlayerPrefs.GetInt(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.UnSavedElapsedStep), 0);
            return unSavedElapsedStep;
        }
        set
        {
            unSavedElapsedStep = value;
            PlayerPrefs.SetInt(PlayerData.Instance.GetDataKey(PlayerData.InfoBarKey.UnSavedElapsedStep), unSavedElapsedStep);
        }
    }

    /// <summary>
    /// 已解锁对象的零件，重载项。
    /// </summary>
    public GameObject LockedDisk { set; get; }

    /// <summary>
    /// 解锁对象部分的零件。
    /// </summary>
    public HanoiStack LockedStack { get; set; }

    /// <summary>
    /// 未被解锁对象的零件。
    /// </summary>
    public HanoiStack UnlockStack { set; get; }

    /// <summary>
    /// 储存的解锁对象零件。
    /// </summary>
    public void SaveLockStackData()
    {
        // These keys use the plain MiscKey name instead of GetDataKey as the other entries do; a
        // missing stack is stored as the text "null".
        PlayerPrefs.SetString(PlayerData.MiscKey.LockedStack.ToString(), LockedStack != null ? LockedStack.name : "null");
        PlayerPrefs.SetString(PlayerData.MiscKey.UnlockStack.ToString(), UnlockStack != null ? UnlockStack.name : "null");
    }

    /// <summary>
    /// 未保存的临时状态全部回滚。
    /// </summary>
    public void UnSavedReset()
    {
        // The two integer counters are written to PlayerPrefs as 0 by their setters, while the
        // timer is only reset in memory.
        UnSavedElapsedStep = 0;
        UnSavedElapsedTime.Reset();
        UnSavedUnlockTimes = 0;
    }

    private bool diskLocked;
    /// <summary>
    /// 解锁功能是否可以被使用。
    /// </summary>
    public bool DiskLocked
    {
        get
        {
            // Stored as an int: 0 reads as false and any other value as true; the setter writes 1
            // or 0.
            diskLocked = PlayerPrefs.GetInt(PlayerData.Instance.GetDataKey(PlayerData.MiscKey.DiskLocked), 0) == 0 ? false : true;
            return diskLocked;
        }
        set
        {
            diskLocked = value;
            PlayerPrefs.SetInt(PlayerData.Instance.GetDataKey(PlayerData.MiscKey.DiskLocked), !diskLocked ? 0 : 1);
        }
    }

    /// <summary>
    /// 柱子A零件。
    /// </summary>
    public HanoiStack StackA { get; set; }

    /// <summary>
    /// 柱子B零件。
    /// </summary>
    public HanoiStack StackB { get; set; }

    /// <summary>
    /// 柱子C零件。
    /// </summary>
    public HanoiStack StackC { get; set; }

}
