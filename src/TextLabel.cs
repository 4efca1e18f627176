using UnityEngine;

/// <summary>
/// A text shown on a piece, such as its lives.
/// </summary>
public class TextLabel : MonoBehaviour
{
	public string text = string.Empty;

	public void SetText(int value)
	{
		text = value.ToString();
	}

	public void Enable()
	{
		gameObject.SetActive(true);
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}
}
