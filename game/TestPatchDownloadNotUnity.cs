/*
 * An empty component that TestPatchSelect adds for its second button.
 */
using UnityEngine;

public class TestPatchDownloadNotUnity : MonoBehaviour
{
}
