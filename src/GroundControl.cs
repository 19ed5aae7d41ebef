/*
 * Manages a pen of animals standing on spawn points, which are the ground object's direct
 * children. Points move between a free list and a used list as animals are created, loaded or
 * released. CreateAnimal and FreeSelectAnimal write the animal list back to FarmStoreInfo;
 * LoadAnimal, used when restoring saved data, does not. At most one animal is selected at a time.
 * Selecting tweens it to the ground's centre and enlarges it, and cancelling tweens it back to its
 * point. The feed event from EventCenter acts on whichever animal is selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public enum GroundState
{
    eEmpty,
    eFill,
}

public class GroundControl : MonoBehaviour
{
    public List<AnimalControl> allAnimals;
    public AnimalControl selectAnimal;

    public List<Transform> freePoints;
    private List<Transform> usedPoints;

    public int maxAnimalCount = 4;

    void Awake()
    {
        allAnimals = new List<AnimalControl>();

        freePoints = new List<Transform>();
        usedPoints = new List<Transform>();

        // Iterating a Transform yields only its direct children, so nested objects never become
        // spawn points.
        foreach (Transform point in transform)
        {
            freePoints.Add(point);
        }

        EventCenter.AddListener(EGameEvent.Event_FarmFeedFood, FeedSelectAnimal);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private Transform SelectAFreePoint()
    {
        // Picks a free point at random and moves it to usedPoints, so no two animals share a
        // point. With 4 free points, Range(0, 4) returns an index from 0 to 3.
        int randomIndex = UnityEngine.Random.Range(0, freePoints.Count);

        Transform selectTrans = freePoints[randomIndex];

        freePoints.Remove(selectTrans);

        usedPoints.Add(selectTrans);

        return selectTrans;
    }

    public void CreateAnimal(AnimalItem animal)
    {
        Debug.Log("Create Animal");

        Transform point = SelectAFreePoint();

        AnimalControl newAnimal = NewFarmSceneControl.Instance.itemCreator.SpawnPlantOrAnimalByName(animal.itemName).gameObject.AddMissingComponent<AnimalControl>();

        newAnimal.gameObject.AddMissingComponent<AnimalAction>();

        newAnimal.transform.SetParent(point);

        newAnimal.transform.localPosition = Vector3.zero;
        newAnimal.transform.localRotation = Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0);
        newAnimal.transform.localScale = Vector3.one;

        newAnimal.gameObject.SetActive(true);

        newAnimal.SetData(new AnimalGrowInfo(animal));

        allAnimals.Add(newAnimal);

        //把动物的消息
        FarmStoreInfo.SetAnimalInfo(this);
    }

    public void LoadAnimal(AnimalGrowInfo info)
    {
        //挑选一个随机点
        Transform point = SelectAFreePoint();

        AnimalControl newAnimal = NewFarmSceneControl.Instance.itemCreator.SpawnPlantOrAnimalByName(info.animalItem.itemName).gameObject.AddMissingComponent<AnimalControl>();

        newAnimal.gameObject.AddMissingComponent<AnimalAction>();

        newAnimal.transform.parent = point;

        newAnimal.transform.localPosition = Vector3.zero;
        newAnimal.transform.localRotation = Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0);
        newAnimal.transform.localScale = Vector3.one;

        newAnimal.gameObject.SetActive(true);

        newAnimal.SetData(info);

        allAnimals.Add(newAnimal);
    }

    /// <summary>
    /// 设置存储数据
    /// </summary>
    /// <param name="growInfo"></param>
    public void SetData(List<AnimalGrowInfo> growInfo)
    {
        if (growInfo == null)
        {
            return;
        }

        foreach (var growItem in growInfo)
        {
            LoadAnimal(growItem);
        }
    }

    public void SendWarring()
    {
        Debug.Log(" 最多只能饲养4只动物 ");
    }

    //喂食
    public void FeedSelectAnimal()
    {
        // Feeding needs at least one unit of the selected animal's related food. Each feed adds 10
        // to hunger progress and writes the stock back one lower, so 3 becomes 2. With no stock
        // nothing changes and Event_FarmFeedOver is not broadcast.
        int foodCount = FarmStoreInfo.GetFoodStoreNum(selectAnimal.animalGrowInfo.animalItem.relateFood.itemName);

        if (foodCount > 0)
        {
            selectAnimal.animalGrowInfo.hungerProgress += 10;
            FarmStoreInfo.SetFoodStoreNum(selectAnimal.animalGrowInfo.animalItem.relateFood.itemName, foodCount - 1);

            EventCenter.Broadcast(EGameEvent.Event_FarmFeedOver);
        }
    }

    public void FreeSelectAnimal()
    {
        if (selectAnimal == null)
        {
            return;
        }

        allAnimals.Remove(selectAnimal);

        // The animal's parent is the point SelectAFreePoint gave it, so that point becomes
        // available again.
        usedPoints.Remove(selectAnimal.transform.parent);
        freePoints.Add(selectAnimal.transform.parent);

        NewFarmSceneControl.Instance.itemCreator.DeSpawn(selectAnimal.animalGrowInfo.animalItem.itemName, selectAnimal.transform);

        if (selectAnimal.curState != AnimalGrowState.eRipe)
        {
            NewFarmSceneControl.Instance.computeControl.UnRegisterAnimal(selectAnimal);
        }

        FarmStoreInfo.SetAnimalInfo(this);

        // CancelAnimal clears selectAnimal and broadcasts the cancel event after the animal has
        // been despawned.
        CancelAnimal();
    }

    //选择动物
    public void SelectAnimal(AnimalControl animal)
    {
        // Tapping the selected animal again turns selection off. Tapping a different one first
        // releases the previous animal so its tweens reset.
        if (selectAnimal != null)
        {
            //点击了同一只动物
            if (selectAnimal == animal)
            {
                CancelAnimal();
                return;
            }
            else
            {
                CancelAnimal();
            }
        }

        selectAnimal = animal;

        AudioClip clip = Singleton<ResourceManager>.Instance.LoadAudioClipSync("audio", animal.animalGrowInfo.animalItem.itemName);

        //动物叫声
        if (clip != null)
        {
            AudioManager.Instance.PlayEffect(clip);
        }

        EventCenter.Broadcast<AnimalControl>(EGameEvent.Event_FarmGetCurAnimal, selectAnimal);

        //找到场地的中间点
        Vector3 movePoint = transform.TransformPoint(Vector3.zero);

        // TransformPoint(Vector3.zero) is the ground's world position, so the animal glides there
        // over one second while growing to its item's selectScale.
        selectAnimal.transform.DOMove(movePoint, 1f);
        selectAnimal.transform.DOScale(selectAnimal.animalGrowInfo.animalItem.selectScale, 1f);
    }

    //取消选择动物
    public void CancelAnimal()
    {
        if (selectAnimal == null)
        {
            return;
        }

        // Killing running tweens first stops a select tween still in flight from overriding the
        // return tweens. Local zero is the animal's spawn point, since it is parented there.
        selectAnimal.transform.DOKill();
        selectAnimal.transform.DOLocalMove(Vector3.zero, 0.5f);
        selectAnimal.transform.DOScale(Vector3.one, 0.5f);

        selectAnimal = null;
        EventCenter.Broadcast(EGameEvent.Event_FarmCancalAnimal);
    }
}
