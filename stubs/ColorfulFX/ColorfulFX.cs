// Stand-in for Colorful FX's camera effects CC_Grayscale and CC_PhotoFilter: plain components that keep what is set on them.
using UnityEngine;

public class CC_Grayscale : MonoBehaviour
{
}

public class CC_PhotoFilter : MonoBehaviour
{
	public Color color = Color.white;
}
