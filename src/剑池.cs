/*
 * Handler for the 剑阁 icon; it only shows 未开放! through rest.提示.
 */
using UnityEngine;

public class 剑池 : MonoBehaviour
{
    public Rest rest;
    /// <summary>
    /// 点击剑池图标
    /// </summary>
    public void 点击剑阁图标()
    {
        rest.提示("未开放!");
    }
}
