/*
 * Shows one plant on a farm plot as one of four child models, Seed, Small, Big or Bad, plus a
 * produce model named GuoShi. SetData takes stored growth info, shows the matching stage and
 * registers only seed and small plants with the shared compute controller. The GrowTo methods
 * switch stages, with an optional short animation run on EngineDriver. Gain shows the produce and
 * broadcasts the gained item. SwipeOut hands the object back to the item creator and unregisters
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlantControl : MonoBehaviour
{
    public GrowInfo tGrowInfo;
    public FarmLand tFarmLand;
    public PlantItem plantItem;
    private Transform tTran;
    private Transform seedTran;
    private Transform smallTran;
    private Transform bigTran;
    private Transform badTran;
    private Transform foodTran;   //果蔬

    /// <summary>
    /// The state starts as eSeed, but no model is visible until SetData or a GrowTo call.
    /// </summary>
    private PlantState curState = PlantState.eSeed;

    public PlantState CurState
    {
        get { return curState; }
    }

    private void Awake()
    {
        tTran = transform;
        // Every child is looked up and hidden here. All five must exist, or the SetActive calls
        // below throw.
        seedTran = tTran.FindChild("Seed");
        smallTran = tTran.FindChild("Small");
        bigTran = tTran.FindChild("Big");
        badTran = tTran.FindChild("Bad");
        foodTran = tTran.FindChild("GuoShi");

        seedTran.gameObject.SetActive(false);
        smallTran.gameObject.SetActive(false);
        bigTran.gameObject.SetActive(false);
        badTran.gameObject.SetActive(false);
        foodTran.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(GrowInfo growInfo, FarmLand parentLand)
    {
        if (growInfo == null)
        {
            Debug.LogError("Error!!!");
            return;
        }
        tGrowInfo = growInfo;
        tFarmLand = parentLand;
        plantItem = growInfo.plantItem;

        // Big and Bad plants return before registration, so only seed and small plants are
        // registered with computeControl. A null growInfo logs an error and leaves every field
        // unset.
        if (tGrowInfo.state == PlantState.eBad)
        {
            GrowToBad(false);
            return;
        }
        else if (tGrowInfo.state == PlantState.eBig)
        {
            GrowToBig(false);
            return;
        }
        else if (tGrowInfo.state == PlantState.eSmall)
        {
            GrowToSmall(false);
        }
        else
        {
            SetToSeed();
        }

        NewFarmSceneControl.Instance.computeControl.RegisterPlant(this);
    }

    public void SetToSeed()
    {
        curState = PlantState.eSeed;
        seedTran.gameObject.SetActive(true);
        bigTran.gameObject.SetActive(false);
        badTran.gameObject.SetActive(false);
        smallTran.gameObject.SetActive(false);
        foodTran.gameObject.SetActive(false);
    }

    public void GrowToSmall(bool anim = false)
    {
        curState = PlantState.eSmall;
        seedTran.gameObject.SetActive(false);
        bigTran.gameObject.SetActive(false);
        badTran.gameObject.SetActive(false);
        smallTran.gameObject.SetActive(true);
        foodTran.gameObject.SetActive(false);
        // The stage model shows at once. With anim, its scale then grows from just over 0.5 to
        // about 1 over roughly one second, since timer 0.5 gives 0.75.
        if (anim)
        {
            EngineDriver.Instance.StartCoroutine(ToSmallAnim());
        }
    }

    public void GrowToBig(bool anim = false)
    {
        curState = PlantState.eBig;
        seedTran.gameObject.SetActive(false);
        bigTran.gameObject.SetActive(true);
        badTran.gameObject.SetActive(false);
        smallTran.gameObject.SetActive(false);
        foodTran.gameObject.SetActive(false);
        if (anim)
        {
            EngineDriver.Instance.StartCoroutine(ToBigAnim());
        }
    }

    public void GrowToBad(bool anim = false)
    {
        curState = PlantState.eBad;
        seedTran.gameObject.SetActive(false);
        bigTran.gameObject.SetActive(false);
        badTran.gameObject.SetActive(true);
        smallTran.gameObject.SetActive(false);

        // Only the animated path, reached through Gain, broadcasts Event_FarmGetGood with
        // plantItem and shows the rising produce. Restoring a Bad plant from SetData shows the Bad
        // model silently.
        if (anim)
        {
            EventCenter.Broadcast(EGameEvent.Event_FarmGetGood, plantItem);
            foodTran.gameObject.SetActive(true);
            EngineDriver.Instance.StartCoroutine(ToBadAnim());
        }
        else
        {
            foodTran.gameObject.SetActive(false);
        }
    }

    public void SetNormal()
    {

    }

    public void SetChoose()
    {

    }

    public void Gain()
    {
        GrowToBad(true);
    }

    public void SwipeOut()
    {
        tFarmLand = null;
        tGrowInfo = null;
        // The links are cleared but plantItem is kept, because the despawn needs its itemName.
        // SetData must have run before this.
        NewFarmSceneControl.Instance.itemCreator.DeSpawn(plantItem.itemName, transform, true);
        NewFarmSceneControl.Instance.computeControl.UnRegisterPlant(this);
    }

    private IEnumerator ToSmallAnim()
    {
        float timer = 0f;
        while (timer <= 1f)
        {
            timer += Time.deltaTime;
            smallTran.localScale = (0.5f + timer * 0.5f) * Vector3.one;
            yield return null;
        }
    }

    private IEnumerator ToBigAnim()
    {
        float timer = 0f;
        while (timer <= 1f)
        {
            timer += Time.deltaTime;
            bigTran.localScale = (0.5f + timer * 0.5f) * Vector3.one;
            yield return null;
        }
    }

    private IEnumerator ToBadAnim()
    {
        float timer = 0f;
        while (timer <= 1f)
        {
            timer += Time.deltaTime;
            // The produce rises from 0 to about 0.05 units over roughly a second. It is then
            // hidden and put back at zero, so the next harvest starts from the same place.
            foodTran.localPosition = new Vector3(0, 0.05f * timer, 0);
            yield return null;
        }
        foodTran.gameObject.SetActive(false);
        foodTran.localPosition = Vector3.zero;
    }
}
