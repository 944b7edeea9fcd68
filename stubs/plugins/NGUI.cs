// Stand-in for the NGUI plug-in: widgets with alpha, labels with text, and NGUITools.SetActive. Nothing is
// drawn; the host reads the labels.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
