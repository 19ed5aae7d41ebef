/*
 * Shows a detail panel for one farm animal. ShowAnimalPanel spawns a separate display copy at x
 * -1000, turned 180 degrees. The animal show camera's render texture shows that copy in the
 * panel's raw image, and the name, food, hunger and growth fields are filled. Update refreshes the
 * numbers each frame while an animal is set. Feeding spends stored food on the real animal's
 * hunger and animates the copy, freeing broadcasts an event, and closing despawns the copy. The
 * Event_FarmNothingSelect listener is added in Awake and removed in OnDestroy, so it stays live
 * while the panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmAnimalControlPanel : MonoBehaviour {

    private Text animalName;
    private RawImage animalImg;
    private Image foodImage;
    private Text foodNum;
    private Text hungryRate;
    private Text growRate;
    private Button feedButton;
    private Button freeButton;
    private Button closeButton;

    private AnimalControl curAnimal;

    private AnimalControl curShowAnimal;
    private Transform curAnimalTran;

    void Awake()
    {
        animalName = transform.FindChild("AnimalName").GetComponent<Text>();
        animalImg = transform.FindChild("AnimalImg").GetComponent<RawImage>();
        foodImage = transform.FindChild("FoodImg").GetComponent<Image>();
        foodNum = transform.FindChild("FoodImg/Num").GetComponent<Text>();
        hungryRate = transform.FindChild("Hungry/HurgryRate").GetComponent<Text>();
        growRate = transform.FindChild("Grow/GrowRate").GetComponent<Text>();
        feedButton = transform.FindChild("Feed").GetComponent<Button>();
        freeButton = transform.FindChild("Free").GetComponent<Button>();
        closeButton = transform.FindChild("CloseButton").GetComponent<Button>();

        closeButton.onClick.AddListener(() => CloseAnimalPanel());
        feedButton.onClick.AddListener(()=>FeedAnimal());
        freeButton.onClick.AddListener(()=>FreeAnimal());

        EventCenter.AddListener(EGameEvent.Event_FarmNothingSelect, CloseAnimalPanel);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener(EGameEvent.Event_FarmNothingSelect, CloseAnimalPanel);
    }

	void Start () {
	
	}

    void Update()
    {
        UpdateContent();
    }

    public void ShowAnimalPanel(AnimalControl animalControl)
    {
        this.gameObject.SetActive(true);
        curAnimal = animalControl;

        curAnimalTran = FarmSceneControl.Instance.itemCreator.SpawnPlantOrAnimalByName(animalControl.animalGrowInfo.animalItem.itemName);
        curAnimalTran.position = animalControl.animalGrowInfo.animalItem.showPoint;
        // Overrides x with -1000 while keeping the showPoint's y and z.
        curAnimalTran.position=new Vector3(-1000,curAnimalTran.position.y,curAnimalTran.position.z);
        curAnimalTran.rotation = Quaternion.Euler(0,180,0);
        curAnimalTran.localScale=Vector3.one;

        animalName.text = curAnimal.animalGrowInfo.animalItem.animalName;
        foodImage.sprite = FarmSceneControl.Instance.uiControl.GetFoodSpriteByName(animalControl.animalGrowInfo.animalItem.relateFood.itemName);
        foodNum.text = FarmStoreInfo.GetFoodStoreNum(animalControl.animalGrowInfo.animalItem.relateFood).ToString();
        hungryRate.text = animalControl.animalGrowInfo.hungerProgress.ToString();
        // Growth is growTime as a percentage of ripeLength, cast to int, so 74.9 shows as "74 %".
        growRate.text = ((int)(animalControl.animalGrowInfo.growTime/animalControl.animalGrowInfo.animalItem.ripeLength*100)).ToString() + " %";
        animalImg.texture = FarmSceneControl.Instance.animalShowCamera.targetTexture;
        
        AudioClip animalAudio = Singleton<ResourceManager>.Instance.LoadAudioClipSync("audio",animalControl.animalGrowInfo.animalItem.itemName);
        if (animalAudio!=null)
        {
            AudioManager.Instance.PlayEffect(animalAudio);
        }
        
    }

    public void CloseAnimalPanel()
    {
        // Returns early when no animal is shown, so Event_FarmNothingSelect does nothing while the
        // panel is closed.
        if (curAnimal==null)
        {
            return;
        }
        this.gameObject.SetActive(false);
        // Despawns the display copy under the same item name it was spawned with; the farm's own
        // animal object is not passed here.
        FarmSceneControl.Instance.itemCreator.DeSpawn(curAnimal.animalGrowInfo.animalItem.itemName,curAnimalTran,true);
        curAnimalTran = null;
        curAnimal = null;
    }

    private void FeedAnimal()
    {
        // Needs an animal set by ShowAnimalPanel. One food unit is taken and the count text is
        // updated at once. Hunger then rises by one and is capped at 10, so 9.5 becomes 10.
        int foodNums = FarmStoreInfo.GetFoodStoreNum(curAnimal.animalGrowInfo.animalItem.relateFood);
        if (foodNums>=1)
        {
            FarmStoreInfo.MinusFoodStoreNum(curAnimal.animalGrowInfo.animalItem.relateFood,1);
            foodNum.text = FarmStoreInfo.GetFoodStoreNum(curAnimal.animalGrowInfo.animalItem.relateFood).ToString();
            curAnimal.animalGrowInfo.hungerProgress ++;
            if (curAnimal.animalGrowInfo.hungerProgress >= 10 )
            {
                curAnimal.animalGrowInfo.hungerProgress = 10;
            }

            // The Eat trigger plays on the display copy's Animator.
            curAnimalTran.GetComponentInChildren<Animator>().SetTrigger("Eat");
        }
        else
        {
            Debug.Log("食物不足");
        }
    }

    private void FreeAnimal()
    {
        // The broadcast runs before CloseAnimalPanel clears the current animal and despawns the
        // copy.
        EventCenter.Broadcast(EGameEvent.Event_FarmFreeCurAnimal);
        CloseAnimalPanel();
    }

    private void UpdateContent()
    {
        if (curAnimal!=null)
        {
            foodNum.text = FarmStoreInfo.GetFoodStoreNum(curAnimal.animalGrowInfo.animalItem.relateFood).ToString();
            hungryRate.text = curAnimal.animalGrowInfo.hungerProgress.ToString();
            growRate.text = ((int) (curAnimal.animalGrowInfo.growTime/curAnimal.animalGrowInfo.animalItem.ripeLength * 100)).ToString() + " %";
        }
    }
}
