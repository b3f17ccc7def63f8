/*
 * Sets a UI Text's content, or adds an integer to the number it shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeText : MonoBehaviour {
	public Text text;

	void Start () {
		
	}

	public void changeText(string str){
		text.text = str;
	}

	public void addValue(int add){
		// The text must parse as an integer: "7" plus 3 becomes "10".
		this.text.text = (int.Parse(text.text) + add) + "";
	}
}
