using UnityEngine;
using System.Collections;

/// <summary>
/// Startup screen: fits the resolution, fades the logo and white backdrop in, waits briefly, then
/// runs the terms-of-use check before the first scene.
/// </summary>
public class LoadingScene : MonoBehaviour
{
	// 인스펙터 처리
	public UIButton m_btnBackground;
	public SpriteRoot m_imgWhite;
	public SpriteText m_textLoading;
	
	public SpriteRoot m_imgGalrarexLogo;	// 로고이미지

	TimeAnimation m_aniWhite;
	bool		m_skip	= false;

	#region UNITY_CALLBACK
	private void Awake()
	{
		m_btnBackground.scriptWithMethodToInvoke	= this;
		int limit = 1920;
		// Only displays taller than 1920 are touched; the mode list is searched for the tallest
		// height not above the limit, and its width is taken with it.
		if(Screen.height > limit)
		{
			Resolution []resolutions	= Screen.resolutions;

			// limit 넘지 않는 가장 큰 값을 찾음.
			int width	= 0;
			int height	= 0;
			for(int i = 0; i < resolutions.Length; i++)
			{
				if(resolutions[i].height <= limit && height < resolutions[i].height)
				{
					height	= resolutions[i].height;
					width	= resolutions[i].width;
				}
			}
			// When no listed mode fits and the screen is 2560 tall, both sides are halved, e.g.
			// 1440x2560 becomes 720x1280.
			if(height == 0 && Screen.height == 2560)
			{
				height	= Screen.height / 2;
				width	= Screen.width / 2;
			}
			
			// A height of 0 means no usable mode was found, so the resolution stays as it is.
			if(height != 0)
			{
				Screen.SetResolution(width, height, true);
			}
		}
		
		PluginManager.Instance.Xigncode_init();
	}

	/// <summary>
	/// 초기 씬 이동을 위한 진입점.
	/// </summary>
	private void Start()
	{
		// 인스펙터에 정해둔 텍스트를 감추고 보여지면 안됨.
		m_textLoading.Text	= string.Empty;

		ResizeBackground();

		// The white backdrop starts fully transparent and is drawn 10% larger than the screen so
		// its edges never show.
		m_imgWhite.Color = new Color(1, 1, 1, 0);
		UnityUtil.SetFullSizeMore(m_imgWhite, 1.1f);


		/**
		 * 단말기에 따라서 간혹 해상데가 높게 나오는 경우가 있음?
		 * 그럴 때는 내부 카메라에 잡히는 LIayer가 3D인 상태에서
		 * Perspective camera인 상태여서 카메라 앞에 있는 게임오브젝트가 너무 커 보인다.
		 * 그래서 예외 처리로 Camera 3D가 아닌 2D로 처리해서 보여준다.
		 */
		m_imgWhite.gameObject.layer = UnityLayer.Hide;

		if(PluginCommonSetting.IsGoogle == true)
		{
			m_imgWhite.gameObject.layer = UnityLayer.Show_NoInput;
		}

		// z of 41 puts the white image behind the logo, which sits at z 40.
		Vector3 pos = m_imgWhite.transform.localPosition;
		pos.z = 41.0f;
		m_imgWhite.transform.localPosition = pos;

		// Over 0.5 s the logo and white image share the same alpha; on Apple with the intro movie
		// on, the white image is forced back to transparent each step.
		m_aniWhite = new TimeAnimation(0.5f, (v, ani) =>
		{
			Color color	= m_imgGalrarexLogo.Color;
			color.a		= v;
			m_imgGalrarexLogo.Color	= color;

			color	= m_imgWhite.Color;
			color.a	= v;
			m_imgWhite.Color	= color;

			bool isShowSplash = false;
			// 애플은 スプラッシュ 화면을 보여주고 시작해야한다.
			if (PluginCommonSetting.IsApple)
			{
				isShowSplash = true;
			}

			if (isShowSplash && IntroInfo.IsShowIntroMovie())
			{
				m_imgWhite.Color = new Color(1, 1, 1, 0);
			}

		});

		// ShowJust applies the end state at once, so the first frame already shows the logo
		// without waiting for the fade.
		m_aniWhite.ShowJust();

		StartCoroutine(StartIntro());
	}
	#endregion UNITY_CALLBACK

