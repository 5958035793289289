// Stand-in for Unity (UnityEngine): the enumerations the scripts name.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum RenderTextureFormat { ARGB32 = 0, RGB565 = 4, Default = 7 }
	/// <summary>
	/// Unity also has Point (0) and Trilinear (2); here the default value 0 matches no member.
	/// </summary>
	public enum FilterMode { Bilinear = 1 }
	public enum LightType { Directional = 1, Point = 2 }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
	[System.Flags]
	public enum DepthTextureMode { None = 0 }
	public enum Space { World, Self }
	public enum TouchScreenKeyboardType { Default = 0, NumberPad = 4 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3 }
	[System.Flags]
	public enum RigidbodyConstraints { FreezePositionY = 4, FreezeRotationX = 16, FreezeRotationZ = 64 }
	public enum MeshTopology { Triangles = 0, Quads = 2 }
}
