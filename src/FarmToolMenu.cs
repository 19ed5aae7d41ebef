/*
 * Shows the tool buttons that match the current mode and plant state. In land mode, swipe-out is
 * always offered, and gain is added for big plants. In pasture mode, only free and feed appear.
 */
using UnityEngine;

public class FarmToolMenu : MonoBehaviour 
{
    Transform gainButton = null;
    Transform swipeButton = null;
    Transform freeButton = null;
    Transform feedButton = null;

    void Awake()
    {
        // These are direct children, so the buttons must sit right under this object.
        gainButton = transform.FindChild("Gain");
        swipeButton = transform.FindChild("SwipeOut");
        freeButton = transform.FindChild("Free");
        feedButton = transform.FindChild("Feed");
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void ShowToolMenu(PlantState state, FarmState farm)
    {
        // A plant state outside the listed ones in land mode, or any other farm state, leaves the
        // buttons unchanged.
        if (farm == FarmState.ARLandState)
        {
            // Seed, small and bad plants can only be removed, so swipe-out is the only button
            // shown.
            if (state == PlantState.eSeed || state == PlantState.eSmall || state == PlantState.eBad)
            {
                freeButton.gameObject.SetActive(false);
                feedButton.gameObject.SetActive(false);
                gainButton.gameObject.SetActive(false);
                swipeButton.gameObject.SetActive(true);
            }
            else if (state == PlantState.eBig)
            {
                freeButton.gameObject.SetActive(false);
                feedButton.gameObject.SetActive(false);
                gainButton.gameObject.SetActive(true);
                swipeButton.gameObject.SetActive(true);
            }
        }
        else if (farm == FarmState.ARPastureState)
        {
            // Pasture mode ignores the plant state and shows only the animal tools.
            freeButton.gameObject.SetActive(true);
            feedButton.gameObject.SetActive(true);
            gainButton.gameObject.SetActive(false);
            swipeButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the whole menu. ShowToolMenu sets only the buttons and does not re-activate the menu
    /// itself.
    /// </summary>
    public void HideToolMenu()
    {
        gameObject.SetActive(false);
    }

}
