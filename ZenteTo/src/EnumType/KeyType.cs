/*
 * Kinds of key value: text-like kinds start at 1, and numeric kinds run from SByte at 101 to Hex
 * at 107.
 */
using System;
namespace ZenteTo.EnumType
{
    /// <summary>
    /// Key type.
    /// </summary>
    public enum KeyType
    {
        String = 1,
        IP,
        MAC_NET,
        MAC_BT,
        SByte = 101,
        Byte,
        Int16,
        UInt16,
        Int32,
        UInt32,
        Hex        
    }
}
