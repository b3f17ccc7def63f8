using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Tutorial step: use an item from the opened item panel. The step is done when the super arrow
/// slot's button is pressed.
/// </summary>
public class SuperDamageGuideController : MonoBehaviour
{
	public Button superArrowButton;
	public UnityEvent onGuideCompleted = new UnityEvent();

	void Start()
	{
		superArrowButton.onClick.AddListener(onGuideCompleted.Invoke);
	}
}
