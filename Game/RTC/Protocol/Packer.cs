/**
 * Description:
 * -- 用于加强打包器功能
 */


using System;
using System.Text;

namespace RTC.Protocol
{
    /// <summary>
    /// 包体装拿器
	/// 用于将多种类型的数据装载、拆卸于一个byte的数据结构上
    /// </summary>
	/// 
	/// 1. 装载内存块
	/// 2. 重设内存块
	/// 3. 装载各项数据
	/// 4. 拆卸各项数据
	/// 
	/// 多数操作方法和属性相同，不再详解
    public struct Packer
    {
        /// <summary>
        /// Shared with the caller, not copied; because this is a struct, copies of a Packer keep
        /// separate offsets but write into the same array.
        /// </summary>
        private byte[] buffer_;
        private int offset_;

		// 将一个包体进行包装
        public Packer(byte[] buf)
        {
            buffer_ = buf;
            offset_ = 0;
        }

		// 给包体设置一个外部的包体
        public Packer(Packer buf)
        {
            // Shares the other packer's array but starts again at offset zero, so reads go from
            // the beginning no matter how far the source got.
            this.offset_ = 0;
            this.buffer_ = buf.Buffer;
        }

		// 设置最大包体大小
        public Packer(int size)
        {
			buffer_ = null;
			offset_ = 0;
            resize(size);
        }

        private static Encoding stringEncoder_g = Encoding.UTF8;

		// 用于实际存放各项数据的包体
        public Byte[] Buffer { get { return buffer_; } private set { buffer_ = value; } }

		// 记录偏移量来读取内存
        private Int32 Offset { get { return offset_; } set { offset_ = value; } }
		
		// 重设包体内存块大小
        public void resize(int size)
        {
			// The offset goes back to zero even when the size is unchanged, so resize also rewinds
			// the packer for reuse.
			Offset = 0;
			
			// Reuses the array when the length already matches, so old bytes stay until they are
			// overwritten.
			if( null != Buffer && Buffer.Length == size)
            {
                return;
            }
			
			// No bounds checks follow: each read or write past the array end throws
			// IndexOutOfRangeException after Offset has already moved.
			Buffer = new byte[size];
        }


        #region IO
		
		/// <summary>
		///  读取 布儿 类型
		/// </summary>
		/// <returns>The bool.</returns>
		/// <param name="value">Value.</param>
        public void read(out Boolean value) { value = (0 == Buffer[Offset++]) ? false : true; }
		/// <summary>
		///  写入 布儿 类型
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(Boolean value) { Buffer[Offset++] = (byte)((value) ? 1 : 0); }

		/// <summary>
		/// 读取 字节 类型
		/// </summary>
		/// <returns>The byte.</returns>
		/// <param name="value">Value.</param>
        public void read(out Byte value) { value = Buffer[Offset++]; }
		/// <summary>
		/// 写入 字节 类型
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(Byte value) { Buffer[Offset++] = value; }


		/// <summary>
		/// 读取 字符类型
		/// </summary>
		/// <returns>The char.</returns>
		/// <param name="value">Value.</param>
        public void read(out Char value) { value = (Char)Buffer[Offset++]; }
		/// <summary>
		/// 写入 字符 类型
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(Char value) { Buffer[Offset++] = (Byte)value; }

        // 16位
		/// <summary>
		/// 读取 短整形
		/// </summary>
		/// <returns>The short.</returns>
		/// <param name="value">Value.</param>
        public void read(out Int16 value) { value = (Int16)((Buffer[Offset++] << 8) | Buffer[Offset++]); }
		/// <summary>
		/// 写入 短整型
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(Int16 value) { Buffer[Offset++] = (Byte)(value >> 8); Buffer[Offset++] = (Byte)(value & 0xFF); }
		/// <summary>
		/// 读取 无符号短整形
		/// </summary>
		/// <returns>The unsigned.</returns>
		/// <param name="value">Value.</param>
        public void read(out UInt16 value) { value = (UInt16)((Buffer[Offset++] << 8) | Buffer[Offset++]); }
		/// <summary>
		/// 写入 无符号短整形
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(UInt16 value) { Buffer[Offset++] = (Byte)(value >> 8); Buffer[Offset++] = (Byte)(value & 0xFF); }

