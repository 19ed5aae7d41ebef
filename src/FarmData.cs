using UnityEngine;

public static class FarmData
{
    //设备唯一标识  激活时上传
    public static string DeviceID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }
}
