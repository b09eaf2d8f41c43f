/*
 * Base for every page: it holds the root object, an optional backdrop and currency bar, and show
 * and hide behaviour chosen by UIMode and UICollider. Awake stores the root, adds the backdrop
 * and, when topmode is AddTop, builds and wires the currency bar; Active and Hide switch the
 * object and isActive, pass on to the bar and, for DoTween pages, scale between half and full size
 * over 0.2 s. Subclasses find their children through RegistCompent and RegistBtnAndClick, which
 * need base.Awake to have set transform.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面基类。PageMgr 每种界面只建一个实例：首次加载时 Awake，每次显示 Refresh 再 Active，关闭时 Hide。
/// </summary>
public class UIPage
{
    public string uiPath;
    public object m_data;
    /// <summary>
    /// Awake reads this, so a subclass has to set it in its constructor for the currency bar to be
    /// built.
    /// </summary>
    public UITopMode topmode = UITopMode.None;
    UIMode uiMode;
    UICollider uiCollider;
    UICurrency m_Currency;
    Tween m_Tween;

    public GameObject gameObject { get; private set; }
    public Transform transform { get; private set; }

    /// <summary>
    /// 显示中为 true
    /// </summary>
    public bool isActive { get; private set; }

    public UIPage(UIType type, UIMode mode, UICollider collider)
    {
        uiMode = mode;
        uiCollider = collider;
    }

    /// <summary>
    /// 预制体首次加载后调用一次
    /// </summary>
    public virtual void Awake(GameObject go)
    {
        gameObject = go;
        transform = go.transform;

        // 射线碰撞器：Normal 透明不拦截，WithBg 带底板并拦截
        if (uiCollider != UICollider.None)
        {
            Image bg = go.AddMissingComponent<Image>();
            // Any collider value other than WithBg gets a fully transparent colour.
            bg.color = new Color(0, 0, 0, uiCollider == UICollider.WithBg ? 0.5f : 0f);
            bg.raycastTarget = uiCollider == UICollider.WithBg;
        }

        // 顶部金币钻石栏
        if (topmode == UITopMode.AddTop)
        {
            GameObject top = UnityEngine.Object.Instantiate(PageMgr.delegateSyncLoadUI("UIPrefab/UICurrency") as GameObject, transform);
            // Renaming the clone drops Unity's "(Clone)" suffix so the lookups below can find it
            // by the path "UICurrency".
            top.name = "UICurrency";
            top.SetActive(false);
            m_Currency = top.AddComponent<UICurrency>();
            m_Currency.MoneyText = RegistCompent<Text>("UICurrency/money/value");
            m_Currency.MoneyTrans = RegistCompent<RectTransform>("UICurrency/money");
            m_Currency.MoneyIconTrans = RegistCompent<RectTransform>("UICurrency/money/icon");
            m_Currency.DiamondText = RegistCompent<Text>("UICurrency/diamond/value");
            m_Currency.DiamondTrans = RegistCompent<RectTransform>("UICurrency/diamond");
            m_Currency.DiamondIconTrans = RegistCompent<RectTransform>("UICurrency/diamond/icon");
            m_Currency.MoneyEffectObj = RegistCompent<Transform>("UICurrency/moneyEffect").gameObject;
            top.SetActive(true);
        }
    }

    /// <summary>
    /// 每次显示前刷新数据
    /// </summary>
    public virtual void Refresh()
    {
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public virtual void Active()
    {
        gameObject.SetActive(true);
        isActive = true;
        if (m_Currency != null)
        {
            m_Currency.Active();
        }

        // DoTween 界面打开时由小放大
        if (uiMode == UIMode.DoTween)
        {
            PlayScale(0.5f, 1f);
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public virtual void Hide()
    {
        // isActive turns false at once, even while a DoTween page is still shrinking for 0.2 s.
        isActive = false;
        if (m_Currency != null)
        {
            m_Currency.Hide();
        }

        // DoTween 界面关闭时缩小后再隐藏
        if (uiMode == UIMode.DoTween)
        {
            // If the page is shown again within those 0.2 s, PlayScale kills this tween without
            // completing it, so the pending deactivate never runs.
            PlayScale(1f, 0.5f).OnComplete(() => gameObject.SetActive(false));
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    Tween PlayScale(float from, float to)
    {
        if (m_Tween != null)
        {
            // Only one scale tween runs at a time; killing without completion also drops any
            // OnComplete from the earlier one.
            m_Tween.Kill();
        }
        // The local scale is what the getter reads and the setter writes, e.g. from 0.5 to 1 the
        // root starts at 0.5 and is set each frame to the tweened value.
        float scale = from;
        transform.localScale = new Vector3(scale, scale, scale);
        m_Tween = DOTween.To(() => scale, x => { scale = x; transform.localScale = new Vector3(x, x, x); }, to, 0.2f);
        return m_Tween;
    }

    public UICurrency GetCurrency()
    {
        return m_Currency;
    }

    /// <summary>
    /// 根节点下 path 处物体上的组件
    /// </summary>
    protected T RegistCompent<T>(string path) where T : Component
    {
        // Find gives null for a missing path, so every path passed here has to exist under the
        // root or a NullReferenceException follows.
        return transform.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// 注册按钮点击，回调参数是按钮物体的名字
    /// </summary>
    protected Button RegistBtnAndClick(string path, Action<string> onClick)
    {
        Button btn = RegistCompent<Button>(path);
        // The name is read at click time, so one handler can tell apart several buttons by name.
        btn.onClick.AddListener(() => onClick(btn.gameObject.name));
        return btn;
    }
}
