/*
 * Request and response pair for a time exchange; the request carries the client time as a long and
 * makes a new response object.
 */
using UnityEngine;

// Request
public class SReqSecondData
{
	public long iClientTime;
	
	public SReqSecondData()
	{
	}
	
	public SResSecondData NewResponse
	{
		get
		{
			return new SResSecondData();
		}
	}
	
	public delegate void ResFunc( bool bSuccess, SResSecondData clsRes );
}

// Response
public class SResSecondData : SResBase
{
	public int iServerTime;
	
	public SResSecondData()
	{
	}
}
