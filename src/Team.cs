/*
 * Drives a Unity team screen for the player held in Data.Instance.玩家, showing resource totals and
 * daily rates, the two squads (家里小队 and 携带小队), the wage total and 士气. Start caches child
 * Transforms by path and wires the buttons: the home and camp buttons open a shared detail panel
 * in dismiss mode, and the two transfer buttons open it in dispatch mode. Both modes rebuild
 * 队伍详情容器 from the 详情小人 prefab and keep their selection in locals captured by button closures, so
 * each opening starts with an empty selection. Confirming either mode edits the squad lists and
 * player currencies, closes the panel and reruns 加载队伍面板 to refresh the totals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Team : Fun {
  /// <summary>
  /// Must be assigned before Start runs, because every cached lookup below is found relative to
  /// this Transform or its parent.
  /// </summary>
  public Transform 队伍面板;
  private GamePage 游戏脚本;
  private Text 玩家粮食文本;
  private Text 玩家矿石文本;
  private Text 玩家人口文本;
  private Text 玩家粮食增量文本;
  private Text 玩家矿石增量文本;
  private Text 玩家每日消耗粮食文本;
  private Transform 队伍详情面板;
  private Transform 家;
  private Transform 营地;
  private Button 前往营地按钮;
  private Button 前往家按钮;
  private Transform 队伍详情容器;
  private Button 取消按钮;
  private Button 派遣按钮;
  private Button 解雇按钮;
  /// <summary>
  /// Loaded once in Start and instantiated once per 小人 for every row in the detail list.
  /// </summary>
  private GameObject 详情小人;
  /// <summary>
  /// True while the dismiss panel is in selection mode. Row clicks toggle selection only while it
  /// is set, and both cancel listeners reset it.
  /// </summary>
  private bool 解雇状态;
  private Transform 小人详情面板;
  void Start () {
    // Assumes a GamePage two levels up the hierarchy. 游戏脚本 supplies the button prefabs and the
    // 更新星币 and 更新神力 calls used later.
    游戏脚本 = transform.parent.parent.GetComponent<GamePage>();
    玩家粮食文本 = 队伍面板.Find("面板/玩家资产/食物/食物总量/食物底板/食物文本").GetComponent<Text>();
    玩家矿石文本 = 队伍面板.Find("面板/玩家资产/矿石/矿石总量/矿石底板/矿石文本").GetComponent<Text>();
    玩家人口文本 = 队伍面板.Find("面板/玩家资产/人口/人口总量/人口底板/人口文本").GetComponent<Text>();
    玩家粮食增量文本 = 队伍面板.Find("面板/玩家资产/食物/食物增量/食物增量文本").GetComponent<Text>();
    玩家矿石增量文本 = 队伍面板.Find("面板/玩家资产/矿石/矿石增量/矿石增量文本").GetComponent<Text>();
    玩家每日消耗粮食文本 = 队伍面板.Find("面板/玩家资产/人口/人口消耗/食物图标/人口消耗文本").GetComponent<Text>();
    队伍详情面板 = 队伍面板.parent.Find("队伍详情");
    队伍详情容器 = 队伍详情面板.Find("面板/内容/详情蒙版/详情容器");
    取消按钮 = 队伍详情面板.Find("面板/按钮/取消").GetComponent<Button>();
    派遣按钮 = 队伍详情面板.Find("面板/按钮/派遣").GetComponent<Button>();
    解雇按钮 = 队伍详情面板.Find("面板/按钮/解雇").GetComponent<Button>();
    详情小人 = Resources.Load("Prefabs/小人",typeof(GameObject)) as GameObject;
    家 = 队伍面板.Find("面板/玩家队伍/家");
    营地 = 队伍面板.Find("面板/玩家队伍/营地");
    前往营地按钮 = 队伍面板.Find("面板/玩家队伍/前往营地").GetComponent<Button>();
    前往家按钮 = 队伍面板.Find("面板/玩家队伍/前往家").GetComponent<Button>();
    小人详情面板 = 队伍面板.parent.Find("小人详情");

    // This default cancel listener is removed by RemoveAllListeners when the dismiss panel enters
    // selection mode.
    取消按钮.onClick.AddListener(()=>{
      for (int i = 0; i < 队伍详情容器.childCount; i++) {
        队伍详情容器.GetChild(i).Find("解雇选中").gameObject.SetActive(false);
      }
      取消按钮.gameObject.SetActive(false);
      解雇按钮.transform.Find("解雇价格").gameObject.SetActive(false);
      解雇状态 = false;
    });

    // Index 0 selects 家里小队 and index 1 selects 携带小队 in 打开解雇面板. The title is set before the panel
    // is rebuilt.
    家.Find("蓝色按钮").GetComponent<Button>().onClick.AddListener(()=>{
      队伍详情面板.Find("面板/标题/0").GetComponent<Text>().text = "家";
      打开解雇面板(0);
    });

    营地.Find("蓝色按钮").GetComponent<Button>().onClick.AddListener(()=>{
      队伍详情面板.Find("面板/标题/0").GetComponent<Text>().text = "营地";
      打开解雇面板(1);
    });

    // 打开派遣面板(1) moves units out of 携带小队 into 家里小队, and 打开派遣面板(0) does the reverse. The title names
    // the squad being emptied.
    前往家按钮.onClick.AddListener(()=>{
      队伍详情面板.Find("面板/标题/0").GetComponent<Text>().text = "营地";
      打开派遣面板(1);
    });

    前往营地按钮.onClick.AddListener(()=>{
      队伍详情面板.Find("面板/标题/0").GetComponent<Text>().text = "家";
      打开派遣面板(0);
    });


  }
  /// <summary>
  /// Refreshes the whole team screen. Call it again after any change to the player's squads or
  /// resources.
  /// </summary>
  public void 打开队伍面板()
  {
    StartCoroutine(加载队伍面板(Data.Instance.玩家));

  }

  /// <summary>
  /// Picks the source list, the destination list and the free slots in the destination. With i == 0
  /// the camp holds at most 20, so 17 carried units leave max 3. With i == 1 the limit is 基地上限
  /// minus the home count.
  /// </summary>
  public void 打开派遣面板(int i)
  {

    StartCoroutine(加载派遣详情面板(i == 0 ? Data.Instance.玩家.家里小队 : Data.Instance.玩家.携带小队,i == 0 ? Data.Instance.玩家.携带小队 : Data.Instance.玩家.家里小队,i == 0 ? 20 - Data.Instance.玩家.携带小队.Count : Data.Instance.玩家.基地上限 - Data.Instance.玩家.家里小队.Count));

  }

  /// <summary>
  /// The squad list is passed by reference, so removals made in the panel edit Data directly.
  /// </summary>
  public void 打开解雇面板(int i)
  {

    StartCoroutine(加载解雇详情面板(i == 0 ? Data.Instance.玩家.家里小队 : Data.Instance.玩家.携带小队));

  }

  /// <summary>
  /// Fills the screen over three frames: resource texts first, then the home and camp cards, then
  /// wages and 士气.
  /// </summary>
  IEnumerator 加载队伍面板(玩家 玩)
  {
    玩家粮食文本.text = 返回数字(玩.食物.ToString());
    玩家矿石文本.text = 返回数字(玩.矿石.ToString());
    玩家人口文本.text = 玩.总人口.ToString();
    玩家粮食增量文本.text = string.Format("+{0}/天",返回数字(玩.食物产量.ToString()));
    玩家矿石增量文本.text = string.Format("+{0}/天",返回数字(玩.矿石产量.ToString()));

    玩家每日消耗粮食文本.text = string.Format("-{0}/天",返回数字(玩.食物消耗.ToString()));

    yield return  0;

    // When 基地类型 is 100, the home card and both transfer buttons are hidden, so no transfer can be
    // opened. Otherwise the home population is shown against 基地上限, along with the production of
    // the island at 基地坐标.
    if (玩.基地类型 != 100) {
      家.gameObject.SetActive(true);
      队伍面板.Find("面板/玩家队伍/前往营地").gameObject.SetActive(true);
      队伍面板.Find("面板/玩家队伍/前往家").gameObject.SetActive(true);
      家.Find("人口图标/人口文本").GetComponent<Text>().text = string.Format("{0}/{1}",玩.家里小队.Count,玩.基地上限);
      家.Find("食物图标/食物文本").GetComponent<Text>().text = string.Format("+{0}/天",返回数字(Data.Instance.岛屿列表[玩.基地坐标].食物产量.ToString()));
      家.Find("矿石图标/矿石文本").GetComponent<Text>().text = string.Format("+{0}/天",返回数字(Data.Instance.岛屿列表[玩.基地坐标].矿石产量.ToString()));
    }else
    {
      家.gameObject.SetActive(false);
      队伍面板.Find("面板/玩家队伍/前往营地").gameObject.SetActive(false);
      队伍面板.Find("面板/玩家队伍/前往家").gameObject.SetActive(false);
    }

    营地.Find("人口图标/人口文本").GetComponent<Text>().text = string.Format("{0}/20",玩.携带小队.Count);
    yield return  0;

    // Wages are summed as a negative number over both squads, each unit costing floor(小人价格 / 10).
    // For example, prices 55 and 30 give -5 + -3 = -8.
    int salary = 0;
    for (int i = 0; i < Data.Instance.玩家.携带小队.Count; i++) {
      salary -= Mathf.FloorToInt(Data.Instance.玩家.携带小队[i].小人价格/10);
    }
    for (int i = 0; i < Data.Instance.玩家.家里小队.Count; i++) {
      salary -= Mathf.FloorToInt(Data.Instance.玩家.家里小队[i].小人价格/10);
    }
    队伍面板.Find("面板/玩家收入/Text").GetComponent<Text>().text = 返回颜色字("#ff3c3c","队伍结算日工资：" + salary);

    队伍面板.Find("面板/玩家收入/士气").GetComponent<Text>().text = "士气：" + Data.Instance.玩家.士气;
  }

  /// <summary>
  /// Builds one row per 小人 in list, then shows the panel with the dismiss button. The panel starts
  /// in view mode, and the first dismiss press switches it to selection mode.
  /// </summary>
  IEnumerator 加载解雇详情面板(List<小人> list)
  {
    // The selection and running total are locals captured by the row and button closures, so they
    // belong to this opening of the panel only.
    List<小人> 选中列表 = new List<小人>();
    int 总价 = 0;
    清空子元素(队伍详情容器);
    选中列表.Clear();
    解雇状态 = false;
    foreach (小人 r in list)
    {
      GameObject 容器 = Instantiate(详情小人,队伍详情容器);
      Transform 容器父级 = 容器.transform;

      容器父级.Find("血条").GetComponent<Slider>().minValue = 0;
      容器父级.Find("血条").GetComponent<Slider>().maxValue = r.血量;
      容器父级.Find("血条").GetComponent<Slider>().value = r.当前血量;
      容器父级.Find("血条/血条/血").GetComponent<Image>().color = r.血量状态 == 0 ? 满血颜色 : r.血量状态 == 1 ? 轻伤颜色 : 重伤颜色;
      容器父级.Find("职业").GetComponent<Text>().text = r.职业.名称;
      容器父级.Find("头像").GetComponent<Image>().sprite = Resources.Load("Tu/Tou/tou_" + r.头像,typeof(Sprite)) as Sprite;
      容器父级.Find("头像/武器").GetComponent<Image>().sprite = Resources.Load("Tu/Wuqi/" + r.武器.武器贴图,typeof(Sprite)) as Sprite;
      容器父级.Find("头像/武器").GetComponent<Image>().SetNativeSize();
      容器父级.Find("头像/轻伤").gameObject.SetActive(r.血量状态 == 1);
      容器父级.Find("头像/重伤").gameObject.SetActive(r.血量状态 == 2);
      容器父级.Find("体质").GetComponent<Text>().text = "体质：" + r.力量;
      容器父级.Find("技巧").GetComponent<Text>().text = "技巧：" + r.技巧;
      容器父级.Find("选中").gameObject.SetActive(false);
      容器父级.Find("解雇").gameObject.SetActive(false);
      // Each row's detail button passes the row object along, so a promotion can repaint this row.
      容器父级.Find("详情").GetComponent<Button>().onClick.AddListener(()=>{
        StartCoroutine(加载小人详情(r,容器));

      });
      // A Button is added at runtime to the 点击 child. While 解雇状态 is true, a click toggles the unit
      // in 选中列表 and adds or subtracts its full 小人价格 from 总价.
      容器父级.Find("点击").gameObject.AddComponent<Button>();

      容器父级.Find("点击").gameObject.GetComponent<Button>().onClick.AddListener(()=>{
        if (解雇状态) {
          if (选中列表.Contains(r)) {
            容器父级.Find("解雇").gameObject.SetActive(false);
            选中列表.Remove(r);
            总价 -= r.小人价格;
          }else
          {
            容器父级.Find("解雇").gameObject.SetActive(true);
            选中列表.Add(r);
            总价 += r.小人价格;
          }
          解雇按钮.transform.Find("解雇价格").GetComponent<Text>().text = "×"+ 总价;

        }
      });

    }
    取消按钮.gameObject.SetActive(false);
    派遣按钮.gameObject.SetActive(false);
    派遣按钮.transform.Find("派遣价格").gameObject.SetActive(false);
    解雇按钮.gameObject.SetActive(true);
    解雇按钮.transform.Find("解雇价格").gameObject.SetActive(false);
    // Listeners are cleared first, so only this opening's closure, with its own list and total,
    // responds.
    解雇按钮.onClick.RemoveAllListeners();
    解雇按钮.onClick.AddListener(()=>{
      // The first press enters selection mode and a later press confirms. Confirming needs 星币 of
      // at least 总价; it then removes each selected unit from the squad and deducts that unit's
      // price. With too few 星币, nothing happens and the panel stays open.
      if (解雇状态) {

        if (Data.Instance.玩家.星币 >= 总价)
        {
          foreach (小人 r in 选中列表) {
            list.Remove(r);
            Data.Instance.玩家.星币 -= r.小人价格;
          }
          游戏脚本.更新星币(游戏脚本.星币);
          队伍详情面板.gameObject.SetActive(false);
          StartCoroutine(加载队伍面板(Data.Instance.玩家));
        }
      }else
      {
        取消按钮.gameObject.SetActive(true);
        取消按钮.onClick.RemoveAllListeners();
        // Leaving dismiss mode clears the selection and the total.
        取消按钮.onClick.AddListener(()=>{
          解雇状态 = false;
          选中列表.Clear();
          总价 = 0;
          for (int i = 0; i < 队伍详情容器.childCount; i++) {
            队伍详情容器.GetChild(i).Find("解雇").gameObject.SetActive(false);
          }
          取消按钮.gameObject.SetActive(false);
          解雇按钮.transform.Find("解雇价格").GetComponent<Text>().text = "×"+ 0;
          解雇按钮.transform.Find("解雇价格").gameObject.SetActive(false);
        });

        解雇按钮.transform.Find("解雇价格").gameObject.SetActive(true);
        解雇状态 = true;
      }

    });
    // The panel becomes visible one frame after the rows are built.
    yield return  0;
    队伍详情面板.gameObject.SetActive(true);


  }

  /// <summary>
  /// list is the squad the units leave and list2 is the squad they join. max is the number of free
  /// slots in list2, and it caps how many rows can be selected.
  /// </summary>
  IEnumerator 加载派遣详情面板(List<小人> list,List<小人> list2,int max)
  {
    List<小人> 选中列表 = new List<小人>();
    int 总价 = 0;
    清空子元素(队伍详情容器);
    选中列表.Clear();
    foreach (小人 r in list)
    {
      GameObject 容器 = Instantiate(详情小人,队伍详情容器);
      Transform 容器父级 = 容器.transform;

      容器父级.Find("血条").GetComponent<Slider>().minValue = 0;
      容器父级.Find("血条").GetComponent<Slider>().maxValue = r.血量;
      容器父级.Find("血条").GetComponent<Slider>().value = r.当前血量;
      容器父级.Find("血条/血条/血").GetComponent<Image>().color = r.血量状态 == 0 ? 满血颜色 : r.血量状态 == 1 ? 轻伤颜色 : 重伤颜色;
      容器父级.Find("职业").GetComponent<Text>().text = r.职业.名称;
      容器父级.Find("头像").GetComponent<Image>().sprite = Resources.Load("Tu/Tou/tou_" + r.头像,typeof(Sprite)) as Sprite;
      容器父级.Find("头像/武器").GetComponent<Image>().sprite = Resources.Load("Tu/Wuqi/" + r.武器.武器贴图,typeof(Sprite)) as Sprite;
      容器父级.Find("头像/武器").GetComponent<Image>().SetNativeSize();
      容器父级.Find("头像/轻伤").gameObject.SetActive(r.血量状态 == 1);
      容器父级.Find("头像/重伤").gameObject.SetActive(r.血量状态 == 2);
      容器父级.Find("体质").GetComponent<Text>().text = "体质：" + r.力量;
      容器父级.Find("技巧").GetComponent<Text>().text = "技巧：" + r.技巧;
      容器父级.Find("选中").gameObject.SetActive(false);
      容器父级.Find("解雇").gameObject.SetActive(false);
      容器父级.Find("详情").GetComponent<Button>().onClick.AddListener(()=>{
        StartCoroutine(加载小人详情(r,容器));

      });
      // Here the whole row gets the Button. Whether a row is selected is read back from the active
      // state of its 选中 child, not from 选中列表.
      容器.AddComponent<Button>();
      容器.GetComponent<Button>().onClick.AddListener(()=>{
        if (容器父级.Find("选中").gameObject.activeSelf) {
          选中列表.Remove(r);
          容器父级.Find("选中").gameObject.SetActive(false);
          // Every selected unit costs 1 神力, so 总价 always equals the number of selected rows.
          总价 -= 1;
        }else
        {
          // Once max rows are selected, clicks on unselected rows are ignored until one row is
          // deselected.
          if (选中列表.Count < max) {
            选中列表.Add(r);
            容器父级.Find("选中").gameObject.SetActive(true);
            总价 += 1;
          }
        }
        // When 神力 is below 总价, the count is passed through 返回颜色字 with #ff3c3c. Otherwise it is
        // shown as x followed by the count.
        派遣按钮.transform.Find("派遣价格").GetComponent<Text>().text =  Data.Instance.玩家.神力 < 总价 ? 返回颜色字("#ff3c3c",总价.ToString()) : "x"+ 总价;
      });
      // Rows are created one per frame, so a long squad fills in over several frames before the
      // panel appears.
      yield return  0;
    }
    取消按钮.gameObject.SetActive(false);
    派遣按钮.gameObject.SetActive(true);
    派遣按钮.transform.Find("派遣价格").gameObject.SetActive(true);
    解雇按钮.gameObject.SetActive(false);
    解雇按钮.transform.Find("解雇价格").gameObject.SetActive(false);

    派遣按钮.onClick.RemoveAllListeners();
    派遣按钮.onClick.AddListener(()=>{
      // Confirming needs enough 神力 and at least one selection. Each moved unit is removed from
      // list, appended to list2 and charged 1 神力.
      if (Data.Instance.玩家.神力 >= 总价 && 选中列表.Count > 0) {
        foreach (小人 r in 选中列表) {
          list.Remove(r);
          list2.Add(r);
          Data.Instance.玩家.神力 -= 1;
        }
        游戏脚本.更新神力(游戏脚本.神力);
        队伍详情面板.gameObject.SetActive(false);
        StartCoroutine(加载队伍面板(Data.Instance.玩家));
      }

    });
    yield return  0;
    队伍详情面板.gameObject.SetActive(true);
  }


  /// <summary>
  /// Fills the shared 小人详情面板 for r. gr is the list row to repaint after a promotion.
  /// </summary>
  IEnumerator 加载小人详情(小人 r,GameObject gr)
  {
    Text 小人详情_名称 = 小人详情面板.Find("面板/标题/0").GetComponent<Text>();
    Text 小人详情_武器 = 小人详情面板.Find("面板/内容/装备/武器").GetComponent<Text>();
    Text 小人详情_装备 = 小人详情面板.Find("面板/内容/装备/装备").GetComponent<Text>();
    Transform 小人详情_按钮容器 = 小人详情面板.Find("面板/内容/按钮");
    Transform 小人详情_满级 = 小人详情面板.Find("面板/内容/属性/满级");
    Transform 小人详情_未满级 = 小人详情面板.Find("面板/内容/属性/未满级");

    yield return  0;
    小人详情_名称.text = string.Format("{0}({1})年龄:{2}",r.名称,r.职业.名称,r.年龄);
    小人详情_武器.text = string.Format("当前武器：{0}",r.武器.名称);
    小人详情_装备.text = string.Format("当前装备：{0}",r.装备.名称);
    // Old buttons are removed before new ones are added, so reopening the panel does not stack
    // buttons.
    清空子元素(小人详情_按钮容器);


    // When 是否满级 is 0, the panel compares current stats and resources with the 下一阶段 requirements
    // and marks each shortfall with #ff3c3c. Otherwise only the current stats are shown.
    if (r.职业.是否满级 == 0) {
      bool 可升职 = false;
      小人详情_未满级.gameObject.SetActive(true);
      小人详情_满级.gameObject.SetActive(false);
      小人详情_未满级.Find("当前属性/属性/星币/消耗星币").GetComponent<Text>().text = string.Format("{0}/{1}",Data.Instance.玩家.星币 >= r.职业.升职消耗星币 ? Data.Instance.玩家.星币.ToString()  : 返回颜色字("#ff3c3c",Data.Instance.玩家.星币.ToString()),r.职业.升职消耗星币);
      小人详情_未满级.Find("当前属性/属性/力量/力量属性").GetComponent<Text>().text = string.Format("力量：{0}/{1}",r.力量 >= r.职业.下一阶段.力量 ? r.力量.ToString() : 返回颜色字("#ff3c3c",r.力量.ToString()),r.职业.下一阶段.力量);
      小人详情_未满级.Find("当前属性/Text").GetComponent<Text>().text = string.Format("攻击力：{0}\n攻击速度：{1}秒/次\n攻击距离：{2}\n移动速度：{3}\n防御力：{4}",r.攻击力,r.攻击速度,r.攻击距离,r.移动速度,r.防御力);
      小人详情_未满级.Find("升级属性/属性/矿石/消耗矿石").GetComponent<Text>().text = string.Format("{0}/{1}",Data.Instance.玩家.矿石 >= r.职业.升职消耗矿石 ? Data.Instance.玩家.矿石.ToString()  : 返回颜色字("#ff3c3c",Data.Instance.玩家.矿石.ToString()),r.职业.升职消耗矿石);
      小人详情_未满级.Find("升级属性/属性/技巧/技巧属性").GetComponent<Text>().text = string.Format("技巧：{0}/{1}",r.技巧 >= r.职业.下一阶段.技巧 ? r.技巧.ToString() : 返回颜色字("#ff3c3c",r.技巧.ToString()),r.职业.下一阶段.技巧);
      // The preview move speed is 20 + 技巧 - 降低移速; for example, 技巧 5 and 降低移速 "3" give 22.
      // int.Parse throws FormatException if the string is not an integer.
      小人详情_未满级.Find("升级属性/Text").GetComponent<Text>().text = string.Format("攻击力：{0}\n攻击速度：{1}秒/次\n攻击距离：{2}\n移动速度：{3}\n防御力：{4}",r.职业.下一阶段.武器.攻击力,r.职业.下一阶段.武器.攻击速度,r.职业.下一阶段.武器.攻击距离,20 + r.技巧 - int.Parse(r.职业.下一阶段.装备.降低移速),r.职业.下一阶段.装备.防御);
      // Promotion is enabled only when 星币, 矿石, 力量 and 技巧 all meet the costs and thresholds of the
      // next stage.
      if(Data.Instance.玩家.星币 >= r.职业.升职消耗星币 && Data.Instance.玩家.矿石 >= r.职业.升职消耗矿石 && r.力量 >= r.职业.下一阶段.力量 && r.技巧 >= r.职业.下一阶段.技巧)
      {
        可升职 = true;
      }


      GameObject 容器1 = Instantiate(游戏脚本.黄色按钮, 小人详情_按钮容器);
      容器1.transform.Find("Text").GetComponent<Text>().text = "取消";
      容器1.GetComponent<Button>().onClick.AddListener(()=>{
        小人详情面板.gameObject.SetActive(false);
      });

      GameObject 容器2 = Instantiate(游戏脚本.蓝色按钮, 小人详情_按钮容器);
      容器2.transform.Find("Text").GetComponent<Text>().text = "升职";
      容器2.GetComponent<Button>().interactable = 可升职;
      // Deducts both costs, replaces 职业 with 下一阶段 and repaints the row gr. It then restarts this
      // coroutine so the panel shows the new stage or the max-level view.
      容器2.GetComponent<Button>().onClick.AddListener(()=>{
        Data.Instance.玩家.星币 -= r.职业.升职消耗星币;
        Data.Instance.玩家.矿石 -= r.职业.升职消耗矿石;
        游戏脚本.更新星币(游戏脚本.星币);
        r.职业 = r.职业.下一阶段;
        gr.transform.Find("职业").GetComponent<Text>().text = r.职业.名称;
        gr.transform.Find("头像").GetComponent<Image>().sprite = Resources.Load("Tu/Tou/tou_" + r.头像,typeof(Sprite)) as Sprite;
        gr.transform.Find("头像/武器").GetComponent<Image>().sprite = Resources.Load("Tu/Wuqi/" + r.武器.武器贴图,typeof(Sprite)) as Sprite;
        gr.transform.Find("头像/武器").GetComponent<Image>().SetNativeSize();
        gr.transform.Find("体质").GetComponent<Text>().text = "体质：" + r.力量;
        gr.transform.Find("技巧").GetComponent<Text>().text = "技巧：" + r.技巧;
        StartCoroutine(加载小人详情(r,gr));
      });
    }else
    {
      小人详情_未满级.gameObject.SetActive(false);
      小人详情_满级.gameObject.SetActive(true);
      小人详情_满级.Find("满级属性/Text").GetComponent<Text>().text = string.Format("攻击力：{0}\n攻击速度：{1}秒/次\n攻击距离：{2}\n移动速度：{3}\n防御力：{4}",r.攻击力,r.攻击速度,r.攻击距离,r.移动速度,r.防御力);
    }
    yield return  0;
    小人详情面板.gameObject.SetActive(true);
  }

  /// <summary>
  /// Offers a meal costing 5 食物 per unit across both squads; for example, 3 carried and 4 at home
  /// cost 35.
  /// </summary>
  public void 加餐事件()
  {
    int price = (Data.Instance.玩家.携带小队.Count + Data.Instance.玩家.家里小队.Count) * 5;
    GameObject 公共面板 = transform.parent.parent.Find("弹层/公共事件").gameObject;
    Rest rest = transform.parent.parent.Find("岛屿页面/休息按钮").GetComponent<Rest>();
    清空子元素(公共面板.transform.Find("面板/内容/按钮"));
    公共面板.transform.Find("面板/内容/Text").GetComponent<Text>().text = string.Format("消耗{0}单位的食物今晚给士兵加餐,可提示5点士气!", price);
    // The yellow button is added every time and only closes the panel. The blue confirm button
    // exists only when 食物 covers the price.
    GameObject 容器1 = Instantiate(游戏脚本.黄色按钮, 公共面板.transform.Find("面板/内容/按钮"));
    容器1.transform.Find("Text").GetComponent<Text>().text = "钱不够";
    容器1.GetComponent<Button>().onClick.AddListener(()=>{
      公共面板.gameObject.SetActive(false);
    });
    if (Data.Instance.玩家.食物 >= price)
    {
      GameObject 容器2 = Instantiate(游戏脚本.蓝色按钮, 公共面板.transform.Find("面板/内容/按钮"));
      容器2.transform.Find("Text").GetComponent<Text>().text = "今晚加餐";
      // Confirming deducts the food, adds 5 to 士气 and shows two prompts through the Rest
      // component. It then updates the 士气 text on the team panel without a full refresh.
      容器2.GetComponent<Button>().onClick.AddListener(()=>{
        Data.Instance.玩家.食物 -= price;
        rest.提示(string.Format("失去{0}食物",price));
        Data.Instance.玩家.士气 += 5;
        rest.提示("部队士气+5!");
        队伍面板.Find("面板/玩家收入/士气").GetComponent<Text>().text = "士气：" + Data.Instance.玩家.士气;
        公共面板.gameObject.SetActive(false);
      });
    }
    公共面板.gameObject.SetActive(true);
  }

}
