/*
 * Standard error, where Debug.Log writes, is captured per test, so a test can look for lines such
 * as played clips. The helpers build on one another in order: Scene, then Started, Joined and
 * Ended, each adding key presses and frames to the last. Every test starts from one of them, then
 * reads fields on the controller, heads, texts and water. Some tests first set counts or positions
 * directly to reach a state in fewer frames.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

// One scene and one console at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene through the host's frame step and checks what the scripts computed.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each log holds only that test's output.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Debug.Log writes to Console.Error on each call, so clip plays and other log lines land
        // here.
        System.Console.SetError(log);
    }

    static GameController Scene()
    {
        // Loading again tears down whatever scene an earlier test left: OnDestroy for woken
        // scripts, then every object cleared.
        Host.Load(GameScene.Name, GameScene.Build);
        return GameScene.controller;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Host.Step();
        }
    }

    //after the start key, once the real heads have started
    static GameController Started()
    {
        GameController gc = Scene();
        Host.Step(KeyCode.Space);
        // The host wakes and starts scripts only in later steps, so these frames let the newly
        // shown heads run before a test presses join keys.
        Frames(2);
        return gc;
    }

    static GameController Joined()
    {
        GameController gc = Started();
        // Space joins the left side, then Return joins the right, each key in its own frame.
        Host.Step(KeyCode.Space);
        Host.Step(KeyCode.Return);
        return gc;
    }

    //the left head leads past hitTimes after the overlay has faded in
    static GameController Ended()
    {
        GameController gc = Joined();
        // 240 frames is four seconds at the host's fixed 1/60 s.
        Frames(240);
        gc.left.rightCount = 3;
        Frames(1);
        gc.left.rightCount = gc.hitTimes + 1;
        Frames(1);
        return gc;
    }

    static float X(GameObject go) => go.transform.position.x;

    static void InSwing(GameObject head, GameObject fake, HeadController hc)
    {
        // For example, the left head, with its fake head at -1.15 and rangeX 0.15, must stay
        // within -1.31 to -0.99.
        Assert.InRange(X(head), X(fake) - hc.rangeX - 0.01f, X(fake) + hc.rangeX + 0.01f);
    }

    [Fact]
    public void AKeyStartsTheRound()
    {
        GameController gc = Scene();
        Frames(30);
        Assert.True(gc.fakeHead1.activeSelf && gc.fakeHead2.activeSelf);
        Assert.False(gc.head1.activeSelf || gc.head2.activeSelf);
        Assert.InRange(gc.backgroundColor.color.a, 0.8f, 0.9f);
        Vector3 target = gc.cameraTarget.transform.position;
        float before = Vector3.Distance(gc.cameraInUse.transform.position, target);

        // Return starts the round as well as Space.
        Host.Step(KeyCode.Return);
        Frames(30);
        Assert.False(gc.fakeHead1.activeSelf || gc.fakeHead2.activeSelf || gc.text1.activeSelf || gc.text2.activeSelf);
        Assert.True(gc.head1.activeSelf && gc.head2.activeSelf);
        // 30 frames must close at least a fifth of the camera's distance to the target.
        Assert.True(Vector3.Distance(gc.cameraInUse.transform.position, target) < before * 0.8f);
        Assert.True(((DepthOfField)gc.m_Volume.settings[0]).focusDistance > 0.5f);
    }

    [Fact]
    public void EachSideJoinsThenThrustsAndComesBack()
    {
        GameController gc = Started();
        Frames(20);
        float alpha = GameScene.leftJoin.color.a;
        Frames(1);
        // The join text's alpha changes from frame to frame while that side waits.
        Assert.NotEqual(alpha, GameScene.leftJoin.color.a);

        float x = X(gc.head1);
        Host.Step(KeyCode.Space);
        Frames(1);
        // The joining press must not also thrust: the head stays within 0.05 of where it was.
        Assert.InRange(X(gc.head1), x - 0.05f, x + 0.05f);
        Assert.Equal(0, GameScene.leftJoin.color.a);
        Assert.True(GameScene.rightJoin.color.a > 0);

        Host.Step(KeyCode.Return);
        Frames(1);
        Assert.Equal(0, GameScene.rightJoin.color.a);
        x = X(gc.head1);
        Host.Step(KeyCode.Space);
        Frames(1);
        // The next press thrusts the left head more than 0.4 toward +x; the right head thrusts
        // toward -x.
        Assert.True(X(gc.head1) > x + 0.4f);
        x = X(gc.head2);
        Host.Step(KeyCode.Return);
        Frames(1);
        Assert.True(X(gc.head2) < x - 0.4f);

        Frames(60);
        InSwing(gc.head1, gc.fakeHead1, gc.left);
        InSwing(gc.head2, gc.fakeHead2, gc.right);
    }

    [Fact]
    public void AHitCountsPlaysAClipAndBlocksThrustUntilBack()
    {
        GameController gc = Joined();
        Vector3 home = gc.left.body.transform.position;
        // Touching a head with its own body must not count as a hit.
        gc.left.body.transform.position = gc.head1.transform.position;
        Frames(1);
        gc.left.body.transform.position = home;
        Assert.Equal(0, gc.left.rightCount);

        Hit(gc.right, KeyCode.Return, gc.left.body, -1);
        Hit(gc.left, KeyCode.Space, gc.right.body, 1);
        Assert.Equal(1, gc.right.leftCount);
        Assert.Equal(1, gc.left.rightCount);
        Assert.Contains("Hit the right one", log.ToString());

        //a head hit at rest gets control back too
        Frames(30);
        Hit(gc.right, KeyCode.Return, gc.left.body, -1, false);
        Hit(gc.left, KeyCode.Space, gc.right.body, 1, false);
    }

    /// <summary>
    /// forward is +1 for a head that thrusts toward +x and -1 for one toward -x; thrustFirst false
    /// hits a head at rest.
    /// </summary>
    void Hit(HeadController hc, KeyCode key, GameObject enemy, float forward, bool thrustFirst = true)
    {
        Host.Step(thrustFirst ? new[] { key } : new KeyCode[0]);
        Frames(1);
        Vector3 home = enemy.transform.position;
        enemy.transform.position = hc.transform.position;
        Frames(1);
        // Moved back after one frame: the host reports a contact only when it begins, so the next
        // hit needs the spheres apart first.
        enemy.transform.position = home;
        AudioClip clip = hc.GetComponent<AudioSource>().clip;
        Assert.Contains(clip, hc.hitSoundEffects);
        Assert.Contains("play " + clip.name, log.ToString());

        float x = X(hc.gameObject);
        Host.Step(key);
        Frames(1);
        // Straight after a hit a press moves the head less than 0.2 forward; 30 frames later it
        // thrusts over 0.4 again.
        Assert.True((X(hc.gameObject) - x) * forward < 0.2f);
        Frames(30);
        x = X(hc.gameObject);
        Host.Step(key);
        Frames(1);
        Assert.True((X(hc.gameObject) - x) * forward > 0.4f);
    }

    [Fact]
    public void HitsStepTheCameraTowardTheLeaderAndRaiseThePlanes()
    {
        GameController gc = Started();
        Vector3 start = gc.cameraTarget.transform.position;
        Vector3 end = gc.cameraEnds.transform.position;
        gc.left.rightCount = 2;
        // 1200 frames, 20 s, let things settle: the expected camera height is 0.8 + 1.8 * 2 / 5 =
        // 1.52 and plane1's height is -0.8 + 3.43 * 2 / 5 = 0.572.
        Frames(1200);
        Vector3 cam = gc.cameraInUse.transform.position;
        Assert.InRange(cam.y - (start.y + (end.y - start.y) * 2 / gc.hitTimes), -0.01f, 0.01f);
        Assert.True(cam.x < start.x - 0.5f);
        Assert.InRange(gc.plane1.transform.position.y - (-0.8f + 3.43f * 2 / gc.hitTimes), -0.01f, 0.01f);

        //a tie keeps the lean
        gc.right.leftCount = 2;
        Frames(300);
        Assert.True(X(gc.cameraInUse) < start.x - 0.5f);

        // At 3 to 2 for the right side the camera swings past the start toward +x.
        gc.right.leftCount = 3;
        Frames(600);
        Assert.True(X(gc.cameraInUse) > start.x + 0.5f);
    }

    [Fact]
    public void PastHitTimesTheLoserGoesLimpAndTheWaterCalms()
    {
        GameController gc = Ended();
        Assert.False(gc.right.enabled);
        Assert.False(gc.head2.GetComponent<Rigidbody>().isKinematic);
        Assert.True(gc.left.enabled);

        float lowest = float.MaxValue;
        for (int i = 0; i < 600; i++)
        {
            Frames(1);
            lowest = System.Math.Min(lowest, gc.head2.transform.position.y);
        }
        Vector3 body = gc.right.body.transform.position;
        // The loser falls at least 0.5 below its body, but the joint keeps it within 3.
        Assert.True(lowest < body.y - 0.5f);
        Assert.True(Vector3.Distance(gc.head2.transform.position, body) < 3);
        Assert.Equal(0, gc.left.rangeY);
        Assert.Equal(0.1f, gc.left.rangeX);
        Assert.Equal(0.05f, gc.left.rangeZ);
        Assert.Equal(0.15f, gc.wc.waterSpeed);

        float x = X(gc.head1);
        // After the end the winner's key no longer thrusts, and the end text's alpha keeps
        // changing.
        Host.Step(KeyCode.Space);
        Frames(1);
        Assert.InRange(X(gc.head1), x - 0.05f, x + 0.05f);
        float alpha = GameScene.endText.color.a;
        Frames(1);
        Assert.NotEqual(alpha, GameScene.endText.color.a);
    }

    [Fact]
    public void OnceTheWaterSettlesAKeyFadesOutAndRebuildsTheScene()
    {
        GameController gc = Ended();
        float overlay = gc.backgroundColor.color.a;
        // Before the water settles, a key leaves the overlay unchanged for 60 frames.
        Host.Step(KeyCode.Space);
        Frames(60);
        Assert.Equal(overlay, gc.backgroundColor.color.a);

        Frames(300);
        Host.Step(KeyCode.Space);
        Frames(120);
        // 120 frames after the key the old scene still runs while the overlay fades in; the
        // rebuild comes within the next 120.
        Assert.Same(gc, GameScene.controller);
        Assert.True(gc.backgroundColor.color.a > overlay + 0.5f);
        Frames(120);
        Assert.NotSame(gc, GameScene.controller);
        // One more frame for the new controller's scripts to wake and start.
        Frames(1);
        Assert.False(GameScene.controller.ifGameStarted);
        Assert.True(GameScene.controller.fakeHead1.activeSelf);
        Assert.False(GameScene.controller.head1.activeSelf);
    }

    [Fact]
    public void WaterFeedsItsMaterialEachFrame()
    {
        GameController gc = Scene();
        Frames(61);
        Material mat = gc.wc._mat;
        Assert.InRange(mat.GetVector("_NoiseOffset").y - gc.wc.waterSpeed, -0.001f, 0.001f);
        Assert.Equal(gc.wc.tess, mat.GetFloat("_Tess"));
        Assert.Equal(gc.wc.noiseScale, mat.GetFloat("_NoiseScale"));
    }

    [Fact]
    public void JointPullsAStretchedHeadInAndPushesACompressedOneOut()
    {
        GameController gc = Started();
        // With its script off and its body dynamic, only the joint and gravity move the head.
        gc.left.enabled = false;
        Rigidbody rb = gc.head1.GetComponent<Rigidbody>();
        rb.isKinematic = false;
        Vector3 body = gc.left.body.transform.position;
        gc.head1.transform.position = body + new Vector3(-2, 0, 0);
        Frames(1);
        // Placed 2 left of its body the head is pulled right; placed 0.1 left it is pushed further
        // left.
        Assert.True(rb.velocity.x > 0);

        rb.velocity = new Vector3();
        gc.head1.transform.position = body + new Vector3(-0.1f, 0, 0);
        Frames(1);
        Assert.True(rb.velocity.x < 0);
    }
}
