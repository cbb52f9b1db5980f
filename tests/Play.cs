using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.apptutti.sdk;
using UnityEngine;
using Xunit;

// The stand-in engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the start's scene with its commands, on fresh PlayerPrefs, with Debug.Log kept.
public abstract class Play : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly ApptuttiSDK sdk = ApptuttiSDK.GetInstance();
    readonly TextWriter console = Console.Out;
    readonly string dataPath = Application.dataPath;

    protected Play()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        sdk.acceptPay = false;
        sdk.adsEnabled = true;
        sdk.sdkExit = false;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Application.dataPath = dataPath;
    }

    protected static Scene Start(params string[] commands)
    {
        var scene = new Scene();
        foreach (var command in commands) scene.Run(command);
        return scene;
    }

    protected static List<ClockControl> Clocks(Scene scene) =>
        scene.level.GetComponentsInChildren<ClockControl>().ToList();

    // Turns the current clock's hand to the angle, then taps and lets the pointer fly
    protected static void Shoot(Scene scene, double angle)
    {
        scene.level.currenClock.clockData.kim.transform.eulerAngles = new Vector3(0, 0, (float)angle);
        scene.Run("tap");
        scene.Run("wait 3");
    }

    protected static void AimAt(Scene scene, ClockControl target)
    {
        Vector3 from = scene.level.currenClock.transform.position, to = target.transform.position;
        Shoot(scene, Math.Atan2(from.x - to.x, to.y - from.y) * 180 / Math.PI);
    }

    protected static ClockControl Other(Scene scene) => Clocks(scene).First(c => c != scene.level.currenClock);
}
