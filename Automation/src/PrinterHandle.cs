/*
 * Wraps a PrinterObject connection with request/reply helpers and long-running download routines
 * that push firmware images, font files, bitmaps, label files and stored images to the printer.
 * Each helper writes a command, either built by CommonCommand or assembled here, and then reads
 * the reply from the same port, so calls on one instance must not interleave. SetPrinter has to
 * run first, because every method goes through the printer field; Dispose closes the port and
 * clears that field. The download methods split a file or a converted image into packets, resend a
 * packet whose reply is rejected, check StopFlag between packets, and report start, progress,
 * stop, failure or completion only through the DownloadAction event. They raise that event
 * directly, so a handler must be attached before any download starts.
 */
using Atlas;
using ZenteTo.Encode;
using DorveNor;
using ZenteTo.EnumType;
using ZenteTo.CheckCode;
using TalriVio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ZenteTo;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;

namespace Automation
{
    /// <summary>
    /// 打印机控制类
    /// </summary>
    public class PrinterHandle
    {
        #region 变量或常量定义

        /// <summary>
        /// 打印机通讯对象
        /// </summary>
        public PrinterObject printer = null;

        /// <summary>
        /// 下载状态委派
        /// </summary>
        public delegate void DownloadActionDelegate(ZenteTo.EnumType.DownloadStatus ActionType, object ActionParam);
        /// <summary>
        /// 下载图片委派
        /// </summary>
        public event DownloadActionDelegate DownloadAction;

        /// <summary>
        /// 清除委派
        /// </summary>
        public void ClearDelegate()
        {
            // Removes every subscriber from DownloadAction. Afterwards the event is null, so a
            // handler must be attached again before the next download, since the download methods
            // raise the event without checking it.
            if (DownloadAction != null)
            {
                // GetInvocationList returns a separate array, so removing handlers inside the loop
                // does not change the array being walked.
                Delegate[] delList = DownloadAction.GetInvocationList();
                for (int i = 0; i < delList.Length; i++)
                {
                    DownloadAction -= delList[i] as DownloadActionDelegate;
                }
            }
        }

        /// <summary>
        /// 停止标记
        /// </summary>
        public bool StopFlag { get; set; }

        #endregion

        #region 构造类

        /// <summary>
        /// 构造函数
        /// </summary>
        public PrinterHandle()
        {

        }

        #endregion

        #region 设置打印机参数

        /// <summary>
        /// 设置打印机参数
        /// </summary>
        /// <param name="printer">打印机参数</param>
        public void SetPrinter(PrinterObject printer)
        {
            // Stores the connection and opens its port at once. Every other method reads and
            // writes through this field, so nothing in the class works before this call.
            this.printer = printer;
            this.printer.OpenPort();
        }
        #endregion

        #region 读取、写入、清除接口

        /// <summary>
        /// 读取接口
        /// </summary>
        /// <returns></returns>
        public byte[] ReadData()
        {
            // Passes straight through to the connection. Callers in this class test the result's
            // Length directly and treat a zero-length array as no reply.
            return this.printer.ReadData();
        }
        /// <summary>
        /// 读取接口
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public byte[] ReadData(int length)
        {
            // Asks for up to length bytes. The download loops call this repeatedly, add up the
            // counts of partial reads and ignore a TimeoutException from a single read.
            return this.printer.ReadData(length);
        }
        /// <summary>
        /// 写入接口
        /// </summary>
        /// <param name="byteData"></param>
        public void WriteData(byte[] byteData)
        {
            this.printer.WriteData(byteData);
        }
        /// <summary>
        /// 清除缓存接口
        /// </summary>
        public void ClearBuffer()
        {
           // Used before a query so that bytes left over from an earlier exchange are not taken as
           // the reply to the next command.
           this.printer.ClearBuffer();
        }

        /// <summary>
        /// 释放打印机资源
        /// </summary>
        public void Dispose()
        {
            // The port is closed before the connection is disposed, and then the field is cleared,
            // so a second call does nothing. Any other method called afterwards fails on the null
            // field until SetPrinter runs again.
            if (printer != null)
            {
                printer.ClosePort();
                printer.Dispose();
                printer = null;
            }
        }

        #endregion

        #region 执行DO命令指令

        /// <summary>
        /// 执行DO命令指令
        /// </summary>
        /// <param name="strDoCommand">Do指令字符串</param>
        /// <returns>是否执行成功</returns>
        public bool DoAction(string strDoCommand)
        {
            // Wraps the text in the do-command frame from CommonCommand and sends it without
            // reading a reply. The result is true whenever the write returns, so it says nothing
            // about whether the printer accepted the command.
            byte[] byteDoCommand = CommonCommand.GetCommand_Do(strDoCommand);
            this.printer.WriteData(byteDoCommand);
            return true;
        }

        /// <summary>
        /// 执行DO命令指令
        /// </summary>
        /// <param name="strDoCommand">Do指令字符串</param>
        /// <param name="byteDoParam">Do指令参数字符串</param>
        /// <returns>是否执行成功</returns>
        public bool DoAction(string strDoCommand, byte[] byteDoParam)
        {
            // Same as the one-argument form, except that CommonCommand is also given the parameter
            // bytes to place in the frame.
            byte[] byteDoCommand = CommonCommand.GetCommand_Do(strDoCommand, byteDoParam);
            this.printer.WriteData(byteDoCommand);
            return true;
        }

        /// <summary>
        /// 执行DO命令指令
        /// </summary>
        /// <param name="strDoCommand">Do指令字符串</param>
        /// <param name="encoding">编码格式</param>
        /// <param name="strValue">Do指令执行结果</param>
        /// <returns>是否执行成功</returns>
        public bool GetDoResult(string strDoCommand, Encoding encoding, out string strValue)
        {
            // Sends the command and reads once with no wait, so the reply must already be
            // available when ReadData returns.
            byte[] byteDoCommand = CommonCommand.GetCommand_Do(strDoCommand);
            this.printer.WriteData(byteDoCommand);
            byte[] byteReceived = this.printer.ReadData();
            // Any non-empty reply counts as success whatever it contains. The text loses trailing
            // NUL padding and then surrounding whitespace. An empty read gives false and an empty
            // string.
            if (byteReceived.Length > 0)
            {
                strValue = encoding.GetString(byteReceived);
                strValue = strValue.TrimEnd('\0').Trim();
                return true;
            }
            else
            {
                strValue = "";
                return false;
            }
        }

        #endregion

        #region 发送文件

        /// <summary>
        /// 发送指定文件
        /// </summary>
        /// <param name="strHex">十六进制指令文本</param>
        /// <param name="isNeedRead">是否存在返回值</param>
        /// <param name="strReceived">返回值</param>
        /// <returns>是否执行成功</returns>
        public bool SendHexString(string strHex, bool isNeedRead,out string strReceived)
        {
            byte[] byteSent = null;
            byte[] byteReceived = printer.ReadData();
            // Each text line becomes one write. CRLF is first folded to CR so that both line
            // endings split the same way. For example "1B40\r\n1D56" is sent as two writes, of
            // Hex2Byte("1B40") and then Hex2Byte("1D56"). A trailing line break leaves an empty
            // last piece, which is still passed to Hex2Byte.
            string[] strSents = strHex.Replace("\r\n", "\r").Split('\r');
            for (int i = 0; i < strSents.Length; i++)
            {
                byteSent = CommonCommand.Hex2Byte(strSents[i]);
                this.printer.WriteData(byteSent);
            }
            strReceived = "";
            // The port is read again only when a reply is expected, and the bytes come back as
            // text from HexText.Array2Hex. The method returns true in every case that does not
            // throw.
            if (isNeedRead)
            {

                byteReceived = this.printer.ReadData();
                strReceived = HexText.Array2Hex(byteReceived);
            }
            return true;
        }

        /// <summary>
        /// Builds the frame from type, control bytes and message through CommandHelper.GetSendData,
        /// sends it, and logs the sent bytes as two-digit hex values, each followed by a space;
        /// bytes 0x1B and 0x05 log as "1B 05 ". No reply is read, and true is returned whenever
        /// nothing throws.
        /// </summary>
        public bool SendCommand(byte[] type,byte[] controlCharacter,byte[] msg)
        {
            byte[] byteSent = Helper.CommandHelper.GetSendData(type, controlCharacter, msg);
            this.printer.WriteData(byteSent);
            string str = "";
            for (int j = 0; j < byteSent.Length; j++)
            {
                str = str + byteSent[j].ToString("X2") + " ";
            }
            SimpleLog_sdk.CommunicateLog("下发数据>>>>>>>>>>>" + str);
            return true;
        }

        /// <summary>
        /// Builds a reply frame by hand: four fixed lead bytes, then the control bytes, then 0x01,
        /// the message byte and CommandHelper.Tail. With a 2-byte control the frame is 9 bytes
        /// long: lead bytes at 0–3, control at 4–5, 0x01 at 6, msg at 7 and Tail at 8.
        /// </summary>
        public bool SendAck(byte[] control,byte msg)
        {
            byte[] byteSent = new byte[7 + control.Length];
            byteSent[0] = 0x1B;
            byteSent[1] = 0x1C;
            byteSent[2] = 0x5A;
            byteSent[3] = 0xFF;
            byteSent[4+control.Length] = 0x01;
            byteSent[5 + control.Length] = msg;
            byteSent[6 + control.Length] = Helper.CommandHelper.Tail;
            // The control bytes occupy indices 4 to 3 + control.Length, which do not overlap the
            // trailing bytes set above, so copying them last changes nothing already written. Like
            // SendCommand, this logs the frame as spaced hex and reads no reply.
            Array.Copy(control, 0, byteSent, 4, control.Length);
            this.printer.WriteData(byteSent);
            string str = "";
            for (int j = 0; j < byteSent.Length; j++)
            {
                str = str + byteSent[j].ToString("X2") + " ";
            }
            SimpleLog_sdk.CommunicateLog("下发数据>>>>>>>>>>>" + str);
            return true;
        }

        #endregion

        #region 获取打印机设置参数

        /// <summary>
        /// 获取打印机设置参数（String类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="byteParaLength">设置参数长度</param>
        /// <param name="encoding">编码格式</param>
        /// <param name="strValue">设置参数Value</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetKeyParam(byte byteParaLevel, ushort intParaKey, byte byteParaLength, Encoding encoding,out string strValue)
        {
            // Requests byteParaLength bytes of the keyed parameter and decodes whatever arrives
            // with the caller's encoding. The reply length is not compared with byteParaLength, so
            // any non-empty reply is success. Only trailing NULs are removed; unlike GetDoResult,
            // spaces are kept.
            byte[] byteGetCommand = CommonCommand.GetCommand_GetKey(byteParaLevel, intParaKey, byteParaLength);
            this.printer.WriteData(byteGetCommand);
            byte[] byteReceived = this.printer.ReadData();
            if (byteReceived.Length > 0)
            {
                strValue = encoding.GetString(byteReceived);
                strValue = strValue.TrimEnd('\0');
                return true;
            }
            else
            {
                strValue = "";
                return false;
            }
        }

        /// <summary>
        /// 获取打印机设置参数（Sbyte类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="sbyteValue">设置参数Value</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetKeyParam(byte byteParaLevel, ushort intParaKey, out sbyte sbyteValue)
        {
            // Requests one byte. Only a reply of exactly one byte is accepted; a shorter or longer
            // one gives false and 0.
            byte[] byteGetCommand = CommonCommand.GetCommand_GetKey(byteParaLevel, intParaKey, 1);
            this.printer.WriteData(byteGetCommand);
            byte[] byteReceived = this.printer.ReadData();
            if (byteReceived.Length == 1)
            {
                // Maps the raw byte into the signed range by hand: 0xFF (255) becomes 255 − 256 =
                // −1, 0x80 becomes −128, and values up to 127 pass unchanged.
                if (byteReceived[0] > 127)
                {
                    sbyteValue = (sbyte)(byteReceived[0] - 256);
                }
                else
                {
                    sbyteValue = (sbyte)byteReceived[0];
                }
                return true;
            }
            else
            {
                sbyteValue = 0;
                return false;
            }
        }

        /// <summary>
        /// 获取打印机设置参数（Byte类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="byteValue">设置参数Value</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetKeyParam(byte byteParaLevel, ushort intParaKey, out byte byteValue)
        {
            // Same exchange as the sbyte form, but the single reply byte is returned as it is.
            byte[] byteGetCommand = CommonCommand.GetCommand_GetKey(byteParaLevel, intParaKey, 1);
            this.printer.WriteData(byteGetCommand);
            byte[] byteReceived = this.printer.ReadData();
            if (byteReceived.Length == 1)
            {
                byteValue = byteReceived[0];
                return true;
            }
            else
            {
                byteValue = 0;
                return false;
            }
        }

        /// <summary>
        /// 获取打印机设置参数（Short类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="intValue">设置参数Value</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetKeyParam(byte byteParaLevel, ushort intParaKey, out short intValue)
        {
            // Requests two bytes and decodes exactly two with BitConverter, which uses the
            // machine's byte order. On a little-endian machine the bytes 0x34 0x12 give 0x1234 =
            // 4660.
            byte[] bytGetCommand = CommonCommand.GetCommand_GetKey(byteParaLevel, intParaKey, 2);
            this.printer.WriteData(bytGetCommand);
            byte[] byteReceived = this.printer.ReadData();
            // A reply of any other length, longer ones included, is rejected with false and 0.
            if (byteReceived.Length == 2)
            {
                intValue = BitConverter.ToInt16(byteReceived, 0);
                return true;
            }
            else
            {
                intValue = 0;
                return false;
            }
        }

        /// <summary>
        /// 获取打印机设置参数（Ushort类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="intValue">设置参数Value</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetKeyParam(byte byteParaLevel, ushort intParaKey, out ushort intValue)
        {
            // Unsigned version of the two-byte read: bytes FF FF give 65535 here, while the short
            // form gives −1.
            byte[] byteGetCommand = CommonCommand.GetCommand_GetKey(byteParaLevel, intParaKey, 2);
            this.printer.WriteData(byteGetCommand);
            byte[] byteReceived = this.printer.ReadData();
            if (byteReceived.Length == 2)
            {
                intValue = BitConverter.ToUInt16(byteReceived, 0);
                return true;
            }
            else
            {
                intValue = 0;
                return false;
            }
        }

        /// <summary>
        /// 获取打印机设置参数（Int类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="intValue">设置参数Value</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetKeyParam(byte byteParaLevel, ushort intParaKey, out int intValue)
        {
            // Requests four bytes and requires exactly four. On a little-endian machine 10 27 00
            // 00 decodes to 10000.
            byte[] byteGetCommand = CommonCommand.GetCommand_GetKey(byteParaLevel, intParaKey, 4);
            this.printer.WriteData(byteGetCommand);
            byte[] byteReceived = this.printer.ReadData();
            if (byteReceived.Length == 4)
            {
                intValue = BitConverter.ToInt32(byteReceived, 0);
                return true;
            }
            else
            {
                intValue = 0;
                return false;
            }
        }

        /// <summary>
        /// 获取打印机设置参数（Uint类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="intValue">设置参数Value</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetKeyParam(byte byteParaLevel, ushort intParaKey, out uint intValue)
        {
            // Unsigned four-byte read: FF FF FF FF gives 4294967295 instead of −1.
            byte[] byteGetCommand = CommonCommand.GetCommand_GetKey(byteParaLevel, intParaKey, 4);
            this.printer.WriteData(byteGetCommand);
            byte[] byteReceived = this.printer.ReadData();
            if (byteReceived.Length == 4)
            {
                intValue = BitConverter.ToUInt32(byteReceived, 0);
                return true;
            }
            else
            {
                intValue = 0;
                return false;
            }
        }

        /// <summary>
        /// Reads a parameter whose bytes are turned into text through ToBytesFromHexArray and
        /// ASCII, then parsed as a decimal int. For example, reply bytes 0x1E and 0x1F (30 and 31)
        /// are read again as 0x30 and 0x31, which is the ASCII text "01" and parses to 1. Any
        /// exception, from the conversion or from int.Parse, is swallowed and reported as false
        /// with 0.
        /// </summary>
        public bool GetKeyHexParam(byte byteParaLevel, ushort intParaKey, byte byteParaLength, out int intValue)
        {
            try
            {
                byte[] byteGetCommand = CommonCommand.GetCommand_GetKey(byteParaLevel, intParaKey, byteParaLength);
                this.printer.WriteData(byteGetCommand);
                byte[] byteReceived = this.printer.ReadData();
                if (byteReceived.Length > 0)
                {
                    string value = Encoding.ASCII.GetString(ToBytesFromHexArray(byteReceived));
                    intValue = int.Parse(value);
                    return true;
                }
                else
                {
                    intValue = 0;
                    return false;
                }
            }
            catch { intValue = 0; return false; }
        }

        /// <summary>
        /// 将每个字节的十进制文本按十六进制重新解析成byte[]
        /// </summary>
        /// <param name="hexArr"></param>
        /// <returns></returns>
        public static byte[] ToBytesFromHexArray(byte[] hexArr)
        {
            // Each byte's decimal text is parsed as hex. For example 0x12 (18) gives "18", which
            // becomes 0x18 (24), and 0x1A (26) becomes 0x26 (38). Decimal digits are always valid
            // hex digits. A byte of 100 or more yields three digits, and 0x100 is too large for
            // Convert.ToByte, which throws OverflowException.
            byte[] bytes = new byte[hexArr.Length];
            for (int i = 0; i < hexArr.Length; i++)
            {
                bytes[i] = Convert.ToByte(hexArr[i].ToString(), 16);
            }
            return bytes;
        }
        /// <summary>
        /// 获取打印机设置参数（Byte数组类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="byteValue">设置参数Value</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetKeyParam(byte byteParaLevel, ushort intParaKey, ref byte[] byteValue)
        {

            // The length of the caller's array sets how many bytes are requested. It is cast to
            // byte, so a length of 256 is requested as 0. On return the array is replaced by
            // whatever arrived, even when the method fails, so the caller can inspect a partial
            // reply.
            byte[] byteGetCommand = CommonCommand.GetCommand_GetKey(byteParaLevel, intParaKey, (byte)byteValue.Length);
            // The buffer is cleared before writing so that leftovers are not taken as this reply.
            // Up to two 500 ms waits follow, so an empty result is final after about one second.
            ClearBuffer();
            this.printer.WriteData(byteGetCommand);
            Thread.Sleep(500);
            byte[] byteReceived = this.printer.ReadData();
            if (byteReceived.Length == 0)
            {
                Thread.Sleep(500);
                byteReceived = this.printer.ReadData();
            }
            // Success needs exactly the requested length. A shorter or longer reply still replaces
            // byteValue but returns false.
            if (byteReceived.Length == byteValue.Length)
            {
                byteValue = byteReceived;
                return true;
            }
            else
            {
                byteValue = byteReceived;
                return false;
            }
        }
        #endregion

