/*
 * Asks the user for a UDP port, then listens on it without end, printing each received datagram as
 * text; any exception, such as a failed bind, is printed and ends the program.
 */
namespace CS.UdpWatcher {
    using System;
    using System.Text;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>
    /// Udp监视器。
    /// </summary>
    internal class Program {
        /// <summary>
        /// 默认端口号。
        /// </summary>
        private const int DefaultPort = 6666;

        /// <summary>
        /// 程序入口。
        /// </summary>
        /// <param name="args">命令行参数。</param>
        private static void Main(string[] args) {
            int port = SetPort();
            Console.WriteLine($"开始侦听端口{port}上的UDP消息。");
            // Receive overwrites this with each sender's address, so its starting value is only a
            // placeholder.
            IPEndPoint endpoint = new IPEndPoint(IPAddress.Any, 0);
            try {
                UdpClient client = new UdpClient(port);
                while (true) {
                    Byte[] receivedBytes = client.Receive(ref endpoint);
                    string receivedText = Encoding.Default.GetString(receivedBytes);
                    // Write adds no newline, so messages run together unless they carry their own.
                    Console.Write(receivedText);
                }
            } catch (Exception ex) {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// 设置默认端口号。
        /// </summary>
        /// <returns>端口号。</returns>
        private static int SetPort() {
            Console.WriteLine($"请输入要侦听的端口号(1~65535之间)后回车，直接回车则用默认端口号：{DefaultPort}");
            int port;
            // An empty line fails to parse, so pressing Enter alone gives 6666.
            bool isNum = Int32.TryParse(Console.ReadLine().Trim(), out port);
            if (!isNum) {
                Console.WriteLine($"端口号输入不正确，使用默认端口号{DefaultPort}！");
                port = DefaultPort;
            }
            return port;
        }
    }
}
