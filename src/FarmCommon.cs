using UnityEngine;

//农场公用资源  在 farmcommon 包中
public static class FarmCommon
{
    private static Material landNormalMat;
    private static Material landChooseMat;
    private static Material landHasTreeMat;

    //空地
    public static Material LandNormalMat
    {
        get { return Load(ref landNormalMat, "LandNormal"); }
    }

    //选中的地
    public static Material LandChooseMat
    {
        get { return Load(ref landChooseMat, "LandChoose"); }
    }

    //种了植物的地
    public static Material LandHasTreeMat
    {
        get { return Load(ref landHasTreeMat, "LandHasTree"); }
    }

    private static Material Load(ref Material mat, string name)
    {
        if (mat == null)
        {
            mat = Resources.Load<Material>("farmcommon/" + name);
        }
        return mat;
    }
}