        #region 设置打印机参数

        /// <summary>
        /// 设置打印机参数（string类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="byteParaLength">设置参数长度</param>
        /// <param name="encoding">编码格式</param>
        /// <param name="strValue">设置参数Value</param>
        /// <returns>返回设置Key返回状态</returns>
        public SetKeyStatus SetKeyParam(byte byteParaLevel, ushort intParaKey, byte byteParaLength, Encoding encoding, string strValue)
        {
            // The encoded text is fitted into exactly byteParaLength bytes: longer text is cut,
            // shorter text is padded with zero bytes. For example "AB" with length 4 in ASCII
            // gives 41 42 00 00. Cutting works on bytes, so a multi-byte character at the limit
            // can be split.
            byte[] byteValue = encoding.GetBytes(strValue);
            byte[] byteSetValue = new byte[byteParaLength];
            Array.Copy(byteValue, 0,byteSetValue, 0, Math.Min(byteValue.Length, byteSetValue.Length));
            byte[] byteSetCommand = CommonCommand.GetCommand_SetKey(byteParaLevel, intParaKey, byteSetValue);
            this.printer.WriteData(byteSetCommand);
            byte[] byteReceived = this.printer.ReadData();
            // The reply, empty or not, goes with the key to CommonCommand.CheckSetKeyStatus, which
            // produces the returned status. Every SetKeyParam overload ends this way and does no
            // checking of its own.
            return CommonCommand.CheckSetKeyStatus(intParaKey, byteReceived);
        }

        /// <summary>
        /// 设置打印机参数（sbyte类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="sbyteValue">设置参数Value</param>
        /// <returns>返回设置Key返回状态</returns>
        public SetKeyStatus SetKeyParam(byte byteParaLevel, ushort intParaKey,sbyte sbyteValue)
        {
            // Converts the signed value to its raw byte by hand: −1 becomes −1 + 256 = 255, −128
            // becomes 128, and non-negative values pass unchanged.
            byte[] byteValue = new byte[1];
            byte byteData = 0x00;
            if (sbyteValue < 0)
            {
                byteData = (byte)(sbyteValue + 256);
            }
            else
            {
                byteData = (byte)sbyteValue;
            }
            byteValue[0] = byteData;
            byte[] byteSetCommand = CommonCommand.GetCommand_SetKey(byteParaLevel, intParaKey, byteValue);
            this.printer.WriteData(byteSetCommand);
            byte[] byteReceived = this.printer.ReadData();
            return CommonCommand.CheckSetKeyStatus(intParaKey, byteReceived);
        }

        /// <summary>
        /// 设置打印机参数（byte类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="byteValue">设置参数Value</param>
        /// <returns>返回设置Key返回状态</returns>
        public SetKeyStatus SetKeyParam(byte byteParaLevel, ushort intParaKey, byte byteValue)
        {
            // The single byte is sent as a one-element value array.
            byte[] byteSetValue = new byte[1];
            byteSetValue[0] = byteValue;
            byte[] byteSetCommand = CommonCommand.GetCommand_SetKey(byteParaLevel, intParaKey, byteSetValue);
            this.printer.WriteData(byteSetCommand);
            byte[] byteReceived = this.printer.ReadData();
            return CommonCommand.CheckSetKeyStatus(intParaKey, byteReceived);
        }

        /// <summary>
        /// 设置打印机参数（short类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="intValue">设置参数Value</param>
        /// <returns>返回设置Key返回状态</returns>
        public SetKeyStatus SetKeyParam(byte byteParaLevel, ushort intParaKey, short intValue)
        {
            // BitConverter gives two bytes in machine order. On a little-endian machine 4660
            // (0x1234) goes out as 34 12, which is the order the short form of GetKeyParam
            // decodes.
            byte[] byteValue = BitConverter.GetBytes(intValue);
            byte[] byteSetCommand = CommonCommand.GetCommand_SetKey(byteParaLevel, intParaKey, byteValue);
            this.printer.WriteData(byteSetCommand);
            byte[] byteReceived = this.printer.ReadData();
            return CommonCommand.CheckSetKeyStatus(intParaKey, byteReceived);
        }

        /// <summary>
        /// 设置打印机参数（ushort类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="intValue">设置参数Value</param>
        /// <returns>返回设置Key返回状态</returns>
        public SetKeyStatus SetKeyParam(byte byteParaLevel, ushort intParaKey, ushort intValue)
        {
            // Two bytes in machine order; 65535 goes out as FF FF.
            byte[] byteValue = BitConverter.GetBytes(intValue);
            byte[] byteSetCommand = CommonCommand.GetCommand_SetKey(byteParaLevel, intParaKey, byteValue);
            this.printer.WriteData(byteSetCommand);
            byte[] byteReceived = this.printer.ReadData();
            return CommonCommand.CheckSetKeyStatus(intParaKey, byteReceived);
        }

        /// <summary>
        /// 设置打印机参数（int类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="intValue">设置参数Value</param>
        /// <returns>返回设置Key返回状态</returns>
        public SetKeyStatus SetKeyParam(byte byteParaLevel, ushort intParaKey, int intValue)
        {
            // Four bytes in machine order; −1 goes out as FF FF FF FF.
            byte[] byteValue = BitConverter.GetBytes(intValue);
            byte[] byteSetCommand = CommonCommand.GetCommand_SetKey(byteParaLevel, intParaKey, byteValue);
            this.printer.WriteData(byteSetCommand);
            byte[] byteReceived = this.printer.ReadData();
            return CommonCommand.CheckSetKeyStatus(intParaKey, byteReceived);
        }

        /// <summary>
        /// 设置打印机参数（uint类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="intValue">设置参数Value</param>
        /// <returns>返回设置Key返回状态</returns>
        public SetKeyStatus SetKeyParam(byte byteParaLevel, ushort intParaKey, uint intValue)
        {
            // Four bytes in machine order; on a little-endian machine 10000 goes out as 10 27 00
            // 00.
            byte[] byteValue = BitConverter.GetBytes(intValue);
            byte[] byteSetCommand = CommonCommand.GetCommand_SetKey(byteParaLevel, intParaKey, byteValue);
            this.printer.WriteData(byteSetCommand);
            byte[] byteReceived = this.printer.ReadData();
            return CommonCommand.CheckSetKeyStatus(intParaKey, byteReceived);
        }

        /// <summary>
        /// 设置打印机参数（byte数组类型）
        /// </summary>
        /// <param name="byteParaLevel">参数指令级别</param>
        /// <param name="intParaKey">设置参数Key</param>
        /// <param name="byteValue">设置参数Value</param>
        /// <returns>返回设置Key返回状态</returns>
        public SetKeyStatus SetKeyParam(byte byteParaLevel, ushort intParaKey, byte[] byteValue)
        {
            // The caller's bytes are sent unchanged as the value, with no padding and no length
            // check here.
            byte[] byteSetCommand = CommonCommand.GetCommand_SetKey(byteParaLevel, intParaKey, byteValue);
            this.printer.WriteData(byteSetCommand);
            byte[] byteReceived = this.printer.ReadData();
            return CommonCommand.CheckSetKeyStatus(intParaKey, byteReceived);
        }
        #endregion

        #region 获取打印机参数

        /// <summary>
        /// 获取打印机参数
        /// </summary>
        /// <param name="strParamKey">参数为关键字</param>
        /// <param name="encoding">编码格式</param>
        /// <param name="strValue">获取返回值</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetValueParam(string strParamKey, Encoding encoding, out string strValue)
        {
            // Logs the outgoing frame and the raw reply as unbroken hex text, then the decoded
            // string, through SimpleLog_sdk. The buffer is cleared first and a fixed 500 ms wait
            // comes before a single read, so a slower reply counts as no reply.
            String log = "";
            byte[] byteGetValCommand = CommonCommand.GetCommand_GetVal(strParamKey);
            for (int j = 0; j < byteGetValCommand.Length; j++)
            {
                log += byteGetValCommand[j].ToString("X2");

            }
            SimpleLog_sdk.CommunicateLog(string.Format("========参数获取======={0}", log));
            ClearBuffer();
            this.printer.WriteData(byteGetValCommand);
            Thread.Sleep(500);
            byte[] byteReceived = this.printer.ReadData();
            log="";
            for (int i = 0; i < byteReceived.Length; i++)
            {
                log += byteReceived[i].ToString("X2");
            }
            SimpleLog_sdk.CommunicateLog(string.Format("========参数获取结果======={0}", log));
            // The decoded text is trimmed of trailing NULs and then of surrounding whitespace.
            // Download_Vector and Download_Files call this with UTF-8 to read a number, which they
            // then parse.
            if (byteReceived.Length > 0)
            {
                strValue = encoding.GetString(byteReceived);
                strValue = strValue.TrimEnd('\0').Trim();
                SimpleLog_sdk.CommunicateLog(string.Format("========参数获取结果======={0}", strValue));
                return true;
            }
            else
            {
                strValue = "";
                return false;
            }
        }

        /// <summary>
        /// 获取打印机参数
        /// </summary>
        /// <param name="strParamKey">参数关键字</param>
        /// <param name="strValue">参数返回值</param>
        /// <returns></returns>
        public bool GetValueParam(string strParamKey, out string strValue)
        {
            // Same query without clearing the buffer and without a wait. The reply becomes
            // upper-case hex pairs separated by single spaces, so bytes 0x01 0xAB give "01 AB"
            // with no trailing space.
            byte[] byteGetValCommand = CommonCommand.GetCommand_GetVal(strParamKey);
            this.printer.WriteData(byteGetValCommand);
            byte[] byteReceived = this.printer.ReadData();
            if (byteReceived.Length > 0)
            {
                // blnFirst suppresses the separator before the first pair only.
                bool blnFirst = true;
                StringBuilder builder = new StringBuilder();
                foreach (byte item in byteReceived)
                {
                    if (blnFirst)
                    {
                        blnFirst = false;
                    }
                    else
                    {
                        builder.Append(" ");
                    }
                    builder.Append(item.ToString("X2"));
                }
                strValue = builder.ToString();
                return true;
            }
            else
            {
                strValue = "";
                return false;
            }
        }

        /// <summary>
        /// 获取打印机参数
        /// </summary>
        /// <param name="strParamKey">参数关键字</param>
        /// <param name="byteValue">获取参数值</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetValueParam(string strParamKey, out byte[] byteValue)
        {
            // Raw-bytes form with a fixed 400 ms wait before a single read. The array is returned
            // as read, and success only means that it is non-empty.
            byte[] byteGetValCommand = CommonCommand.GetCommand_GetVal(strParamKey);
            this.printer.WriteData(byteGetValCommand);
            Thread.Sleep(400); 
            byteValue = this.printer.ReadData();
            if (byteValue.Length > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取打印机参数
        /// </summary>
        /// <param name="strParamKey">参数关键字</param>
        /// <param name="byteValue">获取参数值</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetValueParam(byte[] strParamKey, out byte[] byteValue)
        {
            // Here the caller supplies the complete command bytes. They are written unchanged,
            // without a CommonCommand frame, and the result of the first read is returned with no
            // wait.
            this.printer.WriteData(strParamKey);
            byteValue = this.printer.ReadData();
            if (byteValue.Length > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取打印机参数（uint类型）
        /// </summary>
        /// <param name="strParamKey">参数关键字</param>
        /// <param name="intValue">获取参数值</param>
        /// <returns>返回是否成功获取</returns>
        public bool GetValueParam(string strParamKey, out uint intValue)
        {
            // Reads once, then, while nothing has arrived, reads up to five more times 50 ms
            // apart, for a wait of about 250 ms at most. PrinterUpdate_Bin and Download_Font_2 use
            // this to ask for "pack_length".
            byte[] byteGetValCommand = CommonCommand.GetCommand_GetVal(strParamKey);
            this.printer.WriteData(byteGetValCommand);
            byte[] byteReceived = this.printer.ReadData();
            for (int i = 0; i < 5; i++)
            {
                if (byteReceived.Length == 0)
                {
                    Thread.Sleep(50);
                    byteReceived = this.printer.ReadData();
                }
                else
                {
                    break; ;
                }
            }
            // Four or more bytes are accepted and only the first four are decoded, so extra
            // trailing bytes are ignored. Fewer than four give false and 0.
            if (byteReceived.Length >= 4)
            {
                intValue = BitConverter.ToUInt32(byteReceived, 0);
                return true;
            }
            else
            {
                intValue = 0;
                return false;
            }
        }

        #endregion

        #region 设置打印机参数

        /// <summary>
        /// 设置打印机参数
        /// </summary>
        /// <param name="encoding">编码格式</param>
        /// <param name="strParamKey">参数为关键字</param>
        /// <param name="strParamValue">参数对应值</param>
        public void SetValueParam(Encoding encoding, string strParamKey, string strParamValue)
        {
            // Only writes: the frame from CommonCommand.GetCommand_SetVal is sent and no reply is
            // read, so nothing here reports whether the value was accepted.
            byte[] byteSetValCommand = CommonCommand.GetCommand_SetVal(encoding, strParamKey, strParamValue);
            this.printer.WriteData(byteSetValCommand);
        }
        #endregion
        #region 打印文本
        /// <summary>
        /// 发送打印文件
        /// </summary>
        /// <param name="strValue"></param>
        public void sendPrintData(string strValue)
        {
            // Hands the text as it is to PrinterObject.WritePrintData; this class does no
            // conversion.
            printer.WritePrintData(strValue);
        }
        #endregion


        #region 升级主板

        /// <summary>
        /// Sends a firmware binary in CRC-checked packets after switching the printer into its
        /// update mode. The port is reopened after the mode change. The packet size comes from
        /// "pack_length" when the printer reports it. Each packet is resent until its 8-byte reply
        /// passes the header check, at most four sends in all. Progress is reported after every
        /// accepted packet, and any exception ends in Download_Exception.
        /// </summary>
        public void PrinterUpdate_Bin(string strFilePath)
        {
            try
            {
                uint intPacketSize = 1024;
                long intPrintedSize = 0;
                bool boolWriteResult = false;

                //是否已打开串口 
                if (!printer.IsOpen)
                {
                    printer.OpenPort();
                }
                //进入升级
                DoAction("enter_ota");
                // After the mode-change command the port is closed and reopened, with up to ten
                // tries one second apart. The first OpenPort that does not throw ends the loop. If
                // none succeeds within about ten seconds, the download ends with
                // DownloadFaild_OpenPortFaild.
                printer.ClosePort();

                for (int i = 0; i < 10; i++)
                {
                    Thread.Sleep(1000);
                    try
                    {
                        printer.OpenPort();
                        boolWriteResult = true;
                        break;
                    }
                    catch { }
                }
                //端口打开失败
                if (!boolWriteResult)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_OpenPortFaild, null);
                    return;
                }

                // Stale bytes are cleared before asking for the packet size. A failed query sets
                // the out value to 0, so the 1024-byte default has to be restored here, because
                // the packet count below divides by this size.
                ClearBuffer();
                //查询包长度
                if (!GetValueParam("pack_length", out intPacketSize))
                {
                    intPacketSize = 1024;
                }

                byte[] verifyByte = null;

                // The packet header is 29 bytes: 17 fixed command bytes, a 4-byte offset at 17, a
                // 4-byte length at 21 and a 4-byte CRC at 25. The file data follows from byte 29.
                byte[] firstByte = new byte[29];

                byte[] writeByte = null;
                byte[] readByte = null;
                verifyByte = new byte[8];

                boolWriteResult = false;
                using (FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read))
                {
                    // The packet count rounds up. A 2500-byte file with 1024-byte packets gives
                    // ceil(2.44) = 3 packets. An empty file gives 0 and ends with
                    // DownloadFaild_FileLength before anything is sent.
                    int intPackage = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(fs.Length) / Convert.ToDouble(intPacketSize)));
                    if (intPackage == 0)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_FileLength, null);
                        return;
                    }
                    object[] param = new object[2];
                    // The start event carries the text "0KB/nKB", with the size rounded up to
                    // whole KB, and the packet count. For the 2500-byte file that is "0KB/3KB" and
                    // 3.
                    param[0] = string.Format("{0}KB/{1}KB", 0, Math.Ceiling((fs.Length / 1024.0)));
                    param[1] = intPackage;
                    DownloadAction(DownloadStatus.Download_Start, param);

