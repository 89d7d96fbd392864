/*
 * On Start, writes three fixed newline-separated lines into the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILabelTest : MonoBehaviour
{
	private Text text;

	// Use this for initialization
	void Start ()
	{
		text = GetComponent<Text>();
		text.text = "First Line \nSecond Line\nThird Line";
	}
}
