/*
 * Animates a group of coins toward a target. The group moves from moveFrom to moveTo while every
 * child slides from its local position to the group's origin. Every tween ignores time scale, so
 * the animation also runs while the game is paused. The object hides itself on Awake and shows
 * again when an animation starts.
 */
using UnityEngine;

public class CollectedCoinController : MonoBehaviour
{
    private void Awake() {
        gameObject.SetActive(false);
    }

    public void collectedCoinAnimation(
        Transform coinsTransform,
        Transform moveFrom,
        Transform moveTo,
        
        float childScale,
        float childDuration,
        float parentDuration,
        bool destroyOnComplete = false
    ) {
        var animationAction = TweenAction.addTweenAction(coinsTransform.gameObject, delegate(float value) {
            // Both endpoints are read at every step, so endpoints that move are followed.
            coinsTransform.position = Vector3.Lerp(
                moveFrom.position,
                moveTo.position,
                value
            );
        }, new Vector2(0, 1), parentDuration, null);
        animationAction.ignoreTimeScale(true);
        coinsTransform.gameObject.SetActive(true);
        
        for (int i = 0; i < coinsTransform.childCount; ++i) {
            Transform child = coinsTransform.GetChild(i);
            // Captured separately for each child so each lerp starts from that child's own offset.
            Vector3 currentLocalPosition = child.localPosition;
            
            var action = TweenAction.addTweenAction(child.gameObject, delegate(float value) {
                child.localPosition = Vector3.Lerp(
                    currentLocalPosition, new Vector3(0, 0, 0),
                    value
                );
            }, new Vector2(0, 1), childDuration, null);
            action.ignoreTimeScale(true);
        }
        
        gameObject.SetActive(true);
        // Removes the group after parentDuration and also when the move tween finishes.
        if (destroyOnComplete) {
            Destroy(coinsTransform.gameObject, parentDuration);
            animationAction.onFinish += delegate() {
                Destroy(coinsTransform.gameObject);
            };
        }
        
    }
}
