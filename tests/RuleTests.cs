/*
 * Checks the rules of the stack, player data and time types directly, with no scene loaded. The
 * tests change the shared PlayerData.Instance, so the Engine collection keeps them from running in
 * parallel with other tests in that collection.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on that need no scene.
/// </summary>
[Collection("Engine")]
public class RuleTests
{
    /// <summary>
    /// The stack orders disks by Index and sets the type on each disk's zone collider.
    /// </summary>
    private static GameObject NewDisk(int index)
    {
        GameObject disk = new GameObject("Disk", typeof(MeshRenderer), typeof(Disk), typeof(ZoneCollider));
        disk.GetComponent<Disk>().Index = index;
        return disk;
    }

    [Fact]
    public void AStackRefusesABiggerDiskOnASmallerAndSavesItsDisksTopFirst()
    {
        GameObject collect = new GameObject("DiskCollect", typeof(ZoneCollider));
        collect.GetComponent<ZoneCollider>().type = HanoiType.B;
        HanoiStack stack = new HanoiStack(collect, PlayerData.StackType.StackB, "StackB");
        Material material = new Material();
        Assert.True(stack.HanoiPush(NewDisk(3), material));
        Assert.True(stack.HanoiPush(NewDisk(2), material));
        // Disk 4 onto disk 2 is refused and leaves the stack unchanged, so disk 1 still goes on.
        Assert.False(stack.HanoiPush(NewDisk(4), material));
        Assert.True(stack.HanoiPush(NewDisk(1), material));
        Assert.Equal("1,2,3", stack.GetStackString());
        // The top is the last disk pushed, and the push gave its collider the stack's zone type.
        Assert.Equal(HanoiType.B, stack.HanoiPeek().GetComponent<ZoneCollider>().type);
    }

    [Fact]
    public void AnAchievementsTargetIsTheFirstStepAboveItsValue()
    {
        PlayerData.Instance.MoveTimes = 99;
        Assert.Equal(100, PlayerData.Instance.MoveTimesTarget);
        // At exactly 100 the target moves on to 200, never equal to the value.
        PlayerData.Instance.MoveTimes = 100;
        Assert.Equal(200, PlayerData.Instance.MoveTimesTarget);
        PlayerData.Instance.FirstCompleted = 0;
        Assert.Equal(5, PlayerData.Instance.FirstCompletedTarget);
    }

    [Fact]
    public void TheUnlockedLevelStaysWithinThreeToSixtyFour()
    {
        PlayerData.Instance.UnlockedLevel = 2;
        Assert.Equal(3, PlayerData.Instance.UnlockedLevel);
        PlayerData.Instance.UnlockedLevel = 65;
        Assert.Equal(64, PlayerData.Instance.UnlockedLevel);
        PlayerData.Instance.UnlockedLevel = 10;
        Assert.Equal(10, PlayerData.Instance.UnlockedLevel);
    }

    [Fact]
    public void SecondsPastADayAddToTheDays()
    {
        HanoiTime time = new HanoiTime();
        time.StringToTime("0,2,5");
        Assert.Equal(2, time.Days);
        Assert.Equal(5, time.Seconds);
        HanoiTime day = new HanoiTime();
        day.StringToTime("0,1,0");
        // SumTime returns one day plus one day without changing day, which still holds one day.
        Assert.Equal(2, day.SumTime(day, day).Days);
        // Adding 86407 seconds carries a full day: one day becomes two, with seven seconds left.
        day.Seconds += 86400 + 7;
        Assert.Equal(2, day.Days);
        Assert.Equal(7, day.Seconds);
    }
}
