/// <summary>
/// Interface with an Init taking a hub id, hub uid, equip data and UI type, plus text setters for
/// points, last login and level.
/// </summary>
public interface UserInfoComponent
{
	void Init(string strHubID, long nHubUID, FishingResUserEquipExtend res, PopupUserInfoCamera.UIType eUIType);

	void SetPointText();

	void SetLastLoginText(string strLastLogin);

	void SetLevelText(int iLevel);
}
