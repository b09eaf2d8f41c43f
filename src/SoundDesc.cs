/*
 * Maps an AudioType value to a sound name, plus a debug label.
 */
using UnityEngine;

public struct SoundDesc
{
    public AudioType eType;
    public string Name;
    public string Debug;
}
