// Builds data/build from the sources in data/ (or: Builder <data dir> <output dir>).
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : DataSet.FindDataDir();
        string output = args.Length > 1 ? args[1] : Path.Combine(data, "build");
        DataSet.Build(data, output);
        Console.WriteLine("data built: " + output);
        return 0;
    }
}
