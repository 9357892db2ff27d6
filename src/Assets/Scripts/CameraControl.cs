/*
 * Drives the main camera and the plates from player input each frame, unless Main reports a
 * visible panel or a roll lock. When the UIEvent countdown number is zero or less it reads input.
 * Two touches move the camera along world z by pinch distance. Otherwise the mouse wheel moves it
 * along z, and a left-button drag spins Hanoi/Plates about y and raises or lowers the camera
 * between TargetPoint.y and MaxY. After that z is clamped between a level-dependent far limit and
 * -3. The camera is then turned toward TargetPoint, and the countdown panel is shown while the
 * camera is not resetting.
 */
using UnityEngine;
using SuperLibrary.ToolKit.Unity;

/// <summary>
/// 摄像机控制。
/// </summary>
public class CameraControl : MonoBehaviour
{
    private GameObject Plates;
    public Vector3 TargetPoint;
    public float MaxY;
    [HideInInspector]
    public float OriginalMaxY;
    public float InchingCheck;
    UIEvent UIEventScript;
    /// <summary>
    /// 输入被按下。
    /// </summary>
    public static bool inPress = false;
    /// <summary>
    /// Mouse position at the end of the last drag frame; drag deltas are measured from it.
    /// </summary>
    private Vector3 prevMousePos = Vector3.zero;
    // Use this for initialization
    void Start()
    {
        // Needs scene objects named Canvas, holding a UIEvent, and Hanoi/Plates; if either is
        // missing, Find returns null and these lines throw.
        UIEventScript = GameObject.Find("Canvas").GetComponent<UIEvent>();
        Plates = GameObject.Find("Hanoi/Plates").gameObject;
        OriginalMaxY = MaxY;
    }

    // Update is called once per frame
    void Update()
    {
        if (Main.PanelIsVisible || Main.RollLocked)
        {
            return;
        }

        if (UIEventScript.PrepareCountDownNumber > 0)
        {

        }
        else
        {
            InputAnalysis();
        }

        Camera.main.transform.LookAt(TargetPoint);

        if (!Main.CameraReseting)
        {
            UIEventScript.ShowCountDownPanel();
        }
    }

    private void Reseting()
    {
        Tween.Let(Camera.main.gameObject)
            .PositionTo(Tween.AxisType.All, new Vector3(Camera.main.transform.position.x, 4.5f, -10))
            .TakeTime(1).Ease(Tween.EaseType.Linear)
            .ValueIsTarget(true).LaterProcess();
        Tween.Launch(Camera.main.gameObject);
        Debug.Log("RRRRRRRRRRRR");
    }

    private void InputAnalysis()
    {
        // 双指放大缩小。
        if (Input.touchCount > 1)
        {
            inPress = false;
            SuperDebug.Log4GUI(
                SuperDebug.Info("Position[0]", Input.touches[0].position),
                SuperDebug.Info("Position[1]", Input.touches[1].position));
            SuperDebug.Log4GUI(
                SuperDebug.Info("RawPosition[0]", Input.touches[0].rawPosition),
                SuperDebug.Info("RawPosition[1]", Input.touches[1].rawPosition));
            SuperDebug.Log4GUI(
                SuperDebug.Info("deltaPosition[0]", Input.touches[0].deltaPosition),
                SuperDebug.Info("deltaPosition[1]", Input.touches[1].deltaPosition));

            // Last frame's positions are rebuilt by subtracting deltaPosition, so the spacing
            // difference is this frame's pinch: spreading the fingers 100 pixels apart moves the
            // camera 0.1 units forward.
            float prevTouchDis = Vector2.Distance(Input.touches[0].position - Input.touches[0].deltaPosition,
                Input.touches[1].position - Input.touches[1].deltaPosition);
            float currentTouchDis = Vector2.Distance(Input.touches[0].position,
                Input.touches[1].position);

            Camera.main.transform.position += Vector3.forward * (currentTouchDis - prevTouchDis) * 0.001f;
        }

        else
        {
            // The early return also skips the z clamps below, so no clamping happens while the
            // mouse is over a UI element.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            // 滚轮推进。
            if (Input.mouseScrollDelta.y != 0)
            {
                Camera.main.transform.position += Vector3.forward * Input.mouseScrollDelta.y;
            }

            // 输入开始。
            if (Input.GetMouseButtonDown(0))
            {
                inPress = true;
                prevMousePos = Input.mousePosition;
            }

            if (inPress)
            {
                // 左右旋转场景。
                float deltaX = Input.mousePosition.x - prevMousePos.x;
                // A 10-pixel drag to the right turns the plates by -5 degrees about y.
                Plates.transform.localEulerAngles -= Vector3.up * deltaX * 0.5f;

                // 上下运动摄像机。
                float deltaY = Input.mousePosition.y - prevMousePos.y;
                // The net factor is 0.025 units per pixel: dragging up 40 pixels lowers the camera
                // 1 unit, and it is then held between TargetPoint.y and MaxY.
                Vector3 upBalance = Vector3.up * deltaY * 0.05f;
                Camera.main.transform.localPosition -= upBalance * 0.5f;
                if (Camera.main.transform.localPosition.y <= TargetPoint.y)
                {
                    Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x,
                        TargetPoint.y, Camera.main.transform.localPosition.z);
                }
                if (Camera.main.transform.localPosition.y >= MaxY)
                {
                    Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x,
                        MaxY, Camera.main.transform.localPosition.z);
                }
                prevMousePos = Input.mousePosition;
            }

            // 输入结束。
            if (Input.GetMouseButtonUp(0))
            {
                inPress = false;
            }
        }

        // -3 is the nearest z the camera may reach.
        if (Camera.main.transform.position.z > -3)
        {
            Camera.main.transform.position = new Vector3(
                Camera.main.transform.position.x, Camera.main.transform.position.y, -3);
        }

        // 视野最集中点。
        float maxZoom = -25.0f * (PlayerData.Instance.CurrentLevel / 32.0f);
        if (maxZoom > -15.0f)
        {
            maxZoom = -15.0f;
        }
        if (Camera.main.transform.position.z < maxZoom)
        {
            Camera.main.transform.position = new Vector3(
                Camera.main.transform.position.x, Camera.main.transform.position.y, maxZoom);
        }
    }
}
