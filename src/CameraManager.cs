/*
 * Drives Camera.main from a CameraState. Each frame, Update maps the state to a serialized preset
 * pose and eases the camera toward it; in FightFree it instead hands control to mouse-look and
 * axis-based movement. ChangeFightCameraState cycles Fight → Fight2 → Fight3 → Fight4 → FightFree
 * → Fight, and from any other state it does nothing. Init only seeds the destination with the
 * first fight pose.
 */
using System;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Recomputed from State on every Update, so its value never carries over between frames.
    /// </summary>
    private bool isFreeCamera = false;

    [SerializeField] private Vector3 PlacePosition = new Vector3(-25, 100, 30);
    [SerializeField] private Vector3 PlaceRotation = new Vector3(80, 90, 0);

    [SerializeField] private Vector3 FightPosition = new Vector3(-50, 60, 0);
    [SerializeField] private Vector3 FightRotation = new Vector3(60, 90, 0);

    [SerializeField] private Vector3 Fight2Position = new Vector3(-50, 60, 0);
    [SerializeField] private Vector3 Fight2Rotation = new Vector3(60, 90, 0);

    [SerializeField] private Vector3 Fight3Position = new Vector3(50, 60, 0);
    [SerializeField] private Vector3 Fight3Rotation = new Vector3(60, 270, 0);

    [SerializeField] private Vector3 Fight4Position = new Vector3(50, 60, 0);
    [SerializeField] private Vector3 Fight4Rotation = new Vector3(60, 270, 0);


    /// <summary>
    /// ChangeState only records the state; Update reapplies its preset every frame.
    /// </summary>
    public CameraState State { get; private set; }


    #region 插值变量

    /// <summary>
    /// Target pose for the non-free states; Update overwrites it from the presets before each use,
    /// and FightFree leaves it untouched.
    /// </summary>
    private Vector3 DestinationPosition;
    private Vector3 DestinationRotation;

    #endregion


    public void Init()
    {
        DestinationPosition = FightPosition;
        DestinationRotation = FightRotation;
    }

    public void ChangeState(CameraState state)
    {
        this.State = state;
    }

    private void Update()
    {
        switch (this.State)
        {
            case CameraState.Place:
                DestinationPosition = PlacePosition;
                DestinationRotation = PlaceRotation;
                isFreeCamera = false;
                break;
            case CameraState.Fight:
                DestinationPosition = FightPosition;
                DestinationRotation = FightRotation;
                isFreeCamera = false;
                break;
            case CameraState.Fight2:
                DestinationPosition = Fight2Position;
                DestinationRotation = Fight2Rotation;
                isFreeCamera = false;
                break;
            case CameraState.Fight3:
                DestinationPosition = Fight3Position;
                DestinationRotation = Fight3Rotation;
                isFreeCamera = false;
                break;
            case CameraState.Fight4:
                DestinationPosition = Fight4Position;
                DestinationRotation = Fight4Rotation;
                isFreeCamera = false;
                break;
            case CameraState.FightFree:
                this.isFreeCamera = true;
                break;
            default:
                // A State outside the listed values throws here on every frame, because Update
                // runs each frame.
                throw new ArgumentOutOfRangeException();
        }

        if (this.isFreeCamera)
        {
            ControlCamera();
            return;
        }

        // Lerp with t = deltaTime * 10 closes a fraction of the remaining gap each frame: at 60
        // fps t ≈ 0.167, so the camera covers about a sixth of the distance per frame and slows as
        // it nears the target. Below 10 fps t exceeds 1, Lerp clamps it, and the camera snaps
        // straight to the target.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, DestinationPosition, Time.deltaTime * 10);
        Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, Quaternion.Euler(DestinationRotation), Time.deltaTime * 10);
    }

    private void ControlCamera()
    {
        // 鼠标移动视角
        if (!isFreeCamera)
        {
            return;
        }

        float mouseX = Input.GetAxis("Mouse X");
        float mouseY = Input.GetAxis("Mouse Y");

        // Pitch is read back as Euler angles in the 0–360 range; positive Mouse Y lowers x, which
        // tilts the camera upward.
        Vector3 newRotation = Camera.main!.transform.rotation.eulerAngles;
        newRotation.x -= mouseY;
        newRotation.y += mouseX;

        Camera.main.transform.rotation = Quaternion.Euler(newRotation);

        // 绑定 WSAD 四个按键移动摄像机视角
        Vector3 moveVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        // Translate defaults to local space, so Vertical moves along the camera's own facing,
        // pitch included, at 10 units per second at full axis input.
        Camera.main.transform.Translate(moveVector * Time.deltaTime * 10);
    }

    public void ChangeFightCameraState()
    {
        if (State == CameraState.Fight)
        {
            ChangeState(CameraState.Fight2);
        }
        else if (State == CameraState.Fight2)
        {
            ChangeState(CameraState.Fight3);
        }
        else if (State == CameraState.Fight3)
        {
            ChangeState(CameraState.Fight4);
        }
        else if (State == CameraState.Fight4)
        {
            ChangeState(CameraState.FightFree);
        }
        else if (State == CameraState.FightFree)
        {
            ChangeState(CameraState.Fight);
        }
    }
}
