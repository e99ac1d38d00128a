/// <summary>
/// Kind of input an InputData carries: a button click, a click on another UI object, a click on a
/// grid cell, or the cell under the pointer with no click.
/// </summary>
public enum InputDataType
{
    ButtonClick,
    UIObject,
    GridTouch,
    GridPointed
}
