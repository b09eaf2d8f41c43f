/*
 * Wraps one wheel slot whose root object carries the name Text and whose child Image shows the
 * prize icon; Refresh can be called again to rebind it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinItem
{
    private Text m_NameText;
    private Image m_Icon;

    public SpinItem(GameObject root)
    {
        m_NameText = root.transform.GetComponent<Text>();
        m_Icon = root.transform.Find("Image").GetComponent<Image>();
    }

    public void Refresh(PrizeDesc data)
    {
        m_NameText.SetText(data.text);
        m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + data.icon);
    }
}
