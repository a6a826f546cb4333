using UnityEngine;

/// <summary>
/// What a toggle of the create view stands for; Lua reads and writes it through its wrap.
/// </summary>
public class CreateViewToggleInfo : MonoBehaviour
{
    public int gameid;

    public string uuid;

    public int mode;

    public int ruleid;

    public int value;

    public int index;
}
