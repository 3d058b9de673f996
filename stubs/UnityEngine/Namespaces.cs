// Stand-in for the Unity namespaces the scripts import without using their members.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { }
}
