/// <summary>
/// Interface for parts that report a float height and update their position.
/// </summary>
public interface VerticalUIBase
{
	float GetHeight();

	void UpdatePosition();
}
