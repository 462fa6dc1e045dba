/// <summary>
/// One run of free cells in a row of the duck grid: its length, the column it starts at and its row.
/// </summary>
public class DuckSlots
{
    public DuckTypes DuckType;
    public int colIdx;
    public int rowIndex;
}
