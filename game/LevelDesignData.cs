/*
 * An empty class that has only a parameterless constructor and holds no data.
 */
using UnityEngine;

public class LevelDesignData
{
	public LevelDesignData()
	{
	}
}
