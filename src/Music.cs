/*
 * Loads, previews and applies music and sound-effect volumes. Start reads the saved values from
 * PlayerPrefs, and when a key is missing it uses 1.0 and saves that default. The scrollbar
 * handlers change only the fields and labels. 确定更改音量大小 applies the fields to both AudioSources and
 * persists them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Music : MonoBehaviour
{
    public AudioSource 按钮播放;
    public AudioSource 背景播放;
    public AudioClip 背景音乐;
    public AudioClip 按钮;
    public float 音乐;
    public float 音效;
    public UnityEngine.UI.Text 音量t;
    public UnityEngine.UI.Text 音效t;
    private void Start()
    {
        if (PlayerPrefs.HasKey("音乐大小"))
        {
            音乐 = PlayerPrefs.GetFloat("音乐大小");
        }
        else
        {
            //默认音量大小
            PlayerPrefs.SetFloat("音乐大小", 1.0f);
            音乐 = 1.0f;
        }
        if (PlayerPrefs.HasKey("音效大小"))
        {
            音效 = PlayerPrefs.GetFloat("音效大小");
        }
        else
        {
            //默认音效大小
            PlayerPrefs.SetFloat("音效大小", 1.0f);
            音效 = 1.0f;
        }
        背景播放.volume = 音乐;
        按钮播放.volume = 音效;
    }
    public void 点击按钮()
    {
        按钮播放.PlayOneShot(按钮);
    }
    //更改音效
    public void 调整音效(Scrollbar sc)
    {
        音效 = sc.value;
        // The label shows a floored whole percent, so 0.555 becomes 55.
        音效t.text = "音效:" + Mathf.FloorToInt(音效 * 100).ToString();
    }
    //更改音乐大小
    public void 调整音量(Scrollbar sc)
    {
        音乐 = sc.value;
        音量t.text = "音乐:" + Mathf.FloorToInt(音乐 * 100).ToString();
    }
    public void 首页设置按钮(GameObject g)
    {
        g.SetActive(true);
        // Hides the child named 0 under 按钮 each time the panel is opened through this method.
        g.transform.Find("面板/内容/按钮/0").gameObject.SetActive(false);
        g.transform.Find("面板/内容/声音/音乐/Text").GetComponent<Text>().text = "音乐:" + Mathf.FloorToInt(音乐 * 100).ToString();
        // The scrollbars start from the values saved in PlayerPrefs, while the labels use the
        // fields.
        g.transform.Find("面板/内容/声音/音乐/Scrollbar").GetComponent<Scrollbar>().value = PlayerPrefs.GetFloat("音乐大小");
        g.transform.Find("面板/内容/声音/音效/Text").GetComponent<Text>().text = "音效:" + Mathf.FloorToInt(音效 * 100).ToString();
        g.transform.Find("面板/内容/声音/音效/Scrollbar").GetComponent<Scrollbar>().value = PlayerPrefs.GetFloat("音效大小");
    }
    public void 确定更改音量大小(GameObject g)
    {
        PlayerPrefs.SetFloat("音乐大小", 音乐);
        PlayerPrefs.SetFloat("音效大小", 音效);
        背景播放.volume = 音乐;
        按钮播放.volume = 音效;
        g.SetActive(false);
    }
}
