/*
 * Loading page that counts the sound table's entries, starts loading music on UIRoot with a
 * callback per loaded sound, and shows the share done as a percentage. The Game scene is loaded
 * when every sound is in or when a LoadSceneTimeOut event comes first, and LoadingMgr's
 * IsLoadCompleteScene flag lets only the first of these load it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 加载界面：加载音效并显示进度，然后进入游戏场景（GameInit 关闭本界面）
/// </summary>
public class UILoading : UIPage
{
    private Text m_ProgressText;
    private int m_Loaded;
    private int m_Total;

    public UILoading() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UILoading";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_ProgressText = RegistCompent<Text>("progress");
        m_ProgressText.text = "0%";
        m_Total = Game.TableMgr.GetInstance().GetSoundDescList().Count;
        EventManager.Add(EventEnum.LoadSceneTimeOut, LoadGameScene);

        // UIPage 不是 MonoBehaviour，协程挂在 UIRoot 上，切换场景后继续加载
        UIRoot.Instance.StartCoroutine(SoundMgr.GetInstance().LoadMusic(OnSoundLoaded));
    }

    void OnSoundLoaded()
    {
        m_Loaded++;
        // Integer arithmetic multiplied before dividing, e.g. 1 of 3 gives 100 / 3 = 33%.
        m_ProgressText.text = (m_Loaded * 100 / m_Total) + "%";
        if (m_Loaded >= m_Total)
        {
            LoadGameScene();
        }
    }

    /// <summary>
    /// 音效加载完或超时时进入游戏场景，只进一次
    /// </summary>
    void LoadGameScene()
    {
        if (LoadingMgr.Inst.IsLoadCompleteScene)
        {
            return;
        }
        // The flag is set before the load starts, so a timeout arriving after the last sound, or
        // the reverse, returns at the check above.
        LoadingMgr.Inst.IsLoadCompleteScene = true;
        SceneManager.LoadScene("Game");
    }

    public override void Hide()
    {
        base.Hide();
        // Removing the listener keeps a later timeout from calling into this page once it is
        // hidden.
        EventManager.Remove(EventEnum.LoadSceneTimeOut, LoadGameScene);
    }
}
