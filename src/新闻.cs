/*
 * Joins every stored news entry into one text, with no separators. Then it sets the text's
 * anchored y to its own height and opens the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class 新闻 : MonoBehaviour
{
    public GameObject 新闻页面;
    public Text 新闻文本;

    public void 打开新闻页面()
    {
        新闻文本.text = "";
        for (int i = 0; i < Data.Instance.新闻内容.Count; i++)
        {
            新闻文本.text = 新闻文本.text + Data.Instance.新闻内容[i];
        }
        新闻文本.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 新闻文本.GetComponent<RectTransform>().rect.height);
        新闻页面.SetActive(true);
    }

}
