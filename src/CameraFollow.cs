/*
 * Keeps the camera at its starting offset from a target, easing toward that spot on each physics
 * step.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;                  // 要跟随玩家运动的目标
    public float smoothing = 5f;               // 平滑度，移动延迟效果

    Vector3 offset;                            // 角色位置和相机位置的距离偏移量
    void Start()
    {
        offset = transform.position - target.position;  //初始化得到偏移量 
    }
    void FixedUpdate()                          // 每个固定时间帧速率之后，FixedUpdate调用。
    {
        Vector3 targetCamPos = target.position + offset;                // 目标位置
        // With smoothing 5 and a 0.02 s step, each step closes 10% of the remaining gap.
        transform.position = Vector3.Lerp(transform.position,           //由当前位置 过渡  
        targetCamPos, smoothing * Time.deltaTime);              //目标位置（平滑）
    }
}
