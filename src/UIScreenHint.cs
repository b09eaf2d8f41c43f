/*
 * Builds on UITips for the text and the two-second auto-close, swapping in its own prefab and
 * adding an icon.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得奖励提示，数据为 "图标,翻译键"，同 UITips 一样自动关闭
/// </summary>
public class UIScreenHint : UITips
{
    private Image m_Icon;

    public UIScreenHint()
    {
        uiPath = "UIPrefab/UIScreenHint";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_Icon = RegistCompent<Image>("icon");
    }

    public override void Refresh()
    {
        base.Refresh();
        // Data has to be exactly "icon,key", e.g. "coin,k" loads UIAtlas/Common/coin and sets text
        // from k; base.Refresh first wrote the whole raw string, which is overwritten here.
        string[] strs = ((string)m_data).Split(',');
        m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + strs[0]);
        m_Text.SetText(strs[1]);
    }
}
