/*
 * Drives the Rest script on a scene started as a new game, either through the rest button command,
 * whose returned text is searched for prompts, top-bar values and bills, or by calling its steps
 * directly. All tests read and change the shared Data.Instance and its player, so a value set
 * before a rest decides which branch the rest takes: the day number picks bill, year and recruit
 * days, while food, coins, ages and ambitions pick the messages and losses. Random events are
 * reached by resting until their text shows, which the seeded scene makes repeatable.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class 休息Tests
{
    [Fact]
    public void 休息五天有账单和提示并保存()
    {
        场景 s = 场景.新游戏();
        // Set below the cap of 10 shown on the top bar so the one-point recovery is visible.
        s.玩家.神力 = 5;
        int 食物 = s.玩家.食物;
        string 输出 = s.执行("Rest.点击休息按钮");
        Assert.Contains("提示(Clone)/Text: 神力恢复+1", 输出);
        Assert.Contains("画布/游戏页面/顶栏/神力: 6/10", 输出);
        Assert.Contains("粮食消耗-24", 输出);
        Assert.Equal(食物 - 24, s.玩家.食物);
        Assert.Equal(0, s.找("画布/休息页面/提示").transform.childCount);
        // Four more rests reach day 5, a day on which the bill panel and its income summary show.
        for (int i = 0; i < 4; i++)
        {
            输出 = s.执行("Rest.点击休息按钮");
        }
        Assert.Contains("画布/游戏页面/顶栏/时间: 1年5日", 输出);
        Assert.Contains("星币总收入", 输出);
        Assert.True(s.找("画布/休息页面/账单").activeSelf);
        // A fresh scene over the same folder reads the save these rests left, so slot 0 lists the
        // divine power level.
        Assert.Contains("存档(Clone)[0]/存档左侧/左上/Text: 神力等级：1", new 场景(s.目录).执行("HomePage.开始游戏"));
    }

    [Fact]
    public void 饥饿和拖欠工资降低士气()
    {
        场景 s = 场景.新游戏();
        s.玩家.食物 = 1;
        s.玩家.星币 = 0;
        小人 r = s.玩家.携带小队[0];
        for (int i = 0; i < 5; i++)
        {
            s.rest.休息();
        }
        // Expected health is full health less five losses of 15% and plus four gains of 5%, each
        // rounded down; with 血量 100 that is 100 - 75 + 20 = 45.
        Assert.Equal(r.血量 - 5 * Mathf.FloorToInt(r.血量 * 0.15f) + 4 * Mathf.FloorToInt(r.血量 * 0.05f), r.当前血量);
        // Morale is 100 after a new game, so hunger and unpaid wages cost 30 over the five rests.
        Assert.Equal(70, s.玩家.士气);
        Assert.Contains("由于您拖欠士兵工资,您的部队士气-5!", s.rest.提示列表);
        Assert.Contains("由于饥饿,您的部队士气-5!", s.rest.提示列表);
        // With both squads empty nobody can leave, and the bill is still applied.
        s.玩家.携带小队.Clear();
        s.玩家.家里小队.Clear();
        s.玩家.星币 = -10;
        s.玩家.士气 = 20;
        // Day 9 makes this single rest reach day 10, a bill day, and the negative coins cost 5
        // morale, from 20 to 15.
        s.玩家.天数 = 9;
        s.rest.休息();
        Assert.Equal(15, s.玩家.士气);
        Assert.True(s.找("画布/休息页面/账单").activeSelf);
    }

    [Fact]
    public void 老人在大限之年离开队伍()
    {
        场景 s = 场景.新游戏();
        小人 老人 = s.玩家.家里小队[0];
        老人.大限 = 老人.年龄 + 1;
        // His limit is one year above his age and day 98 puts the year change two rests away: the
        // first rest keeps him, the second moves into year 2 and he leaves.
        s.玩家.天数 = 98;
        s.执行("Rest.点击休息按钮");
        Assert.Contains(老人, s.玩家.家里小队);
        string 输出 = s.执行("Rest.点击休息按钮");
        Assert.DoesNotContain(老人, s.玩家.家里小队);
        Assert.Contains($"一位{老人.职业.名称}由于身体年迈离开了队伍!", 输出);
        Assert.Equal(2, s.玩家.年份);
    }

    [Fact]
    public void 精英军巡逻只留在一个岛屿()
    {
        场景 s = 场景.新游戏();
        for (int i = 0; i < 6; i++)
        {
            s.rest.精英军巡逻();
        }
        // After six patrols each elite army must sit on exactly one island, and the island its
        // 处于岛屿 points to must be that one.
        foreach (国家 g in Data.Instance.国家)
        {
            Assert.Single(Data.Instance.岛屿, y => y.精英军 == g.精英军);
            Assert.Same(g.精英军, Data.Instance.岛屿列表[g.精英军.处于岛屿].精英军);
        }
    }

    [Fact]
    public void 战争结果写入新闻且守军补满()
    {
        场景 s = 场景.新游戏();
        国家 进攻 = Data.Instance.国家[0];
        // Ambition 100 with no growth makes this nation start exactly one war on the next 国家运作.
        进攻.野心 = 100;
        进攻.野心增加 = 0;
        s.rest.国家运作();
        战争 z = Data.Instance.战争.Single();
        岛屿 d = Data.Instance.岛屿列表[z.岛屿];
        Assert.Contains(z.岛屿, 进攻.入侵岛屿);
        // The invading force is the island's only team of type 7.
        Assert.Same(d.他国侵略军, d.队伍.Single(q => q.队伍类型 == 7));
        // With the defender's elite army on the island and one battle day left, 战争计算 ends the war
        // as the assertions expect: the attack fails and the news line says so.
        d.精英军 = Data.Instance.国家列表[z.防守国家].精英军;
        z.交战天数 = 1;
        s.rest.战争计算();
        Assert.Empty(Data.Instance.战争);
        Assert.EndsWith("岛屿失败。\n", Data.Instance.新闻内容.Single());
        // The garrison loses half the attackers by integer division: 401 attackers cost 200 men.
        Assert.Equal(d.守军.队伍人数上限 - z.进攻人数 / 2, d.守军.队伍人数);
        Assert.Contains("失败", s.执行("新闻.打开新闻页面"));
        // Three refills bring the garrison back to its cap and leave 战后队伍 empty.
        for (int i = 0; i < 3; i++)
        {
            s.rest.兵力补满();
        }
        Assert.Equal(d.守军.队伍人数上限, d.守军.队伍人数);
        Assert.Empty(Data.Instance.战后队伍);
        // Only a nation that still holds an island is attacked; with none, no war starts.
        foreach (国家 g in Data.Instance.国家)
        {
            g.野心 = g.野心增加 = 0;
        }
        // With nations 2 and 3 holding no island, each of the three runs below must target nation
        // 1.
        Data.Instance.国家[2].岛屿.Clear();
        Data.Instance.国家[3].岛屿.Clear();
        for (int i = 0; i < 3; i++)
        {
            进攻.野心 = 100;
            s.rest.国家运作();
        }
        Assert.All(Data.Instance.战争, w => Assert.Equal(Data.Instance.国家[1].id, w.防守国家));
        // Once nation 1 also holds none, the run starts no war, the count stays at the three from
        // the loop, and the ambition is still spent down to 0.
        Data.Instance.国家[1].岛屿.Clear();
        进攻.野心 = 100;
        s.rest.国家运作();
        Assert.Equal(3, Data.Instance.战争.Count);
        Assert.Equal(0, 进攻.野心);
    }

    [Fact]
    public void 国家每二十天招募并按人口排名()
    {
        场景 s = 场景.新游戏();
        国家 g = Data.Instance.国家[2];
        int 人口 = g.人口;
        // Day 19 makes one rest reach day 20, a recruiting day, which adds 招募人数 to the population.
        s.玩家.天数 = 19;
        s.rest.休息();
        Assert.Equal(人口 + g.招募人数, g.人口);
        // After the population jump, 国家招募 reranks: the largest population gets rank 1 and ranks
        // run 1 to 4 in descending population order.
        g.人口 = 100000;
        s.rest.国家招募();
        Assert.Equal(1, g.国家名次);
        Assert.Equal(Enumerable.Range(1, 4), Data.Instance.国家.OrderByDescending(x => x.人口).Select(x => x.国家名次));
    }

    [Fact]
    public void 随机事件的消息()
    {
        场景 s = 场景.新游戏();
        s.休息直到事件("神秘人送你钱。");
        int 星币 = s.玩家.星币;
        Assert.Contains("星币+10", s.点按钮(场景.公共事件 + "/按钮", "确定"));
        Assert.Equal(星币 + 10, s.玩家.星币);
        Assert.False(s.找("画布/游戏页面/弹层/公共事件").activeSelf);
    }

    [Fact]
    public void 打劫时老实交钱()
    {
        场景 s = 场景.新游戏();
        s.休息直到事件("打劫");
        // Set after the event shows because the waiting loop refills coins to 100000; 800 - 500 =
        // 300.
        s.玩家.星币 = 800;
        Assert.Contains("你失去了500星币", s.点按钮(场景.公共事件 + "/按钮", "老实交钱"));
        Assert.Equal(300, s.玩家.星币);
    }

    [Fact]
    public void 流浪者请求加入()
    {
        场景 s = 场景.新游戏();
        // Removing two of the 5 carried members leaves 3, so the wanderer who joins becomes the
        // fourth, index 3.
        s.玩家.携带小队.RemoveRange(0, 2);
        s.休息直到事件("我叫");
        s.点按钮(场景.公共事件 + "/按钮", "收入账下");
        Assert.Equal(4, s.玩家.携带小队.Count);
        Assert.Contains(s.玩家.携带小队[3].名称, s.文字(场景.公共事件 + "/Text"));
    }
}
