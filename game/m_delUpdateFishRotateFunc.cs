/// <summary>
/// Internal delegate with no parameters and no return value.
/// </summary>
internal delegate void m_delUpdateFishRotateFunc();
