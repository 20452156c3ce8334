/*
 * Advances the game by one day each time the player rests, changing the shared Data.Instance state
 * in a fixed order and then saving. 休息 moves the calendar, restores power and health, uses food,
 * settles work, runs nation wars and ambitions, rolls random events and, every fifth day, builds
 * an income statement and refills island state. Nations gain ambition in 国家运作, open wars through
 * 进攻其他国家, and 战争计算 counts each war down and settles it with 进攻成功 or 防守成功. Messages are queued by
 * 提示, and Update shows them as clickable tips that 删除提示 removes after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Rest : Fun
{
    /// <summary>
    /// The private modifier binds only to 游戏脚本; the next five fields are private by default anyway.
    /// </summary>
    private 
    GamePage 游戏脚本;
    GameObject 提示页面;
    GameObject 提示预制体;
    GameObject 账单预制体;
    GameObject 分割线预制体;
    GameObject 公共面板;
    /// <summary>
    /// Set to false in Start and in the tip handlers once the queue is empty; nothing in this class
    /// sets it to true.
    /// </summary>
    public bool 提示中;
    /// <summary>
    /// Queue of tip texts still waiting to be shown. Update takes one entry from the front each
    /// frame.
    /// </summary>
    public List<string> 提示列表;
    public Save save;
    /// <summary>
    /// Holds the tip object shown most recently, and is cleared when that tip is clicked away.
    /// </summary>
    public GameObject 存在提示;

    // Start is called before the first frame update
    void Start()
    {
        // Every reference is found by walking up the hierarchy from this object, so this component
        // has to sit exactly two levels below the GamePage object.
        游戏脚本 = transform.parent.parent.GetComponent<GamePage>();
        提示页面 = transform.parent.parent.parent.Find("休息页面").gameObject;
        公共面板 = transform.parent.parent.Find("弹层/公共事件").gameObject;
        提示预制体 = Resources.Load("Prefabs/提示", typeof(GameObject)) as GameObject;
        账单预制体 = Resources.Load("Prefabs/账单", typeof(GameObject)) as GameObject;
        分割线预制体 = Resources.Load("Prefabs/分割线", typeof(GameObject)) as GameObject;
        提示中 = false;
        // 提示 adds to this list, so no tip can be queued before Start has run.
        提示列表 = new List<string>();
        存在提示 = null;
    }

	public void 点击休息按钮()
	{
		休息();
	}

    public void 休息()
    {
        // 天数增加
        Data.Instance.玩家.天数+=1;
        // Days run from 0 to 99. On reaching 100 the count drops back to 0 in the same call, so
        // 100 is never seen afterwards.
        if (Data.Instance.玩家.天数==100)
        {
        	// Ageing happens once per game year, before the day is reset.
        	小人年龄增长();
            Data.Instance.玩家.天数=0;
            Data.Instance.玩家.年份 +=1;

        }

        // The time display is refreshed right after the calendar moves, so it never shows the day
        // before the rest.
        游戏脚本.更新时间(游戏脚本.时间);

        // 神力恢复
        恢复神力();

        // 小队里小人的血量
		恢复队伍小人血量(); 	

        // 天数增加 消耗食物
        扣除食物();

        // 工作结算
        打工结算();

        // 进行战争计算
        战争计算();

        // 国家系统操作
        国家运作();

        // 随机事件 30%几率触发
        if (几率(30))
        {
            // When the roll succeeds, the event panel opens. Its buttons change state only when
            // the player clicks them, which can be after the rest of this method has run.
            触发随机事件();
        }

        //每20天国家招募一次
        if (Data.Instance.玩家.天数 % 20 == 0)
        {
            国家招募();
		}

        //每5天触发的事件
        if (Data.Instance.玩家.天数 % 5 == 0)
        {
            生成账单();

            刷新岛屿招募();

            精英军巡逻();

            兵力补满();
        }

		//每5天触发的事件
	    if (Data.Instance.玩家.天数 % 5 == 0)
	    {
	    	// The current island is entered again and its events reloaded every five days, after
	    	// the statement and patrol changes above.
	    	游戏脚本.进入新的岛屿(Data.Instance.岛屿列表[Data.Instance.玩家.所处岛屿]);


	    	游戏脚本.加载岛屿事件();
	    }   

        // Saves to the slot number kept under the PlayerPrefs key 选择存档, after every change for the
        // day is done.
        save.SaveGame(PlayerPrefs.GetInt("选择存档"));
    }

    /// <summary>
    /// A member leaves only when its age equals 大限 exactly, so a member whose age is already past
    /// 大限 stays.
    /// </summary>
    private void 小人年龄增长()
    {
    	for (int i = 0; i < Data.Instance.玩家.携带小队.Count; ++i)
		{
			Data.Instance.玩家.携带小队[i].年龄 ++;
			if (Data.Instance.玩家.携带小队[i].年龄 == Data.Instance.玩家.携带小队[i].大限)
			{
				提示($"一位{Data.Instance.玩家.携带小队[i].职业.名称}由于身体年迈离开了队伍!");
				// RemoveAt(i--) steps the index back so that the member moved into slot i is still
				// checked.
				Data.Instance.玩家.携带小队.RemoveAt(i--);
			}
		}   

		for (int i = 0; i < Data.Instance.玩家.家里小队.Count; ++i)
		{
			Data.Instance.玩家.家里小队[i].年龄 ++;
			if (Data.Instance.玩家.家里小队[i].年龄 == Data.Instance.玩家.家里小队[i].大限)
			{
				提示($"一位{Data.Instance.玩家.家里小队[i].职业.名称}由于身体年迈离开了队伍!");
				Data.Instance.玩家.家里小队.RemoveAt(i--);
			}			
		}   		    	
    }

    private void 恢复神力()
    {
       	// Gives back floor(10% of 神力上限), cut down so the cap is not passed. Example: cap 95 and
       	// current 90 gives floor(9.5)=9, and 90+9 > 95, so the amount becomes 95-90=5.
       	int 恢复 = Data.Instance.玩家.神力 + Mathf.FloorToInt(Data.Instance.玩家.神力上限 * 0.1f) <= Data.Instance.玩家.神力上限 ? Mathf.FloorToInt(Data.Instance.玩家.神力上限 * 0.1f) : Data.Instance.玩家.神力上限 - Data.Instance.玩家.神力;
		// Zero or less is skipped, so nothing is shown when power is already full or the cap is
		// below 10.
		if (恢复 > 0)
       	{
       		Data.Instance.玩家.神力 += 恢复;
       		游戏脚本.更新神力(游戏脚本.神力);
       		提示("神力恢复+"+恢复.ToString());
       	}          	    	
    }

    private void 恢复队伍小人血量()
    {
		// Each member at home and in the carried squad gets floor(5% of 血量) back, capped at 血量.
		// Example: 血量 30 gives floor(1.5)=1 point.
		for (int i = 0; i < Data.Instance.玩家.家里小队.Count; ++i)		
		{
			Data.Instance.玩家.家里小队[i].当前血量 = Mathf.Min(Data.Instance.玩家.家里小队[i].当前血量 + 
				Mathf.FloorToInt(Data.Instance.玩家.家里小队[i].血量*0.05f)
				,Data.Instance.玩家.家里小队[i].血量);
		}
		for (int i = 0; i < Data.Instance.玩家.携带小队.Count; ++i)		
		{
			Data.Instance.玩家.携带小队[i].当前血量 = Mathf.Min(Data.Instance.玩家.携带小队[i].当前血量 + 
				Mathf.FloorToInt(Data.Instance.玩家.携带小队[i].血量*0.05f)
				,Data.Instance.玩家.携带小队[i].血量);
		}	    	
    }

    private void 触发随机事件()
    {
        // Buttons left from an earlier event are removed first, so they do not pile up in the
        // shared panel.
        清空子元素(公共面板.transform.Find("面板/内容/按钮"));
        // Text events and bandits are possible only with at least five carried members. Below
        // five, the only outcome is a recruit.
        if(Data.Instance.玩家.携带小队.Count >= 5)
        {
            string[] 随机事件 = { "昨天队内两位队员因为一点小事大打出手其中一方被打的很惨。", "半夜有士兵偷吃了粮食。","神秘人送你钱。","队内遭遇霸凌事件，你决定安抚被霸凌的人。","队伍发生偷盗事件，你损失了一些星币。"};
            if (几率(25))
            {
                // Unity's integer Random.Range leaves out the upper bound, giving 0 to 4. That is
                // one index for each entry of 随机事件, and the click handler matches the same values.
                int 随机数 = Random.Range(0, 5);
                公共面板.transform.Find("面板/内容/Text").GetComponent<Text>().text = 随机事件[随机数];
                GameObject 按钮 = Instantiate(游戏脚本.蓝色按钮, 公共面板.transform.Find("面板/内容/按钮"));
                按钮.transform.Find("Text").GetComponent<Text>().text = "确定";
                按钮.GetComponent<Button>().onClick.AddListener(delegate
                {
                    if (随机数 == 0)
                    {
                        小人 s = Data.Instance.玩家.携带小队[Random.Range(0, Data.Instance.玩家.携带小队.Count)];
                        // Damage is capped at the current health, so one hit of 50 takes a member
                        // at 30 health down to 0 and never below.
                        s.当前血量 -= Mathf.Min(50, s.当前血量);
                    }
                    else if (随机数 == 1)
                    {
                        // Takes up to 5 food, less if the store holds less. Example: 3 food left
                        // gives 粮食-3 and leaves 0.
                        int 粮食 = Mathf.Min(Data.Instance.玩家.食物, 5);
                        Data.Instance.玩家.食物 -= 粮食;
                        提示(返回颜色字("#ff3c3c", "粮食-" + 粮食.ToString()));
                    }
                    else if (随机数 == 2)
                    {
                        Data.Instance.玩家.星币 += 10;
                        游戏脚本.更新星币(游戏脚本.星币);
                        提示("星币+10");
                    }
                    else if (随机数 == 3)
                    {
                        int 粮食 = Mathf.Min(Data.Instance.玩家.食物, 5);
                        Data.Instance.玩家.食物 -= 粮食;
                        提示(返回颜色字("#ff3c3c", "粮食-" + 粮食.ToString()));
                        小人 s = Data.Instance.玩家.携带小队[Random.Range(0, Data.Instance.玩家.携带小队.Count)];
                        s.当前血量 -= Mathf.Min(50, s.当前血量);
                    }
                    else
                    {
                        // Coin loss is capped at the current balance, so coins never go below zero
                        // here.
                        int 星币 = Mathf.Min(Data.Instance.玩家.星币, 10);
                        Data.Instance.玩家.星币 -= 星币;
                        游戏脚本.更新星币(游戏脚本.星币);
                        提示("星币-" + Mathf.Abs(星币).ToString());
                    }
                    公共面板.gameObject.SetActive(false);
                });
                公共面板.gameObject.SetActive(true);
            }
            else if(几率(4))
            {
                // The bandit team is built before the panel opens, so the fight button's handler
                // reuses this same object.
                队伍 山贼 = 生成队伍(null, "山贼", Random.Range(1, 6),false, 6);
                公共面板.transform.Find("面板/内容/Text").GetComponent<Text>().text = "打劫嘿嘿嘿嘿嘿嘿,把钱拿出来!";
                GameObject 按钮 = Instantiate(游戏脚本.黄色按钮, 公共面板.transform.Find("面板/内容/按钮"));
                按钮.transform.Find("Text").GetComponent<Text>().text = "老实交钱";
                按钮.GetComponent<Button>().onClick.AddListener(delegate
                {
                        // Paying takes up to 500 coins. Example: 320 coins gives 你失去了320星币 and a
                        // balance of 0.
                        int 星币 = Mathf.Min(Data.Instance.玩家.星币, 500);
                        Data.Instance.玩家.星币 -= 星币;
                        提示(返回颜色字("#ff3c3c", "你失去了" + 星币.ToString() + "星币"));
                        公共面板.gameObject.SetActive(false);
                        游戏脚本.更新星币(游戏脚本.星币);
                });
                // The fight option is offered only while someone is carried. Otherwise paying is
                // the only button.
                if (Data.Instance.玩家.携带小队.Count > 0)
                {
                    GameObject 红色按钮 = Instantiate(游戏脚本.红色按钮, 公共面板.transform.Find("面板/内容/按钮"));
                    红色按钮.transform.Find("Text").GetComponent<Text>().text = "全军出击";
                    红色按钮.GetComponent<Button>().onClick.AddListener(delegate
                    {
                        // Data.Instance.被打劫 is set before the selection panel opens with the
                        // bandit team.
                        Data.Instance.被打劫 = true;
                        transform.parent.parent.Find("弹层").GetComponent<选择出战小人>().初始化选择出战小人面板(山贼, 1);
                        公共面板.gameObject.SetActive(false);
                    });
                }
                公共面板.gameObject.SetActive(true);
            }
        }
        else if (几率(1)&&Data.Instance.玩家.携带小队.Count<20)
        {
            List<小人> 小人列表 = new List<小人>();
            生成小人(小人列表, 1);

            // Reads entry 0, so this depends on 生成小人 adding at least one member to the list.
            公共面板.transform.Find("面板/内容/Text").GetComponent<Text>().text = $"我叫{小人列表[0].名称},本地最强{小人列表[0].职业.名称},力量{小人列表[0].力量}技巧{小人列表[0].技巧},请求您的队伍收留!";
            GameObject 拒绝按钮 = Instantiate(游戏脚本.黄色按钮, 公共面板.transform.Find("面板/内容/按钮"));
            拒绝按钮.transform.Find("Text").GetComponent<Text>().text = "不收";
            拒绝按钮.GetComponent<Button>().onClick.AddListener(delegate
            {
                公共面板.gameObject.SetActive(false);
            });
            GameObject 接受按钮 = Instantiate(游戏脚本.蓝色按钮, 公共面板.transform.Find("面板/内容/按钮"));
            接受按钮.transform.Find("Text").GetComponent<Text>().text = "收入账下";
            接受按钮.GetComponent<Button>().onClick.AddListener(delegate
            {
                // The new member joins only on acceptance. Refusing throws the generated member
                // away.
                Data.Instance.玩家.携带小队.Add(小人列表[0]);
                公共面板.gameObject.SetActive(false);
            });
            公共面板.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Collects every line of the statement, shows the statement panel and only then adds the
    /// totals to the player's coins, food and ore.
    /// </summary>
    private void 生成账单()
    {
        Transform 账单列表 = 提示页面.transform.Find("账单/面板/内容/账单/账单/账单");
        int 星币总收入 = 0;
        int 粮食总收入 = 0;
        int 矿物总收入 = 0;
        int 工资支出 = 0;

        清空子元素(账单列表);

        生成账单条目("官职俸禄与税收", Data.Instance.玩家.工资, "星币");
        星币总收入 += Data.Instance.玩家.工资;

        for (int i = 0;i<Data.Instance.玩家.工厂.Count;++i)
        {
            // Unity's integer Random.Range leaves out 最大收入, so a factory pays from 最小收入 up to
            // 最大收入-1.
            int 财政收入 = Random.Range(Data.Instance.玩家.工厂[i].最小收入, Data.Instance.玩家.工厂[i].最大收入);
            生成账单条目(Data.Instance.玩家.工厂[i].岛屿 + Data.Instance.玩家.工厂[i].名称, 财政收入, "星币");
            星币总收入 += 财政收入;
        }

        //每个小人十分之一的工资
        for (int i = 0; i < Data.Instance.玩家.携带小队.Count; ++i)
        {
            // Wages are kept as a negative number, one tenth of each member's 小人价格 rounded down.
            // Example: a price of 155 costs 15.
            工资支出 -= Mathf.FloorToInt(Data.Instance.玩家.携带小队[i].小人价格 / 10);
        }

        for (int i = 0; i < Data.Instance.玩家.家里小队.Count; ++i)
        {
            工资支出 -= Mathf.FloorToInt(Data.Instance.玩家.家里小队[i].小人价格 / 10);
        }        

        // 判定工资是否已经发放 - 士气是否降低 - 士兵是否会离开
        if(Mathf.Abs(工资支出) > Data.Instance.玩家.星币)
        {
            提示("由于您拖欠士兵工资,您的部队士气-5!");
            Data.Instance.玩家.士气 -= 5;
            // 士气降到一定程度就会有小人离开
            if (Data.Instance.玩家.士气 < 20)
            {
                // Only one member leaves per statement, and carried members are picked before
                // those at home.
                小人 逃离小人 = 选择离队小人(Data.Instance.玩家.携带小队, Data.Instance.玩家.家里小队);
                if (逃离小人 != null)
                {
                    提示($"由于您的队伍士气低迷,一位{逃离小人.职业.名称}当着你的面直接跑了!");
                }
            }

		}
		生成账单条目("工资", 工资支出, "星币");
		// Wages go into the coin total even when they could not be covered.
		星币总收入 += 工资支出;

        // Production is counted per day and multiplied by the five-day period, then rounded down.
        // Example: 食物产量 2.3 gives 11 food.
        生成账单条目("食物产量", Mathf.FloorToInt(Data.Instance.玩家.食物产量 * 5), "食物");
        粮食总收入 += Mathf.FloorToInt(Data.Instance.玩家.食物产量 * 5);

        生成账单条目("矿物产量", Mathf.FloorToInt(Data.Instance.玩家.矿石产量 * 5), "矿产");
        矿物总收入 += Mathf.FloorToInt(Data.Instance.玩家.矿石产量 * 5);

        // The divider separates the single items above from the three totals below.
        Instantiate(分割线预制体, 账单列表);
        生成账单条目("星币总收入", 星币总收入, "星币");
        生成账单条目("粮食总收入", 粮食总收入, "食物");
        生成账单条目("矿物总收入", 矿物总收入, "矿产");

        提示页面.transform.Find("账单").gameObject.SetActive(true);

        //把账户数值写入数据中 刷新面板星币数量
        Data.Instance.玩家.星币 += 星币总收入;
        Data.Instance.玩家.食物 += 粮食总收入;
        Data.Instance.玩家.矿石 += 矿物总收入;
        游戏脚本.更新星币(游戏脚本.星币);
    }

    /// <summary>
    /// Removes a random member from l, or from l1 when l is empty, and returns it. Returns null
    /// when both lists are empty.
    /// </summary>
    public 小人 选择离队小人(List<小人> l, List<小人> l1)
    {
        小人 离队小人;
        if (l.Count > 0)
        {
            离队小人 = l[Random.Range(0, l.Count)];
            l.Remove(离队小人);
            return 离队小人;
        }
        else if(l1.Count > 0)
        {
            离队小人 = l1[Random.Range(0, l1.Count)];
            l1.Remove(离队小人);
            return 离队小人;
        }
        else
            return null;
    }

    /// <summary>
    /// 创建账单条目
    /// </summary>
    /// <param name="s">类目</param>
    /// <param name="n">数量</param>
    /// <param name="c">物品货币</param>
    void 生成账单条目(string s,int n,string c)
    {
        Transform 账单列表 = 提示页面.transform.Find("账单/面板/内容/账单/账单/账单");
        GameObject 账单条目 = Instantiate(账单预制体, 账单列表);
        string 数量文字;
        if (n >= 0)
        {
            数量文字 = 返回颜色字("#3cff53", "+"+n.ToString()+c);
        }
        else
        {
            数量文字 = 返回颜色字("#ff3c3c", n.ToString()+c);
        }
        账单条目.transform.Find("0").GetComponent<Text>().text = s;
        账单条目.transform.Find("1").GetComponent<Text>().text = 数量文字;
	}

    void 刷新岛屿招募()
    {
        // Every small, medium and large island is made recruitable again, with 闲聊次数 set back to 5.
        for (int i = 0; i < Data.Instance.小岛.Count; ++i)
        {
            Data.Instance.小岛[i].可招募 = true;
            Data.Instance.小岛[i].闲聊次数 = 5;
        }
        for (int i = 0; i < Data.Instance.中岛.Count; ++i)
        {
            Data.Instance.中岛[i].可招募 = true;
            Data.Instance.中岛[i].闲聊次数 = 5;
        }
        for (int i = 0; i < Data.Instance.大岛.Count; ++i)
        {
            Data.Instance.大岛[i].可招募 = true;
            Data.Instance.大岛[i].闲聊次数 = 5;
        }
    }

	private void 扣除食物()
    {
       	//扣除每次的食物消耗
       	int 实际消耗 = Mathf.Min(Data.Instance.玩家.食物, Data.Instance.玩家.食物消耗);
       	Data.Instance.玩家.食物 = Mathf.Max(Data.Instance.玩家.食物 - Data.Instance.玩家.食物消耗, 0);
       	提示(返回颜色字("#ff3c3c", "粮食消耗-" + 实际消耗.ToString()));
       	// Runs whenever the store ends at zero, including days when it was already empty.
       	if (Data.Instance.玩家.食物 <= 0)
		{
			提示(返回颜色字("#ff3c3c", $"您的食物已耗尽!"));
			提示($"由于饥饿,您的部队士气-5!");	
			Data.Instance.玩家.士气 -= 5;
			for (int i = 0; i < Data.Instance.玩家.携带小队.Count; ++i)		
			{
				// Starvation takes floor(15% of 血量) from every member, capped at current health.
				// Example: 血量 100 and 当前血量 10 loses 10.
				Data.Instance.玩家.携带小队[i].当前血量 -= Mathf.Min(Data.Instance.玩家.携带小队[i].当前血量, Mathf.FloorToInt(Data.Instance.玩家.携带小队[i].血量*0.15f));
			}
			for (int i = 0; i < Data.Instance.玩家.家里小队.Count; ++i)		
			{
				Data.Instance.玩家.家里小队[i].当前血量 -= Mathf.Min(Data.Instance.玩家.家里小队[i].当前血量, Mathf.FloorToInt(Data.Instance.玩家.家里小队[i].血量*0.15f));
			}
		}       
    }

    private void 打工结算()
    {
        if(Data.Instance.玩家.工作 != null)
        {
            Data.Instance.玩家.工作.时间--;
            // Pays out and ends the job only on the rest where 时间 reaches exactly 0.
            if (Data.Instance.玩家.工作.时间 == 0)
            {
                Data.Instance.玩家.星币 += Data.Instance.玩家.工作.报酬;
                提示(返回颜色字("#3cff53", "打工已完成!"));
                提示(返回颜色字("#3cff53", "星币增加+"+ Data.Instance.玩家.工作.报酬.ToString()));
                transform.parent.parent.Find("弹层").GetComponent<Working>().工作切换(false, null);
                游戏脚本.更新星币(游戏脚本.星币);
            }
        }

    }
    public void 国家运作()
    {
        foreach (国家 gj in Data.Instance.国家)
        {
            // Ambition grows by 野心增加 each rest. A nation at 100 or more that still has people is
            // reset to 0 and starts one war.
            gj.野心 += gj.野心增加;
            if (gj.野心 >= 100 && gj.人口 > 0)
            {                
                //随机选取另一个国家攻打
                gj.野心 = 0;
                进攻其他国家(gj);
            }
        }
        // 国家排名 runs after every nation has been processed.
        国家排名();
    }

    public void 进攻其他国家(国家 gj)
    {
        // Targets are every nation except the attacker that still holds an island. With none, no war
        // starts.
        List<国家> 可攻打国家 = new List<国家>();
        foreach (国家 gj1 in Data.Instance.国家)
        {
            if (gj1 != gj && gj1.岛屿.Count > 0)
            {
                可攻打国家.Add(gj1);
            }
        }
        if (可攻打国家.Count == 0)
        {
            return;
        }

        国家 被攻打国家 = 可攻打国家[Random.Range(0,可攻打国家.Count)];
        // 被攻打国家.岛屿 holds keys into 岛屿列表, and one of them is picked at random.
        岛屿 被攻打岛屿 = Data.Instance.岛屿列表[被攻打国家.岛屿[Random.Range(0, 被攻打国家.岛屿.Count)]];
        // The island is recorded on both sides here; 进攻成功 and 防守成功 remove these records when the
        // war ends.
        gj.入侵岛屿.Add(被攻打岛屿.坐标);
        被攻打国家.被入侵岛屿.Add(被攻打岛屿.坐标);

        战争 z = new 战争();
        z.岛屿 = 被攻打岛屿.坐标;
        z.进攻国家 = gj.id;
        // A type 1 island means 320 attackers, 400 defenders and 20 days. Any other type means 80,
        // 100 and 5.
        z.进攻人数 = 被攻打岛屿.岛屿类型==1 ? 320 : 80;
        z.防守国家 = 被攻打国家.id;
        z.防守人数 = 被攻打岛屿.岛屿类型==1 ? 400 : 100;
        z.防守胜率 = 80;
        z.交战天数 = 被攻打岛屿.岛屿类型==1 ? 20 : 5;
        z.玩家介入 = false;
        被攻打岛屿.他国侵略军 = 生成队伍(Data.Instance.国家列表[z.进攻国家], "侵略军" ,z.进攻人数, false, 7);
        // A defender whose elite team is on the targeted island wins for certain. Without it the
        // chance stays at 80.
        if (被攻打岛屿.队伍.Contains(被攻打国家.精英军))
        {
            z.防守胜率 = 100;
        }
        Data.Instance.战争.Add(z);
    }

    public void 国家招募()
    {
        foreach (国家 gj in Data.Instance.国家)
        {
            gj.人口 += gj.招募人数;
        }
        国家排名();
    }

    /// <summary>
    /// Runs before 国家运作 in 休息, so a war started today first counts down on the next rest. A
    /// five-day war is settled on the fifth rest after it starts.
    /// </summary>
    public void 战争计算()
    {
        for (int i = 0; i < Data.Instance.战争.Count; ++i)
        {
            Data.Instance.战争[i].交战天数--;
            if(Data.Instance.战争[i].交战天数 == 0)
            {
                // An elite team on the island when the war ends always means a successful defence,
                // whatever 防守胜率 says.
                if (Data.Instance.岛屿列表[Data.Instance.战争[i].岛屿].精英军 != null)
                {
                    防守成功(Data.Instance.战争[i]);
                }
                else if(Random.Range(0, 100) < Data.Instance.战争[i].防守胜率)
                {
                    防守成功(Data.Instance.战争[i]);
                }
                else
                {
                    进攻成功(Data.Instance.战争[i]);
                }
                // Both outcome methods remove the war from Data.Instance.战争, so the index steps
                // back to reach the war moved into slot i.
                --i;
            }
        }
    }

    public void 进攻成功(战争 z)
    {
        Data.Instance.新闻内容.Add($"{Data.Instance.玩家.年份}年{Data.Instance.玩家.天数}日,{Data.Instance.国家列表[z.进攻国家].名称}国率军攻打{Data.Instance.国家列表[z.防守国家].名称}国{Data.Instance.岛屿列表[z.岛屿].坐标}岛屿成功。\n");
        // The winner loses half the defender count through integer division: 200 for a type 1
        // island, 50 otherwise.
        Data.Instance.国家列表[z.进攻国家].人口 -= z.防守人数/2;
        if (Data.Instance.岛屿列表[z.岛屿].岛屿类型 == 1)
        {
            // The island is moved in both the general 岛屿 list and the size list, 中岛 for type 1 and
            // 小岛 for every other type.
            Data.Instance.国家列表[z.防守国家].岛屿.Remove(z.岛屿);
            Data.Instance.国家列表[z.防守国家].中岛.Remove(z.岛屿);
            Data.Instance.国家列表[z.进攻国家].岛屿.Add(z.岛屿);
            Data.Instance.国家列表[z.进攻国家].中岛.Add(z.岛屿);
        }
        else
        {
            Data.Instance.国家列表[z.防守国家].岛屿.Remove(z.岛屿);
            Data.Instance.国家列表[z.防守国家].小岛.Remove(z.岛屿);
            Data.Instance.国家列表[z.进攻国家].岛屿.Add(z.岛屿);
            Data.Instance.国家列表[z.进攻国家].小岛.Add(z.岛屿);
        }
        if (Data.Instance.岛屿列表[z.岛屿].精英军 != null)
        {
            // The defender's elite team is emptied and made inactive, which keeps 精英军巡逻 from
            // moving it.
            Data.Instance.岛屿列表[z.岛屿].精英军.队伍人数 = 0;
            Data.Instance.岛屿列表[z.岛屿].精英军.小队状态 = false;
        }

        岛屿易主(Data.Instance.岛屿列表[z.岛屿], Data.Instance.国家列表[z.进攻国家]);

        Data.Instance.战争.Remove(z);
        Data.Instance.岛屿列表[z.岛屿].他国侵略军 = null;
        Data.Instance.国家列表[z.进攻国家].入侵岛屿.Remove(z.岛屿);
        Data.Instance.国家列表[z.防守国家].被入侵岛屿.Remove(z.岛屿);
        // This garrison replaces the one 岛屿易主 built above. Its size is 1000 for type 0, 400 for
        // type 1 and 100 otherwise.
        Data.Instance.岛屿列表[z.岛屿].守军 = 生成队伍(Data.Instance.国家列表[z.进攻国家],"守军", Data.Instance.岛屿列表[z.岛屿].岛屿类型==0 ? 1000 : Data.Instance.岛屿列表[z.岛屿].岛屿类型==1 ? 400 : 100, false, 0);
    }

    public void 防守成功(战争 z)
    {
        Data.Instance.新闻内容.Add($"{Data.Instance.玩家.年份}年{Data.Instance.玩家.天数}日,{Data.Instance.国家列表[z.进攻国家].名称}国率军攻打{Data.Instance.国家列表[z.防守国家].名称}国{Data.Instance.岛屿列表[z.岛屿].坐标}岛屿失败。\n");
        // A failed attacker loses its whole 进攻人数, and the garrison loses half of that: 160 after a
        // type 1 war, 40 otherwise.
        Data.Instance.国家列表[z.进攻国家].人口 -= z.进攻人数;
        Data.Instance.岛屿列表[z.岛屿].守军.队伍人数 -= z.进攻人数 / 2;
        // The damaged garrison is queued for 兵力补满, which refills it on the five-day events.
        Data.Instance.战后队伍.Add(Data.Instance.岛屿列表[z.岛屿].守军);
        Data.Instance.战争.Remove(z);
        Data.Instance.岛屿列表[z.岛屿].他国侵略军 = null;
        Data.Instance.国家列表[z.进攻国家].入侵岛屿.Remove(z.岛屿);
        Data.Instance.国家列表[z.防守国家].被入侵岛屿.Remove(z.岛屿);
    }

    public void 岛屿易主(岛屿 d, 国家 g)
    {
        // The island takes the conqueror's name, owner id and a new garrison. Any invader and
        // elite team are cleared.
        d.岛屿名称 = g.名称 + "占领";
        d.所属国家 = g.id;
        d.他国侵略军 = null;
        d.守军 = 生成队伍(g , "守军" ,d.岛屿类型 == 1 ? 400 : 100, false, 0);
        d.精英军 = null;
        if (d.工厂 != null)
        {
            // A factory on the island is handed to Factory.岛屿工厂收缴 to deal with the change of
            // owner.
            transform.parent.parent.Find("弹层").GetComponent<Factory>().岛屿工厂收缴(d);
        }        
    }

    public void 精英军巡逻()
    {
        foreach (国家 gj in Data.Instance.国家)
        {
            // Only active elite teams of nations holding at least one 中岛 move. A team with no 中岛
            // stays where it is.
            if (gj.精英军.小队状态 && gj.中岛.Count > 0)
            {
                int 随机下标 = Random.Range(0, gj.中岛.Count);
                // The team is taken off its old island before it is added to the new one. If both
                // are the same island, it is still listed there once.
                Data.Instance.岛屿列表[gj.精英军.处于岛屿].精英军 = null;
                Data.Instance.岛屿列表[gj.精英军.处于岛屿].队伍.Remove(gj.精英军);
                Data.Instance.岛屿列表[gj.中岛[随机下标]].精英军 = gj.精英军;
                Data.Instance.岛屿列表[gj.中岛[随机下标]].队伍.Add(gj.精英军);
                gj.精英军.处于岛屿 = gj.中岛[随机下标];
            }
        }
    }

    public void 兵力补满()
    {
        for (int i = 0; i < Data.Instance.战后队伍.Count; ++i)
        {
            // Teams of 队伍类型 0 are refilled at once. Others gain 50 a time up to 队伍人数上限, for
            // example 240 of 400 becomes 290, and leave the list once full.
            if(Data.Instance.战后队伍[i].队伍类型 == 0)
            {
                Data.Instance.战后队伍[i].队伍人数 = Data.Instance.战后队伍[i].队伍人数上限;
                Data.Instance.战后队伍.Remove(Data.Instance.战后队伍[i]);
                // Steps back after a removal so the team moved into slot i is not skipped.
                --i;
            }
            else
            {
                Data.Instance.战后队伍[i].队伍人数 = Mathf.Min(Data.Instance.战后队伍[i].队伍人数 + 50, Data.Instance.战后队伍[i].队伍人数上限);
                if (Data.Instance.战后队伍[i].队伍人数 == Data.Instance.战后队伍[i].队伍人数上限)
                {
                    Data.Instance.战后队伍.Remove(Data.Instance.战后队伍[i]);
                    --i;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
	    // Only one queued tip is shown per frame, so a burst of tips from 休息 appears over the
	    // following frames in the order they were queued.
	    if (提示列表.Count > 0)
	    {
	        GameObject 新提示 = Instantiate(提示预制体, 提示页面.transform.Find("提示"));
	        新提示.transform.Find("Text").GetComponent<Text>().text = 提示列表[0];
	        // The added Button lets the player click a tip away early. 删除提示 then finds the object
	        // destroyed and stops.
	        新提示.AddComponent<Button>();
	        新提示.GetComponent<Button>().onClick.AddListener(delegate ()
	        {
	            if (存在提示 == 新提示) { 存在提示 = null; }
	            Destroy(新提示);
	            if (提示列表.Count == 0)
	            {
	                提示中 = false;
	            }
	        });
	        存在提示 = 新提示;
	        提示列表.Remove(提示列表[0]);
	        // Removal is timed from 0. See 删除提示 for the timing.
	        StartCoroutine(删除提示(新提示, 0));
	    }
    }

    /// <summary>
    /// Only queues the text. Nothing is drawn until a later Update.
    /// </summary>
    public void 提示(string str)
    {
        提示列表.Add(str);
    }

    /// <summary>
    /// Restarts itself every 0.1 seconds with n one higher, and destroys the tip on the call where
    /// n reaches 21. That is after 21 waits, about 2.1 seconds.
    /// </summary>
    public IEnumerator 删除提示(GameObject g, int n)
    {
        // Unity's bool check on a destroyed object is false, so a tip that was clicked away ends
        // the chain here.
        if (!g)
        {
            yield break;
        }
        if(n > 20 && g)
        {
            Destroy(g);
            if (提示列表.Count == 0)
            {
                提示中 = false;
            }
        }
        else
        {
        	yield return new WaitForSeconds(0.1f);
        	StartCoroutine(删除提示(g, ++n));
        }
    }


}
