/*
 * Drives the Home scene's energy bar, prize wheel and coin save through the command reader. Energy
 * and restore time are written to PlayerPrefs before each load, and Unity's Random is seeded
 * before each spin so the roll is fixed. Checks read named objects, the screen dump and the save
 * file gcd.dt in the data folder. They also read the logcat and analytics lines printed to
 * standard output, and the scene left active.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using Xunit;

[Collection("App")]
public class HomeTests
{
    /// <summary>
    /// The first roll of this seed lands on the Energy slot, which the wheel shows at 324 degrees.
    /// </summary>
    const int EnergySeed = 188;
    /// <summary>
    /// A spin or a restore restarts a 30-minute countdown; a few seconds of game time may pass
    /// before the label is read, hence 29:5x too.
    /// </summary>
    const string Countdown = @"^5 Energies In (30:00|29:5\d)$";

    static string SaveFile => Path.Combine(Application.persistentDataPath, "gcd.dt");
    static float Wheel => GameObject.Find("Wheel").transform.eulerAngles.z;
    static GameObject Claim => GameObject.Find("SpinClaim");

    /// <summary>
    /// restoreDue is a Unix time, as the zero-energy test passes now plus 600 seconds; 1 lies long
    /// in the past.
    /// </summary>
    static void LoadHome(int energy, int restoreDue = 0)
    {
        PlayerPrefs.SetInt("energy_volume", energy);
        PlayerPrefs.SetInt("energy_restore_time", restoreDue);
        App.Load("Home");
    }

    static string Spin(int seed, float seconds)
    {
        // Seeding just before the click fixes the roll this spin makes.
        UnityEngine.Random.InitState(seed);
        return App.Run("click SpinButton;wait " + seconds.ToString(CultureInfo.InvariantCulture) + ";screen");
    }

    [Fact]
    public void SpinSpendsOneEnergyStopsOnTheRolledCoinSlotAndPaysItWithABurst()
    {
        LoadHome(50);
        int coins = GameRecord.CoinsVolume;

        string screen = Spin(109, 6);

        // 252 degrees is enum value 7 at 36 degrees a slot, the angle rule the roll test checks.
        Assert.Contains("HomeSpin/Wheel  image=wheel  rot=252\n", screen);
        Assert.Contains("HomeSpin/EnergyBar  image=energy_bar fill=0.763\n", screen);
        Assert.Contains("HomeSpin/EnergyCount  text=\"49/50\"\n", screen);
        Assert.Matches(Countdown, App.Find<Text>("EnergyRestore").text);
        Assert.Equal(coins + 1000, GameRecord.CoinsVolume);
        var burst = App.Find<ParticleSystem>("CoinsGainAnim(Clone)");
        Assert.True(burst.isPlaying);
        Assert.Equal(11f, burst.emission.GetBurst(1).count);
    }

    [Theory]
    [InlineData(30, 35, 0.61f, Countdown)]
    [InlineData(48, 50, 0.774f, "^Full$")]
    public void DueRestoreAddsFiveUpToFiftyOnceAndRestartsTheCountdown(int before, int after, float fill, string label)
    {
        LoadHome(before, restoreDue: 1);
        // One frame after the load gives the due restore its turn. 30 gains five to reach 35,
        // while 48 gains only two, capped at 50, and the label then shows Full.
        Engine.Frame();

        Assert.Equal(after, GameRecord.EnergyVolume);
        Assert.Equal(after + "/50", App.Find<Text>("EnergyCount").text);
        Assert.Equal(fill, App.Find<Image>("EnergyBar").fillAmount, 2);
        Assert.Matches(label, App.Find<Text>("EnergyRestore").text);
    }

    [Fact]
    public void CoinsAreWrittenOnPauseAndRestoredFromTheSaveAtStart()
    {
        // Adds whatever difference brings the coins to exactly 4321.
        GameRecord.AddCoins(4321 - GameRecord.CoinsVolume);
        App.Run("pause;resume");
        Assert.Matches("\"coins\":\\s*4321\\b", File.ReadAllText(SaveFile));

        File.WriteAllText(SaveFile, "{\"coins\":777,\"islandLevel\":3}");
        // A second GameCoreData may take over the static Instance, so the lasting one is put back
        // in finally and the extra object destroyed.
        GameCoreData lasting = GameCoreData.Instance;
        var restarted = new GameObject("RestartedCoreData").AddComponent<GameCoreData>();
        try
        {
            Assert.Equal(777, restarted.Coins);
            Assert.Equal(3, restarted.IslandLevel);
        }
        finally
        {
            GameCoreData.Instance = lasting;
            UnityEngine.Object.Destroy(restarted.gameObject);
        }
    }

    [Fact]
    public void AFailedSaveIsReportedNotThrown()
    {
        File.Delete(SaveFile);
        // A folder at the save file's path makes the write fail.
        Directory.CreateDirectory(SaveFile);
        TextWriter stderr = Console.Error;
        var errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            string printed = App.Printed(() => App.Run("pause;resume"));

            // The failure must show only as an analytics line on standard output, with no
            // exception text on standard error.
            Assert.Contains("[analytics] save_failed gcd.dt ", printed);
            Assert.DoesNotContain("Exception", errors.ToString());
        }
        finally
        {
            Console.SetError(stderr);
            Directory.Delete(SaveFile);
        }
    }

    // Seeds whose first roll is 11, 12, 33, 34, 93, 94: each side of three slot edges of SPIN_RATES.
    [Theory]
    [InlineData(62, SpinResult.Coins4, 10000)]
    [InlineData(18, SpinResult.Attack1, 0)]
    [InlineData(5, SpinResult.Coins3, 5000)]
    [InlineData(72, SpinResult.Coins2, 2500)]
    [InlineData(54, SpinResult.Attack3, 0)]
    [InlineData(EnergySeed, SpinResult.Energy, 0)]
    public void RollPicksTheSlotBySpinRatesAndTheWheelEndsExactlyOnIt(int seed, SpinResult result, int reward)
    {
        LoadHome(50);
        int coins = GameRecord.CoinsVolume;

        Spin(seed, 6);

        // The wheel must stop at exactly the slot's enum value times 36 degrees; only the slots
        // paying no coins leave the claim popup up after six seconds.
        Assert.Equal((int)result * 36f, Wheel);
        Assert.Equal(coins + reward, GameRecord.CoinsVolume);
        Assert.Equal(reward == 0, Claim != null);
    }

    [Fact]
    public void BrakingHandsOverToStoppingOnTheSecondFrameJustPastTheSlot()
    {
        LoadHome(50);
        UnityEngine.Random.InitState(EnergySeed);

        // The first 2.95 s print no logcat line. The next 3 s must print isSlowingDownPassTarget
        // once and TO Stopping exactly two lines later.
        string running = App.Printed(() => App.Run("click SpinButton;wait 2.95"));
        var lines = App.Printed(() => App.Run("wait 3")).Split('\n').Where(l => l.StartsWith("[logcat]")).ToList();

        Assert.DoesNotContain("[logcat]", running);
        int armed = lines.FindIndex(l => l.EndsWith("isSlowingDownPassTarget"));
        Assert.Single(lines, l => l.EndsWith("isSlowingDownPassTarget"));
        Assert.Single(lines, l => l.Contains("TO Stopping:"));
        Assert.Contains("TO Stopping:", lines[armed + 2]);
        // The text after the first colon is the angle at hand-over. It must lie just past the
        // Energy slot at 324, at most 20 degrees beyond.
        float handOver = float.Parse(lines[armed + 2].Split(':')[1], CultureInfo.InvariantCulture);
        Assert.InRange(handOver, 324.01f, 344f);
    }

    [Fact]
    public void AtZeroEnergyTheSpinButtonDoesNothing()
    {
        // With the restore ten minutes ahead, energy stays 0 and the stored restore time must not
        // change.
        int due = TimeUtil.GetCurentUnixTimeStamp() + 600;
        LoadHome(0, due);

        Spin(EnergySeed, 5);

        Assert.Equal(0f, Wheel);
        Assert.Equal(0, GameRecord.EnergyVolume);
        Assert.Equal(due, PlayerPrefs.GetInt("energy_restore_time"));
        Assert.Null(Claim);
    }

    [Fact]
    public void EnergyPopupIgnoresClicksThenClosesItselfAfterTwoAndAHalfSecondsAddingOneEnergy()
    {
        LoadHome(50);
        Spin(EnergySeed, 1);
        // A click while the wheel still turns; the loop then runs up to 600 frames until the claim
        // popup appears.
        App.Run("click SpinButton");
        for (int frame = 0; Claim == null && frame < 600; frame++) Engine.Frame();
        Assert.Equal("spin_energy", App.Find<Image>("CenterImage").sprite.name);
        Assert.Null(GameObject.Find("ClaimButton"));

        // A click during the popup changes nothing. 2.3 s after the popup opened it is still up
        // with 49 energy; by 2.9 s it has closed and energy is back at 50.
        App.Run("click SpinButton;wait 2.3");
        Assert.NotNull(Claim);
        Assert.Equal(324f, Wheel);
        Assert.Equal(49, GameRecord.EnergyVolume);

        App.Run("wait 0.6");
        Assert.Null(Claim);
        Assert.Equal(50, GameRecord.EnergyVolume);
    }

    [Fact]
    public void AttackPopupIsFollowedByTheNextLevelInTheGameScene()
    {
        LoadHome(50);
        int next = GameRecord.MaxPassedLevel + 1;

        // Seed 18 rolls Attack1. The popup shows on Home, then within 2 s the Game scene loads
        // with the level after the highest passed.
        Spin(18, 5);
        Assert.Equal("spin_attack", App.Find<Image>("CenterImage").sprite.name);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);

        App.Run("wait 2");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(next, GameRecord.CurrentLevel);
    }
}
