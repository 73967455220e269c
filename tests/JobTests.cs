// One short test for each thing the menu and the level offer, played through the host's scenes
// and input lines, then the rules that those rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so each test starts from a fresh Game in the menu;
/// tests of one class run one at a time, which the shared static stub state needs.
/// </summary>
public class JobTests {
    readonly Game game = new Game();

    static Transform Player => Game.Find("Player").transform;
    static Transform Cam => Game.Find("Main Camera").transform;
    static PlayerBehaviour Energy => Game.Get<PlayerBehaviour>();
    static ChargingAltarBehaviour Altar => Game.Get<ChargingAltarBehaviour>();

    /// <summary>
    /// Passes when the two points lie within 0.01 of each other.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f);

    void Play(params string[] lines) {
        foreach (string line in lines) {
            game.Line(line);
        }
    }

    [Fact]
    public void StartGameLoadsTheLevel() {
        // Line builds the new scene before it answers, so this status already comes from the
        // level.
        Assert.StartsWith("level=1 ", game.Line("StartGame"));
    }

    [Fact]
    public void QuitGameEndsTheHost() {
        game.Line("QuitGame");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void OptionsSwapWithMainAndShowFullScreen() {
        game.Line("SwitchFullScreen true");
        Assert.Contains("main=False options=True credits=False toggle=True", game.Line("SwitchCanvas"));
        Assert.Contains("main=True options=False", game.Line("SwitchCanvas"));
        // Restores the windowed size, since Screen's fields are static and outlive this test.
        game.Line("SwitchFullScreen false");
    }

    [Fact]
    public void FullScreenTakesTheMonitorAndReturnsToTheWindow() {
        Assert.Contains("fullScreen=True screen=1920x1080", game.Line("SwitchFullScreen true"));
        Assert.Contains("fullScreen=False screen=1024x768", game.Line("SwitchFullScreen false"));
    }

    [Fact]
    public void CreditsShowAndClose() {
        Assert.Contains("main=False options=False credits=True", game.Line("ShowCredits"));
        Assert.Contains("main=True options=False credits=False", game.Line("CloseCredits"));
    }

    [Fact]
    public void SoundVolumeSetsTheListener() {
        game.Line("SetSoundVolume 0.4");
        Assert.Equal(0.4f, AudioListener.volume);
    }

    [Fact]
    public void WalkFollowsTheCamera() {
        game.Load(1);
        // One frame turns the camera, 150 idle frames let it settle, then ten frames walk; ten
        // frames at moveSpeed 0.1 match the expected 1 along x.
        Play("1 Mouse_X=45", "150", "10 Vertical=1");
        Near(new Vector3(1, 0, 0), Player.position);
        Near(Cam.forward, Player.forward);
    }

    [Fact]
    public void JumpRisesAndLands() {
        game.Load(1);
        // Jump is a fresh press only on the first frame; the landing clamp is why y can be
        // asserted as exactly 0 after 40 more frames.
        Play("1 Jump", "20");
        Assert.True(Player.position.y > 1);
        game.Line("40");
        Assert.Equal(0, Player.position.y);
    }

    [Fact]
    public void CheckPointStoresOriginForFallsAndPits() {
        game.Load(1);
        game.Line("40 Vertical=1");
        Assert.Equal(new Vector3(2, 1, 7), Game.Get<PlayerMovement>().origin);
        game.Line("150 Horizontal=1");
        Assert.InRange(Player.position.x, 2, 3);
        Assert.Equal(7, Player.position.z);
        // 26.6 is 1.4 from the pit at z 28, inside the 1.5 reach given by the player's size 1 and
        // the pit's size 2, so the next frame enters the pit.
        Player.position = new Vector3(0, 0, 26.6f);
        Assert.Contains("pos=2,1,7 ", game.Line("1 Vertical=1"));
    }

    [Fact]
    public void CameraTurnsEasesAndFollows() {
        game.Load(1);
        // Euler(20, 20, 0) matches the mouse's 10 on each axis times the speeds of 2 set in
        // BuildLevel; the 200 idle frames let the camera ease in.
        Play("1 Mouse_X=10 Mouse_Y=10", "30 Vertical=1", "200");
        Near(Quaternion.Euler(20, 20, 0) * new Vector3(0, 0, 1), Cam.forward);
        Near(Player.position + new Vector3(0, 3, -6), Cam.position);
    }

    [Fact]
    public void CameraPitchIsHeldAtLimitYAndFlippedWhenInverted() {
        game.Load(1);
        Play("1 Mouse_Y=100", "200");
        // A Mouse_Y of 100 goes far past limitY 45; -sin 45° ≈ -0.71 is the forward height held at
        // that limit, and after inverting the same input gives +0.71.
        Assert.Equal(-0.71, Cam.forward.y, 2);
        Game.Get<CameraMovement>().invertedY = true;
        Play("1 Mouse_Y=100", "300");
        Assert.Equal(0.71, Cam.forward.y, 2);
    }

    [Fact]
    public void TurboDrainsEnergyAndSpeedsUpWhileShiftIsHeld() {
        game.Load(1);
        Assert.Contains("turbo=True fire=True", game.Line("20 Vertical=1 LeftShift"));
        // More than the 2 that twenty frames at moveSpeed 0.1 would give.
        Assert.True(Player.position.z > 2.5f);
        // The empty frame line releases LeftShift, which GetKeyUp sees on that frame.
        Assert.Contains("turbo=False fire=False", game.Line("1"));
        Assert.InRange(Energy.actualEnergy, 1, 99);
        Assert.Equal(Energy.actualEnergy, Energy.energySlider.value);
    }

    [Fact]
    public void TurboIsNotSpentOnAnAltarAndEndsWhenEnergyRunsOut() {
        game.Load(1);
        // At z 12 the player is inside the altar, whose reach is 2 for its size of 3.
        Player.position = new Vector3(0, 0, 12);
        game.Line("30 LeftShift");
        Assert.Equal(100, Energy.actualEnergy);
        Player.position = Vector3.zero;
        Energy.actualEnergy = 10;
        // The empty frame makes LeftShift a fresh press again, since the line before already held
        // it.
        Play("1", "12 LeftShift");
        Assert.Equal(0, Energy.actualEnergy);
        Assert.False(Energy.multiplierIsActive);
    }

    [Fact]
    public void AltarChargesOnShiftReleaseAndHidesOnLeaving() {
        game.Load(1);
        game.Line("30 LeftShift");
        Player.position = new Vector3(0, 0, 12);
        Assert.Matches("ritual=True .* minigame=True", game.Line("30 LeftShift"));
        float energy = Energy.actualEnergy, value = Altar.actualValue;
        game.Line("1");
        Assert.Equal(energy + value * 20, Energy.actualEnergy, 3);
        Assert.Equal(1, Altar.life);
        Player.position = Vector3.zero;
        Assert.Matches("turbo=False fire=False ritual=False .* minigame=False", game.Line("1"));
    }

    [Fact]
    public void AltarValueTurnsAtBothBounds() {
        game.Load(1);
        Player.position = new Vector3(0, 0, 12);
        // Each single-frame line records one value; 140 frames are 2.8 s.
        var values = Enumerable.Range(0, 140).Select(_ => { game.Line("1"); return Altar.actualValue; }).ToList();
        int top = values.IndexOf(values.Max());
        // The ranges allow one incrementValue step of 0.1, plus float error, beyond each bound.
        Assert.InRange(values.Max(), 1, 1.11f);
        Assert.InRange(values.Skip(top).Min(), -0.11f, 0);
        Assert.True(values.Last() > values.Skip(top).Min());
    }

    [Fact]
    public void AltarChargeIsCappedAndASpentAltarTurnsRedAndGivesNothing() {
        game.Load(1);
        Player.position = new Vector3(0, 0, 12);
        // 95 plus any charge passes maxEnergy 100, where the energy must stop.
        Energy.actualEnergy = 95;
        game.Line("1 LeftShift");
        Altar.actualValue = 1;
        game.Line("1");
        Assert.Equal(100, Energy.actualEnergy);
        // Setting life to lifeSpan spends the altar before the next charge.
        Altar.life = Altar.lifeSpan;
        Energy.actualEnergy = 50;
        Play("1 LeftShift", "1");
        Assert.Equal(50, Energy.actualEnergy);
        Assert.Equal(Color.red, Altar.GetComponent<Light>().color);
    }

    [Fact]
    public void BlockingElementPushesAndStopsTheDrift() {
        game.Load(1);
        var body = Player.GetComponent<Rigidbody>();
        // 18.6 is 1.4 from the element at z 20, inside the reach of 1.5, so the next frame enters
        // it.
        Player.position = new Vector3(0, 0, 18.6f);
        game.Line("1");
        Assert.True(body.velocity.y > 0 && body.velocity.z < 0);
        Assert.Contains("moving=False", game.Line("10"));
        Assert.Contains("moving=True", game.Line("50"));
        Assert.Equal(0, body.velocity.z);
    }

    [Fact]
    public void TeleportsShowKeysOpenTheDoorAndTurnTheShip() {
        game.Load(1);
        // (-6, 0, 0) lies inside Teleport1's trigger, whose destination is (-6, 35).
        Player.position = new Vector3(-6, 0, 0);
        Assert.Matches("pos=-6,1,35 .* keys=True,False,False open=False", game.Line("1"));
        Assert.Contains("keys=True,True,False open=True", game.Line("40 Vertical=1"));
        Assert.Contains("keys=True,True,True open=True", game.Line("40 Vertical=1"));
        game.Line("20");
        Near(Quaternion.Euler(-93.2f, 0, 0) * new Vector3(0, 0, 1), Game.Find("Ship").transform.forward);
    }

    [Fact]
    public void CountdownEndsInGameOver() {
        game.Load(1);
        // Ten frames are 0.2 s of the timeLimit of 120; 6000 more frames are 120 s, past the
        // limit.
        Assert.Contains("time=119.8", game.Line("10"));
        Assert.Contains("over=True", game.Line("6000"));
        Assert.True(Game.Get<GameManager>().isGameOver);
    }

    [Fact]
    public void HintShutsDownAfterItsSeconds() {
        game.Load(1);
        // 145 frames reach 2.9 s, short of the hint's time of 3; ten more frames reach 3.1 s.
        Assert.Contains("hint=True", game.Line("145"));
        Assert.Contains("hint=False", game.Line("10"));
    }

    [Fact]
    public void TurboBarMovesItsFiller() {
        game.Load(1);
        Assert.Contains("bar=-75 ", game.Line("Set 0.25"));
        // Send finds Start whether or not it is public, so the test can run it a second time.
        Game.Send(Game.Get<TurboBar>(), "Start");
        Assert.Contains("bar=-150 ", game.Line("Set 0.25"));
    }
}
