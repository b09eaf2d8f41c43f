/*
 * Holds one configuration entry as a string key paired with its string value.
 */
using UnityEngine;

public struct ConfDesc
{
    public string Key;
    public string Value;
}
