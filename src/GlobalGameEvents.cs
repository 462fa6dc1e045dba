/*
 * Reacts to Ink story tags raised through InkHandler. Two tags hide whole groups of scene objects,
 * and two others enable the ending object and play the animator state of the same name. It
 * subscribes in Start and unsubscribes in OnDestroy, so InkHandler.Instance must already be set,
 * which InkHandler's Awake does. Unknown tags are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalGameEvents : MonoBehaviour
{
    public List<GameObject> AnxiousBorkaGameObjects;
    public List<GameObject> PodvodnikGameObjects;

    [SerializeField] private GameObject endingObject;
    [SerializeField] private Animator animator;

    void Start()
    {
        InkHandler.Instance.OnInkEvent += Instance_OnInkEvent;
    }

    private void Instance_OnInkEvent(string tagName)
    {
        switch (tagName)
        {
            case "HideAnxiousBorka":
                foreach (var item in AnxiousBorkaGameObjects)
                {
                    item.SetActive(false);
                }
                break;
            case "HidePodvodnik":
                foreach (var item in PodvodnikGameObjects)
                {
                    item.SetActive(false);
                }
                break;

            case "AristokratEndScene":
                endingObject.SetActive(true);
                // The name must match a state on the assigned Animator.
                animator.Play("AristokratEndScene");
                break;

            case "OdpadlikEndScene":
                endingObject.SetActive(true);
                animator.Play("OdpadlikEndScene");
                break;

            default:
                break;
        }
    }

    private void OnDestroy()
    {
        InkHandler.Instance.OnInkEvent -= Instance_OnInkEvent;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
