/*
 * Plain serializable data records describe a player, countries, islands, troops, units and their
 * gear, factories, jobs and wars, and they refer to one another by object or by string name. The
 * only logic lives in read-only properties that compute values on each read. The player's score
 * multiplies two difficulty factors read from PlayerPrefs. Production sums over the owned islands,
 * and recruitment scales with island counts. A unit's age and lifespan are rolled lazily, and its
 * combat stats are parsed from strings held by its 职业's 武器 and 装备.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

 [Serializable]
    public class 玩家
    {
        public string 头像;
        public string 名称;
        public int 星币;
        public int 食物;
        public int 矿石;
        public int 神力;
        public int 神力上限;
        public int 神力等级;
        public int 钻石;
        public int 国家;
        public int 贡献;
        public int 官职;
        public int 工资;
        public 工作 工作;
        public List<小人> 携带小队;
        public List<小人> 家里小队;
        public List<岛屿> 拥有岛屿;
        public List<岛屿> 拥有小岛;
        public List<岛屿> 拥有中岛;
        public List<岛屿> 拥有大岛;
         public List<工厂> 工厂;
        public string 所处岛屿;
        public int 基地类型;
        public string 基地坐标;
        public int 基地上限;
        public int 年份;
        public int 天数;
        /// <summary>
        /// Starts at 100; writes through 士气 are kept within 0..100, for example assigning 130
        /// stores 100 and assigning -5 stores 0.
        /// </summary>
        public int _士气=100;

        public int 士气
        {
            get
            {
                return _士气;
            }
            set
            {
                if(value > 100)
                {
                    _士气 = 100;
                }else if(value < 0)
                {
                    _士气 = 0;
                }else
                {
                    _士气 = value;
                }
            }
        }


        public double 难度
        {

            get { //难度设置
                // PlayerPrefs.GetInt returns 0 for a missing key, so an unset "选择出身" gives 5.
                // Stored values 1 to 4 give 2, 1, 0.5 and 0.2, and any other value falls through
                // to 0.
                switch (PlayerPrefs.GetInt("选择出身")) {
                    case 0: return 5;
                    case 1: return 2;
                    case 2: return 1;
                    case 3: return 0.5;
                    case 4: return 0.2;
                }
                return 0;
            }
        }

        public double 难度2
        {

            get
            { //难度设置
                // Uses the same value table as 难度 but reads the key "选择天赋", so the two factors can
                // be set independently.
                switch (PlayerPrefs.GetInt("选择天赋"))
                {
                    case 0: return 5;
                    case 1: return 2;
                    case 2: return 1;
                    case 3: return 0.5;
                    case 4: return 0.2;
                }
                return 0;
            }
        }

        public int 评分
        {
            get
            {
                // The product is truncated toward zero by the int cast. For example, 难度 0.5, 难度2
                // 0.2 and 星币 33 give 3.3, which becomes 3. If either key holds a value outside
                // 0..4, the score is 0.
                return (int)(难度 * 难度2 * 星币);
            }
        }
        public int 食物产量
        {
            get
            {
                int 总食物 = 0;
                // Only 拥有岛屿 is summed; the 拥有小岛, 拥有中岛 and 拥有大岛 lists are not read here. 矿石产量 below
                // follows the same pattern for ore.
                for (int i = 0; i < 拥有岛屿.Count;i++) {
                    总食物 += 拥有岛屿[i].食物产量;
                }
                return 总食物;
            }
        }

        public int 矿石产量
        {
            get
            {
                int 总矿石 = 0;
                for (int i = 0; i < 拥有岛屿.Count; i++)
                {
                    总矿石 += 拥有岛屿[i].矿石产量;
                }
                return 总矿石;
            }
        }

        public int 食物消耗
        {
            get {
                // Each carried or home unit costs 3, plus a flat 3, so 4 units consume 15 and an
                // empty roster still consumes 3.
                return 总人口 * 3 + 3;
            }
        }

        public int 总人口
        {
            get
            {
                return 携带小队.Count + 家里小队.Count;
            }
        }

    }

    [Serializable]
    public class 国家
    {
        public int id;
        public string 名称;
        public string 头像;
        public int 巅峰人口;
        public int 人口;
        public int 野心;
        public int 野心增加;
        public int 主流职业;
        public int 关系;
        public List<string> 岛屿;
        public List<string> 小岛;
        public List<string> 中岛;
        public List<string> 大岛;
        public List<string> 入侵岛屿;
        public List<string> 被入侵岛屿;
        public 队伍 精英军;
        public 队伍 特殊军;
        public int 国家名次;

        public int 招募人数
        {
            get {
                // The multiplier is 3 while 人口 is below 巅峰人口 and 1 otherwise. With 2 small
                // islands, 1 medium and 0 large, that gives 2*3 + 1*10*3 = 36, or 12 when the
                // population has reached its peak.
                int buff = 人口 < 巅峰人口 ? 3:1;
                return 小岛.Count * buff + 中岛.Count * 10 * buff + 大岛.Count * 100 * buff;
            }
        }


    }

    [Serializable]
    public class 岛屿
    {
        public string 岛屿名称;
        public int 岛屿类型;
        public string 坐标;
        public int 所属国家;
        public string 所属岛屿;
        public List<string> 附属岛屿;
        public int 搜索次数;
        public int 闲聊次数;
        public bool 可招募;
        public int 食物产量;
        public int 矿石产量;
        public 队伍 他国侵略军;
        public 工厂 工厂;
        public List<队伍> 村民 = new List<队伍>();
        public 队伍 守军;
        public 队伍 精英军;
        public 队伍 特殊军;
        public List<队伍> 强盗 = new List<队伍>();
        public List<队伍> 其他队伍 = new List<队伍>();
        public bool 已被玩家私有化;
        public bool 烤肠;
        public List<队伍> 队伍
        {
            get {
                // A new list is built on every read, so adding to it does not change the island.
                // The order is 守军, 精英军, 特殊军, 他国侵略军, then 村民, then 强盗. 其他队伍 is never included.
                List<队伍> 所队伍 = new List<队伍>();
                // Single troops are skipped when null or when their 队伍人数 is 0 or less, so empty
                // garrisons never appear in the result.
                if(守军 != null && 守军.队伍人数 > 0)
                {
                    所队伍.Add(守军);
                }

                if (精英军 != null && 精英军.队伍人数 > 0)
                {
                    所队伍.Add(精英军);
                }

                if (特殊军 != null && 特殊军.队伍人数 > 0)
                {
                    所队伍.Add(特殊军);
                }

                if (他国侵略军 != null && 他国侵略军.队伍人数 > 0)
                {
                    所队伍.Add(他国侵略军);
                }

                // 村民 and 强盗 start as empty lists, so these loops simply add nothing when no groups
                // exist; only members with a positive 队伍人数 are kept.
                for (int i = 0; i < 村民.Count;i++)
                {
                    if(村民[i].队伍人数 > 0) {
                        所队伍.Add(村民[i]);
                    }
                }
                for (int i = 0; i < 强盗.Count; i++)
                {
                    if (强盗[i].队伍人数 > 0)
                    {
                        所队伍.Add(强盗[i]);
                    }
                }
                return 所队伍;
            }
        }
    }

    [Serializable]
    public class 队伍
    {
        public string 名称;
        public int 小队与玩家关系;
        public string 小队头像;
        public bool 小队状态;
        public int 队伍人数;
        public int 队伍人数上限;
        public bool 队伍属于;
        public string 处于岛屿;
        public int 队伍类型;
        public int 所属国家;

    }

    [Serializable]
    public class 小人
    {
        public string 名称;
        public string 头像;
        public int 力量;
        public int 技巧;
        public int 血量;
        public int 当前血量;
        public int _年龄;
        public int _大限;
        public 职业 职业;
    public int 小人价格;

        public int 年龄 {
            get {
                // Reading either 年龄 or 大限 fills both backing fields if they are 0. Random.Range
                // with int bounds excludes the upper bound, so age falls in 15..60 and lifespan in
                // 75..110. Setting either back to 0 makes the next read roll it again.
                if (_年龄 == 0)
                {
                    _年龄 = UnityEngine.Random.Range(15, 61);
                }
                if (_大限 == 0)
                {
                    _大限 = UnityEngine.Random.Range(75, 111);
                }
                return _年龄;
            }
            set {
                _年龄 = value;
            }
        }
        public int 大限 {
            get
            {
                if (_年龄 == 0)
                {
                    _年龄 = UnityEngine.Random.Range(15, 61);
                }
                if (_大限 == 0)
                {
                    _大限 = UnityEngine.Random.Range(75, 111);
                }
                return _大限;
            }
            set {
                _大限 = value;
            }
        }
        public int 攻击力
        {
            get
            {

                // The stat is parsed from the weapon's string field on each read, and int.Parse
                // throws a FormatException if that text is not an integer. 防御力, 攻击速度 and 攻击距离 work
                // the same way.
                return int.Parse(this.武器.攻击力);
            }
        }
        public int 防御力
        {
            get
            {

                return int.Parse(this.装备.防御);
            }
        }
        public float 攻击速度
        {
            get
            {

                return float.Parse(this.武器.攻击速度);
            }
        }
        public int 攻击距离
        {
            get
            {
                return int.Parse(this.武器.攻击距离);

            }
        }

        public int 移动速度
        {
            get
            {
                // For example, 技巧 5 with 降低移速 "3" gives 20 + 5 - 3 = 22.
                return 20 + 技巧 - int.Parse(this.装备.降低移速);
            }
        }

        public 武器 武器
        {
            get
            {
                // The unit has no weapon or equipment of its own; 武器 and 装备 are always taken from
                // the current 职业.
                return this.职业.武器;
            }
        }

        public 装备 装备
        {
            get
            {
                return this.职业.装备;
            }
        }

        //血量状态
        public int 血量状态
        {
            get {
                // 0 means exactly full health, 2 means below 30% and 1 covers everything else.
                // With 血量 100, 当前血量 29 gives 2 while 30 gives 1, because 30 < 30.0 is false. A
                // value above 血量 also gives 1.
                if (当前血量 == 血量) {
                    return 0;
                }else if (当前血量 < 血量 * 0.3) {
                    return 2;
                }else
                {
                    return 1;
                }
            }
        
        
        }




    }

    [Serializable]
    public class 武器 { //武器
        public int id;
        public string 名称;
        /// <summary>
        /// Combat values are kept as text and only turned into numbers by the 小人 properties, so
        /// they must hold numeric strings.
        /// </summary>
        public string 攻击力;
        public string 攻击速度;
        public string 攻击距离;
        public string 武器贴图;

    }

    [Serializable]
    public class 装备 { //装备
        public int id;
        public string 名称;
        public string 防御;
        public string 降低移速;
    }

    [Serializable]
    public class 职业
    {
    public int id;
    public string 名称;
    public int 职业类型;
    public int 力量;
    public int 技巧;
    public 武器 武器;
    public 装备 装备;
    public int 是否满级;
    /// <summary>
    /// Points to another 职业 instance, so a chain of stages can be walked through 下一阶段.
    /// </summary>
    public 职业 下一阶段;
    public int 升职消耗星币;
    public int 升职消耗矿石;
    public int 坐标;
    }

    [Serializable]
    public class 工厂
    {
    public string 名称;
    public int 价格;
    public int 最小收入;
    public int 最大收入;
    public string 介绍;
    public string 岛屿;
    }


    [Serializable]
    public class 工作
    {
        public int 人数;
        public int 时间;
        public int 报酬;
        public string 介紹;
    }

[Serializable]
    public class 战争
    {
        public string 岛屿;

        public int 进攻国家;
        public int 进攻人数;

        public int 防守国家;
        public int 防守人数;

        public int 防守胜率;
    public int 交战天数;
        public bool 玩家介入;
    }
