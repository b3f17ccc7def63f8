using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The revive offer after the first death: its video button (ad key "FreeAlive") revives the
/// player through buyComplete; closing it, or letting its countdown run out, gives up.
/// </summary>
public class SaveMeMenuController : MonoBehaviour
{
	public UnityEvent onBuyComplete = new UnityEvent();
	public UnityEvent onClose = new UnityEvent();
	public Text countdown;
	public int seconds = 5;

	public void startUI()
	{
		StopAllCoroutines();
		StartCoroutine(count());
	}

	IEnumerator count()
	{
		for (int i = seconds; i > 0; i--)
		{
			countdown.text = i.ToString();
			yield return new WaitForSeconds(1);
		}
		close();
	}

	public void buyComplete()
	{
		gameObject.SetActive(false);
		onBuyComplete.Invoke();
	}

	public void close()
	{
		gameObject.SetActive(false);
		onClose.Invoke();
	}
}
