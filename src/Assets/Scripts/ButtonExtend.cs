/*
 * Adds repeat-while-held to UI elements. Pointer down sets a flag and fires OnDown, and while the
 * flag is set Update fires OnPress each time the accumulated frame time reaches OnPressInterval.
 * Releasing or leaving the element clears the flag, which stops the repeats.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using SuperLibrary.ToolKit.Unity;

/// <summary>
/// 扩展UnityEngine自带的Button，添加按下并持续触发功能。
/// </summary>
public class ButtonExtend : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
    public UnityEvent OnDown = new UnityEvent();
    public UnityEvent OnPress = new UnityEvent();
    public UnityEvent OnUp = new UnityEvent();
    public UnityEvent OnEnter = new UnityEvent();
    public UnityEvent OnExit = new UnityEvent();

    public float OnPressInterval;
    private float elapsedTime;
    private bool isPointerDown;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isPointerDown)
        {
            // elapsedTime carries over from an earlier hold, so a new hold can fire its first
            // OnPress sooner than OnPressInterval; with an interval of 0 it fires every frame.
            if (elapsedTime >= OnPressInterval)
            {
                elapsedTime = 0;
                OnPress.Invoke();
            }
            elapsedTime += Time.deltaTime;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPointerDown = true;
        OnDown.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        OnUp.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerDown = false;
        OnExit.Invoke();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnEnter.Invoke();
    }
}
