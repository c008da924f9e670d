// Stand-in for Unity's UI (UnityEngine.UI): an Image's fill and a Button's interactable, with nothing drawn.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public float fillAmount = 1f;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}
}
