/*
 * Re-encodes a string as UTF-8 and keeps only the 1-, 2- and 3-byte sequences, dropping longer
 * sequences and stray bytes before decoding the rest back to a string.
 */
using System;
using System.Text;

public class Utf8CharFilter
{
	public Utf8CharFilter ()
	{
	}

	public static string filter (String src) {
		
		byte[] bSrc=Encoding.UTF8.GetBytes(src);
		var byteBuf = Rudp.RudpBuffers.Buffer(true,bSrc.Length);
		int count = 0;
		while(count<bSrc.Length)
		{
			// Sign-extends the byte, so only values 0x01 to 0x7F test positive. A zero byte is not
			// positive and falls through to the last branch, where it is skipped.
			short  val = (short)(sbyte)bSrc[count];
			if (val > 0)  {  //0xxxxxxx
				byteBuf.WriteByte(bSrc[count++]);
				continue;
			}
			
			val += 0x100;
			// The checks run from the longest prefix to the shortest because a 0xFC lead byte
			// would also pass the 0xF8 and 0xF0 tests. For example, 0xF0 becomes 240, and 240 XOR
			// 0xF0 shifted right by 4 is 0, so 4 bytes are skipped.
			if (((val ^ 0xFC) >> 2) == 0) //1111 11xx
			{
				// skip 6
				count+=6;
			}
			else if (((val ^ 0xF8) >> 3) == 0) { //1111 10xx
				// skip 5 
				count+=5;
			}
			else if (((val ^ 0xF0) >> 4) == 0) { //1111 0xxx
				// skip 4
				count+=4;
			}
			else if (((val ^ 0xe0) >> 5) == 0) {//1110 xxxx
				
				byteBuf.WriteBytes(bSrc,count,3);
				count+=3;
			}  
			else if (((val ^ 0xc0) >> 6) == 0) {//110x xxxx
				byteBuf.WriteBytes(bSrc,count,2);
				count+=2;
			}
			else {
				count+=1;
			}
		}
		byte[] abyte=new byte[byteBuf.ReadableBytes];
		byteBuf.ReadBytes(abyte,0,abyte.Length);
		string newsrc = Encoding.UTF8.GetString(abyte);
		return newsrc;
	}
}
