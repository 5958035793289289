/*
 * Holds one download's progress for TestPatchDownload; errorMessage is static, so every entry
 * shares it.
 */
using UnityEngine;

public class TestPatchInfo
{
	
	public string uri = string.Empty;
	public string marketName = string.Empty;
	public float curCount = 0;
	public float maxCount = 0;
	public float percent = 0;
	public float curSize = 0;
	public float maxSize = 0;
	public int errorCode = 0;

	public static string errorMessage = string.Empty;
}
