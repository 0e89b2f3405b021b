using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Records the UTC time on suspend and reports the seconds elapsed on resume or next launch.
/// </summary>
public class TimeManager : SingletonBehaviour<TimeManager>
{
    public static Action<int> OnApplicationUnpaused;
    public static Action OnApplicationPaused;

    public int SecondsSinceSuspend { get; private set; }

    public override void Awake()
    {
        base.Awake();

        if (PlayerPrefs.HasKey("SuspendTimeStamp")) // app was suspended before
        {
            DateTime _suspendTimeStamp = ConvertStringToDateTime(PlayerPrefs.GetString("SuspendTimeStamp"));
            // A saved stamp from a previous session gives the time spent closed before this
            // launch.
            SecondsSinceSuspend = SecondsBetweenDateTimes(DateTime.UtcNow, _suspendTimeStamp);
        }
    }

    public void SaveCurrentTimeStamp()
    {
        // Stored in the invariant culture's format and read back the same way, so a change of the
        // device's language or region in between does not change its meaning.
        PlayerPrefs.SetString("SuspendTimeStamp", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
    }

    int SecondsBetweenDateTimes(DateTime dt1, DateTime dt2)
    {
        return (int)((dt1 - dt2).TotalSeconds);
    }

    DateTime ConvertStringToDateTime(string str)
    {
        // No stamp saved yet counts as now, giving zero seconds.
        if (str == String.Empty)
            return System.DateTime.UtcNow;

        return Convert.ToDateTime(str, CultureInfo.InvariantCulture);
    }

    public void OnApplicationPause(bool paused)
    {
        // Listeners are told before the stamp is saved.
        if (paused)
        {
			if (OnApplicationPaused != null)
            	OnApplicationPaused();

            SaveCurrentTimeStamp();
        }
        else
        {
            // Done for upon the first initial launch, which does not actually mean its been suspended. But is paused on the first frame.
            if (PlayerPrefsX.GetBool("IsFirstLaunchEver", true) == true)
            {
                PlayerPrefsX.SetBool("IsFirstLaunchEver", false);
                return;
            }
            SecondsSinceSuspend = SecondsBetweenDateTimes(DateTime.UtcNow, ConvertStringToDateTime(PlayerPrefs.GetString("SuspendTimeStamp")));
            if (OnApplicationUnpaused != null)
                OnApplicationUnpaused(SecondsSinceSuspend);
        }
    }
}
