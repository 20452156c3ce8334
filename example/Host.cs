// The host: does the engine's and the scene's part for the game's scripts. It makes the scene's
// objects that carry scripts or are handed to them, wires the scripts' public fields, runs the
// frames, and delivers commands: script calls as the scene's buttons make them, and taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Root of the scene: 建立场景 finds every object under it, 按路径 resolves paths from it, and 打印
    /// walks it after each frame.
    /// </summary>
    public readonly GameObject 画布;
    public bool 已退出;
    /// <summary>
    /// Holds the last text printed for each Text, across frames and commands, so 打印 writes only
    /// texts that are new or have changed.
    /// </summary>
    private readonly Dictionary<Text, string> 已显示 = new Dictionary<Text, string>();
    /// <summary>
    /// Canvas children seen open at the last print; a page is removed when it hides, so opening it
    /// again is reported again.
    /// </summary>
    private readonly HashSet<GameObject> 已打开 = new HashSet<GameObject>();

    public Host(string 数据目录)
    {
        // Destroys the roots and coroutines of any earlier host, so only this host's canvas is
        // framed.
        Engine.Reset();
        // Setting the folder also drops the settings read so far, so they are read again from this
        // folder.
        Application.persistentDataPath = 数据目录;
        Application.quitting += () => 已退出 = true;
        画布 = new GameObject("画布");
        // The canvas stays inactive while 建立场景 adds scripts and fills their fields, so every field
        // is set before the canvas becomes active.
        画布.SetActive(false);
        建立场景(画布);
        画布.SetActive(true);
        // The first frames print into a writer that is thrown away, but 打印 still records every
        // home-page text in 已显示, so the first command prints only what it changes.
        运行帧(new StringWriter());
    }

    /// <summary>The scene: objects at the depths the scripts navigate, and the scripts' fields.</summary>
    public static void 建立场景(GameObject 画布)
    {
        // Paths here are relative to the canvas and leave out its name, unlike 按路径, whose first
        // part is the canvas.
        Func<string, GameObject> 找 = 路径 => 画布.transform.Find(路径).gameObject;
        GameObject 首页 = 找("首页");
        HomePage 首页脚本 = 首页.AddComponent<HomePage>();
        // This one Save instance is shared: HomePage gets it here and Rest gets it below.
        Save save = 首页.AddComponent<Save>();
        Music 音乐 = 首页.AddComponent<Music>();
        首页脚本.首页 = 首页;
        首页脚本.save = save;
        首页脚本.游戏页面 = 找("游戏页面");
        首页脚本.选择存档页面 = 找("选择存档页面");
        首页脚本.加载页面 = 找("加载页面");
        首页脚本.选择国家页面 = 找("选择国家页面");
        首页脚本.选择出身页面 = 找("选择出身页面");
        首页脚本.选择天赋页面 = 找("选择天赋页面");
        首页脚本.删除提示 = 找("删除提示");
        音乐.背景播放 = 找("首页/背景播放").AddComponent<AudioSource>();
        音乐.按钮播放 = 找("首页/按钮播放").AddComponent<AudioSource>();
        音乐.背景音乐 = new AudioClip { name = "背景音乐" };
        音乐.按钮 = new AudioClip { name = "按钮" };
        音乐.音量t = 找("设置/面板/内容/声音/音乐/Text").GetComponent<Text>();
        音乐.音效t = 找("设置/面板/内容/声音/音效/Text").GetComponent<Text>();

        GamePage 游戏脚本 = 找("游戏页面").AddComponent<GamePage>();
        游戏脚本.时间 = 找("游戏页面/顶栏/时间").GetComponent<Text>();
        游戏脚本.神力 = 找("游戏页面/顶栏/神力").GetComponent<Text>();
        游戏脚本.星币 = 找("游戏页面/顶栏/星币").GetComponent<Text>();
        Rest rest = 找("游戏页面/岛屿页面/休息按钮").AddComponent<Rest>();
        rest.save = save;
        GameObject 弹层 = 找("游戏页面/弹层");
        弹层.AddComponent<Working>();
        弹层.AddComponent<选择出战小人>();
        弹层.AddComponent<Factory>();
        找("游戏页面/底栏/队伍按钮").AddComponent<Team>().队伍面板 = 找("游戏页面/弹层/队伍").transform;
        新闻 新闻 = 找("游戏页面/新闻").AddComponent<新闻>();
        新闻.新闻页面 = 找("游戏页面/新闻/新闻页面");
        新闻.新闻文本 = 找("游戏页面/新闻/新闻页面/新闻文本").GetComponent<Text>();
        广告 广告 = 找("游戏页面/广告").AddComponent<广告>();
        广告.rest = rest;
        广告.广告按钮 = 找("游戏页面/广告/广告按钮").GetComponent<Button>();
        // Starts disabled, so a 点 on it fails until a script makes it interactable.
        广告.广告按钮.interactable = false;
        找("游戏页面/剑池").AddComponent<剑池>().rest = rest;
        找("休息页面/提示");

        // Pages and panels the scripts open themselves start hidden.
        foreach (string 路径 in new[] { "选择存档页面", "加载页面", "选择国家页面", "选择出身页面", "选择天赋页面", "删除提示", "设置", "游戏页面",
            "游戏页面/弹层/公共事件", "游戏页面/弹层/打工", "游戏页面/弹层/队伍详情", "游戏页面/弹层/小人详情", "游戏页面/弹层/选择出战",
            "游戏页面/新闻/新闻页面", "休息页面/账单" })
        {
            找(路径).SetActive(false);
        }
    }

    /// <summary>Runs one command and returns what it printed: each Text that appeared or changed.</summary>
    public string 执行(string 命令)
    {
        // The first word picks the kind: "点 画布/首页/开始" taps a button, and "HomePage.方法 1" calls a
        // script method with one argument. A blank command has no first word and throws, which is
        // why Program skips blank lines.
        string[] 部分 = 命令.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        StringWriter 输出 = new StringWriter();
        if (部分[0] == "点")
        {
            GameObject g = 按路径(部分[1]);
            Button b = g.GetComponent<Button>();
            // The button must be active in the hierarchy and interactable; otherwise nothing runs
            // and nothing is printed.
            if (!g.activeInHierarchy || !b.interactable)
            {
                throw new InvalidOperationException(部分[1] + " 现在不能点");
            }
            b.onClick.Invoke();
        }
        else
        {
            // Splits at the first dot: "Save.ReadGame" gives class Save and method ReadGame. A
            // word without a dot makes Substring throw.
            string 类名 = 部分[0].Substring(0, 部分[0].IndexOf('.'));
            string 方法名 = 部分[0].Substring(类名.Length + 1);
            // The first script in 脚本列表 order whose type name matches is used, so with two scripts
            // of one class the one nearer the top wins.
            MonoBehaviour 脚本 = 脚本列表().First(m => m.GetType().Name == 类名);
            // Overloads are told apart only by argument count: the first public method with that
            // name and one parameter per remaining word is chosen.
            MethodInfo 方法 = 脚本.GetType().GetMethods().First(m => m.Name == 方法名 && m.GetParameters().Length == 部分.Length - 1);
            object[] 参数 = 方法.GetParameters().Select((p, i) => 参数值(p.ParameterType, 部分[i + 1])).ToArray();
            try
            {
                方法.Invoke(脚本, 参数);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the script's own exception rather than the reflection wrapper. When a
                // command throws, no frames run and nothing is printed.
                throw e.InnerException;
            }
        }
        // Frames run only after a command succeeds; their printed changes are the command's
        // output.
        运行帧(输出);
        return 输出.ToString();
    }

    /// <summary>
    /// Also matches subclasses, and takes the first match in the same top-down order as 执行.
    /// </summary>
    public T 脚本<T>() where T : MonoBehaviour => (T)脚本列表().First(m => m is T);

    private List<MonoBehaviour> 脚本列表()
    {
        List<MonoBehaviour> 列表 = new List<MonoBehaviour>();
        // The depth-first walk pushes children last to first, so they pop in sibling order;
        // inactive objects are included too.
        Stack<Transform> 待看 = new Stack<Transform>();
        待看.Push(画布.transform);
        while (待看.Count > 0)
        {
            Transform t = 待看.Pop();
            列表.AddRange(t.gameObject.GetComponents<MonoBehaviour>());
            for (int i = t.childCount - 1; i >= 0; i--)
            {
                待看.Push(t.GetChild(i));
            }
        }
        return 列表;
    }

    private object 参数值(Type 类型, string 文字)
    {
        if (类型 == typeof(int))
        {
            // Whole numbers only; other text throws FormatException.
            return int.Parse(文字);
        }
        if (类型 == typeof(Scrollbar))
        {
            // A Scrollbar argument is "path=value": "画布/设置/滑块=0.5" moves that bar to 0.5 before
            // the call. The invariant culture means the decimal point is always '.'.
            string[] 路径和值 = 文字.Split('=');
            Scrollbar s = 按路径(路径和值[0]).GetComponent<Scrollbar>();
            s.value = float.Parse(路径和值[1], CultureInfo.InvariantCulture);
            return s;
        }
        // Any other parameter type receives the GameObject at that path.
        return 按路径(文字);
    }

    /// <summary>A path from the canvas; same-named siblings take an index: 存档(Clone)[1].</summary>
    public GameObject 按路径(string 路径)
    {
        string[] 名称 = 路径.Split('/');
        Transform t = 画布.transform;
        // Starts at 1, so the first part is skipped whatever it says. For "画布/列表/存档(Clone)[1]", 列表
        // is found first, then the second child named 存档(Clone).
        for (int i = 1; i < 名称.Length; i++)
        {
            int 序号 = 0;
            string 名 = 名称[i];
            if (名.EndsWith("]"))
            {
                // Uses the last '[' so that earlier brackets stay part of the name; "a[2]" gives
                // index 2 and name "a".
                序号 = int.Parse(名.Substring(名.LastIndexOf('[') + 1).TrimEnd(']'));
                名 = 名.Substring(0, 名.LastIndexOf('['));
            }
            // Siblings are counted whether active or not; an index past the last match gives null
            // and an ArgumentException naming the whole path.
            t = 子元素(t).Where(c => c.gameObject.name == 名).ElementAtOrDefault(序号) ?? throw new ArgumentException("没有 " + 路径);
        }
        return t.gameObject;
    }

    private static IEnumerable<Transform> 子元素(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);

    /// <summary>Runs frames until no notice is queued and no coroutine waits, five seconds at most.</summary>
    private void 运行帧(StringWriter 输出)
    {
        Rest rest = 脚本<Rest>();
        float 开始 = Engine.Time;
        // Runs at least one frame. It keeps going while a coroutine is pending, or while Rest is
        // shown with notices still queued, for at most 5 seconds of engine time, about 100 frames.
        do
        {
            Engine.Frame();
            // Printing after every frame also catches text that shows for a moment and changes
            // again before the loop ends.
            打印(画布.transform, "画布", 输出);
        }
        while ((Engine.CoroutinesWaiting || rest.gameObject.activeInHierarchy && rest.提示列表.Count > 0) && Engine.Time - 开始 < 5f);
    }

    private void 打印(Transform t, string 路径, StringWriter 输出)
    {
        foreach (Text 文本 in t.gameObject.GetComponents<Text>())
        {
            // Empty texts are neither printed nor recorded. So a Text that goes "A", then "", then
            // "A" again prints "A" only the first time.
            if (文本.text.Length > 0 && (!已显示.TryGetValue(文本, out string 旧) || 旧 != 文本.text))
            {
                已显示[文本] = 文本.text;
                输出.WriteLine(路径 + ": " + 文本.text);
            }
        }
        List<Transform> 子 = 子元素(t).ToList();
        // A page of the canvas that opens is named, since most pages show no text of their own.
        foreach (Transform 页面 in t == 画布.transform ? 子 : new List<Transform>())
        {
            if (!页面.gameObject.activeSelf)
            {
                已打开.Remove(页面.gameObject);
            }
            else if (已打开.Add(页面.gameObject))
            {
                输出.WriteLine(路径 + "/" + 页面.gameObject.name + " (打开)");
            }
        }
        // Inactive children are skipped, with their whole subtree.
        foreach (Transform c in 子.Where(c => c.gameObject.activeSelf))
        {
            List<Transform> 同名 = 子.FindAll(x => x.gameObject.name == c.gameObject.name);
            // Like 按路径, the index counts inactive siblings too, so a printed path such as
            // 存档(Clone)[2] can be passed back to 点.
            string 名 = 同名.Count > 1 ? c.gameObject.name + "[" + 同名.IndexOf(c) + "]" : c.gameObject.name;
            打印(c, 路径 + "/" + 名, 输出);
        }
    }
}
