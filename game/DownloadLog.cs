using UnityEngine;
using System;

/// <summary>
/// One downloaded patch file, reported to the server in SReqDownloadLog: its url, byte size, when
/// the download ended, how many seconds it took and whether it came over wifi.
/// </summary>
public class DownloadLog
{
	public string	url = string.Empty;
	public int		size = 0;
	public DateTime	end_date = DateTime.Now;
	public double	delay = 0.0;
	public bool		wifi = false;

	public DownloadLog()
	{
	}

	/// <summary>
	/// A file whose download time was not measured (delay 0).
	/// </summary>
	public DownloadLog(string url, int size, DateTime end_date)
	{
		this.url = url;
		this.size = size;
		this.end_date = end_date;
		this.wifi = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
	}
}
