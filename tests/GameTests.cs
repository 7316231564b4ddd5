// One test a job, driven through the example's scene and frames as the start runs them. The
// engine's state is static, so the tests stay in this one class, which xunit runs in sequence.
using System;
using System.IO;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// xunit makes a new GameTests for each test, so every test gets a fresh Example and scene.
    /// </summary>
    private readonly Example _game = new Example();

    private void Run(string line, int frames)
    {
        for (var i = 0; i < frames; i++)
            _game.Frame(line);
    }

    private static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    private static int Stars(Player player) => player._forceStar.Count(star => star.activeSelf);

    private static Vector3 Facing(Player player) => player.transform.FindChild("Front").localPosition;

    private static bool Flipped(Player player, string part) => player.transform.FindChild(part).GetComponent<SpriteRenderer>().flipX;

    /// <summary>Taps fire: a charge of one frame, released the next.</summary>
    private void Tap(string key)
    {
        Run(key, 1);
        Run("", 1);
    }

    [Fact]
    public void P1MovesAndFacesWithWasd()
    {
        var p1 = Find<P1>();
        // Speed is 3 units in 60 frames: P1 goes from (-4, 0) to (-1, 3).
        Run("W D", 60);
        Assert.Equal(-1, p1.transform.position.x, 3);
        Assert.Equal(3, p1.transform.position.y, 3);
        Assert.Equal(new Vector3(1, 1), Facing(p1));
        Assert.True(p1.GetComponent<Animator>().GetBool("isMove"));

        Run("A", 1);
        Assert.True(Flipped(p1, "Body") && Flipped(p1, "Head"));
        // With no horizontal key the sprites keep the last flip.
        Run("W", 1);
        Assert.True(Flipped(p1, "Body"));
        // With no key the facing falls back to up, (0, 1).
        Run("", 1);
        Assert.Equal(new Vector3(0, 1), Facing(p1));
        Assert.False(p1.GetComponent<Animator>().GetBool("isMove"));
    }

    [Fact]
    public void P2MovesWithArrowsAndFiresWithEitherKey()
    {
        var p2 = Find<P2>();
        Run("DownArrow LeftArrow", 60);
        Assert.Equal(1, p2.transform.position.x, 3);
        Assert.Equal(-3, p2.transform.position.y, 3);
        Assert.Equal(new Vector3(-1, -1), Facing(p2));

        // Either key slows it to the charging speed after the first frame.
        foreach (var key in new[] { "RightControl", "RightAlt" })
        {
            var waves = _game.Waves;
            var y = p2.transform.position.y;
            Run(key + " UpArrow", 31);
            // The first frame moves at full speed, 3/60, and the other 30 at the charging speed,
            // 1/60 each.
            Assert.Equal(y + 3 / 60f + 30 / 60f, p2.transform.position.y, 3);
            Assert.Equal(1, Stars(p2));
            // 31 idle frames fire the wave and outlast the 0.5 s cooldown before the next key
            // charges.
            Run("", 31);
            Assert.Equal(waves + 1, _game.Waves);
        }
    }

    [Fact]
    public void P3MovesWithTheAxesAndFiresWithButton0()
    {
        var p3 = Find<P3ForJoyStick>();
        // Only the axis sign counts: -0.5 moves y as far as 1 moves x, 3 units in 60 frames.
        Run("HorizontalJoyStick=1 VerticalJoyStick=-0.5", 60);
        Assert.Equal(3, p3.transform.position.x, 3);
        Assert.Equal(-7, p3.transform.position.y, 3);
        Assert.Equal(new Vector3(1, -1), Facing(p3));

        Run("Joystick1Button0", 30);
        Assert.Equal(1, Stars(p3));
        Run("", 1);
        Assert.Equal(1, _game.Waves);
        Assert.Equal(0, Stars(p3));
    }

    [Fact]
    public void ChargingLightsStarsSlowsAndFiresWavesByCharge()
    {
        var p1 = Find<P1>();
        Run("A", 1); // faces left, where the waves meet nothing
        // x goes -4, then -3/60 for the turn, -3/60 for the first full-speed frame and 30 × 1/60
        // while charging.
        Run("Space A", 31);
        Assert.Equal(-4 - 2 * 3 / 60f - 30 / 60f, p1.transform.position.x, 3);
        Assert.True(p1._forceStar[2].activeSelf && !p1._forceStar[3].activeSelf);
        Assert.True(_game.Audio.STORAGE.isPlaying && _game.Audio.STORAGE.loop);

        Run("", 1); // a charge of about 10 fires one wave
        Assert.Equal(1, _game.Waves);
        Assert.True(_game.Audio.SHOOT.isPlaying);
        Assert.False(_game.Audio.STORAGE.isPlaying);
        Assert.Equal(0, Stars(p1));

        // During the cooldown there is no charging and no firing.
        Run("Space", 10);
        Assert.Equal(0, Stars(p1));
        Run("", 1);
        Assert.Equal(1, _game.Waves);

        // 30 idle frames wait out the 0.5 s cooldown.
        Run("", 30);
        // Charge grows by about a third a frame: 30 frames give about 10, 240 give 80 and 305 pass
        // 100.
        Run("Space", 240); // a charge of 80 fires two
        Assert.Equal(3, Stars(p1));
        Run("", 1);
        Assert.Equal(3, _game.Waves);

        Run("", 30);
        Run("Space", 305); // past 100 three go off with the key still held
        Assert.Equal(6, _game.Waves);
    }

    [Fact]
    public void AWaveHurtsTheOtherPlayerOnce()
    {
        var (p1, p2) = (Find<P1>(), Find<P2>());
        Run("D", 1);
        Tap("Space");
        Assert.Equal(1, _game.Waves);
        Run("", 120);
        // The wave is gone after the hit, so P2 loses 10 only once.
        Assert.Equal(90, p2._currHp);
        Assert.Equal(100, p1._currHp);
        Assert.True(p2.GetComponent<Animator>().GetBool("beHit"));
        Assert.True(_game.Audio.HIT.isPlaying);
        Assert.Equal(0, _game.Waves);
    }

    private void KillP2()
    {
        Run("D", 1);
        // One wave's 10 damage now kills.
        Find<P2>()._currHp = 10;
        Tap("Space");
        Run("", 80);
    }

    [Fact]
    public void DeathShowsGameOverSlowsTimeAndZooms()
    {
        _game.Audio.BATTLE_BGM.Play();
        KillP2();
        Assert.True(_game.GameOver.im.enabled);
        Assert.False(_game.Audio.BATTLE_BGM.isPlaying);
        Assert.True(_game.Audio.START_GAME.isPlaying);
        Assert.Equal(new Vector3(4, 0), Find<ProCamera2DTriggerZoom>().transform.position);
        Assert.True(Time.timeScale < 1);

        // Within these 400 frames the time scale returns to 1 and the trigger ends at (9999,
        // 9999).
        Run("", 400);
        Assert.Equal(new Vector3(9999, 9999), Find<ProCamera2DTriggerZoom>().transform.position);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AKeyAfterTwoSecondsOfGameOverRestartsThePlayers()
    {
        var p1 = Find<P1>();
        KillP2();
        // Keys in the first two seconds of game over do nothing.
        Run("W", 60);
        Assert.True(_game.GameOver.im.enabled);
        Assert.Same(p1, Find<P1>());

        Run("", 300);
        Run("W", 1);
        // The old P1 is destroyed, so it converts to false.
        Assert.False(p1);
        Assert.False(_game.GameOver.im.enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.True(_game.Audio.START_GAME.isPlaying);
        Assert.True(_game.Audio.BATTLE_BGM.isPlaying && _game.Audio.BATTLE_BGM.loop);
        Run("", 1);
        foreach (var (player, name, x, y) in new (Player, string, float, float)[] { (Find<P1>(), "P1", -4, 0), (Find<P2>(), "P2", 4, 0), (Find<P3ForJoyStick>(), "P3", 0, -4) })
        {
            Assert.Equal(name, player.gameObject.name);
            Assert.Equal(new Vector3(x, y), player.transform.position);
            Assert.Equal(100, player._currHp);
        }

        p1 = Find<P1>();
        Run("W", 30);
        // 30 frames at 3/60 from y = 0.
        Assert.Equal(1.5f, p1.transform.position.y, 3);
        Run("Space", 30);
        Assert.Equal(1, Stars(p1));
        Run("", 1);
        Assert.Equal(1, _game.Waves);
    }

    [Fact]
    public void EveryTenthWaveHitOnTheWallMakesAPickup()
    {
        // P1 faces up at the wall at (-4, 4). 40 frames let each wave reach it and the cooldown
        // pass, and no wave is left afterwards, so the wall takes each one.
        for (var i = 0; i < 9; i++)
        {
            Tap("Space");
            Run("", 40);
        }
        Assert.Equal(0, _game.Pickups);
        Assert.Equal(0, _game.Waves);
        Tap("Space");
        Run("", 40);
        Assert.Equal(1, _game.Pickups);
        Assert.True(_game.Audio.APPEAR_ITEM.isPlaying);
    }

    [Fact]
    public void AWaveBurstsTheExplosiveItem()
    {
        // S turns P1 down toward the item at (-4, -4).
        Run("S", 1);
        Tap("Space");
        Run("", 40);
        Assert.False(_game.ExplosiveItem);
        Assert.True(_game.ExplosiveItem.GetComponent<CircleCollider2D>().isTrigger);
        foreach (var piece in _game.Pieces)
        {
            Assert.Null(piece.transform.parent);
            var offset = piece.transform.position - new Vector3(-4, -4);
            // Each piece moves away from the item's centre on both axes.
            Assert.True(offset.x * piece.velocity.x > 0 && offset.y * piece.velocity.y > 0);
            // A corner starts at a squared distance of 0.125, so above 0.5 means the piece moved
            // out.
            Assert.True(offset.x * offset.x + offset.y * offset.y > 0.5f);
        }
    }

    [Fact]
    public void AudioManagerRestartsSkipsMissingClipsAndKeepsTheWaveSound()
    {
        var output = new StringWriter();
        // Output is captured to read the [sound] lines; "\r" is dropped so Windows line ends
        // match.
        Console.SetOut(output);
        var audio = _game.Audio;
        // Playing a sound that is already playing stops it first, then plays it again with the new
        // loop setting.
        audio.PlayAudio(AudioManager.Audio.HIT, true);
        audio.PlayAudio(AudioManager.Audio.HIT, false);
        Assert.EndsWith("[sound] stop HIT\n[sound] play HIT\n", output.ToString().Replace("\r", ""));
        Assert.True(audio.HIT.isPlaying && !audio.HIT.loop);

        audio.EAT_ITEM.clip = null;
        audio.PlayAudio(AudioManager.Audio.EAT_ITEM, false);
        Assert.False(audio.EAT_ITEM.isPlaying);

        audio.PlayWaveAudio();
        // A second call while the wave sound plays prints no second play line.
        audio.PlayWaveAudio();
        Assert.Single(output.ToString().Split('\n'), line => line == "[sound] play WAVE_AUDIO");
    }
}
