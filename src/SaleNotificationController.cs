/*
 * A component whose only method, Start, is empty.
 */
using UnityEngine;

public class SaleNotificationController : MonoBehaviour
{
    void Start()
    {
    }
}
