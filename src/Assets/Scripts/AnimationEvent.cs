using UnityEngine;
using UnityEngine.UI;
using SuperLibrary.ToolKit.Unity;

public class AnimationEvent : MonoBehaviour
{
    public GameObject SighLeft;
    public GameObject SighRight;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
            
    }
    /// <summary>
    /// Public and parameterless, so Unity can call it by name as an animation event.
    /// </summary>
    public void PlaySighLeft()
    {
    }
    public void PlaySighRight()
    {
    }
}
