using UnityEngine;

/// <summary>
/// This component has no behaviour; every callback is empty.
/// </summary>
public class bannercontrol : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
