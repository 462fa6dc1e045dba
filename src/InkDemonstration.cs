using UnityEngine;

/// <summary>
/// Holds a starting knot name and a visit count; it has no behaviour of its own.
/// </summary>
public class InkDemonstration : MonoBehaviour
{
    public string KnotStart;

    public int numOfVisits;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }
}
