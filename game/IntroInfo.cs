/*
 * Keeps a last play day in a static field and stores it as a single line in intro.txt under
 * persistentDataPath. The field starts at -1000000 until it is loaded or changed. IsShowIntroMovie
 * always returns false.
 */
using UnityEngine;
using System;
using System.IO;

public class IntroInfo {

	static private int m_iLastPlayDay = -1000000;
	static public int nLastPlayDay
	{
		get{ return m_iLastPlayDay; }
	}
	
	static public void ChangeLastPlayDay(int nLastPlayDay)
	{
		m_iLastPlayDay = nLastPlayDay;
	}

	static public bool IsShowIntroMovie()
	{
		return false;
	}
	
	/// <summary>
	/// When the file exists, the first line is parsed, and text that is not a number leaves 0
	/// because TryParse fails. When the file is missing, the day is set to -1. If an exception
	/// occurs, the message is logged and the value stays as it was.
	/// </summary>
	static void LoadIntroData()
	{
		string strPath = Application.persistentDataPath+"/intro.txt";
		try
		{
			if(System.IO.File.Exists(strPath))
			{
				FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
				StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default);
	
				// 읽기 위치를 맨 처음으로 합니다
				sr.BaseStream.Seek(0, SeekOrigin.Begin);
				
				// 읽기 시작
				string strRead = string.Empty;
	
				strRead = sr.ReadLine();
				int.TryParse(strRead, out m_iLastPlayDay);
	
				// 커런트 라인을 닫습니다
				sr.Close();
				
				if(D.L) { Debug.Log("Load Intro Data Success."); } else { };
			}
			else
			{
				m_iLastPlayDay = -1;
			}
		}
		catch (System.Exception e)
		{
			if(D.L) { Debug.LogError("LoadIntroData Exception : "+e.Message); } else { };
		}
		ChangeLastPlayDay(m_iLastPlayDay);
	}

	static public void SaveIntroData()
	{
		string strPath = Application.persistentDataPath+"/intro.txt";
		try
		{
			// Writer 작성
			FileStream fs = new FileStream(strPath, FileMode.Create, FileAccess.Write);
			StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
	
			// 쓰기 위치를 맨 처음으로 합니다
			sw.BaseStream.Seek(0, SeekOrigin.Begin);
	
			// 라인을 씁니다
			sw.WriteLine(m_iLastPlayDay.ToString());
	
			// 커런트 라인을 닫습니다
			sw.Close();
			
			if(D.L) { Debug.Log("Save Intro Data Success."); } else { };
		}
		catch (System.Exception e)
		{
			if(D.L) { Debug.LogError("SaveIntroData Exception : "+e.Message); } else { };
		}
	}
}
