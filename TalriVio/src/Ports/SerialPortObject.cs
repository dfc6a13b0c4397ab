/*
 * Drives a printer over a serial port set up from a comma-separated setting string: field 0 is not
 * read here, and fields 1 to 5 give port name, baud rate, parity, data bits and stop bits. Writes
 * go out in chunks of at most 128 bytes, and each chunk waits for the CTS line. A failed write on
 * an open port closes the port, reopens it and retries once. Reads poll BytesToRead every 50 ms.
 * OpenPort must run before reads and writes, and the IsOpen flag it sets decides whether a write
 * is retried.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using ZenteTo.EnumType;

namespace TalriVio.Ports
{
    /// <summary>
    /// Define the SerialPort Printer method.
    /// </summary>
    public class SerialPortObject : PrinterObject
    {
        /// <summary>
        /// Largest chunk WriteDataByPacket passes to one Write call; a 300-byte range goes out as
        /// 128, 128 and 44 bytes.
        /// </summary>
        private const int Max_Write_Packet_Size = 128;

        //初始化端口变量
        private System.IO.Ports.SerialPort spt = new System.IO.Ports.SerialPort();

        /// <summary>
        /// Constructor method.
        /// </summary>
        public SerialPortObject(string strPortSetting)
        {
            string[] arrPortParams = strPortSetting.Split(',');

            // Fewer than six fields throws with the whole setting in the message, and extra fields
            // are ignored.
            if (arrPortParams.Length >= 6)
            {
                // int.Parse and Enum.Parse throw on a malformed field, so a bad setting fails here
                // before any port is opened; parity and stop bits match enum names regardless of
                // case.
                spt.PortName = arrPortParams[1].Trim();                                         // PortName 
                spt.BaudRate = int.Parse(arrPortParams[2].Trim());                              // 波特率
                spt.Parity = (Parity)Enum.Parse(typeof(Parity), arrPortParams[3].Trim(), true); // 设置奇偶位
                spt.DataBits = int.Parse(arrPortParams[4].Trim());                              // 数据位
                spt.StopBits = (StopBits)Enum.Parse(typeof(StopBits), arrPortParams[5].Trim(), true);// 停止位

                // Read and Write on the open port give up after 1000 ms.
                spt.ReadTimeout = 1000;
                spt.WriteTimeout = 1000;

                PortType = PrinterPort.Serial;
            }
            else
            {
                throw new System.Exception("Invalid param:" + strPortSetting);
            }
        }

        public override void OpenPort()
        {
            // IsOpen is set only after Open returns, so a failed open leaves it unchanged.
            spt.Open();
            this.IsOpen = true;
        }

        public override void ClosePort()
        {
            spt.Close();
            this.IsOpen = false;
        }

        public override void Dispose()
        {
            spt.Dispose();
        }

        /// <summary>
        /// Unread replies and unsent bytes in both driver buffers are thrown away.
        /// </summary>
        public override void ClearBuffer()
        {
            spt.DiscardInBuffer();
            spt.DiscardOutBuffer();
        }

        public override byte[] ReadData()
        {
            List<byte> listData = new List<byte>();

            // Reads 1024-byte blocks until one comes back short. With 2500 bytes pending, the
            // blocks are 1024, 1024 and 452. With exactly 2048 pending, a third call finds nothing
            // and returns an empty block, which also ends the loop.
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
            // Stops waiting once the count reaches intLength or stays the same across one 50 ms
            // sleep. For intLength 10, counts of 4, then 7, then 7 give a 7-byte result, and an
            // idle port gives an empty array.
            int readCount = spt.BytesToRead;
            while (readCount < intLength)
            {
                System.Threading.Thread.Sleep(50);
                if (readCount == spt.BytesToRead)
                    break;

                readCount = spt.BytesToRead;
            }
            // Bytes beyond intLength stay in the driver buffer for the next call.
            if (readCount > intLength)
                readCount = intLength;

            byte[] data = new byte[readCount];
            spt.Read(data, 0, data.Length);
            return data;
        }

        public override byte[] ReadData(int intLength, out int readCount)
        {
            // Same polling as ReadData(int), and the final count is also handed back through
            // readCount.
            readCount = spt.BytesToRead;
            while (readCount < intLength)
            {
                System.Threading.Thread.Sleep(50);
                if (readCount == spt.BytesToRead)
                    break;

                readCount = spt.BytesToRead;
            }
            if (readCount > intLength)
                readCount = intLength;

			byte[] data = new byte[readCount];

			spt.Read(data, 0, data.Length);
			return data;
        }

        public override void WriteData(byte[] byteData)
        {
            WriteData(byteData, 0, byteData.Length);
        }

        public override void WriteData(byte[] byteData, int intOffset, int intLength)
        {
            try
            {
                // Any exception while IsOpen is true closes and reopens the port, then resends the
                // whole range from intOffset. Chunks that were already written before the failure
                // go out again, and a second failure propagates.
                WriteDataByPacket(byteData, intOffset, intLength);
            }
            catch (System.Exception ex)
            {
                if (IsOpen)
                {
                    spt.Close();

                    OpenPort();

                    WriteDataByPacket(byteData, intOffset, intLength);
                }
                else
                {
                    throw ex;
                }

            }
        }

        /// <summary>
        /// WriteDataToPort
        /// </summary>
        /// <param name="byteData"></param>
        /// <param name="intOffset"></param>
        /// <param name="intLength"></param>
        private void WriteDataByPacket(byte[] byteData, int intOffset, int intLength)
        {
            // offset walks from intOffset up to intOffset + intLength, one chunk per pass.
            int offset = intOffset;

            while (offset < intOffset + intLength)
            {
                bool isNotReady = true;

                // Up to 1000 checks 5 ms apart, about 5 seconds, waiting for CTS before each
                // chunk.
                for (int i = 0; i < 1000; ++i)
                {
                    if (spt.CtsHolding == true)
                    {
                        isNotReady = false;
                        break;
                    }
                    System.Threading.Thread.Sleep(5);
                }

                // If CTS never showed, the rest of the data is not sent: the caller is told.
                if (isNotReady)
                    throw new TimeoutException();

                int writeSize = 0;

                // Takes a full 128 bytes unless less remains. At offset 256 of a 300-byte range,
                // 384 < 300 is false, so writeSize is 44.
                if (offset + Max_Write_Packet_Size < intOffset + intLength)
                    writeSize = Max_Write_Packet_Size;
                else
                    writeSize = intOffset + intLength - offset;

                spt.Write(byteData, offset, writeSize);

                offset += writeSize;
            }
        }

        /// <summary>
        /// Serial,Get the available port names.
        /// </summary>
        /// <returns>The available port names, sorted.</returns>
        public static string[] GetSerialPortList()
        {
            // Array.Sort uses the default string comparison, so "COM10" comes before "COM2".
            string[] ports = SerialPort.GetPortNames();
            Array.Sort(ports);
            return ports;
        }
    }
}
