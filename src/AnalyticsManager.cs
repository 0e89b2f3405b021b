/// <summary>
/// Takes custom event names for reporting; the method body does nothing with them.
/// </summary>
public class AnalyticsManager
{
    public static void ReportCustomEvent(string customEvent)
    {
    }
}
