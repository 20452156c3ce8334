/*
 * Tests for the island page and its pop-ups, run on a new game and read back through the host
 * scene's UI paths. They cover the job panel, with four distinct jobs per island size taken from
 * the 打工 XML and a job started, finished and quit, then the island page's name, owner and team
 * rows, the one-time recruit and the five chats.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class 岛屿Tests
{
    const string 打工容器 = "画布/游戏页面/弹层/打工/面板/内容/打工列表/打工蒙版/打工容器";
    const string 事件 = "画布/游戏页面/岛屿页面/岛屿事件";
    const string 出战 = "画布/游戏页面/弹层/选择出战/面板";

    [Fact]
    public void 每种岛屿有四个不同的打工()
    {
        场景 s = 场景.新游戏();
        foreach (岛屿 d in new[] { Data.Instance.大岛[0], Data.Instance.中岛[0], Data.Instance.小岛[0] })
        {
            s.玩家.所处岛屿 = d.坐标;
            s.执行("Working.打开打工面板");
            List<string> 介绍 = Enumerable.Range(0, 4).Select(i => s.文字($"{打工容器}/打工(Clone)[{i}]/内容/介绍")).ToList();
            Assert.Equal(4, 介绍.Distinct().Count());
            Assert.Equal(4, s.找(打工容器).transform.childCount);
            // 岛屿类型 0, 1 and 2 pick the 大岛, 中岛 and 小岛 groups of the XML; each shown description
            // must be part of that group's text.
            string 分组 = d.岛屿类型 == 0 ? "大岛" : d.岛屿类型 == 1 ? "中岛" : "小岛";
            Assert.All(介绍, x => Assert.Contains(x, s.host.脚本<Working>().读取XML("XML/打工").Cast<System.Xml.XmlNode>().Single(n => n.Name == 分组).InnerText));
        }
    }

    [Fact]
    public void 打工做完拿报酬后可以再打工()
    {
        场景 s = 场景.新游戏();
        // With 2 of the 5 carried members left, the test expects some jobs startable and at least
        // one not.
        s.玩家.携带小队.RemoveRange(0, 3);
        s.执行("Working.打开打工面板");
        int i = Enumerable.Range(0, 4).First(j => s.找($"{打工容器}/打工(Clone)[{j}]/内容/开工").GetComponent<Button>().interactable);
        Assert.Contains(Enumerable.Range(0, 4), j => !s.找($"{打工容器}/打工(Clone)[{j}]/内容/开工").GetComponent<Button>().interactable);
        s.执行($"点 {打工容器}/打工(Clone)[{i}]/内容/开工");
        工作 任务 = s.玩家.工作;
        Assert.True(s.host.脚本<Working>().工作中);
        while (任务.时间 > 1)
        {
            s.rest.休息();
        }
        // After resting until one day of work remains, day 1 makes the final rest land on day 2,
        // away from the bill days 5 and 10, so the coin change is just the pay.
        s.玩家.天数 = 1;
        int 星币 = s.玩家.星币;
        s.rest.休息();
        Assert.Equal(星币 + 任务.报酬, s.玩家.星币);
        Assert.Contains(s.rest.提示列表, x => x.Contains("打工已完成!"));
        Assert.Null(s.玩家.工作);
        Assert.False(s.host.脚本<Working>().工作中);
        s.执行("Working.打开打工面板");
        // Once the job is over, the panel again offers a start button on the first job.
        Assert.True(s.找($"{打工容器}/打工(Clone)[0]/内容/开工").activeSelf);
    }

    [Fact]
    public void 辞职()
    {
        场景 s = 场景.新游戏();
        s.执行("Working.打开打工面板");
        s.执行($"点 {打工容器}/打工(Clone)[0]/内容/开工");
        s.执行("Working.打开打工面板");
        s.执行($"点 {打工容器}/打工(Clone)[0]/内容/辞职");
        Assert.Null(s.玩家.工作);
        Assert.False(s.找("画布/游戏页面/弹层/打工").activeSelf);
    }

    [Fact]
    public void 岛屿页面显示岛屿和队伍()
    {
        场景 s = 场景.新游戏();
        国家 g = Data.Instance.国家[0];
        // The elite army starts on one of its nation's middle islands, so the info line reads 中岛
        // with the nation name and the second team row is the elite army with 200 men.
        岛屿 d = Data.Instance.岛屿列表[g.精英军.处于岛屿];
        s.host.脚本<GamePage>().进入新的岛屿(d);
        Assert.Equal(d.坐标, s.玩家.所处岛屿);
        Assert.Equal(d.岛屿名称, s.文字("画布/游戏页面/岛屿页面/岛屿名称"));
        Assert.Equal("中岛 " + g.名称 + "国", s.文字("画布/游戏页面/岛屿页面/岛屿信息"));
        Assert.Equal("精英军", s.文字("画布/游戏页面/岛屿页面/队伍列表/队伍(Clone)[1]/名称"));
        Assert.Equal("200", s.文字("画布/游戏页面/岛屿页面/队伍列表/队伍(Clone)[1]/人数"));
    }

    [Fact]
    public void 招募一次并且星币不够时不能招募()
    {
        场景 s = 场景.新游戏();
        岛屿 d = Data.Instance.岛屿列表[s.玩家.所处岛屿];
        s.玩家.星币 = 0;
        // With 0 coins the recruit button shows but cannot be pressed; with 200 it can, and its
        // label gives the recruit's job, name and price.
        s.执行("GamePage.加载岛屿事件");
        Assert.False(s.找(事件 + "/蓝色按钮(Clone)").GetComponent<Button>().interactable);
        s.玩家.星币 = 200;
        s.执行("GamePage.加载岛屿事件");
        string 文字 = s.文字(事件 + "/蓝色按钮(Clone)/Text");
        s.执行("点 " + 事件 + "/蓝色按钮(Clone)");
        小人 新兵 = s.玩家.携带小队.Last();
        Assert.Equal($"招募{新兵.职业.名称}{新兵.名称}({新兵.小人价格}星币)", 文字);
        Assert.Equal(6, s.玩家.携带小队.Count);
        Assert.Equal(200 - 新兵.小人价格, s.玩家.星币);
        // The island recruits only once, so after reloading the button with that label is gone.
        Assert.False(d.可招募);
        s.执行("GamePage.加载岛屿事件");
        Assert.False(s.有按钮(事件, 文字));
    }

    [Fact]
    public void 闲聊五次后没有了()
    {
        场景 s = 场景.新游戏();
        // Each chat shows a line from the chat list; after five the island's chat count is 0 and
        // one child remains in the event area.
        for (int i = 5; i > 0; i--)
        {
            s.执行("点 " + 事件 + "/黄色按钮(Clone)");
            Assert.Contains(s.文字(场景.公共事件 + "/Text"), Data.Instance.闲聊列表.Cast<System.Xml.XmlNode>().Select(n => n.InnerText));
            s.点按钮(场景.公共事件 + "/按钮", "确定");
        }
        Assert.Equal(0, Data.Instance.岛屿列表[s.玩家.所处岛屿].闲聊次数);
        Assert.Equal(1, s.找(事件).transform.childCount);
    }
}
