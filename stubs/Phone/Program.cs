// Stands in for the phone: starts the app on the text phone (Host) and reads commands from standard
// input, one a line: tap N, type N text, pick N index, back, ok, cancel, quit.
using System;
using System.Text;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            var host = new Host();
            try
            {
                host.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine("!! the app did not start: " + ex);
                return 1;
            }
            Console.WriteLine(host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                if (line == "quit")
                    break;
                Console.WriteLine("> " + line);
                Console.WriteLine(host.Run(line));
            }
            host.Dispose();
            return 0;
        }
    }
}
