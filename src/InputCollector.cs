/*
 * Turns raw mouse input into an endless enumerator that yields one event per step. An event is a
 * click on a registered button, a click on another registered UI object, a click on a hex cell, or
 * a hover over a cell, together with any entity whose range covers that cell. Buttons and UI
 * objects draw consecutive uint IDs into one shared map, and uint.MaxValue stands for no hit. The
 * filtering enumerators wrap WaitForInput and yield null for the steps they ignore, so they keep
 * its pace. Init must be called before anything is registered or polled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputCollector
{
    private List<Button> buttons;
    /// <summary>
    /// Next ID to hand out. Buttons and plain UI objects draw from this one counter, so their IDs
    /// never overlap.
    /// </summary>
    private uint currentID;

    private Dictionary<GameObject, uint> IDMap;

    public void Init()
    {
        buttons = new List<Button>();
        IDMap = new Dictionary<GameObject, uint>();
        currentID = 0;
    }
    
    /// <summary>
    /// IDs start at 0 and rise by one per registration. Registering the same GameObject twice makes
    /// Dictionary.Add throw.
    /// </summary>
    public uint RegisterButton(Button button, UnityEngine.Events.UnityAction onClick)
    {
        buttons.Add(button);
        button.onClick.AddListener(onClick);
        IDMap.Add(button.gameObject, currentID);
        currentID++;
        return currentID - 1;
    }
    
    public uint RegisterUIObject(GameObject obj)
    {
        IDMap.Add(obj, currentID);
        currentID++;
        return currentID - 1;
    }

    /// <summary>
    /// When no candidate has an object, this returns a default RaycastResult whose gameObject is
    /// null, and the callers' loops then find nothing.
    /// </summary>
    private RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
    {
        foreach (RaycastResult candidate in candidates)
        {
            if (candidate.gameObject == null)
                continue;
            return candidate;
        }

        return new RaycastResult();
    }
    
    /// <summary>
    /// Starts from the first hit and climbs the parent chain, so a click on a button's child, such
    /// as its label, still resolves to the button. An object counts only if it is in IDMap and is
    /// also a live entry of buttons.
    /// </summary>
    private uint GetClickedButton()
    {
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = Input.mousePosition;
        EventSystem.current.RaycastAll(pointerEventData, raycastResults);
        var firstHitGameObject = FindFirstRaycast(raycastResults).gameObject;
        while (firstHitGameObject && !firstHitGameObject.IsDestroyed())
        {
            if (IDMap.ContainsKey(firstHitGameObject) && buttons.Any(button => !button.IsDestroyed() && button.gameObject == firstHitGameObject))
            {
                return IDMap[firstHitGameObject];
            }
            firstHitGameObject = firstHitGameObject.transform.parent?.gameObject;
        }
        return uint.MaxValue;
    }
    
    private uint GetClickedUIObject()
    {
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = Input.mousePosition;
        EventSystem.current.RaycastAll(pointerEventData, raycastResults);
        var firstHitGameObject = FindFirstRaycast(raycastResults).gameObject;
        while (firstHitGameObject && !firstHitGameObject.IsDestroyed())
        {
            // The mirror of GetClickedButton's test: a registered object counts only if it is not
            // a live button, so the two lookups never return the same object.
            if (IDMap.ContainsKey(firstHitGameObject) && buttons.All(button => button.IsDestroyed() || button.gameObject != firstHitGameObject))
            {
                return IDMap[firstHitGameObject];
            }
            firstHitGameObject = firstHitGameObject.transform.parent?.gameObject;
        }
        return uint.MaxValue;
    }

    private static GridTouchInputData GetTouchGridCell()
    {
        var hexGrid = FightController.Instance.HexGrid;
        var positionManager = FightController.Instance.PositionManager;
        var cell = hexGrid.GetTouchedCell();
        // The entity lookup runs only when a cell was hit; otherwise Entity stays null.
        AbsEntity entity = cell ? positionManager.GetEntityWhichRangeCover(cell) : null;
        return new GridTouchInputData
        { 
            Cell = cell,
            Entity = entity
        };
    }
    
    private static GridTouchInputData GetPointedCell()
    {
        var hexGrid = FightController.Instance.HexGrid;
        var positionManager = FightController.Instance.PositionManager;
        var cell = hexGrid.GetPointedCell();
        AbsEntity entity = cell ? positionManager.GetEntityWhichRangeCover(cell) : null;
        return new GridTouchInputData
        { 
            Cell = cell,
            Entity = entity
        };
    }
    
    /// <summary>
    /// Yields null each step until the button with this ID is clicked, then ends without yielding
    /// on that step.
    /// </summary>
    public System.Collections.IEnumerator WaitForButtonClick(uint id)
    {
        var enumerator = WaitForButtonClick();
        while (enumerator.MoveNext())
        {
            var data = enumerator.Current;
            if (data != null && data.ID == id)
            {
                yield break;
            }
            yield return null;
        }
    }
    
    /// <summary>
    /// Each step of WaitForInput produces exactly one element here, either the click data or null.
    /// </summary>
    public IEnumerator<UIClickInput> WaitForButtonClick()
    {
        var enumerator = WaitForInput();
        while (enumerator.MoveNext())
        {
            var data = enumerator.Current;
            if (data != null && data.Type == InputDataType.ButtonClick)
            {
                yield return data.ButtonClickData;
                continue;
            }
            yield return null;
        }
    }
    
    public IEnumerator<UIClickInput> WaitForUIObjectClick()
    {
        var enumerator = WaitForInput();
        while (enumerator.MoveNext())
        {
            var data = enumerator.Current;
            if (data != null && data.Type == InputDataType.UIObject)
            {
                yield return data.UIObjectClickData;
                continue;
            }
            yield return null;
        }
    }

    /// <summary>
    /// This enumerator never ends. GetMouseButtonDown is true only in the frame the button went
    /// down, so each MoveNext samples the input state of the current frame.
    /// </summary>
    public IEnumerator<InputData> WaitForInput()
    {
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // On a click over UI, a registered button wins over a registered UI object. A
                // click over UI that hits neither falls through to the grid test below.
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    Debug.Log("Clicked on UI.");
                    var clickedButton = GetClickedButton();
                    if (clickedButton != uint.MaxValue)
                    {
                        Debug.Log("Clicked on button.");
                        yield return new InputData
                        {
                            Type = InputDataType.ButtonClick,
                            ButtonClickData = new UIClickInput()
                            {
                                ID = clickedButton
                            }
                        };
                        continue;
                    }
                    
                    var clickedUIObject = GetClickedUIObject();
                    if (clickedUIObject != uint.MaxValue)
                    {
                        Debug.Log("Clicked on UI object.");
                        yield return new InputData
                        {
                            Type = InputDataType.UIObject,
                            UIObjectClickData = new UIClickInput()
                            {
                                ID = clickedUIObject
                            }
                        };
                        continue;
                    }
                    
                }

                var data = GetTouchGridCell();
                if (data.Cell)
                {
                    yield return new InputData
                    {
                        Type = InputDataType.GridTouch,
                        GridTouchData = data
                    };
                }
                else
                {
                    // A click that hits no cell yields null rather than an event.
                    yield return null;
                }
            }
            else
            {
                // With no click, hovering over a cell is reported as GridPointed, using the same
                // payload shape as a touch.
                var data = GetPointedCell();
                if (data.Cell)
                {
                    yield return new InputData
                    {
                        Type = InputDataType.GridPointed,
                        GridTouchData = data
                    };
                }
                else
                {
                    yield return null;
                }
            }
        }
    }
}

/// <summary>
/// Only the data field that matches Type is filled; GridTouch and GridPointed both carry their
/// payload in GridTouchData.
/// </summary>
public class InputData
{
    public InputDataType Type;
    public GridTouchInputData GridTouchData;
    public UIClickInput ButtonClickData;
    public UIClickInput UIObjectClickData;
}

public class GridTouchInputData
{
    public HexCell Cell;
    public AbsEntity Entity;
}

public class UIClickInput : IEquatable<UIClickInput>
{
    public uint ID;
    
    /// <summary>
    /// Builds a new instance on each call, carrying the same no-hit sentinel the click lookups
    /// return. Equality is by ID, so two Empty values compare equal.
    /// </summary>
    public static UIClickInput Empty => new UIClickInput() { ID = uint.MaxValue };

    public bool Equals(UIClickInput other)
    {
        if (ReferenceEquals(null, other)) return false;
        if (ReferenceEquals(this, other)) return true;
        return ID == other.ID;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((UIClickInput) obj);
    }

    /// <summary>
    /// Equal IDs give equal hashes, as Equals requires. In the default unchecked context, IDs above
    /// int.MaxValue turn negative in the cast.
    /// </summary>
    public override int GetHashCode()
    {
        return (int) ID;
    }
}
