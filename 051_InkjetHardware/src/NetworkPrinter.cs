/*
 * Models a printer reached over the network, adding host, address, port and product identity to
 * the NetworkDevice base. The full constructor passes the serial number, vid, pid, service name
 * and inet name to the base and stores the rest in settable properties. ToString lists the
 * printer's public properties, one line each.
 */
namespace Inkjet.Hardware
{
    public class NetworkPrinter: NetworkDevice
    {
        public NetworkPrinter() { }
        public NetworkPrinter(string friendlyName, string hostName, string ipAdress, string pid, uint port, string product, string model, string manufactor, string serialNumber, string vid, string serviceName, string inetName)
            : base(serialNumber, vid, pid, serviceName, inetName)
        {
            FriendlyName = friendlyName;
            HostName = hostName;
            IPAddress = ipAdress;
            Port = port;
            Product = product;
            Model = model;
            Manufacturer = manufactor;
        }
        public override string ToString()
        {
            // GetProperties on the runtime type also returns public properties inherited from the
            // base and any declared by subclasses. A null value prints as nothing after the colon.
            System.Reflection.PropertyInfo[] pinfo = this.GetType().GetProperties();
            System.Text.StringBuilder psb = new System.Text.StringBuilder();
            foreach (System.Reflection.PropertyInfo info in pinfo)
            {
                psb.AppendLine(info.Name + ": " + info.GetValue(this, null));
            }
            return psb.ToString();
        }
        public string FriendlyName { get; set; }
        public string HostName { get; set; }
        public string IPAddress { get; set; }
        public uint Port { get; set; }
        public string Product { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
    }
}
