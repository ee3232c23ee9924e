/*
 * Build makes the controller first and then every other object, setting each script's values and
 * pointing the scripts at the controller and, for the end text, at the water too. Place, Head and
 * the text helpers do the repeated setup. Place sets a position and pitch. Head makes a head with
 * its body, joint, sounds and script. The text helpers make white texts with their effect. The
 * static fields are how Program and the tests reach the objects afterwards, and each Build
 * overwrites them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one scene, built in code as the scene file would hold it: the objects, tags, links and
/// inspector values. The host builds it again on every replay.
/// </summary>
public static class GameScene
{
    public const string Name = "Main";

    //what the screen shows
    public static GameController controller;
    public static Text leftJoin;
    public static Text rightJoin;
    public static Text endText;

    public static void Build()
    {
        // The host wakes scripts only in a later Host.Step, so every field set below is in place
        // before any Awake or Start reads it.
        GameController gc = new GameObject("GameController").AddComponent<GameController>();
        controller = gc;
        gc.text1 = StartText("Press space");
        gc.text2 = StartText("Press enter");

        gc.cameraInUse = Place(new GameObject("Main Camera"), 0, -0.6f, -5.5f, -4);
        // The tests expect the camera's height to step from this marker's 0.8 toward CameraEnds'
        // 2.6 by count / hitTimes, so 0.36 a hit with hitTimes 5.
        gc.cameraTarget = Place(new GameObject("CameraTarget"), 0, 0.8f, -4.5f, 8);
        gc.cameraEnds = Place(new GameObject("CameraEnds"), 0, 2.6f, -3.5f, 30);
        gc.smoothSpeedBegin = 0.01f;
        gc.hitTimes = 5;

        // Shown before the round starts; the tests treat each fake head's x as the centre of its
        // real head's swing, within rangeX.
        gc.fakeHead1 = Place(new GameObject("FakeHeadLeft"), -1.15f, 0.1f, 0, 0);
        gc.fakeHead2 = Place(new GameObject("FakeHeadRight"), 1.15f, 0.1f, 0, 0);
        gc.left = Head("HeadLeft", "EnemyLeft", false, -1.15f, 0, -0.25f, gc);
        gc.right = Head("HeadRight", "EnemyRight", true, 0.95f, 0.2f, 0.25f, gc);
        gc.head1 = gc.left.gameObject;
        gc.head2 = gc.right.gameObject;
        gc.head1.AddComponent<IfHitTheOtherPlayer>();

        // The tests expect plane1 to rise from y -0.8 by 3.43 * count / hitTimes, for example to
        // 0.572 at 2 hits.
        gc.plane1 = Place(new GameObject("Plane1"), -3, -0.8f, 3, 0);
        gc.plane2 = Place(new GameObject("Plane2"), 0, -0.8f, 4, 0);
        gc.plane3 = Place(new GameObject("Plane3"), 3, -0.8f, 5, 0);
        gc.backgroundColor = new GameObject("Background").AddComponent<Image>();
        // Starts opaque; the tests read its alpha as the overlay, which has faded to between 0.8
        // and 0.9 after 30 frames.
        gc.backgroundColor.color = new Color(0, 0, 0, 1);

        gc.wc = new GameObject("Water").AddComponent<WaveControl>();
        gc.wc._mat = new Material { name = "Water" };
        gc.wc.tess = 8;
        gc.wc.noiseScale = 0.3f;
        gc.wc.waterSpeed = 0.4f;
        gc.wc.gameController = gc;

        leftJoin = JoinText("Left: press space", false, gc.left, gc);
        rightJoin = JoinText("Right: press enter", true, gc.right, gc);

        endText = NewText("Press space or enter to replay");
        TextEffectEnd end = endText.gameObject.AddComponent<TextEffectEnd>();
        end.speed = 1;
        end.wc = gc.wc;
        end.gc = gc;
    }

    static GameObject Place(GameObject go, float x, float y, float z, float pitch)
    {
        go.transform.position = new Vector3(x, y, z);
        go.transform.rotation = Quaternion.Euler(pitch, 0, 0);
        return go;
    }

    //a head on its swing, and the body it hangs from once limp
    static HeadController Head(string name, string tag, bool isRight, float x, float offset, float bodyX, GameController gc)
    {
        GameObject body = Place(new GameObject(name + "Body"), bodyX, 0.1f, 0, 0);
        body.tag = tag;
        body.AddComponent<SphereCollider>().radius = 0.2f;

        GameObject head = Place(new GameObject(name), x, 0, 0, 0);
        head.tag = tag;
        // Kinematic so that gravity and forces leave it to its script; the tests see the losing
        // head turned non-kinematic and falling.
        head.AddComponent<Rigidbody>().isKinematic = true;
        head.AddComponent<AudioSource>();
        head.AddComponent<SphereCollider>().radius = 0.25f;
        // The tests see this joint pull a stretched head back toward its body and push a
        // compressed one out.
        head.AddComponent<DistanceJoint3D>().neighbor = body.transform;

        HeadController hc = head.AddComponent<HeadController>();
        hc.isThisRightOne = isRight;
        // The tests expect a head's x to stay within rangeX of its fake head; after a win the
        // winner's three ranges become 0.1, 0 and 0.05.
        hc.rangeX = 0.15f;
        hc.rangeY = -0.1f;
        hc.rangeZ = 0.4f;
        hc.speed = 1.5f;
        hc.offset = offset;
        hc.gc = gc;
        hc.body = body;
        //blank placeholders for the hit sounds
        hc.hitSoundEffects = new AudioClip[5];
        for (int i = 0; i < hc.hitSoundEffects.Length; i++)
        {
            hc.hitSoundEffects[i] = new AudioClip { name = "hit" + (i + 1) };
        }
        return hc;
    }

    static Text NewText(string name)
    {
        Text text = new GameObject(name).AddComponent<Text>();
        text.color = new Color(1, 1, 1, 1);
        return text;
    }

    static GameObject StartText(string name)
    {
        Text text = NewText(name);
        text.gameObject.AddComponent<TextEffect>().speed = 0.8f;
        return text.gameObject;
    }

    static Text JoinText(string name, bool isRight, HeadController hc, GameController gc)
    {
        Text text = NewText(name);
        TextEffectPlayer effect = text.gameObject.AddComponent<TextEffectPlayer>();
        effect.speed = 1.5f;
        effect.isThisRight = isRight;
        effect.hc = hc;
        effect.gc = gc;
        effect.child = new GameObject(name + " key");
        return text;
    }
}
