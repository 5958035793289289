public class WorldMapData
{
	public const int	nMapPageMax = 7;					// 맵위치의 페이지 수
	public const int	nLocNumPerPage = 4;					// 한 페이지당 존재하는 위치수

	public const float	fPageMoveX = 410;					// 맵이동 슬라이드(X방향) 길이
	public const float	fPageMoveBackX = 310;				// 한페이지 끝에서 다른 페이지로 슬라이드의 시작위치

	/// <summary>
	/// Indexed as [row, location], with nLocNumPerPage entries per row.
	/// </summary>
	public static readonly float[,]		fMapLocRatioX = new float[,]						// 맵위치의 X 높이값표 (feat. Y 표는 필요없음)
	{{ 0.37f, 0.67f, 0.61f, 0.29f },
	 { 0.41f, 0.29f, 0.75f, 0.77f },
	 { 0.71f, 0.29f, 0.26f, 0.71f },
	 { 0.27f, 0.65f, 0.71f, 0.25f }};

	/// <summary>
	/// -1 means nothing is selected.
	/// </summary>
	public static int	nSelMapPage = -1;					// 선택한 맵페이지번호
	public static int	nSelLocIndex = -1;					// 선택한 위치번호

	public static int	nPrevMapPage = -1;					// 마지막으로 선택된 맵페이지
	public static int	nPrevLocIdx = -1;					// 마지막으로 선택된 위치
}
