/*
 * Removes an algae patch that starts overlapping another collider; otherwise tags it "algae" and
 * makes its collider a trigger, which Enemy uses to slow ships down.
 */
using System.Collections.Generic;
using UnityEngine;


public class Algae : MonoBehaviour
{
    private void Start()
    {
        var collider2D = GetComponent<Collider2D>();
        var contactFilter2D = new ContactFilter2D();
        var colliders = new List<Collider2D>();
        var num = collider2D.OverlapCollider(contactFilter2D, colliders);
        if (num > 0) {
            Destroy(gameObject);
        }
        gameObject.tag = "algae";
        GetComponent<Collider2D>().isTrigger = true;
    }
}
