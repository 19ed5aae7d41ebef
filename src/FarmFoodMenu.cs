/*
 * Lists food counts and icons for the food menu. Awake maps each FoodItems child's name to its Num
 * text and caches that child's sprite. The counts refresh from FarmStoreInfo in Awake and on every
 * enable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FarmFoodMenu : MonoBehaviour {

    private Dictionary<string, Text> foodNumDic;
    private Sprite[] foodSprites;

	void Awake () {
	    foodNumDic=new Dictionary<string, Text>();
	    // Holds eight sprites, so FoodItems must have at most eight children.
	    foodSprites=new Sprite[8];

	    var i = 0;
	    Transform tran = transform.FindChild("FoodItems");
        foreach (Transform child in tran)
	    {
	        foodNumDic.Add(child.name, child.FindChild("Num").GetComponent<Text>());
	        foodSprites[i++] = child.GetComponent<Image>().sprite;
	    }

        UpdateFoodNum();
    }

    void OnEnable()
    {
        UpdateFoodNum();
    }

    public void UpdateFoodNum()
    {
        foreach (var child in foodNumDic)
        {
            child.Value.text = FarmStoreInfo.GetFoodStoreNum(child.Key).ToString();
        }
        
    }

    public Sprite GetSprite(string foodName)
    {
        for (int i = 0; i < foodSprites.Length; i++)
        {
            // Compares against the lowercased sprite name, so foodName must be lowercase to match.
            if (foodSprites[i].name.ToLower() == foodName)
            {
                return foodSprites[i];
            }
        }
        return null;
    }
}
