/*
 * Starts a character's dialogue and, once it has ended, moves the character on when the player
 * walks away. Trigger enter and exit track the player and toggle its canTalk. ClickInteract opens
 * the dialogue canvas and starts the presenter's knot with OnFinishedDialogue as the callback.
 * That callback hides the canvas and sets conEnd, so the player's next exit moves the character
 * either to interaction 0 on this object or to nextInteraction's number.
 */
using UnityEngine;

public class Interacter : MonoBehaviour
{
    public GameObject DialogueCanvas;

    private bool playerOnCollider;
    public bool canInteract;

    private bool clickOnChar;

    public CharacterProperties CharP;
    public int interactionNumber;
    public Interacter nextInteraction;

    public bool moveToVoid;

    /// <summary>
    /// Set only by OnFinishedDialogue, and read by OnTriggerExit to decide whether leaving the
    /// trigger moves the character.
    /// </summary>
    [HideInInspector] public bool conEnd;

    [HideInInspector] public CameraMover player;

    // Cached DialoguePresenter
    private DialoguePresenter dialoguePresenter;

    // Tracks activation state
    private bool bWasActivated = false;

    private void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            playerOnCollider = true;
            // Cached here for OnTriggerExit, OnFinishedDialogue and ClickInteract; ClickInteract
            // returns early while the player has never entered and this is still null.
            player = other.GetComponentInParent<CameraMover>();

            player.canTalk = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only the player leaving counts, and it uses the player cached on entry.
        if (other.tag != "Player") return;
        playerOnCollider = false;
        player.canTalk = false;
        if (conEnd)
        {
            if (moveToVoid)
            {
                CharP.MoveCharTo(0, this);
                return;
            }
            CharP.MoveCharTo(nextInteraction.interactionNumber, nextInteraction);
        }
    }

    private void OnFinishedDialogue()
    {
        conEnd = true;

        bWasActivated = false;

        DialogueCanvas.SetActive(false);
        canInteract = false;
        player.talking = false;
    }

    public void ClickInteract()
    {
        if (player == null || !player.CanInteract) return; // Guard clause for player null or !CanInteract

        player.talking = true;

        playerOnCollider = false;
        clickOnChar = false;
        DialogueCanvas.SetActive(true); // Show dialogue

        dialoguePresenter = DialogueCanvas.GetComponentInChildren<DialoguePresenter>();

        if (dialoguePresenter) // No need for !bWasActivated check here as we already check player.canInteract
        {
            dialoguePresenter.StartInkKnot(dialoguePresenter.inkKnotName, this, OnFinishedDialogue);
        }
        bWasActivated = true;

        clickOnChar = true;
    }

    private void Update()
    {
    }


}
