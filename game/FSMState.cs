/// <summary>
/// 상태기계 추상클래스
/// </summary>
public abstract class FSMState<T>
{
	/// <summary>
	/// Each callback receives the entity being driven, so a state does not need to store it.
	/// </summary>
	public abstract void Enter (T Entity);
	public abstract void Execute (T Entity);
	public abstract void Exit (T Entity);
}
