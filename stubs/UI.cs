// A plain stand-in for the Unity engine: the UI controls.
namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    public string text = "";
}

public class Slider : MonoBehaviour
{
    public float value;
}

public class InputField : MonoBehaviour
{
    public string text = "";
    public TouchScreenKeyboardType keyboardType;
}
