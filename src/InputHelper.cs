/*
 * Wraps Input.touches in static helpers. Each call builds a fresh List copy, so touches,
 * touchCount and GetTouch all allocate on every read. An out-of-range index throws from the List
 * indexer.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputHelper : MonoBehaviour
{
    private static TouchCreator lastFakeTouch;

    public static Touch GetTouch (int index)
    {
        return GetTouches()[index];
    }

    public static Touch[] touches
    {
        get
        {
            return GetTouches().ToArray();
        }
    }

    public static int touchCount
    {
        get
        {
            return GetTouches().Count;
        }
    }

    public static List<Touch> GetTouches()
    {
        List<Touch> resultTouches = new List<Touch>();
        resultTouches.AddRange(Input.touches);

        return resultTouches;
    }
}
