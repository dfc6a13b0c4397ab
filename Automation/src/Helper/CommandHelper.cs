using System;
using System.Collections.Generic;

namespace Automation.Helper
{
    /// <summary>
    /// Frames of the controller link, one rule for both directions:
    /// 1B 1C 5A | type (2 bytes) | control (2 bytes) | length (1 byte) | data | 5D.
    /// </summary>
    public class CommandHelper
    {
        public static readonly byte[] Head = { 0x1B, 0x1C, 0x5A };
        public const byte Tail = 0x5D;

        /// <summary>
        /// Type of the frames the controller reports with; the control's second byte is one of the Report codes.
        /// </summary>
        public static readonly byte[] ReportType = { 0x00, 0x02 };
        /// <summary>Reply to a command: data[0] is the result, 1 = success.</summary>
        public const byte ReportResult = 0x01;
        /// <summary>Machine state: data[0] is the state code (StateResults).</summary>
        public const byte ReportState = 0x02;
        /// <summary>Faults: 4 active-low bytes (AbnormalStateResults).</summary>
        public const byte ReportFault = 0x03;
        /// <summary>Warnings: 1 active-low byte (balerWarning).</summary>
        public const byte ReportWarning = 0x04;
        /// <summary>One switch or list: [index, value] (SetButtonStatus).</summary>
        public const byte ReportSwitch = 0x05;
        /// <summary>One parameter: [code, 4-byte value] (SetParamTextbox).</summary>
        public const byte ReportParam = 0x06;
        /// <summary>All parameters of a group: 5-byte records (SetParamAll).</summary>
        public const byte ReportParamAll = 0x07;
        /// <summary>Firmware version: ASCII text.</summary>
        public const byte ReportVersion = 0x08;

        public static byte[] GetSendData(byte[] type, byte[] controlCharacter, byte[] msg)
        {
            byte[] frame = new byte[Head.Length + type.Length + controlCharacter.Length + 2 + msg.Length];
            int index = 0;
            Array.Copy(Head, 0, frame, index, Head.Length);
            index += Head.Length;
            Array.Copy(type, 0, frame, index, type.Length);
            index += type.Length;
            Array.Copy(controlCharacter, 0, frame, index, controlCharacter.Length);
            index += controlCharacter.Length;
            frame[index++] = (byte)msg.Length;
            Array.Copy(msg, 0, frame, index, msg.Length);
            frame[frame.Length - 1] = Tail;
            return frame;
        }

        /// <summary>
        /// Takes the first whole frame out of a received byte stream. Bytes before a frame head are
        /// dropped; an incomplete frame stays in the buffer for the next read.
        /// </summary>
        public static bool TryTakeFrame(List<byte> buffer, out byte[] type, out byte[] control, out byte[] data)
        {
            type = control = data = null;
            while (buffer.Count >= 3 && !(buffer[0] == Head[0] && buffer[1] == Head[1] && buffer[2] == Head[2]))
            {
                buffer.RemoveAt(0);
            }
            if (buffer.Count < 9 || buffer.Count < 9 + buffer[7])
            {
                return false;
            }
            int length = buffer[7];
            if (buffer[8 + length] != Tail)
            {
                buffer.RemoveRange(0, 3);
                return TryTakeFrame(buffer, out type, out control, out data);
            }
            type = buffer.GetRange(3, 2).ToArray();
            control = buffer.GetRange(5, 2).ToArray();
            data = buffer.GetRange(8, length).ToArray();
            buffer.RemoveRange(0, 9 + length);
            return true;
        }
    }
}
