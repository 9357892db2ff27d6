/*
 * Sets up the start screen from the saved ContinueGame flag and turns the Mountain object about
 * its y axis every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour {
    public GameObject Mountain;
    public Button ContinueBtn;
    public Button RankingBtn;
    public UIEvent UIEventScript;

	void Start ()
    {
        if (!PlayerData.Instance.ContinueGame)
        {
            // With no game to continue, runs this UIEvent handler straight away instead of waiting
            // for a click.
            UIEventScript.Event_OnClick_ShowCnmb();
        }
        ContinueBtn.interactable = PlayerData.Instance.ContinueGame;
	}
	
	void Update ()
    {
        // Adds Time.deltaTime in degrees, so the mountain turns one degree per second whatever the
        // frame rate.
        Mountain.transform.localEulerAngles = new Vector3(Mountain.transform.localEulerAngles.x, Mountain.transform.localEulerAngles.y + Time.deltaTime, Mountain.transform.localEulerAngles.z);
	}
}
