/*
 * Keeps a stack of panels with lifecycle callbacks. Push pauses the current top, makes sure the
 * panel's UI object exists through UIManager, then enters the new panel. Pop exits the top and
 * resumes the one beneath, doing nothing on an empty stack.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIManager))]
public class PanelManager : MonoBehaviour
{
    private Stack<AbsPanelInfo> PanelStack = new Stack<AbsPanelInfo>();
    public bool IsEmpty => PanelStack.Count <= 0;
    
    public UIManager UIManager { get; private set; }
    
    void Awake()
    {
        UIManager= GetComponent<UIManager>();
    }

    public void Push(AbsPanelInfo panelInfo)
    {
        if (PanelStack.Count > 0)
            PanelStack.Peek().OnPause();
        PanelStack.Push(panelInfo);
        _ = UIManager.GetSingleUI(panelInfo.UIType);
        panelInfo.OnEnter();
    }
    
    public AbsPanelInfo Peek()
    {
        return PanelStack.Peek();
    }

    public void Pop()
    {
        if (PanelStack.Count <= 0)
            return;
        PanelStack.Pop().OnExit();  
        if (PanelStack.Count <= 0)
            return;
        PanelStack.Peek().OnResume();
    }
}
