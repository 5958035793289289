/*
 * Sets the attached camera's orthographic size once in Awake from its aspect ratio, then removes
 * this component one second after Start.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ResizeUICamera : MonoBehaviour
{
    public bool m_shop_mode = false;
	void Awake()
    {
        if(m_shop_mode)
        {
            float aspect = 4.0f / 6.0f;
            // 4 : 6
            if (aspect >= this.GetComponent<Camera>().aspect)
            {
                // A size of 200/3 divided by aspect fixes the view width at 400/3 units; for
                // example, aspect 0.5 gives size 133.3.
                this.GetComponent<Camera>().orthographicSize = (200 / 3.0f) / this.GetComponent<Camera>().aspect;
            }
            else
            {
                // Wider screens get a fixed height instead; at aspect 4/6 both branches give size
                // 100.
                this.GetComponent<Camera>().orthographicSize = 100;
            }
        }
        else
        {
            this.GetComponent<Camera>().orthographicSize = (200 / 3.0f) / this.GetComponent<Camera>().aspect;
        }
    }
    void Start()
    {
        Destroy(this, 1.0f);
    }
}
