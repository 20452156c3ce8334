/*
 * Drives the title screen. 开始游戏 lists the three save slots from save.存档, offering 新游戏 for an empty
 * slot and 删除存档 or 继续游戏 for a used one. Each button records its slot under the PlayerPrefs key
 * 选择存档, and 点击保存游戏 reads that key back to write to the same slot. A new game goes through 选择国家,
 * 选择出身 and 选择天赋 in that order; each step stores its choice in PlayerPrefs, switches pages, and the
 * last one calls 创建新游戏.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomePage : Fun
{
    public GameObject 首页;
    public GameObject 游戏页面;
    public GameObject 选择存档页面;
    public GameObject 加载页面;
    public GameObject 选择国家页面;
    public GameObject 选择出身页面;
    public GameObject 选择天赋页面;
    public Save save;
    public GameObject 删除提示;
    public void 点击LOGO()
    {
        PlayerPrefs.SetInt("获得烤肠", 1);
    }
    /// <summary>
    /// 开始游戏，进入选择存档界面
    /// </summary>
    public void 开始游戏()
    {
        // Reloads slot metadata from disk first, so the rows reflect any save or delete since the
        // last visit.
        save.获取存档();
        GameObject 存档预制体 = Resources.Load("Prefabs/存档", typeof(GameObject)) as GameObject;
        GameObject 黄预制体 = Resources.Load("Prefabs/黄色按钮", typeof(GameObject)) as GameObject;
        GameObject 红预制体 = Resources.Load("Prefabs/红色按钮", typeof(GameObject)) as GameObject;
        GameObject 蓝预制体 = Resources.Load("Prefabs/蓝色按钮", typeof(GameObject)) as GameObject;
        // Runs before any rows are added because 开始游戏 is re-entered after a delete and rebuilds
        // this same container.
        清空子元素(选择存档页面.transform.Find("面板/存档容器"));
        for (int i = 0; i < 3; i++)
        {
            // j is a per-iteration copy that the lambdas below capture; capturing the shared loop
            // variable i would make every button see 3 once the loop ends.
            int j = i;//存档位
            Transform 按钮 = Instantiate(存档预制体, 选择存档页面.transform.Find("面板/存档容器")).transform;
            按钮.Find("存档左侧/左上/Text").GetComponent<Text>().text = string.Format("神力等级：{0}", (save.存档[j].Attributes["dj"].Value));
            按钮.Find("存档左侧/左下/Text").GetComponent<Text>().text = string.Format("评分：{0}(难度倍数{1}) ", (save.存档[j].Attributes["pf"].Value), (save.存档[j].Attributes["bs"].Value));
            // Text 0 marks an empty slot: 获取存档 and delGame write 0, and 更新存档xml writes 1.
            if (int.Parse(save.存档[j].InnerText) == 0)
            {
                GameObject 显示按钮 = Instantiate(蓝预制体, 按钮.Find("存档右侧"));//新游戏
                显示按钮.transform.Find("Text").GetComponent<Text>().text = "新游戏";
                显示按钮.GetComponent<Button>().onClick.AddListener(()=> {
                    PlayerPrefs.SetInt("选择存档", j);
                    选择存档页面.SetActive(false);
                    新游戏();
                });
            }
            else {
                GameObject 显示按钮 = Instantiate(红预制体, 按钮.Find("存档右侧"));//删除存档
                GameObject 隐藏按钮 = Instantiate(黄预制体, 按钮.Find("存档右侧"));//继续游戏
                显示按钮.transform.Find("Text").GetComponent<Text>().text = "删除存档";
                隐藏按钮.transform.Find("Text").GetComponent<Text>().text = "继续游戏";
                显示按钮.GetComponent<Button>().onClick.AddListener(()=> {
                    删除提示.SetActive(true);
                    清空子元素(删除提示.transform.Find("面板/内容/按钮"));
                    GameObject 取消 = Instantiate(黄预制体, 删除提示.transform.Find("面板/内容/按钮"));
                    取消.transform.Find("Text").GetComponent<Text>().text = "取消";
                    GameObject 确认 = Instantiate(红预制体, 删除提示.transform.Find("面板/内容/按钮"));
                    确认.transform.Find("Text").GetComponent<Text>().text = "删除";
                    // Deletes first and then re-runs 开始游戏, so the rebuilt list reads the XML entry
                    // that has already been reset to 0.
                    确认.GetComponent<Button>().onClick.AddListener(()=> { 
                        PlayerPrefs.SetInt("选择存档", j); 
                        删除存档(j);
                        开始游戏();
                        删除提示.SetActive(false);
                    });
                    取消.GetComponent<Button>().onClick.AddListener(()=> {
                        删除提示.SetActive(false);
                    });
                });
                隐藏按钮.GetComponent<Button>().onClick.AddListener(()=> {
                    PlayerPrefs.SetInt("选择存档", j);
                    选择存档页面.SetActive(false);
                    继续游戏存档(j, 游戏页面, 加载页面, save);
                });
            }
        }
        选择存档页面.SetActive(true);
    }
    /// <summary>
    /// 新游戏，进入选择玩家国家界面
    /// </summary>
    public void 新游戏()
    {
        选择国家页面.SetActive(true);
    }
    /// <summary>
    /// 删除存档
    /// </summary>
    /// <param name="i"></param>
    public void 删除存档(int i)
    {
        save.delGame(i);
    }
    /// <summary>
    /// 保存游戏
    /// </summary>
    public void 点击保存游戏()
    {
        // Writes to the slot last stored under 选择存档 by the slot buttons, then hides the game page.
        save.SaveGame(PlayerPrefs.GetInt("选择存档"));
        游戏页面.SetActive(false);
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void 退出游戏()
    {
        Application.Quit();
    }

    /// <summary>
    /// 选择出生地国家
    /// </summary>
    /// <param name="i"></param>
    public void 选择国家(int i)
    {
        PlayerPrefs.SetInt("选择国家", i);
        选择国家页面.SetActive(false);
        选择出身页面.SetActive(true);
    }
    public void 选择出身(int i)
    {
        PlayerPrefs.SetInt("选择出身", i);
        选择出身页面.SetActive(false);
        选择天赋页面.SetActive(true);
    }
    public void 选择天赋(int i)
    {
        PlayerPrefs.SetInt("选择天赋", i);
        选择天赋页面.SetActive(false);
        // Last step of the new-game flow; the country, origin and talent choices are all in
        // PlayerPrefs by this point.
        创建新游戏(游戏页面, 加载页面);
    }
}
