/*
 * Base for a reusable list cell. Init caches the GameObject, its Transform and its RectTransform
 * (null if the object has none), and updateItem records the shown index; both methods are virtual
 * so subclasses can extend them.
 */
using UnityEngine;

public class ItemCell {

    protected Transform _trans;
    protected GameObject _go;
    protected RectTransform _rect;
    protected int CurIndex;
    
    public virtual void Init(GameObject go)
    {
        _go = go;
        _trans = go.transform;
        _rect = go.GetComponent<RectTransform>();
    }
    
    public virtual void updateItem(int index)
    {
        CurIndex = index;
    }

    public Transform transform
    {
        get { return _trans; }
    }

    public GameObject gameObject
    {
        get { return _go; }
    }

    public RectTransform rectTransform
    {
        get { return _rect; }
    }
}
