using UnityEngine;

public class AnimalItem : FarmBaseItem
{
    //幼年与成年时的大小
    public Vector3 initLocalScale;
    public Vector3 maxLocalScale;
    //长成所需秒数
    public float ripeLength;
    public FoodItem relateFood;
    //显示名
    public string animalName;
    public Vector3 showPoint;
    //从饱到饿所需秒数
    public float hungryTime;
    //选中时的大小
    public float selectScale;

    public AnimalItem(int id, string name, Vector3 initScale, Vector3 maxScale, int length) : base(id, name)
    {
        initLocalScale = initScale;
        maxLocalScale = maxScale;
        ripeLength = length;
    }
}
