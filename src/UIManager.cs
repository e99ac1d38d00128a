/*
 * Caches one UI instance per UIType, loaded from Resources by the type's path and parented to the
 * canvas. GetSingleUI creates the instance on first request and returns the cached one afterward;
 * OnlyGetSingleUI never creates. DestroySingleUI destroys and forgets it, so the next GetSingleUI
 * builds a fresh one.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [SerializeField] private Canvas canvas;
    private Dictionary<UIType, GameObject> dicUI;

    public UIManager()
    {
        dicUI = new Dictionary<UIType, GameObject>();
    }
    
    public GameObject GetSingleUI(UIType type)
    {
        if (canvas == null)
        {
            Debug.LogError("Canvas 不存在");
            return null;
        }

        if (dicUI.TryGetValue(type, out var cachedUI))
        {
            return cachedUI;
        }
        
        GameObject ui = GameObject.Instantiate(  Resources.Load<GameObject>(type.Path),canvas.transform);
        dicUI.Add(type, ui);
        ui.name = type.Name;
        return ui;
    }

    public GameObject OnlyGetSingleUI (UIType type)
    {
        if (dicUI.TryGetValue(type, out var cachedUI))
        {
            return cachedUI;
        }
        
        return null;
    }
    
    public void DestroySingleUI(UIType type)
    {
        if (dicUI.ContainsKey(type))
        {
            Destroy(dicUI[type]);
            dicUI.Remove(type);
        }
    }
}
