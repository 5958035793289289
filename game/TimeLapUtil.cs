/*
 * Times named code sections. StartLap and StopLap bracket a section by key, and each finished
 * bracket adds one lap to that key's TimeLapData; GetReport and SaveReport turn the laps into
 * text. Every method works only when D.L is true; otherwise nothing is recorded and reports are
 * empty. The dictionary is static, so laps gather across all callers for the life of the process.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeLapUtil {

	private static Dictionary<string, TimeLapData> m_dicTimeData = new Dictionary<string, TimeLapData> ();

	public static void StartLap(string key)
	{
        if (D.L)
        {
            TimeLapData oTLD = null;
            // A repeated key reuses its entry, so laps from earlier brackets are kept and the new
            // lap is added to them.
            if (m_dicTimeData.ContainsKey(key))
            {
                oTLD = m_dicTimeData[key];
            }
            else
            {
                oTLD = new TimeLapData();
                m_dicTimeData.Add(key, oTLD);
            }

            oTLD.Start();
        }
	}
	
	public static void StopLap(string key)
	{
        if (D.L)
        {
            // An unknown key is ignored.
            if (m_dicTimeData.ContainsKey(key))
            {
                m_dicTimeData[key].Stop();
            }
        }
    }
	
	public static string GetReport(string key)
	{
        if (D.L)
        {
            if (m_dicTimeData.ContainsKey(key))
            {
                return m_dicTimeData[key].ToString();
            }
            else
                return string.Empty;
        }

        return string.Empty;
	}

	public static void SaveReport()
	{
        if (D.L)
        {
            // Writes one file per call, named with the current time, holding each key in angle
            // brackets followed by that key's lap report.
            string path = Application.persistentDataPath + "/timelap-" + System.DateTime.Now.ToString("u") + ".log";
            System.Text.StringBuilder sbData = new System.Text.StringBuilder();

            foreach (string key in m_dicTimeData.Keys)
            {
                sbData.Append("<");
                sbData.Append(key);
                sbData.Append(">\n");
                sbData.Append(m_dicTimeData[key].ToString());
            }

            System.IO.File.WriteAllText(path, sbData.ToString());
        }
	}
}

public class TimeLapData
{
	private System.Diagnostics.Stopwatch m_stopwatch;
	private List<System.TimeSpan> m_listLaps;

	public TimeLapData()
	{
        if (D.L)
        {
            m_stopwatch = new System.Diagnostics.Stopwatch();
            m_listLaps = new List<System.TimeSpan>();
        }
	}

	public void Start()
	{
        if (D.L)
        {
            // Reset clears the previous elapsed time, so each lap measures only this bracket.
            m_stopwatch.Reset();
            m_stopwatch.Start();
        }
    }

	public void Stop()
	{
        if (D.L)
        {
            // Only a running stopwatch is stopped, so a second Stop without a new Start adds no
            // lap.
            if (m_stopwatch.IsRunning)
            {
                m_stopwatch.Stop();
                m_listLaps.Add(m_stopwatch.Elapsed);
            }
        }
    }

	public double GetMeanTime()
	{
		double dTemp = 0d;

        if (D.L)
        {
            for (int i = 0; i < m_listLaps.Count; i++)
            {
                dTemp += m_listLaps[i].TotalMilliseconds;
            }
            // With no laps this is 0 divided by 0, which gives NaN.
            dTemp /= m_listLaps.Count;
        }

        return dTemp;
	}
	
	/// <summary>
	/// Lists every lap in milliseconds, comma separated, then the min, max and mean; for example,
	/// laps of 10 and 30 give 10,30 then Min: 10,Max: 30,Avg: 20.
	/// </summary>
	public override string ToString()
	{
        if (D.L)
        {
            System.Text.StringBuilder retLog = new System.Text.StringBuilder();
            double minTime = 10000d;
            double maxTime = 0d;
            double avgTime = 0d;
            for (int i = 0; i < m_listLaps.Count; i++)
            {
                if (i != 0)
                    retLog.Append(",");
                System.TimeSpan sTime = m_listLaps[i];

                if (minTime > sTime.TotalMilliseconds)
                    minTime = sTime.TotalMilliseconds;
                if (maxTime < sTime.TotalMilliseconds)
                    maxTime = sTime.TotalMilliseconds;

                avgTime += sTime.TotalMilliseconds;

                retLog.Append(sTime.TotalMilliseconds);
            }
            avgTime /= m_listLaps.Count;

            retLog.Append("\nMin: ");
            retLog.Append(minTime.ToString());
            retLog.Append(",Max: ");
            retLog.Append(maxTime.ToString());
            retLog.Append(",Avg: ");
            retLog.Append(avgTime.ToString());
            retLog.Append("\n");
            return retLog.ToString();
        }

        return string.Empty;
	}
}
