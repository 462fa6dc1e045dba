using System.Collections.Generic;
using Ink.Runtime;

/// <summary>
/// The lines of a knot up to its choices, and the choices.
/// </summary>
public class InkData
{
    public List<InkText> KnotText;
    public List<Choice> Choices;
}

/// <summary>
/// One line of ink text with its tags.
/// </summary>
public class InkText
{
    public string text;
    public List<string> tags;
}
