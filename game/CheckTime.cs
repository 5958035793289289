/*
 * Times code between paired Start and End calls, keyed by a tag in one static dictionary shared by
 * all callers. Start records the current time unless the tag is already open; End logs the elapsed
 * seconds and drops the tag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CheckTime {
    private static Dictionary<string, DateTime>  m_dicStartDate = new Dictionary<string, DateTime>();

    // start
    public static void Start(string tag)
    {
        DateTime dt = DateTime.Now;
        if (m_dicStartDate.ContainsKey(tag))
        {
            if (D.L) Debug.LogError("Already contain tag="+ tag);
            return;
        }
        else
        {
            m_dicStartDate.Add(tag, dt);
            if (D.L) Debug.LogError("["+tag+"] start dt = "+ dt);
        }
    }

    public static void End(string tag)
    {
        if (!m_dicStartDate.ContainsKey(tag))
        {
            if (D.L) Debug.LogError("Notfound key. tag="+tag);
            return;
        }
        DateTime startDate = m_dicStartDate[tag];
        TimeSpan diff = DateTime.Now - startDate;

        if (D.L) Debug.LogError("[" + tag + "]ElaspedTIme= "+diff.TotalSeconds+ ",    start dt = "+startDate+", end dt = "+DateTime.Now);
        // Removing the entry lets the same tag be timed again, while an End with no matching Start
        // only logs.
        m_dicStartDate.Remove(tag);
    }
}
