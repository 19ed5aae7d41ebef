using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//计算所有植物和动物的生长  每帧按经过的时间推进
public class FarmComputeControl
{
    private List<PlantControl> plants = new List<PlantControl>();
    private List<AnimalControl> animals = new List<AnimalControl>();
    private Coroutine computeCoroutine;

    public void StartComputeAll()
    {
        if (computeCoroutine == null)
        {
            computeCoroutine = EngineDriver.Instance.StartCoroutine(ComputeAll());
        }
    }

    public void StopComputeAll()
    {
        if (computeCoroutine != null)
        {
            EngineDriver.Instance.StopCoroutine(computeCoroutine);
            computeCoroutine = null;
        }
    }

    public void RegisterPlant(PlantControl plant)
    {
        if (!plants.Contains(plant))
            plants.Add(plant);
    }

    public void UnRegisterPlant(PlantControl plant)
    {
        plants.Remove(plant);
    }

    public void RegisterAnimal(AnimalControl animal)
    {
        if (!animals.Contains(animal))
            animals.Add(animal);
    }

    public void UnRegisterAnimal(AnimalControl animal)
    {
        animals.Remove(animal);
    }

    private IEnumerator ComputeAll()
    {
        while (true)
        {
            yield return null;
            float deltaTime = Time.deltaTime;
            //倒序  计算中可能移除当前项
            for (int i = plants.Count - 1; i >= 0; i--)
            {
                ComputePlant(plants[i], deltaTime);
            }
            for (int i = animals.Count - 1; i >= 0; i--)
            {
                ComputeAnimal(animals[i], deltaTime);
            }
        }
    }

    private void ComputePlant(PlantControl plant, float deltaTime)
    {
        GrowInfo info = plant.tGrowInfo;
        info.AddTime(deltaTime);
        if (info.state == plant.CurState)
        {
            return;
        }
        if (info.state == PlantState.eSmall)
        {
            plant.GrowToSmall(true);
        }
        else if (info.state == PlantState.eBig)
        {
            //成熟后不再计算
            plant.GrowToBig(true);
            UnRegisterPlant(plant);
        }
    }

    private void ComputeAnimal(AnimalControl animal, float deltaTime)
    {
        animal.animalGrowInfo.AddTime(deltaTime);
        animal.UpdateGrow();
        //长成后不再计算
        if (animal.curState == AnimalGrowState.eRipe)
        {
            UnRegisterAnimal(animal);
        }
    }
}
