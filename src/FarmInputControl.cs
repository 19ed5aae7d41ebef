using UnityEngine;
using UnityEngine.EventSystems;

public static class FarmInputControl  {

    public static void OnPointerDownControl(string itemName,PointerEventData eventData)
    {
        Debug.Log(itemName);
        if(itemName == "Gain")
        {
            Debug.Log("Gain");
            EventCenter.Broadcast(EGameEvent.Event_FarmGainPlant);
        }
        else if(itemName == "SwipeOut")
        {
            Debug.Log("SwipeOut");
            EventCenter.Broadcast(EGameEvent.Event_FarmSwipePlant);
        }
        else if(itemName == "Free")
        {
            Debug.Log("Free");
            EventCenter.Broadcast(EGameEvent.Event_FarmFreeCurAnimal);
        }
        else if(itemName == "Feed")
        {
            Debug.Log("Feed");
            EventCenter.Broadcast(EGameEvent.Event_FarmFeedFood);
        }
        else
        {
            FarmBaseItem item = FarmInfo.GetItemByName(itemName.ToLower());

            if(item is PlantItem)
            {
                Debug.Log("CreatePlant");
                EventCenter.Broadcast<PlantItem>(EGameEvent.Event_FarmCreatePlant,item as PlantItem);
            }
            else if(item is AnimalItem)
            {
                EventCenter.Broadcast<AnimalItem>(EGameEvent.Event_FarmCreateAnimal,item as AnimalItem);
            }
        }
    }
}
