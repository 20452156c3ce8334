/*
 * Tests for fights and wars: a robbery answered by sending the army out, whose outcome depends on
 * the chosen member's health, a lost war that takes the player's factory, and units made by the
 * Rest script checked against the job data. 全军出击 is the shared start that waits for the robbery,
 * chooses to fight and selects the first member.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class 战斗Tests
{
    const string 出战 = "画布/游戏页面/弹层/选择出战/面板";

    static 场景 全军出击()
    {
        场景 s = 场景.新游戏();
        s.休息直到事件("打劫");
        s.点按钮(场景.公共事件 + "/按钮", "全军出击");
        Assert.True(Data.Instance.被打劫);
        // The fight button stays disabled until a member is picked.
        Assert.False(s.找(出战 + "/按钮/红色按钮(Clone)").GetComponent<Button>().interactable);
        s.执行("点 " + 出战 + "/内容/小人容器/小人(Clone)[0]");
        return s;
    }

    [Fact]
    public void 打劫后出战胜利()
    {
        场景 s = 全军出击();
        小人 r = s.玩家.携带小队[0];
        // Health far above any loss makes a win; the member must have lost some health and
        // survived.
        r.当前血量 = 1000000;
        int 星币 = s.玩家.星币;
        Assert.Contains("战斗胜利,击退了山贼!", s.执行("点 " + 出战 + "/按钮/红色按钮(Clone)"));
        Assert.InRange(r.当前血量, 1, 999999);
        Assert.Equal(星币, s.玩家.星币);
        Assert.False(Data.Instance.被打劫);
        Assert.False(s.找("画布/游戏页面/弹层/选择出战").activeSelf);
    }

    [Fact]
    public void 打劫后出战失败要交钱()
    {
        场景 s = 全军出击();
        小人 r = s.玩家.携带小队[0];
        // With 1 health the member falls to 0, the fight is lost and 500 coins are paid from 800,
        // leaving 300.
        r.当前血量 = 1;
        s.玩家.星币 = 800;
        string 输出 = s.执行("点 " + 出战 + "/按钮/红色按钮(Clone)");
        Assert.Contains("你失去了500星币", 输出);
        Assert.Contains("画布/游戏页面/顶栏/星币: 300", 输出);
        Assert.Equal(0, r.当前血量);
        Assert.False(Data.Instance.被打劫);
    }

    [Fact]
    public void 岛屿易主时收缴工厂()
    {
        场景 s = 场景.新游戏();
        岛屿 d = Data.Instance.小岛.First(y => y.所属国家 == 0);
        工厂 f = new 工厂 { 名称 = "铁匠铺", 最小收入 = 10, 最大收入 = 20, 岛屿 = d.岛屿名称 };
        d.工厂 = f;
        s.玩家.工厂.Add(f);
        // A defence chance of 0 with one battle day left lets nation 1 take the island on the next
        // war step.
        Data.Instance.战争.Add(new 战争 { 岛屿 = d.坐标, 进攻国家 = 1, 防守国家 = 0, 进攻人数 = 80, 防守人数 = 100, 防守胜率 = 0, 交战天数 = 1 });
        // Day 4 makes the rest reach day 5, so the bill shows and must no longer list the seized
        // factory.
        s.玩家.天数 = 4;
        string 输出 = s.执行("Rest.点击休息按钮");
        Assert.Contains("赤焰占领的铁匠铺被收缴了!", 输出);
        Assert.Contains("星币总收入", 输出);
        Assert.DoesNotContain(f.岛屿 + f.名称, 输出);
        Assert.Empty(s.玩家.工厂);
        Assert.Null(d.工厂);
        Assert.Equal(1, d.所属国家);
        Assert.Contains(d.坐标, Data.Instance.国家列表[1].小岛);
        Assert.Contains("攻打青岚国" + d.坐标 + "岛屿成功", Data.Instance.新闻内容.Single());
    }

    [Fact]
    public void 生成的小人是数据里的第一阶段职业()
    {
        场景 s = 场景.新游戏();
        List<小人> 列表 = new List<小人>();
        s.rest.生成小人(列表, 30);
        foreach (小人 r in 列表)
        {
            Assert.Contains(Data.Instance.职业, 线 => 线[0] == r.职业);
            Assert.True(r.攻击力 > 0 && r.防御力 > 0 && r.攻击速度 > 0 && r.攻击距离 > 0 && r.移动速度 > 0);
            Assert.Equal(r.血量, r.当前血量);
            Assert.Contains(r.名称, Data.Instance.小人名称列表.Cast<System.Xml.XmlNode>().Select(n => n.InnerText));
        }
        foreach (List<职业> 线 in Data.Instance.职业)
        {
            职业 z = 线[0];
            // Walks each job line: for three stages, i = 1 and 2 check the first two, which must
            // not be at max and must not lose 力量, and z ends on the last, which must be at max
            // with no next stage.
            for (int i = 1; i < 线.Count; i++, z = z.下一阶段)
            {
                Assert.Equal(0, z.是否满级);
                Assert.InRange(z.下一阶段.力量, z.力量, 999);
            }
            Assert.Equal(1, z.是否满级);
            Assert.Null(z.下一阶段);
        }
    }
}
