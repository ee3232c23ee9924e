/*
 * Main loads the scene, then loops one Host.Step per frame, collecting that frame's keys first.
 * Redirected input gives one character per frame and ends the program when it runs out. A terminal
 * gives whatever Space and Enter presses arrived during a sleep of one frame. Screen reads every
 * value through GameScene's statics on each call, so its line follows the new objects after a
 * reload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The host's part: opens the scene, runs it at 60 frames a second from the keyboard and prints,
/// twice a second, one line of what the screen shows. The player's log goes to standard error.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The invariant culture keeps the printed numbers in the 0.00 form with a dot on any
        // machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Load(GameScene.Name, GameScene.Build);
        bool redirected = Console.IsInputRedirected;
        for (int frame = 1; ; frame++)
        {
            var keys = new List<KeyCode>();
            if (redirected)
            {
                //one character a frame: space, newline for enter, anything else for no key
                int c = Console.In.Read();
                if (c < 0)
                {
                    // End of input is the only way out of the loop.
                    return;
                }
                // A carriage return from CRLF input counts as no key but still uses up a frame.
                if (c == ' ')
                {
                    keys.Add(KeyCode.Space);
                }
                else if (c == '\n')
                {
                    keys.Add(KeyCode.Return);
                }
            }
            else
            {
                // 1000 / 60 is 16 ms in integer division, a little under the 1/60 s a frame stands
                // for.
                Thread.Sleep(1000 / Application.targetFrameRate);
                while (Console.KeyAvailable)
                {
                    ConsoleKey key = Console.ReadKey(true).Key;
                    if (key == ConsoleKey.Spacebar)
                    {
                        keys.Add(KeyCode.Space);
                    }
                    else if (key == ConsoleKey.Enter)
                    {
                        keys.Add(KeyCode.Return);
                    }
                }
            }
            Host.Step(keys.ToArray());
            if (frame % 30 == 0)
            {
                // Host time, not wall time: frame 30 at 1/60 s prints as "   0.5s".
                Console.WriteLine($"{frame * Time.deltaTime,6:0.0}s " + Screen());
            }
        }
    }

    static string Screen()
    {
        GameController gc = GameScene.controller;
        Transform cam = gc.cameraInUse.transform;
        // The volume's first setting must be the DepthOfField, or this cast throws.
        float focus = ((DepthOfField)gc.m_Volume.settings[0]).focusDistance;
        // Reports the side whose HeadController is disabled, checking left first, and "-" while
        // both run.
        string limp = !gc.left.enabled ? "left" : !gc.right.enabled ? "right" : "-";
        return $"L{Pos(gc.head1.activeSelf ? gc.head1 : gc.fakeHead1)} R{Pos(gc.head2.activeSelf ? gc.head2 : gc.fakeHead2)}"
            + $" hits {gc.left.rightCount}:{gc.right.leftCount} cam{Pos(cam.gameObject)} pitch {cam.rotation.eulerAngles.x:0.0}"
            + $" focus {focus:0.00} overlay {gc.backgroundColor.color.a:0.00} planes {gc.plane1.transform.position.y:0.00}"
            + $" water {gc.wc.waterSpeed:0.00} text {Alpha(gc.text1)}/{Alpha(gc.text2)} join {Alpha(GameScene.leftJoin.gameObject)}/{Alpha(GameScene.rightJoin.gameObject)}"
            + $" end {Alpha(GameScene.endText.gameObject)} limp {limp}";
    }

    static string Pos(GameObject go)
    {
        Vector3 p = go.transform.position;
        return $"({p.x:0.00},{p.y:0.00},{p.z:0.00})";
    }

    static string Alpha(GameObject go)
    {
        // Inactive texts print as off rather than their last alpha.
        return go.activeSelf ? go.GetComponent<Text>().color.a.ToString("0.00") : "off";
    }
}
