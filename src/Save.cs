/*
 * Persists game state in three binary slot files plus one XML index, all under
 * persistentDataPath/migongdao. SaveGame copies fields of Data.Instance into a Cd object,
 * serializes it with BinaryFormatter and then marks the slot as used in cundang.xml. ReadGame
 * reverses the copy, and the 存档类型 binder limits which types may be created. 获取存档 creates the index
 * when it is missing; delGame zeroes an entry. Start builds every path, so it must run before the
 * other methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using UnityEngine;

public class Save : Fun
{
    #region 字段
    /// <summary>
    /// 文本路径
    /// </summary>
    public string path1;
    public string tP0;
    public string tP1;
    public string tP2;
    public string path3;
    public System.Xml.XmlNodeList 存档;
    #endregion
    private void Start()
    {
        path1 = Application.persistentDataPath + "/migongdao";
        tP0 = Application.persistentDataPath + "/migongdao/migongdao0.txt";
        tP1 = Application.persistentDataPath + "/migongdao/migongdao1.txt";
        tP2 = Application.persistentDataPath + "/migongdao/migongdao2.txt";
        path3 = Application.persistentDataPath + "/migongdao/cundang.xml";
    }
    public void SaveGame(int i)
    {
        // Slot 0 maps to tP0 and 1 to tP1; any other value, negatives included, maps to tP2.
        string path = 0 == i ? tP0 : (1 == i) ? tP1 : tP2;
        Cd 存档 = new Cd();
        存档.玩家 = Data.Instance.玩家;
        存档.国家列表 = Data.Instance.国家列表;
        存档.岛屿列表 = Data.Instance.岛屿列表;
        存档.国家 = Data.Instance.国家;
        存档.岛屿 = Data.Instance.岛屿;
        存档.小岛 = Data.Instance.小岛;
        存档.中岛 = Data.Instance.中岛;
        存档.大岛 = Data.Instance.大岛;
        存档.野岛 = Data.Instance.野岛;
        存档.战争 = Data.Instance.战争;
        存档.新闻 = Data.Instance.新闻内容;
        存档.战后队伍 = Data.Instance.战后队伍;
        存档.流浪剑客 = Data.Instance.流浪剑客;
        存档.夜刃组织 = Data.Instance.夜刃组织;
        存档.八大豪侠 = Data.Instance.八大豪侠;
        存档.七剑 = Data.Instance.七剑;
        存档.夜刃分队 = Data.Instance.夜刃分队;
        存档.老兵团 = Data.Instance.老兵团;

        if (!Directory.Exists(path1))
        {
            Directory.CreateDirectory(path1);
        }
        BinaryFormatter bf = new BinaryFormatter();
        FileStream fileStream = File.Create(path);
        bf.Serialize(fileStream, 存档);
        fileStream.Close();
        // The index is updated only after the binary write, so a serialization exception leaves
        // the slot's entry unchanged.
        更新存档xml(i);
    }
    /// <summary>
    /// 根据游戏中的评分更新xml
    /// </summary>
    void 更新存档xml(int i)
    {
        if (File.Exists(path3))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path3);
            // Child i of the root 数据 element is slot i, matching the three entries that 获取存档
            // creates.
            System.Xml.XmlNodeList builds = doc.SelectSingleNode("数据").ChildNodes;
            builds[i].InnerText = "1";
            builds[i].Attributes["dj"].Value = Data.Instance.玩家.神力等级.ToString();
            builds[i].Attributes["pf"].Value = Data.Instance.玩家.评分.ToString();
            // bs stores the product of 难度 and 难度2, which the slot row shows as 难度倍数.
            builds[i].Attributes["bs"].Value = (Data.Instance.玩家.难度 * Data.Instance.玩家.难度2).ToString();
            doc.Save(path3);
        }
    }
    public void ReadGame(int i)
    {
        Cd 存档 = new Cd();
        string path = 0 == i ? tP0 : (1 == i) ? tP1 : tP2;
        BinaryFormatter bf = new BinaryFormatter();
        // The binder is set before reading, so every type named in the file passes through
        // 存档类型.BindToType.
        bf.Binder = new 存档类型();
        if (File.Exists(path))
        {
            using FileStream file = File.Open(path, FileMode.Open);
            存档 = (Cd)bf.Deserialize(file);
            Data.Instance.玩家 = 存档.玩家;
            Data.Instance.国家列表 = 存档.国家列表;
            Data.Instance.岛屿列表 = 存档.岛屿列表;
            Data.Instance.国家 = 存档.国家;
            Data.Instance.岛屿 = 存档.岛屿;
            Data.Instance.小岛 = 存档.小岛;
            Data.Instance.中岛 = 存档.中岛;
            Data.Instance.大岛 = 存档.大岛;
            Data.Instance.野岛 = 存档.野岛;
            Data.Instance.战争 = 存档.战争;
            Data.Instance.新闻内容 = 存档.新闻;
            // An empty list replaces a null 新闻内容, so 新闻.打开新闻页面 can still iterate it after loading.
            if (Data.Instance.新闻内容 == null)
            {
                Data.Instance.新闻内容 = new List<string>();
            }
            Data.Instance.战后队伍 = 存档.战后队伍;
            Data.Instance.流浪剑客 = 存档.流浪剑客;
            Data.Instance.夜刃组织 = 存档.夜刃组织;
            Data.Instance.八大豪侠 = 存档.八大豪侠;
            Data.Instance.七剑 = 存档.七剑;
            Data.Instance.夜刃分队 = 存档.夜刃分队;
            Data.Instance.老兵团 = 存档.老兵团;
        }
    }
    public void delGame(int i)
    {
        if (File.Exists(path3))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path3);
            System.Xml.XmlNodeList builds = doc.SelectSingleNode("数据").ChildNodes;
            // Only the index entry is reset and the binary file stays on disk; 开始游戏 then offers
            // 新游戏 for this slot.
            builds[i].InnerText = "0";
            builds[i].Attributes["dj"].Value = "0";
            builds[i].Attributes["pf"].Value = "0";
            builds[i].Attributes["bs"].Value = "0";
            doc.Save(path3);
        }
    }
    /// <summary>
    /// 获取存档
    /// </summary>
    public void 获取存档()
    {
        XmlDocument doc = new XmlDocument();
        if (!Directory.Exists(path1))
        {
            Directory.CreateDirectory(path1);
        }

        // On first run this builds 数据 with three 存档 children, each with dj, pf and bs set to 0 and
        // text 0, so every slot starts empty.
        if (!File.Exists(path3))
        {
            XmlElement build = doc.CreateElement("数据");
            for (int i = 0; i < 3; i++)
            {
                XmlElement room = doc.CreateElement("存档");
                room.SetAttribute("dj", "0");
                room.SetAttribute("pf", "0");
                room.SetAttribute("bs", "0");
                room.InnerText = "0";
                build.AppendChild(room);
                doc.AppendChild(build);
            }
            doc.Save(path3);
        }
        doc.Load(path3);
        存档 = doc.SelectSingleNode("数据").ChildNodes;
    }
    /// <summary>
    /// Snapshot of the saved part of Data; BinaryFormatter stores these field names, so renaming a
    /// field affects reading existing slot files.
    /// </summary>
    [Serializable]
    class Cd
    {
        public 玩家 玩家;
        public Dictionary<int, 国家> 国家列表;
        public Dictionary<string, 岛屿> 岛屿列表;
        public List<国家> 国家;
        public List<岛屿> 岛屿;
        public List<岛屿> 小岛;
        public List<岛屿> 中岛;
        public List<岛屿> 大岛;
        public List<岛屿> 野岛;
        public List<战争> 战争;
        public List<队伍> 战后队伍;
        public List<string> 新闻;
        public bool 流浪剑客;
        public bool 夜刃组织;
        public bool 八大豪侠;
        public bool 七剑;
        public bool 夜刃分队;
        public bool 老兵团;
    }
    /// <summary>
    /// 读档只认存档里该有的类型：游戏自己的类、List、Dictionary和基本类型，别的类型不创建
    /// </summary>
    class 存档类型 : SerializationBinder
    {
        /// <summary>
        /// Allowed generic definitions. The last one is the generic definition of the runtime's
        /// default int equality comparer, so that comparer type can bind when a Dictionary is
        /// deserialized.
        /// </summary>
        static readonly Type[] 集合 = { typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>), EqualityComparer<int>.Default.GetType().GetGenericTypeDefinition() };
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Assemblies resolve only through 程序集, which accepts Cd's assembly and the core
            // library; any other assembly yields null, and t stays null.
            Type t = Type.GetType(typeName + ", " + assemblyName, 程序集, null);
            if (!可读(t))
            {
                // A refusal throws, so bf.Deserialize in ReadGame fails instead of creating the
                // type.
                throw new SerializationException("存档里有不认识的类型: " + typeName);
            }
            return t;
        }
        static Assembly 程序集(AssemblyName n)
        {
            if (n.Name == typeof(Cd).Assembly.GetName().Name)
            {
                return typeof(Cd).Assembly;
            }
            return n.Name == "mscorlib" || n.Name == typeof(object).Assembly.GetName().Name ? typeof(object).Assembly : null;
        }
        static bool 可读(Type t)
        {
            if (t == null)
            {
                return false;
            }
            if (t.IsArray)
            {
                return 可读(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                // Example: List<国家> passes when 国家 is declared in Cd's assembly, while
                // HashSet<int> fails because its definition is not in 集合.
                return Array.IndexOf(集合, t.GetGenericTypeDefinition()) >= 0 && Array.TrueForAll(t.GetGenericArguments(), 可读);
            }
            // A non-generic type passes only if it is declared in Cd's assembly, is primitive, or
            // is string; other core-library types such as DateTime are refused.
            return t.Assembly == typeof(Cd).Assembly || t.IsPrimitive || t == typeof(string);
        }
    }
}
