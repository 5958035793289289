using System.Collections.Generic;
using UnityEngine;

//	Icon 컨테이너
//		Icon GameObject에 ItemLoader 컴포넌트가 있을 경우 해당 컴포넌트를 등록해둔다.
//		이 컨테이너 컴포넌트를 가진 GameObject가 Destroy될 때 등록된 컴포넌트의 ItemLoader.CancelLoadIcon()이 호출되도록 한다.
//
public class UIIconContainer : MonoBehaviour
{
	/// <summary>
	/// Each script is held once. OnDestroy cancels its pending icon load.
	/// </summary>
	List<MonoBehaviour> ListMono = new List<MonoBehaviour>();

	public void AddMono(MonoBehaviour script)
	{
		if (script == null)
			return;

		if (!ListMono.Contains(script))
			ListMono.Add(script);
	}

	void OnDestroy()
	{
		foreach (var mono in ListMono)
		{
			// Scripts already destroyed compare false to Unity and are skipped.
			if (!mono)
				continue;

			ItemLoader.CancelLoadIcon(mono);
		}
	}
}
