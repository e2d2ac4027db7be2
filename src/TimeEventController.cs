/*
 * Grants the daily reward at most once per local calendar day, storing that day in PlayerData
 * before calling back true.
 */
using System;

public class TimeEventController
{
    public static TimeEventController Instance { get; } = new TimeEventController();

    public void CheckDailyReward(Action<bool> callback)
    {
        var today = DateTime.Now.Date;
        var date = PlayerData.DailyRewardDate;
        // Only dates are compared. A reward taken at 23:59 and a check at 00:01 the next day gives
        // true.
        if (date == null || date.Value.Date < today)
        {
            PlayerData.DailyRewardDate = today;
            callback(true);
        }
        else
        {
            callback(false);
        }
    }
}
