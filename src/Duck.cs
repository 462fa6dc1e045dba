/*
 * Drives one spawned duck. On Start it sets animator flags from its movement type, then drops the
 * duck from one unit above its position onto that position and marks it Sitting. On destroy it
 * hands each index in pathPoints back to the spawner so those spots count as free again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Duck : MonoBehaviour
{
    public enum MovementType
    {
        Static,
        Moving,
        Teleporting
    }

    public enum EDuckState
    {
        None,
        Initializing,
        Approaching,
        Sitting,
        Moving,
        Leaving,
        Dying
    }

    /// <summary>
    /// Hidden from the inspector, so it must be assigned in code before Start, which reads it once.
    /// </summary>
    [HideInInspector] public MovementType movementType;

    [HideInInspector] public List<int> pathPoints;

    [HideInInspector] public DuckSpawner spawner;

    [HideInInspector] public float speed;

    public DuckTypes Ducktype = DuckTypes.TwoSlots;

    public EDuckState CurrentDuckState = EDuckState.Initializing;

    /// <summary>
    /// Stays -1 until DuckSpawner assigns an id starting at 1; the spawner's grid uses 0 for empty
    /// cells.
    /// </summary>
    public int DuckId = -1;

    private Animator animator;

    private Vector3 ApproachPosition;
    private Vector3 EntrySlotPosition;

    private float _movementAlpha;
    /// <summary>
    /// With _duckSpeed 10 the approach lasts about a tenth of a second. At 60 frames per second
    /// alpha grows by about 0.17 per frame and passes 1 after 7 frames.
    /// </summary>
    private float _duckSpeed = 10.0f;

    private void Awake()
    {
        // Získáme Animator
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        CurrentDuckState = EDuckState.Initializing;

        // Spustíme animaci podle typu pohybu
        switch (movementType)
        {
            case MovementType.Static:
                animator.SetBool("isMoving", false);
                animator.SetBool("isTeleporting", false);
                break;

            case MovementType.Moving:
                animator.SetBool("isMoving", true);
                animator.SetBool("isTeleporting", false);
                break;

            case MovementType.Teleporting:
                animator.SetBool("isMoving", false);
                animator.SetBool("isTeleporting", true);
                break;
        }

        // Captured in Start, so the slot is wherever the object stands when Start runs.
        EntrySlotPosition = transform.position;
        ApproachPosition = transform.position + Vector3.up;
        _movementAlpha = 0;
        CurrentDuckState = EDuckState.Approaching;
    }

    void Update()
    {
        // Pohyb
        if (CurrentDuckState == EDuckState.Approaching)
        {
            transform.position = Vector3.Lerp(ApproachPosition, EntrySlotPosition, _movementAlpha);
            // The alpha grows after the lerp, so the last lerp may stop short of the slot; the duck
            // is put on it as it sits.
            _movementAlpha += Time.deltaTime * _duckSpeed;

            // Only the Approaching state has behaviour here; the other states do nothing in
            // Update.
            if (_movementAlpha > 1.0f)
            {
                transform.position = EntrySlotPosition;
                CurrentDuckState = EDuckState.Sitting;
            }
        }
    }

    void OnDestroy()
    {
        // Both checks let a duck with no spawner or no path list be destroyed without errors.
        if (spawner != null && pathPoints != null)
        {
            foreach (var index in pathPoints)
            {
                spawner.FreeSpot(index);
            }
        }
    }
}
