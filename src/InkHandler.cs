/*
 * Keeps one owner of the Ink story that persists across scenes, built from GameStory in Awake.
 * Callers jump to a path with ChoosePath, then GetKnotData calls Continue until the story stops.
 * It collects each line with its tags, plus the choices at the stopping point. RaiseInkEvent
 * passes tag names to subscribers such as GlobalGameEvents.
 */
using Ink.Runtime;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InkHandler : MonoBehaviour
{
    public static InkHandler Instance;

    public TextAsset GameStory;
    public Story _inkStory;

    public event Action<string> OnInkEvent;

    public void RaiseInkEvent(string message)
    {
        OnInkEvent?.Invoke(message);
    }

    public void ChoosePath(string path)
    {
        _inkStory.ChoosePathString(path);
    }

    public InkData GetKnotData()
    {
        List<InkText> knotText = new();

        int counter = 0;
        while (_inkStory.canContinue)
        {
            // Tags are copied into a new list for each line, since currentTags reflects only the
            // latest Continue.
            InkText thisStep = new InkText
            {
                text = _inkStory.Continue(),
                tags = new List<string>(_inkStory.currentTags),
            };

            knotText.Add(thisStep);

            counter++;
            // Caps one call at 1500 lines, so a story that keeps continuing cannot stall the
            // frame.
            if(counter >= 1500)
            {
                Debug.Log("Error in INK definition - endless loop discovered.");
                break;
            }
        }

        InkData knot = new InkData
        {
            KnotText = knotText,
            Choices = _inkStory.currentChoices
        };

        return knot;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Awake()
    {
        // A later copy destroys itself at once, leaving the first instance and its story in place
        // across scene loads.
        if(Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            _inkStory = new Story(GameStory.text);
            // Story errors are sent to the log through this handler.
            _inkStory.onError += _inkStory_onError;
        }
    }

    private void _inkStory_onError(string message, Ink.ErrorType errtype)
    {
        Debug.Log("Ink story: " + message);
    }
}
