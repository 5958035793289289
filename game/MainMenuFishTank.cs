/*
 * Caches the required box collider and a list for fish; the setup loop body picks a random prefab,
 * parents the instance under this object at a random local position and records it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class MainMenuFishTank : MonoBehaviour
{
	public GameObject[] m_prefabFish;

	BoxCollider m_box;
	List<GameObject> m_listFishs;

	// Use this for initialization
	void Start ()
	{
		m_box = GetComponent<BoxCollider>();
		m_listFishs = new List<GameObject>();

		for (int i = 0; i < 0; i++)
		{
			int n = Random.Range(0, m_prefabFish.Length);
			GameObject prefab = m_prefabFish[n];

			GameObject fish = Instantiate(prefab) ;
			// Each axis is Random.Range(-size, size) / 2, so a size.x of 4 gives an x between -2
			// and 2.
			Vector3 v = new Vector3(Random.Range(-m_box.size.x, m_box.size.x) / 2, 
			                        Random.Range(-m_box.size.y, m_box.size.y) / 2, 
			                        Random.Range(-m_box.size.z, m_box.size.z) / 2);

			fish.transform.parent = transform;
			fish.transform.localPosition = v;

			m_listFishs.Add(fish);
		}
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
