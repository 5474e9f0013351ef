/*
 * Keeps one lazily created shared instance, made on the first read of Instance, and forwards named
 * progression start and complete events to GameAnalytics.
 */
using GameAnalyticsSDK;

public class GA_TestLogEvents
{
    private static GA_TestLogEvents instance;

    public static GA_TestLogEvents Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GA_TestLogEvents();
            }
            return instance;
        }
    }

    public void GameAnalyticeEventStart(string name)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, name);
    }

    public void GameAnalyticeEventEnd(string name)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, name);
    }
}
