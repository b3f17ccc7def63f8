/*
 * Exposes each Unity lifecycle callback as an inspector-wireable UnityEvent. It also wraps Destroy
 * in instance methods so that those events can destroy objects, including this one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BlankBehaviour : MonoBehaviour
{

    public UnityEvent onAwake = new UnityEvent();
    public UnityEvent onStart = new UnityEvent();
    public UnityEvent onEnable = new UnityEvent();
    public UnityEvent onDisable = new UnityEvent();
    public UnityEvent onDestroy = new UnityEvent();

    void Awake()
    {
        onAwake.Invoke();
    }

    void Start()
    {
        onStart.Invoke();
    }

    void OnEnable()
    {
        onEnable.Invoke();
    }

    void OnDisable()
    {
        onDisable.Invoke();
    }

    void OnDestroy()
    {
        onDestroy.Invoke();
    }

    /// <summary>
    /// An instance method, so UnityEvents set up in the inspector can target it.
    /// </summary>
    public void Destroy(Object target)
    {
        UnityEngine.Object.Destroy(target);
    }

    /// <summary>
    /// Resolves to this class's Destroy wrapper, which destroys the whole GameObject.
    /// </summary>
    public void DestroyGameObject()
    {
        Destroy(gameObject);
    }
}
