// The host's part of the Android stand-in: starts the app's launcher activity, then takes one command a line.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Host;

namespace Device
{
    public static class Program
    {
        public static void Main()
        {
            var launcher = Assembly.Load("MijnSportpaspoort.Droid").GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Execute(() => AndroidHost.Start(launcher));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                Execute(() => Command(line.Trim()));
            }
        }

        static void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetBaseException().Message);
            }
            try
            {
                Console.WriteLine(AndroidHost.Screen());
                AndroidHost.TakeToasts();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetBaseException().Message);
            }
        }

        static void Command(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var arg = parts.Length > 1 ? parts[1] : null;
            switch (parts.FirstOrDefault())
            {
                case "tap":
                    AndroidHost.Tap(arg);
                    break;
                case "type":
                    AndroidHost.Type(arg, parts.Length > 2 ? parts[2] : "");
                    break;
                case "item":
                    AndroidHost.Item(arg, int.Parse(parts[2]));
                    break;
                case "dialog":
                    AndroidHost.Dialog(line.Substring(6).Trim());
                    break;
                case "pick":
                    AndroidHost.Pick(arg);
                    break;
                case "back":
                    AndroidHost.Back();
                    break;
                case "camera":
                    AndroidHost.CameraPicture = System.IO.Path.GetFullPath(line.Substring(6).Trim());
                    break;
                case "jobs":
                    AndroidHost.Jobs.ToList().ForEach(Console.WriteLine);
                    break;
                case "run-jobs":
                    AndroidHost.RunJobs();
                    break;
                case "notification":
                    AndroidHost.OpenNotification(int.Parse(arg));
                    break;
                case "boot":
                    AndroidHost.Boot();
                    break;
                case "screen":
                case null:
                    break;
                default:
                    throw new ArgumentException("unknown command: " + line);
            }
        }
    }
}
