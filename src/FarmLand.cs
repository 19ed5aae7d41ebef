/*
 * A farm plot that holds at most one plant at a time. A plant is spawned through the scene's item
 * creator, either new from a PlantItem or restored from saved GrowInfo, then parented to the plot
 * and handed a reference back to it. Harvesting and digging the plant out both go through the
 * plot. The plot's material and collider show one of three states, and hasPlant tracks occupancy
 * alongside containedPlant.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class FarmLand : MonoBehaviour
{
    public int landIndex;
    public string landName;

    //有种子
    public PlantControl containedPlant;
    //有无种子
    public bool hasPlant;

    void Awake()
    {
        landName = transform.name;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CreatePlant(PlantItem plant)
    {
        // Spawns from the pool keyed by the item name and adds PlantControl only if the prefab
        // lacks it. The transform reset below puts the plant at the plot's origin.
        containedPlant = NewFarmSceneControl.Instance.itemCreator.SpawnPlantOrAnimalByName(plant.itemName).gameObject.AddMissingComponent<PlantControl>();

        containedPlant.transform.SetParent(transform);
        containedPlant.transform.localPosition = Vector3.zero;
        containedPlant.transform.localRotation = Quaternion.identity;
        containedPlant.transform.localScale = Vector3.one;

        containedPlant.gameObject.SetActive(true);

        containedPlant.SetData(new GrowInfo(plant), this);

        SetHasTree();
    }

    /// <summary>
    /// Same as CreatePlant, except the saved GrowInfo is passed through unchanged, so restored
    /// growth state is kept.
    /// </summary>
    public void LoadPlant(GrowInfo growInfo)
    {
        containedPlant = NewFarmSceneControl.Instance.itemCreator.SpawnPlantOrAnimalByName(growInfo.plantItem.itemName).gameObject.AddMissingComponent<PlantControl>();

        containedPlant.transform.SetParent(transform);
        containedPlant.transform.localPosition = Vector3.zero;
        containedPlant.transform.localRotation = Quaternion.identity;
        containedPlant.transform.localScale = Vector3.one;

        containedPlant.gameObject.SetActive(true);

        containedPlant.SetData(growInfo, this);

        SetHasTree();
    }

    public void Gain()
    {
        // Harvest is allowed only on a fully grown plant. The plant stays on the plot afterwards,
        // and each call adds exactly one unit of its related food to the store.
        if (containedPlant == null || containedPlant.CurState != PlantState.eBig)
        {
            Debug.LogError("Error!!!");
            return;
        }

        containedPlant.Gain();

        EventCenter.Broadcast<PlantControl, int>(EGameEvent.Event_FarmGainAddFood, containedPlant, 1);

        FarmStoreInfo.AddFoodStoreNum(containedPlant.plantItem.relatedFood, 1);
    }

    public void SwipeOutPlant()
    {
        if (containedPlant == null)
        {
            Debug.LogError("Error!!!");
            return;
        }

        // The broadcast comes before SwipeOut and before the reference is cleared, so listeners
        // still receive the plant.
        EventCenter.Broadcast<PlantControl>(EGameEvent.Event_FarmShowShovel, containedPlant);

        containedPlant.SwipeOut();

        containedPlant = null;

        SetNormal();
    }
    public void SetData(GrowInfo growInfo)
    {
        LoadPlant(growInfo);
    }

    public void SetNormal()
    {
        GetComponent<Renderer>().sharedMaterial = FarmCommon.LandNormalMat;
        GetComponent<Collider>().enabled = true;

        hasPlant = false;
    }

    /// <summary>
    /// Unlike SetNormal and SetHasTree, this leaves hasPlant unchanged. The collider is enabled
    /// only in the normal state.
    /// </summary>
    public void SetChoose()
    {
        GetComponent<Renderer>().sharedMaterial = FarmCommon.LandChooseMat;
        GetComponent<Collider>().enabled = false;
    }

    public void SetHasTree()
    {
        GetComponent<Renderer>().sharedMaterial = FarmCommon.LandHasTreeMat;
        GetComponent<Collider>().enabled = false;

        hasPlant = true;
    }

    public void OnLongTap(Gesture gesture)
    {
    }
}
