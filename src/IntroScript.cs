/*
 * Plays the IntroStart knot as a click-through overlay before handing control to the player. Start
 * either releases the player at once when SkipIntro is set, or blocks the player's updates and
 * loads the knot. Each left click in Update then shows the next chunk. A click past the last chunk
 * hides the overlay, disables this component, unblocks the player and sets the NoEntry cursor.
 */
using UnityEngine;
using TMPro;

public class IntroScript : MonoBehaviour
{
    public bool SkipIntro;
    public CameraMover PlayerReference;
    public GameObject overlayRoot;
    public TextMeshProUGUI TextMeshPro;

    private bool bCanIntro;
    private int knotCount;
    private int index;
    private InkData data;

    private void Start()
    {
        if (SkipIntro == true)
        {
            bCanIntro = false;
            PlayerReference.bBlockUpdate = false;
            overlayRoot.SetActive(false);
            PlayerReference.SetCursor(CursorType.NoEntry);

            this.enabled = false;

            return;
        }

        PlayerReference.bBlockUpdate = true;

        ExecuteIntroScript();
    }

    public void ExecuteIntroScript()
    {

        InkHandler.Instance.ChoosePath("IntroStart");
        data = InkHandler.Instance.GetKnotData();
        TextMeshPro.text = data.KnotText[0].text;
        // With three chunks, clicks move index to 1 and then 2, and the third click reaches 3,
        // which equals knotCount and ends the intro.
        knotCount = data.KnotText.Count;

        PlayerReference.SetCursor(CursorType.Talk);
        Cursor.visible = true;

        bCanIntro = true;
    }

    private void OnFinishedDialogue()
    {
        PlayerReference.talking = false;
        PlayerReference.canTalk = false;
    }

    private void Update()
    {
        if (bCanIntro == false)
            return;

        if (Input.GetMouseButtonDown(0) == true)
        {
            index += 1;
            if (index >= knotCount)
            {
                overlayRoot.SetActive(false);
                this.enabled = false;
                bCanIntro = false;
                PlayerReference.bBlockUpdate = false;
                PlayerReference.SetCursor(CursorType.NoEntry);

                return;
            }

            TextMeshPro.text = data.KnotText[index].text;
        }
    }
}
