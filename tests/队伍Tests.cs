/*
 * Tests for the team panels on a new game: the summary of assets and squads, firing, sending
 * members between camp and home, a member's detail and promotion, the extra meal event, the ad
 * reward and a locked feature. Each presses buttons by their UI paths and checks both the shown
 * text and the player's data in Data.Instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class 队伍Tests
{
    const string 面板 = "画布/游戏页面/弹层/队伍/面板";
    const string 详情 = "画布/游戏页面/弹层/队伍详情/面板";
    const string 行 = 详情 + "/内容/详情蒙版/详情容器/小人(Clone)";
    const string 小人详情 = "画布/游戏页面/弹层/小人详情/面板";

    [Fact]
    public void 队伍面板显示资产和队伍()
    {
        场景 s = 场景.新游戏();
        s.玩家.食物 = 12345;
        string 输出 = s.执行("Team.打开队伍面板");
        // 12345 food is shown in units of 10000 with one decimal, 1.2万; the 7 people are 5 carried
        // and 2 at home, against caps of 20 and 10.
        Assert.Contains("食物底板/食物文本: 1.2万", 输出);
        Assert.Contains("人口文本: 7", 输出);
        Assert.Contains("营地/人口图标/人口文本: 5/20", 输出);
        Assert.Contains("家/人口图标/人口文本: 2/10", 输出);
        // Daily wage sums each member's price divided by 10 and rounded down: prices 95 and 120
        // give 9 + 12 = 21.
        int 工资 = s.玩家.携带小队.Concat(s.玩家.家里小队).Sum(r => r.小人价格 / 10);
        Assert.Contains("队伍结算日工资：-" + 工资, 输出);
        Assert.Contains("士气：100", 输出);
    }

    [Fact]
    public void 取消后解雇只收新选的价格()
    {
        场景 s = 场景.新游戏();
        s.执行("Team.打开队伍面板");
        s.执行("点 " + 面板 + "/玩家队伍/家/蓝色按钮");
        Assert.Equal("家", s.文字(详情 + "/标题/0"));
        // Picking row 0 and cancelling must drop that choice, so the fire price shown later is row
        // 1's alone.
        s.执行("点 " + 详情 + "/按钮/解雇");
        s.执行("点 " + 行 + "[0]/点击");
        s.执行("点 " + 详情 + "/按钮/取消");
        s.执行("点 " + 详情 + "/按钮/解雇");
        小人 留下 = s.玩家.家里小队[0], 解雇 = s.玩家.家里小队[1];
        Assert.Contains("解雇价格: ×" + 解雇.小人价格, s.执行("点 " + 行 + "[1]/点击"));
        // One coin short, firing does nothing; with exactly the price it removes row 1, leaves
        // coins at 0 and closes the panel.
        s.玩家.星币 = 解雇.小人价格 - 1;
        s.执行("点 " + 详情 + "/按钮/解雇");
        Assert.Equal(2, s.玩家.家里小队.Count);
        s.玩家.星币 = 解雇.小人价格;
        s.执行("点 " + 详情 + "/按钮/解雇");
        Assert.Equal(new[] { 留下 }, s.玩家.家里小队);
        Assert.Equal(0, s.玩家.星币);
        Assert.False(s.找("画布/游戏页面/弹层/队伍详情").activeSelf);
    }

    [Fact]
    public void 派遣花神力且不超过容量()
    {
        场景 s = 场景.新游戏();
        // 14 new members bring the camp to 19 of 20, so of the two home members picked only one
        // fits; the dispatch costs 1 divine power, 10 to 9.
        s.rest.生成小人(s.玩家.携带小队, 14);
        s.执行("Team.打开队伍面板");
        s.执行("点 " + 面板 + "/玩家队伍/前往营地");
        s.执行("点 " + 行 + "[0]");
        s.执行("点 " + 行 + "[1]");
        Assert.Equal("x1", s.文字(详情 + "/按钮/派遣/派遣价格"));
        s.执行("点 " + 详情 + "/按钮/派遣");
        Assert.Equal(20, s.玩家.携带小队.Count);
        Assert.Single(s.玩家.家里小队);
        Assert.Equal(9, s.玩家.神力);
        Assert.Equal("20/20", s.文字(面板 + "/玩家队伍/营地/人口图标/人口文本"));
        s.执行("点 " + 面板 + "/玩家队伍/前往家");
        // With no divine power the dispatch back home does nothing.
        s.玩家.神力 = 0;
        s.执行("点 " + 行 + "[0]");
        s.执行("点 " + 详情 + "/按钮/派遣");
        Assert.Single(s.玩家.家里小队);
    }

    [Fact]
    public void 小人详情和升职()
    {
        场景 s = 场景.新游戏();
        s.执行("Team.打开队伍面板");
        s.执行("点 " + 面板 + "/玩家队伍/营地/蓝色按钮");
        小人 r = s.玩家.携带小队[0];
        职业 下一阶段 = r.职业.下一阶段;
        // One point of 力量 below the next stage's need disables the promote button; adding it lets
        // the promotion go through.
        r.力量 = 下一阶段.力量 - 1;
        r.技巧 = 下一阶段.技巧;
        s.执行("点 " + 行 + "[0]/详情");
        Assert.Contains(r.名称, s.文字(小人详情 + "/标题/0"));
        Assert.False(s.找(小人详情 + "/内容/按钮/蓝色按钮(Clone)").GetComponent<Button>().interactable);
        r.力量 += 1;
        s.执行("点 " + 行 + "[0]/详情");
        s.执行("点 " + 小人详情 + "/内容/按钮/蓝色按钮(Clone)");
        Assert.Same(下一阶段, r.职业);
        Assert.Equal(100, s.玩家.星币);
        Assert.Equal(40, s.玩家.矿石);
        Assert.Equal(下一阶段.名称, s.文字(行 + "[0]/职业"));
    }

    [Fact]
    public void 加餐花食物加士气()
    {
        场景 s = 场景.新游戏();
        // Morale goes from 90 to 95 and food from 200 to 165; with 34 food the meal is not
        // offered, only the answer that closes the panel.
        s.玩家.士气 = 90;
        s.执行("Team.加餐事件");
        string 输出 = s.点按钮(场景.公共事件 + "/按钮", "今晚加餐");
        Assert.Contains("失去35食物", 输出);
        Assert.Equal(165, s.玩家.食物);
        Assert.Equal(95, s.玩家.士气);
        s.玩家.食物 = 34;
        s.执行("Team.加餐事件");
        Assert.False(s.有按钮(场景.公共事件 + "/按钮", "今晚加餐"));
        s.点按钮(场景.公共事件 + "/按钮", "钱不够");
        Assert.False(s.找("画布/游戏页面/弹层/公共事件").activeSelf);
    }

    [Fact]
    public void 看广告提升力量或技巧()
    {
        场景 s = 场景.新游戏();
        Assert.True(s.找("画布/游戏页面/广告/广告按钮").GetComponent<Button>().interactable);
        int 力量 = s.玩家.携带小队.Sum(r => r.力量), 技巧 = s.玩家.携带小队.Sum(r => r.技巧);
        Assert.Contains("提升力量2点", s.执行("广告.看广告"));
        Assert.Equal(力量 + 2, s.玩家.携带小队.Sum(r => r.力量));
        // The first ad, with the result as the test finds it, adds 2 strength across the squad; a
        // skipped ad adds 2 skill instead.
        Advertisement.nextResult = ShowResult.Skipped;
        Assert.Contains("提升技巧2点", s.执行("广告.看广告"));
        Assert.Equal(技巧 + 2, s.玩家.携带小队.Sum(r => r.技巧));
    }

    [Fact]
    public void 剑池未开放()
    {
        Assert.Contains("提示(Clone)/Text: 未开放!", 场景.新游戏().执行("剑池.点击剑阁图标"));
    }
}
