//农场当前状态
public enum FarmState
{
    None,
    NormalBegin,
    Normal,
    ARLandState,
    ARPastureState,
    ARFishState,
}

//植物生长阶段  eSeed eSmall eBig 依次对应 PlantItem.stageTimes
public enum PlantState
{
    Null,
    eSeed,
    eSmall,
    eBig,
    eBad,
}

public enum AnimalGrowState
{
    eGrowing,
    eRipe,
}

//鱼钩是否在水中
public enum PoleState
{
    eOutWater,
    eInWater,
}

public enum FishState
{
    eNull,
    eIdle,
    eTryToEat,
    eEscape,
}
