using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Order matters if the values are stored or compared; add new types at the end.
/// </summary>
public enum UIType
{
    /// <summary>
    /// 正常UI，普通隐藏
    /// </summary>
    Normal,

    /// <summary>
    /// 常驻UI，不隐藏
    /// </summary>
    Fixed,

    /// <summary>
    /// 弹出UI栈控制
    /// </summary>
    PopUp,

    /// <summary>
    /// 蒙版互斥UI，打开后隐藏其他的所有UI
    /// </summary>
    Mask,

    /// <summary>
    /// 独立商城ui
    /// </summary>
    None,

}


public enum UICollider
{
    None,
    /// <summary>
    /// 添加射线碰撞器，不拦截射线，加入别人的想要等待
    /// </summary>
    Normal,

    /// <summary>
    /// 添加射线碰撞器，并且拦截射线
    /// </summary>
    WithBg

}

/// <summary>
/// DoTween pages animate when they open or close; DoNothing pages just appear.
/// </summary>
public enum UIMode
{
    DoNothing,

    DoTween

}

public enum UITopMode
{

    None,
    // 给所有父类挂载Raycast
    AddTop
}
