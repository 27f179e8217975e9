// Stand-in for the storage service, a host this machine lacks: it serves IServer from a data
// model read from an XML file and drives no device.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Xml.Serialization;
using IAStorUtil;
using IAStorUtil.Remoting;

namespace StorageService
{
    public static class Program
    {
        /// <summary>
        /// mono StorageService.exe data.xml; each line on standard input names another data file
        /// to take as the model and push to the clients. Runs until standard input closes.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: StorageService.exe <data.xml>");
                return 2;
            }

            BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
            serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Full;
            IDictionary dict = new Hashtable();
            dict["portName"] = "ServerChannel";
            ChannelServices.RegisterChannel(new IpcChannel(dict, new BinaryClientFormatterSinkProvider(), serverSinkProvider), false);

            Server server = new Server(Read(args[0]));
            RemotingServices.Marshal(server, "Server.rem", typeof(IServer));
            Console.WriteLine("ready");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                    server.SetDataModel(Read(line.Trim()));
            }
            return 0;
        }

        private static SystemData Read(string path)
        {
            using (StreamReader reader = new StreamReader(path))
                return (SystemData)new XmlSerializer(typeof(SystemData)).Deserialize(reader);
        }
    }
}
