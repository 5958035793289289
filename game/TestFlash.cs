using UnityEngine;

/// <summary>
/// Spins the object named "Cube" at 50°/s around X and 25°/s around Y.
/// </summary>
public class TestFlash : MonoBehaviour
{
	private	Vector3 m_rotate;
	private GameObject	m_cube;
	
	// Use this for initialization
	void  Start ()
	{
		// The scene must have an object named "Cube", or Update will throw.
		m_cube = GameObject.Find("Cube");
		
		m_rotate = Vector3.zero;
	}
	
	// Update is called once per frame
	void  Update ()
	{
		m_rotate.x += 50 * Time.deltaTime;
		m_rotate.y += 25 * Time.deltaTime;

        Quaternion		qa;
		
		qa = new Quaternion();
		qa.eulerAngles = m_rotate;
		m_cube.transform.localRotation	= qa;
	}
}
