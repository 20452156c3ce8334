// Starts the game in the host: the home page opens, and each line typed is a command (see README).
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string 目录 = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "island-game");
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host host = new Host(目录);
        Console.WriteLine("首页已打开,存档和设置在 " + 目录);
        string 行;
        while (!host.已退出 && (行 = Console.ReadLine()) != null)
        {
            if (行.Trim().Length == 0)
            {
                continue;
            }
            try
            {
                Console.Write(host.执行(行));
            }
            catch (Exception e)
            {
                Console.WriteLine("错误: " + (e.InnerException ?? e).Message);
            }
        }
    }
}
