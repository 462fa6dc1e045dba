/*
 * Moves the camera between graph points using the mouse. While idle, Update reads the mouse's
 * viewport x. The left and right bands, each screenSidePercentage wide, turn the view to the
 * neighbouring direction at the current point. The middle band is split into one segment per
 * accessible point of the current direction; it sets the cursor and, on left click, starts a move
 * to that point. Moves and rotations are eased by positionCurve over lerpDuration, hide the cursor
 * while they run, and refresh numOfPaths when done, while talking cancels any transition and halts
 * input.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CameraMover : MonoBehaviour
{
    [Header("Settings")]
    public AnimationCurve positionCurve;
    public float lerpDuration = 1f; //how long Lerp should last
    public Texture2D[] cursorTextures;

    public List<CursorObject> cursors;

    public PointProperties startPoint;

    //Positions
    private Vector3 startPos;
    private Quaternion startRot;
    private Vector3 targetPos;
    private Quaternion targetRot;

    //Point Properties
    public PointProperties currentPP;
    public int currentDirIndex;

    //bounds for circular motion viewport
    public float screenSidePercentage;

    //How many points in the current direction is available
    private int numOfPaths = 0;

    //delta time for lerp movement
    private float lerpTime;

    //bool state
    private bool moving;
    private bool canRotate;
    private bool rotating;

    public bool talking;
    public bool canTalk;

    //Debug settings
    public float mouseDebug = 0.5f;
    private bool bClockwiseRotation;

    /// <summary>
    /// True only while the camera is idle and no conversation is running.
    /// </summary>
    public bool CanInteract => !moving && !rotating && !talking;
    /// <summary>
    /// When set, idle mouse handling stops and CustomSetCursor ignores requests unless they pass
    /// the override flag, as SetCursor does.
    /// </summary>
    public bool bBlockUpdate;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        startPos = transform.position;
        startRot = transform.rotation;
        targetPos = transform.position;
        targetRot = transform.rotation;

        BeginMove(startPoint);
    }

    /// <summary>
    /// Keyed by path count minus one: 1 path gives Forward, 2 give Left and Right, and 3 give Left,
    /// Forward and Right. Only counts 1 to 3 have entries, so numOfPaths must stay in that range
    /// when it is looked up.
    /// </summary>
    private Dictionary<int, CursorType[]> numPathsCursors = new Dictionary<int, CursorType[]>()
    {
        { 0,  new CursorType[]{ CursorType.Forward } },
        { 1,  new CursorType[]{ CursorType.Left , CursorType.Right } },
        { 2, new CursorType[]{ CursorType.Left, CursorType.Forward, CursorType.Right} }
    };

    #region Cursor Detection and Movements

    /// <summary>
    /// Returns false when there is nothing to move to: no paths, no current point, or an empty
    /// accessible list for the current direction. Update then shows the talking cursor if canTalk
    /// is set.
    /// </summary>
    bool CalculateMovementCursors(float viewPortMouseX)
    {
        if (numOfPaths == 0 || currentPP == null)
        {
            CustomSetCursor(cursorTextures[(int)CursorType.Default]);
            return false;
        }

        // Vezmeme mezeru po hranách
        float usableWidth = 1f - 2 * screenSidePercentage;

        // Mezera mezi body od vnitřních hran
        float mousePos = viewPortMouseX - screenSidePercentage;

        // Jakou šířku má 1 segment
        float segmentWidth = usableWidth / numOfPaths;

        // Example: screenSidePercentage 0.2 leaves a usable width of 0.6, and a mouse at 0.5 sits
        // 0.3 from the inner edge. With 2 paths each segment is 0.3 wide, so floor(0.3 / 0.3) = 1,
        // which picks Right from the two-path entry.
        int maxIdx = numPathsCursors[numOfPaths - 1].Length;

        // (0..maxIdx - 1)
        int segmentIndex = Mathf.Clamp(Mathf.FloorToInt(mousePos / segmentWidth), 0, maxIdx - 1);
        if(segmentIndex < 0 || segmentIndex >= numPathsCursors.Keys.Count)
        {
            return true;
        }

        // for forward / else
        CursorType resultCursor = numPathsCursors[numOfPaths - 1][segmentIndex];

        CustomSetCursor(cursorTextures[(int)resultCursor]);

        // BeginMoveTransform only starts a move while canRotate is false.
        canRotate = false;

        if (currentPP.dirs[currentDirIndex].accessiblePoints.Length < 1)
        {
            return false;
        }

        // The point is chosen by splitting the middle band evenly over the accessible points,
        // separately from the cursor segment worked out above.
        PointProperties nextpp = GetMouseAccessiblePoint(viewPortMouseX, currentPP.dirs[currentDirIndex].accessiblePoints);

        // The button is checked as held, not pressed. Once BeginMove sets moving, Update routes to
        // PerformMove, so later frames of the same hold do not restart the move.
        if (Input.GetMouseButton(0/*Left Button*/))
        {
            BeginMoveTransform(nextpp);
        }

        return true;
    }

    private void PerformMove()
    {
        // lerpTime grows by the fraction of lerpDuration that passed this frame. With lerpDuration
        // 0.5 and a 0.02 s frame it adds 0.04, so the move ends after about 25 frames.
        lerpTime += Time.deltaTime / lerpDuration;
        float t = Mathf.Clamp01(lerpTime);

        // The final frame snaps to the exact target so a curve that stops short of 1 leaves no
        // offset. It then reads the path count of the direction chosen in BeginMove.
        if (t >= 1f)
        {
            transform.position = Vector3.Lerp(startPos, targetPos, 1);
            transform.rotation = Quaternion.Slerp(startRot, targetRot, 1);

            // Set new point
            numOfPaths = currentPP.dirs[currentDirIndex].accessiblePoints.Length;

            moving = false;
            Cursor.visible = true;
        }
        else
        {
            // The same eased value drives both position and rotation, so they arrive together.
            float curve = positionCurve.Evaluate(t);
            transform.position = Vector3.Lerp(startPos, targetPos, curve);
            transform.rotation = Quaternion.Slerp(startRot, targetRot, curve);
        }
    }

    private void PerformRotate()
    {
        lerpTime += Time.deltaTime / lerpDuration;

        float t = Mathf.Clamp01(lerpTime);
        float curve = positionCurve.Evaluate(t);

        // Hodnoty stupňů
        float startY = startRot.eulerAngles.y;
        float endY = targetRot.eulerAngles.y;

        // Ignorujeme zbytek 360, krokem 360 jen pokud vyžaduju
        float delta = Mathf.DeltaAngle(startY, endY);

        // DeltaAngle gives the shortest signed turn in -180..180, which is then forced into the
        // requested direction. Start yaw 350 and target 10 give 20, which counterclockwise becomes
        // -340. Start 10 and target 350 give -20, which clockwise becomes 340.
        if (bClockwiseRotation)
        {
            if (delta < 0) delta += 360;
        }
        else
        {
            if (delta > 0) delta -= 360;
        }

        Vector3 startEuler = startRot.eulerAngles;
        float newY = startY + delta * curve;

        // Only yaw is animated; pitch and roll keep the starting rotation's values.
        transform.rotation = Quaternion.Euler(startEuler.x, newY, startEuler.z);

        // Unlike PerformMove there is no final snap; at t = 1 the yaw is startY plus delta times
        // the curve's value at 1.
        if (t >= 1f)
        {
            // Set new point
            numOfPaths = currentPP.dirs[currentDirIndex].accessiblePoints.Length;
            rotating = false;
            Cursor.visible = true;
        }
    }

    /// <summary>
    /// Otočí kameru na sousední směr v aktuálním bodě
    /// </summary>
    private void StartRotation(bool clockwise)
    {
        Cursor.visible = false;

        bClockwiseRotation = clockwise;
        // The direction index wraps over currentPP.transforms, while dirs is indexed with the same
        // value elsewhere, so both arrays are expected to line up. With 4 transforms, clockwise
        // from 3 goes to 0 and counterclockwise from 0 goes to 3.
        if (clockwise)
        {
            // Case for indexing inside out
            currentDirIndex = (currentDirIndex + 1) % currentPP.transforms.Length;
        }
        else
        {
            // Case for track indexing
            currentDirIndex--;
            if (currentDirIndex < 0)
                currentDirIndex = currentPP.transforms.Length - 1;
        }

        // Klouže jako na vozíku
        lerpTime = 0;
        // Rotation starts from the camera's current orientation, not from the previous direction's
        // stored rotation.
        startRot = transform.rotation;
        targetRot = currentPP.transforms[currentDirIndex].rotation;

        rotating = true;
    }
    #endregion

    private void CustomSetCursor(Texture2D texture, bool bOverride = false)
    {
        if(bBlockUpdate && !bOverride)
        {
            return;
        }

        // Every texture uses the same (64, 64) pixel hotspot and the software cursor mode.
        Cursor.SetCursor(texture, new Vector2(64, 64), CursorMode.ForceSoftware);
    }

    /// <summary>
    /// Each frame the conversation check comes first, then any running rotation or move, and the
    /// mouse bands are read only when idle. Rotation takes precedence if both flags are set.
    /// </summary>
    void Update()
    {
        Vector3 mouse = Camera.main.ScreenToViewportPoint(Input.mousePosition);

        // Starting a conversation mid-transition freezes the camera where it is. The cursor is
        // switched to Talking only in that case.
        if (talking)
        {
            // pokud se kamera hýbe, přestane?
            if (moving || rotating)
            {
                CustomSetCursor(cursorTextures[(int)CursorType.Talking]);
                moving = false;
                rotating = false;
                Cursor.visible = true;
            }
            // nehýbej nic dalšího, ukonči celý update
            return;
        }

        if (rotating)
        {
            PerformRotate();
        }
        else if (moving)
        {
            PerformMove();
        }
        else
        {

            if(bBlockUpdate)
            {
                return;
            }

            // Může rotovat nebo se posouvat
            if (mouse.x <= screenSidePercentage)
            {
                CustomSetCursor(cursorTextures[(int)CursorType.CounterClockwise]);
                if (Input.GetMouseButton(0 /*Left Mouse Button*/))
                {
                    if (!rotating) StartRotation(false);
                }
            }
            else if (mouse.x > 1 - screenSidePercentage)
            {
                CustomSetCursor(cursorTextures[(int)CursorType.Clockwise]);
                if (Input.GetMouseButton(0 /*Left Mouse Button*/))
                {
                    if (!rotating) StartRotation(true);
                }
            }
            else
            {
                bool bValidPath = CalculateMovementCursors(mouse.x);

                // The talking cursor replaces the movement cursor only where no movement path is
                // available.
                if(canTalk == true && bValidPath == false)
                {
                    CustomSetCursor(cursorTextures[(int)CursorType.Talking]);
                }
            }
        }
    }

    /// <summary>
    /// Public entry point for moves; it does nothing while a move is running.
    /// </summary>
    public void BeginMoveTransform(PointProperties point)
    {
        if (!canRotate && !moving)
        {
            BeginMove(point);
        }
    }

    private void BeginMove(PointProperties point)
    {

        // On the first call from Start currentPP is still null, so the target point itself is used
        // as the previous point for the override lookup below. lastIdx keeps the direction index
        // from before it is recomputed.
        PointProperties lastP = currentPP != null ? currentPP : point;
        int lastIdx = currentDirIndex;

        currentPP = point;

        // Determine forward vector
        float bestMatch = float.MinValue;
        // The new direction is the one whose forward is closest to the camera's current forward by
        // dot product, so the view keeps facing roughly the same way. Because of <=, a tie goes to
        // the later index; dots of 0.9 and -0.1 choose the first.
        for (int i = 0; i < currentPP.transforms.Length; i++)
        {
            float match = Vector3.Dot(currentPP.transforms[i].forward, transform.forward);

            if (bestMatch <= match)
            {
                bestMatch = match;
                currentDirIndex = i;
            }
        }

        startPos = transform.position;
        startRot = transform.rotation;

        targetPos = point.transform.position;
        targetRot = currentPP.transforms[currentDirIndex].rotation;

        // Node Override Jumps! (nenapojuju se jak maj)
        if(lastP.dirs[lastIdx].overridenPoints.Length > 0)
        {
            // A forced node on the previous point's direction whose PointIndex matches the new
            // point replaces the target yaw, keeping pitch and roll. It can also set the direction
            // index; -1 keeps the best-match index.
            ForcedNode overriden = lastP.dirs[lastIdx].overridenPoints.FirstOrDefault(e => e.PointIndex == currentPP.PointIndex);
            if(overriden != null)
            {
                var targetEuler = targetRot.eulerAngles;
                targetEuler.y = overriden.YawRotation;
                targetRot = Quaternion.Euler(targetEuler);

                if (overriden.OverrideDirection != -1)
                    currentDirIndex = overriden.OverrideDirection;
            }
        }

        lerpTime = 0;

        // The cursor stays hidden until PerformMove finishes.
        Cursor.visible = false;
        moving = true;
    }

    /// <summary>
    /// Lets outside code set a cursor even while bBlockUpdate is set.
    /// </summary>
    public void SetCursor(CursorType cursorType)
    {
        CustomSetCursor(cursorTextures[(int)cursorType], true);
    }

    #region helper funcs
    /// <summary>
    /// Maps the mouse inside the middle band to 0..1 and divides that range evenly among the
    /// points. With screenSidePercentage 0.2 and x 0.5 the value is 0.5; with 2 points each slice
    /// is 0.5, giving index 1. Returns null outside the band.
    /// </summary>
    private PointProperties GetMouseAccessiblePoint(float widthPercentage, PointProperties[] accessiblePoints)
    {
        if (!IsInside(screenSidePercentage, 1f - screenSidePercentage, widthPercentage))
        {
            Debug.LogWarning("Side Rotations Wasn't Checked");
            return null;
        }

        // Remap do 0-1
        float remappedX = Mathf.InverseLerp(screenSidePercentage, 1f - screenSidePercentage, widthPercentage);

        // Fit for equal sectors
        float slices = 1f / accessiblePoints.Length;
        int index = Mathf.FloorToInt(remappedX / slices);

        // Customisable Serialized - index
        currentPP.dirs[currentDirIndex].accessiblePoints[index].PointIndex = index;

        return currentPP.dirs[currentDirIndex].accessiblePoints[index];
    }

    private bool IsInside(float minPercentage, float maxPercentage, float value)
    {
        return value > minPercentage && value < maxPercentage;
    }
    #endregion

    #region gizmos
    /// <summary>
    /// Draws the left edge of each middle segment; with numOfPaths 0 the loop draws nothing.
    /// </summary>
    private void DrawMiddleDivision(int numOfDivide)
    {
        float slices = (1f - 2f * screenSidePercentage) / numOfDivide;

        for (int i = 0; i < numOfDivide; i++)
        {
            DrawVerticalLine(screenSidePercentage + i * slices);
        }
    }

    private void DrawVerticalLine(float widthPercentage)
    {
        // Lines are placed one unit in front of Camera.main at the given viewport x.
        Vector3 top = Camera.main.ViewportToWorldPoint(new Vector3(widthPercentage, 1f, 1f));
        Vector3 bottom = Camera.main.ViewportToWorldPoint(new Vector3(widthPercentage, 0f, 1f));

        Gizmos.DrawLine(top, bottom);
    }

    /// <summary>
    /// Draws both band edges, the mouseDebug line and the current segment split in the editor.
    /// </summary>
    void OnDrawGizmos()
    {
        // Left
        DrawVerticalLine(screenSidePercentage);

        // Right
        DrawVerticalLine(1f - screenSidePercentage);

        // Debug line
        DrawVerticalLine(mouseDebug);

        DrawMiddleDivision(numOfPaths);
    }
    #endregion
}
