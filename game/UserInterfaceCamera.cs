/*
 * Component whose Start and Update are empty and do nothing.
 */
using UnityEngine;
using UnityEngine.UIElements;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class UserInterfaceCamera : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
