/*
 * Counts down to a target time and shows it on a shared UI label. CompareTwoDates subtracts the
 * current UTC time from the target and restarts StartCounting, which splits the span into days,
 * hours, minutes and seconds and decrements them by hand once per second. The label stays green
 * while time remains and turns red with CLOSED once the count reaches zero or goes negative.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SeasonScript : MonoBehaviour 
{
	private DateTime departure;
	private DateTime arrival;
	
	public static SeasonScript TheSeasons;

	public string currentSeasonId = "1";

	private int RemainingDays;
	private int RemainingHours;
	private int RemainingMinutes;
	private int RemainingSeconds;

	void Awake()
	{
		// The latest instance to wake becomes the static reference that other code reaches through
		// TheSeasons.
		TheSeasons = this;
	}

	public void CompareTwoDates(int year, int month, int day, int hour, int minute, int seconds)
	{
		arrival = new DateTime(year, month, day, hour, minute, seconds);
		departure = DateTime.UtcNow;
		TimeSpan remaining = arrival - departure;
		// Stopping by name ends a countdown started by an earlier call, so only one coroutine
		// updates the label.
		StopCoroutine("StartCounting");
		StartCoroutine("StartCounting", remaining);
	}

	IEnumerator StartCounting(TimeSpan travelTimeRemained)
	{
		RemainingDays = travelTimeRemained.Days;
		RemainingHours = travelTimeRemained.Hours;
		RemainingMinutes = travelTimeRemained.Minutes;
		RemainingSeconds = travelTimeRemained.Seconds;

		while (true)
		{
			yield return new WaitForSeconds(1f);

			RemainingSeconds--;
			// Minutes drop when seconds wrap below 0.
			if (RemainingSeconds < 0)
			{
				RemainingSeconds = 59;
				RemainingMinutes--;
			}

			if (RemainingMinutes < 0)
			{
				RemainingMinutes = 59;
				RemainingHours--;
			}

			// Borrows a day once the clock reads exactly zero: 1 day 00:00:00 becomes 0 days
			// 23:59:59.
			if (RemainingDays > 0 && RemainingHours == 0 && RemainingMinutes == 0 && RemainingSeconds == 0)
			{
				RemainingDays--;
				RemainingHours = 23;
				RemainingMinutes = 59;
				RemainingSeconds = 59;
			}

			if (RemainingDays == 0 && RemainingHours == 0 && RemainingMinutes == 0 && RemainingSeconds == 0)
				break;

			// A past target gives negative parts, so the loop ends after its first second and
			// shows CLOSED.
			if (RemainingDays < 0 || RemainingHours < 0 || RemainingMinutes < 0 || RemainingSeconds < 0)
				break;

			if (UI_NEW_CONTROLLER.MyUI && UI_NEW_CONTROLLER.MyUI.SeasonTimeLeft)
			{
				// Example: 3 days, 7 h, 5 min shows "OPEN: - 3 DAYS 07:05 HOURS"; seconds are
				// counted but not shown.
				UI_NEW_CONTROLLER.MyUI.SeasonTimeLeft.color = Color.green;
				// Single-digit hours and minutes are shown with a leading zero.
				if (RemainingHours > 9 && RemainingMinutes > 9)
				{
					UI_NEW_CONTROLLER.MyUI.SeasonTimeLeft.text = "OPEN: - " + RemainingDays + " DAYS " + RemainingHours + ":" + RemainingMinutes + " HOURS";
				}
				else if (RemainingHours < 10 && RemainingMinutes > 9)
				{
					UI_NEW_CONTROLLER.MyUI.SeasonTimeLeft.text = "OPEN: - " + RemainingDays + " DAYS 0" + RemainingHours + ":" + RemainingMinutes + " HOURS";
				}
				else if (RemainingHours < 10 && RemainingMinutes < 10)
				{
					UI_NEW_CONTROLLER.MyUI.SeasonTimeLeft.text = "OPEN: - " + RemainingDays + " DAYS 0" + RemainingHours + ":0" + RemainingMinutes + " HOURS";
				}
				else if (RemainingHours > 9 && RemainingMinutes < 10)
				{
					UI_NEW_CONTROLLER.MyUI.SeasonTimeLeft.text = "OPEN: - " + RemainingDays + " DAYS " + RemainingHours + ":0" + RemainingMinutes + " HOURS";
				}
			}
		}

		if (UI_NEW_CONTROLLER.MyUI)
		{
			UI_NEW_CONTROLLER.MyUI.SeasonTimeLeft.color = Color.red;
			UI_NEW_CONTROLLER.MyUI.SeasonTimeLeft.text = "CLOSED";
		}
	}
}