                    //剩余大小
                    int intRemainder = (int)fs.Length;
                    int intReadSize;
                    for (int i = 0; i < intPackage; i++)
                    {
                        if (StopFlag)
                        {
                            DownloadAction(DownloadStatus.Download_Stop, null);
                            return;
                        }

                        // intRemainder shrinks only on full packets, and the last packet takes
                        // what is left, so 2500 bytes are read as 1024, 1024 and then 452.
                        if (intRemainder > intPacketSize)
                        {
                            intReadSize = (int)intPacketSize;
                            intRemainder -= intReadSize;
                        }
                        else
                        {
                            intReadSize = intRemainder;
                        }

                        // A new array sized to the header plus this packet's data is made each
                        // time, so the short last packet is sent without padding.
                        writeByte = new byte[firstByte.Length + intReadSize];

                        Array.Copy(firstByte, writeByte, firstByte.Length);

                        // The same fixed command prefix fills the first 17 header bytes of every
                        // packet.
                        writeByte[0] = 0x1B;
                        writeByte[1] = 0x1C;
                        writeByte[2] = 0x26;
                        writeByte[3] = 0x20;
                        writeByte[4] = 0x56;
                        writeByte[5] = 0x31;
                        writeByte[6] = 0x20;
                        writeByte[7] = 0x64;
                        writeByte[8] = 0x6F;
                        writeByte[9] = 0x20;
                        writeByte[10] = 0x22;
                        writeByte[11] = 0x6F;
                        writeByte[12] = 0x74;
                        writeByte[13] = 0x61;
                        writeByte[14] = 0x22;
                        writeByte[15] = 0x0D;
                        writeByte[16] = 0x0A;

                        if (intReadSize > 0)
                            fs.Read(writeByte, firstByte.Length, intReadSize);

                        // i is an int and intPacketSize a uint, so the product is a long and
                        // GetBytes returns eight bytes. The upper four land on bytes 21–24 and are
                        // overwritten by the length copied next, so the length must be written
                        // after the offset. For packet 2 with 1024-byte packets the offset is
                        // 2048.
                        byte[] offset = BitConverter.GetBytes(i * intPacketSize);
                        Array.Copy(offset, 0, writeByte, 17, offset.Length);

                        // intReadSize is an int, so the data length takes four bytes, at 21–24.
                        byte[] length = BitConverter.GetBytes(intReadSize);
                        Array.Copy(length, 0, writeByte, 21, length.Length);

                        // CheckCrc.GetCrc32_1 is given the packet, the data start 29 and the data
                        // length. Its four-byte result is stored at 25–28, between the length and
                        // the data.
                        UInt32 checkSum = CheckCrc.GetCrc32_1(writeByte, 29, (uint)intReadSize);
                        byte[] checkSum_byte = BitConverter.GetBytes(checkSum);
                        Array.Copy(checkSum_byte, 0, writeByte, 25, checkSum_byte.Length);
                        //尝试三次写入数据
                        for (int j = 0; ; j++)
                        {
                            // The enclosing loop has no exit test of its own. j counts attempts,
                            // and the test after each attempt continues only while the reply is
                            // rejected, j is below 3 and StopFlag is clear, so one packet is sent
                            // at most four times.
                            try
                            {
                                ///清空缓存
                                for (int k = 0; k < verifyByte.Length; k++)
                                {
                                    // The 8-byte reply area is zeroed before every attempt so that
                                    // bytes from the previous attempt cannot pass the header
                                    // check.
                                    verifyByte[k] = 0x00;
                                }

                                printer.WriteData(writeByte, 0, writeByte.Length);
                                
                                //循环接收数据
                                int intReceivedSize = 0;
                                int intReceiveIndex = 0;
                                int intLength = verifyByte.Length;
                                int intTimes = 0;
                                // The last packet gets up to 30 reads 100 ms apart, about three
                                // seconds. Earlier packets get up to 40 reads 50 ms apart and stop
                                // early on StopFlag. Both loops gather partial reads into
                                // verifyByte until all 8 bytes are in, and a TimeoutException only
                                // uses up one try.
                                if (i == intPackage - 1)
                                {
                                    for (int time = 0; time < 30; time++)
                                    {
                                        try
                                        {
                                            readByte = printer.ReadData(intLength);
                                            intReceivedSize = readByte.Length;
                                            Array.Copy(readByte, 0, verifyByte, intReceiveIndex, readByte.Length);
                                            intReceiveIndex += intReceivedSize;
                                            intLength -= intReceivedSize;
                                            if (intLength == 0)
                                            {
                                                break;
                                            }
                                            Thread.Sleep(100);
                                        }
                                        catch (TimeoutException)
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    do
                                    {
                                        intTimes++;
        
                                        try
                                        {
                                            readByte = printer.ReadData(intLength);
                                            intReceivedSize = readByte.Length;
                                            Array.Copy(readByte, 0, verifyByte, intReceiveIndex, readByte.Length);
                                            intReceiveIndex += intReceivedSize;
                                            intLength -= intReceivedSize;
                                        }
                                        catch (TimeoutException)
                                        {
                                        }

                                        if (intLength > 0)
                                            Thread.Sleep(50);

                                    } while (intLength > 0 && intTimes < 40 && !StopFlag);

                                }
                                // An incomplete reply ends the download only on the fourth
                                // attempt. On earlier attempts the header check below is made on
                                // whatever bytes arrived.
                                if (intLength > 0 && j >= 3)
                                {
                                    //校验出错
                                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                                    return;
                                }

                                // A reply is accepted when its first three bytes repeat the first
                                // three bytes of the command prefix and byte 7 is zero. Bytes 3 to
                                // 6 are not inspected.
                                boolWriteResult = (
                                    verifyByte[0] == 0x1B &&
                                verifyByte[1] == 0x1C &&
                                verifyByte[2] == 0x26 &&
                                verifyByte[7] == 0x00) ? true : false;
                            }
                            catch (Exception exp)
                            {
                                boolWriteResult = false;
                                // The rethrow leaves the packet loop, and the outer catch turns
                                // the exception into Download_Exception with its message.
                                throw exp;
                            }

                            if (!boolWriteResult && j < 3 && !StopFlag) continue;
                            else break;
                        }

                        //下载失败
                        if (!boolWriteResult)
                        {

                            // Reached when every attempt was rejected or StopFlag cut the retries
                            // short, so a stop during retries reports DownloadFaild rather than
                            // Download_Stop.
                            DownloadAction(DownloadStatus.DownloadFaild, null);
                            return;
                        }

                        //已打印数据大小
                        intPrintedSize += intReadSize;

                        param = new object[2];
                        // Progress shows the bytes sent, rounded up to whole KB, and the one-based
                        // packet number. After the second of three packets of a 2500-byte file
                        // this is "2KB/3KB" and 2.
                        param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(fs.Length / 1024.0));
                        param[1] = i + 1;
                        DownloadAction(DownloadStatus.DownloadSuccess, param);
                    }
                }

