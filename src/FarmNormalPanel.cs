/*
 * Controls the normal-mode panel, which holds three buttons that enter the land, pasture and fish
 * AR modes through FarmSceneControl. Each enable shrinks the buttons to zero scale. When
 * Event_FarmEnterScene arrives, they grow to 0.8 scale after a one-second delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FarmNormalPanel : MonoBehaviour 
{

    Button enterFarmButton = null;
    Button enterPastureButton = null;
    Button enterFishButton = null;

    void Awake()
    {
        InitAllWidgets();
    }

    void OnEnable()
    {
        // Resetting the scale on every enable makes the grow animation replay each time the panel
        // returns.
        enterFarmButton.transform.localScale = Vector3.zero;
        enterPastureButton.transform.localScale = Vector3.zero;
        enterFishButton.transform.localScale = Vector3.zero;

        // Listens only while enabled, so an enter-scene event sent while this panel is hidden does
        // not start the animation.
        EventCenter.AddListener(EGameEvent.Event_FarmEnterScene, ShowButton);
    }

    void OnDisable()
    {
        EventCenter.RemoveListener(EGameEvent.Event_FarmEnterScene, ShowButton);
    }

    // Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void InitAllWidgets()
    {
        enterFarmButton = transform.FindChild("FarmButton").GetComponent<Button>();
        enterPastureButton = transform.FindChild("PastureButton").GetComponent<Button>();
        enterFishButton = transform.FindChild("FishButton").GetComponent<Button>();
        enterFarmButton.onClick.AddListener(FarmSceneControl.Instance.EnterARLand);
        enterPastureButton.onClick.AddListener(FarmSceneControl.Instance.EnterARPasture);
        enterFishButton.onClick.AddListener(FarmSceneControl.Instance.EnterARFish);
    }

    void ShowButton()
    {
        // Invoke looks the method up by its string name, so renaming ButtonAnim would silently
        // stop the animation.
        Invoke("ButtonAnim", 1);
    }

    /// <summary>
    /// All three buttons grow together from zero to 0.8 scale over 1.2 seconds.
    /// </summary>
    void ButtonAnim()
    {
        enterFarmButton.transform.DOScale(Vector3.one * 0.8f, 1.2f).OnComplete(
            () =>
            {
            }
        );

        enterPastureButton.transform.DOScale(Vector3.one * 0.8f, 1.2f).OnComplete(
            () =>
            {
            }
        );

        enterFishButton.transform.DOScale(Vector3.one * 0.8f, 1.2f).OnComplete(
            () =>
            {
            }
        );
    }
}
