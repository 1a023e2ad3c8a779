namespace Evolution.Synthesis
{
    /// <summary>
    /// Summary description for Conversion.
    /// </summary>
    public sealed class Conversion
    {
		
		//Converts a the contents of a short array into a byte array;
		public static byte[] FromShortArray(short[] buffer)
		{
			// Writes each sample low byte first, the little-endian layout used for 16-bit PCM.
			byte [] result=new byte[buffer.Length*2];
			long j=0;
			for (long i=0;i<result.Length;i=i+2)
			{
				result[i]=Conversion.ToBytes(buffer[j])[0];
				result[i+1]=Conversion.ToBytes(buffer[j])[1];
				j=j+1;
			}	
	
			return result;
		}

		//Converts a byte array into a double array;
		public static double[] ToDoubleArray(byte[] buffer)
		{
			double [] result=new double[buffer.Length/2];
			// Reads pairs low byte first; an odd trailing byte is ignored.
			for (long i=0,j=0;i<=(long)(buffer.Length-2);i=i+2)
			{
				result[j]=(double)Conversion.ToShort(buffer[i+1],buffer[i]);			
				j++;
			}
			
			return result;
		}

		/// <summary>
		/// The target must hold at least half as many elements as the buffer has bytes.
		/// </summary>
		public static void ToExistingShortArray(ref short[] target,byte[] buffer)
		{
			for (long i=0,j=0;i<=(long)(buffer.Length-2);i=i+2)
			{
				target[j]=Conversion.ToShort(buffer[i+1],buffer[i]);			
				j++;
			}
		}

		/// <summary>
		/// Only the first length bytes are converted; length must not exceed the buffer.
		/// </summary>
		public static short[] ToShortArray(ref byte[] buffer,int length)
		{
			short[] result=new short[length/2];
			for (long i=0,j=0;i<=(long)(length-2);i=i+2)
			{
				result[j]=Conversion.ToShort(buffer[i+1],buffer[i]);			
				j++;
			}

			return result;

		}

		//Converts a byte array into a short array
		public static short[] ToShortArray(byte[] buffer)
		{
			short[] result=new short[buffer.Length/2];
			for (long i=0,j=0;i<=(long)(buffer.Length-2);i=i+2)
			{
				result[j]=Conversion.ToShort(buffer[i+1],buffer[i]);			
				j++;
			}

			return result;
		}
		
		//Converts an eight-byte array to a 64-bit signed value
		public static long ToInt64(byte[] buf)
		{

			// Any length other than eight returns 0 rather than throwing.
			if (buf.Length != 8)
				return 0;

			uint num1 = (uint)(buf[0] | buf[1] << 8 | buf[2] << 16 | buf[3] << 24);
			uint num2 = (uint)(buf[4] | buf[5] << 8 | buf[6] << 16 | buf[7] << 24);

			// num1 is unsigned, so the low half is not sign-extended into the high word.
			return ((long)num2 << 32 | num1);
		}

		//Converts a 64-bit signed integer to an eight-byte array
		public static byte[] ToByteArray(long v)
		{
			byte[] result=new byte[8];
			result[0]=(byte)(v);
			result[1]=(byte)(v >> 8);
			result[2]=(byte)(v >> 16);
			result[3]=(byte)(v >> 24);
			result[4]=(byte)(v >> 32);
			result[5]=(byte)(v >> 40);
			result[6]=(byte)(v >> 48);
			result[7]=(byte)(v >> 56);

			return result;
		}

		//Converts two 16-bit signed integers to a 32-bit signed integer
		public static int FromShorts(short a, short b)
		{
			// a becomes the low 16 bits and b the high 16 bits.
			uint result=(byte)a | 
				(uint)((byte)(a >> 8)) << 8 | 
				(uint)(byte)b << 16 | 
				(uint)((byte)(b >> 8)) << 24;
			return (int)result;
		}

		//Converts a 16-bit signed integer to a two-element byte array
		public static byte[] ToBytes(short v)
		{
			byte[] result=new byte[2];
			result[0]=(byte)v;
			result[1]=(byte)(v >> 8);

			return result;
		}

		//Converts a two-byte array to a 16-bit signed value
		public static short ToShort(byte high,byte lo)
		{
			return (short)(lo | high << 8);
		}

		//Converts a 32-bit signed integer to a four-element byte array
		public static byte[] ToBytes(int v)
		{
			byte[] result=new byte[4];
			result[0]=(byte)v;
			result[1]=(byte)(v >> 8);
			result[2]=(byte)(v >> 16);
			result[3]=(byte)(v >> 24);

			return result;
		}
    }
}
