// Stands in for the phone: boots the app in the data folder given (a new one when none is),
// prints its screen, then takes the commands of Host.Run, one a line, until quit or the input ends.
using System;
using System.IO;

namespace Device
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "evrimex-" + Guid.NewGuid().ToString("N"));
            Console.WriteLine("data folder: " + Path.GetFullPath(data));
            using (var host = new Host(data))
            {
                Console.WriteLine(host.Screen());
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim().Length > 0)
                    {
                        Console.WriteLine("> " + line.Trim());
                        Console.WriteLine(host.Run(line));
                    }
                }
            }
        }
    }
}
