/// <summary>
/// Holds a Resources path and, as Name, the part after its last slash.
/// </summary>
public class UIType
{
    public string Name { get; private set; }
    public string Path { get; private set; }

    public UIType(string path)
    {
        Path = path;
        int nameStart = path.LastIndexOf('/') + 1;
        Name = path.Substring(nameStart, path.Length - nameStart);
    }
}
