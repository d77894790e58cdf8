/*
 * Asks anything entering its trigger to run Remove, if it has one.
 */
using UnityEngine;

public class KillBox : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        other.SendMessage("Remove", SendMessageOptions.DontRequireReceiver);
    }
}
