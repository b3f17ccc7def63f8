using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A fighter's health and its bar: kept between 0 and the maximum, onDie once at 0, the bar turns
/// red at low health when lowHealthAlert is set. In an online survival match the player's changes
/// go to the server.
/// </summary>
public class HealthController : MonoBehaviour
{
	public float maximumHealth = 100;
	[System.NonSerialized]
	public float currentHealth;
	public Image bar;
	/// <summary>
	/// Share of the maximum at or below which the alert shows.
	/// </summary>
	public float lowHealth = 0.3f;
	[System.NonSerialized]
	public bool lowHealthAlert;
	public UnityEvent onDie = new UnityEvent();
	Color barColor;

	void Awake()
	{
		currentHealth = maximumHealth;
		barColor = bar.color;
	}

	/// <summary>
	/// A negative number is damage. Once at 0 nothing changes any more.
	/// </summary>
	public void addHealth(float number)
	{
		if (currentHealth <= 0)
		{
			return;
		}
		currentHealth = Mathf.Clamp(currentHealth + number, 0, maximumHealth);
		bar.fillAmount = currentHealth / maximumHealth;
		bar.color = lowHealthAlert && bar.fillAmount <= lowHealth ? Color.red : barColor;
		StickmanArcherCharacter character = GetComponentInParent<StickmanArcherCharacter>();
		if (SceneManager.GetActiveScene().name.Equals("Survival") && character == OnlineSurvivalSceneController.instance.player)
		{
			OnlineSurvivalSceneController.instance.playerHealthChange(currentHealth, maximumHealth, character.healthChanges.LastOrDefault());
		}
		if (currentHealth <= 0)
		{
			onDie.Invoke();
		}
	}
}
