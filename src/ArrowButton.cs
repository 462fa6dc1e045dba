using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Clickable world object; the click fires only when the mouse is pressed and released over this
/// collider.
/// </summary>
public class ArrowButton : MonoBehaviour
{
    // tohle je public, aby šlo nastavit v inspectoru
    public UnityEvent onArrowClicked;

    private void OnMouseUpAsButton()
    {
        onArrowClicked.Invoke();
    }
}
