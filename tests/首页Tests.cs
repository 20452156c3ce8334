/*
 * Tests for the home page and the settings that outlive a scene: the logo reward in PlayerPrefs,
 * the three save slots, world generation for a new game, saving, continuing, deleting a save,
 * quitting and the sound settings. Tests that restart build a second 场景 over the first one's
 * folder, so what reached disk is read back by a fresh host.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class 首页Tests
{
    [Fact]
    public void 点击LOGO得到烤肠()
    {
        场景 s = new 场景();
        s.执行("HomePage.点击LOGO");
        Assert.Equal(1, PlayerPrefs.GetInt("获得烤肠"));
    }

    [Fact]
    public void 开始游戏列出三个空存档()
    {
        string 输出 = new 场景().执行("HomePage.开始游戏");
        // Splitting on the new-game label gives one more piece than there are matches, so 3 empty
        // slots give 4 pieces.
        Assert.Equal(3, 输出.Split("蓝色按钮(Clone)/Text: 新游戏").Length - 1);
        Assert.Contains("存档(Clone)[2]/存档左侧/左下/Text: 评分：0(难度倍数0)", 输出);
    }

    [Fact]
    public void 新游戏生成世界和玩家()
    {
        场景 s = 场景.新游戏(2);
        Data d = Data.Instance;
        // After a new game the game page shows, the loading page is hidden and the clock starts at
        // 1年0日.
        Assert.True(s.找("画布/游戏页面").activeSelf);
        Assert.False(s.找("画布/加载页面").activeSelf);
        Assert.Equal("1年0日", s.文字("画布/游戏页面/顶栏/时间"));
        Assert.Equal(4, d.国家.Count);
        foreach (国家 g in d.国家)
        {
            Assert.Same(g, d.国家列表[g.id]);
            Assert.NotEmpty(g.中岛);
            Assert.NotEmpty(g.小岛);
            Assert.Contains(g.精英军.处于岛屿, g.中岛);
            Assert.Same(g.精英军, d.岛屿列表[g.精英军.处于岛屿].精英军);
        }
        foreach (岛屿 y in d.岛屿)
        {
            // Garrison size follows island type: 0 gives 1000, 1 gives 400, 2 gives 100; every
            // island is listed by its owner.
            Assert.Equal(y.岛屿类型 == 0 ? 1000 : y.岛屿类型 == 1 ? 400 : 100, y.守军.队伍人数);
            Assert.Contains(y.坐标, d.国家列表[y.所属国家].岛屿);
        }
        // The player's base is a small island of the chosen nation, owned by the player and first
        // in 拥有小岛.
        岛屿 基地 = d.岛屿列表[s.玩家.基地坐标];
        Assert.Equal(2, s.玩家.国家);
        Assert.Equal(2, 基地.所属国家);
        Assert.Equal(2, 基地.岛屿类型);
        Assert.True(基地.已被玩家私有化);
        Assert.Same(基地, s.玩家.拥有小岛[0]);
        Assert.Equal(s.玩家.神力上限, s.玩家.神力);
        Assert.NotEmpty(s.玩家.携带小队);
        Assert.NotEmpty(s.玩家.家里小队);
        Assert.Empty(s.玩家.工厂);
    }

    [Fact]
    public void 继续游戏回到保存的游戏()
    {
        场景 s = 场景.新游戏();
        s.执行("Rest.点击休息按钮");
        string 名称 = s.玩家.携带小队[0].名称;
        int 星币 = s.玩家.星币;
        // Clearing the player in memory makes the values checked after continuing come from the
        // save file.
        Data.Instance.玩家 = null;
        场景 重启 = new 场景(s.目录);
        string 输出 = 重启.执行("HomePage.开始游戏");
        Assert.Contains("存档(Clone)[0]/存档右侧/黄色按钮(Clone)/Text: 继续游戏", 输出);
        输出 = 重启.执行("点 " + 场景.存档 + "[0]/存档右侧/黄色按钮(Clone)");
        Assert.Contains("画布/游戏页面/顶栏/时间: 1年1日", 输出);
        Assert.Equal(名称, 重启.玩家.携带小队[0].名称);
        Assert.Equal(星币, 重启.玩家.星币);
        Assert.True(重启.找("画布/游戏页面").activeSelf);
        // A save file that holds a type the game never saves is refused, not deserialized.
        using (FileStream f = File.Create(Path.Combine(s.目录, "migongdao", "migongdao0.txt")))
        {
            new BinaryFormatter().Serialize(f, new System.Version(1, 2));
        }
        重启.执行("HomePage.开始游戏");
        Assert.Throws<SerializationException>(() => 重启.执行("点 " + 场景.存档 + "[0]/存档右侧/黄色按钮(Clone)"));
    }

    [Fact]
    public void 删除存档先确认()
    {
        场景 s = 场景.新游戏();
        s.执行("HomePage.点击保存游戏");
        s.执行("HomePage.开始游戏");
        s.执行("点 " + 场景.存档 + "[0]/存档右侧/红色按钮(Clone)");
        // Cancel closes the prompt and keeps the save, whose slot still shows continue; delete
        // turns the slot back to new game.
        s.点按钮("画布/删除提示/面板/内容/按钮", "取消");
        Assert.False(s.找("画布/删除提示").activeSelf);
        Assert.True(s.找(场景.存档 + "[0]/存档右侧/黄色按钮(Clone)").activeSelf);
        s.执行("点 " + 场景.存档 + "[0]/存档右侧/红色按钮(Clone)");
        string 输出 = s.点按钮("画布/删除提示/面板/内容/按钮", "删除");
        Assert.Contains("存档(Clone)[0]/存档右侧/蓝色按钮(Clone)/Text: 新游戏", 输出);
    }

    [Fact]
    public void 保存游戏写入存档和cundang()
    {
        场景 s = 场景.新游戏();
        s.执行("HomePage.点击保存游戏");
        Assert.False(s.找("画布/游戏页面").activeSelf);
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(s.目录, "migongdao", "cundang.xml"));
        // The first slot of cundang.xml holds text 1, dj 1, pf equal to the player's 评分 and bs 4,
        // with the game itself in migongdao0.txt.
        XmlNode 槽 = doc.SelectSingleNode("数据").ChildNodes[0];
        Assert.Equal("1", 槽.InnerText);
        Assert.Equal("1", 槽.Attributes["dj"].Value);
        Assert.Equal(s.玩家.评分.ToString(), 槽.Attributes["pf"].Value);
        Assert.Equal("4", 槽.Attributes["bs"].Value);
        Assert.True(File.Exists(Path.Combine(s.目录, "migongdao", "migongdao0.txt")));
    }

    [Fact]
    public void 退出游戏结束程序()
    {
        场景 s = new 场景();
        s.执行("HomePage.退出游戏");
        Assert.True(s.host.已退出);
    }

    [Fact]
    public void 声音设置保存并在重启后保留()
    {
        场景 s = new 场景();
        Assert.Contains("音乐/Text: 音乐:100", s.执行("Music.首页设置按钮 画布/设置"));
        // Scrollbar values 0.3 and 0.5 show as 30 and 50 on the labels.
        Assert.Contains("音乐/Text: 音乐:30", s.执行("Music.调整音量 画布/设置/面板/内容/声音/音乐/Scrollbar=0.3"));
        Assert.Contains("音效/Text: 音效:50", s.执行("Music.调整音效 画布/设置/面板/内容/声音/音效/Scrollbar=0.5"));
        // Confirming closes the panel and sets the background and button source volumes.
        s.执行("Music.确定更改音量大小 画布/设置");
        Music 音乐 = s.host.脚本<Music>();
        Assert.False(s.找("画布/设置").activeSelf);
        Assert.Equal(0.3f, 音乐.背景播放.volume);
        Assert.Equal(0.5f, 音乐.按钮播放.volume);
        s.执行("Music.点击按钮");
        // One button tap plays the 按钮 clip once on the button source.
        Assert.Equal(new[] { 音乐.按钮 }, 音乐.按钮播放.played);
        // A restart over the same folder reads the stored values back into the labels, the music
        // scrollbar and both volumes.
        场景 重启 = new 场景(s.目录);
        Assert.Contains("音效/Text: 音效:50", 重启.执行("Music.首页设置按钮 画布/设置"));
        Assert.Equal(0.3f, 重启.找("画布/设置/面板/内容/声音/音乐/Scrollbar").GetComponent<Scrollbar>().value);
        Assert.Equal(0.3f, 重启.host.脚本<Music>().背景播放.volume);
        Assert.Equal(0.5f, 重启.host.脚本<Music>().按钮播放.volume);
    }
}
