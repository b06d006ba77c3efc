// Example host: stands in for IIS, which serves src/Service1.svc. Opens Service1 at the address given as its argument.
using System;
using System.ServiceModel.Web;
using System.Threading;

namespace PolInsured_Wrapper
{
    public class Host
    {
        public static void Main(string[] args)
        {
            WebServiceHost host = new WebServiceHost(typeof(Service1), new Uri(args[0]));
            host.Open();
            Console.WriteLine("Serving " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
