/*
 * An alternative farm window with plant, animal and food menus under ARPanel/Background. For each
 * entry in the FarmInfo lists, it asks ResourceManager for a sprite from the named atlas, and the
 * callback adds an Image object for it to the matching menu. The menus start hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmScenePanelD : UIBasePanel 
{
    public Transform plantMenu = null;
    public Transform animalMenu = null;
    public Transform foodMenu = null;

    public override string GetPanelName()
    {
        panelName = "FarmSceneWindowD";
        return panelName;
    }

    public override void OnLoaded(Transform tran)
    {
        base.OnLoaded(tran);
        plantMenu = tTran.FindChild("ARPanel/Background/PlantMenu");
        animalMenu = tTran.FindChild("ARPanel/Background/AnimalMenu");
        foodMenu = tTran.FindChild("ARPanel/Background/FoodMenu");
        // Requests the item images before the menus are deactivated. Images that load later are
        // still added under the hidden menus.
        InitWidgets();

        plantMenu.gameObject.SetActive(false);
        animalMenu.gameObject.SetActive(false);
        foodMenu.gameObject.SetActive(false);
    }

    void InitWidgets()
    {
        // Each list uses its own atlas, and the item name is used as the sprite name.
        foreach (PlantItem plant in FarmInfo.Plants)
        {
            AddImageToMenu(plantMenu, "plantatlas", plant.itemName);
        }
        foreach (AnimalItem animal in FarmInfo.Animals)
        {
            AddImageToMenu(animalMenu, "animalatlas", animal.itemName);
        }
        foreach (FoodItem food in FarmInfo.Foods)
        {
            AddImageToMenu(foodMenu, "foodatlas", food.itemName);
        }
    }

    void AddImageToMenu(Transform menu, string atlasName, string spriteName)
    {
        Singleton<ResourceManager>.Instance.LoadSprite(atlasName, spriteName, (sprite) =>
        {
            // The new object takes the sprite's name, so items can be found by name under the
            // menu.
            GameObject newGo = new GameObject(spriteName);
            // SetParent without false keeps the world transform, so the scale is reset right
            // after.
            newGo.transform.SetParent(menu);
            newGo.transform.localScale  = Vector3.one;
            newGo.AddComponent<Image>().sprite = sprite;
        });
    }
}
