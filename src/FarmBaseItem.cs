//农场物品基类
public class FarmBaseItem
{
    public int itemID;
    public string itemName;

    public FarmBaseItem()
    {
    }

    public FarmBaseItem(int id, string name)
    {
        itemID = id;
        itemName = name;
    }
}
