using System;
using Tester;

// Plays the COM caller's part: creates Tester.Numbers as a _Numbers, makes the call named on the
// command line and prints what it returns.
class Caller
{
    static int Main(string[] args)
    {
        _Numbers numbers = new Numbers();
        switch (args.Length > 0 ? args[0] : "")
        {
            case "GetDay":
                Console.WriteLine(numbers.GetDay());
                return 0;
            case "GetWifiInfo":
                numbers.GetWifiInfo(args[1]);
                return 0;
            case "StartListener":
                Console.WriteLine(numbers.StartListener(args[1]));
                return 0;
            case "PicRotation":
                numbers.PicRotation(args[1], int.Parse(args[2]));
                return 0;
            default:
                Console.Error.WriteLine("usage: Caller GetDay | GetWifiInfo PATH | StartListener PATH | PicRotation PATH N");
                return 2;
        }
    }
}
