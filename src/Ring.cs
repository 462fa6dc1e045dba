/*
 * Invokes an event set in the inspector when its collider is clicked, then logs.
 */
using UnityEngine;
using UnityEngine.Events;

public class Ring : MonoBehaviour
{
    public UnityEvent onRingPressed;


    private void OnMouseUpAsButton()
    {
        onRingPressed.Invoke();
        Debug.Log("rang");
    }
}
