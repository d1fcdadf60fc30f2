/*
 * Schedules two local notifications through Komunikacija: a daily one and a Saturday one. Each
 * gets text from xmlParser.VratiMiTekst for a number drawn from 47, 48 or 49. ScheduleAllNotifs
 * unschedules both IDs before scheduling them again. On Friday the daily one fires in three days
 * and the Saturday one in one day. On other days the daily one fires in 24 hours with a number
 * different from the last saved one, and the Saturday delay comes from the weekday table. Each run
 * logs the daily number to Firebase.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NotificationController : MonoBehaviour
{
    private const int EVERYDAY_NOTIF_ID = 1000;
    private const int SATURDAY_NOTIF_ID = 1001;
    /// <summary>
    /// Seconds in one day, 24 * 3600.
    /// </summary>
    private const int TIME_FOR_DAILY_NOTIF = 86400;
    /// <summary>
    /// Not const: the non-Friday branch sets it to the days left until Saturday.
    /// </summary>
    private int TIME_FOR_SATURDAY_NOTIF = 7 * 86400;

    private int[] AllowedValues = { 47, 48, 49 };
    private System.Random rand = new System.Random();


    /// <summary>
    /// Picks each of the three allowed values with equal chance.
    /// </summary>
    private int GetRandomNumber()
    {
        return AllowedValues[rand.Next(AllowedValues.Length)];
    }

    public void ScheduleAllNotifs()
    {

        GameObject localizationObj = GameObject.Find("Localization");
        var today = DateTime.Now.DayOfWeek;
        
        if (today == DayOfWeek.Friday)
        {
            UnscheduleAllNotifs();
            int todayRandomNumber = GetRandomNumber();
            // On Friday the weekday table is not used: daily text in three days, Saturday text in
            // 86400 seconds.
            int todaySecondstoTrigger = 3 * 86400;
            SqueduleNotif(EVERYDAY_NOTIF_ID, localizationObj.transform.GetComponent<xmlParser>().VratiMiTekst(todayRandomNumber), todaySecondstoTrigger);

            // Okini subotnju notifikaciju
            int saturadyRandomNumber = GetRandomNumber();
            SqueduleNotif(SATURDAY_NOTIF_ID, localizationObj.transform.GetComponent<xmlParser>().VratiMiTekst(saturadyRandomNumber), 1 * 86400);

            // Only the daily number is logged; the Saturday pick is not recorded.
            Komunikacija._instance.LogOnFirebase("notif_" + todayRandomNumber + "_Prikazana");
        }
        else
        {
            UnscheduleAllNotifs();

            int todayRandomNumber = GetRandomNumber();

            int lastRandomNumberForDailyNotification = PlayerPrefs.GetInt("lastRandomNumberForDailyNotification");
            // GetInt returns 0 when unset, which is not an allowed value, so the first run keeps
            // any pick. Otherwise each redraw has a 2 in 3 chance to differ.
            if (lastRandomNumberForDailyNotification == todayRandomNumber)
            {
                while (lastRandomNumberForDailyNotification == todayRandomNumber)
                {
                    todayRandomNumber = GetRandomNumber();
                }
            }

            int todaySecondstoTrigger = 0;

            // Saved so the next non-Friday run can compare against it.
            PlayerPrefs.SetInt("lastRandomNumberForDailyNotification", todayRandomNumber);

            // Okini dnevnu notifikaciju
            SqueduleNotif(EVERYDAY_NOTIF_ID, localizationObj.transform.GetComponent<xmlParser>().VratiMiTekst(todayRandomNumber), TIME_FOR_DAILY_NOTIF);

            // Okini subotnju notifikaciju
            switch (today)
            {
                // Days from today until Saturday. For example, Wednesday gives 3 * 86400 = 259200
                // s. Saturday waits the whole week; Sunday falls to the default of six days.
                case DayOfWeek.Monday:
                    TIME_FOR_SATURDAY_NOTIF = 5 * 86400;
                    break;
                case DayOfWeek.Tuesday:
                    TIME_FOR_SATURDAY_NOTIF = 4 * 86400;
                    break;
                case DayOfWeek.Wednesday:
                    TIME_FOR_SATURDAY_NOTIF = 3 * 86400;
                    break;
                case DayOfWeek.Thursday:
                    TIME_FOR_SATURDAY_NOTIF = 2 * 86400;
                    break;
                case DayOfWeek.Friday:
                    TIME_FOR_SATURDAY_NOTIF = 8 * 86400;
                    break;
                case DayOfWeek.Saturday:
                    TIME_FOR_SATURDAY_NOTIF = 7 * 86400;
                    break;
                default:
                    TIME_FOR_SATURDAY_NOTIF = 6 * 86400;
                    break;
            }

            // Drawn on its own, so it may equal the daily number.
            int saturadyRandomNumber = GetRandomNumber(); 
            SqueduleNotif(SATURDAY_NOTIF_ID, localizationObj.transform.GetComponent<xmlParser>().VratiMiTekst(saturadyRandomNumber), TIME_FOR_SATURDAY_NOTIF);

            Komunikacija._instance.LogOnFirebase("notif_" + todayRandomNumber + "_Prikazana");
        }
       
    }

    private void UnscheduleAllNotifs()
    {
        UnSqueduleNotif(EVERYDAY_NOTIF_ID);
        UnSqueduleNotif(SATURDAY_NOTIF_ID);
    }


    /// <summary>
    /// Forwards to Komunikacija._instance, which must exist before any scheduling or unscheduling.
    /// </summary>
    void SqueduleNotif(int notifID, string notifText, int seconds)
    {
        Komunikacija._instance.SqueduleNotif(notifID, notifText, seconds);
    }

    void UnSqueduleNotif(int notifID)
    {
        Komunikacija._instance.UnSqueduleNotif(notifID);
    }
}
