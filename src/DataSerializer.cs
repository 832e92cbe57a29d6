/*
 * Appends values as bytes to one growing list and reads them back in the same order through a
 * shared read cursor, so reads must mirror the write sequence exactly. Numbers go through
 * BitConverter in the machine's byte order: bool takes 1 byte, short 2, int and float 4, and
 * double 8.
 */
using System;
using System.Text;
using System.Collections.Generic;

public class DataSerializer
{
	protected int _readCursor;
	
	protected List<byte> _data = new List<byte>();
	public int Length
	{
		get { return _data.Count; }
	}
	public byte[] Data {
		get{
			return _data.ToArray();	
		}
		// Replaces all content and rewinds the cursor to 0, so reading restarts from the first
		// byte.
		set{
			this._data.Clear();
			this._data.AddRange(value);
			_readCursor = 0;
		}
	}
	
	
	public void Write(bool value){
		_data.AddRange(BitConverter.GetBytes(value));
	}

	public void Read(ref bool value){
		value = BitConverter.ToBoolean(_data.ToArray(),_readCursor);
		_readCursor++;
	}
	
	public void Write(byte value){
		_data.Add(value);
	}

	public void Read(ref byte value){
		value = this._data[_readCursor];
		_readCursor++;
	}

	public void Write(short value){
		_data.AddRange(BitConverter.GetBytes(value));
	}

	public void Read(ref short value){
		value = BitConverter.ToInt16(_data.ToArray(),_readCursor);
		_readCursor+=2;
	}
	
	public void Write(int value){
		_data.AddRange(BitConverter.GetBytes(value));
	}

	public void Read(ref int value){
		value = BitConverter.ToInt32(_data.ToArray(),_readCursor);
		_readCursor+=4;
	}
	
	public void Write(float value){
		_data.AddRange(BitConverter.GetBytes(value));
	}

	public void Read(ref float value){
		value = BitConverter.ToSingle(_data.ToArray(),_readCursor);
		_readCursor += 4;
	}
	
	public void Write(double value){
		_data.AddRange(BitConverter.GetBytes(value));
	}

	public void Read(ref double value){
		value = BitConverter.ToDouble(_data.ToArray(),_readCursor);
		_readCursor+=8; 
	}
	
	/// <summary>
	/// Writes a short holding the UTF-8 byte count, then the bytes. For example, "hé" is 3 bytes,
	/// so 5 bytes are added. The short prefix holds counts up to 32767.
	/// </summary>
	public void Write(string value){
		byte[] bytes = Encoding.UTF8.GetBytes(value);
		short size = (short)bytes.Length;
		Write(size);
		_data.AddRange(bytes);
	}

	/// <summary>
	/// Reads the short prefix and decodes exactly that many bytes from the cursor, then moves the
	/// cursor past them.
	/// </summary>
	public void Read(ref string value){
		short size = 0;
		Read (ref size);
		value = Encoding.UTF8.GetString(_data.ToArray(),_readCursor,size);
		_readCursor+=(short)size;
	}
}
