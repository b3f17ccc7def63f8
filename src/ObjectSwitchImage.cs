/*
 * Sets the sprite of this object's Image to one of two assigned sprites. Each call looks up the
 * Image again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectSwitchImage : MonoBehaviour {
    public Sprite type1Sprite;
    public Sprite type2Sprite;

    void Start () {
	}

    public void type1()
    {
        GetComponent<Image>().sprite = type1Sprite;
    }

    public void type2()
    {
        GetComponent<Image>().sprite = type2Sprite;
    }
}
