/*
 * Added by TeleportScript to each entry child; forwards objects tagged ball to the parent along
 * with this entry.
 */
using UnityEngine;

public class TeleportInScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag.Contains("ball"))
        {
            transform.parent.GetComponent<TeleportScript>().BallEnteredIn(collider.gameObject, gameObject);
        }
    }
}
