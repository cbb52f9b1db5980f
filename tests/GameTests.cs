/*
 * Plays the clock game through scripted scenes and checks what a player would see: level loading,
 * the countdown, aimed hits and misses, stars, survival respawns, the level menu and its pages,
 * sound and the editor menus. Commands go through Play's Start and scene.Run. AimAt turns the
 * current clock's hand toward a target, and Shoot fires it and waits three seconds, so each shot
 * also spends three seconds of the level timer. Results are read back from scene.Text labels and
 * from the fields of scene.level, scene.ui, scene.gameData and scene.spawm.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// Opens level 1 with no wait, so the 20-second timer is still full when the caller starts
    /// shooting.
    /// </summary>
    static Scene Level1() => Start("click ButtonLevelMenu", "click Level1");

    /// <summary>
    /// Keeps firing at some other clock until the level object goes inactive. A miss also
    /// deactivates it, so the loop stops on a loss too, and callers check the outcome themselves.
    /// </summary>
    static void Win(Scene scene)
    {
        while (scene.level.gameObject.activeSelf) AimAt(scene, Other(scene));
    }

    [Fact]
    public void LevelDataPacksATransformAndDataObjectUnpacksIt()
    {
        var clock = new GameObject("Clock");
        clock.transform.position = new Vector3(-6.25f, -0.5f, 0);
        clock.transform.localScale = new Vector3(1.25f, 0.75f, 1);
        var packed = new LevelData(clock.transform);
        // Each coordinate packs into its whole part and its hundredths, both carrying the sign. So
        // x = -6.25 gives -6 and -25, and y = -0.5 gives 0 and -50; z is not kept.
        Assert.Equal(new[] { -6, -25, 0, -50 }, packed.p);
        Assert.Equal(new[] { 1, 25, 0, 75 }, packed.s);
        var unpacked = new DataObject(packed.p[0], packed.p[1], packed.p[2], packed.p[3], packed.s[0], packed.s[1], packed.s[2], packed.s[3]);
        // Unpacking rebuilds x and y from those pairs, with position z coming back as 0 and scale
        // z as 1.
        Assert.Equal(new Vector3(-6.25f, -0.5f, 0), unpacked.position);
        Assert.Equal(new Vector3(1.25f, 0.75f, 1), unpacked.scale);
    }

    [Fact]
    public void ALevelButtonLoadsItsClocksAndTheTimerCountsDown()
    {
        var scene = Start("click ButtonLevelMenu", "click Level1", "wait 1");
        // Level 1 holds three clocks.
        Assert.Equal(3, Clocks(scene).Count);
        // The starting clock is the only one whose hand shows spriteTarget[1].
        var started = Clocks(scene).Where(c => c.clockData.kim.sprite == c.clockData.spriteTarget[1]);
        Assert.Equal(scene.level.currenClock, Assert.Single(started));
        // One second into a 20-second timer, the label reads 19.
        Assert.Equal("19", scene.Text("TimeGame"));
    }

    [Fact]
    public void AimedHitsScoreAndTheLastHitWinsTheLevel()
    {
        var scene = Level1();
        var target = Other(scene);
        // The first hit moves the current clock to the target, scores 1 and plays clockClip.
        AimAt(scene, target);
        Assert.Equal(target, scene.level.currenClock);
        Assert.Equal("1", scene.Text("Score"));
        Assert.Contains("sound: clockClip", log.ToString());
        // The second hit clears the level. Two shots have used six seconds, leaving about 14,
        // which earns three stars, adds them to the total, unlocks level 2 and shows Next.
        AimAt(scene, Other(scene));
        Assert.True(scene.ui.uiData.Gameover.activeSelf);
        Assert.Equal("3", scene.Text("StarOver"));
        Assert.Equal("3", scene.Text("Star"));
        Assert.Equal(2, scene.gameData.levelUnlock);
        Assert.True(scene.ui.uiData.imaNext.gameObject.activeSelf);
    }

    [Fact]
    public void APointerLeavingTheViewEndsTheLevelAndTapsDoNothing()
    {
        var scene = Level1();
        // Angle 180 points the hand straight down, the same angle Outward uses for a clock below
        // the grid, and this loses level 1.
        Shoot(scene, 180);
        Assert.True(scene.ui.uiData.Gameover.activeSelf);
        Assert.False(scene.level.gameObject.activeSelf);
        Assert.False(scene.ui.uiData.imaNext.gameObject.activeSelf);
        // Once the level is over, a tap does not launch the pointer.
        scene.Run("tap");
        Assert.False(scene.pont.gameObject.activeSelf);
    }

    [Fact]
    public void TheTimerReachingZeroEndsTheLevel()
    {
        var scene = Start("click ButtonLevelMenu", "click Level1", "wait 19.9");
        // The label drops to 0.1 after 19.9 seconds, and the level ends only when it reaches 0.
        Assert.Equal("0.1", scene.Text("TimeGame"));
        scene.Run("wait 0.1");
        Assert.Equal("0", scene.Text("TimeGame"));
        Assert.True(scene.ui.uiData.Gameover.activeSelf);
        Assert.False(scene.level.gameObject.activeSelf);
    }

    [Fact]
    public void RestartBringsBackEveryClockAndTheTimer()
    {
        var scene = Level1();
        AimAt(scene, Other(scene));
        Shoot(scene, 180);
        // After a hit and a miss, restarting brings back all three clocks and a full timer, read
        // 0.1 seconds later as 19.9.
        scene.Run("click imaRestart1");
        scene.Run("wait 0.1");
        Assert.Equal(3, Clocks(scene).Count);
        Assert.Equal("19.9", scene.Text("TimeGame"));
    }

    [Fact]
    public void NextAfterAWinPlaysTheNextLevel()
    {
        var scene = Level1();
        Win(scene);
        // Next moves to level 2, which has four clocks and the second background colour, so
        // BackGround is indexed from level 1 at 0.
        scene.Run("click imaNext");
        Assert.Equal(2, scene.gameData.currenLevel);
        Assert.Equal(4, Clocks(scene).Count);
        Assert.Equal(scene.gameData.BackGround[1], scene.ui.backGround.color);
    }

    // In survival a clock on the grid's edge can shoot out past every spawn point.
    static float? Outward(ClockControl clock)
    {
        Vector3 at = clock.transform.position;
        // Gives the hand angle that faces out of the grid for a clock outside its inner band:
        // above y 1 gives 0 (up), below y -1 gives 180, left of x -2 gives 90 and right of x 2
        // gives 270. For example, a clock at (-3, 0) gets 90; inner clocks give null.
        return at.y > 1 ? 0 : at.y < -1 ? 180 : at.x < -2 ? 90 : at.x > 2 ? 270 : null;
    }

    [Fact]
    public void SurvivalRespawnsTheClockLeftAndEndsOnlyOnAMiss()
    {
        // Nine hops in a row, each aimed at the nearest other clock by Distance.
        var scene = Start("click ButtonSuvival");
        for (int hit = 1; hit <= 9; hit++)
        {
            Vector3 at = scene.level.currenClock.transform.position;
            // The current clock's sibling index is taken as its spawn slot. After the hop, that
            // slot must sit at index spawm.active or later, in the unused tail, while the clock
            // count stays at 9.
            Vector3 slot = scene.spawm.Points[scene.level.currenClock.transform.GetSiblingIndex()];
            AimAt(scene, Clocks(scene).Where(c => c != scene.level.currenClock).OrderBy(c => Distance(c, at)).First());
            Assert.Equal(9, Clocks(scene).Count);
            Assert.Contains(slot, scene.spawm.Points.Skip(scene.spawm.active));
        }
        Assert.False(scene.ui.uiData.Gameover.activeSelf);
        while (Outward(scene.level.currenClock) == null) AimAt(scene, Clocks(scene).First(c => Outward(c) != null));
        string score = scene.Text("Score");
        Shoot(scene, Outward(scene.level.currenClock).Value);
        Assert.True(scene.ui.uiData.Gameover.activeSelf);
        // The score at the miss becomes BestOver, and after restart the TimeGame label shows that
        // same score.
        Assert.Equal(score, scene.Text("BestOver"));
        scene.Run("click imaRestart1");
        Assert.Equal(score, scene.Text("TimeGame"));
    }

    /// <summary>
    /// Manhattan distance in x and y: a clock at (1, 2) is 3 from (0, 0).
    /// </summary>
    static float Distance(ClockControl clock, Vector3 at) =>
        Mathf.Abs(clock.transform.position.x - at.x) + Mathf.Abs(clock.transform.position.y - at.y);

    [Fact]
    public void GetRandomPointSwapsTheSlotWithOneOfTheUnusedTail()
    {
        // Uses a fresh scene's spawner directly, with no commands run.
        var spawm = new Scene().spawm;
        var before = spawm.Points.ToList();
        // Asking for slot 2 returns a point from index active or later and swaps the two entries.
        // Points[2] then holds the returned point and its old index holds the former Points[2];
        // comparing the sorted lists shows no point is lost or duplicated.
        Vector3 point = spawm.GetRandomPoint(2);
        int taken = before.IndexOf(point);
        Assert.True(taken >= spawm.active);
        Assert.Equal(point, spawm.Points[2]);
        Assert.Equal(before[2], spawm.Points[taken]);
        Assert.Equal(before.OrderBy(p => p.x).ThenBy(p => p.y), spawm.Points.OrderBy(p => p.x).ThenBy(p => p.y));
    }

    [Fact]
    public void StarsFollowTheTimeLeft()
    {
        var scene = Level1();
        // Time left under 4 gives one star, from 4 up to under 6 gives two, and 6 or more gives
        // three.
        foreach (var (timeLeft, stars) in new[] { (1.9f, 1), (3.9f, 1), (4f, 2), (5.9f, 2), (6f, 3), (20f, 3) })
        {
            scene.level.timeGame = timeLeft;
            scene.level.LoadWinGame();
            Assert.Equal(stars, scene.level.star);
        }
        // Every LoadWinGame call adds its stars to the total, even on the same level: 1+1+2+2+3+3
        // = 12.
        Assert.Equal("12", scene.Text("Star"));
    }

    [Fact]
    public void TheLevelMenuShowsDonePlayableAndLockedLevels()
    {
        var scene = new Scene();
        // With levelUnlock 2, level 1 shows as done with its stars, level 2 as playable without
        // them, and level 3 as locked with its label faded to gameData.Alpha.
        scene.gameData.levelUnlock = 2;
        scene.Run("click ButtonLevelMenu");
        LevelUiData done = Level(scene, 1), playable = Level(scene, 2), locked = Level(scene, 3);
        Assert.Equal(scene.gameData.colorUiUnlock, done.levelIma.color);
        Assert.True(done.StarBackGround.gameObject.activeSelf);
        Assert.Equal(scene.gameData.colorUiActive, playable.levelIma.color);
        Assert.False(playable.StarBackGround.gameObject.activeSelf);
        Assert.Equal(scene.gameData.colorUiLock, locked.levelIma.color);
        Assert.Equal(scene.gameData.Alpha, locked.textLevel.color.a);
        // Clicking a locked level leaves the menu open; clicking the playable one starts it.
        scene.Run("click Level3");
        Assert.True(scene.ui.levelMenu.activeSelf);
        scene.Run("click Level2");
        Assert.Equal(2, scene.gameData.currenLevel);
    }

    /// <summary>
    /// Finds the menu button named Level plus the number and returns its LevelUi data.
    /// </summary>
    static LevelUiData Level(Scene scene, int level) =>
        scene.Walk(false).First(o => o.name == "Level" + level).GetComponent<LevelUi>().uiData;

    [Fact]
    public void ChapterTwoUnlocksAtLevel21()
    {
        var scene = new Scene();
        var chapterLock = scene.Walk(false).First(o => o.name == "Lock");
        // The chapter lock stays up at levelUnlock 20 and is gone at 21. The menu is closed first
        // so that ButtonLevelMenu reopens it with the new value.
        scene.gameData.levelUnlock = 20;
        scene.Run("click ButtonLevelMenu");
        Assert.True(chapterLock.activeSelf);
        scene.ui.levelMenu.SetActive(false);
        scene.gameData.levelUnlock = 21;
        scene.ui.ButtonLevelMenu();
        Assert.False(chapterLock.activeSelf);
    }

    [Fact]
    public void ThePagesSnapLeftAndRightAfterADrag()
    {
        // A drag of -300 followed by two seconds snaps the pages to x -800, and a drag of 300
        // snaps them back to 0.
        var scene = Start("click ButtonLevelMenu", "drag -300", "wait 2");
        Assert.InRange(scene.pages.localPosition.x, -800.1f, -799.9f);
        scene.Run("drag 300");
        scene.Run("wait 2");
        Assert.InRange(scene.pages.localPosition.x, -0.1f, 0.1f);
        // The menu opens on the current level's page: level 20 is the last of the first
        scene.ui.levelMenu.SetActive(false);
        scene.gameData.currenLevel = 20;
        scene.ui.ButtonLevelMenu();
        Assert.Equal(0f, scene.pages.localPosition.x);
    }

    [Fact]
    public void TheSoundButtonTurnsSoundOffAndOn()
    {
        // Two clicks leave sound on with the Sound sprite. The third click turns it off and shows
        // UnSound, after which a tap in level 1 neither sets a clip nor logs a sound.
        var scene = Start("click ButtonSound", "click ButtonSound");
        Assert.Equal(scene.ui.uiData.Sound, scene.ui.uiData.SoundButton.sprite);
        scene.Run("click ButtonSound");
        Assert.False(scene.gameData.sound);
        Assert.Equal(scene.ui.uiData.UnSound, scene.ui.uiData.SoundButton.sprite);
        scene.Run("click ButtonLevelMenu");
        scene.Run("click Level1");
        scene.Run("tap");
        Assert.Null(scene.sound.audioSound.clip);
        Assert.DoesNotContain("sound:", log.ToString());
    }

    [Fact]
    public void HomeShowsTheTitleWithItsSpinningClock()
    {
        // After one second the title is up and ClockHome has turned to about 122 degrees. Starting
        // survival hides the title and sets level.suvival.
        var scene = Start("wait 1");
        Assert.True(scene.ui.uiData.TitGameHome.activeSelf);
        var clockHome = scene.Walk(true).First(o => o.name == "ClockHome");
        Assert.InRange(clockHome.transform.eulerAngles.z, 121.9f, 122.1f);
        scene.Run("click ButtonSuvival");
        Assert.False(scene.ui.uiData.TitGameHome.activeSelf);
        Assert.True(scene.level.suvival);
    }

    [Fact]
    public void TheEditorMenusMakeTheGridAndSaveAndLoadALevel()
    {
        // Copies the real level 1 file into a temporary dataPath, which Play.Dispose restores, so
        // the editor menus write only there.
        string level1 = File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "1.json"));
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        string file = Path.Combine(Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources")).FullName, "1.json");
        File.WriteAllText(file, level1);
        var scene = Start("click ButtonLevelMenu", "click Level1");
        // The file is deleted after level 1 has loaded, so CreatData must rewrite it, byte for
        // byte, from the clocks in play.
        File.Delete(file);
        scene.Run("menu CreatData");
        Assert.Equal(level1, File.ReadAllText(file));

        // One clock packed as x 1 and 50, y -2 and 0 loads at (1.5, -2, 0).
        File.WriteAllText(file, "[{\"p\":[1,50,-2,0],\"s\":[1,0,1,0]}]");
        scene.Run("menu GetData");
        Assert.Equal(new Vector3(1.5f, -2, 0), Assert.Single(Clocks(scene)).transform.position);

        // With deltaPoint 2.5, the rebuilt spawn list has 24 distinct points, among them (5, 3,
        // 0).
        scene.spawm.deltaPoint = 2.5f;
        scene.Run("menu Set List Point");
        Assert.Equal(24, scene.spawm.Points.Distinct().Count());
        Assert.Contains(new Vector3(5, 3, 0), scene.spawm.Points);
    }
}
