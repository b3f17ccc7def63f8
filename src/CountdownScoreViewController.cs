using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The header of an online match: both players' scores, health bars and item effects.
/// </summary>
public class CountdownScoreViewController : MonoBehaviour
{
	[Serializable]
	public class HealthBar
	{
		public Image bar;

		/// <summary>
		/// Health as a share of the maximum, 0 to 1.
		/// </summary>
		public void setHealth(float health)
		{
			bar.fillAmount = health;
		}
	}

	/// <summary>
	/// Plays one player's effects through the animator's triggers of the same names.
	/// </summary>
	[Serializable]
	public class Effects
	{
		public Animator animator;

		public void triggerDie()
		{
			animator.SetTrigger("Die");
		}

		public void triggerHealth()
		{
			animator.SetTrigger("Health");
		}

		public void triggerSuperdamage()
		{
			animator.SetTrigger("Superdamage");
		}

		public void triggerShield()
		{
			animator.SetTrigger("Shield");
		}

		public void triggerFreeze()
		{
			animator.SetTrigger("Freeze");
		}
	}

	public Text playerScore;
	public Text competitorScore;
	public HealthBar playerHealth = new HealthBar();
	public HealthBar competitorHealth = new HealthBar();
	public Effects playerEffects = new Effects();
	public Effects competitorEffects = new Effects();

	/// <summary>
	/// The start of a match: no score, full health.
	/// </summary>
	public void initContent()
	{
		setPlayerScore(0);
		setCompetitorScore(0);
		playerHealth.setHealth(1);
		competitorHealth.setHealth(1);
	}

	public void setPlayerScore(int score)
	{
		playerScore.text = score.ToString();
	}

	public void setCompetitorScore(int score)
	{
		competitorScore.text = score.ToString();
	}
}
