/*
 * Shows an Ink knot one text chunk at a time and turns its choices into buttons. StartInkKnot
 * stores the interacter and end callback, resets the chunk index and loads the knot's data through
 * InkHandler, then ShowText renders the current chunk. A chunk that isn't last gets one "(...)"
 * button that advances the index. The last chunk gets one button per choice, which loads the
 * choice's target path through DisplayInkData; if there are no choices, the stored callback fires
 * instead.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Ink.Runtime;

public class DialoguePresenter : MonoBehaviour
{
    public string inkKnotName;
    public TextMeshProUGUI characterText;
    public RectTransform responsesPanel;
    public GameObject UiButtonPrefab;
    public int numOfVisits = 0;
    public Interacter interacter;

    /// <summary>
    /// Set only by StartInkKnot and kept across DisplayInkData calls, so a knot reached through a
    /// choice still fires the original callback when it ends without choices.
    /// </summary>
    private System.Action DlgEndedCallback;
    /// <summary>
    /// Index into currentInkData.KnotText, which ShowText reads without bounds checks, so it must
    /// be back to 0 before any new knot is loaded.
    /// </summary>
    private int chunkDisplayIndex = 0;

    InkData currentInkData;

    public void StartInkKnot(string knotName, Interacter newInteracter, System.Action OnDialogueEnded)
    {
        interacter = newInteracter;
        DlgEndedCallback = OnDialogueEnded;
        Debug.Log("Start Ink Knot: " + knotName);
        chunkDisplayIndex = 0;
        InkHandler.Instance.ChoosePath(knotName);
        currentInkData = InkHandler.Instance.GetKnotData();
        ShowText();
    }

    public void DisplayInkData(string knotName)
    {
        Debug.Log("Continue Ink: " + knotName);
        InkHandler.Instance.ChoosePath(knotName);
        currentInkData = InkHandler.Instance.GetKnotData();
        ShowText();
    }

    private void ShowText()
    {
        characterText.text = currentInkData.KnotText[chunkDisplayIndex].text;

        foreach (string tag in currentInkData.KnotText[chunkDisplayIndex].tags)
        {
            InkHandler.Instance.RaiseInkEvent(tag);
        }

        DestroyAllResponses();

        // For a knot with three chunks, indices 0 and 1 show "(...)" and index 2 shows the
        // choices.
        if (chunkDisplayIndex == currentInkData.KnotText.Count - 1)
        {

            if (currentInkData.Choices.Count == 0)
            {
                DlgEndedCallback?.Invoke();
            }

            foreach (Choice line in currentInkData.Choices)
            {
                var choiceButton = Instantiate(UiButtonPrefab, responsesPanel);
                choiceButton.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = line.text;
                choiceButton.gameObject.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Reset here because DisplayInkData, unlike StartInkKnot, leaves the index
                    // unchanged.
                    chunkDisplayIndex = 0;
                    DisplayInkData(line.targetPath.ToString());
                });
            }
        }
        else
        {
            var button = Instantiate(UiButtonPrefab, responsesPanel);
            button.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = "(...)";
            button.gameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                chunkDisplayIndex++;
                ShowText();
            });
        }
    }

    void Start()
    {

    }

    void Update()
    {
    }

    private void DestroyAllResponses()
    {
        // reverse loop does not skip the index, its also safer than for each loop
        for (int childIndex = responsesPanel.childCount - 1; childIndex >= 0; childIndex--)
        {
            Destroy(responsesPanel.GetChild(childIndex).gameObject);
        }
    }

}
