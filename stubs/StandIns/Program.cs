// Starts one of the stand-ins Automation.exe talks to, on 127.0.0.1, until the process is stopped:
//   StandIns.exe http <port> [--version X --file F [--forced]] [--mqtt host:port[:user:pass]]
//       the cloud platform, the consumption (billing) service and the update service (HttpStandIn)
//   StandIns.exe controller <port>   the machine controller ("baler") (ControllerStandIn)
//   StandIns.exe printer <port>      the label printer (PrinterStandIn)
using System;
using System.Threading;

namespace StandIns
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[1], out port))
                return Usage();
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            switch (args[0])
            {
                case "http":
                    HttpStandIn http = new HttpStandIn();
                    for (int i = 2; i < args.Length; i++)
                    {
                        if (args[i] == "--forced")
                            http.Forced = true;
                        else if (i + 1 >= args.Length)
                            return Usage();
                        else if (args[i] == "--version")
                            http.Version = args[++i];
                        else if (args[i] == "--file")
                            http.File = args[++i];
                        else if (args[i] == "--mqtt")
                            http.Mqtt = args[++i];
                        else
                            return Usage();
                    }
                    http.Start(port);
                    stop.WaitOne();
                    http.Stop();
                    break;
                case "controller":
                    ControllerStandIn controller = new ControllerStandIn();
                    controller.Start(port);
                    // Typed lines raise or clear faults and warnings ("fault 3 2", "warn 1", "clear"…).
                    new Thread(() =>
                    {
                        string line;
                        while ((line = Console.ReadLine()) != null)
                            Console.WriteLine(controller.Execute(line));
                    }) { IsBackground = true }.Start();
                    stop.WaitOne();
                    controller.Stop();
                    break;
                case "printer":
                    PrinterStandIn printer = new PrinterStandIn();
                    printer.Start(port);
                    stop.WaitOne();
                    printer.Stop();
                    break;
                default:
                    return Usage();
            }
            return 0;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: StandIns.exe http <port> [--version X --file F [--forced]] [--mqtt host:port[:user:pass]]");
            Console.Error.WriteLine("       StandIns.exe controller <port>");
            Console.Error.WriteLine("       StandIns.exe printer <port>");
            return 2;
        }
    }
}
