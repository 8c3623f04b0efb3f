namespace XmlLib.Example
{
    using System;

    /// <summary>
    /// The library's example: transforms an XML file (first argument) with a stylesheet (second)
    /// into an output file (third) and prints what the trasformazione event reports.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            bool result = false;
            XmlUtility utility = new XmlUtility(args[0], args[1], args[2]);
            utility.trasformazione += (object sender, XmlEventArgs e) =>
            {
                result = e.Result;
                Console.WriteLine(e.Message);
                if (!e.Result)
                {
                    Console.WriteLine(e.MessageException);
                }
            };
            utility.Transform();
            return result ? 0 : 1;
        }
    }
}
