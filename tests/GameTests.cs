// The jobs, played through the scene that example/ builds; the engine is static, so one class.
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

public class GameTests
{
    readonly GameManager game;
    readonly Transform[] handles, targets;
    readonly Vector3 empty = new Vector3(1, 1, 0);

    public GameTests()
    {
        // Reseeds Random so each test gets the same target layout; xUnit builds a new instance,
        // and so a new scene, for every test.
        Random.InitState(1);
        Program.BuildScene();
        game = GameManager.Instance;
        handles = Program.Drawer.vertices;
        targets = Program.Outline.vertices;
        Program.Play("0");
    }

    static void Press(Vector3 world)
    {
        var pixel = Camera.main.WorldToScreenPoint(world);
        Program.Play($"{pixel.x} {pixel.y}");
    }

    /// <summary>
    /// Presses on the handle, where the engine finds its solid collider, moves it while held, then
    /// releases for one frame.
    /// </summary>
    static void Drag(Transform handle, Vector3 to)
    {
        Press(handle.position);
        Press(to);
        Program.Play("0");
    }

    /// <summary>
    /// Drops each handle on its own target, then waits 0.6 s, 36 frames, past the half-second fill.
    /// </summary>
    void Complete()
    {
        for (int i = 0; i < 3; i++)
        {
            Drag(handles[i], targets[i].position);
        }
        Program.Play("0.6");
    }

    /// <summary>
    /// Sets score and damage, then runs one frame with the timer at zero.
    /// </summary>
    string TimeOut(int score, float damage = 0)
    {
        game.score = score;
        game.Damage = damage;
        game.timer = 0;
        return Program.Play("0");
    }

    /// <summary>
    /// Instantiate adds each spawned copy to Engine.Scene, so a new sound counts one more here and
    /// LastParticles reads the newest copy.
    /// </summary>
    static int Sounds() => Engine.Scene.Count(g => g.GetComponent<SoundPlayer>() != null);

    static Color LastParticles() => Engine.Scene.Select(g => g.GetComponent<ParticleSystem>()).Last(p => p != null).startColor;

    bool Filled(int i) => targets[i].GetComponent<TargetVert>().isFilled;

    [Fact]
    public void LoadingTheSceneBeginsTheFirstRound()
    {
        var colors = ColorManager.Instance;
        var palette = colors.currentPalette;
        Assert.Equal(new[] { palette.color2, palette.color1, palette.color3, palette.color3, palette.color3, palette.color1 },
            new[] { colors.background.color, colors.MeshMat.colors["_Color"], colors.targetHighLight.colors["_Color"], colors.HandleMat.colors["_Color"], colors.TimerText.color, colors.ScoreText.color });
        // Every target lies inside the 1600 by 900 screen, and the triangle's perimeter exceeds 30
        // world units.
        Assert.All(targets, t => Assert.True(Camera.main.WorldToScreenPoint(t.position) is { x: >= 0 and <= 1600, y: >= 0 and <= 900 }));
        Assert.True(Enumerable.Range(0, 3).Sum(i => Vector3.Distance(targets[i].position, targets[(i + 1) % 3].position)) > 30);
        Assert.StartsWith("timer 9 score 0 |", Program.Screen());
    }

    [Fact]
    public void ADraggedHandleSnapsOntoATargetAndFillsItAfterHalfASecond()
    {
        var before = handles.Select(h => h.position).ToArray();
        // The mouse stays held from this press into the next Drag, and the engine picks a collider
        // only on a fresh press, so that drag moves nothing.
        Press(new Vector3(-10, 8, 0));
        Drag(handles[0], empty);
        Assert.Equal(before, handles.Select(h => h.position));
        Drag(handles[1], empty);
        Assert.Equal(empty, handles[1].position);
        var sounds = Sounds();
        // Dropped 0.3 off the target, inside the 1.0 that the two radii allow, so the trigger
        // fires and the handle ends exactly on the target.
        Drag(handles[0], targets[0].position + new Vector3(0.3f, 0, 0));
        Assert.Equal(targets[0].position, handles[0].position);
        Assert.Equal(sounds + 1, Sounds());
        Assert.Equal(ColorManager.Instance.currentPalette.color3, LastParticles());
        // The fill lands between 0.4 and 0.6 s after the drop.
        Program.Play("0.4");
        Assert.False(Filled(0));
        Program.Play("0.2");
        Assert.True(Filled(0) && !Filled(1) && !Filled(2));
        Drag(handles[0], empty);
        Assert.Equal(targets[0].position, handles[0].position);
    }

