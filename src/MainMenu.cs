/*
 * Runs the main menu screen. On first launch, detected by the missing PlayerName key, it writes a
 * full default save: random names for the player and two companions, starting stats, equipment,
 * owned items, zeroed build flags and settings. It then schedules a repeating local notification.
 * StartGame plays a sound and loads scene 1 through LevelChanger. Exit stores the current listener
 * volume under Sound before quitting.
 */
using Assets.SimpleAndroidNotifications;
using Assets.SimpleAndroidNotifications.Data;
using Assets.SimpleAndroidNotifications.Enums;
using Assets.SimpleAndroidNotifications.Helpers;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainMenu : MonoBehaviour 
{
    public RandomNames randomNames;
    public AudioClip startSound;

	// Use this for initialization
	void Awake()
    {
        // PlayerName is the first-run marker, so if that key is deleted, every key below is
        // overwritten on the next Awake.
        if (!PlayerPrefs.HasKey("PlayerName"))
        {
            PlayerPrefs.SetString("PlayerName", randomNames.names[UnityEngine.Random.Range(0, randomNames.names.Length)]);
            PlayerPrefs.SetString("Comp1Name", randomNames.names[UnityEngine.Random.Range(0, randomNames.names.Length)]);
	        PlayerPrefs.SetString("Comp2Name", randomNames.names[UnityEngine.Random.Range(0, randomNames.names.Length)]);
            PlayerPrefs.SetInt("Point", 1);
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetFloat("Experience", 0);
            PlayerPrefs.SetInt("Strength", 5);
            PlayerPrefs.SetInt("Health", 100);
            PlayerPrefs.SetInt("Food", 100);
            PlayerPrefs.SetInt("EquipSpell1", 0);
            PlayerPrefs.SetInt("EquipSpell2", 1);
            PlayerPrefs.SetInt("EquipSkin", 6);
            for (int i = 0; i < 9; i++)
            {
                // The owned indices 0, 1 and 6 match the values stored in EquipSpell1, EquipSpell2
                // and EquipSkin.
                PlayerPrefs.SetInt("Item" + i, i == 0 || i == 1 || i == 6 ? 1 : 0);
            }
            PlayerPrefs.SetInt("Comp1EquipSkin", 0);
	        PlayerPrefs.SetInt("Comp2EquipSkin", 0);
            for (int i = 0; i < 6; i++)
            {
                // Each companion starts owning only item 0, the same index stored in its EquipSkin
                // key.
                PlayerPrefs.SetInt("Comp1Item" + i, i == 0 ? 1 : 0);
                PlayerPrefs.SetInt("Comp2Item" + i, i == 0 ? 1 : 0);
            }
            PlayerPrefs.SetInt("Gold", 0);
            PlayerPrefs.SetInt("QuestActive", 0);
            
            for (int i = 0; i < 20; i++)
            {
                PlayerPrefs.SetInt("Build" + i, 0);
            }
            PlayerPrefs.SetFloat("Sound", 1);
            PlayerPrefs.SetInt("Shadow", 1);
            PlayerPrefs.SetInt("Quality", 1);
            // Scheduled only inside the first-run branch. It first fires after 12 hours, then
            // repeats every 12 hours.
            SetNotification();
	   
	   }
	}

    void SetNotification()
    {
        var notificationParams = new NotificationParams
        {
            Id = NotificationIdHandler.GetNotificationId(),
            Delay = TimeSpan.FromHours(12),
            Title = "Get Free 50 Gold",
            Message = "Play Now",
            Ticker = "Get Free 50 Gold",
            Sound = true,
            Vibrate = false,
            Light = false,
            SmallIcon = NotificationIcon.Skull,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon",
            ExecuteMode = NotificationExecuteMode.Exact,
            CallbackData = "CallBack",
            Repeat = true,
            RepeatInterval = TimeSpan.FromHours(12),
        };

        NotificationManager.SendCustom(notificationParams);
    }

    public void StartGame()
    {
        GetComponent<AudioSource>().PlayOneShot(startSound);
        GetComponent<LevelChanger>().LoadLevel(1);
    }

    public void Exit()
    {
        // The volume is saved only on this exit path.
        PlayerPrefs.SetFloat("Sound", AudioListener.volume);
        Application.Quit();
    }
    public void Welvavel()
    {
        Application.OpenURL("https://videos.example/user/channel001");
    }

}
