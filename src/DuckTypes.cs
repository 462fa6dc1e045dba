/// <summary>
/// How many grid cells in a row a duck takes; the value is that number of cells.
/// </summary>
public enum DuckTypes
{
    OneSlot = 1,
    TwoSlots = 2,
    ThreeSlots = 3,
    FourSlots = 4,
    FiveSlots = 5
}