                DownloadAction(DownloadStatus.DownloadSuccess_Complete, null);
            }
            catch (Exception exp)
            {
                // Every exception lands here: one rethrown from a packet attempt, or one raised by
                // OpenPort or the file stream. The event receives a one-element array holding the
                // exception message.
                object[] param = new object[1];
                param[0] = exp.Message;
                DownloadAction(DownloadStatus.Download_Exception, param);
            }
        }

        /// <summary>
        /// Sends firmware with YModem-style framing after a mode-change sequence. Block 0 is 133
        /// bytes and carries the file name and size. Data blocks of 1029 bytes are numbered from 1.
        /// After them come 0x04 and an empty block 0. Every step needs a one-byte reply, 0x43
        /// before the transfer and 0x06 afterwards.
        /// </summary>
        public void PrinterUpdate_YModem(string strFilePath)
        {
            try
            {
                uint intPacketSize = 1024;
                long intPrintedSize = 0;
                bool boolWriteResult = false;

                //是否已打开串口 
                if (!printer.IsOpen)
                {
                    printer.OpenPort();
                }

                //进入升级

                printer.WriteData(new byte[] { 0x1D, 0x75, 0x55, 0xAA });
                // Same close-and-reopen sequence as PrinterUpdate_Bin: up to ten OpenPort tries
                // one second apart, and DownloadFaild_OpenPortFaild if none succeeds.
                printer.ClosePort();

                for (int i = 0; i < 10; i++)
                {
                    Thread.Sleep(1000);
                    try
                    {
                        printer.OpenPort();
                        boolWriteResult = true;
                        break;
                    }
                    catch { }
                }
                //端口打开失败
                if (!boolWriteResult)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_OpenPortFaild, null);
                    return;
                }
                // After the reopen, 0x31 is written and one byte is read after 500 ms. An empty
                // reply gives DownloadFaild_CheckFaild and any byte other than 0x43 gives
                // DownloadFaild, before the file is opened.
                ClearBuffer();
                printer.WriteData(new byte[] { 0x31 });
                Thread.Sleep(500);
                byte[] buff = printer.ReadData(1);
                if (buff.Length < 1)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                    return;
                }
                if (buff[0] != 0X43)
                {
                    DownloadAction(DownloadStatus.DownloadFaild, null);
                    return;
                }

                byte[] verifyByte = null;

                byte[] firstByte = null;

                byte[] writeByte = null;
                verifyByte = new byte[1];

                boolWriteResult = false;
                using (FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read))
                {
                    // The block count uses the fixed 1024-byte size, which must equal the data
                    // size of each block built below.
                    int intPackage = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(fs.Length) / Convert.ToDouble(intPacketSize)));
                    if (intPackage == 0)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_FileLength, null);
                        return;
                    }
                    //头
                    firstByte = new byte[133];
                    // Block 0 layout: marker 0x01 at byte 0, block number 0 and its complement
                    // 0xFF, 128 data bytes at 3–130 and a two-byte CRC at 131–132. The data holds
                    // the UTF-8 file name, a zero byte, then the decimal file size, with zeros
                    // after it.
                    firstByte[0] = 0x01;
                    //包ID
                    firstByte[1] = 0x00;
                    //包ID取反
                    firstByte[2] = 0xFF;

                    // Name and size are copied without a length check. Together with the
                    // separating zero they must fit in the 128 data bytes; a 20-byte name and a
                    // 7-digit size use 28. If they do not fit, Array.Copy throws and the download
                    // ends in Download_Exception.
                    string filename = Path.GetFileName(strFilePath);
                    buff = Encoding.UTF8.GetBytes(filename);
                    Array.Copy(buff, 0, firstByte, 3, buff.Length);
                    int fileNameLength = buff.Length;

                    string filesize = fs.Length.ToString();
                    buff = Encoding.UTF8.GetBytes(filesize);
                    // The size starts one byte after the name, so the zero already in the array
                    // serves as the separator.
                    Array.Copy(buff, 0, firstByte, 3 + fileNameLength + 1, buff.Length);

                    // The CRC covers only the 128 data bytes. BitConverter's bytes are reversed
                    // before storing, so on a little-endian machine a CRC of 0x1234 is stored as
                    // 12 34 at 131–132.
                    buff = new byte[128];
                    Array.Copy(firstByte, 3, buff, 0, buff.Length);
                    buff = BitConverter.GetBytes(CheckCrc.GetCrc16_1(buff, (ushort)buff.Length));
                    Array.Reverse(buff);
                    Array.Copy(buff, 0, firstByte, 131, buff.Length);


                    printer.WriteData(firstByte);
                    // Block 0 expects a two-byte reply, read in pieces with up to 10 tries 500 ms
                    // apart, about five seconds. A reply of fewer than two bytes ends with
                    // DownloadFaild_CheckFaild.
                    byte[] headVerifyByte = new byte[2];
                    int intLen = headVerifyByte.Length;
                    int intReceivedSize = 0;
                    int intReceiveIndex = 0;
                    int intTimes = 0;
                    do
                    {
                        intTimes++;
                        try
                        {
                            buff = printer.ReadData(intLen);
                            intReceivedSize = buff.Length;
                            Array.Copy(buff, 0, headVerifyByte, intReceiveIndex, intReceivedSize);
                            intReceiveIndex += intReceivedSize;
                            intLen -= intReceivedSize;
                        }
                        catch (TimeoutException)
                        {

                        }
                        if (intLen > 0)
                            Thread.Sleep(500);
                    } while (intLen > 0 && intTimes < 10 && !StopFlag);

                    if (intLen > 0)
                    {
                        //校验出错
                        DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                        return;
                    }

                    // Either of the two reply bytes may be 0x06; the other byte is not checked.
                    bool boolHeadAcked = false;
                    for (int i = 0; i < headVerifyByte.Length; i++)
                    {
                        if (headVerifyByte[i] == 0x06)
                        {
                            boolHeadAcked = true;
                            break;
                        }
                    }
                    if (!boolHeadAcked)
                    {
                        //失败
                        DownloadAction(DownloadStatus.DownloadFaild, null);
                        return;
                    }

                    // The start event is raised only after block 0 is acknowledged, so an early
                    // failure is reported without a start event.
                    object[] param = new object[2];
                    param[0] = string.Format("{0}KB/{1}KB", 0, Math.Ceiling((fs.Length / 1024.0)));
                    param[1] = intPackage;
                    DownloadAction(DownloadStatus.Download_Start, param);

                    //剩余大小
                    int intRemainder = (int)fs.Length;
                    int intReadSize;
                    for (int i = 0; i < intPackage; i++)
                    {
                        if (StopFlag)
                        {
                            DownloadAction(DownloadStatus.Download_Stop, null);
                            return;
                        }


                        if (intRemainder > intPacketSize)
                        {
                            intReadSize = (int)intPacketSize;
                            intRemainder -= intReadSize;
                        }
                        else
                        {
                            intReadSize = intRemainder;
                        }

                        // Every data block is a full 1029 bytes: marker 0x02, block number, its
                        // complement, 1024 data bytes and a two-byte CRC. The block number is (i +
                        // 1) cast to byte, so block 3 has number 03 and complement FC, and block
                        // 256 is sent with number 00.
                        writeByte = new byte[5 + 1024];
                        for (int j = 0; j < writeByte.Length; j++)
                        {
                            writeByte[j] = 0xFF;
                        }
                        //头
                        writeByte[0] = 0x02;
                        //包ID

                        writeByte[1] = (byte)(i + 1);
                        //包ID取反

                        writeByte[2] = (byte)(0xff - writeByte[1]);
                        // The 0xFF fill of writeByte is overwritten here by a new 1024-byte
                        // buffer, so a short last block is padded with zeros, not 0xFF.
                        buff = new byte[1024];
                        if (intReadSize > 0)
                            fs.Read(buff, 0, intReadSize);
                        Array.Copy(buff, 0, writeByte, 3, buff.Length);
                        // The CRC covers all 1024 data bytes, padding included, and is stored high
                        // byte first at 1027–1028, in the same way as for block 0.
                        buff = BitConverter.GetBytes(CheckCrc.GetCrc16_1(buff, (ushort)buff.Length));
                        Array.Reverse(buff);
                        Array.Copy(buff, 0, writeByte, 3 + 1024, buff.Length);

                        //尝试三次写入数据
                        for (int j = 0; ; j++)
                        {
                            try
                            {
                                ///清空缓存
                                for (int k = 0; k < verifyByte.Length; k++)
                                {
                                    verifyByte[k] = 0x00;
                                }

                                // Each block may be sent four times. For each send the one-byte
                                // reply is polled up to 15 times 200 ms apart, about three
                                // seconds, and the loop stops early on StopFlag.
                                printer.WriteData(writeByte, 0, writeByte.Length);

                                //循环接收数据
                                intLen = verifyByte.Length;
                                intReceivedSize = 0;
                                intReceiveIndex = 0;
                                intTimes = 0;
                                do
                                {
                                    intTimes++;
                                    try
                                    {
                                        buff = printer.ReadData(intLen);
                                        intReceivedSize = buff.Length;
                                        Array.Copy(buff, 0, verifyByte, intReceiveIndex, buff.Length);
                                        intReceiveIndex += intReceivedSize;
                                        intLen -= intReceivedSize;
                                    }
                                    catch (TimeoutException)
                                    {
                                    }

                                    if (intLen > 0)
                                        Thread.Sleep(200);

                                } while (intLen > 0 && intTimes < 15 && !StopFlag);

                                // Only on the fourth attempt does an empty reply end the transfer
                                // with DownloadFaild_CheckFaild; on earlier attempts the block is
                                // sent again.
                                if (intLen > 0 && j >= 3)
                                {
                                    //校验出错
                                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                                    return;
                                }

                                // Only 0x06 accepts the block. Any other byte, or the zero left by
                                // the clearing when nothing arrived, leads to another attempt.
                                boolWriteResult = (verifyByte[0] == 0x06);
                            }
                            catch (Exception exp)
                            {
                                boolWriteResult = false;
                                throw exp;
                            }

                            if (!boolWriteResult && j < 3 && !StopFlag) continue;
                            else break;
                        }

                        //下载失败
                        if (!boolWriteResult)
                        {

                            DownloadAction(DownloadStatus.DownloadFaild, null);
                            return;
                        }

                        //已打印数据大小
                        intPrintedSize += intReadSize;

                        param = new object[2];
                        param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(fs.Length / 1024.0));
                        param[1] = i + 1;
                        DownloadAction(DownloadStatus.DownloadSuccess, param);
                    }
                }
                // After the last block, 0x04 is sent and a single 0x06 reply is required after a
                // 200 ms wait. An empty reply gives DownloadFaild_CheckFaild and any other byte
                // gives DownloadFaild.
                printer.WriteData(new byte[] { 0x04 });
                Thread.Sleep(200);
                buff = printer.ReadData(1);
                if (buff.Length < 1)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                    return;
                }
                if (buff[0] != 0X06)
                {
                    DownloadAction(DownloadStatus.DownloadFaild, null);
                    return;
                }
                // A closing block 0 with all-zero data follows, using the same 133-byte layout as
                // the opening block.
                writeByte = new byte[133];

                writeByte[0] = 0x01;
                //包ID
                writeByte[1] = 0x00;
                //包ID取反
                writeByte[2] = 0xFF;
                // The CRC of the closing block is computed from a new zero-filled 128-byte buffer
                // and stored high byte first at 131–132.
                buff = new byte[128];
                buff = BitConverter.GetBytes(CheckCrc.GetCrc16_1(buff, (ushort)buff.Length));
                Array.Reverse(buff);
                Array.Copy(buff, 0, writeByte, 131, buff.Length);
                printer.WriteData(writeByte);
                Thread.Sleep(200);
                buff = printer.ReadData(1);
                if (buff.Length < 1)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                    return;
                }
                if (buff[0] != 0X06)
                {
                    DownloadAction(DownloadStatus.DownloadFaild, null);
                    return;
                }
                // 0x33 is written after the final acknowledgement, and completion is reported
                // without reading another reply.
                printer.WriteData(new byte[] { 0x33 });
                DownloadAction(DownloadStatus.DownloadSuccess_Complete, null);
            }
            catch (Exception exp)
            {
                object[] param = new object[1];
                param[0] = exp.Message;
                DownloadAction(DownloadStatus.Download_Exception, param);
            }
        }
        #endregion

        #region 升级图片

        /// <summary>
        /// Streams an image update file made of records. Each record is a 76-byte header followed
        /// by a body whose length the header gives in bytes 4–7. A header is sent alone and
        /// answered with one status byte. Its body follows in writes of up to 1024 bytes, none of
        /// which gets a reply. One status byte after the whole body decides whether the next record
        /// is sent.
        /// </summary>
        public void PrinterUpdate_IMG(string strFilePath)
        {
            try
            {
                long totalSize = 0;
                uint intPacketSize = 1024;
                long intPrintedSize = 0;
                bool boolWriteResult = false;
                if (!printer.IsOpen)
                {
                    printer.OpenPort();
                }
                // The port is opened if needed, then closed and reopened with up to ten one-second
                // tries, as in the firmware methods. Here no command is sent before the close; the
                // mode-change text is sent only after the reopen.
                printer.ClosePort();
                for (int i = 0; i < 10; i++)
                {
                    Thread.Sleep(1000);
                    try
                    {
                        printer.OpenPort();
                        boolWriteResult = true;
                        break;
                    }
                    catch { }
                }
                //端口打开失败
                if (!boolWriteResult)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_OpenPortFaild, null);
                    return;
                }
                ClearBuffer();
                //进入升级
                byte[] data = Encoding.GetEncoding("ASCII").GetBytes("\x1B\x1C" + "& V1 " + "do " + "\"dfu\"" + "\r\n");
                // The command text is kept in data because it is sent a second time if the first
                // header gets no reply.
                printer.WriteData(data);
                Thread.Sleep(100);
                byte[] readByte = new byte[1];
                // Every record header is 76 bytes long. intImageLength holds the body length from
                // the header read most recently.
                int packageSize = 76;
                byte[] ImageHeadByte = new byte[packageSize];
                long intFilePosition = 0;
                bool blnDataStart = true;
                int intImageLength = 0, SubpackageSize = 0, intReceiveSize = 0, intWriteSize = 0, intDownloadTimes = 0, intSubpackage = 0;
                boolWriteResult = false;

                using (FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read))
                {
                    try
                    {
                        totalSize = fs.Length;
                        // package counts 1024-byte units, plus one when the size is an exact
                        // multiple. It only feeds the start event, which reports package + 1 and a
                        // total with one extra KB: 3000 bytes give package 3, reported as 4, and
                        // ceil(3000/1024 + 1) = 4KB.
                        int package = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(fs.Length) / Convert.ToDouble(intPacketSize)));
                        if (fs.Length % intPacketSize == 0)
                            package++;
                        // The empty-file check comes after the count, but still before anything is
                        // written.
                        if (totalSize == 0)
                        {
                            DownloadAction(DownloadStatus.DownloadFaild_FileLength, null);
                            return;
                        }

                        object[] param_File = new object[2];
                        param_File[0] = string.Format("{0}KB/{1}KB", 0, Math.Ceiling((fs.Length / 1024.0 + 1)));
                        param_File[1] = package + 1;
                        DownloadAction(DownloadStatus.Download_Start, param_File);

                        intFilePosition = 0; blnDataStart = true;
                        // blnDataStart says whether the next read is a header (true) or the body
                        // of the last header (false). The loop runs until the file position
                        // reaches the file length.
                        while (intFilePosition < totalSize)
                        {
                            if (StopFlag)
                            {
                                DownloadAction(DownloadStatus.Download_Stop, null);
                                return;
                            }
                            if (blnDataStart)
                            {
                                fs.Read(ImageHeadByte, 0, packageSize);
                                // The body length is little-endian in header bytes 4–7: bytes 00
                                // 10 00 00 give 0 + 16 × 256 = 4096.
                                intImageLength = ImageHeadByte[4] + ImageHeadByte[5] * 256 + ImageHeadByte[6] * 256 * 256 + ImageHeadByte[7] * 256 * 256 * 256;
                                intFilePosition += packageSize;
                                blnDataStart = false;

                                printer.WriteData(ImageHeadByte);
                                Thread.Sleep(100);
                                readByte = printer.ReadData(1, out intReceiveSize);
                                // A non-zero status byte after a header ends the download. Codes 1
                                // to 6 each raise their own failure event; any other non-zero code
                                // returns with no event.
                                if ((intReceiveSize > 0) && (readByte[0] != 0))
                                {
                                    switch (readByte[0])
                                    {
                                        case 0x01://版本
                                            DownloadAction(DownloadStatus.Download_FailedFirmwareVersion, null);
                                            break;
                                        case 0x02://电池电量
                                            DownloadAction(DownloadStatus.Download_FailedBAT, null);
                                            break;
                                        case 0x03:
                                            DownloadAction(DownloadStatus.Download_FailedIMGMessage, null);
                                            break;
                                        case 0x04:
                                            DownloadAction(DownloadStatus.Download_FailedIMGReceive, null);
                                            break;
                                        case 0x05:
                                            DownloadAction(DownloadStatus.Download_FailedWriteData, null);
                                            break;
                                        case 0x06:
                                            DownloadAction(DownloadStatus.Download_FailedIMG, null);
                                            break;
                                        default: break;
                                    }
                                    return;
                                }
                                else if (intReceiveSize == 0)
                                {
                                    // No status byte at all: the mode command and the header are
                                    // sent once more. A non-zero reply ends the download as above,
                                    // and a second silence ends with Download_FailedIMGNoResponse.
                                    printer.WriteData(data);
                                    printer.WriteData(ImageHeadByte);
                                    Thread.Sleep(100);
                                    readByte = printer.ReadData(1, out intReceiveSize);
                                    if ((intReceiveSize > 0)&&(readByte[0] != 0))
                                    {
                                        switch (readByte[0])
                                        {
                                            case 0x01://版本
                                                DownloadAction(DownloadStatus.Download_FailedFirmwareVersion, null);
                                                break;
                                            case 0x02://电池电量
                                                DownloadAction(DownloadStatus.Download_FailedBAT, null);
                                                break;
                                            case 0x03:
                                                DownloadAction(DownloadStatus.Download_FailedIMGMessage, null);
                                                break;
                                            case 0x04:
                                                DownloadAction(DownloadStatus.Download_FailedIMGReceive, null);
                                                break;
                                            case 0x05:
                                                DownloadAction(DownloadStatus.Download_FailedWriteData, null);
                                                break;
                                            case 0x06:
                                                DownloadAction(DownloadStatus.Download_FailedIMG, null);
                                                break;
                                            default: break;
                                        }
                                        return;
                                    }
                                    else if (intReceiveSize == 0)
                                    {
                                        DownloadAction(DownloadStatus.Download_FailedIMGNoResponse, null);
                                        return;
                                    }
                                }
                                // Either try that returns a zero status accepts the header, and
                                // the next pass sends its body.
                                intDownloadTimes++;
                                boolWriteResult = true;
                            }
                            else
                            {
                                // The body is sent only if the file still holds all of it.
                                // Otherwise boolWriteResult becomes false and the download ends
                                // with DownloadFaild.
                                if (totalSize >= intFilePosition + intImageLength)	//还剩多少数据需要读取
                                {
                                    long PackagePosition = intFilePosition;
                                    intWriteSize = 0;
                                    while (intFilePosition < intImageLength + PackagePosition)
                                    {
                                        if (StopFlag)
                                        {
                                            DownloadAction(DownloadStatus.Download_Stop, null);
                                            return;
                                        }
                                        // Each write is 1024 bytes or whatever is left of this
                                        // body, so a 2500-byte body goes out as 1024, 1024 and 452
                                        // bytes, and the next header read starts right after it.
                                        intWriteSize = (intFilePosition + intPacketSize) > (intImageLength + PackagePosition) ? (int)(intImageLength + PackagePosition - intFilePosition) : (int)intPacketSize;

                                        byte[] writeByte = new byte[intWriteSize];
                                        fs.Read(writeByte, 0, intWriteSize);
                                        printer.WriteData(writeByte);
                                        intFilePosition += intWriteSize;
                                        intDownloadTimes++;
                                        intPrintedSize += intWriteSize;

                                        object[] param = new object[2];
                                        param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(fs.Length / 1024.0 + 1));
                                        // intSubpackage counts every body write and every accepted
                                        // step, and the value before the increment is reported, so
                                        // the first event carries 0.
                                        param[1] = intSubpackage++;
                                        DownloadAction(DownloadStatus.Download_IMGCompleted, param);

                                    }
                                    // The next pass reads a header again. The status for the whole
                                    // body is polled up to 100 times one second apart, so one
                                    // record can take about 100 seconds.
                                    blnDataStart = true;
                                    int times = 0;
                                    SubpackageSize = 0;
                                    for (times = 0; times < 100; times++)
                                    {
                                        readByte = printer.ReadData(1, out intReceiveSize);
                                        if (intReceiveSize > 0)
                                            break;
                                        System.Threading.Thread.Sleep(1000);
                                    }
                                    // Status bytes after a body map to events the same way as
                                    // after a header, and any non-zero byte ends the download.
                                    if (readByte[0] != 0)
                                    {
                                        switch (readByte[0])
                                        {
                                            case 0x01://版本
                                                DownloadAction(DownloadStatus.Download_FailedFirmwareVersion, null);
                                                break;
                                            case 0x02://电池电量
                                                DownloadAction(DownloadStatus.Download_FailedBAT, null);
                                                break;
                                            case 0x03:
                                                DownloadAction(DownloadStatus.Download_FailedIMGMessage, null);
                                                break;
                                            case 0x04:
                                                DownloadAction(DownloadStatus.Download_FailedIMGReceive, null);
                                                break;
                                            case 0x05:
                                                DownloadAction(DownloadStatus.Download_FailedWriteData, null);
                                                break;
                                            case 0x06:
                                                DownloadAction(DownloadStatus.Download_FailedIMG, null);
                                                break;
                                            default: break;
                                        }
                                        return;
                                    }
                                    // times reaching 100 means no status byte arrived, which fails
                                    // the record with DownloadFaild.
                                    if (times >= 100)
                                    {
                                        boolWriteResult = false;
                                    }
                                    else
                                    {
                                        boolWriteResult = true;
                                    }
                                }
                                else
                                    boolWriteResult = false;
                            }
                            if (!boolWriteResult)
                            {
                                DownloadAction(DownloadStatus.DownloadFaild, null);
                                return;
                            }
                            else
                            {
                                //已打印数据大小
                                if (!blnDataStart)
                                    intPrintedSize += packageSize;
                                // After a header step blnDataStart is false, so the 76 header
                                // bytes are added to the sent count. After a body step the body
                                // bytes were already counted write by write.
                                object[] param = new object[2];
                                param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(fs.Length / 1024.0 + 1));
                                param[1] = intSubpackage++;
                                DownloadAction(DownloadStatus.Download_IMGCompleted, param);
                            }

                        }
                    }
                    finally
                    {
                        // The finally closes the stream on the early returns inside the loop as
                        // well. The using block also disposes it.
                        fs.Close();
                    }
                }
                DownloadAction(DownloadStatus.DownloadSuccess_Complete, null);
            }
            catch (Exception exp)
            {
                object[] param = new object[1];
                param[0] = exp.Message;
                DownloadAction(DownloadStatus.Download_Exception, param);
            }
        }

        #endregion

        #region 升级字库
        /// <summary>
        /// 字库升级(1.1、1.2)
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <param name="strPrepareCommond"></param>
        /// <param name="objExtendParam"></param>
        public void Download_Font_1(string strFilePath,string strPrepareCommond="", params object[] objExtendParam)
        {
            // Sends a font file in checksum-protected packets after a handshake that must be
            // answered with the two bytes "OK". The handshake sends 0x12 and 'F', unless a command
            // text is given, which is then sent through DoAction. For each packet the reply
            // repeats its 8-byte header and adds two status bytes and a checksum. A packet whose
            // reply does not match is sent again, up to four sends in all.
            try
            {
                //每次发送的数据长度
                uint intPacketSize = 1024;
                //已经下载的字库大小
                long intPrintedSize = 0;
                //参数件有更改，第一个参数赋值，包大小
                if (objExtendParam.Length >= 1)
                {
                    // The first extra parameter must be a boxed uint. Unboxing with (uint) throws
                    // InvalidCastException for a boxed int such as 2048, and the download then
                    // ends in Download_Exception.
                    intPacketSize = (uint)objExtendParam[0];
                }

                //写入结果
                bool boolWriteResult = false;
                //端口未打开
                if (!printer.IsOpen)
                {
                    printer.OpenPort();
                }

                //尝试获取管道重试3次
                int times = 3;
                // times starts at 3 and is decremented before each try, so there are three
                // handshake tries. Each try checks StopFlag, clears the buffer, sends, waits 50 ms
                // and reads two bytes. Exceptions are swallowed, and after the third failed try
                // the download ends with DownloadFaild_PortBusy.
                while (true)
                {
                    if (times <= 0)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_PortBusy, null);
                        return;
                    }

                    //尝试获取管道
                    times--;
                    if (StopFlag)
                    {
                        DownloadAction(DownloadStatus.Download_Stop, null);
                        return;
                    }
                    ClearBuffer();
                    try
                    {
                        if (string.IsNullOrEmpty(strPrepareCommond))
                        {
                            //发送准备命令
                            byte[] preparedCommand = new byte[] { 0x12, (byte)'F' };
                            printer.WriteData(preparedCommand);
                        }
                        else
                        {
                            DoAction(strPrepareCommond);
                        }
                        //等待打印机回复
                        Thread.Sleep(50);

                        //读取回复
                        byte[] readByte = printer.ReadData(2);
                        // Only the two bytes 'O' and 'K', decoded as UTF-8, end the handshake; any
                        // other reply leads to another try.
                        if (readByte != null && readByte.Length >= 2)
                        {
                            //判断获取管道是否成功，成功直接跳出
                            if (Encoding.UTF8.GetString(readByte) == "OK")
                            {
                                break;
                            }
                        }

                    }
                    catch
                    {
                        //读超时或写入异常继续尝试
                    }

                }
                // Clears whatever is left from the handshake before the first packet.
                ClearBuffer();
                boolWriteResult = false;
                //包头
                byte[] firstByte = null;
                //包头和包尾大小
                byte packageSize = 10;

                //升级文件字节
                byte[] writeByte = new byte[packageSize + intPacketSize + 2];
                // writeByte has a fixed size of 10 header bytes, intPacketSize data bytes and 2
                // checksum bytes, and is reused for every packet. Bytes 0–3 hold the marker DD CC
                // BB AA, 4–7 the packet index, 8–9 the data length, and the checksum follows the
                // data.
                writeByte[0] = 0xDD;
                writeByte[1] = 0xCC;
                writeByte[2] = 0xBB;
                writeByte[3] = 0xAA;
                //返回字节
                firstByte = new byte[12];
                // firstByte receives the 12-byte reply: the 8 header bytes repeated, two status
                // bytes and a two-byte checksum.
                boolWriteResult = false;
                using (FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read))
                {
                    //计算升级该文件需要分割的包数
                    int intPackage = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(fs.Length) / Convert.ToDouble(intPacketSize)));
                    // When the size is an exact multiple of the packet size, one more packet is
                    // added. intRemainder is 0 by then, so that packet carries length 0: 2048
                    // bytes with 1024-byte packets go out as 1024, 1024 and 0.
                    if (intPackage > 0 && fs.Length % intPacketSize == 0)
                    {
                        intPackage += 1;
                    }

                    // Only an empty file reaches 0 here, because the extra packet is added only
                    // when the count is already positive.
                    if (intPackage == 0)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_FileLength, null);
                        return;
                    }
                    object[] param = new object[2];
                    param[0] = string.Format("{0}KB/{1}KB", 0, Math.Ceiling((fs.Length / 1024.0)));
                    param[1] = intPackage;
                    DownloadAction(DownloadStatus.Download_Start, param);

                    //剩余未发送数据大小
                    int intRemainder = (int)fs.Length;
                    int intReadSize;
                    for (int i = 0; i < intPackage; i++)
                    {
                        if (StopFlag)
                        {
                            DownloadAction(DownloadStatus.Download_Stop, null);
                            return;
                        }
                        //待发送数据大于包大小
                        if (intRemainder > intPacketSize)
                        {
                            //本次读取大小等于包大小
                            intReadSize = (int)intPacketSize;
                            intRemainder -= intReadSize;
                        }
                        else
                        {
                            //本次读取大小等于剩余数据大小
                            intReadSize = intRemainder;
                            intRemainder -= intReadSize; //之后的包为空包
                        }
                        // The data and checksum area is reset to 0xFF before each read, so a short
                        // packet is padded with 0xFF and the checksum always covers the full
                        // packet size.
                        for (int j = packageSize; j < writeByte.Length; j++)
                        {
                            writeByte[j] = 0xFF;
                        }
                        if (intReadSize > 0)
                            fs.Read(writeByte, packageSize, intReadSize);

                        // GetBytes(i) writes the zero-based packet index as four bytes at 4–7.
                        byte[] buff = BitConverter.GetBytes(i);
                        Array.Copy(buff, 0, writeByte, 4, buff.Length);

                        // The length is cast to short and stored at 8–9, so packet sizes above
                        // 32767 do not fit this field.
                        buff = BitConverter.GetBytes((short)intReadSize);
                        Array.Copy(buff, 0, writeByte, 8, buff.Length);
                        // GetCheckSum is given the packet from index 0 over header plus data. The
                        // low 16 bits are stored right after the data, so with 1024-byte packets
                        // the checksum sits at 1034–1035.
                        int sum = CheckCrc.GetCheckSum(writeByte, 0, packageSize + (int)intPacketSize);
                        buff = BitConverter.GetBytes((short)sum);
                        Array.Copy(buff, 0, writeByte, packageSize + intPacketSize, buff.Length);
                        
                        //尝试三次写入数据
                        for (times = 0; ; times++)
                        {
                            // times is reused as the attempt counter. As in the firmware loop, the
                            // test after each attempt allows at most four sends of one packet.
                            try
                            {
                                // The reply area is zeroed so that bytes from a previous attempt
                                // cannot pass the comparison.
                                for (int j = 0; j < firstByte.Length; j++)
                                {
                                    firstByte[j] = 0x00;
                                }
                                printer.WriteData(writeByte, 0, writeByte.Length);

                                //循环接收数据
                                int intReceivedSize = 0;
                                int intReceiveIndex = 0;
                                int intLength = firstByte.Length;
                                int intTimes = 0;
                                // Waits 50 ms, then reads up to five times 50 ms apart until all
                                // 12 reply bytes have arrived, stopping early on StopFlag.
                                Thread.Sleep(50);
                                do
                                {
                                    intTimes++;
                                    try
                                    {
                                        buff = printer.ReadData(intLength);
                                        intReceivedSize = buff.Length;
                                        Array.Copy(buff, 0, firstByte, intReceiveIndex, buff.Length);
                                        intReceiveIndex += intReceivedSize;
                                        intLength -= intReceivedSize;
                                    }
                                    catch (TimeoutException)
                                    {
                                    }

                                    if (intLength > 0)
                                        Thread.Sleep(50);

                                } while (intLength > 0 && intTimes < 5 && !StopFlag);


                                // An incomplete reply on the fourth attempt ends with
                                // DownloadFaild_CheckFaild. On earlier attempts the checks below
                                // decide.
                                if (intLength > 0 && times >= 3)
                                {
                                    //校验出错
                                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                                    return;
                                }
                                boolWriteResult = true;
                                // The reply is accepted only when bytes 0–7 equal the packet's own
                                // header (marker, index and length), bytes 8 and 9 are zero, and
                                // bytes 10–11 hold the low and high byte of the checksum of the
                                // first 10 reply bytes.
                                for (int j = 0; j < 8; j++)
                                {
                                    if (firstByte[j] != writeByte[j])
                                    {
                                        boolWriteResult = false;
                                        break;
                                    }
                                }
                                if (boolWriteResult && (firstByte[8] == 0x00) && (firstByte[9] == 0x00))
                                {
                                    sum = CheckCrc.GetCheckSum(firstByte, 0, packageSize);
                                    boolWriteResult = (firstByte[10] == (sum & 0xff)) && (firstByte[11] == ((sum & 0xff00) >> 8));
                                }
                                else
                                {
                                    boolWriteResult = false;
                                }
                                if (!boolWriteResult)
                                {
                                    // A rejected reply clears the buffer so that its late bytes
                                    // are not read as the reply to the next attempt.
                                    ClearBuffer();
                                }
                            }
                            catch (Exception exp)
                            {
                                boolWriteResult = false;
                                throw exp;
                            }

                            if (!boolWriteResult && times < 3 && !StopFlag) continue;
                            else break;
                        }

                        //下载失败
                        if (!boolWriteResult)
                        {
                            DownloadAction(DownloadStatus.DownloadFaild, null);
                            return;
                        }

                        //已打印数据大小
                        intPrintedSize += intReadSize;

                        // Progress uses the data bytes actually read, so the empty extra packet
                        // adds nothing to the KB figure but still raises its packet number.
                        param = new object[2];
                        param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(fs.Length / 1024.0));
                        param[1] = i + 1;
                        DownloadAction(DownloadStatus.DownloadSuccess, param);
                    }
                }

                DownloadAction(DownloadStatus.DownloadSuccess_Complete, null);
            }
            catch (Exception exp)
            {
                object[] param = new object[1];
                param[0] = exp.Message;
                DownloadAction(DownloadStatus.Download_Exception, param);
            }
        }
        /// <summary>
        /// Same packet protocol as Download_Font_1, with a fixed ten-byte handshake and longer
        /// reply waits. The first packet's reply is polled up to 30 times 500 ms apart. On the last
        /// packet the reply buffer is replaced by a 256-byte array. An incomplete reply fails at
        /// once, on any attempt.
        /// </summary>
        public void Download_Font_1_Bak(string strFilePath,params object[] objExtendParam)
        {
            try
            {
                //每次发送的数据长度
                uint intPacketSize = 1024;
                //已经下载的字库大小
                long intPrintedSize = 0;
                //参数件有更改，第一个参数赋值，包大小
                if (objExtendParam.Length >= 1)
                {
                    // The same boxed-uint rule applies to the first extra parameter.
                    intPacketSize = (uint)objExtendParam[0];
                }

                //写入结果
                bool boolWriteResult = false;
                //端口未打开
                if (!printer.IsOpen)
                {
                    printer.OpenPort();
                }

                //尝试获取管道重试3次
                int times = 3;
                // Three handshake tries, counted down as in Download_Font_1, each ending in
                // DownloadFaild_PortBusy after the third failure.
                while (true)
                {
                    if (times <= 0)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_PortBusy, null);
                        return;
                    }

                    //尝试获取管道
                    times--;
                    if (StopFlag)
                    {
                        DownloadAction(DownloadStatus.Download_Stop, null);
                        return;
                    }
                    ClearBuffer();
                    try
                    {
                        //发送准备命令
                        byte[] preparedCommand = new byte[] { (byte)'Z', (byte)'Z', (byte)'Z', (byte)'F', (byte)'O', (byte)'N', (byte)'T', (byte)'D', (byte)'L', (byte)' ' };
                        // Unlike Download_Font_1, the handshake here is always this fixed ten-byte
                        // sequence; no alternative command can be passed in.
                        printer.WriteData(preparedCommand);

                        //等待打印机回复
                        Thread.Sleep(50);

                        //读取回复
                        byte[] readByte = printer.ReadData(2);
                        if (readByte != null && readByte.Length >= 2)
                        {
                            //判断获取管道是否成功，成功直接跳出
                            if (Encoding.UTF8.GetString(readByte) == "OK")
                            {
                                break;
                            }
                        }

                    }
                    catch
                    {
                        //读超时或写入异常继续尝试
                    }

                }
                // Leftovers from the handshake are cleared; the packet layout below matches
                // Download_Font_1 byte for byte.
                ClearBuffer();
                boolWriteResult = false;
                //包头
                byte[] firstByte = null;
                //包头和包尾大小
                byte packageSize = 10;

                //升级文件字节
                byte[] writeByte = new byte[packageSize + intPacketSize + 2];
                writeByte[0] = 0xDD;
                writeByte[1] = 0xCC;
                writeByte[2] = 0xBB;
                writeByte[3] = 0xAA;
                //返回字节
                firstByte = new byte[12];
                boolWriteResult = false;
                using (FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read))
                {
                    //计算升级该文件需要分割的包数
                    int intPackage = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(fs.Length) / Convert.ToDouble(intPacketSize)));
                    // Adds the same empty final packet when the size is an exact multiple of the
                    // packet size.
                    if (intPackage > 0 && fs.Length % intPacketSize == 0)
                    {
                        intPackage += 1;
                    }

                    if (intPackage == 0)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_FileLength, null);
                        return;
                    }
                    object[] param = new object[2];
                    param[0] = string.Format("{0}KB/{1}KB", 0, Math.Ceiling((fs.Length / 1024.0)));
                    param[1] = intPackage;
                    DownloadAction(DownloadStatus.Download_Start, param);

                    //剩余未发送数据大小
                    int intRemainder = (int)fs.Length;
                    int intReadSize;
                    for (int i = 0; i < intPackage; i++)
                    {
                        if (StopFlag)
                        {
                            DownloadAction(DownloadStatus.Download_Stop, null);
                            return;
                        }
                        //待发送数据大于包大小
                        if (intRemainder > intPacketSize)
                        {
                            //本次读取大小等于包大小
                            intReadSize = (int)intPacketSize;
                            intRemainder -= intReadSize;
                        }
                        else
                        {
                            //本次读取大小等于剩余数据大小
                            intReadSize = intRemainder;
                            intRemainder -= intReadSize; //之后的包为空包
                        }
                        // Padding with 0xFF, index at 4–7, length at 8–9 and the checksum after
                        // the data, exactly as in Download_Font_1.
                        for (int j = packageSize; j < writeByte.Length; j++)
                        {
                            writeByte[j] = 0xFF;
                        }
                        if (intReadSize > 0)
                            fs.Read(writeByte, packageSize, intReadSize);

                        byte[] buff = BitConverter.GetBytes(i);
                        Array.Copy(buff, 0, writeByte, 4, buff.Length);

                        buff = BitConverter.GetBytes((short)intReadSize);
                        Array.Copy(buff, 0, writeByte, 8, buff.Length);
                        int sum = CheckCrc.GetCheckSum(writeByte, 0, packageSize + (int)intPacketSize);
                        buff = BitConverter.GetBytes((short)sum);
                        Array.Copy(buff, 0, writeByte, packageSize + intPacketSize, buff.Length);
                        
                        //尝试三次写入数据
                        for (times = 0; ; times++)
                        {
                            try
                            {
                                for (int j = 0; j < firstByte.Length; j++)
                                {
                                    firstByte[j] = 0x00;
                                }
                                printer.WriteData(writeByte, 0, writeByte.Length);
                                // On the last packet the reply buffer grows to 256 bytes, so the
                                // read loop waits for 256 bytes, while the checks below still look
                                // only at the first 12. The larger array stays in place for any
                                // retry of that packet.
                                if (i == intPackage - 1)
                                    firstByte = new byte[256];

                                //循环接收数据
                                int intReceivedSize = 0;
                                int intReceiveIndex = 0;
                                int intLength = firstByte.Length;
                                int intTimes = 0;
                                Thread.Sleep(50);
                                // The first packet waits another 500 ms and then polls up to 30
                                // times 500 ms apart, about 15 seconds, stopping once every
                                // expected byte has arrived. Other packets get five reads 50 ms
                                // apart.
                                if (i == 0)
                                {
                                    Thread.Sleep(500);
                                    for (int time = 0; time < 30; time++)
                                    {
                                        Thread.Sleep(500);
                                        try
                                        {
                                            buff = printer.ReadData(intLength);
                                            intReceivedSize = buff.Length;
                                            Array.Copy(buff, 0, firstByte, intReceiveIndex, buff.Length);
                                            intReceiveIndex += intReceivedSize;
                                            intLength -= intReceivedSize;
                                            if (intLength == 0)
                                            {
                                                break;
                                            }
                                        }
                                        catch (TimeoutException)
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    do
                                    {
                                        intTimes++;
                                        try
                                        {
                                            buff = printer.ReadData(intLength);
                                            intReceivedSize = buff.Length;
                                            Array.Copy(buff, 0, firstByte, intReceiveIndex, buff.Length);
                                            intReceiveIndex += intReceivedSize;
                                            intLength -= intReceivedSize;
                                        }
                                        catch (TimeoutException)
                                        {
                                        }

                                        if (intLength > 0)
                                            Thread.Sleep(50);

                                    } while (intLength > 0 && intTimes < 5 && !StopFlag);

                                }
                                // Here an incomplete reply fails the download at once, on any
                                // attempt, instead of waiting for the fourth.
                                if (intLength > 0)
                                {
                                    //校验出错
                                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                                    return;
                                }
                                // Same acceptance as Download_Font_1: repeated header, two zero
                                // status bytes and a matching checksum over the first 10 reply
                                // bytes.
                                boolWriteResult = true;
                                for (int j = 0; j < 8; j++)
                                {
                                    if (firstByte[j] != writeByte[j])
                                    {
                                        boolWriteResult = false;
                                        break;
                                    }
                                }
                                if (boolWriteResult && (firstByte[8] == 0x00) && (firstByte[9] == 0x00))
                                {
                                    sum = CheckCrc.GetCheckSum(firstByte, 0, packageSize);
                                    boolWriteResult = (firstByte[10] == (sum & 0xff)) && (firstByte[11] == ((sum & 0xff00) >> 8));
                                }
                                else
                                {
                                    boolWriteResult = false;
                                }
                                if (!boolWriteResult)
                                {
                                    ClearBuffer();
                                }
                            }
                            catch (Exception exp)
                            {
                                boolWriteResult = false;
                                throw exp;
                            }

                            if (!boolWriteResult && times < 3 && !StopFlag) continue;
                            else break;
                        }

                        //下载失败
                        if (!boolWriteResult)
                        {
                            DownloadAction(DownloadStatus.DownloadFaild, null);
                            return;
                        }

                        //已打印数据大小
                        intPrintedSize += intReadSize;

                        param = new object[2];
                        param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(fs.Length / 1024.0));
                        param[1] = i + 1;
                        DownloadAction(DownloadStatus.DownloadSuccess, param);
                    }
                }

                DownloadAction(DownloadStatus.DownloadSuccess_Complete, null);
            }
            catch (Exception exp)
            {
                object[] param = new object[1];
                param[0] = exp.Message;
                DownloadAction(DownloadStatus.Download_Exception, param);
            }
        }
        /// <summary>
        /// 字库升级(2.0)
        /// </summary>
        /// <param name="strFilePath">文件路径</param>
        public void Download_Font_2(string strFilePath)
        {
            // Sends a font file with the 8-byte-reply packet scheme of PrinterUpdate_Bin, but with
            // a 39-byte header: 27 fixed command bytes, the offset at 27, the length at 31 and the
            // CRC32 at 35, followed by the data. No mode change or handshake comes first, and
            // after the last packet reset_printer is sent through DoAction.
            try
            {
                //每次发送的数据长度
                uint intPacketSize = 1024;
                //已经下载的字库大小
                long intPrintedSize = 0;

                
                //端口未打开
                if (!printer.IsOpen)
                {
                    printer.OpenPort();
                }
                // Stale bytes are cleared before the "pack_length" query. A failed query leaves 0,
                // so the 1024 default is restored before it is used as a divisor.
                ClearBuffer();
                //查询包长度
                if (!GetValueParam("pack_length", out intPacketSize))
                {
                    intPacketSize = 1024;
                }

                byte[] verifyByte = null;
                // The 27-byte fixed prefix copied to the start of every packet.
                byte[] preByte = new byte[] { 0x1B, 0x1C, 0x26, 0x20, 0x56, 0x31, 0x20, 0x64, 0x6F, 0x20, 0x22, 0x66, 0x6F, 0x6E, 0x74, 0x5F, 0x64, 0x6F, 0x77, 0x6E, 0x6C, 0x6F, 0x61, 0x64, 0x22, 0x0D, 0x0A };
                //指令头、偏移、长度、校验
                byte headLength = 39;
                // Like PrinterUpdate_Bin, each packet gets its own array sized header plus data,
                // and the reply is 8 bytes.
                byte[] writeByte = null;
                byte[] readByte = null;
                verifyByte = new byte[8];

                bool boolWriteResult = false;
                using (FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read))
                {
                    // Rounds up with no extra empty packet: 2048 bytes with 1024-byte packets are
                    // exactly two packets. An empty file ends with DownloadFaild_FileLength.
                    int intPackage = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(fs.Length) / Convert.ToDouble(intPacketSize)));
                    if (intPackage == 0)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_FileLength, null);
                        return;
                    }
                    object[] param = new object[2];
                    param[0] = string.Format("{0}KB/{1}KB", 0, Math.Ceiling((fs.Length / 1024.0)));
                    param[1] = intPackage;
                    DownloadAction(DownloadStatus.Download_Start, param);

                    //剩余大小
                    int intRemainder = (int)fs.Length;
                    int intReadSize;
                    for (int i = 0; i < intPackage; i++)
                    {
                        if (StopFlag)
                        {
                            DownloadAction(DownloadStatus.Download_Stop, null);
                            return;
                        }

                        if (intRemainder > intPacketSize)
                        {
                            intReadSize = (int)intPacketSize;
                            intRemainder -= intReadSize;
                        }
                        else
                        {
                            intReadSize = intRemainder;
                        }

                        // The array is sized to this packet's data, so the last packet carries no
                        // padding.
                        writeByte = new byte[headLength + intReadSize];

                        Array.Copy(preByte, writeByte, preByte.Length);
                        if (intReadSize > 0)
                            fs.Read(writeByte, headLength, intReadSize);

                        // As in PrinterUpdate_Bin, the int-times-uint product is a long and yields
                        // eight bytes. The upper four land on 31–34 and are overwritten by the
                        // length copied next, so the length must be written after the offset.
                        byte[] offset = BitConverter.GetBytes(i * intPacketSize);
                        Array.Copy(offset, 0, writeByte, 27, offset.Length);

                        byte[] length = BitConverter.GetBytes(intReadSize);
                        Array.Copy(length, 0, writeByte, 31, length.Length);

                        // The CRC is given the packet, the data start 39 and the data length, and
                        // is stored at 35–38, right before the data.
                        UInt32 checkSum = CheckCrc.GetCrc32_1(writeByte, 39, (uint)intReadSize);
                        byte[] checkSum_byte = BitConverter.GetBytes(checkSum);
                        Array.Copy(checkSum_byte, 0, writeByte, 35, checkSum_byte.Length);
                        //尝试三次写入数据
                        for (int j = 0; ; j++)
                        {
                            // At most four attempts per packet, ended by the test after each
                            // attempt as in PrinterUpdate_Bin.
                            try
                            {
                                ///清空缓存
                                for (int k = 0; k < verifyByte.Length; k++)
                                {
                                    verifyByte[k] = 0x00;
                                }

                                printer.WriteData(writeByte, 0, writeByte.Length);
                                
                                //循环接收数据
                                int intReceivedSize = 0;
                                int intReceiveIndex = 0;
                                int intLength = verifyByte.Length;
                                int intTimes = 0;
                                //打印机正在刷新字库，网络打印机时间会长些
                                if (i == intPackage - 1)
                                {
                                    // The last packet waits 500 ms and then polls up to 30 times
                                    // 500 ms apart for the 8-byte reply, about 15 seconds. This
                                    // loop does not check StopFlag.
                                    Thread.Sleep(500);
                                    for (int time = 0; time < 30; time++)
                                    {
                                        Thread.Sleep(500);
                                        try
                                        {
                                            readByte = printer.ReadData(intLength);
                                            intReceivedSize = readByte.Length;
                                            Array.Copy(readByte, 0, verifyByte, intReceiveIndex, readByte.Length);
                                            intReceiveIndex += intReceivedSize;
                                            intLength -= intReceivedSize;
                                            if (intLength == 0)
                                            {
                                                break;
                                            }
                                        }
                                        catch (TimeoutException)
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    // Earlier packets get five reads 50 ms apart and stop early on
                                    // StopFlag.
                                    do
                                    {
                                        intTimes++;
        
                                        try
                                        {
                                            readByte = printer.ReadData(intLength);
                                            intReceivedSize = readByte.Length;
                                            Array.Copy(readByte, 0, verifyByte, intReceiveIndex, readByte.Length);
                                            intReceiveIndex += intReceivedSize;
                                            intLength -= intReceivedSize;
                                        }
                                        catch (TimeoutException)
                                        {
                                        }

                                        if (intLength > 0)
                                            Thread.Sleep(50);

                                    } while (intLength > 0 && intTimes < 5 && !StopFlag);

                                }
                                // An incomplete reply fails at once here, on any attempt, unlike
                                // PrinterUpdate_Bin, which waits for the fourth.
                                if (intLength > 0)
                                {
                                    //校验出错
                                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                                    return;
                                }

                                // Same acceptance rule as PrinterUpdate_Bin: the first three bytes
                                // match the prefix and byte 7 is zero.
                                boolWriteResult = (verifyByte[0] == 0x1B && verifyByte[1] == 0x1C && verifyByte[2] == 0x26 && verifyByte[7] == 0x00) ? true : false;
                            }
                            catch (Exception exp)
                            {
                                boolWriteResult = false;
                                throw exp;
                            }

                            if (!boolWriteResult && j < 3 && !StopFlag) continue;
                            else break;
                        }

                        //下载失败
                        if (!boolWriteResult)
                        {

                            DownloadAction(DownloadStatus.DownloadFaild, null);
                            return;
                        }

                        //已打印数据大小
                        intPrintedSize += intReadSize;

                        param = new object[2];
                        param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(fs.Length / 1024.0));
                        param[1] = i + 1;
                        DownloadAction(DownloadStatus.DownloadSuccess, param);
                    }
                }

                // reset_printer is sent only after every packet was accepted, and completion is
                // reported without waiting for a reply.
                DoAction("reset_printer");
                DownloadAction(DownloadStatus.DownloadSuccess_Complete, null);
            }
            catch (Exception exp)
            {
                object[] param = new object[1];
                param[0] = exp.Message;
                DownloadAction(DownloadStatus.Download_Exception, param);
            }
        }
        #endregion
        /// <summary>
        /// Stores a font file on the printer under the name E_ plus the file's name, after checking
        /// free space. It asks for remain_capacity, runs the OK handshake through a download
        /// command, and then sends the file with the marker, index, length and checksum packets of
        /// Download_Font_1, with a fixed 1024-byte data size.
        /// </summary>
        public void Download_Vector(string strFilePath)
        {
            try
            {
                int intPacketSize = 1024;
                long intPrintedSize = 0;
                bool boolWriteResult = false;
                //是否已打开串口 
                if (!printer.IsOpen)
                {
                    printer.OpenPort();
                }


                // Stale bytes are cleared before the capacity query, which itself clears again and
                // waits 500 ms.
                ClearBuffer();

                string strRemainCapacity;
                var result = false;
                int intRemainCapacity = 0;
                // remain_capacity must come back as text that int.TryParse accepts. No reply, or
                // text such as "12K", ends the download with DownloadFaild_CheckFaild before the
                // handshake.
                if (this.GetValueParam(
                    "remain_capacity", System.Text.Encoding.UTF8, out strRemainCapacity))
                {
                    if (int.TryParse(strRemainCapacity, out intRemainCapacity))
                    {
                        result = true;
                    }
                }
                if (!result)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                    return;
                }

                //尝试获取管道重试3次
                int times = 3;
                // Only the file name, without its folder, is passed to the printer.
                var fileName=Path.GetFileName(strFilePath);
                // Three handshake tries as in Download_Font_1, with a 100 ms wait before reading
                // the two-byte reply.
                while (true)
                {
                    if (times <= 0)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_PortBusy, null);
                        return;
                    }

                    //尝试获取管道
                    times--;
                    if (StopFlag)
                    {
                        DownloadAction(DownloadStatus.Download_Stop, null);
                        return;
                    }
                    // The command text joins download, fonts and E_ plus the file name with
                    // embedded quote, space, quote sequences, and DoAction adds the frame around
                    // it.
                    ClearBuffer();
                    try
                    {
                        //发送准备命令
                        
                        DoAction("download\" \"fonts\" \"E_" + fileName);

                        //等待打印机回复
                        System.Threading.Thread.Sleep(100);

                        //读取回复
                        byte[] readByte = printer.ReadData(2);
                        if (readByte != null && readByte.Length >= 2)
                        {
                            //判断获取管道是否成功，成功直接跳出
                            if (Encoding.UTF8.GetString(readByte) == "OK")
                            {
                                break;
                            }
                        }

                    }
                    catch
                    {
                        //读超时或写入异常继续尝试
                    }

                }



                //包头
                byte[] firstByte = null;
                byte packageSize = 10;
                //升级文件字节
                byte[] writeByte = null;

                firstByte = new byte[12];
                // The packet buffer has the same 10 + 1024 + 2 layout and marker as
                // Download_Font_1 and is allocated once for the whole file.
                writeByte = new byte[packageSize + intPacketSize + 2];
                writeByte[0] = 0xDD;
                writeByte[1] = 0xCC;
                writeByte[2] = 0xBB;
                writeByte[3] = 0xAA;
                boolWriteResult = false;

                using (FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read))
                {
                    // The capacity is compared with the file's byte count after the file is
                    // opened. A file larger than remain_capacity ends with
                    // DownloadFaild_CapacitySmall before the start event.
                    if (intRemainCapacity < fs.Length)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_CapacitySmall, null);
                        return;
                    }
                    // The count rounds up with no extra empty packet; an empty file ends with
                    // DownloadFaild_FileLength.
                    int intPackage = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(fs.Length) / Convert.ToDouble(intPacketSize)));
                    if (intPackage == 0)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_FileLength, null);
                        return;
                    }

                    object[] param = new object[2];
                    param[0] = string.Format("{0}KB/{1}KB", 0, Math.Ceiling((fs.Length / 1024.0)));
                    param[1] = intPackage;
                    DownloadAction(DownloadStatus.Download_Start, param);

                    //剩余大小
                    int intRemainder = (int)fs.Length;
                    int intReadSize;
                    for (int i = 0; i < intPackage; i++)
                    {
                        if (StopFlag)
                        {
                            DownloadAction(DownloadStatus.Download_Stop, null);
                            return;
                        }

                        if (intRemainder > intPacketSize)
                        {
                            intReadSize = intPacketSize;
                            intRemainder -= intReadSize;
                        }
                        else
                        {
                            intReadSize = intRemainder;
                        }
                        // Unlike Download_Font_1, the data area is not reset to 0xFF before each
                        // read. Bytes past intReadSize keep what the previous packet left, and the
                        // length at 8–9 says how many bytes are new.
                        if (intReadSize > 0)
                            fs.Read(writeByte, packageSize, intReadSize);
                        byte[] buff = BitConverter.GetBytes(i);
                        Array.Copy(buff, 0, writeByte, 4, buff.Length);

                        buff = BitConverter.GetBytes((short)intReadSize);
                        Array.Copy(buff, 0, writeByte, 8, buff.Length);
                        // The checksum covers the header and the full 1024-byte data area,
                        // whatever those trailing bytes hold, and goes right after the data.
                        int sum = CheckCrc.GetCheckSum(writeByte, 0, packageSize + intPacketSize);
                        buff = BitConverter.GetBytes((short)sum);
                        Array.Copy(buff, 0, writeByte, packageSize + intPacketSize, buff.Length);
                        
                        //尝试三次写入数据
                        for (times = 0; ; times++)
                        {
                            // At most four sends per packet, ended by the test after each attempt.
                            try
                            {
                                ///清空缓存
                                for (int j = 0; j < firstByte.Length; j++)
                                {
                                    firstByte[j] = 0x00;
                                }
                                printer.WriteData(writeByte, 0, writeByte.Length);
                                
                                //循环接收数据
                                int intReceivedSize = 0;
                                int intReceiveIndex = 0;
                                int intLength = firstByte.Length;
                                int intTimes = 0;
                                // Up to five reads 50 ms apart gather the 12-byte reply, stopping
                                // early on StopFlag.
                                do
                                {
                                    intTimes++;

                                    try
                                    {
                                        buff = printer.ReadData(intLength);
                                        intReceivedSize = buff.Length;
                                        Array.Copy(buff, 0, firstByte, intReceiveIndex, buff.Length);
                                        intReceiveIndex += intReceivedSize;
                                        intLength -= intReceivedSize;
                                    }
                                    catch (TimeoutException)
                                    {
                                    }

                                    if (intLength > 0)
                                        Thread.Sleep(50);

                                } while (intLength > 0 && intTimes < 5 && !StopFlag);


                                // An incomplete reply fails at once, on any attempt.
                                if (intLength > 0)
                                {
                                    //校验出错
                                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                                    return;
                                }
                                // Same acceptance as Download_Font_1: repeated header, zero status
                                // bytes and the checksum of the first 10 reply bytes.
                                boolWriteResult = true;
                                for (int j = 0; j < 8; j++)
                                {
                                    if (firstByte[j] != writeByte[j])
                                    {
                                        boolWriteResult = false;
                                        break;
                                    }
                                }
                                if (boolWriteResult && (firstByte[8] == 0x00) && (firstByte[9] == 0x00))
                                {
                                    sum = CheckCrc.GetCheckSum(firstByte, 0, packageSize);
                                    boolWriteResult = (firstByte[10] == (sum & 0xff)) && (firstByte[11] == ((sum & 0xff00) >> 8));
                                }
                                else
                                {
                                    boolWriteResult = false;
                                }
                                // A rejected reply clears the buffer before the packet is sent
                                // again.
                                if (!boolWriteResult)
                                {
                                    ClearBuffer();
                                }
                            }
                            catch (Exception exp)
                            {
                                boolWriteResult = false;
                                throw exp;
                            }

                            if (!boolWriteResult && times < 3 && !StopFlag) continue;
                            else break;
                        }

                        //下载失败
                        if (!boolWriteResult)
                        {

                            DownloadAction(DownloadStatus.DownloadFaild, null);
                            return;
                        }

                        //已打印数据大小
                        intPrintedSize += intReadSize;

                        // Progress counts the data bytes read for each accepted packet.
                        param = new object[2];
                        param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(fs.Length / 1024.0));
                        param[1] = i + 1;
                        DownloadAction(DownloadStatus.DownloadSuccess, param);
                    }
                }
                DownloadAction(DownloadStatus.DownloadSuccess_Complete, null);
            }
            catch (Exception exp)
            {
                object[] param = new object[1];
                param[0] = exp.Message;
                DownloadAction(DownloadStatus.Download_Exception, param);
            }
        }
        /// <summary>
        /// Stores a bitmap, label or autoform file on the printer. Label and autoform files are
        /// sent byte for byte. Any other type is scaled by dblMultiple, converted to 1 bit per
        /// pixel and sent as a 4-byte size header followed by inverted bit rows. The capacity
        /// query, handshake and packet exchange follow Download_Vector, but capacity is checked
        /// against the converted size and the data comes from memory.
        /// </summary>
        public void Download_Files(
            string strFilePath, double dblMultiple, 
            DownloadType downloadType,string strInstructionSet)
        {
            try
            {
                int intPacketSize = 1024;
                long intPrintedSize = 0;
                bool boolWriteResult = false;
                //是否已打开串口 
                if (!printer.IsOpen)
                {
                    printer.OpenPort();
                }
                
                
                ClearBuffer();

                string strRemainCapacity;
                var result = false;
                int intRemainCapacity = 0;
                // remain_capacity must parse as an int, or the download ends with
                // DownloadFaild_CheckFaild before the handshake.
                if (this.GetValueParam(
                    "remain_capacity", System.Text.Encoding.UTF8, out strRemainCapacity))
                {
                    if (int.TryParse(strRemainCapacity, out intRemainCapacity))
                    {
                        result = true;
                    }
                }
                if (!result)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                    return;
                }

                //尝试获取管道重试3次
                int times = 3;
                // Three handshake tries; a bad reply or an exception during a try uses one up, and
                // after the third the download ends with DownloadFaild_PortBusy.
                var fileName=Path.GetFileName(strFilePath);
                while (true)
                {
                    if (times <= 0)
                    {
                        DownloadAction(DownloadStatus.DownloadFaild_PortBusy, null);
                        return;
                    }

                    //尝试获取管道
                    times--;
                    if (StopFlag)
                    {
                        DownloadAction(DownloadStatus.Download_Stop, null);
                        return;
                    }
                    ClearBuffer();
                    try
                    {
                        //发送准备命令
                        string targetfileName = string.Empty;
                        // The stored name depends on the type. GRF and any other type replace the
                        // extension with .GRF, so logo.png becomes logo.GRF. LABELS and AUTOFORM
                        // use name.<instruction set in lower case>.prn, so form.txt with "ABC"
                        // gives form.abc.prn. A null instruction set throws inside the try and
                        // counts as a failed handshake try.
                        switch (downloadType)
                        {
                            case DownloadType.GRF:
                                targetfileName = string.Format(
                                    "{0}.GRF",
                                    Path.GetFileNameWithoutExtension(fileName));
                                DoAction("download\" \"bitmaps\" \"E_" + targetfileName);
                                break;
                            case DownloadType.LABELS:
                                targetfileName = string.Format(
                                    "{0}.{1}.prn", 
                                    Path.GetFileNameWithoutExtension(fileName),
                                    strInstructionSet.ToLower());
                                DoAction("download\" \"labels\" \"E_" + targetfileName);
                                break;
                            case DownloadType.AUTOFORM:
                                targetfileName = string.Format(
                                    "{0}.{1}.prn", 
                                    Path.GetFileNameWithoutExtension(fileName),
                                    strInstructionSet.ToLower());
                                DoAction("download\" \"autoform\" \"E_" + targetfileName);
                                break;
                            default:
                                targetfileName = string.Format(
                                    "{0}.GRF",
                                    Path.GetFileNameWithoutExtension(fileName));
                                DoAction("download\" \"bitmaps\" \"E_" + targetfileName);
                                break;
                        }
                        
                        //等待打印机回复
                        System.Threading.Thread.Sleep(100);

                        //读取回复
                        byte[] readByte = printer.ReadData(2);
                        if (readByte != null && readByte.Length >= 2)
                        {
                            //判断获取管道是否成功，成功直接跳出
                            if (Encoding.UTF8.GetString(readByte) == "OK")
                            {
                                break;
                            }
                        }

                    }
                    catch
                    {
                        //读超时或写入异常继续尝试
                    }

                }



                //包头
                byte[] firstByte = null;
                byte packageSize = 10;
                //升级文件字节
                byte[] writeByte = null;

                firstByte = new byte[12];
                writeByte = new byte[packageSize + intPacketSize + 2];
                writeByte[0] = 0xDD;
                writeByte[1] = 0xCC;
                writeByte[2] = 0xBB;
                writeByte[3] = 0xAA;
                boolWriteResult = false;
                int intConvertFileBytesLength = 0;
                byte[] convertFileBytes = null;
                // Label and autoform files are loaded whole into memory, and their byte count is
                // what the capacity check uses.
                if (downloadType == DownloadType.LABELS || downloadType == DownloadType.AUTOFORM)
                {
                    using (FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read))
                    {
                        intConvertFileBytesLength = (int)fs.Length;

                        convertFileBytes = new byte[intConvertFileBytesLength];
                        fs.Read(convertFileBytes, 0, intConvertFileBytesLength);
                    }

                }
                else
                {
                    // Other types are loaded as images; a file that is not an image makes the
                    // Bitmap constructor throw, which ends in Download_Exception.
                    using (Bitmap pBitmap = new Bitmap(strFilePath))
                    {
                        // The size is scaled and then truncated toward zero: 200×100 at 1.5 gives
                        // 300×150. Cloning into a 1-bit indexed format turns the scaled image into
                        // one bit per pixel.
                        int intWidth = (int)(pBitmap.Width * dblMultiple);
                        int intHeight = (int)(pBitmap.Height * dblMultiple);
                        using Bitmap pImage = new Bitmap(pBitmap, intWidth, intHeight);
                        using Bitmap btm = pImage.Clone(
                                    new System.Drawing.Rectangle(0, 0, pImage.Width, pImage.Height),
                                    PixelFormat.Format1bppIndexed);
                        // Each row takes widthBytes bytes, and the buffer rounds the height up to
                        // a multiple of 8. For 300×150 that is 38 × 19 × 8 = 5776 bytes, room for
                        // 152 rows of which 150 are filled; the rest stay zero.
                        int widthBytes = (btm.Width + 7) / 8;
                        int heightBytes = (btm.Height + 7) / 8;
                        byte[] binaryLines = new byte[widthBytes * heightBytes * 8];
                        intConvertFileBytesLength = binaryLines.Length;
                        byte[] bmpBytes = new byte[intConvertFileBytesLength];

                        // The locked rows are Stride bytes apart, so they are copied one at a time
                        // into rows of exactly widthBytes bytes.
                        BitmapData btmData = btm.LockBits(
                                                new Rectangle(0, 0, btm.Width, btm.Height),
                                                ImageLockMode.ReadOnly,
                                                PixelFormat.Format1bppIndexed);
                        try
                        {
                            IntPtr ptr = btmData.Scan0;
                            // Row by row: a locked row takes Stride bytes, of which the first widthBytes hold the dots.
                            for (int h = 0; h < btm.Height; h++)
                                Marshal.Copy(ptr + h * btmData.Stride, bmpBytes, h * widthBytes, widthBytes);
                        }
                        finally
                        {
                            btm.UnlockBits(btmData);
                        }
                        // Every byte is inverted, so a pixel whose index bit is 1 in the bitmap is
                        // sent as 0 and the reverse.
                        for (int h = 0; h < btm.Height; h++)
                        {
                            for (int w = 0; w < widthBytes; w++)
                            {
                                // In the last byte of a row whose width is not a multiple of 8,
                                // the unused low bits are set before inverting so that they end up
                                // 0. Width 300 leaves 4 pixels in that byte: 0xFF >> 4 = 0x0F, so
                                // the low four bits end clear.
                                if (w == (widthBytes - 1) && btm.Width % 8 != 0)
                                {
                                    binaryLines[h * widthBytes + w] = (byte)~(bmpBytes[h * widthBytes + w] | (0xff >> (btm.Width % 8)));
                                }
                                else
                                {
                                    binaryLines[h * widthBytes + w] = (byte)~(bmpBytes[h * widthBytes + w]);
                                }
                            }
                        }
                        // Final payload: the 2-byte width in bytes, the 2-byte height in groups of
                        // 8 rows, then the bit rows. For 300×150 that is 26 00 13 00 on a
                        // little-endian machine followed by 5776 bytes, 5780 in all.
                        intConvertFileBytesLength = intConvertFileBytesLength + 4;
                        convertFileBytes = new byte[intConvertFileBytesLength];
                        byte[] convertFileBuff = BitConverter.GetBytes((short)widthBytes);
                        Array.Copy(convertFileBuff, 0, convertFileBytes, 0, convertFileBuff.Length);
                        convertFileBuff = BitConverter.GetBytes((short)heightBytes);
                        Array.Copy(convertFileBuff, 0, convertFileBytes, 2, convertFileBuff.Length);
                        binaryLines.CopyTo(convertFileBytes, 4);
                    }
                }
                // Capacity is checked against the converted size. For bitmaps that includes the
                // 4-byte header, so it can differ greatly from the image file's size.
                if (intRemainCapacity < intConvertFileBytesLength)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_CapacitySmall, null);
                    return;
                }
                // Rounds up with no extra empty packet; a zero-length payload ends with
                // DownloadFaild_FileLength.
                int intPackage = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(intConvertFileBytesLength) / Convert.ToDouble(intPacketSize)));
                if (intPackage == 0)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_FileLength, null);
                    return;
                }

                object[] param = new object[2];
                param[0] = string.Format("{0}KB/{1}KB", 0, Math.Ceiling((intConvertFileBytesLength / 1024.0)));
                param[1] = intPackage;
                DownloadAction(DownloadStatus.Download_Start, param);

                //剩余大小
                int intRemainder = intConvertFileBytesLength;
                int intReadSize;
                for (int i = 0; i < intPackage; i++)
                {
                    if (StopFlag)
                    {
                        DownloadAction(DownloadStatus.Download_Stop, null);
                        return;
                    }

                    if (intRemainder > intPacketSize)
                    {
                        intReadSize = intPacketSize;
                        intRemainder -= intReadSize;
                    }
                    else
                    {
                        intReadSize = intRemainder;
                    }
                    // Data is copied from the in-memory payload at intPrintedSize, the count of
                    // bytes already accepted, so each packet continues where the previous one
                    // ended. As in Download_Vector, bytes past intReadSize keep the previous
                    // packet's contents.
                    if(intReadSize>0)
                    {
                        Array.Copy(convertFileBytes, intPrintedSize, writeByte, packageSize, intReadSize);
                    }
                    
                    // Index at 4–7, length at 8–9 and the checksum after the full 1024-byte data
                    // area, as in the other packet downloads.
                    byte[] buff = BitConverter.GetBytes(i);
                    Array.Copy(buff, 0, writeByte, 4, buff.Length);

                    buff = BitConverter.GetBytes((short)intReadSize);
                    Array.Copy(buff, 0, writeByte, 8, buff.Length);
                    int sum = CheckCrc.GetCheckSum(writeByte, 0, packageSize + intPacketSize);
                    buff = BitConverter.GetBytes((short)sum);
                    Array.Copy(buff, 0, writeByte, packageSize + intPacketSize, buff.Length);
                    
                    //尝试三次写入数据
                    for (times = 0; ; times++)
                    {
                        // At most four sends per packet. The 12-byte reply is gathered with up to
                        // five reads 50 ms apart.
                        try
                        {
                            ///清空缓存
                            for (int j = 0; j < firstByte.Length; j++)
                            {
                                firstByte[j] = 0x00;
                            }
                            printer.WriteData(writeByte, 0, writeByte.Length);
                            
                            //循环接收数据
                            int intReceivedSize = 0;
                            int intReceiveIndex = 0;
                            int intLength = firstByte.Length;
                            int intTimes = 0;
                            do
                            {
                                intTimes++;

                                try
                                {
                                    buff = printer.ReadData(intLength);
                                    intReceivedSize = buff.Length;
                                    Array.Copy(buff, 0, firstByte, intReceiveIndex, buff.Length);
                                    intReceiveIndex += intReceivedSize;
                                    intLength -= intReceivedSize;
                                }
                                catch (TimeoutException)
                                {
                                }

                                if (intLength > 0)
                                    Thread.Sleep(50);

                            } while (intLength > 0 && intTimes < 5 && !StopFlag);


                            // An incomplete reply fails at once, on any attempt.
                            if (intLength > 0)
                            {
                                //校验出错
                                DownloadAction(DownloadStatus.DownloadFaild_CheckFaild, null);
                                return;
                            }
                            // Accepted only when the header is repeated in bytes 0–7, bytes 8–9
                            // are zero and bytes 10–11 carry the checksum of the first 10 reply
                            // bytes. A rejected reply clears the buffer before the next attempt.
                            boolWriteResult = true;
                            for (int j = 0; j < 8; j++)
                            {
                                if (firstByte[j] != writeByte[j])
                                {
                                    boolWriteResult = false;
                                    break;
                                }
                            }
                            if (boolWriteResult && (firstByte[8] == 0x00) && (firstByte[9] == 0x00))
                            {
                                sum = CheckCrc.GetCheckSum(firstByte, 0, packageSize);
                                boolWriteResult = (firstByte[10] == (sum & 0xff)) && (firstByte[11] == ((sum & 0xff00) >> 8));
                            }
                            else
                            {
                                boolWriteResult = false;
                            }
                            if (!boolWriteResult)
                            {
                                ClearBuffer();
                            }
                        }
                        catch (Exception exp)
                        {
                            boolWriteResult = false;
                            throw exp;
                        }

                        if (!boolWriteResult && times < 3 && !StopFlag) continue;
                        else break;
                    }

                    //下载失败
                    if (!boolWriteResult)
                    {

                        DownloadAction(DownloadStatus.DownloadFaild, null);
                        return;
                    }

                    //已打印数据大小
                    intPrintedSize += intReadSize;

                    // Progress text and total both use the converted size, not the file size.
                    param = new object[2];
                    param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(intConvertFileBytesLength / 1024.0));
                    param[1] = i + 1;
                    DownloadAction(DownloadStatus.DownloadSuccess, param);
                }

                DownloadAction(DownloadStatus.DownloadSuccess_Complete, null);
            }
            catch (Exception exp)
            {
                object[] param = new object[1];
                param[0] = exp.Message;
                DownloadAction(DownloadStatus.Download_Exception, param);
            }
        }
        #region 升级图片
        /// <summary>
        /// 升级图片（兼容打印机）
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <param name="boolPrintAfterDownload"></param>
        /// <param name="bytePrintPosition"></param>
        public void Download_Image(
            string strFilePath,bool boolPrintAfterDownload,byte bytePrintPosition)
        {
            // Converts an image to a dithered 1-bit bitmap and stores it on the printer under a
            // two-character key code, then prints it if asked. The free space reported by the
            // printer must cover the converted size. An 18-byte header carries the size, the key
            // code and the padded dimensions, and the bit rows follow in writes of up to 2048
            // bytes, 100 ms apart, with no reply per write.
            try
            {
                int intPacketSize = 2048;
                long intPrintedSize = 0;
                int intTotalPackage = 0;
                long intTotalDataSize = 0;
                int intMaxDataLength = 0;
                double oldPrint = 0;
                if (!this.printer.IsOpen)
                {
                    this.printer.OpenPort();
                }
                ClearBuffer();
                int remainSize = 0;
                int necessarysize = 0;

                int intDataLength = 0;
                using (Bitmap image = new Bitmap(strFilePath))
                {
                    // The needed size is the bytes per row times the height rounded up to 8:
                    // 100×50 gives 13 × 7 × 8 = 728 bytes.
                    intDataLength = ((image.Width + 7) / 8) * ((image.Height + 7) / 8) * 8;
                    intTotalPackage += (intDataLength + (intPacketSize - 1)) / intPacketSize;
                    intTotalDataSize += intDataLength;
                    intMaxDataLength = Math.Max(intMaxDataLength, intDataLength);
                    necessarysize += intDataLength;
                }
                // ImageQuerySpace returns −1 when no usable reply came, and then every image with
                // a positive size fails with DownloadFaild_CapacitySmall.
                remainSize = ImageQuerySpace();
                if (necessarysize > remainSize)
                {
                    DownloadAction(DownloadStatus.DownloadFaild_CapacitySmall, null);
                    return;
                }

                //包头
                byte[] preByte = new byte[] {0x1D,0x38,0x4C,0x00,0x00,0x00,0x00,0x30,0x43,0x30,0x33,0x33,
                    0x01, 0x00, 0x00, 0x00, 0x00, 0x31};
                // preByte is the 18-byte header. Bytes 3–6 receive the size, 10–11 the key code,
                // 13–14 the padded width and 15–16 the padded height; the other bytes stay as
                // written.
                byte[] necessarybyte = null;


                //报数据
                byte[] dataByte = new byte[intMaxDataLength];
                // byteSend's length equals the bit-row size computed above, and only that length
                // is used, as the total in the progress text.
                byte[] byteSend = new byte[intMaxDataLength];

                //升级图片到打印机
                int[] imageArray = null;
                using (Bitmap bmp = new Bitmap(strFilePath))
                {
                    // converheight and converwidth round up to multiples of 8: a height of 50
                    // becomes 56 and a width of 100 becomes 104.
                    int widthBytes = (bmp.Width + 7) / 8;
                    int converheight = (bmp.Height % 8 == 0) ? bmp.Height : (bmp.Height + (8 - bmp.Height % 8));
                    int converwidth = (bmp.Width % 8 == 0) ? bmp.Width : (bmp.Width + (8 - bmp.Width % 8));
                    //根据图片大小计算出数据大小并赋值
                    necessarybyte = BitConverter.GetBytes(11 + (converheight * widthBytes));
                    Array.Copy(necessarybyte, 0, preByte, 3, necessarybyte.Length);
                    // "0" encodes to a single byte, so the kc.Length > 2 test fails and the else
                    // branch seeds both characters with '0' (0x30). GetUniqueKC then moves on past
                    // any code already stored.
                    byte byteKC1 = minKC;
                    byte byteKC2 = minKC;
                    byte[] kc = Encoding.UTF8.GetBytes("0");
                    if (kc.Length > 2 && kc[0] >= minKC && kc[0] <= maxKC && kc[1] >= minKC && kc[1] <= 126
                        && !(kc[0] == 0x3F && kc[1] == 0x3F))
                    {
                        byteKC1 = kc[0];
                        byteKC2 = kc[1];
                    }
                    else
                    {
                        //获取一组唯一能用KC
                        char[] defaultKC = "00".ToCharArray();
                        byteKC1 = (byte)defaultKC[0];
                        byteKC2 = (byte)defaultKC[1];
                    }
                    GetUniqueKC(ref byteKC1, ref byteKC2);

                    //包头赋KC
                    preByte[10] = byteKC1;
                    preByte[11] = byteKC2;


                    //转换图片数据
                    necessarybyte = BitConverter.GetBytes((short)converwidth);
                    Array.Copy(necessarybyte, 0, preByte, 13, necessarybyte.Length);
                    necessarybyte = BitConverter.GetBytes((short)converheight);
                    Array.Copy(necessarybyte, 0, preByte, 15, necessarybyte.Length);


                    // The header is written before the pixels are converted, so the conversion
                    // time passes between the header and the first data write.
                    printer.WriteData(preByte, 0, preByte.Length);

                    // The image is locked as 24-bit RGB whatever its file format, so every pixel
                    // is three bytes and each row takes Stride bytes, which GDI+ pads to a
                    // multiple of 4.
                    System.Drawing.Imaging.BitmapData data = bmp.LockBits(
                                            new Rectangle(0, 0, bmp.Width, bmp.Height),
                                            System.Drawing.Imaging.ImageLockMode.ReadOnly,
                                            System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                    int intHeight = bmp.Height;
                    int intWidth = bmp.Width;

                    int intStride = data.Stride;
                    int intBufferLength = intStride * intHeight;
                    // intLength, the number of bytes sent, uses the padded height: 13 × 56 = 728
                    // for 100×50.
                    int intLength = widthBytes * converheight;

                    int intSize = intWidth * intHeight;


                    try
                    {
                        IntPtr ptr = data.Scan0;
                        // When the locked buffer is larger than the array sized for the 1-bit
                        // output, a larger array is allocated before the copy.
                        if (intBufferLength > dataByte.Length)
                            dataByte = new byte[intBufferLength];
                        imageArray = new int[intSize];
                        Marshal.Copy(ptr, dataByte, 0, intBufferLength);

                        int dataIndex = 0;
     
                        // Pixels are visited in order through dataIndex. When rows are padded, an
                        // index within 3 bytes of the row end jumps to the next row start. At
                        // width 101 a row holds 303 bytes and the stride is 304, so at index 303
                        // the gap 304 − 303 = 1 ≤ 3 moves it to 304. The three channel weights add
                        // up to 1, so the grey value stays within 0–255.
                        for (int z = 0; z < (intSize); z++)
                        {
                            if (intWidth * 3 != intStride)
                            {
                                if ((intStride - (dataIndex % (intStride))) <= 3)
                                {
                                    dataIndex = ((dataIndex / intStride) + 1) * intStride;
                                }
                            }

                            // 24位图像素在内存中按 B、G、R 排列：红取 +2，绿取 +1，蓝取本字节
                            imageArray[z] = (0xFF & (byte)(((dataByte[dataIndex + 2]) * 0.29891 + (dataByte[dataIndex + 1]) * 0.58661 + (dataByte[dataIndex]) * 0.11448)));
                            dataIndex += 3;
                        }
                        // Floyd–Steinberg error diffusion: a grey value above 128 becomes 255, any
                        // other becomes 0. The error (value − 255 or value − 0) goes 7/16 to the
                        // right, 5/16 below, 3/16 below-left and 1/16 below-right. Grey 100
                        // becomes 0 with error 100, adding 43 to the right neighbour and 31 below.
                        int index = 0, index2 = 0;
                        for (int row = 0; row < intHeight; row++)
                        {
                            index = row * intWidth;
                            for (int col = 0; col < intWidth; col++)
                            {
                                if (imageArray[index] > 128)
                                {
                                    oldPrint = imageArray[index] - 255;
                                    imageArray[index] = 255;

                                }
                                else
                                {
                                    oldPrint = imageArray[index];
                                    imageArray[index] = 0;
                                }

                                //临接像素修复
                                if (col < intWidth - 1)
                                    imageArray[index + 1] += (int)(0.4375 * oldPrint);
                                // The neighbours below are updated only above the last row, and
                                // the edge tests keep the error from wrapping into the next row.
                                if (row < intHeight - 1)
                                {
                                    if (col > 1)
                                    {
                                        imageArray[index + intWidth - 1] += (int)(0.1875 * oldPrint);
                                    }
                                    imageArray[index + intWidth] += (int)(0.3125 * oldPrint);

                                    if (col < intWidth - 1)
                                    {
                                        imageArray[index + intWidth + 1] += (int)(0.0625 * oldPrint);
                                    }

                                }

                                index++;
                            }
                        }

                        //转换为黑白二值图数据 
                        index = 0;
                        // Packing: each row starts at row × widthBytes, and a pixel the dithering
                        // set to 0 sets a bit from the high end, so pixel 0 is 0x80 and pixel 9 is
                        // 0x40 of the second byte. A partial last byte is written when the row
                        // ends, so a 10-pixel row with only pixels 0 and 9 dark gives 80 40.
                        index2 = 0;
                        int ty = 0;
                        int temp = 0, result = 0;

                        // The new array has the padded size, so the rows between the image height
                        // and the next multiple of 8 stay zero.
                        dataByte = new byte[(bmp.Width + 7) / 8 * ((bmp.Height + 7) / 8) * 8];
                        for (int row = 0; row < intHeight; row++)
                        {
                            index = row * intWidth;
                            index2 = row * widthBytes;
                            result = 0;
                            ty = 0;
                            while (ty < intWidth)
                            {
                                temp = ty % 8;
                                if (imageArray[index++] <= 128)
                                    result += (0x80 >> temp);
                                ty++;
                                if (temp == 7 || (ty == intWidth))
                                {
                                    dataByte[index2++] = (byte)result;
                                    result = 0;
                                }
                            }
                        }
                    }
                    finally
                    {
                        bmp.UnlockBits(data);
                    }
                    // intLength bytes are sent in writes of up to 2048 bytes with a 100 ms pause
                    // after each, so 728 bytes go out in one write.
                    int intResidue = intLength;
                    int packNums = (int)Math.Ceiling((double)intResidue / (double)intPacketSize);
                    int write = intPacketSize;
                    int writeIndex = 0;
                    object[] param_File = new object[2];
                    // byteSend.Length equals intLength, because both are the bytes per row times
                    // the height rounded up to 8, so the progress total matches what is sent.
                    param_File[0] = string.Format("{0}KB/{1}KB", 0, Math.Ceiling((byteSend.Length / 1024.0)));
                    param_File[1] = packNums;
                    DownloadAction(DownloadStatus.Download_Start, param_File);
                    for (int i = 0; i < packNums; i++)
                    {
                        if (StopFlag)
                        {
                            DownloadAction(DownloadStatus.Download_Stop, null);
                            return;
                        }
                        if (intResidue > intPacketSize)
                        {
                            write = intPacketSize;
                            intResidue -= write;
                        }
                        else
                        {
                            write = intResidue;
                        }


                        // The pixel data is sent without any reply per write; only StopFlag can
                        // end the loop early.
                        printer.WriteData(dataByte, writeIndex, write);
                        writeIndex = writeIndex + write;
                        System.Threading.Thread.Sleep(100);
                        intPrintedSize += write;


                        object[] param = new object[2];
                        param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(byteSend.Length / 1024.0));
                        param[1] = i + 1;
                        DownloadAction(DownloadStatus.DownloadSuccess, param);


                    }
                }
                // Printing uses the key code stored in preByte, so the print request names the
                // image just stored, with the alignment byte given by the caller.
                if (boolPrintAfterDownload)
                {
                    byte[] printImagePositionByte = { 0x1B, 0x61, bytePrintPosition };
                    PrintImage(preByte[10], preByte[11], printImagePositionByte);
                }
                DownloadAction(DownloadStatus.DownloadSuccess_Complete, null);
            }
            catch (Exception exp)
            {
                object[] param = new object[1];
                param[0] = exp.Message;
                DownloadAction(DownloadStatus.Download_Exception, param);
            }
        }

        /// <summary>
        /// Converts an image to a dithered 1-bit bitmap as Download_Image does, reorders it into
        /// columns and sends it after a three-byte command, in writes of up to 1024 bytes 200 ms
        /// apart. The payload is a 2-byte width in bytes, a 2-byte height in groups of 8 rows,
        /// then, for each column, one byte per group of 8 rows. There is no free-space check and no
        /// key code. Printing, when asked, goes through PrintImageFMode with 1 and 1.
        /// </summary>
        public void Download_Compat(string strFilePath, bool boolPrintAfterDownload, byte bytePrintPosition)
        {
            try
            {
                int intPacketSize = 1024;
                long intPrintedSize = 0;
                int intTotalPackage = 0;
                long intTotalDataSize = 0;
                int intMaxDataLength = 0;
                int intAllByteLength=0;


                if (!this.printer.IsOpen)
                {
                    this.printer.OpenPort();
                }
                ClearBuffer();

                int intDataLength = 0;            
                using (Bitmap image = new Bitmap(strFilePath))
                {
                    // The size per image is bytes per row times the height rounded up to 8, the
                    // same measure Download_Image uses.
                    intDataLength = ((image.Width + 7) / 8) * ((image.Height + 7) / 8) * 8;
                    intTotalPackage += (intDataLength + (intPacketSize - 1)) / intPacketSize;
                    intTotalDataSize += intDataLength;
                    intMaxDataLength = Math.Max(intMaxDataLength, intDataLength);
                    

                    intAllByteLength += ((image.Width + 7) / 8) * ((image.Height + 7) / 8) * 8;
                }

                byte[] dataByte=new byte[intMaxDataLength];
                byte[] imageByte = new byte[] { 0x1C, 0x71, 0x01 };
                // allByte holds the 4-byte size header and the column data, 732 bytes for a 100×50
                // image.
                byte[] allByte = new byte[intAllByteLength+4];
                byte[] imageArrayTemp =null;
                int intByteIndex = 0;
                int[]  imageArray = null;
                using (Bitmap btm = new Bitmap(strFilePath))
                {            

                    int width = (btm.Width + 7) / 8;

                    int converheight = (btm.Height % 8==0)? btm.Height:(btm.Height + (8- btm.Height % 8));
                    int converwidth = (btm.Width % 8 == 0) ? btm.Width : (btm.Width + (8 - btm.Width % 8));

                    // Header values come from the padded dimensions. For 100×50: 104 / 8 = 13 and
                    // 56 / 8 = 7, written as 0D 00 07 00 on a little-endian machine.
                    byte[] buff = BitConverter.GetBytes((short)(converwidth / 8));

                    Array.Copy(buff, 0, allByte, intByteIndex, buff.Length);
                    intByteIndex += 2;

                    buff = BitConverter.GetBytes((short)(converheight / 8));

                    Array.Copy(buff, 0, allByte, intByteIndex, buff.Length);
                    intByteIndex = intByteIndex + 2;

                    // The same 24-bit lock, stride-aware grey conversion, dithering and bit
                    // packing as Download_Image follow.
                    System.Drawing.Imaging.BitmapData data = btm.LockBits(
                                            new Rectangle(0, 0, btm.Width, btm.Height),
                                            System.Drawing.Imaging.ImageLockMode.ReadOnly,
                                            System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                    int intHeight = btm.Height;
                    int intWidth = btm.Width;

                    int intStride = data.Stride;
                    int intBufferLength = intStride * intHeight;

                    int intSize = intWidth * intHeight;

                    try
                    {
                        IntPtr ptr = data.Scan0;
                        if (intBufferLength > dataByte.Length)
                            dataByte = new byte[intBufferLength];
                        imageArray = new int[intSize];
                        Marshal.Copy(ptr, dataByte, 0, intBufferLength);

                        // dataIndex skips the row padding the same way as in Download_Image,
                        // moving to the next row start near the end of each row.
                        int dataIndex = 0;
     
                        for (int z = 0; z < intSize; z++)
                        {
                            if (intWidth * 3 != intStride)
                            {
                                if ((intStride - (dataIndex % (intStride))) <= 3)
                                {
                                    dataIndex = ((dataIndex / intStride) + 1) * intStride;
                                }
                            }
                            // 24位图像素在内存中按 B、G、R 排列：红取 +2，绿取 +1，蓝取本字节
                            imageArray[z] = (0xFF & (byte)(((dataByte[dataIndex + 2]) * 0.29891 + (dataByte[dataIndex + 1]) * 0.58661 + (dataByte[dataIndex]) * 0.11448)));
                            dataIndex += 3;
                        }
                        int index = 0, index2 = 0;
                        for (int row = 0; row < intHeight; row++)
                        {
                            index = row * intWidth;
                            for (int col = 0; col < intWidth; col++)
                            {
                                double oldPrint; //----使用一个缓存变量
                                if (imageArray[index] > 128)
                                {
                                    oldPrint = imageArray[index] - 255;
                                    imageArray[index] = 255;

                                }
                                else
                                {
                                    oldPrint = imageArray[index];
                                    imageArray[index] = 0;
                                }

                                //   *--ｘ  7 / 16--* 
                                //   |     5 / 16        1 / 16       3/16
                                //   *  -- *     *--*     *--*   
                                if (col < intWidth - 1)
                                    imageArray[index + 1] += (int)(0.4375 * oldPrint);
                                if (row < intHeight - 1)
                                {
                                    if (col > 1)
                                    {
                                        imageArray[index + intWidth - 1] += (int)(0.1875 * oldPrint);
                                    }
                                    imageArray[index + intWidth] += (int)(0.3125 * oldPrint);

                                    if (col < intWidth - 1)
                                    {
                                        imageArray[index + intWidth + 1] += (int)(0.0625 * oldPrint);
                                    }
                                }
                                index++;
                            }
                        }

                        // The rows are packed high bit first into rows of width bytes, and the
                        // padded rows below the image stay zero.
                        index = 0;
                        index2 = 0;
                        int ty = 0;
                        int temp = 0, result = 0;

                        dataByte = new byte[(btm.Width + 7) / 8 * ((btm.Height + 7) / 8) * 8];
                        for (int row = 0; row < intHeight; row++)
                        {
                            index = row * intWidth;
                            index2 = row * width;
                            result = 0;
                            ty = 0;
                            while (ty < intWidth)
                            {
                                temp = ty % 8;
                                if (imageArray[index++] <= 128)
                                    result += (0x80 >> temp);
                                ty++;
                                if (temp == 7 || (ty == intWidth))
                                {
                                    dataByte[index2++] = (byte)result;
                                    result = 0;
                                }
                            }
                        }
                    }
                    finally
                    {
                        btm.UnlockBits(data);
                    }
                    
                    // Columns are built over the padded width, converwidth columns of converheight
                    // / 8 bytes each. For 100×50 that is 104 × 7 = 728 bytes, the same count as
                    // the row data, and they fill allByte after the 4-byte header.
                    bmpDataToColumnData(dataByte, out imageArrayTemp, converwidth, converheight);
                    imageArrayTemp.CopyTo(allByte, intByteIndex);
                    intByteIndex += imageArrayTemp.Length;

                    // The whole buffer, header included, is sent in writes of up to 1024 bytes.
                    int intRemaining = allByte.Length;

                    int packNums = (int)Math.Ceiling((double)intRemaining / (double)intPacketSize);
                    int write = intPacketSize;
                    int intWriteIndex = 0;
                    object[] param_File = new object[2];
                    param_File[0] = string.Format("{0}KB/{1}KB", 0, Math.Ceiling((allByte.Length / 1024.0)));
                    param_File[1] = packNums;
                    DownloadAction(DownloadStatus.Download_Start, param_File);
                    // The three-byte command goes first, followed by a fixed five-second pause
                    // before any data.
                    printer.WriteData(imageByte);
                    System.Threading.Thread.Sleep(5000);
                    
                    for (int i = 0; i < packNums; i++)
                    {
                        if (StopFlag)
                        {
                            DownloadAction(DownloadStatus.Download_Stop, null);
                            return;
                        }
                        if (intRemaining > intPacketSize)
                        {
                            write = intPacketSize;
                            intRemaining -= write;
                        }
                        else
                        {
                            write = intRemaining;
                        }
                        // Each write continues at intWriteIndex with a 200 ms pause after it; no
                        // reply is read.
                        printer.WriteData(allByte, intWriteIndex, write);
                        intWriteIndex = intWriteIndex + write;

                        System.Threading.Thread.Sleep(200);
                        intPrintedSize += write;

                        object[] param = new object[2];
                        param[0] = string.Format("{0}KB/{1}KB", Math.Ceiling(intPrintedSize / 1024.0), Math.Ceiling(allByte.Length / 1024.0));
                        param[1] = i + 1;
                        DownloadAction(DownloadStatus.DownloadSuccess, param);
                    }
                }

                // A two-byte reset is written before the print request, which names image 1 in
                // PrintImageFMode.
                if (boolPrintAfterDownload)
                {
                    byte[] reset = { 0x1B, 0x40 };
                    printer.WriteData(reset);

                    byte[] printImagePositionByte = { 0x1B, 0x61, bytePrintPosition };
                    PrintImageFMode(0x01,0x01, printImagePositionByte);
                }
                DownloadAction(DownloadStatus.DownloadSuccess_Complete, null);
            }
            catch (Exception exp)
            {
                object[] param = new object[1];
                param[0] = exp.Message;
                DownloadAction(DownloadStatus.Download_Exception, param);
            }
        }

        /// <summary>
        /// Writes the alignment bytes, a caption naming n and m as numbers, a line break, the
        /// four-byte print command with n, another line break and the four-byte cut sequence. Only
        /// n enters the print command; m appears only in the caption.
        /// </summary>
        private void PrintImageFMode(byte n,byte m, byte[] positionByte)
        {
            if (!this.printer.IsOpen)
            {
                this.printer.OpenPort();
            }
            printer.WriteData(positionByte);

            byte[] buff = Encoding.UTF8.GetBytes(string.Format("Print image( keycode:{0}/{1} ):", n,m));
            printer.WriteData(buff);

            byte[] lineByte = Encoding.UTF8.GetBytes(Environment.NewLine);
            printer.WriteData(lineByte);

            byte[] imageByte = { 0x1C, 0x70, n, 0x00 };
            printer.WriteData(imageByte);

            printer.WriteData(lineByte);

            byte[] cutByte = { 0x1D, 0x56, 0x42, 0x01 };
            printer.WriteData(cutByte);
        }

        /// <summary>
        /// Turns row-packed 1-bit data into column order: for each pixel column, one byte per group
        /// of 8 rows, with the top row in the high bit. Both dimensions must be multiples of 8, and
        /// bData must hold imageWidth / 8 bytes per row for all imageHeight rows.
        /// </summary>
        public void bmpDataToColumnData(byte[] bData, out byte[] newDate, int imageWidth, int imageHeight)
        {
           
            int intWidth = imageWidth / 8;
            int intHeight = imageHeight / 8;
            
            int intColumn = 0;
            int intIndex = 0;
            // The output holds imageWidth × imageHeight / 8 bytes, exactly as many as the
            // row-packed input.
            newDate = new byte[intHeight * imageWidth];
            while (intColumn < imageWidth)
            {
                byte[] maskByte = { 0x80, 0x40, 0x20, 0x10, 0x8, 0x4, 0x2, 0x1 };
                for (int i = 0; i < intHeight; i++)
                {
                    int intWidthMod = intColumn % 8;
                    int intDivision = intColumn / 8;
                    // For column 10 and row group 0, bit 0x20 of byte 1 in each of rows 0–7 is
                    // collected, row 0 into 0x80 down to row 7 into 0x01.
                    newDate[intIndex++] = (byte)(
                          (byte)((bData[(i * 8) * intWidth + intDivision] & maskByte[intWidthMod]) != 0 ? 0x80 : 0x00)
                        | (byte)((bData[(i * 8 + 1) * intWidth + intDivision] & maskByte[intWidthMod]) != 0 ? 0x40 : 0x00)
                        | (byte)((bData[(i * 8 + 2) * intWidth + intDivision] & maskByte[intWidthMod]) != 0 ? 0x20 : 0x00)
                        | (byte)((bData[(i * 8 + 3) * intWidth + intDivision] & maskByte[intWidthMod]) != 0 ? 0x10 : 0x00)
                        | (byte)((bData[(i * 8 + 4) * intWidth + intDivision] & maskByte[intWidthMod]) != 0 ? 0x8 : 0x00)
                        | (byte)((bData[(i * 8 + 5) * intWidth + intDivision] & maskByte[intWidthMod]) != 0 ? 0x4 : 0x00)
                        | (byte)((bData[(i * 8 + 6) * intWidth + intDivision] & maskByte[intWidthMod]) != 0 ? 0x2 : 0x00)
                        | (byte)((bData[(i * 8 + 7) * intWidth + intDivision] & maskByte[intWidthMod]) != 0 ? 0x1 : 0x00));
                }
                intColumn++;
                // Output for column c starts at c × (imageHeight / 8), the value the increments
                // inside the loop have already reached.
                intIndex = intColumn * intHeight;
            }
            
        }
        /// <summary>
        /// Like PrintImageFMode, but the caption shows the key code as characters and the print
        /// command carries both key code bytes. With key '0','0' the caption reads "Print image(
        /// keycode:0/0 ):".
        /// </summary>
        public void PrintImage(byte kc1,byte kc2,byte[] position)
        {
            if (!this.printer.IsOpen)
            {
                this.printer.OpenPort();
            }
            printer.WriteData(position);

            byte[] buff = Encoding.UTF8.GetBytes(string.Format("Print image( keycode:{0}/{1} ):", (char)kc1,(char)kc2));
            printer.WriteData(buff);

            byte[] lineByte = Encoding.UTF8.GetBytes(Environment.NewLine);
            printer.WriteData(lineByte);

            // The key code bytes go at positions 7 and 8 of the 11-byte command; the other bytes
            // are fixed.
            byte[] imageByte = { 0x1D, 0x28, 0x4C, 0x06, 0x00, 0x30, 0x45, kc1, kc2, 0x01, 0x01 };
            printer.WriteData(imageByte);

            printer.WriteData(lineByte);

            byte[] cutByte = { 0x1D, 0x56, 0x42, 0x01 };
            printer.WriteData(cutByte);
        }
        
        /// <summary>
        /// Key code characters stay between 0x30 and 0x39, the ASCII digits, so codes run from "00"
        /// to "99".
        /// </summary>
        private const byte minKC = 0x30;
        private const byte maxKC = 0x39;
        /// <summary>
        /// 获取一组键值组合，该组合唯一。例如RF=30 3E,判断左侧为RF的组合，若左侧存在RF，则给RF-1
        /// </summary>
        /// <param name="kc1"></param>
        /// <param name="kc2"></param>
        private void GetUniqueKC(ref byte kc1, ref byte kc2)
        {
            // Characters outside the digit range are reset to '0' first. The pair then advances
            // like a two-digit counter until it matches no stored code: "09" goes to "10" and "99"
            // wraps to "00". The loop ends only when a free pair is found, so at least one of the
            // 100 codes must be unused.
            if (kc1 > maxKC || kc1 < minKC)
                kc1 = minKC;
            if (kc2 > maxKC || kc2 < minKC)
                kc2 = minKC;

            //获取存储的图片列表
            List<byte[]> storedKeyCodes = GetImageList();
            // The stored list is read from the printer once; each entry is compared on its first
            // two bytes.
            bool blnFind = false;
            do
            {
                // The step happens at the top of the next pass, after a match was found, so the
                // starting pair itself is tested first.
                if (blnFind)//已找到该KC，重新寻找新KC
                {
                    //字符串转换为ACSII
                    kc2 = (byte)(kc2 + 1);
                    //转换为0-9中的数字
                    if (kc2 > maxKC)
                    {
                        kc1 = (byte)(kc1 + 1);
                        kc2 = minKC;

                        if (kc1 > maxKC)
                            kc1 = minKC;
                    }
                    blnFind = false;
                }

                foreach (byte[] item in storedKeyCodes)
                {
                    if (item[0] == kc1 && item[1] == kc2)
                    {
                        blnFind = true;
                        break;
                    }
                }
            } while (blnFind);
        }
        
        /// <summary>
        /// 获取存储的图片列表
        /// </summary>
        public List<byte[]> GetImageList()
        {
            // Asks the printer for its stored key codes and returns them as two-byte pairs. The
            // port is opened only if it was closed, and is closed again only in that case. Up to
            // three reads of up to 1500 bytes are gathered, stopping once a zero byte follows a
            // '@'.
            bool boolIsPortOpened = false;
            try
            {
                boolIsPortOpened = printer.IsOpen;
                if (!boolIsPortOpened) printer.OpenPort();

                List<byte[]> storedKeyCodes = new List<byte[]>();
                //打印机返回的数据多的情况可能为45，一组KeyCode长度为2
                int intByteLength = 1500;
                byte[] receiveByte = new byte[intByteLength];
                byte[] readByte = new byte[intByteLength];
                // The query is fixed, with 'K' and 'C' as its last two bytes.
                byte[] queryCommand = { 0x1D, 0x28, 0x4C, 0x04, 0x00, 0x30, 0x40, (byte)'K', (byte)'C' };
                //写一次读一次，打印机可能存在写第二次才读数据
                //状态从图片开始位置
                printer.WriteData(queryCommand);

                // position_P counts the bytes gathered so far. Read errors inside the loop are
                // swallowed and parsing uses what had arrived.
                int position_P = 0;
                try
                {
                    int intIndex = 0;
                    bool blnFind = false;
                    bool blnKeyCodesEnd = false;
                    do
                    {
                        readByte = new byte[intByteLength];
                        readByte = printer.ReadData(intByteLength);
                        // A zero byte counts as the end only after a '@' has been seen in this
                        // reply.
                        for (int i = 0; i < readByte.Length; i++)
                        {
                            receiveByte[position_P + i] = readByte[i];
                            if (readByte[i] == '@')
                            {
                                blnFind = true;
                            }
                            else if (readByte[i] == 0x00 && blnFind == true)
                            {
                                blnKeyCodesEnd = true;
                                break;
                            }
                        }
                        position_P = position_P + readByte.Length;

                        if (blnKeyCodesEnd) break;
                        intIndex++;
                    } while (intIndex < 3);
                }
                catch { }

                // A reply of five bytes or fewer, or one whose last byte is not zero, gives an
                // empty list.
                if (position_P > 5)
                {
                    if (receiveByte[position_P - 1] != 0x00)
                    {
                        return storedKeyCodes;
                    }
                    else
                    {
                        // The scan skips the pair 0x37 0x72 together with the byte after it, or
                        // skips one non-digit byte. Then it collects two-byte codes up to a zero
                        // byte. The bytes '0','1','0','2',0x00 give the codes "01" and "02".
                        int p = 0;
                        while (p < position_P)
                        {
                            if ((receiveByte[p] == 0x37 && receiveByte[p + 1] == 0x72))
                                p = p + 3;
                            else if (receiveByte[p] < '0' || receiveByte[p] > '9')
                                p++;
                            if (p >= position_P)
                                return storedKeyCodes;
                            while (receiveByte[p] != 0x00)
                            {
                                storedKeyCodes.Add(new byte[] { receiveByte[p], receiveByte[p + 1] });
                                p = p + 2;
                            }
                            p++;
                        }
                        return storedKeyCodes;
                    }
                }
                else
                {
                    return storedKeyCodes;
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            finally
            {
                // Closes only a port this call opened, leaving a connection that was already open
                // as it was.
                if (!boolIsPortOpened && printer.IsOpen)
                    printer.ClosePort();
            }
        }

        /// <summary>
        /// 查询图片剩余空间
        /// </summary>
        public int ImageQuerySpace()
        {
            // Sends the space query and polls up to ten times 100 ms apart. The first reply longer
            // than three bytes is read as decimal digits from index 2 up to the byte before the
            // last: a 7-byte reply whose bytes 2–5 are "1234" gives 1234. Text that is not a
            // number makes Convert.ToInt32 throw, and no such reply within about a second gives
            // −1.
            byte[] queryCommand = { 0x1D, 0x28, 0x4C, 0x02, 0x00, 0x30, 0x03 };
            printer.WriteData(queryCommand);
            //写一次读一次，打印机可能存在写第二次才读数据
            for (int i = 0; i < 10; i++)
            {
                System.Threading.Thread.Sleep(100);
                byte[] readByte = printer.ReadData();
                if (readByte != null)
                {
                    int length = readByte.Length;
                    if (length > 3)
                    {
                        string data = "";
                        for (int n = 2; n < length - 1; n++)
                            data += ((char)readByte[n]).ToString();
                        return Convert.ToInt32(data);
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 查询图片总空间(总空间减去剩余空间=已用空间)
        /// </summary>
        public int ImageQueryTotalSpace()
        {
            // Same exchange and parsing as ImageQuerySpace, with a different last command byte,
            // returning −1 when no usable reply arrives.
            byte[] queryCommand = { 0x1D, 0x28, 0x4C, 0x02, 0x00, 0x30, 0x00 };
            printer.WriteData(queryCommand);
            //写一次读一次，打印机可能存在写第二次才读数据
            for (int i = 0; i < 10; i++)
            {
                System.Threading.Thread.Sleep(100);
                byte[] readByte = printer.ReadData();
                if (readByte != null)
                {
                    int length = readByte.Length;
                    if (length > 3)
                    {
                        string data = "";
                        for (int n = 2; n < length - 1; n++)
                            data += ((char)readByte[n]).ToString();
                        return Convert.ToInt32(data);
                    }
                }
            }
            return -1;
        }
        

        #endregion
        
      
        
    }
}
