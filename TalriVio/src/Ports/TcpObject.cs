/*
 * Drives a printer over TCP, using an endpoint taken from fields 1 and 2 of a comma-separated
 * setting (a literal IP address and a port number). OpenPort connects one long-lived TcpClient
 * whose stream is shared by reads and writes. ClearBuffer drains pending bytes by reading them. A
 * read waits at most 50 ms once and returns whatever a single Read yields, possibly nothing. A
 * failed write on an open port reconnects and writes once more, while WritePrintData opens its own
 * connection for each call and closes it afterwards.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;
using ZenteTo.EnumType;

namespace TalriVio.Ports
{
    /// <summary>
    /// TCP object.
    /// </summary>
    public class TcpObject : PrinterObject
    {

        #region Private Instance Member Variable.

        /// <summary>
        /// Null until OpenPort runs, so reads, writes and ClearBuffer need OpenPort first; each
        /// OpenPort replaces it with a new client.
        /// </summary>
        public TcpClient tcpclient = null;

        /// <summary>
        /// Parsed once in the constructor and used by both the shared connection and the per-call
        /// connection in WritePrintData.
        /// </summary>
        private IPEndPoint ipepServer = null;		                // 设置对方地址及端口

        #endregion

        #region Public Member Methods
        /// <summary>
        /// Constructor method.
        /// </summary>
        /// <param name="strPortSetting">Port setting: type, printer IP and port.</param>
        public TcpObject(string strPortSetting)
        {
            string[] arrPortParams = strPortSetting.Split(',');

            // Fewer than three fields throws. IPAddress.Parse accepts only a literal address, not
            // a host name, and int.Parse and IPEndPoint throw on a bad or out-of-range port.
            if (arrPortParams.Length >= 3)
            {
                IPAddress ipa = IPAddress.Parse(arrPortParams[1].Trim());
                ipepServer = new IPEndPoint(ipa, int.Parse(arrPortParams[2].Trim()));
                PortType = PrinterPort.Ethernet;
            }
            else
            {
                throw new System.Exception("Invalid param:" + strPortSetting);
            }
        }

        public override void OpenPort()
        {
            // The host-and-port TcpClient constructor connects at once, so OpenPort blocks until
            // connected or throws, leaving IsOpen unchanged on failure.
            tcpclient = new TcpClient(ipepServer.Address.ToString(), ipepServer.Port);

			// Blocking stream reads and writes give up after 1000 ms.
			tcpclient.ReceiveTimeout = 1000;
			tcpclient.SendTimeout = 1000;

            IsOpen = true;

            // IsConnect holds Connected as seen at the last open, read or write.
            IsConnect = tcpclient.Connected;
        }

        public override void ClosePort()
        {
            // Without a client, IsOpen is left as it was.
            if (tcpclient != null)
            {
                tcpclient.Close();
                IsOpen = false;
            }
        }

        public override void Dispose()
        {
            if (tcpclient != null)
                tcpclient.Dispose();
        }

        public override void ClearBuffer()
        {
            // Whatever is pending is read and discarded.
            ReadData();
        }

        public override byte[] ReadData()
        {
            List<byte> listData = new List<byte>();

            // Same loop as the serial version: 1024-byte blocks until one comes back shorter.
            int readCount = 1024;
            while (true)
            {
                byte[] data = ReadData(readCount);
                listData.AddRange(data);

                if (data.Length < readCount)
                    break;
            }

            return listData.ToArray();
        }

        public override byte[] ReadData(int intLength)
        {
            IsConnect = tcpclient.Connected;
            #region read data

            NetworkStream ns = tcpclient.GetStream();

            // Sleeps once only when nothing is pending. If data still has not arrived, the result
            // is empty without blocking, so ReceiveTimeout is not reached on this path.
            if (!ns.DataAvailable)
                System.Threading.Thread.Sleep(50);

            byte[] readBuffer = new byte[intLength];
            int intActualLen = 0;
            // One Read may return fewer bytes than requested even when more follow, and the buffer
            // is trimmed to that count; with intLength 1024 and 300 bytes received, a 300-byte
            // array comes back.
            if (ns.DataAvailable)
                intActualLen = ns.Read(readBuffer, 0, readBuffer.Length);

            byte[] readData = new byte[intActualLen];
            Array.Copy(readBuffer, readData, readData.Length);
            return readData;

            #endregion
        }

        public override byte[] ReadData(int intLength, out int readCount)
        {
            // Same single-read logic as ReadData(int), with the byte count also returned through
            // readCount.
            IsConnect = tcpclient.Connected;
            #region read data

            NetworkStream ns = tcpclient.GetStream();

            if (!ns.DataAvailable)
                System.Threading.Thread.Sleep(50);

            byte[] readBuffer = new byte[intLength];
            int intActualLen = 0;
            if (ns.DataAvailable)
                intActualLen = ns.Read(readBuffer, 0, readBuffer.Length);

            byte[] readData = new byte[intActualLen];
            Array.Copy(readBuffer, readData, readData.Length);

            readCount = intActualLen;
            return readData;

            #endregion
        }

        public override void WriteData(byte[] byteData)
        {
            WriteData(byteData, 0, byteData.Length);
        }

        public override void WriteData(byte[] byteData, int intOffset, int intLength)
        {
            try
            {
                // If the write throws while IsOpen is true, the old client is closed, OpenPort
                // builds a new one and the whole range is written again. A second failure
                // propagates, and a failure while not open is rethrown.
                IsConnect = tcpclient.Connected;

                NetworkStream ns = tcpclient.GetStream();

                ns.Write(byteData, intOffset, intLength);
            }
            catch (System.Exception ex)
            {
                if (IsOpen)
                {
                    if (tcpclient != null)
                        tcpclient.Close();

                    OpenPort();

                    NetworkStream ns = tcpclient.GetStream();

                    ns.Write(byteData, intOffset, intLength);
                }
                else
                {
                    throw ex;
                }

            }
        }

        public override void WritePrintData(string strData)
        {
            TcpClient printClient = null;

            try
            {
                // The string is sent as its UTF-8 bytes with nothing added.
                byte[] bytedata = new byte[Encoding.UTF8.GetBytes(strData).Length];

                bytedata = Encoding.UTF8.GetBytes(strData);

					
                ///Create tcpclient and connect to printer
				printClient = new TcpClient(ipepServer.Address.ToString(), ipepServer.Port);
                printClient.ReceiveTimeout = 1000;
                printClient.SendTimeout = 1000;

				// A failed first write closes this client, connects again once and resends
				// everything. A failure to connect in the first place goes to the outer catch and
				// is rethrown.
				try
				{
					///get NetworkStream and write data
					NetworkStream ns = printClient.GetStream();
					ns.Write(bytedata, 0, bytedata.Length);
				}
				catch (System.Exception)
				{
					if (printClient != null)
						printClient.Close();

					printClient = new TcpClient(ipepServer.Address.ToString(), ipepServer.Port);
					printClient.ReceiveTimeout = 1000;
					printClient.SendTimeout = 1000;

					NetworkStream ns = printClient.GetStream();
					ns.Write(bytedata, 0, bytedata.Length);
				}

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Only the per-call client is closed here; the shared tcpclient, IsOpen and
                // IsConnect are not touched.
                if (printClient != null)
                    printClient.Close();                
            }
        }

        #endregion
    }
}