	// 가로분할이면 세로를 맞추고 가로를 비율에 맞게 늘리고
	// 세로분할이면 가로를 맞추고 세로를 비율에 맞게 늘리고
	void ResizeBackground()
	{
		// 기준 사이즈
		float standard_width	= 150.0f;
		float standard_height	= 200.0f;

		float width	= 0.0f;
		float height= 0.0f;

		// 기준 해상도에서 Width값(월드 좌표계에서)
		Vector2 resolutionWorldSpace;
		UnityUtil.GetResolutionWorldSpace(GetComponent<Camera>(), out resolutionWorldSpace);

		height	= resolutionWorldSpace.y;

		// 기준 해상도(widht, height) 값을 해상도 비율에 맞게 변환한 이미지 사이즈 값 구하기
		float fRatio	= height / standard_height;
		width	= standard_width * fRatio;

		// 비율에 맞게 사이즈를 변환했을 때 월드 좌표계 width보다 작으면 다시 조정
		if(resolutionWorldSpace.x > width)
		{
			fRatio	= resolutionWorldSpace.x / width;
			width	= resolutionWorldSpace.x;
			if(D.L) Debug.LogError("fRatio : "+fRatio);
			height	*= fRatio;
		}
			
		m_btnBackground.SetSize(width, height);

		// 로고 자리를 정해줌.
		m_imgGalrarexLogo.Color	= new Color(1, 1, 1, 0);
		// Fixed logo size in world units; the logo layer follows the same Google rule as the white
		// image.
		m_imgGalrarexLogo.SetSize(50.620230865478516f, 7.9524230957031250f);

		m_imgGalrarexLogo.gameObject.layer = UnityLayer.Hide;
		if(PluginCommonSetting.IsGoogle == true)
		{
			m_imgGalrarexLogo.gameObject.layer = UnityLayer.Show_NoInput;
		}
		
		Vector3 pos = m_imgGalrarexLogo.transform.localPosition;
		pos.z = 40.0f;
		m_imgGalrarexLogo.transform.localPosition = pos;
		
		if(D.L) Debug.LogError("LoadingScene m_imgGalrarexLogo info. pos : "+pos+", size : "+m_imgGalrarexLogo.width+", "+m_imgGalrarexLogo.height);
	}

	private IEnumerator StartIntro()
	{
		// Worst-case frame lag를 줄이는 용도로 씹는다.
		yield return null;

		// Each branch waits 1 s, cut short once OnSkip sets m_skip.
		if(PluginCommonSetting.IsGoogle == true)
		{ // 구글 스냅샷의 경우 아무 것도 체크할 필요 없이 탄다.
			if(D.L) Debug.Log("Loading: show white");

			TimeHolder timer	= new TimeHolder(1.0f);
			do
			{
				timer.UpdateOrSkip(m_skip);
				
				yield return null;
			} while(timer.IsLive);
		}
		else if(IntroInfo.IsShowIntroMovie())
		{ // (단말기) 동영상 스플래시
			if(D.L) Debug.Log("Loading: hide white");
			
			// Before the movie splash the white image moves to layer 8 and fades in from hidden.
			m_imgWhite.gameObject.layer = UnityLayer.Show_Input;
			m_aniWhite.HideJust();
			m_aniWhite.Show(true);
			TimeHolder timer	= new TimeHolder(1.0f);
			do
			{
				timer.UpdateOrSkip(m_skip);
				m_aniWhite.Update();
				
				yield return null;
			} while(timer.IsLive);
		}
		else
		{ // (서버) 이미지 스플래시
			if(D.L) Debug.Log("Loading: hide white");
			
			m_aniWhite.Show(false);
			TimeHolder timer	= new TimeHolder(1.0f);
			do
			{
				timer.UpdateOrSkip(m_skip);
				m_aniWhite.Update();
				
				yield return null;
			} while(timer.IsLive);
			m_aniWhite.HideJust();
		}

		yield return null;

		//! local version 완료->처음 시작하면 약관읽기
		PluginManager.Instance.InitAgreement(()=>
			{
				UnityScene.GoFirst();
			});
	}

	#region DELEGATE
	/// <summary>
	/// Called by the background button, which Awake wires to this script.
	/// </summary>
	void OnSkip()
	{
		if(D.L) Debug.Log("OnSkip");

		m_skip	= true;
	}
	#endregion DELEGATE
}
