// Job 14: activation. Entering an AR scene unactivated scans the camera for a QR code; the licence stand-in refuses.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class ActivationTests : TestGame
{
    const string Refused = "Activation refused by the local licence stand-in";

    // The `frame` command for a camera image holding a QR code of text, or none when text is null.
    static string Frame(string text)
    {
        const int n = 240;
        var qr = text == null ? null : new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, n, n);
        var px = new byte[n * n * 3];
        for (int i = 0; i < px.Length; i++) px[i] = (byte)(qr != null && qr[i / 3 % n, i / 3 / n] ? 0 : 255);
        string file = Path.Combine(Application.persistentDataPath, (text ?? "blank") + ".ppm");
        File.WriteAllBytes(file, Encoding.ASCII.GetBytes($"P6\n{n} {n}\n255\n").Concat(px).ToArray());
        return "frame " + file;
    }

    int Refusals => Logged.Count(l => l.Contains(Refused));

    [Fact]
    public void ScannedCodeIsRefusedAndReScanScansAgain()
    {
        EnterOverview();
        Do("click FarmButton", "wait 3");
        Assert.NotNull(Active("ScanFrameImage"));
        Assert.Null(Active("FarmPanel"));
        Do(Frame("1A2B3C"), "wait 1");
        Assert.Equal(1, Refusals);
        Assert.NotNull(Active("FailImage"));
        Assert.Null(Active("ScanFrameImage"));
        new GameObject("TheSever").AddComponent<TheSever>();
        Player.Run(0.1f);
        Assert.Contains(Refused, Player.GuiLabels);

        Do(Frame(null), "click ReScanButton", "wait 2");
        Assert.NotNull(Active("ScanFrameImage"));
        Assert.Equal(1, Refusals);
        Do(Frame("1A2B3C"), "wait 1");
        Assert.Equal(2, Refusals);
        Assert.NotNull(Active("FailImage"));
        Assert.False(FarmStoreInfo.CheckIsActive());
    }

    [Theory]
    [InlineData("FarmButton", false)]
    [InlineData("PastureButton", false)]
    [InlineData("FishButton", false)]
    [InlineData("FarmButton", true)]
    public void EnteringAnARSceneScansOnlyWhenNotActivated(string button, bool activated)
    {
        if (activated) Activate();
        EnterOverview();
        Do("click " + button, "wait 3", Frame("1A2B3C"), "wait 1");
        Assert.Equal(!activated, Active("ScanPanel") != null);
        Assert.Equal(activated ? 0 : 1, Refusals);
    }

    [Fact]
    public void TheSeverChecksReportTheRefusal()
    {
        StartGame();
        EngineDriver.Instance.StartCoroutine(TheSever.GetGoodsIsActivite());
        EngineDriver.Instance.StartCoroutine(TheSever.GetProIsActivite("1"));
        Player.Run(0.5f);
        Assert.Contains("贼尴尬。以前的时候。并没有激活", Logged);
        Assert.Contains(Refused, Logged);
        Assert.False(FarmStoreInfo.CheckIsActive());
    }

    [Theory]
    [InlineData("1A2B3C", -943)]
    [InlineData("XYZ", -1221)]
    public void JieReadsTheKeyAsHex(string key, int cdkey)
    {
        Assert.Equal(cdkey, ServerTool.Jie(key));
    }
}
