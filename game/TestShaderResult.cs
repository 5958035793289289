/*
 * In Start, shows TestShader1's final tex2 and TestShader2's tex0 on two planes; on active objects
 * the textures already exist, because Awake runs before Start.
 */
using UnityEngine;

public class TestShaderResult : MonoBehaviour {
	public TestShader1 shader1;
	public TestShader2 shader2;
	public GameObject plain1;
	public GameObject plain2;

	void Start () {
		plain1.GetComponent<Renderer>().material.SetTexture("_MainTex", shader1.tex2);
		plain2.GetComponent<Renderer>().material.SetTexture("_MainTex", shader2.tex0);
	}
}
