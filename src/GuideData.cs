/*
 * Holds the guide step, its UI object list and isDown for UIGuide.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideData
{
    public List<GameObject> otherUIMoveUp = new List<GameObject>();
    public GuideEnum guideId;

    public bool isDown;
}
