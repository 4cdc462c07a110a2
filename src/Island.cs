/*
 * Deletes an island whose collider already overlaps another collider when it starts, so islands do
 * not stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class Island : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var collider = GetComponent<Collider2D>();
        var contactFilter = new ContactFilter2D();
        var overlaps = new List<Collider2D>();
        var num = collider.OverlapCollider(contactFilter, overlaps);
        if (num > 0)
        {
            Destroy(gameObject);
        }
    }
}
