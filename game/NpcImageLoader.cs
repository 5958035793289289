using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class NpcImageLoader : MonoBehaviour
{
	// NPC 이미지 파일 정보
	public enum FILENAME_NPC_INDEX
	{
		NAME_ChineseGirl = 0,
		NAME_ChineseOldMan,
		NAME_Ashley_Store,
		NAME_Ashley_Tutorial,
		NAME_Alice,
		NAME_Yohen,
		NAME_Shen,
		NAME_Emily,
		NAME_END
	}
	/// <summary>
	/// Order must match FILENAME_NPC_INDEX; the array length is fixed by NAME_END, so adding an
	/// enum entry without a file name fails to compile.
	/// </summary>
	public static string[] FILENAME_NPC_IMG = new string[(int)FILENAME_NPC_INDEX.NAME_END]
	{
		"npc_face_8.png",
		"npc_face_7.png",
		"npc_face_9_2.png", 
		"npc_face_9.png",
		"npc_face_10.png",
		"npc_face_11.png",
		"npc_face_12.png",
		"npc_face_13.png",
	};

	public const string FILENAME_LIMITED_STORE_IMG = "limitedstore_v2_bg.jpg";
	public const string FILENAME_LIMITED_STORE_IMG_2 = "limitedstore_v2_bg.png";

	public const string FILENAME_LIMITED_PACKAGE_IMG = "limited_starter_package.jpg";
	public const string FILENAME_HOLIDAY_PACKAGE_IMG = "holiday_package.jpg";

	// 단일 인스턴스
	static NpcImageLoader s_instance = null;

	public static Material m_matNpc;

	public class NpcLoaderArgument
	{
		public string fname = string.Empty;
		public ANCHOR_X anchor_x = ANCHOR_X.CENTER;
		public ANCHOR_Y anchor_y = ANCHOR_Y.MIDDLE;
		public Rect r = new Rect(0, 0, 1, 1);
		/// <summary>
		/// Layer given to the created GameObject, both on success and on load failure.
		/// </summary>
		public int layer = UnityLayer.Show_NoInput;
	}
	public enum ANCHOR_X
	{
		LEFT = 0,
		CENTER = 1,
		RIGHT = 2
	}
	public enum ANCHOR_Y
	{
		BOTTOM = 0,
		MIDDLE = 1,
		UPPER = 2
	}

	// 단일 인스턴스 반환.
	static NpcImageLoader Instance
	{
		get
		{
			// Created lazily on first use; OnDestroy clears the field so the next access builds a
			// fresh loader object.
			if (s_instance == null)
			{
				GameObject obj = new GameObject();
				obj.name = "@NpcImageLoader";
				s_instance = obj.AddComponent<NpcImageLoader>();
			}

			return s_instance;
		}
	}

	/// <summary>
	/// Only the registered instance clears the static; a second copy being destroyed leaves the
	/// live instance in place.
	/// </summary>
	void OnDestroy()
	{
		if (s_instance == this)
		{
			if (D.L) Debug.Log("NpcImageLoader: s_instance is same");
			s_instance = null;
		}
		else
		{
			if (D.L) Debug.LogError("NpcImageLoader: s_instance is not same");
		}
	}

	//------------------------- 매시 생성 --------------------------
	public static Mesh CreateMeshCropSimple(Texture2D tex)
	{
		return CreateMeshCrop(tex, ANCHOR_X.CENTER, ANCHOR_Y.MIDDLE, new Rect(0, 0, 1, 1));
	}

	// 여러 UI 이미지는 배경 이미지 사이즈가 모두 다름.
	// 이를 처리하기 위한 유틸적 함수.
	//
	// [설정값들]
	// Texture2D tex : 배경 이미지
	// ANCHOR anchor_x : 잘랐을 시 가로(x) 축 정렬(LEFT/CENTER/RIGHT)
	// ANCHOR anchor_y : 잘랐을 시 세로(y) 축 정렬(BOTTOM/MIDDLE/UPPER)
	// Rect r : 리턴 매시 중심대비 비 자르는 범위(0~1) (ex 보통 화면 비율 0.75, 자르는 양 0.5치(16:9사이즈 맞춤용) (0, 0, 1.0, 0.75))
	//
	static Mesh CreateMeshCrop(Texture2D tex, ANCHOR_X anchor_x, ANCHOR_Y anchor_y, Rect r)
	{
		// Half a texel in UV units, e.g. 0.5/512 ≈ 0.00098 for a 512-wide texture.
		float texel_basis_x = (1.0f / tex.width)*0.5f;	// 텍셀 보정치
		float texel_basis_y = (1.0f / tex.height)*0.5f;	// 텍셀 보정치

		// UV 좌표계 셋팅
		float uv_lx = r.x + texel_basis_x;
		// The half-texel shift moves U right and V down; both edges of each axis move by the same
		// amount.
		float uv_ly = r.y - texel_basis_y;
		float uv_rx = r.width + r.x + texel_basis_x;
		float uv_ry = r.height + r.y - texel_basis_y;
		Vector2[] uv =
		{
			new Vector3(uv_lx, uv_ly),
			new Vector3(uv_rx, uv_ly),
			new Vector3(uv_lx, uv_ry),
			new Vector3(uv_rx, uv_ry),
		};

		// 텍스쳐 비율 구해서 세로 기준 비율 가로크기 대입.
		float tex_ratio = tex.width / (float)tex.height;
		// Height is normalized to 1 and width scaled by the aspect ratio, so a 1024x512 texture
		// with the full rect gives a quad 2 wide and 1 tall.
		float height_ratio = 1.0f;	// 세로 기준 비율
		float pos_ly = height_ratio * r.y;	// 왼쪽아래 세로치
		float pos_lx = tex_ratio * r.x;
		float pos_ry = height_ratio * (r.height + r.y);
		float pos_rx = tex_ratio * (r.width + r.x);

		// 가로 방향 전정렬(LEFT/CENTER/RIGHT) 보정
		if (anchor_x == ANCHOR_X.LEFT)
		{
			float base_x = Mathf.Min(pos_lx, pos_rx);
			pos_lx -= base_x;
			pos_rx -= base_x;
		}
		else if (anchor_x == ANCHOR_X.CENTER)
		{
			// This is half the width, not the midpoint; it centers the quad on the origin only
			// when r.x is 0, e.g. x in [0,2] becomes [-1,1].
			float center_x = (pos_rx - pos_lx) / 2;
			pos_lx -= center_x;
			pos_rx -= center_x;
		}
		else if (anchor_x == ANCHOR_X.RIGHT)
		{
			float base_x = Mathf.Max(pos_lx, pos_rx);
			pos_lx -= base_x;
			pos_rx -= base_x;
		}

		// 세로 방향 전정렬(BOTTOM/MIDDLE/UPPER) 보정
		if (anchor_y == ANCHOR_Y.BOTTOM)
		{
			float base_y = Mathf.Min(pos_ly, pos_ry);
			pos_ly -= base_y;
			pos_ry -= base_y;
		}
		// Unlike the x branch these are separate ifs, but the anchor values are exclusive so at
		// most one applies.
		if (anchor_y == ANCHOR_Y.MIDDLE)
		{
			// Half the height; it centers on the origin only when r.y is 0, e.g. y in [0,0.75]
			// becomes [-0.375,0.375].
			float center_y = (pos_ry - pos_ly) / 2;
			pos_ly -= center_y;
			pos_ry -= center_y;
		}
		if (anchor_y == ANCHOR_Y.UPPER)
		{
			float base_y = Mathf.Max(pos_ly, pos_ry);
			pos_ly -= base_y;
			pos_ry -= base_y;
		}

		// verteces 셋팅(정상좌표계 고정)
		Vector3[] vertices =
		{
			new Vector3(pos_lx, pos_ly, 0.0f),
			new Vector3(pos_rx, pos_ly, 0.0f),
			new Vector3(pos_lx, pos_ry, 0.0f),
			new Vector3(pos_rx, pos_ry, 0.0f),
		};

		// colors 셋팅
		Color[] color = 
		{
			new Color(1.0f, 1.0f, 1.0f, 1.0f),
			new Color(1.0f, 1.0f, 1.0f, 1.0f),
			new Color(1.0f, 1.0f, 1.0f, 1.0f),
			new Color(1.0f, 1.0f, 1.0f, 1.0f),
		};

		// indeces 셋팅
		int[] indeces = {
			2, 1, 0, 2, 3, 1
		};

		// Rect 만들기
		Mesh mesh = new Mesh();
		mesh.Clear ();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.colors = color;
		mesh.SetIndices(indeces, MeshTopology.Triangles, 0);

		return mesh;
	}

	//
	// fname : 경로 포함하지 않은 파일명
	// anchor_x : 잘랐을 시 가로(x) 축 정렬(LEFT/CENTER/RIGHT)
	// anchor_y : 잘랐을 시 세로(y) 축 정렬(BOTTOM/MIDDLE/UPPER)
	// Rect r : 리턴 매시 중심대비 비 자르는 범위(0~1) (ex 보통 화면 비율 0.75, 자르는 양 0.5치(16:9사이즈 맞춤용) (0, 0, 1.0, 0.75))
	//
	public delegate void DelegateNPCLoaded(SimpleImage simg);
	/// <summary>
	/// Uses the default layer 13 from NpcLoaderArgument; pass an argument object to choose another
	/// layer.
	/// </summary>
	public static void LoadNpcImage(string fname, ANCHOR_X anchor_x, ANCHOR_Y anchor_y, Rect r, DelegateNPCLoaded func)
	{
		NpcLoaderArgument arg = new NpcLoaderArgument();
		arg.fname = fname;
		arg.anchor_x = anchor_x;
		arg.anchor_y = anchor_y;
		arg.r = r;
		Instance._NpcImageLoadAfter(arg, func);
	}
	
	public static void LoadNpcImage(NpcLoaderArgument arg, DelegateNPCLoaded func)
	{
		Instance._NpcImageLoadAfter(arg, func);
	}
	
	//
	// NPC 이미지 불러오기(크롭된 매시를 리턴한다.)
	// fname : 경로 포함하지 않은 파일명
	// anchor_x : 잘랐을 시 가로(x) 축 정렬(LEFT/CENTER/RIGHT)
	// anchor_y : 잘랐을 시 세로(y) 축 정렬(BOTTOM/MIDDLE/UPPER)
	// Rect r : 리턴 매시 중심대비 비 자르는 범위(0~1) (ex 보통 화면 비율 0.75, 자르는 양 0.5치(16:9사이즈 맞춤용) (0, 0, 1.0, 0.75))
	//
	void _NpcImageLoadAfter(NpcLoaderArgument arg, DelegateNPCLoaded func)
	{
		StartCoroutine(NpcImageLoadAfter(arg, func));
	}

	IEnumerator NpcImageLoadAfter(NpcLoaderArgument arg, DelegateNPCLoaded func)
	{
		string fname = arg.fname;
		ANCHOR_X anchor_x = arg.anchor_x;
		ANCHOR_Y anchor_y = arg.anchor_y;
		Rect r = arg.r;
		int layer = arg.layer;

		// Only reads local files already downloaded into persistentDataPath/patch_data; fname must
		// not include a path.
		string url = "file:///" + Application.persistentDataPath + "/patch_data/" + fname;
		WWW web = new WWW(url);

		// 로딩이 끝날까지 기다린다	
		yield return web;                                             // 웹 이미지가 올때까지 기다린다.

		// The callback always runs, so callers get an empty SimpleImage on failure instead of
		// waiting forever.
		Texture2D tex = null;
		if ((web.error != null) || ((tex = web.texture) == null))
		{
			// 실패시 콜백함수 호출
			SimpleImage simgLoadFail = new GameObject(fname + " (load fail)")
				.AddComponent<SimpleImage>();
			simgLoadFail.gameObject.layer = layer;
			
			func(simgLoadFail);
			if (D.L) Debug.LogError("Load Fail url = " + url);
			yield break;
		}

		Mesh mesh = CreateMeshCrop(tex, anchor_x, anchor_y, r);

		GameObject obj = new GameObject();
		obj.name = fname;
		obj.layer = layer;
		MeshFilter mesh_filter = obj.AddComponent<MeshFilter>();
		mesh_filter.mesh = mesh;

		Material mat_orig = Resources.Load("Material/ui_fast_material") as Material;
		// A new material per image, using only the shared shader, so each portrait keeps its own
		// texture.
		Material mat = new Material(mat_orig.shader);
		mat.mainTexture = tex;
		// Clamp keeps the half-texel UV offset from sampling the opposite edge.
		mat.mainTexture.wrapMode = TextureWrapMode.Clamp;
		
		MeshRenderer render = obj.AddComponent<MeshRenderer>();
		render.material = mat;


		// 매시를 SimpleImage에 넘겨줌.
		SimpleImage simg = obj.AddComponent<SimpleImage>();
		simg.SetMesh (mesh);

		// 성공시 콜백함수 호출
		func(simg);

		yield break;
	}
	
	//
	// NPC 머티리얼 텍스쳐 읽기
	//
	public static void LoadNpcMaterial(string strNpcMaterialName)
	{
		// An empty name falls back to the default bundle name.
		if (strNpcMaterialName == string.Empty)
		{
			strNpcMaterialName = "NpcMaterial";
		}

		// get url
		string url = PatchInfo.WWWFilePatchByName(strNpcMaterialName);

		// 패치의 NpcMaterial에서 이미지를 읽어온다.
		AssetBundleManager.LoadAssetBundle(url, delegate(AssetBundleLoadResult result)
		{
			if (result.state == AssetBundleManager.LoadState.Loaded)
			{
				// The asset inside the bundle is always looked up as "NpcMaterial", whatever
				// bundle name was passed.
				Texture2D img_64 = UnityUtil.LoadAsset(result.ab, "NpcMaterial", typeof(Texture2D)) as Texture2D;
		
				// Writes the texture into the shared resource material, so every user of that
				// material changes.
				m_matNpc = Resources.Load("Material/NpcMaterial") as Material;
				m_matNpc.SetTexture("_MainTex", img_64);
			}
			else
			{
				if (D.L) Debug.LogError("Patch load failed. " + result.state + " url:" + url);
			}
		}, AssetBundleManager.LoadPriority.Always);
	}
}
