/*
 * Floating info card that follows a chosen animal on screen, showing its name, a fed or hungry
 * label and a growth stage with a bar. ShowInfo activates it for an animal, Update refreshes it
 * each frame while the animal is active, and it hides itself after five seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PastureAnimalInfo : MonoBehaviour
{
    private RectTransform tRectTran;

    private Text animalName;
    private Text hungerProgress;
    private Text leftTime;
    private Image progressBar;

    private float offset;

    public AnimalControl targetAnimal;
    float timer;
    bool isShow;
    void Awake()
    {
        tRectTran = transform as RectTransform;
        animalName = transform.FindChild("AnimalName").GetComponent<Text>();
        hungerProgress = transform.FindChild("HungerProgress").GetComponent<Text>();
        leftTime = transform.FindChild("LeftTime").GetComponent<Text>();
        progressBar = transform.FindChild("AnimalTimeBar/Image").GetComponent<Image>();

        // The card's grandparent must carry a CanvasScaler; offset blends the width and height
        // screen-to-reference ratios by matchWidthOrHeight. For a 1920x1080 screen, a 1280x720
        // reference and a match of 0.5, offset is 1.5*0.5 + 1.5*0.5 = 1.5.
        var tScaler = transform.parent.parent.GetComponent<CanvasScaler>();
        offset = Screen.width / tScaler.referenceResolution.x * (1 - tScaler.matchWidthOrHeight) +
                     Screen.height / tScaler.referenceResolution.y * tScaler.matchWidthOrHeight;
    }

    void Start()
    {

    }

    void Update()
    {
        if (targetAnimal != null  && targetAnimal.gameObject.activeSelf)
        {
            UpdateContent();
        }

        // ShowInfo resets the timer, so the card closes five seconds after the last ShowInfo call.
        if (timer >= 5)
        {
            HideAnimalInfo();
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }
    }


    //显示信息
    public void ShowInfo(AnimalControl animal)
    {
        gameObject.SetActive(true);
        targetAnimal = animal;
        timer = 0;

        UpdateContent();

        isShow = true;
    }

    //隐藏信息
    public void HideAnimalInfo()
    {
        targetAnimal = null;
        gameObject.SetActive(false);
        isShow = false;
    }

    //显示内容

    void UpdateContent()
    {
        if (targetAnimal == null)
        {
            return;
        }
        var cameraScreenPos = FarmSceneControl.Instance.ARCamera.WorldToScreenPoint(targetAnimal.transform.position);
        // Dividing the screen position by offset converts pixels into canvas units for
        // anchoredPosition.
        var startPos = new Vector2(cameraScreenPos.x / offset, cameraScreenPos.y / offset);
        tRectTran.anchoredPosition = startPos;

        //名字
        animalName.text = "名字: " + targetAnimal.animalGrowInfo.animalItem.itemName;

        //饥饿程度
        float hungerS = targetAnimal.animalGrowInfo.hungerProgress;

        string tHungryProgress = "饱食状态: ";
        // Hunger values above 4 count as fed; 4 and below count as hungry.
        if (hungerS > 4f)
        {
            tHungryProgress += "饱食";
        }
        else
        {
            tHungryProgress += "饥饿";
        }

        hungerProgress.text = tHungryProgress;

        //成长状态
        float maxS = targetAnimal.animalGrowInfo.animalItem.maxLocalScale.x;

        string tLeftTime = "成长状态: ";

        progressBar.fillAmount = targetAnimal.transform.localScale.x / maxS;

        // Stage comes from the x scale against the item's maximum: equal means mature, at least a
        // third means growing, less means young; with a maximum of 3, a scale of 1 is growing and
        // 0.9 is young.
        if (targetAnimal.transform.localScale.x == maxS)
        {
            tLeftTime += "成熟期";
        }
        else if (targetAnimal.transform.localScale.x >= maxS/ 3 && targetAnimal.transform.localScale.x < maxS )
        {
            tLeftTime += "成长期";
        }
        else
        {
            tLeftTime += "幼年期";
        }

        leftTime.text = tLeftTime;
    }
}
