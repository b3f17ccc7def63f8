using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The score shown during a match.
/// </summary>
public class ScoreBarController : MonoBehaviour, ScoreBarInterface
{
	public Text text;
	int score;

	public void initValue(int score)
	{
		this.score = score;
		text.text = score.ToString();
	}

	public void addScore(int score, Vector2 scoreFrom)
	{
		initValue(this.score + score);
	}
}
