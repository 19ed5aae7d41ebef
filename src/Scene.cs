//场景名  与Build中的场景同名  StartUp为启动时所在场景
public enum Scene
{
    StartUp,
    MainMenu,
    FarmScene,
    NewNormalScene,
    NewFarmScene,
    NewPastureScene,
    NewFishScene,
}
