/*
 * Places the character at one of its preset transforms and passes clicks on its collider to the
 * Interacter it was last moved for. Start uses index 1, so characterPositions needs at least two
 * entries, and the serialized Interacter is kept.
 */
using UnityEngine;

public class CharacterProperties : MonoBehaviour
{
    public Transform[] characterPositions;

    [SerializeField] Interacter currentInteracter;

    private void OnMouseUpAsButton()
    {
        currentInteracter.ClickInteract();
    }

    public void MoveCharTo(int index, Interacter interacter)
    {
        // Both position and rotation are copied from the chosen transform.
        transform.position = characterPositions[index].position;
        transform.rotation = characterPositions[index].rotation;
        currentInteracter = interacter;
    }
    private void Start()
    {
        MoveCharTo(1, currentInteracter);
    }
}
