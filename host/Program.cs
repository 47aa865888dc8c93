// 启动程序：代替 Unity 的那一部分。搭建场景（脚本要找的物体、每个脚本一个物体），
// 设置 Inspector 里的数组和引用，加载场景、运行帧，再从标准输入逐行读取命令：
// click PATH / send PATH METHOD [ARG] / wait SECONDS / show [PATH] / quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the engine from the console: it builds the scene once, loads it, runs one frame, then
/// turns each line of standard input into an action followed by frames.
/// </summary>
public static class Program
{
    /// <summary>
    /// The defaults are a folder named data under the current directory and a 750x1334 screen. The
    /// --data and --screen flags override them, and the last occurrence of a flag wins.
    /// </summary>
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string data = Path.GetFullPath("data");
        Screen.width = 750;
        Screen.height = 1334;
        // The condition i + 1 < args.Length keeps a flag only when a value follows it, so a
        // trailing --data on its own is ignored. The index is not moved past the value, so each
        // value is also tested as a possible flag.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                data = Path.GetFullPath(args[i + 1]);
            }
            else if (args[i] == "--screen")
            {
                // Width comes before the x: --screen 1080x1920 sets width 1080 and height 1920.
                string[] size = args[i + 1].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
        }
        // The folder is created before it is published as persistentDataPath, so saves into it
        // find an existing folder. CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        // dataPath is the nearest Assets folder that FindAssets finds.
        Application.dataPath = FindAssets();

        // The order matters. The scene and its references must exist before Load, which fills the
        // remaining fields and runs Awake and OnEnable in add order. The first Frame then runs
        // Start before any command is read.
        BuildScene();
        Engine.Load();
        Engine.Frame();
        string line;
        // Reading stops at end of input, or once a command has asked to quit; that request is
        // checked before each new line is read.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Command(line.Trim());
        }
        // This is printed only for a quit, not when the input simply ran out.
        if (Engine.QuitRequested)
        {
            Console.WriteLine("host: quit");
        }
        return 0;
    }

    /// <summary>
    /// Walks up from the program's own directory to the first ancestor that contains an Assets
    /// folder. If no ancestor has one, it falls back to Assets under the current directory, whether
    /// or not that folder exists.
    /// </summary>
    static string FindAssets()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "Assets")))
        {
            dir = dir.Parent;
        }
        return dir == null ? Path.GetFullPath("Assets") : Path.Combine(dir.FullName, "Assets");
    }

    /// <summary>
    /// Splits the line at the first space into a verb and a trimmed remainder. Each command ends
    /// with one Engine.Frame, so its effects settle before the next line: Start of new scripts,
    /// queued messages, coroutines and deferred destroys. The exceptions are wait, which runs its
    /// own frames, and quit, which stops at once. Unknown verbs still get a frame.
    /// </summary>
    static void Command(string line)
    {
        // A blank line runs no frame at all.
        if (line.Length == 0)
        {
            return;
        }
        // For example, "send Panel Show 2" gives the verb "send" and the rest "Panel Show 2". A
        // line with no space is all verb, with an empty rest.
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (verb)
        {
            case "click":
                GameObject go = Resolve(rest);
                if (go == null)
                {
                    Console.WriteLine("host: no object " + rest);
                }
                else if (!Engine.Click(go))
                {
                    // This is printed when Click returns false: the object is inactive in the
                    // hierarchy, or it has no enabled click handler and no enabled Button.
                    Console.WriteLine("host: click ignored " + rest);
                }
                break;
            case "send":
                // The split makes at most three parts, so an argument keeps its inner spaces:
                // "Panel SetText a b" gives Panel, SetText and "a b".
                string[] parts = rest.Split(new[] { ' ' }, 3);
                GameObject target = Resolve(parts[0]);
                // A path with no method name reports the same no-object message, even when the
                // path resolves.
                if (target == null || parts.Length < 2)
                {
                    Console.WriteLine("host: no object " + parts[0]);
                }
                else if (parts.Length == 3)
                {
                    // The argument travels as a string; Engine.SendMessage converts it to the
                    // receiving method's parameter type.
                    target.SendMessage(parts[1], parts[2]);
                }
                else
                {
                    target.SendMessage(parts[1]);
                }
                break;
            case "wait":
                // Invariant culture means "1.5" always uses a dot. Run advances 0.02 s frames
                // until the time has passed, so wait 1.5 runs 75 frames and wait 0 still runs one.
                // No extra frame follows.
                Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return;
            case "show":
                // An empty rest skips resolving and prints every root that Engine.Roots lists;
                // hidden objects and prefab assets are left out.
                GameObject shown = rest.Length == 0 ? null : Resolve(rest);
                if (rest.Length == 0)
                {
                    foreach (GameObject root in Engine.Roots.ToList())
                    {
                        Show(root, 0);
                    }
                }
                else if (shown == null)
                {
                    Console.WriteLine("host: no object " + rest);
                }
                else
                {
                    Show(shown, 0);
                }
                break;
            case "quit":
                // This sets Engine.QuitRequested. Returning here skips the frame, and the loop in
                // Main then stops.
                Application.Quit();
                return;
            default:
                Console.WriteLine("host: unknown command " + verb);
                break;
        }
        Engine.Frame();
    }

    //PATH：根物体名，再用 "/" 连接子物体名
    static GameObject Resolve(string path)
    {
        // Unlike GameObject.Find, this also matches inactive objects. Unlike Transform.Find, it
        // creates nothing: a missing name anywhere on the path gives null. The first root with the
        // name wins, then the first child at each level.
        string[] names = path.Split('/');
        GameObject go = Engine.Roots.FirstOrDefault(r => r != null && r.name == names[0]);
        for (int i = 1; i < names.Length && go != null; i++)
        {
            GameObject next = null;
            for (int c = 0; c < go.transform.childCount && next == null; c++)
            {
                if (go.transform.GetChild(c).name == names[i])
                {
                    next = go.transform.GetChild(c).gameObject;
                }
            }
            go = next;
        }
        return go;
    }

    //屏幕的替身：打印物体及其子物体，带激活状态、文字、滑块、图片、按钮
    static void Show(GameObject go, int depth)
    {
        // TryGetComponent is used instead of GetComponent, because GetComponent here adds a
        // missing Text, Slider, RawImage or Button and would change the object being printed. The
        // indent is two spaces per depth. [on] or [off] is the object's own flag, not whether a
        // parent hides it.
        StringBuilder sb = new StringBuilder();
        sb.Append(' ', depth * 2).Append(go.name).Append(go.activeSelf ? " [on]" : " [off]");
        if (go.TryGetComponent(out Text text))
        {
            sb.Append(" text=\"").Append(text.text).Append('"');
        }
        if (go.TryGetComponent(out Slider slider))
        {
            // Invariant culture, so a half-full slider prints as 0.5 with a dot.
            sb.Append(" slider=").Append(slider.value.ToString(CultureInfo.InvariantCulture));
        }
        if (go.TryGetComponent(out RawImage image))
        {
            sb.Append(" texture=").Append(image.texture == null ? "none" : image.texture.name);
        }
        if (go.TryGetComponent(out Button button))
        {
            sb.Append(button.enabled ? " button=on" : " button=off");
        }
        Console.WriteLine(sb.ToString());
        // Children follow their parent in child order, depth-first, one level deeper.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Show(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }

    /// <summary>
    /// new GameObject(name) registers itself as a scene root. Load has not run yet, so the added
    /// script's Awake waits until Load, which runs the scripts in this add order.
    /// </summary>
    static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    static GameObject Child(Component parent, string name, bool active = true)
    {
        return Child(parent.gameObject, name, active);
    }

    /// <summary>
    /// The object is first created as a root, then moved under the parent by SetParent, which takes
    /// it out of the roots. It is deactivated only after it is placed, so the refresh covers it in
    /// its final position.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    //数组字段：一个以字段命名的物体，下面 0..n-1 个子物体
    static GameObject[] Children(Component owner, string field, int n, bool active = true)
    {
        // Children(panel, "m_RedMove", 3) gives Panel/m_RedMove/0, /1 and /2. The holder itself
        // stays active; only the numbered children take the active flag.
        GameObject holder = Child(owner, field);
        return Enumerable.Range(0, n).Select(i => Child(holder, i.ToString(), active)).ToArray();
    }

    static T[] Comps<T>(Component owner, string field, int n) where T : Component
    {
        // Each numbered child gets one new T, and the Ts are returned in index order.
        return Children(owner, field, n).Select(g => g.AddComponent<T>()).ToArray();
    }

    /// <summary>
    /// Everything is placed before Load, because Load fills only null fields of type GameObject,
    /// Transform or an engine component. Arrays, lists and references shared between scripts must
    /// therefore be set here, or they stay unset.
    /// </summary>
    static void BuildScene()
    {
        //Awake 顺序：NetInterface 最先；NorroBexCallback 在 GetData 之前；getWindow 在 Record 之前；GetData 在 WareHouse 之前
        Add<NetInterface>("NetInterface");
        // The returned components are kept so their fields can be filled further down.
        NorroBexCallback callback = Add<NorroBexCallback>("NorroBexCallback");
        getWindow window = Add<getWindow>("getWindow");
        ControlPanel panel = Add<ControlPanel>("Panel");
        Add<SeedStore>("SeedStore");
        ChangeScene changeScene = Add<ChangeScene>("ChangeScene");
        Add<jsonChange>("Main Control");
        Add<growthTree>("treeGrowth");
        InviteFriend inviteFriend = Add<InviteFriend>("InviteFriend");
        WithDraw withDraw = Add<WithDraw>("WithDraw");
        PersonWelfare welfare = Add<PersonWelfare>("Welfare");
        WithDrawHis withDrawHis = Add<WithDrawHis>("WithDrawHis");
        EnemyDynamic dynamic = Add<EnemyDynamic>("Dynamic");
        Add<ReceiveNetData>("GetData");
        RecordJson record = Add<RecordJson>("Record");
        WareHouse wareHouse = Add<WareHouse>("WareHouse");
        Add<PropsMove>("Props");
        fruitMove fruits = Add<fruitMove>("fruitMove");
        Add<SaveMoney>("SaveMoney");
        // These are empty roots, so a lookup by one of these names finds an object instead of
        // null.
        foreach (string name in new[] { "Kettle", "Kettle1", "warehouseBtn", "Home" })
        {
            new GameObject(name);
        }
        Child(new GameObject("Canvas"), "totalPanel");

        //其余脚本各占一个物体，以类名命名（水滴脚本在水滴上，监听由脚本自己添加）
        HashSet<Type> placed = new HashSet<Type> { typeof(UIEventListener), typeof(WaterToKettle), typeof(WaterToKettle1) };
        // Collects the script types already on a root, so the loop below gives no type a second
        // object. The three types in the starting set get no object of their own.
        foreach (GameObject root in Engine.Roots.ToList())
        {
            foreach (MonoBehaviour script in root.GetComponents<MonoBehaviour>())
            {
                placed.Add(script.GetType());
            }
        }
        // Each MonoBehaviour subclass in the scripts' assembly that is not yet placed gets a root
        // named after its class. They are added in ordinal name order, which fixes their Awake
        // order after the scripts added above.
        foreach (Type type in typeof(ControlPanel).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !placed.Contains(t)).OrderBy(t => t.Name, StringComparer.Ordinal))
        {
            new GameObject(type.Name).AddComponent(type);
        }

        //Inspector 里设置的数组和引用
        panel.m_RedMove = Children(panel, "m_RedMove", 3);
        panel.m_GoldMove = Children(panel, "m_GoldMove", 3);
        panel.m_LevelMovePos = Children(panel, "m_LevelMovePos", 2).ToList();
        panel.m_RedBagMovePos = Children(panel, "m_RedBagMovePos", 2).ToList();
        panel.m_Water = Children(panel, "m_Water", 5);

        wareHouse.m_GuoShi = Children(wareHouse, "m_GuoShi", 5);
        wareHouse.m_GuoShi_seedsRedBag = Children(wareHouse, "m_GuoShi_seedsRedBag", 5);
        // Comps adds a Text to each numbered child and stores those components.
        wareHouse.m_Part_TotalRedBag = Comps<Text>(wareHouse, "m_Part_TotalRedBag", 5);
        wareHouse.m_Part_TotalGlod = Comps<Text>(wareHouse, "m_Part_TotalGlod", 5);
        wareHouse.m_SellSingle_Window = Children(wareHouse, "m_SellSingle_Window", 5);
        wareHouse.m_single_SellBut = Children(wareHouse, "m_single_SellBut", 5);

        // The fruit slots start hidden; the false flag goes to each numbered child.
        fruits.m_MainFruits = Children(fruits, "m_MainFruits", 3, false);
        fruits.m_SecondFruits = Children(fruits, "m_SecondFruits", 3, false);
        fruits.cloud = Children(fruits, "cloud", 2);

        // There are twenty hidden slots under m_dynamicSon. Their images sit on a separate holder,
        // m_dynamicSon_Image/0 to 19.
        dynamic.m_dynamicSon = Children(dynamic, "m_dynamicSon", 20, false);
        dynamic.m_dynamicSon_Image = Comps<RawImage>(dynamic, "m_dynamicSon_Image", 20);

        //协议、隐私两页文字先隐藏，点文字按钮才显示
        window.m_xieyi = Child(window, "m_xieyi", false);
        window.m_yisi = Child(window, "m_yisi", false);
        //防护罩标记先隐藏，得到或恢复防护罩才显示
        panel.m_ProtoImage = Child(panel, "m_ProtoImage", false).AddComponent<RawImage>();

        // The loop above created this object and named it after its class, so Find by that name
        // reaches it.
        PersonYinDao yinDao = GameObject.Find("PersonYinDao").GetComponent<PersonYinDao>();
        yinDao.m_YinDao = Children(yinDao, "m_YinDao", 9);
        // Record's m_YinDaoPage is the same object that carries PersonYinDao.
        record.m_YinDaoPage = yinDao.gameObject;

        ControlAudio audio = GameObject.Find("ControlAudio").GetComponent<ControlAudio>();
        // Seven empty clips named clip0 to clip6, one per array slot.
        audio.audioClip = Enumerable.Range(0, 7).Select(i => new AudioClip { name = "clip" + i }).ToArray();
        audio.m_Bg = Child(audio, "m_Bg");
        // Each of m_Bg and m_Game gets a hidden child named mute.
        Child(audio.m_Bg, "mute", false);
        audio.m_Game = Child(audio, "m_Game");
        Child(audio.m_Game, "mute", false);

        //水滴预制体（隐藏，带 WaterToKettle）
        waterDropG drops = GameObject.Find("waterDropG").GetComponent<waterDropG>();
        drops.enemy = Child(drops, "enemy", false);
        drops.enemy.AddComponent<WaterToKettle>();
        //邻居的五个水滴和自己果树的五个位置
        changeScene.m_enemyTree = Child(changeScene, "m_enemyTree");
        // Five hidden neighbour drops, children 0 to 4 of m_enemyTree, each carrying
        // WaterToKettle1.
        for (int i = 0; i < 5; i++)
        {
            Child(changeScene.m_enemyTree, i.ToString(), false).AddComponent<WaterToKettle1>();
        }
        changeScene.m_Tree = Child(changeScene, "m_Tree");
        for (int i = 0; i < 5; i++)
        {
            // Five active position children, 0 to 4, under m_Tree, with no components.
            Child(changeScene.m_Tree, i.ToString());
        }

        //果实收集一行的预制体：领取按钮默认隐藏，满了才显示
        Resources.Load<GameObject>("Prefab/collectWR/collectImageSlider").transform.Find("collectWRBtn").gameObject.SetActive(false);

        //NorroBexCallback 清空的列表 = 填充该列表的脚本的 m_Content
        inviteFriend.m_Content = Child(inviteFriend, "m_Content");
        withDraw.m_Content = Child(withDraw, "m_Content");
        welfare.m_Content = Child(welfare, "m_Content");
        withDrawHis.m_Content = Child(withDrawHis, "m_Content");
        callback.m_contentFriend = inviteFriend.m_Content;
        callback.m_contentWithdraw = withDraw.m_Content;
        callback.m_contentWelfare = welfare.m_Content;
        callback.m_contentWithdrawHis = withDrawHis.m_Content;
    }
}
