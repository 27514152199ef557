/*
 * Added by TeleportBlocksScript to each of its children; forwards colliders tagged obstacle or
 * Block to the parent along with this entry object.
 */
using UnityEngine;

public class TeleportBlocksInScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter(Collider collider)
    {

        if (collider.gameObject.tag.Contains("obstacle") || collider.gameObject.tag.Contains("Block"))
        {
            transform.parent.GetComponent<TeleportBlocksScript>().ObstacleEnteredIn(collider.gameObject, gameObject);
        }
    }
}
