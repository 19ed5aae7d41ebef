/*
 * Wires the fishing screen's buttons in Awake. The pasture, farm and back buttons each switch the
 * scene through FarmSceneControl, then hide the pole renderers and the fishing control, in that
 * order. The bucket button toggles the fish achievement panel, which starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FarmFishPanel : MonoBehaviour
{
    private Button enterFarmButton;
    private Button enterPastureButton;
    private Button backButton;
    private Button bucketButton;

    private Transform fishAchievementTran;

    void Awake()
    {
        InitAllWidget();
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    private void AddEvents()
    {
    }

    private void InitAllWidget()
    {
        // FindChild returns null for a missing path, so each child name must match the hierarchy
        // or GetComponent fails here.
        enterPastureButton = transform.FindChild("PastureButton").GetComponent<Button>();
        enterPastureButton.onClick.AddListener(() =>
        {
            FarmSceneControl.Instance.EnterARPasture();
            PoleControl.Instance.HideAllRenderer();
            FarmFishControl.Instance.Hide();
        });
        enterFarmButton = transform.FindChild("FarmButton").GetComponent<Button>();
        enterFarmButton.onClick.AddListener((() =>
        {
            FarmSceneControl.Instance.EnterARLand();
            PoleControl.Instance.HideAllRenderer();
            FarmFishControl.Instance.Hide();

        }));
        backButton = transform.FindChild("BackButton").GetComponent<Button>();
        backButton.onClick.AddListener(() =>
        {
            FarmSceneControl.Instance.EnterNormalScene();
            PoleControl.Instance.HideAllRenderer();
            FarmFishControl.Instance.Hide();
        });

        bucketButton = transform.FindChild("BucketButton").GetComponent<Button>();
        bucketButton.onClick.AddListener((ShowBucket));

        fishAchievementTran = transform.FindChild("FishAchievement");
        // Starts hidden so that the first bucket press shows it.
        fishAchievementTran.gameObject.SetActive(false);
    }

    private void ShowBucket()
    {
        // Flips on activeSelf, so each press alternates between shown and hidden.
        fishAchievementTran.gameObject.SetActive(!fishAchievementTran.gameObject.activeSelf);
    }
}
