/*
 * Computes the payout for a rewarded video from the seconds since the last recorded show, and
 * keeps that time in PlayerPrefs as a string. With no recorded time the reward is the maximum.
 * Otherwise it grows quadratically from minReward and is capped at maxReward, which it reaches at
 * 600 seconds.
 */
using UnityEngine;

public static class RewardController
{
    static long lastTime;

    public static int maxReward = 500;
    public static int minReward = 10;
    static float maxTime = 600f;
    
    public static int GetReward(bool saveTime)
    {
        int curReward = minReward;

        Debug.Log("last time: " + lastTime + ", time now in seconds: " + GetTimeNowInSeconds());

        // lastTime 0 means no show was recorded, which is also what LoadLastShowTime sets without
        // a key; that case pays maxReward.
        if (lastTime != 0)
        {
            long timeSec = GetTimeNowInSeconds() - lastTime;
            Debug.Log("seconds: " + timeSec);

            if (timeSec >= maxTime)
            {
                curReward = maxReward;
            }
            else
            {
                // Example: 300 s gives a factor of 11.04, which squared is about 121.9 and
                // truncates to 121, so the reward is 10 + 121 = 131. At 599 s the reward is 495,
                // and from 600 s on it is 500.
                float factor = 0.0368f * timeSec;
                Debug.Log("seconds: " + timeSec + "; factor: " + factor);

                curReward += (int)(Mathf.Pow(factor, 2f));

                if (curReward > maxReward)
                {
                    curReward = maxReward;
                }
            }
        }
        else
        {
            curReward = maxReward;
        }

		// With saveTime false the reward is only previewed and the clock is not reset.
		if (saveTime)
		{  
           lastTime = GetTimeNowInSeconds();
		}

        return curReward;
    }

	public static void SaveLastShowTime()
	{
		// Writes to PlayerPrefs without calling PlayerPrefs.Save here.
		PlayerPrefs.SetString("LastShowTime", lastTime.ToString());
	}

	public static void LoadLastShowTime()
	{
		if (PlayerPrefs.HasKey("LastShowTime"))
		{
			// A stored string that is not a number makes long.Parse throw.
			lastTime = long.Parse(PlayerPrefs.GetString("LastShowTime"));
		}
		else
		{
			lastTime = 0;
		}
	}

	public static long GetTimeNowInSeconds()
	{
		// Seconds since a fixed reference date in local time from DateTime.Now, so clock or
		// time-zone changes shift the elapsed value GetReward sees.
		System.DateTime refDate = new System.DateTime(2000, 1, 1);

		System.DateTime time = System.DateTime.Now;
		return (long)(time - refDate).TotalSeconds;
	}
}
