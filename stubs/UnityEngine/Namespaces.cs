// Stand-in for Unity (UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UIElements): the game's files import these
// namespaces (using lines) without naming anything in them; each holds one type so that the namespace exists.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}
}

namespace UnityEngine.UIElements
{
	public class VisualElement
	{
	}
}
