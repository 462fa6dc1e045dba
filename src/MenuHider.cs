/*
 * Deactivates every object in the serialized list when any collider leaves this object's trigger;
 * DisableAll can also be called directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuHider : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> objects;

    private void OnTriggerExit(Collider other)
    {
        DisableAll();
    }

    public void DisableAll()
    {
        foreach (GameObject g in objects)
        {
            g.SetActive(false);
        }
    }
}
