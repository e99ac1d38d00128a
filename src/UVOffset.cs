using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class UVOffset : MonoBehaviour
{
    MeshRenderer renderer;
    public float scrollSpeed = 0.5f;
    public bool scrollY = true;

    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Offset grows with total time, e.g. 0.5 * 10 s = 5. With scrollY true it moves the y
        // offset.
        var offsetV = Time.time * scrollSpeed;
        renderer.material.SetTextureOffset("_MainTex", scrollY ? new Vector2(0, offsetV) : new Vector2(offsetV, 0));

    }
}
