/*
 * Holds a fish item's weight rate and fish name alongside its id and name.
 */
using UnityEngine;

public class YuItem : FarmBaseItem 
{
	public float weightRate;
	public string fishName;
	public YuItem(int id , string name , float weight , string fName)
	{
		itemID = id;
		itemName = name;
		weightRate = weight;
		fishName = fName;
	}
}
