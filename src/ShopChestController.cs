using UnityEngine;

public class ShopChestController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    
}
