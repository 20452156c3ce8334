/// <summary>
/// 工厂：岛屿易主时，玩家在这个岛屿上的工厂被收缴。
/// </summary>
public class Factory : Fun
{
    /// <summary>
    /// The notice reads d.工厂.名称, so it has to be built before d.工厂 is set to null.
    /// </summary>
    public void 岛屿工厂收缴(岛屿 d)
    {
        Data.Instance.玩家.工厂.Remove(d.工厂);
        Rest rest = transform.parent.Find("岛屿页面/休息按钮").GetComponent<Rest>();
        rest.提示(返回颜色字("#ff3c3c", string.Format("{0}的{1}被收缴了!", d.岛屿名称, d.工厂.名称)));
        d.工厂 = null;
    }
}
