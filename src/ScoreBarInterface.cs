/*
 * Contract for a score bar that takes an initial score, then adds points from a 2D point.
 */
using UnityEngine;

public interface ScoreBarInterface
{
    void initValue(int score);

    void addScore(int score, Vector2 scoreFrom);
}
