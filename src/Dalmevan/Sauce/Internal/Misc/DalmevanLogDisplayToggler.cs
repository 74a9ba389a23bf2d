namespace Dalmevan.Sauce.Internal.Misc
{
    using UnityEngine;

    public static class DalmevanLogDisplayToggler
    {
        private const string TAG = "DalmevanLogDisplayToggler";
        private const float targetTouchTime = 3f;
        private const int targetTouchAmount = 5;
        
        static int touchAmount;
        static float touchTime;

        /// <summary>
        /// Allows user to re-enable/diable Mopub Logs
        /// 
        /// Triggers from 5 consecutive taps within a 3 second period
        /// </summary>
        public static void ToggleLogsButtonClicked()
        {
            if (touchAmount == 0)
                touchTime = Time.time;

            if (Time.time - touchTime > targetTouchTime)
            {
                DalmevanLog.Log(TAG, "Ran out of time, try again");
                touchAmount = 0;
                return;
            }

            touchAmount++;
            DalmevanLog.Log(TAG, $"touches: {touchAmount}/{targetTouchAmount} timeLeft: {Time.time - touchTime}/{targetTouchTime}");
            if (touchAmount >= targetTouchAmount)
            {
                ToggleUnityLogs();
                touchAmount = 0;
            }
        }

        private static void ToggleUnityLogs()
        {
#if !UNITY_EDITOR
        DalmevanLog.Log(TAG, $"Restart app to update enable/disable of Mopub Logs");
#endif

            if (DalmevanLog.IsLogsEnabled())
            {
                DalmevanLog.DisableLogs();
            }
            else
            {
                DalmevanLog.EnableLogs();
            }
        }
    }
}
