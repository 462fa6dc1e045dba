/*
 * Asset that pairs a cursor type with its texture and hotspot, made from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewCursorObject", menuName = "Husky/New Cursor Object")]
public class CursorObject : ScriptableObject
{
    public CursorType type;
    public Texture2D texture;
    public Vector2 Hotspot = Vector2.zero;
}
