using UnityEngine;

/// <summary>
/// AI 车：与玩家车同一套状态机，只是不弹结算与复活
/// </summary>
public class CarAIControl : CarControl
{
    public override bool isAI
    {
        get { return true; }
    }
}
