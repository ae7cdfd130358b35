/*
 * Keeps a stamina count, Vim, that grows by one every addvimwaittime seconds up to vimmax. Vim and
 * the next unit's due time, timeunit, are both persisted through SettingUtility. Start credits
 * units earned while the app was closed. Update grants units as their due time passes and stores
 * the remaining seconds in addvimtime. SetNextAddVimTime sets the next due time, minus seconds
 * already carried in timeisgo. Awake sets the static Main and keeps the object across scene loads.
 */
using System;
using UnityEngine;

namespace FenriNex
{
	public class TimeManager : MonoBehaviour
	{
		private DateTime timeunit_main;
		private int timeisgo;
		private int vimmax = 60;
		public int addvimwaittime = 120;

		private static TimeManager main;
		public static TimeManager Main
		{
			get { return main; }
		}

		public int Vim
		{
			set
			{
				SettingUtility.SetUserPhysical(value, true);
			}
			get
			{
				return SettingUtility.GetUserPhysical();
			}
		}
		public int addvimtime
		{
			set
			{
				SettingUtility.SetAddVimTime(value);
			}
			get
			{
				return SettingUtility.GetAddVimTime();
			}
		}
		public DateTime timeunit
		{
			get
			{
				int year = SettingUtility.GetYear();
				// A stored year of 0 means no due time was saved, so the current moment is
				// returned without being written back.
				if(year==0)
				{
					timeunit_main = DateTime.Now;
				}
				else
				{
					int month = SettingUtility.GetMonth();
					int day = SettingUtility.GetDay();
					int hour = SettingUtility.GetHour();
					int minute = SettingUtility.GetMinute();
					int seconds = SettingUtility.GetSeconds();

					timeunit_main = new DateTime(year, month, day, hour, minute, seconds);
				}
				return timeunit_main;
			}
			set
			{
				timeunit_main = value;
				SettingUtility.SetYear(timeunit_main.Year);
				SettingUtility.SetMonth(timeunit_main.Month);
				SettingUtility.SetDay(timeunit_main.Day);
				SettingUtility.SetHour(timeunit_main.Hour);
				SettingUtility.SetMinute(timeunit_main.Minute);
				SettingUtility.SetSeconds(timeunit_main.Second);
				// Stored field by field to whole seconds, so sub-second parts are dropped, and
				// flushed with PlayerPrefs.Save.
				PlayerPrefs.Save();
			}
		}



		//初始化. 判断时间差可获得本次登录体力值
		void Awake()
		{
			main = this;
			DontDestroyOnLoad(gameObject);//设置为跨场景保存

		}

		void Start()
		{
			if ((int)(DateTime.Now - timeunit).TotalSeconds > 0)
			{
				// timeunit is when the next unit was due, so that unit is granted too; the units
				// earned while closed stop at vimmax, and stamina already above it is kept.
				Vim = Mathf.Max(Vim, Mathf.Min(vimmax, Vim + 1 + ((int)(DateTime.Now - timeunit).TotalSeconds / addvimwaittime)));
				// Example with wait 120, a due time 250 seconds past and Vim 10: Vim becomes 13
				// and timeisgo 250 % 120 = 10, so the next unit is due in 110 seconds.
				if (Vim < vimmax)
				{
					timeisgo = (int)(DateTime.Now - timeunit).TotalSeconds % addvimwaittime;
				}
			}
			else
			{
				// Due time still ahead: e.g. 30 seconds left with wait 120 gives timeisgo 90, so
				// SetNextAddVimTime keeps the same 30-second wait.
				timeisgo = (addvimwaittime - (int)(timeunit - DateTime.Now).TotalSeconds) % addvimwaittime;
			}
			SetNextAddVimTime();
		}

		void Update()
		{
			if (Vim < vimmax)
			{
				// Counts down to the saved due time; at zero or below one unit is granted and a
				// full new wait begins.
				int diffseconds = (int)(timeunit - DateTime.Now).TotalSeconds;
				if (diffseconds <= 0)
				{
					Vim++;
					SetNextAddVimTime();
				}
				else
				{
					addvimtime = diffseconds;
				}
			}
			else
			{
				// At the cap the countdown exposed through addvimtime is zero.
				addvimtime = 0;
			}
		}

		//设置下次加体力时间
		public void SetNextAddVimTime()
		{
			timeunit = DateTime.Now.AddSeconds(addvimwaittime - timeisgo);
			// timeisgo shortens only the first wait after Start and is then cleared.
			if (timeisgo != 0)
			{
				timeisgo = 0;
			}

		}


		//计算时间差（秒）
		public int GetSubSeconds(DateTime startTimer, DateTime endTimer)
		{
			TimeSpan startTime = new System.TimeSpan(startTimer.Ticks);
			TimeSpan endTime = new TimeSpan(endTimer.Ticks);

			// Duration makes the argument order irrelevant, and the cast truncates to whole
			// seconds.
			TimeSpan ts = endTime.Subtract(startTime).Duration();
			return (int)ts.TotalSeconds;
		}

		//返回00:00格式 同放2个*则00:00:00格式  可填秒数10 或 100 等
		public string FormatTime(float seconds)
		{
			// seconds is rounded to an int; e.g. 3725 gives "01:02:05", 125 gives "02:05" and 5
			// gives "00:05".
			TimeSpan ts = new System.TimeSpan(0, 0, System.Convert.ToInt32(seconds));
			string sTime = "";
			if (ts.Hours > 0)
			{
				sTime = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
			}
			if (ts.Hours == 0 && ts.Minutes > 0)
			{
				sTime = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
			}
			if (ts.Hours == 0 && ts.Minutes == 0)
			{
				sTime = "00:" + ts.Seconds.ToString("00");
			}
			return sTime;
		}
	}
}
