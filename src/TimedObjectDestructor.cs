/*
 * Destroys its game object TimeOut seconds after Start; TimeOut changed after Start has no effect
 * on the timer.
 */
using UnityEngine;

public class TimedObjectDestructor : MonoBehaviour
{
    public float TimeOut { get; set; } = 1f;

    public bool DetachChildren { get; set; }

    public void Start()
    {
        Invoke("DestroyNow", TimeOut);
    }

    public void DestroyNow()
    {
        // Detaching first keeps the children alive when the parent is destroyed.
        if (DetachChildren)
            transform.DetachChildren();
        DestroyObject(gameObject);
    }
}
