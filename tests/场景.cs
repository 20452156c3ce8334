// Test helpers: a host scene in a temporary folder, a new game started as a player starts it.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class 场景
{
    /// <summary>
    /// Path of the save slot clones; callers append an index such as [0] to pick a slot.
    /// </summary>
    public const string 存档 = "画布/选择存档页面/面板/存档容器/存档(Clone)";
    public const string 公共事件 = "画布/游戏页面/弹层/公共事件/面板/内容";
    public readonly string 目录;
    public Host host;

    public 场景(string 目录 = null)
    {
        // Without a folder each scene gets a new random temp folder; passing an earlier scene's
        // folder reopens its saves and settings.
        this.目录 = 目录 ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // A fixed seed makes the random world and events repeat on every run.
        UnityEngine.Random.InitState(7);
        host = new Host(this.目录);
    }

    /// <summary>
    /// Plays the home page as a player would: open the slots, press new game on slot 0, then pick
    /// the nation, origin 1 and talent 1.
    /// </summary>
    public static 场景 新游戏(int 国家 = 2)
    {
        场景 s = new 场景();
        s.执行("HomePage.开始游戏");
        s.执行("点 " + 存档 + "[0]/存档右侧/蓝色按钮(Clone)");
        s.执行("HomePage.选择国家 " + 国家);
        s.执行("HomePage.选择出身 1");
        s.执行("HomePage.选择天赋 1");
        return s;
    }

    public string 执行(string 命令) => host.执行(命令);
    public 玩家 玩家 => Data.Instance.玩家;
    public Rest rest => host.脚本<Rest>();
    public GameObject 找(string 路径) => host.按路径(路径);
    public string 文字(string 路径) => 找(路径).GetComponent<Text>().text;

    /// <summary>Rests until the public event panel shows a text that starts with 开头.</summary>
    public void 休息直到事件(string 开头)
    {
        // Up to 5000 rests; before each, the event panel is hidden and coins and food are set to
        // 100000 so the player neither starves nor runs short.
        for (int i = 0; i < 5000 && !(找("画布/游戏页面/弹层/公共事件").activeSelf && 文字(公共事件 + "/Text").StartsWith(开头)); i++)
        {
            找("画布/游戏页面/弹层/公共事件").SetActive(false);
            玩家.星币 = 玩家.食物 = 100000;
            rest.休息();
        }
        Assert.StartsWith(开头, 文字(公共事件 + "/Text"));
    }

    public bool 有按钮(string 容器, string 文本) => 按钮(容器, 文本) >= 0;

    /// <summary>Taps the button under 容器 that reads 文本.</summary>
    public string 点按钮(string 容器, string 文本)
    {
        Transform c = 找(容器).transform;
        int i = 按钮(容器, 文本);
        Assert.True(i >= 0, 文本);
        string 名 = c.GetChild(i).gameObject.name;
        // The index counts earlier siblings with the same name: for children A, B, A and i = 2 the
        // path ends in A[1].
        return 执行($"点 {容器}/{名}[{Enumerable.Range(0, i).Count(j => c.GetChild(j).gameObject.name == 名)}]");
    }

    private int 按钮(string 容器, string 文本)
    {
        Transform c = 找(容器).transform;
        return Enumerable.Range(0, c.childCount).FirstOrDefault(i => c.GetChild(i).Find("Text").GetComponent<Text>().text == 文本, -1);
    }
}