        // 32位
		/// <summary>
		///  读取整形
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="value">Value.</param>
        public void read(out Int32 value) { value = (Buffer[Offset++] << 24) | (Buffer[Offset++] << 16) | (Buffer[Offset++] << 8) | (Buffer[Offset++]); }
		/// <summary>
		/// 写入整形
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(Int32 value) { Buffer[Offset++] = (Byte)(value >> 24); Buffer[Offset++] = (Byte)(value >> 16); Buffer[Offset++] = (Byte)(value >> 8); Buffer[Offset++] = (Byte)(value & 0xFF); }
		/// <summary>
		/// 读取 无符号整形
		/// </summary>
		/// <returns>The unsigned.</returns>
		/// <param name="value">Value.</param>
        public void read(out UInt32 value) { value = (UInt32)((Buffer[Offset++] << 24) | (Buffer[Offset++] << 16) | (Buffer[Offset++] << 8) | (Buffer[Offset++])); }
		/// <summary>
		///  写入无符号整形
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(UInt32 value) { Buffer[Offset++] = (Byte)(value >> 24); Buffer[Offset++] = (Byte)(value >> 16); Buffer[Offset++] = (Byte)(value >> 8); Buffer[Offset++] = (Byte)(value & 0xFFu); }
		
		/// <summary>
		///  读取浮点
		/// </summary>
		/// <returns>The single.</returns>
		/// <param name="value">Value.</param>
        public void read(out Single value)
        {
            if (BitConverter.IsLittleEndian)
            {
                Byte[] buffer = new Byte[4];
                // The wire order is big-endian, so on little-endian hosts the bytes are reversed
                // into a temporary array before conversion.
                buffer[3] = Buffer[Offset++]; buffer[2] = Buffer[Offset++]; buffer[1] = Buffer[Offset++]; buffer[0] = Buffer[Offset++];
                value = BitConverter.ToSingle(buffer, 0);
            }
            else
            {
                // On big-endian hosts the wire order already matches memory order, so the bytes
                // are converted in place.
                value = BitConverter.ToSingle(Buffer, Offset); Offset += 4;
            }
        }
		
		/// <summary>
		/// 写入浮点
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(Single value)
        {
            Byte[] buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                // Writes the most significant byte first, so the output is the same on hosts of
                // either byte order.
                Buffer[Offset++] = buffer[3]; Buffer[Offset++] = buffer[2]; Buffer[Offset++] = buffer[1]; Buffer[Offset++] = buffer[0];
            }
            else
            {
                Buffer[Offset++] = buffer[0]; Buffer[Offset++] = buffer[1]; Buffer[Offset++] = buffer[2]; Buffer[Offset++] = buffer[3];
            }
        }


        // 64位
		/// <summary>
		///  读取长类型
		/// </summary>
		/// <returns>The long.</returns>
		/// <param name="value">Value.</param>
        public void read(out Int64 value) { value = ((Int64)Buffer[Offset++] << 56) | ((Int64)Buffer[Offset++] << 48) | ((Int64)Buffer[Offset++] << 40) | ((Int64)Buffer[Offset++] << 32) | ((Int64)Buffer[Offset++] << 24) | ((Int64)Buffer[Offset++] << 16) | ((Int64)Buffer[Offset++] << 8) | (Int64)(Buffer[Offset++]); }
		
		/// <summary>
		/// 写入长类型
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(Int64 value) { Buffer[Offset++] = (Byte)(value >> 56); Buffer[Offset++] = (Byte)(value >> 48); Buffer[Offset++] = (Byte)(value >> 40); Buffer[Offset++] = (Byte)(value >> 32); Buffer[Offset++] = (Byte)(value >> 24); Buffer[Offset++] = (Byte)(value >> 16); Buffer[Offset++] = (Byte)(value >> 8); Buffer[Offset++] = (Byte)(value & 0xFFL); }
		
