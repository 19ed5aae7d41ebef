/// <summary>
/// An item type that adds an integer foodValue to the id and name FarmBaseItem holds.
/// </summary>
public class FoodItem : FarmBaseItem
{
    public int foodValue;

    public FoodItem(int id, string name) : base(id, name)
    {

    }
}
