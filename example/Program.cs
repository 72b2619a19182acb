// Does the Unity host's part for the scripts in src/: builds the objects of each scene (scenes are
// not written here), loads scene 0, then takes one command a line: click NAME, enter NAME,
// exit NAME, wait SECONDS.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Reads until standard input ends, when ReadLine returns null.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Scenes 1 and 2 share one builder, with and without the AI. Builders must be registered
    /// before Load, which looks the index up, runs the builder and then calls Awake on the scripts
    /// of active objects.
    /// </summary>
    public static void Start()
    {
        Engine.Register(0, Menu);
        Engine.Register(1, () => Board(true));
        Engine.Register(2, () => Board(false));
        Engine.Register(3, Tutorial1);
        Engine.Register(4, Tutorial2);
        Engine.Load(0);
    }

    public static void Command(string line)
    {
        // Trim stops leading blanks from making an empty first word, and the two-part limit keeps
        // the name whole: "click cell 4 7" gives "cell 4 7".
        var words = line.Trim().Split(' ', 2);
        var message = words[0] switch { "click" => "OnMouseDown", "enter" => "OnMouseEnter", "exit" => "OnMouseExit", _ => null };
        // Send reports only a missing name; an object that is hidden or has its collider off is
        // just not reached.
        if (message != null && words.Length == 2)
        {
            if (!Engine.Send(words[1], message))
            {
                Console.WriteLine("no object named " + words[1]);
            }
            // The frames that carry out what the command started: the move, the AI's answer, a scene load.
            Engine.Wait(0.2f);
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
        {
            // The number is read with a dot as decimal mark. Frames run while elapsed ms stay
            // below seconds*1000-1, so 2.9 gives 29 frames of 100 ms.
            Engine.Wait(seconds);
        }
        else if (words[0] != "")
        {
            // A blank line splits to one empty word and prints nothing; "click" without a name
            // lands here.
            Console.WriteLine("unknown command: " + line);
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, bool collider = false)
    {
        // Built inactive, the object is skipped by Find, Send, Awake and Update until it and every
        // parent above it are active.
        var made = new GameObject(name, parent, active);
        if (collider)
        {
            // Send reaches only objects with an enabled collider.
            made.AddComponent<BoxCollider2D>();
        }
        return made;
    }

    static T Button<T>(string name, GameObject parent = null) where T : MonoBehaviour, new()
    {
        return Make(name, parent, true, true).AddComponent<T>();
    }

    static GameObject[] Hidden(string name, int count)
    {
        var made = new GameObject[count];
        for (int k = 0; k < count; k++)
        {
            // Hidden("hong", 9) gives "hong 0" to "hong 8".
            made[k] = Make(name + " " + k, active: false);
        }
        return made;
    }

    static void Menu()
    {
        var begin = Make("Begin").AddComponent<Begin>();
        begin.CA = Make("CA");
        // The buttons below are children of QP, so they can't be clicked until it is shown.
        begin.QP = Make("QP", active: false);
        Button<playAI>("playAI", begin.QP);
        Button<oneplay>("oneplay", begin.QP);
        Button<gotohelp>("gotohelp", begin.QP);
        var music = Button<Music>("Music", begin.QP);
        music.fa = Make("fa", begin.QP, false);
        music.gameObject.AddComponent<AudioSource>().Play();
    }

    static void Board(bool withAI)
    {
        // With the AI this object starts hidden, so its scripts get no Awake at load and no Update
        // until it is shown.
        var manager = Make("gamemanger", active: !withAI).AddComponent<gamemanger>();
        manager.withAI = withAI;
        // Prefabs stay out of the scene list; Find and Send see only their copies.
        manager.tishi = Engine.Prefab("tishi");
        manager.xwin = Engine.Prefab("xwin");
        manager.owin = Engine.Prefab("owin");
        manager.ping = Engine.Prefab("ping");
        manager.hong = Hidden("hong", 9);
        manager.lan = Hidden("lan", 9);
        manager.list = new GameObject[81];
        GameObject x = Engine.Prefab("x"), o = Engine.Prefab("o");
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                var cell = Button<play>($"cell {i} {j}");
                // Column becomes x and row becomes negative y: cell 4 7 sits at (7, -4), as its
                // placement line prints.
                cell.transform.position = new Vector3(j, -i, 0);
                cell.i = i;
                cell.j = j;
                cell.x = x;
                cell.o = o;
                cell.bian = Make($"bian {i} {j}", active: false);
                // Both are true for two players and false against the AI.
                cell.isx = cell.canbedown = !withAI;
                // Row-major: cell 4 7 is entry 43.
                manager.list[i * 9 + j] = cell.gameObject;
            }
        }
        var back = Button<backtomin>("backtomin");
        back.yesorno = Make("yesorno", active: false);
        foreach (var isyes in new[] { true, false })
        {
            var button = Button<ysorno>(isyes ? "ysorno true" : "ysorno false", back.yesorno);
            button.isyes = isyes;
            button.tuichu = back.yesorno;
        }
        if (withAI)
        {
            var me = Make("me");
            var t = Make("t", active: false);
            foreach (var isfirst in new[] { true, false })
            {
                var button = Button<first>(isfirst ? "first true" : "first false", me);
                button.isfirst = isfirst;
                button.gamemanger = manager.gameObject;
                button.t = t;
                button.me = me;
            }
            for (int hard = 1; hard <= 3; hard++)
            {
                var button = Button<choose>("choose " + hard, t);
                button.hard = hard;
                button.gamemanger = manager.gameObject;
                button.t = t;
            }
        }
    }

    static void Tutorial1()
    {
        var help = Button<Help>("Help");
        help.helplist = Hidden("helplist", 6);
        help.o = Make("o", active: false);
        var cell = Button<play1>("play1 true");
        var next = Button<play1>("play1 false");
        // Send still finds this object by name, but reaches none of its scripts while the collider
        // is off.
        next.GetComponent<BoxCollider2D>().enabled = false;
        help.Help2 = next.gameObject;
        cell.is1 = true;
        cell.x = next.x = Engine.Prefab("x");
        cell.Help = next.Help = help.gameObject;
    }

    static void Tutorial2()
    {
        var help = Button<Help2>("Help2");
        help.helplist = Hidden("helplist", 6);
        var cell = Button<ceshi>("ceshi 1");
        var what = Button<ceshi>("ceshi 2");
        what.GetComponent<BoxCollider2D>().enabled = false;
        help.what = what.gameObject;
        cell.is1 = true;
        cell.x = what.x = Engine.Prefab("x");
        cell.Help = what.Help = help.gameObject;
    }
}
