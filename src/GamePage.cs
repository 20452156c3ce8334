/*
 * Drives the game page. The top-bar updaters write the year and day, divine power and coins from
 * Data.Instance.玩家 into the Text they are given. 进入新的岛屿 records the player's island and rebuilds
 * its name, info and team rows. 加载岛屿事件 then rebuilds that island's event buttons from the button
 * prefabs loaded in Awake: a one-time recruit offer and a chat button that lasts while chats
 * remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏页面：顶栏的时间、神力和星币，岛屿页面上的岛屿、队伍和岛屿事件(招募、闲聊)。
/// </summary>
public class GamePage : Fun
{
    public Text 时间;
    public Text 神力;
    public Text 星币;
    public GameObject 黄色按钮;
    public GameObject 蓝色按钮;
    public GameObject 红色按钮;

    void Awake()
    {
        // Loaded in Awake because 加载岛屿事件 and 选择出战小人 instantiate these prefabs later.
        黄色按钮 = Resources.Load("Prefabs/黄色按钮", typeof(GameObject)) as GameObject;
        蓝色按钮 = Resources.Load("Prefabs/蓝色按钮", typeof(GameObject)) as GameObject;
        红色按钮 = Resources.Load("Prefabs/红色按钮", typeof(GameObject)) as GameObject;
    }

    public void 更新时间(Text t)
    {
        t.text = string.Format("{0}年{1}日", Data.Instance.玩家.年份, Data.Instance.玩家.天数);
    }

    public void 更新神力(Text t)
    {
        t.text = string.Format("{0}/{1}", Data.Instance.玩家.神力, Data.Instance.玩家.神力上限);
    }

    public void 更新星币(Text t)
    {
        t.text = Data.Instance.玩家.星币.ToString();
    }

    /// <summary>
    /// 进入岛屿，显示岛屿和岛上的队伍
    /// </summary>
    public void 进入新的岛屿(岛屿 d)
    {
        Data.Instance.玩家.所处岛屿 = d.坐标;
        Transform 岛屿页面 = transform.Find("岛屿页面");
        岛屿页面.Find("岛屿名称").GetComponent<Text>().text = d.岛屿名称;
        // A type 1 island of country X reads "中岛 X国".
        岛屿页面.Find("岛屿信息").GetComponent<Text>().text = string.Format("{0} {1}国", d.岛屿类型 == 0 ? "大岛" : d.岛屿类型 == 1 ? "中岛" : "小岛", Data.Instance.国家列表[d.所属国家].名称);
        Transform 队伍列表 = 岛屿页面.Find("队伍列表");
        GameObject 队伍预制体 = Resources.Load("Prefabs/队伍", typeof(GameObject)) as GameObject;
        // Old rows are cleared first, so entering an island again does not duplicate its teams.
        清空子元素(队伍列表);
        foreach (队伍 q in d.队伍)
        {
            Transform 行 = Instantiate(队伍预制体, 队伍列表).transform;
            行.Find("名称").GetComponent<Text>().text = q.名称;
            行.Find("人数").GetComponent<Text>().text = q.队伍人数.ToString();
        }
    }

    /// <summary>
    /// 当前岛屿的事件：招募一个小人，闲聊
    /// </summary>
    public void 加载岛屿事件()
    {
        岛屿 d = Data.Instance.岛屿列表[Data.Instance.玩家.所处岛屿];
        Transform 事件容器 = transform.Find("岛屿页面/岛屿事件");
        清空子元素(事件容器);
        if (d.可招募)
        {
            List<小人> 新兵 = new List<小人>();
            // A new candidate is rolled each time the events load, so the offer changes on every
            // reload until someone is recruited.
            生成小人(新兵, 1);
            小人 r = 新兵[0];
            GameObject 招募 = Instantiate(蓝色按钮, 事件容器);
            招募.transform.Find("Text").GetComponent<Text>().text = string.Format("招募{0}{1}({2}星币)", r.职业.名称, r.名称, r.小人价格);
            //营地最多20人
            招募.GetComponent<Button>().interactable = Data.Instance.玩家.星币 >= r.小人价格 && Data.Instance.玩家.携带小队.Count < 20;
            招募.GetComponent<Button>().onClick.AddListener(() => {
                Data.Instance.玩家.星币 -= r.小人价格;
                Data.Instance.玩家.携带小队.Add(r);
                // Turning off 可招募 means later reloads of this island offer no recruit.
                d.可招募 = false;
                更新星币(星币);
                Destroy(招募);
            });
        }
        if (d.闲聊次数 > 0)
        {
            GameObject 闲聊 = Instantiate(黄色按钮, 事件容器);
            闲聊.transform.Find("Text").GetComponent<Text>().text = string.Format("闲聊({0})", d.闲聊次数);
            闲聊.GetComponent<Button>().onClick.AddListener(() => {
                Transform 公共面板 = transform.Find("弹层/公共事件");
                公共面板.Find("面板/内容/Text").GetComponent<Text>().text = Data.Instance.闲聊列表[Random.Range(0, Data.Instance.闲聊列表.Count)].InnerText;
                清空子元素(公共面板.Find("面板/内容/按钮"));
                GameObject 确定 = Instantiate(蓝色按钮, 公共面板.Find("面板/内容/按钮"));
                确定.transform.Find("Text").GetComponent<Text>().text = "确定";
                确定.GetComponent<Button>().onClick.AddListener(() => {
                    公共面板.gameObject.SetActive(false);
                });
                公共面板.gameObject.SetActive(true);
                // Counted after the panel opens: with 5 chats the button works five times and is
                // destroyed on the fifth.
                d.闲聊次数--;
                闲聊.transform.Find("Text").GetComponent<Text>().text = string.Format("闲聊({0})", d.闲聊次数);
                if (d.闲聊次数 == 0)
                {
                    Destroy(闲聊);
                }
            });
        }
    }
}
