using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class IngameMissionPanel : MonoBehaviour
{
    public Text MissionNumberText;
    public Text MissionDesText;
    public Text MissionProgressText;

    // Use this for initialization
    void Start ()
    {

    }
    void OnEnable()
    {
        // Shows the stored mission index over the total of 7 missions, for example "3/7".
        MissionNumberText.text = PlayerPrefs.GetInt("activeMissionIndex", 0) + "/" + MissionManager.TOTAL_MISSIONS;
        MissionDesText.text = MissionManager.instance.activeMission.GetMissionDescription();
        MissionProgressText.text = MissionManager.instance.GetProgressText();
    }
    // Update is called once per frame
    void Update ()
    {
    }
}
