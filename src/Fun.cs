/*
 * Base class for the game's scripts. It supplies shared helpers (rich-text color, short numbers,
 * XML from Resources, percentage rolls, building teams and random units, ranking countries) and
 * the two ways into a game. 创建新游戏 loads the static data once and then rebuilds the whole world in
 * Data.Instance from the country XML. It places the player on the first small island of the
 * country saved under 选择国家. 继续游戏存档 loads the same static data and then reads a save slot; both
 * paths end in 打开游戏页面.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 脚本公用的方法：清空列表、颜色字、数字显示、读取XML、几率、生成队伍和小人、国家排名，以及新游戏和继续游戏。
/// </summary>
public class Fun : MonoBehaviour
{
    /// <summary>
    /// The health-bar colors 选择出战小人 picks by a unit's 血量状态: 0 is full, 1 is lightly hurt, anything
    /// else is badly hurt.
    /// </summary>
    public Color 满血颜色 = new Color(0.24f, 1f, 0.33f);
    public Color 轻伤颜色 = new Color(1f, 0.85f, 0.2f);
    public Color 重伤颜色 = new Color(1f, 0.24f, 0.24f);

    /// <summary>
    /// 删除所有子元素
    /// </summary>
    public void 清空子元素(Transform t)
    {
        // Walks backwards, so the indexes still to visit stay valid even if a child leaves the
        // list at once.
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            Destroy(t.GetChild(i).gameObject);
        }
    }

    public string 返回颜色字(string 颜色, string 文字)
    {
        // Unity rich text: ("#ff3c3c", "x") gives "<color=#ff3c3c>x</color>".
        return string.Format("<color={0}>{1}</color>", 颜色, 文字);
    }

    /// <summary>
    /// 一万以上以万为单位显示，保留一位小数
    /// </summary>
    public string 返回数字(string 数字)
    {
        int n = int.Parse(数字);
        // "12345" gives 12345/10000f = 1.2345, shown as "1.2万"; "9999" comes back as the same
        // string. Text that is not a number throws.
        return n < 10000 ? 数字 : (n / 10000f).ToString("0.0") + "万";
    }

    /// <summary>
    /// 读取Resources下的XML，返回根节点的子节点
    /// </summary>
    public XmlNodeList 读取XML(string 路径)
    {
        XmlDocument doc = new XmlDocument();
        // A missing asset leaves null after the cast, and reading .text throws.
        doc.LoadXml((Resources.Load(路径, typeof(TextAsset)) as TextAsset).text);
        return doc.DocumentElement.ChildNodes;
    }

    public bool 几率(int 百分比)
    {
        // Range(0, 100) gives 0 to 99, so 30 succeeds for 30 of the 100 values, 0 never succeeds,
        // and 100 or more always does.
        return Random.Range(0, 100) < 百分比;
    }

    public 队伍 生成队伍(国家 国, string 名称, int 人数, bool 属于, int 类型)
    {
        // A new team starts at full strength: its cap equals its count.
        队伍 d = new 队伍 { 名称 = 名称, 队伍人数 = 人数, 队伍人数上限 = 人数, 队伍属于 = 属于, 队伍类型 = 类型, 小队状态 = true };
        //山贼没有国家
        if (国 != null)
        {
            d.所属国家 = 国.id;
            d.小队头像 = 国.头像;
            d.小队与玩家关系 = 国.关系;
        }
        return d;
    }

    /// <summary>
    /// 生成小人：随机名称，随机职业线的第一阶段
    /// </summary>
    public void 生成小人(List<小人> 列表, int 数量)
    {
        for (int i = 0; i < 数量; i++)
        {
            // Needs 加载数据 to have run, because it reads the career lines and the name list. Every
            // new unit starts at stage 0 of its line.
            List<职业> 职业线 = Data.Instance.职业[Random.Range(0, Data.Instance.职业.Count)];
            // The upper bound is exclusive: health is 80 to 120, strength and skill 5 to 15, price
            // 50 to 100, and the portrait "1" to "5".
            int 血量 = Random.Range(80, 121);
            列表.Add(new 小人
            {
                名称 = Data.Instance.小人名称列表[Random.Range(0, Data.Instance.小人名称列表.Count)].InnerText,
                头像 = Random.Range(1, 6).ToString(),
                职业 = 职业线[0],
                //第二阶段要求的力量和技巧在这个范围内
                力量 = Random.Range(5, 16),
                技巧 = Random.Range(5, 16),
                血量 = 血量,
                当前血量 = 血量,
                小人价格 = Random.Range(50, 101)
            });
        }
    }

    /// <summary>
    /// 按人口排名，人口最多的是第1名
    /// </summary>
    public void 国家排名()
    {
        List<国家> 排名 = new List<国家>(Data.Instance.国家);
        // Sorts a copy from most to least population, so Data.Instance.国家 keeps its order.
        // Populations 500, 800 and 300 get ranks 2, 1 and 3.
        排名.Sort((a, b) => b.人口.CompareTo(a.人口));
        for (int i = 0; i < 排名.Count; i++)
        {
            排名[i].国家名次 = i + 1;
        }
    }

    /// <summary>
    /// 新游戏：按选择的国家生成世界和玩家
    /// </summary>
    public void 创建新游戏(GameObject 游戏页面, GameObject 加载页面)
    {
        加载页面.SetActive(true);
        加载数据();
        Data d = Data.Instance;
        // Every world list is replaced, so a new game drops the previous world; only the
        // once-loaded static data survives.
        d.国家 = new List<国家>();
        d.国家列表 = new Dictionary<int, 国家>();
        d.岛屿列表 = new Dictionary<string, 岛屿>();
        d.岛屿 = new List<岛屿>();
        d.小岛 = new List<岛屿>();
        d.中岛 = new List<岛屿>();
        d.大岛 = new List<岛屿>();
        d.野岛 = new List<岛屿>();
        d.战争 = new List<战争>();
        d.战后队伍 = new List<队伍>();
        d.新闻内容 = new List<string>();
        foreach (XmlElement e in 读取XML("XML/国家"))
        {
            国家 g = new 国家
            {
                id = 整数(e, "id"),
                名称 = e.GetAttribute("名称"),
                头像 = e.GetAttribute("头像"),
                人口 = 整数(e, "人口"),
                巅峰人口 = 整数(e, "巅峰人口"),
                野心增加 = 整数(e, "野心增加"),
                主流职业 = 整数(e, "主流职业"),
                关系 = 整数(e, "关系"),
                岛屿 = new List<string>(),
                小岛 = new List<string>(),
                中岛 = new List<string>(),
                大岛 = new List<string>(),
                入侵岛屿 = new List<string>(),
                被入侵岛屿 = new List<string>()
            };
            d.国家.Add(g);
            // Keyed by id: a repeated id replaces the map entry, while both countries stay in 国家.
            d.国家列表[g.id] = g;
            foreach (XmlElement x in e.ChildNodes)
            {
                岛屿 y = new 岛屿
                {
                    坐标 = x.GetAttribute("坐标"),
                    岛屿名称 = x.GetAttribute("岛屿名称"),
                    岛屿类型 = 整数(x, "岛屿类型"),
                    食物产量 = 整数(x, "食物产量"),
                    矿石产量 = 整数(x, "矿石产量"),
                    所属国家 = g.id,
                    可招募 = true,
                    闲聊次数 = 5
                };
                // Garrison size by island type: 0 (large) gets 1000, 1 (medium) gets 400, and any
                // other type gets 100.
                y.守军 = 生成队伍(g, "守军", y.岛屿类型 == 0 ? 1000 : y.岛屿类型 == 1 ? 400 : 100, false, 0);
                d.岛屿列表[y.坐标] = y;
                d.岛屿.Add(y);
                g.岛屿.Add(y.坐标);
                (y.岛屿类型 == 0 ? d.大岛 : y.岛屿类型 == 1 ? d.中岛 : d.小岛).Add(y);
                (y.岛屿类型 == 0 ? g.大岛 : y.岛屿类型 == 1 ? g.中岛 : g.小岛).Add(y.坐标);
            }
            g.精英军 = 生成队伍(g, "精英军", 200, false, 1);
            // The elite army sits on a random medium island of its country, so each country needs
            // at least one.
            g.精英军.处于岛屿 = g.中岛[Random.Range(0, g.中岛.Count)];
            d.岛屿列表[g.精英军.处于岛屿].精英军 = g.精英军;
        }
        国家排名();

        // The saved country id must exist in 国家列表, or the lookup throws.
        国家 玩家国家 = d.国家列表[PlayerPrefs.GetInt("选择国家")];
        // The player's base is the first small island of that country in XML order.
        岛屿 基地 = d.岛屿列表[玩家国家.小岛[0]];
        基地.已被玩家私有化 = true;
        玩家 p = new 玩家
        {
            名称 = "领主",
            头像 = "0",
            国家 = 玩家国家.id,
            星币 = 200,
            食物 = 200,
            矿石 = 50,
            神力上限 = 10,
            神力 = 10,
            神力等级 = 1,
            年份 = 1,
            天数 = 0,
            所处岛屿 = 基地.坐标,
            基地坐标 = 基地.坐标,
            基地类型 = 基地.岛屿类型,
            基地上限 = 10,
            携带小队 = new List<小人>(),
            家里小队 = new List<小人>(),
            拥有岛屿 = new List<岛屿> { 基地 },
            拥有小岛 = new List<岛屿> { 基地 },
            拥有中岛 = new List<岛屿>(),
            拥有大岛 = new List<岛屿>(),
            工厂 = new List<工厂>()
        };
        // Five units travel with the player and two stay at home.
        生成小人(p.携带小队, 5);
        生成小人(p.家里小队, 2);
        d.玩家 = p;
        打开游戏页面(游戏页面, 加载页面);
    }

    /// <summary>
    /// 继续游戏：读取存档后打开游戏页面
    /// </summary>
    public void 继续游戏存档(int 槽, GameObject 游戏页面, GameObject 加载页面, Save save)
    {
        加载页面.SetActive(true);
        // Runs before the save is read, so the static lists exist whichever way the game starts.
        加载数据();
        save.ReadGame(槽);
        打开游戏页面(游戏页面, 加载页面);
    }

    void 打开游戏页面(GameObject 游戏页面, GameObject 加载页面)
    {
        加载页面.SetActive(false);
        游戏页面.SetActive(true);
        GamePage g = 游戏页面.GetComponent<GamePage>();
        // The top bar is refreshed first. 进入新的岛屿 then sets 所处岛屿, which 加载岛屿事件 reads next, so these
        // two calls must stay in this order.
        g.更新时间(g.时间);
        g.更新神力(g.神力);
        g.更新星币(g.星币);
        g.进入新的岛屿(Data.Instance.岛屿列表[Data.Instance.玩家.所处岛屿]);
        g.加载岛屿事件();
    }

    /// <summary>
    /// 读取名称、武器、装备、职业和闲聊，只读一次
    /// </summary>
    void 加载数据()
    {
        Data d = Data.Instance;
        // 职业 works as the loaded flag. It is the last list assigned below, so the XML files are
        // read once per run.
        if (d.职业 != null)
        {
            return;
        }
        d.小人名称列表 = 读取XML("XML/名称");
        d.小人武器列表 = 读取XML("XML/武器");
        d.小人装备列表 = 读取XML("XML/装备");
        d.小人职业列表 = 读取XML("XML/职业");
        d.闲聊列表 = 读取XML("XML/闲聊");
        d.武器 = new List<武器>();
        foreach (XmlElement e in d.小人武器列表)
        {
            d.武器.Add(new 武器 { id = 整数(e, "id"), 名称 = e.GetAttribute("名称"), 攻击力 = e.GetAttribute("攻击力"), 攻击速度 = e.GetAttribute("攻击速度"), 攻击距离 = e.GetAttribute("攻击距离"), 武器贴图 = e.GetAttribute("武器贴图") });
        }
        d.装备 = new List<装备>();
        foreach (XmlElement e in d.小人装备列表)
        {
            d.装备.Add(new 装备 { id = 整数(e, "id"), 名称 = e.GetAttribute("名称"), 防御 = e.GetAttribute("防御"), 降低移速 = e.GetAttribute("降低移速") });
        }
        d.职业 = new List<List<职业>>();
        foreach (XmlNode 线 in d.小人职业列表)
        {
            List<职业> 职业线 = new List<职业>();
            foreach (XmlElement e in 线.ChildNodes)
            {
                职业 z = new 职业
                {
                    id = 整数(e, "id"),
                    名称 = e.GetAttribute("名称"),
                    职业类型 = 整数(e, "职业类型"),
                    力量 = 整数(e, "力量"),
                    技巧 = 整数(e, "技巧"),
                    武器 = d.武器[整数(e, "武器")],
                    装备 = d.装备[整数(e, "装备")],
                    升职消耗星币 = 整数(e, "升职消耗星币"),
                    升职消耗矿石 = 整数(e, "升职消耗矿石")
                };
                //上一阶段升职后是这一阶段
                if (职业线.Count > 0)
                {
                    // Each stage points to the next stage of its line.
                    职业线[职业线.Count - 1].下一阶段 = z;
                }
                职业线.Add(z);
            }
            // The last stage of each line is marked as fully promoted; a line with no stages
            // throws here.
            职业线[职业线.Count - 1].是否满级 = 1;
            d.职业.Add(职业线);
        }
    }

    int 整数(XmlElement e, string 名称)
    {
        return int.Parse(e.GetAttribute(名称));
    }
}