    [Fact]
    public void CompletingTheTriangleScoresAndStartsANewRound()
    {
        var before = targets.Select(t => t.position).ToArray();
        var scoreColor = game.scoreText.color;
        Complete();
        Assert.Equal(10, game.score);
        Assert.Equal(scoreColor, LastParticles());
        Assert.NotEqual(before, targets.Select(t => t.position));
        Assert.All(targets, t => Assert.Null(t.GetComponent<FixedJoint2D>().connectedBody));
        Assert.False(Filled(0) || Filled(1) || Filled(2));
        Assert.True(game.timer > 9);
        Program.Play("5");
        // A second round, completed 5 s later, adds only 5.
        Complete();
        Assert.Equal(15, game.score);
    }

    [Fact]
    public void TheTimerCountsDownFasterAsTheScoreGrows()
    {
        // At score 0 one second moves the shown timer from 9 to 8; at score 1000 it moves it from
        // 10 to 4.
        Assert.StartsWith("timer 8 score 0 |", Program.Play("1"));
        game.score = 1000;
        game.timer = 10;
        Assert.StartsWith("timer 4 score 1000 |", Program.Play("1"));
    }

    [Fact]
    public void TimingOutDamagesOnlyFromAScoreOfTen()
    {
        var sounds = Sounds();
        // A timeout at score 0 plays a sound but does no damage; at score 10 it brings damage to
        // about 0.4 and keeps the score.
        TimeOut(0);
        Assert.Equal(sounds + 1, Sounds());
        Assert.Equal(0, game.Damage);
        TimeOut(10);
        Assert.InRange(game.Damage, 0.39f, 0.4f);
        Assert.Equal(10, game.score);
        Assert.True(game.timer > 9);
        Program.Play("2");
        // Two seconds later damage has fallen to about 0.3, and the aberration intensity equals
        // it.
        Assert.InRange(game.Damage, 0.29f, 0.31f);
        game.volume.profile.TryGet(out ChromaticAberration aberration);
        Assert.Equal(game.Damage, aberration.intensity.value);
    }

    [Fact]
    public void DamagePastOneEndsTheGameUntilTheTriangleIsCompleted()
    {
        // A timeout at score 30 with 0.9 damage ends the game, showing final and top score 30.
        Assert.StartsWith("game over 30 top: 30 |", TimeOut(30, 0.9f));
        Assert.False(game.timerText.gameObject.activeSelf || game.scoreText.gameObject.activeSelf);
        Complete();
        Assert.StartsWith("timer 9 score 0 |", Program.Screen());
        Assert.Equal(0, game.Damage);
        Assert.True(game.timerText.gameObject.activeSelf && game.scoreText.gameObject.activeSelf);
        Assert.StartsWith("game over 20 top: 30 |", TimeOut(20, 0.9f));
    }

    [Fact]
    public void TheMeshFollowsTheHandlesAndTheOutlineTheTargets()
    {
        var mesh = Program.Drawer.GetComponent<MeshFilter>().mesh;
        Drag(handles[1], empty);
        Assert.Equal(handles.Select(h => h.position), mesh.vertices);
        var outline = Program.Outline.GetComponent<LineRenderer>();
        float Gap() => Enumerable.Range(0, 3).Sum(i => Vector3.Distance(outline.positions[i], targets[i].position));
        var gap = Gap();
        Program.Play("0");
        // One frame closes 5 to 10 percent of the outline's gap to the targets; two more seconds
        // close over 99 percent.
        Assert.InRange(Gap(), gap * 0.9f, gap * 0.95f);
        Program.Play("2");
        Assert.True(Gap() < gap * 0.01f);
    }
}