		/// <summary>
		/// 读取 无符号长类型
		/// </summary>
		/// <returns>The unsigned.</returns>
		/// <param name="value">Value.</param>
		public void read(out UInt64 value) { value = ((UInt64)Buffer[Offset++] << 56) | ((UInt64)Buffer[Offset++] << 48) | ((UInt64)Buffer[Offset++] << 40) | ((UInt64)Buffer[Offset++] << 32) | ((UInt64)Buffer[Offset++] << 24) | ((UInt64)Buffer[Offset++] << 16) | ((UInt64)Buffer[Offset++] << 8) | (Buffer[Offset++]); }
		
		/// <summary>
		/// 写入无符号长类型
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(UInt64 value) { Buffer[Offset++] = (Byte)(value >> 56); Buffer[Offset++] = (Byte)(value >> 48); Buffer[Offset++] = (Byte)(value >> 40); Buffer[Offset++] = (Byte)(value >> 32); Buffer[Offset++] = (Byte)(value >> 24); Buffer[Offset++] = (Byte)(value >> 16); Buffer[Offset++] = (Byte)(value >> 8); Buffer[Offset++] = (Byte)(value & 0xFFUL); }

		/// <summary>
		///  读取双浮点
		/// </summary>
		/// <returns>The double.</returns>
		/// <param name="value">Value.</param>
        public void read(out Double value)
        {
            if (BitConverter.IsLittleEndian)
            {
                Byte[] buffer = new Byte[8];
                buffer[7] = Buffer[Offset++]; buffer[6] = Buffer[Offset++]; buffer[5] = Buffer[Offset++]; buffer[4] = Buffer[Offset++]; buffer[3] = Buffer[Offset++]; buffer[2] = Buffer[Offset++]; buffer[1] = Buffer[Offset++]; buffer[0] = Buffer[Offset++];
                value = BitConverter.ToDouble(buffer, 0);
            }
            else
            {
                value = BitConverter.ToDouble(Buffer, Offset); Offset += 8;
            }
        }
		/// <summary>
		/// 写入 双浮点 类型
		/// </summary>
		/// <param name="value">Value.</param>
        public void write(Double value)
        {
            Byte[] buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Buffer[Offset++] = buffer[7]; Buffer[Offset++] = buffer[6]; Buffer[Offset++] = buffer[5]; Buffer[Offset++] = buffer[4]; Buffer[Offset++] = buffer[3]; Buffer[Offset++] = buffer[2]; Buffer[Offset++] = buffer[1]; Buffer[Offset++] = buffer[0];
            }
            else
            {
                Buffer[Offset++] = buffer[0]; Buffer[Offset++] = buffer[1]; Buffer[Offset++] = buffer[2]; Buffer[Offset++] = buffer[3]; Buffer[Offset++] = buffer[4]; Buffer[Offset++] = buffer[5]; Buffer[Offset++] = buffer[6]; Buffer[Offset++] = buffer[7];
            }
        }

		/// <summary>
		/// 读取 字符串
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="value">Value.</param>
		public void read(out String value)
        {
			// The wire format is a 2-byte big-endian byte count followed by UTF-8 bytes with no
			// terminator; "héllo" is 6 bytes and is written as 00 06 then the 6 bytes.
			UInt16 n = 0;
			read(out n);
			value = stringEncoder_g.GetString(Buffer, Offset, n);
			// The offset moves by the byte count, not the character count, because UTF-8
			// characters can take more than one byte.
			Offset += n;
        }
		/// <summary>
		/// 写入 字符串 类型
		/// </summary>
		/// <param name="value">Value.</param>
		public void write(String value)
        {
			int len = stringEncoder_g.GetByteCount(value);
			// Strings longer than 65535 UTF-8 bytes do not fit the length prefix; nothing is
			// written and the caller gets the error.
			if(len > UInt16.MaxValue)
			{
				throw new ArgumentOutOfRangeException("value");
			}
			
			write ( (UInt16)len );
			// GetBytes returns the number of bytes written, which equals len, so the offset stays
			// in step with the length prefix.
			Offset += stringEncoder_g.GetBytes (value, 0, value.Length, Buffer, Offset);
		}
        #endregion
    };
}
