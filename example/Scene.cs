/*
 * Builds, by name, the object tree that the game's scripts look up, puts all the game's components
 * on one "Game" object and hands them the heads, locations and sound clips. Type then drives one
 * key through the frame loop, and Print reads the screen back from the objects' state alone. Each
 * made object is also kept in s_objects under its name, so Print and the helpers reach it without
 * a search. Build must run first: it clears the frame loop and the registry, and Type and Print
 * depend on the arrays and entries it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part and no more: builds the objects that a scene would hold, by the
/// names that the scripts look up, types keys between frames and reads the screen back from the
/// objects. No game logic lives here.
/// </summary>
public static class Scene
{
    /// <summary>
    /// About two seconds of frames, so that state changes and jingle fades finish.
    /// </summary>
    public const int FramesPerKey = 120;

    /// <summary>
    /// Head i is made under Survivors[i] and printed under it, so this order matches the player
    /// index the tests pass to Survivor.
    /// </summary>
    public static readonly string[] Survivors = { "hunter", "handyman", "lumberjack", "scavenger" };
    /// <summary>
    /// Index order matters: Build marks indices 5 and up as night places, so "guard", "camp at
    /// night" and "hide in the wreck" are nocturnal.
    /// </summary>
    public static readonly string[] Places = { "wood", "hunting", "barricade", "camp", "wreck", "guard", "camp at night", "hide in the wreck" };
    /// <summary>
    /// Position i matches global_resource(i+1) and global_resource_count(i+1); likewise Items
    /// matches global_item and item children, and Conditions matches the condition children.
    /// </summary>
    private static readonly string[] Resources = { "medicine", "food", "wood", "bullets" };
    private static readonly string[] Items = { "hatchet", "rifle" };
    private static readonly string[] Conditions = { "bitten", "frostbite", "hunger" };

    /// <summary>
    /// A later Make of the same name replaces the entry: children such as "picture" or "item1"
    /// repeat per location or head, so Print reaches those through FindChild instead.
    /// </summary>
    private static readonly Dictionary<string, GameObject> s_objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Filled by Build in Survivors and Places order, handed to GamePrepare and read back by Print.
    /// </summary>
    private static Transform[] s_heads;
    private static UILocation[] s_locations;

    public static Game Build()
    {
        // Frames.Clear drops every object, coroutine and key, so a second Build within one test
        // starts a fresh scene; the static registry needs its own clear.
        Frames.Clear();
        s_objects.Clear();

        // Camera.main only finds an active object with this tag that carries a Camera.
        Make("camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
        GameObject story = Make("story");
        Make("story_picture", story).AddComponent<Image>();
        Make("story_text", story).AddComponent<Text>();
        // Each gets a MeshRenderer so that Print can read its enabled flag and material colour.
        foreach (string name in new[] { "BackgroundDay", "BackgroundNight", "BackgroundFireOpen", "BackgroundFireClose",
            "BackgroundBarricadeConstructed", "BackgroundBarricadeBroken", "global_item1", "global_item2" })
            Make(name).AddComponent<MeshRenderer>();
        // Slots are numbered 1 to 4 to match Resources; the "order" prefix lets Print tell a head
        // in the ordering row from one in a location's head slot.
        for (int i = 1; i <= 4; i++)
        {
            Make("global_resource" + i).AddComponent<MeshRenderer>();
            Make("global_resource_count" + i).AddComponent<Text>();
            Make("order_head_slot" + i);
        }
        Make("hud_day").AddComponent<Text>();
        Make("DynamicSnow").AddComponent<ParticleSystem>();

        s_heads = Survivors.Select(survivor =>
        {
            GameObject head = Make(survivor);
            // Print reads whether each of these children is active to list a head's items and
            // conditions.
            foreach (string child in new[] { "item1", "item2", "condition1", "condition2", "condition3" })
                Make(child, head);
            return head.transform;
        }).ToArray();

        s_locations = Places.Select((place, i) =>
        {
            GameObject location = Make(place);
            Make("picture", location).AddComponent<MeshRenderer>();
            Make("picture_s", location).AddComponent<MeshRenderer>();
            for (int slot = 1; slot <= 4; slot++)
                Make("head_slot" + slot, location);
            // AddComponent runs Awake at once on an active object, so the children are made before
            // it.
            UILocation ui = location.AddComponent<UILocation>();
            // With i from 0, places 5, 6 and 7 are the night places.
            ui.m_nocturne = i >= 5;
            return ui;
        }).ToArray();

        // AddComponent order is the order of the Awake calls and of the component list, which
        // Frames.Run walks for Start and Update each frame.
        GameObject scene = Make("Game");
        Game game = scene.AddComponent<Game>();
        scene.AddComponent<GameController>();
        SoundManager sound = scene.AddComponent<SoundManager>();
        scene.AddComponent<GameStart>();
        scene.AddComponent<GameHelp>();
        scene.AddComponent<GameMorning>();
        GamePrepare prepare = scene.AddComponent<GamePrepare>();
        scene.AddComponent<GameEvening>();
        scene.AddComponent<GameDawn>();
        scene.AddComponent<GameEnd>();

        // Assigned after every Awake but before the first frame, so Start and Update already see
        // them.
        prepare.m_heads = s_heads;
        prepare.m_locations = s_locations;
        sound.m_AudioClipsMenu = Clips<eMenuSounds>();
        sound.m_AudioClipsWeather = Clips<eWeatherSounds>();
        sound.m_AudioClipMusic = Clips<eMusic>();
        sound.m_AudioClipFire = new AudioClip { name = "Fire" };
        return game;
    }

    /// <summary>
    /// The key goes down in one frame; f1 stays held until the next key. The menu sound printed
    /// after it is the one that this key played.
    /// </summary>
    public static void Type(string key, int frames = FramesPerKey)
    {
        // Clearing the last one-shot first means Print shows only the menu sound that this key
        // played.
        foreach (AudioSource source in Sources())
            source.oneShotClip = null;
        // f1 stays held from its own Type call and is let go here, before the next key goes down.
        Frames.Release("f1");
        Frames.Press(key);
        // The key is down only in this first frame, since each frame clears the down set; with the
        // default 120 frames that is 1 frame plus 119 more.
        Frames.Run();
        if (key != "f1")
            Frames.Release(key);
        Frames.Run(frames - 1);
    }

    /// <summary>
    /// The screen as it stands: the story panel when it shows, else the camp, then the sounds.
    /// </summary>
    public static string Print()
    {
        StringBuilder screen = new StringBuilder();
        GameObject story = s_objects["story"];
        // Print branches on the panel's own flag; the story picture shows as "none" when no sprite
        // is set.
        if (story.activeSelf)
        {
            Sprite picture = story.transform.FindChild("story_picture").GetComponent<Image>().sprite;
            screen.AppendLine("story: " + (picture ? picture.name : "none"));
            screen.AppendLine(story.transform.FindChild("story_text").GetComponent<Text>().text);
        }
        else
        {
            screen.AppendLine(s_objects["hud_day"].GetComponent<Text>().text);
            // One entry per resource, for example "wood 0", with " (greyed)" added when the slot's
            // material is grey.
            screen.AppendLine("stock: " + string.Join(", ", Resources.Select((resource, i) => resource + " "
                + s_objects["global_resource_count" + (i + 1)].GetComponent<Text>().text + Greyed(Renderer("global_resource" + (i + 1))))));
            // An item reads "free" unless its camp renderer is greyed.
            screen.AppendLine("items: " + string.Join(", ", Items.Select((item, i) =>
                item + (Greyed(Renderer("global_item" + (i + 1))) == string.Empty ? " free" : " taken"))));
            // Only active locations are listed; the chosen one has its picture_s renderer on and
            // prints in brackets, as "[camp]".
            screen.AppendLine("places: " + string.Join(", ", s_locations.Where(l => l.gameObject.activeSelf).Select(l =>
                (l.transform.FindChild("picture_s").GetComponent<MeshRenderer>().enabled ? "[" + l.gameObject.name + "]" : l.gameObject.name)
                + Greyed(l.transform.FindChild("picture").GetComponent<MeshRenderer>()))));
            for (int i = 0; i < s_heads.Length; i++)
            {
                Transform head = s_heads[i];
                if (!head.gameObject.activeSelf)
                    continue;
                // No parent prints "nowhere", an ordering slot prints its own name, and a
                // location's head slot prints the location's name through its parent.
                Transform slot = head.parent;
                string where = slot == null ? "nowhere" : slot.gameObject.name.StartsWith("order") ? slot.gameObject.name : slot.parent.gameObject.name;
                // Inactive icons become null here and are filtered out before joining.
                IEnumerable<string> icons = Items.Select((item, j) => head.FindChild("item" + (j + 1)).gameObject.activeSelf ? item : null)
                    .Concat(Conditions.Select((condition, j) => head.FindChild("condition" + (j + 1)).gameObject.activeSelf ? condition : null));
                screen.AppendLine(Survivors[i] + ": " + string.Join(", ", new[] { where }.Concat(icons.Where(icon => icon != null))));
            }
            screen.AppendLine(string.Join(", ",
                Renderer("BackgroundDay").enabled ? "day" : "night",
                Renderer("BackgroundFireOpen").enabled ? "fire open" : "fire closed",
                Renderer("BackgroundBarricadeConstructed").enabled ? "barricade up" : "barricade broken",
                s_objects["DynamicSnow"].GetComponent<ParticleSystem>().isPlaying ? "snow falling" : "no snow"));
        }
        // Playing sources print their clip name and volume to two decimals, then come the one-shot
        // menu clips.
        screen.Append("sound: " + string.Join(", ", Sources().Where(s => s.isPlaying).Select(s => s.clip.name + " " + s.volume.ToString("0.00"))
            .Concat(Sources().Where(s => s.oneShotClip).Select(s => "menu " + s.oneShotClip.name))));
        return screen.ToString();
    }

    private static AudioSource[] Sources()
    {
        // All the AudioSources on the Game object, which also carries the SoundManager.
        return s_objects["Game"].GetComponent<SoundManager>().GetComponents<AudioSource>();
    }

    private static GameObject Make(string name, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        // A null parent leaves the object at the root.
        made.transform.parent = parent ? parent.transform : null;
        s_objects[name] = made;
        return made;
    }

    /// <summary>
    /// Blank placeholder clips named after the enum's values, in its order, Count left out.
    /// </summary>
    private static AudioClip[] Clips<T>() where T : struct, Enum
    {
        return Enum.GetNames<T>().Where(name => name != "Count").Select(name => new AudioClip { name = name }).ToArray();
    }

    private static MeshRenderer Renderer(string name)
    {
        return s_objects[name].GetComponent<MeshRenderer>();
    }

    private static string Greyed(MeshRenderer renderer)
    {
        // Only an exact match with Color.gray, 0.5 on each channel with alpha 1, counts as greyed.
        return renderer.material.color.Equals(Color.gray) ? " (greyed)" : string.Empty;
    }
}
