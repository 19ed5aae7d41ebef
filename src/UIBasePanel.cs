/*
 * Base for panels UIManager hosts: tTran holds the root of the loaded prefab, set by OnLoaded, and
 * subclasses override GetPanelName to name that prefab.
 */
using UnityEngine;

public class UIBasePanel : MonoBehaviour
{
    protected Transform tTran;
    protected string panelName;

    public bool IsLoaded
    {
        get
        {
            // False until OnLoaded runs, since prefabs load asynchronously.
            return tTran != null;
        }
    }

    public virtual string GetPanelName()
    {
        return panelName;
    }

    public virtual void OnLoaded(Transform tran)
    {
        this.tTran = tran;
    }

    public virtual void AddEvent()
    {

    }

    public virtual void RemoveEvent()
    {

    }

    public virtual void OnDestroy()
    {

    }

    public virtual void ShowPanel()
    {

    }

    public virtual void HidePanel()
    {

    }
}
