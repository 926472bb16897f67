using System;
using eLicWrapper;

class Program
{
    static void Main(string[] args)
    {
        Console.WriteLine("minitialize " + eLic.minitialize());
        var lic = new eLic();
        Console.WriteLine("MeteringType " + lic.MeteringType);
        Console.WriteLine("Meter " + lic.Meter);
        Console.WriteLine("AccessKey " + lic.AccessKey);
        Console.WriteLine("RegistrationRequired " + lic.RegistrationRequired);
        foreach (string productID in args)
            Console.WriteLine("TerminateLicense " + productID + " " + lic.TerminateLicense(productID));
        Console.WriteLine("mterminate " + eLic.mterminate());
    }
}
