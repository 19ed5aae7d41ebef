/*
 * Describes a crop whose ripening time is split into stages, with each stage's time set to the
 * ripe length times that stage's rate.
 */
using UnityEngine;

public class PlantItem : FarmBaseItem
{
	public float ripeLength;
	public float[] stageRate;
	public float[] stageTimes;
	public int stagCount;
	public FoodItem relatedFood;
	public int worthValue;
	public PlantItem(int id , string name , float length , params float[] rates) : base(id, name)
	{
		itemID = id;
		itemName = name;
		ripeLength = length;
		stageRate = rates;
		stagCount = stageRate.Length;
		stageTimes = new float[stageRate.Length];
		for (int i=0;i<stageRate.Length;i++)
		{
			// The int cast drops the fraction, so a length of 100 with a rate of 0.355 gives 35.
			stageTimes[i] = (int)(ripeLength * stageRate[i]);
		}
	}
	public void GetTimers()
	{
	
	}
}
