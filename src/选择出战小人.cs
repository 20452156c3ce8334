/*
 * Builds the panel for choosing fighters against 敌方 and runs the fight. Each carried unit gets a
 * row with a health bar; tapping a row toggles it, and the 出战 button is enabled only while one or
 * more units are picked. The fight is against newly rolled units, 敌方.队伍人数 of them. A win sets the
 * enemy team to zero, and a loss in mode 1 costs coins; either way 被打劫 is cleared and the panel
 * hides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择出战小人：从携带小队里选出战的小人，和敌方队伍战斗。模式1是被打劫，输了要交钱。
/// </summary>
public class 选择出战小人 : Fun
{
    public void 初始化选择出战小人面板(队伍 敌方, int 模式)
    {
        GamePage 游戏脚本 = transform.parent.GetComponent<GamePage>();
        Rest rest = transform.parent.Find("岛屿页面/休息按钮").GetComponent<Rest>();
        Transform 面板 = transform.Find("选择出战");
        Transform 小人容器 = 面板.Find("面板/内容/小人容器");
        Transform 按钮容器 = 面板.Find("面板/按钮");
        GameObject 小人预制体 = Resources.Load("Prefabs/小人", typeof(GameObject)) as GameObject;
        List<小人> 出战列表 = new List<小人>();
        清空子元素(小人容器);
        清空子元素(按钮容器);
        GameObject 出战 = Instantiate(游戏脚本.红色按钮, 按钮容器);
        出战.transform.Find("Text").GetComponent<Text>().text = "出战";
        Button 出战按钮 = 出战.GetComponent<Button>();
        出战按钮.interactable = false;
        foreach (小人 r in Data.Instance.玩家.携带小队)
        {
            Transform 行 = Instantiate(小人预制体, 小人容器).transform;
            行.Find("血条").GetComponent<Slider>().maxValue = r.血量;
            行.Find("血条").GetComponent<Slider>().value = r.当前血量;
            行.Find("血条/血条/血").GetComponent<Image>().color = r.血量状态 == 0 ? 满血颜色 : r.血量状态 == 1 ? 轻伤颜色 : 重伤颜色;
            行.Find("职业").GetComponent<Text>().text = r.职业.名称;
            行.Find("体质").GetComponent<Text>().text = "体质：" + r.力量;
            行.Find("技巧").GetComponent<Text>().text = "技巧：" + r.技巧;
            行.Find("选中").gameObject.SetActive(false);
            行.gameObject.AddComponent<Button>().onClick.AddListener(() => {
                // Remove returns false when the unit was not picked, so one tap toggles it.
                if (!出战列表.Remove(r))
                {
                    出战列表.Add(r);
                }
                行.Find("选中").gameObject.SetActive(出战列表.Contains(r));
                出战按钮.interactable = 出战列表.Count > 0;
            });
        }
        出战按钮.onClick.AddListener(() => {
            if (战斗(出战列表, 敌方))
            {
                敌方.队伍人数 = 0;
                rest.提示(返回颜色字("#3cff53", string.Format("战斗胜利,击退了{0}!", 敌方.名称)));
            }
            else if (模式 == 1)
            {
                //打劫输了，和老实交钱一样
                int 星币 = Mathf.Min(Data.Instance.玩家.星币, 500);
                Data.Instance.玩家.星币 -= 星币;
                rest.提示(返回颜色字("#ff3c3c", "你失去了" + 星币.ToString() + "星币"));
                游戏脚本.更新星币(游戏脚本.星币);
            }
            // Cleared after any outcome, win or loss, in every mode.
            Data.Instance.被打劫 = false;
            面板.gameObject.SetActive(false);
        });
        面板.gameObject.SetActive(true);
    }

    /// <summary>
    /// 双方轮流攻击，直到一方没有活着的小人，返回是否胜利
    /// </summary>
    bool 战斗(List<小人> 我方, 队伍 敌方)
    {
        List<小人> 敌人 = new List<小人>();
        生成小人(敌人, 敌方.队伍人数);
        // Stops after 1000 rounds; if both sides still stand, the result counts as a loss.
        for (int 回合 = 0; 回合 < 1000 && 存活(我方).Count > 0 && 存活(敌人).Count > 0; 回合++)
        {
            // The player's side strikes first, so enemies killed this round do not strike back.
            攻击(我方, 敌人);
            攻击(敌人, 我方);
        }
        return 存活(敌人).Count == 0;
    }

    List<小人> 存活(List<小人> 列表)
    {
        return 列表.FindAll(r => r.当前血量 > 0);
    }

    void 攻击(List<小人> 攻方, List<小人> 守方)
    {
        foreach (小人 r in 存活(攻方))
        {
            List<小人> 目标 = 存活(守方);
            if (目标.Count == 0)
            {
                return;
            }
            小人 t = 目标[Random.Range(0, 目标.Count)];
            // Every hit does at least 1 (attack 12 against defense 15 still deals 1), and health
            // stops at 0. Damage stays on the player's units after the fight.
            t.当前血量 = Mathf.Max(0, t.当前血量 - Mathf.Max(1, r.攻击力 - t.防御力));
        }
    }
}
