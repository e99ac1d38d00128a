using UnityEngine;

[ExecuteInEditMode]
public class animator_settor : MonoBehaviour
{
    public string name = "";

    public float time;
    // Start is called before the first frame update
    void Start()
    {
        Animator anim = GetComponent<Animator>();
        if (null != anim && "" != name)
        {
            // Layer -1 picks the first layer holding this state, and time is normalized. Speed 0
            // then holds that pose.
            anim.Play(name, -1, time);
            anim.speed = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
