/// <summary>
/// 一个时间类，年、天和秒。
/// </summary>
public class HanoiTime
{
    private int years;
    /// <summary>
    /// 年。
    /// </summary>
    public int Years
    {
        set
        {
            years = value;
        }
        get
        {
            return years;
        }
    }

    private int days;
    /// <summary>
    /// 天。
    /// </summary>
    public int Days
    {
        set
        {
            days = value;
        }
        get
        {
            return days;
        }
    }

    private int seconds;
    /// <summary>
    /// 秒，注意使用一天的秒单位修改。
    /// </summary>
    public int Seconds
    {
        set {
            // Setting Seconds carries whole days into days and then recomputes years from the
            // total days, replacing any earlier years value. For example, 90000 keeps 3600 seconds
            // and adds 1 day, and if days then reaches 366, years becomes 1.
            seconds = value % 86400;
            days += UnityEngine.Mathf.FloorToInt(value / 86400);
            years = UnityEngine.Mathf.FloorToInt(days / 365);
        }
        get
        {
            return seconds;
        }
    }

    /// <summary>
    /// 归零化时间。
    /// </summary>
    public void Reset()
    {
        // Seconds is set last, and its setter recomputes years from days, which is already 0.
        Years = 0;
        Days = 0;
        Seconds = 0;
    }

    /// <summary>
    /// 联加两个时间。
    /// </summary>
    /// <param name="A">时间A。</param>
    /// <param name="B">时间B。</param>
    /// <returns></returns>
    public HanoiTime SumTime(HanoiTime A, HanoiTime B)
    {
        HanoiTime r = new HanoiTime();
        r.Years = A.Years + B.Years;
        r.Days = A.Days + B.Days;
        // Because Seconds is assigned last, its carry adds to the summed days, and years is then
        // recomputed from those days, replacing the summed Years.
        r.Seconds = A.Seconds + B.Seconds;
        return r;
    }

    /// <summary>
    /// 把参数联加到当前时间上。
    /// </summary>
    /// <param name="addTime">要联加的时间。</param>
    public void AddTime(HanoiTime addTime)
    {
        Years += addTime.Years;
        Days += addTime.Days;
        // Seconds += goes through the setter, so overflow carries into days and years as in
        // SumTime.
        Seconds += addTime.Seconds;
    }

    /// <summary>
    /// 将字符串形式转化成时间。
    /// </summary>
    /// <param name="strTime"></param>
    public void StringToTime(string strTime)
    {
        string[] dates = strTime.Split(',');
        // Expects "years,days,seconds" as TimeToString writes it; fewer than three fields throws
        // IndexOutOfRangeException, and non-numeric text throws FormatException.
        Years = System.Convert.ToInt32(dates[0]);
        Days = System.Convert.ToInt32(dates[1]);
        Seconds = System.Convert.ToInt32(dates[2]);
    }

    /// <summary>
    /// 将时间转化为字符串形式。
    /// </summary>
    /// <returns></returns>
    public string TimeToString()
    {
        return Years.ToString() + "," + Days.ToString() + "," + Seconds.ToString();
    }
}
