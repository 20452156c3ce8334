/*
 * Lazily creates one persistent GameObject shared by every singleton type and adds T to it as a
 * component on first access; each closed 单例<T> keeps its own static instance.
 */
using UnityEngine;
public class 单例<T> : MonoBehaviour where T : MonoBehaviour
{
    //不管在哪生成 都是针对全局的，第一个进来哪个就是
    private static T instance;
    public static T Instance
    {
        get
        {
            if (单例对象.go == null)
            {
                单例对象.go = new GameObject("单例对象");
                DontDestroyOnLoad(单例对象.go);//加载时候不摧毁
            }
            if (单例对象.go != null)
            {
                if (instance == null)
                    instance = 单例对象.go.AddComponent<T>(); //生成单例对象支持的类型
            }
            return instance;
        }
    }
}
public class 单例对象
{
    public static GameObject go;
}
